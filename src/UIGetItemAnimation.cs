using UnityEngine;

/// <summary>
/// An item that flies to the HUD when it is got: from where it is placed to its parent (the
/// shutter or shop icon), then it is gone.
/// </summary>
public class UIGetItemAnimation : MonoBehaviour
{
	public const float FLY_TIME = 0.8f;

	/// <summary>
	/// The item's icon (the exSprite of this object when not set).
	/// </summary>
	public exSprite m_ItemSprite;

	Vector3 m_From;
	float m_Time;
	bool m_Started;

	public void SetItemSprite(ItemList item)
	{
		if (m_ItemSprite == null)
		{
			m_ItemSprite = GetComponentInChildren<exSprite>();
		}
		if (m_ItemSprite != null)
		{
			SpriteUtility.SetItemSprite(m_ItemSprite, item);
			m_ItemSprite.LoadDynamicSprite();
		}
	}

	void Update()
	{
		if (!m_Started)
		{
			m_From = transform.localPosition;
			m_Started = true;
		}
		m_Time += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(m_From, new Vector3(0f, 0f, m_From.z), m_Time / FLY_TIME);
		if (m_Time >= FLY_TIME)
		{
			Destroy(gameObject);
		}
	}
}
