using UnityEngine;

/// <summary>
/// An experience star that rises from a harvested object; when it is done the HUD's experience
/// counts up the item's experience. SetUIStar sends a copy to the HUD's experience gauge.
/// </summary>
public class ExperienceStar : MonoBehaviour
{
	const float LIFE_TIME = 1f;

	public ItemListProperty m_GrowItem;
	/// <summary>
	/// Set when the star removes itself once it has arrived.
	/// </summary>
	public bool m_DestroySelfFlag = false;

	float m_Time;
	bool m_Flying;
	Vector3 m_From;

	void OnEnable()
	{
		m_Time = 0f;
	}

	void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Flying)
		{
			transform.localPosition = Vector3.Lerp(m_From, new Vector3(0f, 0f, m_From.z), m_Time / LIFE_TIME);
		}
		if (m_Time < LIFE_TIME || !m_DestroySelfFlag)
		{
			return;
		}
		PlayerController.AddDummyExperience(GameController.sInstance.m_ItemList.Param[(int)m_GrowItem].ExperiencePoint);
		Destroy(gameObject);
	}

	/// <summary>
	/// A copy of the star flies from here to the experience gauge of the HUD.
	/// </summary>
	public void SetUIStar()
	{
		if (UIController.sInstance == null || UIController.sInstance.m_ExperienceGauge == null)
		{
			PlayerController.AddDummyExperience(GameController.sInstance.m_ItemList.Param[(int)m_GrowItem].ExperiencePoint);
			return;
		}
		ExperienceStar star = Instantiate(this);
		star.transform.parent = UIController.sInstance.m_ExperienceGauge.transform;
		Vector3 screen = GameController.sInstance.m_MainCamera.WorldToScreenPoint(transform.position);
		star.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		star.m_From = new Vector3(star.transform.localPosition.x, star.transform.localPosition.y, -6f);
		star.m_GrowItem = m_GrowItem;
		star.m_DestroySelfFlag = true;
		star.m_Flying = true;
		star.m_Time = 0f;
		star.gameObject.SetActive(true);
	}
}
