using UnityEngine;

/// <summary>
/// Places the shop and its customers on the field.
/// </summary>
public class OrderShopPositionManager : MonoBehaviour
{
	public static OrderShopPositionManager sInstance;

	public void SetShop(bool isOpen)
	{
		throw new System.NotImplementedException();
	}

	public void GladShopCat()
	{
		throw new System.NotImplementedException();
	}
}
