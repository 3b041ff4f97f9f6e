/*
 * Opens the device touch keyboard, waits for it to finish, then cleans the typed text and shows it
 * on a child TextMesh before handing it to a one-shot callback. Open must run after Start has
 * cached the TextMesh. The check methods read the displayed text, which may be masked or trimmed,
 * not the stored InputText.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;

public class Keyboard : MonoBehaviour {
	public enum RESULT
	{
		SUCCESS = 1,
		ERROR_SPACE_ONLY = -1
	}

	public OpenInfo info;
	public string InputText;

	private Action<RESULT, string> m_OnCompleteHandle;

	private TextMesh m_cachedTextMesh;

	public void Start()
	{
		m_cachedTextMesh = GetComponentInChildren<TextMesh>();
	}

	public void Open(Action<RESULT, string> onCompleteHandle)
	{
		m_OnCompleteHandle = onCompleteHandle;
		StartCoroutine(InputInviteCode());
	}

	//inviteコード入力
	private IEnumerator InputInviteCode()
	{
		TouchScreenKeyboard key = TouchScreenKeyboard.Open(InputText, info.type, false, false, info.secure);

		// Polls once per frame until the keyboard reports it is done.
		while(key.done == false)
		{
			yield return new WaitForEndOfFrame();
		}

		Close(key.text);
	}

	private string ReplaceSurrogateChar(string source, string newValue)
	{
		for(int i=0;i<source.Length;i++)
		{
			if(char.IsSurrogate(source,i))
			{
				// Removes the whole surrogate pair, then restarts the scan from the beginning of
				// the shortened string.
				source = source.Remove(i, 2);
				source = source.Insert(i, newValue);
				return ReplaceSurrogateChar(source, newValue);
			}
		}
		return source;
	}

	public void Close(string text)
	{
		text = text.Trim();
		text = ReplaceSurrogateChar(text, string.Empty);
		// For example, with text_length_max 10 a 14-character entry keeps its first 10 characters.
		text = text.Substring(0, Mathf.Min(text.Length, info.text_length_max));
		RESULT result = RESULT.SUCCESS;

		InputText = text;
		if (m_cachedTextMesh != null)
		{
			m_cachedTextMesh.text = info.secure ? new string('*', text.Length) : InputText;
		}

		// 表示の文字数を分け文字数に制限しつつ文字列終端に「…」を追加
		if (info.text_trimming_size > 0 && info.text_trimming_size < text.Length)
		{
			// With text_trimming_size 5 and 8 characters, the display keeps 4 characters plus the
			// ellipsis, 5 in all.
			m_cachedTextMesh.text = m_cachedTextMesh.text.Substring(0, info.text_trimming_size - 1);
			m_cachedTextMesh.text += "…";
		}
		
		if (m_OnCompleteHandle != null)
		{
			m_OnCompleteHandle(result, text);
			// Cleared so the callback fires only once per Open.
			m_OnCompleteHandle = null;
		}
	}

	public bool IsEmpty()
	{
		return m_cachedTextMesh.text.Length == 0;
	}

	public bool IsCheckLength()
	{
		return m_cachedTextMesh.text.Length == 0;
	}

	public bool CheckLength(int min, int max = -1)
	{
		if (max == -1)
		{
			max = min;
		}
		// True means the length falls outside min..max; with max omitted the length must equal min
		// exactly.
		return min > m_cachedTextMesh.text.Length || m_cachedTextMesh.text.Length > max;
	}
	
	public bool CheckAlpabet()
	{
		bool matched = Regex.IsMatch(m_cachedTextMesh.text, @"^[a-zA-Z0-9_]*$");
		
		return matched;
	}

	public string GetText()
	{
		return InputText;
	}

	public void SetText(string text)
	{
		m_cachedTextMesh.text = text;
	}

	public void Clear()
	{
		TextMesh textMesh = GetComponentInChildren<TextMesh>();
		
		if (textMesh != null)
		{
			textMesh.text = string.Empty;
		}

		InputText = string.Empty;
	}

	[Serializable]
	public class OpenInfo
	{
		public TouchScreenKeyboardType type;
		public bool secure;
		public int text_length_max = 1;
		public int text_trimming_size;
	}
}
