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
	/// Set while the customer is away; m_RevisitTime is when it comes back (ticks) and
	/// m_RevisitMaxTime how long it stays away, in seconds.
	/// </summary>
	public bool m_TimeCountFlag = false;
	public long m_RevisitTime;
	public int m_RevisitMaxTime;
	/// <summary>
	/// The customer's slot in ShopLineManager's wait time list.
	/// </summary>
	public int m_WaitId;

	/// <summary>
	/// While the customer is away, the timer shows the time left.
	/// </summary>
	protected void Update()
	{
		if (!m_TimeCountFlag)
		{
			return;
		}
		Transform timer = transform.Find("Timer/Text");
		if (timer != null && GameController.sInstance != null)
		{
			long left = GetDiffTime();
			timer.GetComponent<TextMeshHelper>().SetText(GameController.sInstance.ConvertTimer(left > 0 ? (int)left : 0));
		}
	}

	/// <summary>
	/// Seconds left until the customer comes back.
	/// </summary>
	public long GetDiffTime()
	{
		return -GameController.GetDiffTime(m_RevisitTime);
	}

	/// <summary>
	/// Shows the entry as a customer on its way to the shop.
	/// </summary>
	public void SetOrderLineMove()
	{
		m_Manager = null;
		m_MovingFlag = true;
		m_TimeCountFlag = false;
		ShowOnly("Title", "CatParent");
		SetTitle("ORDER_LINE_MOVE");
	}

	/// <summary>
	/// Shows the entry as a customer of wait slot id that comes back at revisitTime after staying
	/// away maxRevisitTime seconds.
	/// </summary>
	public void SetOrderLineWait(int id, long revisitTime, long maxRevisitTime)
	{
		m_Manager = null;
		m_MovingFlag = false;
		m_TimeCountFlag = true;
		m_WaitId = id;
		m_RevisitTime = revisitTime;
		m_RevisitMaxTime = (int)maxRevisitTime;
		ShowOnly("Title", "Timer", "ShortageButton");
		SetTitle("ORDER_LINE_WAIT");
		Update();
	}

	/// <summary>
	/// Fills the item slot t with the index-th ordered item: its icon and the count ordered, red
	/// while the player has fewer.
	/// </summary>
	protected void SetUpItem(Transform t, int index)
	{
		t.gameObject.SetActive(true);
		ItemList item = m_OrderItem[index];
		int count = m_OrderItemCount[index];
		Transform icon = t.Find("Item");
		if (icon != null)
		{
			icon.GetComponent<ItemIconSprite>().SetSprite(item, new Vector2(60, 60));
		}
		Transform text = t.Find("Count");
		if (text != null)
		{
			TextMeshHelper helper = text.GetComponent<TextMeshHelper>();
			helper.Color = PlayerController.GetItemCount(item) < count ? INCREASE_TEXT_COLOR : NORMAL_TEXT_COLOR;
			helper.SetText(count.ToString());
		}
	}

	/// <summary>
	/// Skips the wait of every entry of this kind.
	/// </summary>
	public virtual void SkipTimeAll()
	{
		foreach (Transform t in transform.parent)
		{
			OrderLineMenu menu = t.GetComponent<OrderLineMenu>();
			if (menu != null && menu.GetType() == GetType() && t.gameObject.activeSelf && menu.m_TimeCountFlag)
			{
				menu.m_RevisitTime = GameController.GetNowTime();
			}
		}
	}

	public virtual void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		int count = 1;
		if (isSkipAll)
		{
			count = 0;
			foreach (Transform t in transform.parent)
			{
				OrderLineMenu menu = t.GetComponent<OrderLineMenu>();
				if (menu != null && menu.GetType() == GetType() && menu.m_TimeCountFlag && menu.m_RevisitMaxTime > 0)
				{
					count++;
				}
			}
		}
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_visitor.ToString(), string.Empty, string.Empty, count, useRuby);
	}

	// Shows the named children of the entry and hides the others.
	void ShowOnly(params string[] names)
	{
		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(System.Array.IndexOf(names, t.name) >= 0);
		}
	}

	void SetTitle(string key)
	{
		Transform title = transform.Find("Title");
		if (title != null)
		{
			TextMeshHelper text = title.GetComponent<TextMeshHelper>();
			text.Color = NORMAL_TITLE_COLOR;
			text.SetTextByKeyString(key);
		}
	}
}
