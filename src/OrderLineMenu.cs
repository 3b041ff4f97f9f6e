using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of an entry of the order line list: a customer's order memo, with its items, its cat
/// and the time until the customer comes back.
/// </summary>
public class OrderLineMenu : MonoBehaviour
{
	// Colours of the memo
	protected Color DEFAULT_SHOP_LABEL_COLOR_BLUE = new Color(0.353f, 0.678f, 1.0f);
	protected Color DEFAULT_SHOP_LABEL_COLOR_RED = new Color(1.0f, 0.45f, 0.45f);
	protected Color EVENT_SHOP_LABEL_COLOR = new Color(1.0f, 0.78f, 0.24f);
	protected Color NORMAL_PAPER_COLOR = Color.white;
	protected Color NORMAL_TITLE_COLOR = new Color(1.0f, 0.55f, 0.2f);
	protected Color NORMAL_TEXT_COLOR = new Color(0.4f, 0.26f, 0.13f);
	protected Color NORMAL_OUTLINE_COLOR = Color.white;
	protected Color INCREASE_TEXT_COLOR = new Color(1.0f, 0.2f, 0.2f);

	public exSpriteAnimation m_CatAnimation;
	public List<Transform> m_CatOptionList = new List<Transform>();
	public exGUIBorder m_NormalMemoBorder;

	public OrderShopCharaManager m_Manager;
	public int m_OrderId;
	/// <summary>
	/// The ordered items and their counts, in the same order.
	/// </summary>
	public List<ItemList> m_OrderItem = new List<ItemList>();
	public List<int> m_OrderItemCount = new List<int>();
	/// <summary>
	/// Set while the entry moves into place.
	/// </summary>
	public bool m_MovingFlag = false;
	/// <summary>
	/// Set while the customer is away; m_RevisitTime is when it left and m_RevisitMaxTime how long
	/// it stays away, in seconds.
	/// </summary>
	public bool m_TimeCountFlag = false;
	public long m_RevisitTime;
	public int m_RevisitMaxTime;
	/// <summary>
	/// The customer's slot in ShopLineManager's wait time list.
	/// </summary>
	public int m_WaitId;

	protected void Update()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Seconds left until the customer comes back.
	/// </summary>
	public long GetDiffTime()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the entry as a customer on its way to the shop.
	/// </summary>
	public void SetOrderLineMove()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the entry as a customer of wait slot id that left at revisitTime and stays away
	/// maxRevisitTime seconds.
	/// </summary>
	public void SetOrderLineWait(int id, long revisitTime, long maxRevisitTime)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Fills the item slot t with the index-th ordered item.
	/// </summary>
	protected void SetUpItem(Transform t, int index)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Skips the wait of every entry of this kind.
	/// </summary>
	public virtual void SkipTimeAll()
	{
		throw new System.NotImplementedException();
	}

	public virtual void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		throw new System.NotImplementedException();
	}
}
