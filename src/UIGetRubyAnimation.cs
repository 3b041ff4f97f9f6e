using UnityEngine;

/// <summary>
/// Rubies that fly to the ruby counter; when they arrive the counter shows the rubies.
/// </summary>
public class UIGetRubyAnimation : MonoBehaviour
{
	Vector3 m_From;
	float m_Time;
	bool m_Started;

	void Update()
	{
		if (!m_Started)
		{
			m_From = transform.localPosition;
			m_Started = true;
		}
		m_Time += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(m_From, new Vector3(0f, 0f, m_From.z), m_Time / UIGetItemAnimation.FLY_TIME);
		if (m_Time >= UIGetItemAnimation.FLY_TIME)
		{
			UIController.SetRuby(true);
			Destroy(gameObject);
		}
	}
}
