using UnityEngine;

/// <summary>
/// An experience star that flies to the HUD's experience gauge when an order is cleared; when it
/// arrives the gauge counts up m_AddExpPoint.
/// </summary>
public class UIExpStarAnimation : MonoBehaviour
{
	public int m_AddExpPoint = 0;
	/// <summary>
	/// Set when the star comes from an order.
	/// </summary>
	public bool m_OrderFlag = false;
	public int m_OrderId = 0;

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
			PlayerController.AddDummyExperience(m_AddExpPoint);
			Destroy(gameObject);
		}
	}
}
