using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The order dialog of a shop customer ("DialogShopOrder"): the ordered items (the player hands
/// them over through each slot's OrderUserItem), the counts handed over, the order's coins and
/// experience, and the special gifts shown when the order is cleared.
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
	public TextMeshHelper m_MoneyText;
	public TextMeshHelper m_ExpText;

	OrderShopCharaManager m_OrderCat;
	int[] m_OrderCount = new int[4];
	int[] m_SetCount = new int[4];
	Coroutine m_ClearRoutine;

	void Awake()
	{
		sInstance = this;
	}

	public override bool IsMoneyEnable()
	{
		return true;
	}

	/// <summary>
	/// Shows the order of cat: one slot per ordered item with the count wanted, nothing handed yet.
	/// </summary>
	public void SetOrder(OrderShopCharaManager cat)
	{
		StopClear();
		m_OrderCat = cat;
		m_SelectCatName = cat.transform.name;
		m_LastSetOrderId = cat.m_OrderId;
		ShopOrderManager.sInstance.ResetItemCount();
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[cat.m_OrderId];
		ItemList[] items = { order.Order_0, order.Order_1, order.Order_2, order.Order_3 };
		int[] counts = { order.OrderCount_0, order.OrderCount_1, order.OrderCount_2, order.OrderCount_3 };
		for (int i = 0; i < m_ShopItemSprite.Length && i < items.Length; i++)
		{
			bool used = items[i] != ItemList.NONE && counts[i] > 0;
			m_OrderCount[i] = used ? counts[i] : 0;
			m_SetCount[i] = 0;
			m_ShopItemSprite[i].transform.parent.gameObject.SetActive(used);
			OrderUserItem slot = m_ShopItemSprite[i].GetComponent<OrderUserItem>();
			slot.m_Item = used ? items[i] : ItemList.NONE;
			slot.m_OrderNum = i;
			slot.ResetPosition();
			if (used)
			{
				SpriteUtility.SetItemSprite(m_ShopItemSprite[i], items[i]);
				ShowCount(i);
			}
		}
		if (m_MoneyText != null) m_MoneyText.SetText(order.Money.ToString());
		if (m_ExpText != null) m_ExpText.SetText(order.ExperiencePoint.ToString());
		if (OrderAddMoney.sInstance != null) OrderAddMoney.sInstance.ResetAnimation();
	}

	public OrderShopCharaManager GetOrderCat()
	{
		return m_OrderCat;
	}

	/// <summary>
	/// How many of slot orderNum the order wants (0 for an unused slot).
	/// </summary>
	public int GetOrderCount(int orderNum)
	{
		return m_OrderCount[orderNum];
	}

	/// <summary>
	/// How many of slot orderNum have been handed over.
	/// </summary>
	public int GetSetCount(int orderNum)
	{
		return m_SetCount[orderNum];
	}

	/// <summary>
	/// Another dialog (the order line) opens over this one: a dragged item goes back to its slot.
	/// </summary>
	public void TouchShopOrderButton()
	{
		foreach (exSprite sprite in m_ShopItemSprite)
		{
			OrderUserItem slot = sprite.GetComponent<OrderUserItem>();
			if (slot != null)
			{
				slot.ResetPosition();
			}
		}
	}

	/// <summary>
	/// count of slot orderNum are handed over now.
	/// </summary>
	public void AddItemCount(int orderNum, int count)
	{
		m_SetCount[orderNum] = count;
		ShowCount(orderNum);
	}

	/// <summary>
	/// The order is cleared: the customer leaves the shop on the field, the coins fly, and after
	/// time seconds the gifts go and the dialog closes.
	/// </summary>
	public void SetClearAnimation(float time, int orderId)
	{
		StopClear();
		ShopOrderManager.sInstance.ClearOrderFieldAction();
		foreach (exSprite sprite in m_ShopItemSprite)
		{
			sprite.transform.parent.gameObject.SetActive(false);
		}
		if (OrderAddMoney.sInstance != null)
		{
			OrderAddMoney.sInstance.Play();
		}
		m_ClearRoutine = StartCoroutine(_ClearAnimation(time));
	}

	IEnumerator _ClearAnimation(float time)
	{
		yield return new WaitForSeconds(time);
		m_ClearRoutine = null;
		ClearSpecialItems();
		m_SelectCatName = string.Empty;
		m_OrderCat = null;
		if (OrderAddMoney.sInstance != null)
		{
			OrderAddMoney.sInstance.ResetAnimation();
		}
		if (gameObject.activeSelf)
		{
			UIController.CloseDialog(name);
		}
	}

	public bool IsOrderCharaFunassyi()
	{
		return m_OrderCat != null && m_OrderCat.GetComponent<OrderShopFunassyiManager>() != null;
	}

	public bool IsOrderCharaGachapin()
	{
		return m_OrderCat != null && m_OrderCat.GetComponent<OrderShopGachapinManager>() != null;
	}

	public bool IsOrderCharaMukku()
	{
		return m_OrderCat != null && m_OrderCat.GetComponent<OrderShopMukkuManager>() != null;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (iButton.name == "CloseButton")
		{
			UIController.CloseDialog(name);
		}
	}

	protected override void FinishClose()
	{
		StopClear();
		m_SelectCatName = string.Empty;
		gameObject.SetActive(false);
	}

	// A clear still playing ends at once: its gifts go.
	void StopClear()
	{
		if (m_ClearRoutine != null)
		{
			StopCoroutine(m_ClearRoutine);
			m_ClearRoutine = null;
		}
		ClearSpecialItems();
	}

	void ClearSpecialItems()
	{
		foreach (GameObject item in m_SpecialItems)
		{
			if (item != null) Destroy(item);
		}
		m_SpecialItems.Clear();
	}

	// "handed/wanted" under slot i.
	void ShowCount(int i)
	{
		if (i < m_ShopItemCount.Length && m_ShopItemCount[i] != null)
		{
			m_ShopItemCount[i].GetComponent<TextMeshHelper>().SetText(m_SetCount[i] + "/" + m_OrderCount[i]);
		}
	}
}
