/*
 * Floating caution text that rises from a start point, fades and then destroys itself. SetParam
 * sets the text, colour and path, placing the end 100 times the x scale above the start.
 */
using UnityEngine;

public class UICautionText:MonoBehaviour
{
    public TextMeshHelper m_TextMeshHelper;

    private float m_DeltaTime;

    //初期位置
    private Vector3 m_FirstPos = new Vector3(0, 0, -40f);
    //終了位置
    private Vector3 m_LastPos = new Vector3(0, 3, -40f);

    void Start()
    {
        m_TextMeshHelper = GetComponent<TextMeshHelper>();
    }
    void Update()
    {
        Animate();
    }

    public void SetParam(string text ,Color color ,Vector3 pos)
    {
        m_TextMeshHelper.Color = color;
        m_TextMeshHelper.SetText(text);

        m_FirstPos = pos + new Vector3 (0,0,-100);
        transform.position = m_FirstPos;

        m_LastPos = new Vector3(m_FirstPos.x,m_FirstPos.y + (100 * transform.localScale.x),m_FirstPos.z);
    }

    /// <summary>
    /// アニメーションをさせるメソッド
    /// </summary>
    void Animate()
    {
        // Progress goes from 0 to 1 in about three seconds; fading begins at 0.7 and the object is
        // destroyed once progress passes 1.
        m_DeltaTime += Time.deltaTime / 3;

        transform.position = Vector3.Lerp(m_FirstPos, m_LastPos, m_DeltaTime);

        if (m_DeltaTime > .7f)
        {
            float alpha = 1f - ((m_DeltaTime - .7f) / .2f);
            m_TextMeshHelper.SetAlpha(alpha);
        }

        if (m_DeltaTime > 1f)
        {
            Object.Destroy(this.gameObject);
        }
    }
}
