/*
 * UI sprite that slides from local y 100 to 0 while fading out, then destroys itself. Progress
 * grows by 0.03 per frame, not per second, so it ends after about 34 frames whatever the frame
 * rate.
 */
using UnityEngine;

public class UseItemUIAnimation : MonoBehaviour {
    
    private float m_DeltaTime;
    
    private exSprite m_Sprite;

    //初期位置
    private Vector3 m_FirstPos = new Vector3(1, 100, -1);
    //終了位置
    private Vector3 m_LastPos = new Vector3(1, 0, -1);


	void Start()
    {
        m_Sprite = GetComponent<exSprite>();
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Seeding, -1);
    }

	private void Update()
	{
		Animate();
	}

    /// <summary>
    /// アニメーションをさせるメソッド
    /// </summary>
    private void Animate()
    {
        m_DeltaTime += .03f;
        m_Sprite.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), m_DeltaTime);

        transform.localPosition = Vector3.Lerp(m_FirstPos, m_LastPos, m_DeltaTime);

        if (m_DeltaTime > 1f)
        {
            Object.Destroy(this.gameObject);
        }
    }
}
