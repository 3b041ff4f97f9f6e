using UnityEngine;

/// <summary>
/// A balloon flying over the field, back and forth along x. A tap on it is not a field object tap.
/// </summary>
public class BalloonAnimationManager : MonoBehaviour
{
	public float m_Speed = 1f;
	public float m_Range = 20f;

	Vector3 m_Start;

	void Start()
	{
		m_Start = transform.localPosition;
	}

	void Update()
	{
		float x = Mathf.PingPong(Time.time * m_Speed, m_Range * 2f) - m_Range;
		transform.localPosition = m_Start + new Vector3(x, Mathf.Sin(Time.time) * 0.5f, 0f);
	}
}
