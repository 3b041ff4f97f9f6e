using UnityEngine;

/// <summary>
/// The player's shop on the field: the building of each shop level (children "Shop_0" to
/// "Shop_<MAX_SHOP_LEVEL>", "Closed" before it opens) and its shopkeeper cat ("ShopCat").
/// </summary>
public class OrderShopPositionManager : MonoBehaviour
{
	public static OrderShopPositionManager sInstance;

	void Awake()
	{
		sInstance = this;
	}

	/// <summary>
	/// Shows the building of the current shop level, or the closed shop while it is not open or
	/// closed is set.
	/// </summary>
	public void SetShop(bool closed)
	{
		int level = ShopLevelController.GetShopLevel();
		bool isClosed = closed || level < 0;
		foreach (Transform t in transform)
		{
			if (t.name == "Closed")
			{
				t.gameObject.SetActive(isClosed);
			}
			else if (t.name.StartsWith("Shop_"))
			{
				t.gameObject.SetActive(!isClosed && t.name == "Shop_" + level);
			}
		}
	}

	/// <summary>
	/// The shopkeeper cat cheers (the shop opens or grows).
	/// </summary>
	public void GladShopCat()
	{
		Transform cat = transform.Find("ShopCat");
		if (cat == null)
		{
			return;
		}
		Animation anim = cat.GetComponent<Animation>();
		if (anim != null && anim.GetClip("Glad") != null)
		{
			anim.Play("Glad");
		}
	}
}
