/*
 * Shows the player's pending presents a page at a time, accepts one present or all of them through
 * the server, and applies the rewards to local player state. ButtonReleased sends the ids to
 * WebRequest.AcceptPresent. Its callback runs SetPresentData first, which credits rewards and
 * records ids, then SetPresentInfo, which stores the model and redraws the page, and then fetches
 * the list again. The paging buttons share m_NowPageNum and m_MaxPageNum with SetPresentInfo.
 * m_PresentList must be set before a page button or SetPresentInfo() with no argument is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PresentBoxDialog : DialogBase
{
	/// <summary>
	/// One line of the reward summary that SetPresentData builds and hands to the get dialog: a
	/// type code, the item to name and show, and the amount received.
	/// </summary>
	public class AcceptedItem
	{
		public int type
		{
			get;
			set;
		}

		public ItemList item
		{
			get;
			set;
		}

		public int count
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Codes 1 and 2 are compared with server type values in SetPresentData; codes 3 and 4 are set
	/// locally there to mark product and decoration rewards.
	/// </summary>
	public const int PRESENT_TYPE_GOLD = 1;

	public const int PRESENT_TYPE_MONEY = 2;

	public const int PRESENT_TYPE_PRODUCT = 3;

	public const int PRESENT_TYPE_DECO = 4;

	public PresentListModel m_PresentList;

	public GameObject[] m_ButtonList;

	public GameObject m_AcceptAllButton;

	public GameObject m_PageNextButton;

	public GameObject m_PagePrevButton;

	public TextMeshHelper m_TitleText;

	public TextMeshHelper m_AcceptAllText;

	public TextMeshHelper m_EmptyText;

	public TextMeshHelper m_PageText;

	/// <summary>
	/// Zero-based index of the page on screen; each page holds m_ButtonList.Length presents.
	/// </summary>
	private int m_NowPageNum;

	/// <summary>
	/// Last valid page index, set only at the end of SetPresentInfo, so paging wraps against the
	/// count from the most recent redraw.
	/// </summary>
	private int m_MaxPageNum;

	public override void ButtonReleased(ButtonManager iButton)
	{
		GameObject[] buttonList = m_ButtonList;
		// Finds the slot button whose GameObject name equals the released button's name; only the
		// first match is used because of the break below.
		foreach (GameObject gameObject in buttonList.Where((GameObject c) => c.name == iButton.name))
		{
			// The slot's PresentDetail holds the model that SetPresentInfo assigned when it drew
			// this slot.
			string id = gameObject.GetComponent<PresentDetail>().m_PresentDetail.id.ToString();
			// On success the rewards are applied before the redraw, so ids added locally by
			// SetPresentData are already filtered out of the new page.
			WebRequest.sInstance.AcceptPresent(id, delegate(PresentListModel result)
			{
				SetPresentData(result, showAcceptDialog: true);
				SetPresentInfo(result);
				WebRequest.sInstance.GetPresentList(delegate
				{
				}, null);
			});
			break;
		}
		switch (iButton.name)
		{
		case "AcceptMultiple":
		{
			// The ids of every present in the current list go into one request as a
			// comma-separated string.
			string text = string.Empty;
			List<PresentDetailModel> list = null;
			if (m_PresentList.list != null)
			{
				list = m_PresentList.list;
			}
			else if (m_PresentList.acceptList.nextPresents != null)
			{
				list = m_PresentList.acceptList.nextPresents;
			}
			else
			{
				// With no list to accept from, this only requests the present list and returns
				// without accepting anything.
				WebRequest.sInstance.GetPresentList(delegate(PresentListModel result)
				{
				}, null);
				return;
			}
			foreach (PresentDetailModel item in list)
			{
				text = text + item.id + ",";
			}
			// Drops the trailing separator, so ids 5 and 8 give "5,8,", which becomes "5,8".
			text = text.TrimEnd(',');
			WebRequest.sInstance.AcceptPresent(text, delegate(PresentListModel result)
			{
				SetPresentData(result, showAcceptDialog: true);
				SetPresentInfo(result);
				WebRequest.sInstance.GetPresentList(delegate
				{
				}, null);
			});
			break;
		}
		case "PageNext":
			// Moving past the last page wraps to the first: with m_MaxPageNum 2, page 2 goes to 0.
			m_NowPageNum++;
			if (m_NowPageNum > m_MaxPageNum)
			{
				m_NowPageNum = 0;
			}
			SetPresentInfo();
			break;
		case "PagePrev":
			// Moving before the first page wraps to the last: with m_MaxPageNum 2, page 0 goes to
			// 2.
			m_NowPageNum--;
			if (m_NowPageNum < 0)
			{
				m_NowPageNum = m_MaxPageNum;
			}
			SetPresentInfo();
			break;
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		}
	}

	/// <summary>
	/// Applies one accept response to local state and returns early, with no dialog, when the
	/// response has no acceptList. Server-counted rubies come from typeAcceptedNumMap. The ruby
	/// total is set from result.my.gold rather than added, and type 1 entries are skipped when
	/// result.my is null. Client-counted rewards come from typeAcceptClientNumMap and are added
	/// locally. Ids in acceptClientIds are stored so that SetPresentInfo hides those presents.
	/// </summary>
	public void SetPresentData(PresentListModel result, bool showAcceptDialog = false)
	{
		List<AcceptedItem> list = new List<AcceptedItem>();
		if (result.acceptList == null)
		{
			return;
		}
		foreach (AcceptItemNumModel item in result.acceptList.typeAcceptedNumMap)
		{
			if (result.my != null && item.type == 1)
			{
				AcceptedItem acceptedItem = new AcceptedItem
				{
					type = item.type,
					item = ItemList.RUBY,
					count = item.num
				};
				list.Add(acceptedItem);
				PlayerController.UpdateRuby(result.my.gold);
			}
		}
		foreach (int acceptedId in result.acceptList.acceptedIds)
		{
			// Ids the server marks as accepted are removed from the locally stored present ids.
			PlayerController.RemovePresentId(acceptedId);
		}
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;
		foreach (AcceptItemNumModel clientNum in result.acceptList.typeAcceptClientNumMap)
		{
			switch (clientNum.type)
			{
			case 2:
			{
				AcceptedItem acceptedItem = new AcceptedItem
				{
					type = clientNum.type,
					item = ItemList.COIN,
					count = clientNum.num
				};
				list.Add(acceptedItem);
				PlayerController.AddMoney(clientNum.num);
				PlayerController.AddDummyMoney(clientNum.num);
				WebRequest.sInstance.sendGetMoneyActionLog(clientNum.num, "Present");
				break;
			}
			default:
			{
				// Type values above 1000 are item ObjectIds offset by 1000, so 1025 means ObjectId
				// 25. Other types apart from 2, such as 3 to 1000, are skipped.
				if (clientNum.type <= 1000)
				{
					break;
				}
				int itemId = clientNum.type - 1000;
				ItemList itemList = ItemList.NONE;
				// When several table rows share the ObjectId, the last one found wins. A missing
				// id leaves NONE and the entry is skipped.
				foreach (ItemList objectName in from c in itemListParam.Param
					where c.ObjectId == itemId
					select c.ObjectName)
				{
					itemList = objectName;
				}
				if (itemList == ItemList.NONE)
				{
					break;
				}
				// Looks up the row by enum value, which relies on Param being ordered so that an
				// ItemList value is its own row index.
				switch (itemListParam.Param[(int)itemList].ShopType)
				{
				case ShopType.DECORATION:
				case ShopType.SEASON:
				case ShopType.NONSEASON:
				{
					AcceptedItem item = new AcceptedItem
					{
						type = 4,
						item = itemList,
						count = clientNum.num
					};
					list.Add(item);
					// Decorations are added to the box one at a time, so a count of 3 adds three
					// entries.
					for (int j = 0; j < clientNum.num; j++)
					{
						PlayerController.AddBoxItemList(itemList);
						ShopLevelController.AddYetCountItem(itemList);
					}
					break;
				}
				default:
				{
					AcceptedItem item = new AcceptedItem
					{
						type = 3,
						item = itemList,
						count = clientNum.num
					};
					list.Add(item);
					PlayerController.AddItemCount(itemList, clientNum.num);
					// These event currencies also raise a running-total item. The on-screen
					// counter is refreshed only while that event is enabled.
					if (itemList == ItemList.PEARFUNASSYI)
					{
						PlayerController.AddItemCount(ItemList.PEARFUNASSYITOTAL, clientNum.num);
						if (EventController.IsFunassyiPearEventEnable())
						{
							EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PEARFUNASSYI).ToString());
						}
					}
					if (itemList == ItemList.PKIDSCOIN)
					{
						PlayerController.AddItemCount(ItemList.PKIDSCOINTOTAL, clientNum.num);
						if (EventController.IsPKidsCoinTradeEnable())
						{
							EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PKIDSCOIN).ToString());
						}
					}
					break;
				}
				}
				break;
			}
			}
		}
		foreach (int acceptClientId in result.acceptList.acceptClientIds)
		{
			Debug.LogError("acceptedId = " + acceptClientId);
			// These ids are what SetPresentInfo reads back through GetPresentIds to hide presents
			// already received on this client.
			PlayerController.AddPresentId(acceptClientId);
		}
		if (showAcceptDialog)
		{
			UIController.OpenPresentGetDialog(list);
		}
	}

	protected override void StartOpen()
	{
		m_TitleText.SetTextByKeyString("PRESENT_TITLE");
		m_AcceptAllText.SetTextByKeyString("PRESENT_ACCEPT_ALL");
		m_EmptyText.SetTextByKeyString("PRESENT_EMPTY");
		// Every open starts on the first page.
		m_NowPageNum = 0;
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Redraws the visible page. The list comes from result when one is given, or else from the
	/// stored m_PresentList. It uses list, or acceptList.nextPresents when list is null, and drops
	/// ids stored through PlayerController. Every slot is hidden first, and only slots that have a
	/// present are shown again. With a null or empty source list, it shows the empty message and
	/// page 1.
	/// </summary>
	public void SetPresentInfo(PresentListModel result = null)
	{
		if (result != null)
		{
			m_PresentList = result;
		}
		GameObject[] buttonList = m_ButtonList;
		foreach (GameObject gameObject in buttonList)
		{
			gameObject.SetActive(value: false);
		}
		List<PresentDetailModel> list = (m_PresentList.list == null) ? m_PresentList.acceptList?.nextPresents : m_PresentList.list;
		if (list != null && list.Count > 0)
		{
			List<int> acceptedItems = PlayerController.GetPresentIds();
			list = list.Where((PresentDetailModel c) => !acceptedItems.Contains(c.id)).ToList();
			// Clamps the page to the filtered list. With 7 presents and 3 buttons the last page is
			// (7-1)/3 = 2. If filtering leaves none, (0-1)/3 truncates to 0, so page 0 is used and
			// no slots are drawn.
			m_NowPageNum = Mathf.Min(m_NowPageNum, Mathf.Max(0, (list.Count - 1) / Mathf.Max(1, m_ButtonList.Length)));
			for (int i = 0; i < m_ButtonList.Length; i++)
			{
				// Slot i on page p shows index p*buttons+i, so page 2 with 3 buttons shows only
				// index 6 of 7 and stops there.
				int index = m_NowPageNum * m_ButtonList.Length + i;
				if (index >= list.Count)
				{
					break;
				}
				PresentDetailModel presentDetailModel = list[index];
				ItemList presentItem = ItemList.NONE;
				ShopType shop = ShopType.NONE;
				int presentNum = -1;
				// The nm field is read as an item ObjectId to find the icon and shop type.
				// Non-numeric names leave NONE, which hides the icon unless the type is gold or
				// money.
				if (int.TryParse(presentDetailModel.nm, out presentNum))
				{
					ItemListParam itemListParam = GameController.sInstance.m_ItemList;
					foreach (ItemListParam.InnerClass item in itemListParam.Param.Where((ItemListParam.InnerClass c) => c.ObjectId == presentNum))
					{
						presentItem = item.ObjectName;
						shop = item.ShopType;
					}
				}
				string text = string.Empty;
				switch (presentDetailModel.type)
				{
				case "gold":
					presentItem = ItemList.RUBY;
					text = presentDetailModel.nm + " x" + presentDetailModel.count;
					break;
				case "money":
					presentItem = ItemList.COIN;
					text = presentDetailModel.count + " " + presentDetailModel.nm;
					break;
				case "deco":
				case "product":
				{
					int count = -1;
					int.TryParse(presentDetailModel.count, out count);
					// A count of 1 or less, or one that cannot be parsed, adds no suffix, so "3"
					// gives " x3".
					string countText = (count <= 1) ? string.Empty : (" x" + presentDetailModel.count);
					text = GameString.GetString(presentItem.ToString()) + countText;
					break;
				}
				default:
					text = presentDetailModel.nm;
					break;
				}
				foreach (Transform child in m_ButtonList[i].transform)
				{
					switch (child.name)
					{
					case "PresentName":
						// Names longer than 8 characters use the smaller size 7 instead of 9, and
						// anything past 14 characters is cut off.
						if (text != null && text.Length > 8)
						{
							child.GetComponent<TextMesh>().characterSize = 7f;
						}
						else
						{
							child.GetComponent<TextMesh>().characterSize = 9f;
						}
						if (text.Length > 14)
						{
							text = text.Substring(0, 14);
						}
						child.GetComponent<TextMeshHelper>().SetText(text);
						break;
					case "PresentDetail":
						child.GetComponent<TextMeshHelper>().SetText(AutoLineFeed(presentDetailModel.text));
						break;
					case "PresentIcon":
						if (presentItem != ItemList.NONE)
						{
							child.gameObject.SetActive(value: true);
							if (presentItem == ItemList.RUBY || presentItem == ItemList.COIN)
							{
								child.GetComponent<exSprite>().color = Color.white;
								child.GetComponent<ItemIconSprite>().SetSprite(presentItem, new Vector2(70f, 70f));
							}
							else
							{
								child.GetComponent<exSprite>().color = Color.white;
								// Accessory presents all show the same fixed head-item sprite
								// instead of their own icon.
								if (shop == ShopType.ACCESSORIES_BUYABLE || shop == ShopType.ACCESSORIES_NONBUYABLE)
								{
									child.GetComponent<ItemIconSprite>().SetSprite(ItemList.CLHEADFUNASSYI1, new Vector2(80f, 80f));
								}
								else
								{
									child.GetComponent<ItemIconSprite>().SetSprite(presentItem, new Vector2(90f, 90f));
								}
							}
						}
						else
						{
							child.gameObject.SetActive(value: false);
						}
						break;
					}
				}
				// Stores the model on the slot so ButtonReleased can read its id.
				m_ButtonList[i].GetComponent<PresentDetail>().m_PresentDetail = presentDetailModel;
				m_ButtonList[i].SetActive(value: true);
			}
			m_AcceptAllButton.SetActive(list.Count > 0);
			m_EmptyText.gameObject.SetActive(list.Count <= 0);
			UIController.SetPresentIconVisibility(list.Count > 0);
			m_MaxPageNum = Mathf.Max(0, (list.Count - 1) / Mathf.Max(1, m_ButtonList.Length));
			m_PageText.SetText(GameString.GetString("PAGE") + " " + (m_NowPageNum + 1));
		}
		else
		{
			m_AcceptAllButton.SetActive(value: false);
			m_EmptyText.gameObject.SetActive(value: true);
			UIController.SetPresentIconVisibility(visibility: false);
			m_PageText.SetText(GameString.GetString("PAGE") + " 1");
		}
	}

	/// <summary>
	/// Inserts a line break every 12 characters for Japanese and every 24 for other languages. Each
	/// insert index counts the breaks already added. Example with Japanese and 30 characters:
	/// insert at 12 (length 31), then at 24+1=25 (length 32), then 36+2=38 is past the end, so it
	/// stops. Text whose length is an exact multiple gets a trailing break.
	/// </summary>
	private string AutoLineFeed(string text)
	{
		int lineLength = 12;
		lineLength = ((Property.LanguageIndex != Property.Language.LANG_JAPANESE) ? (lineLength * 2) : lineLength);
		int lineCount = 1;
		string lineFeed = "\n";
		while (true)
		{
			int insertIndex = lineLength * lineCount + (lineCount - 1) * lineFeed.Length;
			if (text.Length >= insertIndex)
			{
				text = text.Insert(insertIndex, lineFeed);
				lineCount++;
				continue;
			}
			break;
		}
		return text;
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
