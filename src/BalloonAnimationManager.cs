using UnityEngine;

/// <summary>
/// A balloon flying over the field, back and forth along x. A tap on it is not a field object tap.
/// The balloon of a bought cat (GameController.m_BalloonCat) lands after m_LandAfter seconds and the
/// cat joins the player.
/// </summary>
public class BalloonAnimationManager : MonoBehaviour
{
	public float m_Speed = 1f;
	public float m_Range = 20f;
	public float m_LandAfter;

	Vector3 m_Start;
	float m_StartTime;

	void Start()
	{
		m_Start = transform.localPosition;
		m_StartTime = Time.time;
	}

	void Update()
	{
		float x = Mathf.PingPong(Time.time * m_Speed, m_Range * 2f) - m_Range;
		transform.localPosition = m_Start + new Vector3(x, Mathf.Sin(Time.time) * 0.5f, 0f);
		if (m_LandAfter > 0f && Time.time - m_StartTime >= m_LandAfter)
		{
			CatController.PurchaseNewCat();
			Destroy(gameObject);
		}
	}
}
