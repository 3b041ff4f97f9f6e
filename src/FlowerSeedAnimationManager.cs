using UnityEngine;

/// <summary>
/// Animation of a flower seed picked up on the field: the seed flies to the shutter icon of the HUD.
/// </summary>
public class FlowerSeedAnimationManager : MonoBehaviour
{
	/// <summary>
	/// Prefab of the item flying to the HUD (UIGetItemAnimation).
	/// </summary>
	public GameObject m_GetItem;

	/// <summary>
	/// Shows the seed item flying to the UI.
	/// </summary>
	public void SetUICrops(ItemList item)
	{
		if (m_GetItem == null || UIController.sInstance == null)
		{
			return;
		}
		GameObject obj = (GameObject)Instantiate(m_GetItem);
		obj.transform.parent = UIController.sInstance.m_ShutterIcon;
		Vector3 screen = GameController.sInstance.m_MainCamera.WorldToScreenPoint(transform.position);
		obj.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 1f);
		obj.GetComponent<UIGetItemAnimation>().SetItemSprite(item);
	}
}
