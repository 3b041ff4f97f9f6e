/*
 * Wraps the TextMesh on the same object to set its text and color. It can add a drop shadow and an
 * eight-way outline built from child TextMesh copies named Shadow and OutlineList. SetText is the
 * common path: it optionally wraps lines, writes the color and text, then creates or refreshes
 * those children with color tags stripped. Text can come from GameString keys. A typewriter mode,
 * driven from Update, reveals the text a character at a time and treats color tags as units.
 * SetAlpha fades the main text, its inline tag colors and the children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TextMeshの文字色の変更、縁取り/影付等を行います。
/// </summary>
public class TextMeshHelper : MonoBehaviour
{
    public bool IsShadow = false;
    public bool IsOutline = false;
    public string KeyString;
    public bool useAnimation;

    public Color Color = Color.white;
    public Color ShadowColor = Color.black;
    public Vector2 ShadowOffset = new Vector2(1, -1);
    public Color OutlineColor = Color.black;
    public float OutlineOffset = 1;

    [SerializeField]
    private GameObject m_ShadowTextMesh;
    private GameObject m_OutlineList;
    /// <summary>
    /// Slots for a 3x3 grid of outline copies. Slot 4, the center, is never filled, which leaves
    /// eight copies.
    /// </summary>
    private GameObject[] m_OutlineTextMesh = new GameObject[9];
    private TextMesh m_TextMesh;
    public bool IsDynamic;

    public bool AdjustLocalizeSize = false;
    public bool isAutoLineFeed = false;
    /// <summary>
    /// Captured in Start so that SetTextByKeyString scales from the original size, not from an
    /// already-shrunk one.
    /// </summary>
    float m_baseCharacterSize;
    /// <summary>
    /// The getter reads the cached m_TextMesh, which Start or SetColor assigns. The setter goes
    /// through SetText so the shadow and outline follow.
    /// </summary>
    public string text
    {
        get { return m_TextMesh.text; }
        set { SetText(value); }
    }


    void Start()
    {
        m_TextMesh = GetComponent<TextMesh>();
        m_baseCharacterSize = m_TextMesh.characterSize;
        if (m_TextMesh != null) {
            m_TextMesh.color = Color;
            m_TextMesh.tabSize = -10;
            UpdateText();
        }

        // A non-empty m_GameString replaces whatever UpdateText just set with the looked-up
        // string.
        if (m_GameString.Length > 0) {
            SetText(GameString.GetString(m_GameString, true, true));
        }
        // Speech starts only after the text is final, because SpeechStart copies m_TextMesh.text
        // and then clears it.
        if (m_SpeechFlag) {
            SpeechStart();
        }

        if (GetComponent<Animation>() == null) {
            useAnimation = false;
        }
    }

    void Update()
    {
        // While an animation plays, this re-applies the current text every frame. That re-copies
        // text, size, font and other settings to the shadow and outline children. Start forces
        // useAnimation false when there is no Animation.
        if (useAnimation) {
            if (GetComponent<Animation>() != null) {
                if (GetComponent<Animation>().isPlaying) {
                    var tm = GetComponent<TextMesh>();
                    SetText(tm.text);
                }
            }
        }
        if (m_SpeechingFlag) {
            Speech();
        }
    }

    /// <summary>
    /// Chooses the text source in this order: the whole GameString set plus digits and signs; then
    /// KeyString; otherwise the text already on the TextMesh. Every branch ends in SetText.
    /// </summary>
    public void UpdateText()
    {
        if (m_ReadAllGameString) {
            SetText(GameString.GetAllString() + "0123456789+-");
        } else if (!string.IsNullOrEmpty(KeyString)) {
            SetTextByKeyString(KeyString, true);
        } else {
            SetText(GetComponent<TextMesh>().text);
        }

    }

    /// <summary>
    /// キーに「_r」を付けた読み付きテキストを検索し、見つかった場合は
    /// 「(」の前に改行を挿入して表示する。見つからない場合はキーのテキストを、
    /// それも無い場合はキー自体を表示する。
    /// </summary>
	/// <param name="keyString">Key string.</param>
	/// <param name="isAutoLineFeed">Is auto line feed.</param>
	public void SetTextByKeyString(string keyString, bool isAutoLineFeed = true, string extraText = "") {
		// The code treats a null result as a missing reading entry and falls through to the plain
		// key lookup, then to the key itself.
		string outText = GameString.GetString(keyString + "_r", false, true);
		int kakko_index;

		//読みのあるキーの場合は、"("の前に改行を挿入
		if (outText != null) {
			kakko_index = outText.IndexOf ("(");
			if (kakko_index >= 0) {
				// Inserts extraText, plus a newline when the isAutoLineFeed parameter is true,
				// just before the first '('. For example, "Cat(neko)" becomes "Cat\n(neko)". With
				// no '(' in the text, extraText is not added. This parameter shadows the field of
				// the same name, which SetText still consults.
				outText = outText.Insert (kakko_index, ((!isAutoLineFeed) ? extraText + "" : extraText + "\n") + "");
			}
		}
		//読みがない場合は、キーで出力する
		else {
			outText = GameString.GetString (keyString, false, true);
			if (outText == null) {
				outText = keyString;
			}
			outText += extraText;
		}
        SetText(outText);

        // Shrinks the text when it exceeds twice the key's length limit. With a limit of 5 and a
        // 20-character text, the ratio is 10/20, so size = base × 0.5. Scaling starts from
        // m_baseCharacterSize, so repeated calls do not compound.
        if(AdjustLocalizeSize) {
            int limitLength = GameString.GetStringLength(keyString);
            if(limitLength * 2 < outText.Length) {
                Debug.Log("before:" + GetComponent<TextMesh>().characterSize);
                GetComponent<TextMesh>().characterSize = m_baseCharacterSize * ((limitLength * 2)/(float)outText.Length);
                Debug.Log("after:" + GetComponent<TextMesh>().characterSize);

            }
        }
	}

    /// <summary>
    /// アルファ値を設定します
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    public void SetAlpha(float alpha)
    {
        // Only negative values are clamped; values above 1 pass through unchanged.
        if (alpha < 0)
            alpha = 0;

        // Keeps the current RGB and replaces only the alpha.
        var alphaTextMesh = GetComponent<TextMesh>();
        // 文字色を変更
        alphaTextMesh.color = new Color(alphaTextMesh.color.r,
                                     alphaTextMesh.color.g,
                                     alphaTextMesh.color.b,
                                     alpha);

        // マークアップ指定された色文字もアルファを更新する
        SetTagAlpha(alphaTextMesh, alpha);

        // 影付だったら影の文字色を変更
        if (IsShadow && m_ShadowTextMesh != null)
        {
            var textmesh = m_ShadowTextMesh.GetComponent<TextMesh>();
            textmesh.color = new Color(textmesh.color.r,
                                        textmesh.color.g,
                                        textmesh.color.b,
                                        alpha);
        }

        // 縁取りだったら縁の文字色を変更
        if (IsOutline && m_OutlineList != null)
        {
            // Each child of OutlineList holds one outline copy, and all of them get the same
            // alpha.
            foreach (Transform outline in m_OutlineList.transform)
            {
                var textmesh = outline.GetComponent<TextMesh>();
                textmesh.color = new Color(textmesh.color.r,
                                            textmesh.color.g,
                                            textmesh.color.b,
                                            alpha);
            }
        }
    }

    /// <summary>
    /// Also stores the color in Color, because SetText reapplies Color on every call. Fetches the
    /// TextMesh on demand when called before Start.
    /// </summary>
    public void SetColor(Color color)
    {
        if (m_TextMesh != null)
        {
            m_TextMesh.color = color;
            Color = color;
        }
        else
        {
            m_TextMesh = GetComponent<TextMesh>();
            m_TextMesh.color = color;
            Color = color;
        }
    }

    // 指定されているタグのtextColor内のアルファ値(16進数)を
    // クローズハンドルまで検索し変更する。
    public void SetTagAlpha(TextMesh textMesh, float alpha)
    {
        string open = "<color";
        string close = ">";
        string close2 = "</color>";
        // The alpha becomes lowercase hex of the truncated 255×alpha. For example, 0.5 gives 127,
        // which is "7f", and 0.02 gives 5, which is padded to "05".
        string tagColor = ((int)(255 * alpha)).ToString("x");
        tagColor = (tagColor.Length == 1) ? "0" + tagColor : tagColor;

        // 終了時にタグ指定が残らないことも注意が必要
        var tagIndex = textMesh.text.IndexOf(open);
        while (0 <= tagIndex)
        {
            // Length from '<' up to '>'. In <color="#rrggbb">, '>' sits 16 characters in, so the
            // alpha digits are inserted at offset 15, before the closing quote. With alpha already
            // present, as in <color="#rrggbbaa">, the length is 18, and the old two digits are
            // replaced.
            var len = textMesh.text.IndexOf(close, tagIndex) - tagIndex;
            if (len == 16)
            {
                textMesh.text = textMesh.text.Insert(textMesh.text.IndexOf(open, tagIndex) + 15, tagColor);
            }
            else if (len == 18)
            {
                textMesh.text = textMesh.text.Remove(textMesh.text.IndexOf(open, tagIndex) + 15, 2);
                textMesh.text = textMesh.text.Insert(textMesh.text.IndexOf(open, tagIndex) + 15, tagColor);
            }

            // Resumes the search after the next "</color>". The loop stops when that closing tag
            // ends the text.
            var end = textMesh.text.IndexOf(close2, tagIndex) + close2.Length;
            if (end < textMesh.text.Length)
            {
                tagIndex = textMesh.text.IndexOf(open, end);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// 文字列設定
    /// </summary>
    /// <param name="text"></param>
    public void SetText(string text)
    {
        // Wrapping happens first, so the shadow and outline copies get the same line breaks.
        if(isAutoLineFeed) {
            text = AutoLineFeed(text);
        }


        var textMesh = GetComponent<TextMesh>();
        // 無条件で色はセットする
        textMesh.color = Color;
        // 文字列をセットする
        textMesh.text = text;

        // 影付のチェック
        if (IsShadow)
        {

            // The child is looked up by name, so a Shadow that already exists (created earlier or
            // placed in the prefab) is reused, not duplicated.
            if (transform.FindChild("Shadow") == null)
            {
                // 影付テキストを追加する

                // 影付テキスト作成
                m_ShadowTextMesh = new GameObject("Shadow");
                m_ShadowTextMesh.transform.parent = this.transform;
                // Offset by ShadowOffset in local units, with z at 0.1 so it sits at a different
                // depth from the main text.
                m_ShadowTextMesh.transform.localPosition = new Vector3(ShadowOffset.x, ShadowOffset.y, 0.1f);
                m_ShadowTextMesh.transform.localScale = Vector3.one;

                // 影付テキストにコピー
                var editTextMesh = this.GetComponent<TextMesh>();
                var shadowTextMesh = m_ShadowTextMesh.AddComponent<TextMesh>();
                // Copies get the text without color tags, so each renders entirely in its own
                // single color.
                shadowTextMesh.text = RemoveColorTagText(text);
                shadowTextMesh.font = editTextMesh.font;
                shadowTextMesh.fontSize = editTextMesh.fontSize;
                shadowTextMesh.characterSize = editTextMesh.characterSize;
                shadowTextMesh.GetComponent<Renderer>().material = editTextMesh.font.material;
                shadowTextMesh.anchor = editTextMesh.anchor;
                shadowTextMesh.alignment = editTextMesh.alignment;
                shadowTextMesh.color = ShadowColor;
                shadowTextMesh.lineSpacing = editTextMesh.lineSpacing;
                shadowTextMesh.gameObject.layer = editTextMesh.gameObject.layer;
            }
            else
            {
                // Reuses the existing child. A Shadow object without a TextMesh is left untouched.
                if (m_ShadowTextMesh == null)
                {
                    m_ShadowTextMesh = transform.FindChild("Shadow").gameObject;
                }

                // 影付テキストにコピー
                var editTextMesh = this.GetComponent<TextMesh>();
                var shadowTextMesh = m_ShadowTextMesh.GetComponent<TextMesh>();
                if (shadowTextMesh != null)
                {
                    shadowTextMesh.text = RemoveColorTagText(text);
                    shadowTextMesh.font = editTextMesh.font;
                    shadowTextMesh.fontSize = editTextMesh.fontSize;
                    shadowTextMesh.characterSize = editTextMesh.characterSize;
                    shadowTextMesh.GetComponent<Renderer>().material = editTextMesh.font.material;
                    shadowTextMesh.anchor = editTextMesh.anchor;
                    shadowTextMesh.alignment = editTextMesh.alignment;
                    shadowTextMesh.color = ShadowColor;
                    shadowTextMesh.lineSpacing = editTextMesh.lineSpacing;
                    shadowTextMesh.gameObject.layer = editTextMesh.gameObject.layer;
                }
            }
        }

        // 縁取りチェック
        if (IsOutline)
        {
            if (transform.FindChild("OutlineList") == null)
            {
                var editTextMesh = this.GetComponent<TextMesh>();

                // 親作成
                m_OutlineList = new GameObject("OutlineList");
                m_OutlineList.transform.parent = this.transform;
                m_OutlineList.transform.localPosition = Vector3.zero;
                m_OutlineList.transform.localScale = Vector3.one;
                m_OutlineList.transform.localEulerAngles = Vector3.zero;
                m_OutlineList.layer = editTextMesh.gameObject.layer;

                // Walks a 3x3 grid from (−o,−o) to (o,o). With OutlineOffset 1, i=0 is at (−1,−1)
                // and i=2 at (1,−1). x then resets to −1 and y rises to 0. i=4 lands on (0,0) and
                // is skipped.
                var posX = -OutlineOffset;
                var posY = -OutlineOffset;
                for (int i = 0; i < 9; ++i)
                {
                    if (i != 4) {
                        // 縁取りテキスト作成
                        var position = new Vector3(posX, posY, 0.1f);
                        m_OutlineTextMesh[i] = new GameObject("Outline_" + i);
                        m_OutlineTextMesh[i].transform.parent = m_OutlineList.transform;
                        m_OutlineTextMesh[i].transform.localPosition = position;
                        m_OutlineTextMesh[i].transform.localScale = Vector3.one;
                        m_OutlineTextMesh[i].transform.localEulerAngles = Vector3.zero;

                        // 縁取りテキストにコピー
                        var outlineTextMesh = m_OutlineTextMesh[i].AddComponent<TextMesh>();
                        outlineTextMesh.text = RemoveColorTagText(text);
                        outlineTextMesh.font = editTextMesh.font;
                        outlineTextMesh.fontSize = editTextMesh.fontSize;
                        outlineTextMesh.characterSize = editTextMesh.characterSize;
                        outlineTextMesh.GetComponent<Renderer>().material = editTextMesh.font.material;
                        outlineTextMesh.anchor = editTextMesh.anchor;
                        outlineTextMesh.alignment = editTextMesh.alignment;
                        outlineTextMesh.color = OutlineColor;
                        outlineTextMesh.lineSpacing = editTextMesh.lineSpacing;
                        outlineTextMesh.gameObject.layer = editTextMesh.gameObject.layer;
                    }

                    // 次座標セット
                    posX += OutlineOffset;
                    // 次行座標セット
                    if (i % 3 == 2)
                    {
                        posX = -OutlineOffset;
                        posY += OutlineOffset;
                    }
                }
            }
            else
            {
                if (m_OutlineList == null)
                {
                    m_OutlineList = transform.FindChild("OutlineList").gameObject;
                }

                var editTextMesh = this.GetComponent<TextMesh>();
                if (m_OutlineList != null)
                {
                    // Each existing outline child is refreshed in place, and each is expected to
                    // carry a TextMesh.
                    foreach (Transform outline in m_OutlineList.transform)
                    {
                        var outlineTextMesh = outline.GetComponent<TextMesh>();
                        outlineTextMesh.text = RemoveColorTagText(text);
                        outlineTextMesh.font = editTextMesh.font;
                        outlineTextMesh.fontSize = editTextMesh.fontSize;
                        outlineTextMesh.characterSize = editTextMesh.characterSize;
                        outlineTextMesh.GetComponent<Renderer>().material = editTextMesh.font.material;
                        outlineTextMesh.anchor = editTextMesh.anchor;
                        outlineTextMesh.alignment = editTextMesh.alignment;
                        outlineTextMesh.color = OutlineColor;
                        outlineTextMesh.lineSpacing = editTextMesh.lineSpacing;
                        outlineTextMesh.gameObject.layer = editTextMesh.gameObject.layer;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 縁取り/影付を一時的にオフにして文章を設定
    /// </summary>
    /// <param name="text">文章</param>
    public void DestroyOption(string text)
    {
        // 影付だったら影付オブジェクト削除
        if (transform.FindChild("Shadow") != null)
        {
            // Clears the cached references along with the children, so later SetText calls look up
            // or recreate them by name.
            m_ShadowTextMesh = null;
            Destroy(transform.FindChild("Shadow").gameObject);
        }

        // 縁取りだったら縁取オブジェクト削除
        if (transform.FindChild("OutlineList") != null)
        {
            m_OutlineList = null;
            Destroy(transform.FindChild("OutlineList").gameObject);
        }

        // 文字列セット
        SetText(text);
    }

    public bool m_ReadAllGameString;
    public bool m_SpeechFlag;
    bool m_SpeechingFlag;
    float m_TimeSpan;
    string m_Text;
    int m_TextIndex;
    /// <summary>
    /// Static, so it is shared by every TextMeshHelper: whichever instance last started or finished
    /// speech sets it. ResetStaticValues clears it.
    /// </summary>
    public static bool m_IsFinished;
    /// <summary>
    /// Seconds that must pass before the next character is revealed.
    /// </summary>
    public float m_CharacterTimeSpan = 0.03f;
    public string m_GameString = string.Empty;

    /// <summary>
    /// 静的変数をリセットします。
    /// </summary>
    public static void ResetStaticValues()
    {
        m_IsFinished = false;
    }

    /// <summary>
    /// Moves the current text into m_Text and empties the mesh. Update then calls Speech each frame
    /// while m_SpeechingFlag is set. It writes the mesh directly instead of going through SetText,
    /// so the shadow and outline children keep the full text.
    /// </summary>
    public void SpeechStart()
    {
        m_TimeSpan = Time.time;
        m_TextIndex = 0;
        m_Text = m_TextMesh.text;
        m_TextMesh.text = string.Empty;
        m_IsFinished = false;
        m_SpeechingFlag = true;
    }

    public void Speech()
    {
        if (m_TextMesh == null || m_Text == null || m_Text.Length <= 0)
            return;
        // Advances only after more than m_CharacterTimeSpan seconds since the last step.
        if (Time.time - m_TimeSpan <= m_CharacterTimeSpan)
            return;
        if (m_TextIndex <= m_Text.Length)
        {
            m_TimeSpan = Time.time;

            var tag = "<color";
            var tagend = "</color>";
            var cnt = 0;

            var next = 0;
            var index = 0;
            // Counts opening tags at or before the cursor, minus closing tags. A non-zero count
            // means the shown prefix ends inside a colored span. For example, in
            // 'a<color="#ff0000">bc</color>' with the cursor on 'b', cnt is 1, so "</color>" is
            // appended to close the partial markup.
            while ((index = m_Text.IndexOf(tag, next)) != -1 && index <= m_TextIndex)
            {
                next = index + tag.Length + 1;
                ++cnt;
            }

            next = 0;
            while (next < m_Text.Length && (index = m_Text.IndexOf(tagend, next)) != -1 && index <= m_TextIndex)
            {
                next = index + tagend.Length + 1;
                --cnt;
            }

            // タグ文字列を一つの文字と扱うために保留
            if (m_Text.IndexOf(tag, m_TextIndex) == m_TextIndex)
            {
                while (m_TextIndex < m_Text.Length && m_Text[m_TextIndex] != '>')
                    ++m_TextIndex;
            }
            else if (m_Text.IndexOf(tagend, m_TextIndex) == m_TextIndex)
            {
                m_TextIndex += tagend.Length;
            }

            if (m_TextIndex < m_Text.Length)
                ++m_TextIndex;

            var text = m_Text.Substring(0, m_TextIndex);
            if (cnt != 0)
                text += tagend;

            m_TextMesh.text = text;
            if (m_TextIndex == m_Text.Length)
            {
                m_IsFinished = true;
            }
        }
        else
        {
            m_IsFinished = true;
        }

    }

    public void SpeechFinish()
    {
        // Setting the index to the end and m_TimeSpan to 0 makes the next Speech pass its timer
        // check and show the full text. Update then stops calling Speech. SpeechStart must have
        // run first so that m_Text is set.
        m_TextIndex = m_Text.Length;
        m_TimeSpan = 0;
        Speech();
        m_SpeechingFlag = false;
        m_IsFinished = true;
    }

    /// <summary>
    /// マークアップ指定を除いた文字列を返す
    /// </summary>
    /// <param name="text"></param>
    public string RemoveColorTagText(string text)
    {
        string tagOpen = "<color";
        string tagClose = ">";
        string tagColor = "</color>";
        text = text.Replace(tagColor, string.Empty);
        // Closing tags are removed first, then each "<color" up to its '>'. For example,
        // 'a<color="#ff0000">b</color>' becomes "ab".
        while (text.IndexOf(tagOpen) != -1)
        {
            text = text.Remove(text.IndexOf(tagOpen), text.IndexOf(tagClose, text.IndexOf(tagOpen)) - text.IndexOf(tagOpen) + 1);
        }

        return text;
    }

    /// <summary>
    /// テキストの行数を返す
    /// </summary>
    /// <returns></returns>
    public int GetTextLineCount()
    {
        var mTextMesh = GetComponent<TextMesh>();
        // Counts '\n' characters; for example, "a\nb\nc" gives 2.
        return mTextMesh.text.Length - mTextMesh.text.Replace("\n", string.Empty).Length;
    }

    /// <summary>
    /// 有効/無効 自分と子TextMeshに対して実行
    /// </summary>
    /// <param name="enable"></param>
    public void SetEnable(bool enable)
    {
        // Recurses into all descendants, which includes the Shadow and OutlineList children.
        GetComponent<MeshRenderer>().enabled = enable;
        _SetEnable(this.transform, enable);
    }

    private void _SetEnable(Transform parent, bool enable)
    {
        foreach (Transform child in parent)
        {
            var mesh = child.GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                mesh.enabled = enable;
            }
            _SetEnable(child, enable);
        }
    }

    /// <summary>
    /// For languages other than Japanese, inserts a '\n' every 12 characters. The k-th break goes
    /// at 12k plus the k−1 newlines already inserted. For a 30-character text, breaks land at 12
    /// and 25, giving 12, newline, 12, newline, 6. A position that already holds '\n' gets no extra
    /// break.
    /// </summary>
    private string AutoLineFeed(string text) {
        int maxCountWrap = 12;
        int thresholdIndex = 1;
        string outText = "\n";
        if(Property.LanguageIndex == Language.Japanese) {
            return text;
        }

        while(true) {
            int maxIndex = maxCountWrap * thresholdIndex + (thresholdIndex-1) * outText.Length;
            if(text.Length > maxIndex) {
                if(text[maxIndex] != outText[0]) {
                    text = text.Insert(maxIndex, outText);
                }
            }
            else {
                break;
            }
            thresholdIndex++;
        }

        return text;
    }
}
