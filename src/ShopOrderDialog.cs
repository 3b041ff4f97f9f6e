using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The order dialog of a shop customer ("DialogShopOrder"): the ordered items, the counts
/// handed over and the special gifts.
/// </summary>
public class ShopOrderDialog : DialogBase
{
	public static new ShopOrderDialog sInstance;

	/// <summary>
	/// The name of the customer whose order is shown; empty when none is.
	/// </summary>
	public string m_SelectCatName = string.Empty;
	/// <summary>
	/// The order id last shown; -1 when none was.
	/// </summary>
	public int m_LastSetOrderId = -1;
	public exSprite[] m_ShopItemSprite;
	public GameObject[] m_ShopItemCount;
	/// <summary>
	/// The prefab of a special gift shown when an order is cleared.
	/// </summary>
	public GameObject m_GetSpecialItemObj;
	public List<GameObject> m_SpecialItems = new List<GameObject>();

	public void SetOrder(OrderShopCharaManager cat)
	{
		throw new System.NotImplementedException();
	}

	public OrderShopCharaManager GetOrderCat()
	{
		throw new System.NotImplementedException();
	}

	public void TouchShopOrderButton()
	{
		throw new System.NotImplementedException();
	}

	public void AddItemCount(int orderNum, int count)
	{
		throw new System.NotImplementedException();
	}

	public void SetClearAnimation(float time, int orderId)
	{
		throw new System.NotImplementedException();
	}

	public bool IsOrderCharaFunassyi()
	{
		throw new System.NotImplementedException();
	}

	public bool IsOrderCharaGachapin()
	{
		throw new System.NotImplementedException();
	}

	public bool IsOrderCharaMukku()
	{
		throw new System.NotImplementedException();
	}
}
