using UnityEngine;

/// <summary>
/// Coins that fly to the coin counter; when they arrive the counter counts up m_AddMoneyCount.
/// </summary>
public class UIGetCoinAnimation : MonoBehaviour
{
	public int m_AddMoneyCount = 0;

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
			if (m_AddMoneyCount != 0)
			{
				PlayerController.AddDummyMoney(m_AddMoneyCount, true);
			}
			Destroy(gameObject);
		}
	}
}
