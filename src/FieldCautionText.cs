/// <summary>
/// Shows a caution label that plays a sound on start, rises from a placed point and fades out
/// before destroying itself. SetParam sets the start and end points, and Animate, called each
/// frame, moves and fades the label using one shared elapsed counter.
/// </summary>
public class FieldCautionText : UnityEngine.MonoBehaviour {
    public TextMeshHelper m_TextMeshHelper;
    public exSprite m_Icon;
    private float m_DeltaTime;
    private UnityEngine.Vector3 m_FirstPos = new UnityEngine.Vector3(0f, 0f, -40f);
    private UnityEngine.Vector3 m_LastPos = new UnityEngine.Vector3(0f, 3f, -40f);
    private void Start() {
        m_TextMeshHelper = GetComponent<TextMeshHelper>();
        EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Seeding, -1);
    }
    private void Update() {
        Animate();
    }
    public void SetParam(string text, UnityEngine.Color color, int iconCount, UnityEngine.Vector3 pos) {
        m_TextMeshHelper.Color = color;
        m_TextMeshHelper.SetText(text);
        if(iconCount > 0) {
            m_Icon.gameObject.SetActive(true);
        } else {
            m_Icon.gameObject.SetActive(false);
        }
        // The end point is derived from this shifted start, so the label keeps the -100 depth
        // offset throughout its rise.
        m_FirstPos = pos + new UnityEngine.Vector3(0, 0, -100);
        this.transform.position = m_FirstPos;
        m_LastPos = new UnityEngine.Vector3(m_FirstPos.x, m_FirstPos.y + 3 * this.transform.localScale.x, m_FirstPos.z);
    }
    private void Animate() {
        // The counter reaches 1 after about three seconds.
        m_DeltaTime += UnityEngine.Time.deltaTime / 3;
        this.transform.position = UnityEngine.Vector3.Lerp(m_FirstPos, m_LastPos, m_DeltaTime);
        if(m_DeltaTime > 0.7f) {
            // For example, at 0.8 the alpha is 0.5. It hits 0 at 0.9 and goes below zero until
            // destruction past 1.
            var t = 1 - (m_DeltaTime - 0.7f) / 0.2f;
            m_TextMeshHelper.SetAlpha(t);
            m_Icon.color = new UnityEngine.Color(1, 1, 1, t);
        }
        if(m_DeltaTime > 1) {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
