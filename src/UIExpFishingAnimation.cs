using UnityEngine;

/// <summary>
/// A fish icon that flies into the fishing experience gauge and adds its experience on arrival.
/// </summary>
public class UIExpFishingAnimation : MonoBehaviour
{
	public exSprite m_FishSprite;
	public float m_FlyTime = 0.5f;

	private int m_AddExp;
	private float m_Time;
	private Vector3 m_From;

	public void SetFish(FishListParam.InnerClass fish)
	{
		if (fish != null && m_FishSprite != null)
		{
			SpriteUtility.SetItemSprite(m_FishSprite, fish.Name, ItemMaterialType.Default);
		}
	}

	public void SetAddExp(int exp)
	{
		m_AddExp = exp;
	}

	void Start()
	{
		m_From = transform.localPosition;
	}

	void Update()
	{
		// flies to the parent (the gauge's fish icon), then the experience is added
		m_Time += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(m_From, new Vector3(0f, 0f, m_From.z), Mathf.Clamp01(m_Time / m_FlyTime));
		if (m_Time < m_FlyTime) return;
		if (m_AddExp > 0 && FishingController.sInstance != null) FishingController.sInstance.AddExpWithUpdateUI(m_AddExp);
		Destroy(gameObject);
	}
}
