/*
 * Chooses which order each visiting customer brings to the player's shop, and settles an order
 * once the player hands over its items. The Get*OrderId methods read the live visitors from
 * ShopLineManager. They filter the shared OrderList table by player, fishing or flower-bed level
 * and by unlocked functions, keep the filtered lists in static caches keyed by those levels, and
 * pick one entry at random. SelectOrder fixes the order being served. AddItem then accumulates
 * per-slot counts and, once every slot is filled, takes the items, grants presents, experience and
 * money, and clears the customer. Start must run before any selection, since it binds m_OrderList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopOrderManager : MonoBehaviour
{
	private const long SPECIAL_ORDER_TIME_SPAN = 43200L;

	/// <summary>
	/// Set in Awake; IsSpecialOrder reads the order table through it, so that static call needs a
	/// live instance whose Start has already run.
	/// </summary>
	public static ShopOrderManager sInstance;

	public ShopLineManager m_ShopLineManager;

	private OrderList m_OrderList;

	private ShopOrderDialog m_ShopOrderDialog;

	public int m_SelectOrderId;

	/// <summary>
	/// Items handed over so far for each of the four slots of the selected order; AddItem raises
	/// them, IsCompleate compares them with the order's counts, and ResetItemCount zeroes them.
	/// </summary>
	private int[] m_SetItemCount = new int[4];

	private const int FishFishGold1_OrderId = 3748;

	private const int FishFishGold2_OrderId = 3749;

	/// <summary>
	/// Level keys for the static order caches below, shared by all instances; each list is rebuilt
	/// only when its key no longer matches the current level, and the normal and fish caches keep
	/// separate fishing-level keys so rebuilding one does not mark the other current.
	/// </summary>
	private static int m_CachedPlayerLv;

	private static int m_CachedPlayerFishingLv;

	private static int m_CachedPlayerFishingLvFromNormalOrder;

	private static int m_CachedFlowerBedLv;

	private static List<OrderList.InnerClass> m_CachedOrders;

	private static List<OrderList.InnerClass> m_CachedFishOrders;

	private static List<OrderList.InnerClass> m_CachedFlowerBedOrders;

	private static int m_CachedEventId;

	private static List<OrderList.InnerClass> m_CachedEventOrders;

	private static int m_CachedEventLv;

	private void Awake()
	{
		sInstance = this;
	}

	private void Start()
	{
		m_OrderList = GameController.sInstance.m_OrderList;
	}

	/// <summary>
	/// Looks the dialog up by name on first use and reuses the found component afterwards.
	/// </summary>
	public ShopOrderDialog GetShopOrderDialog()
	{
		if (m_ShopOrderDialog == null)
		{
			m_ShopOrderDialog = UIController._GetDialog("DialogShopOrder").GetComponent<ShopOrderDialog>();
		}
		return m_ShopOrderDialog;
	}

	public void ButtonReleased(ButtonManager iButton)
	{
		List<GameObject> mVisitCats = m_ShopLineManager.m_VisitCats;
		string name = iButton.name;
		if (name != null && name == "CATHOUSE")
		{
			// Only the first cat in line is served, and only while it is waiting at the shop;
			// otherwise a caution label appears six units above the button's position.
			if (mVisitCats.Count > 0 && mVisitCats[0].GetComponent<OrderShopCharaManager>().m_CharaState == OrderShopCharaManager.State.WAITSHOP)
			{
				UIController.OpenShopOrderDialog(mVisitCats[0].GetComponent<OrderShopCharaManager>());
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap);
			}
			else
			{
				TouchController.sInstance.CreateFieldCaution(iButton.transform, GameString.GetString("CAUTION4"), Color.black, -1, iButton.transform.position + new Vector3(0f, 6f, 0f));
			}
		}
	}

	public void OpenShop()
	{
		TutorialSaveManager.SetShopOpenData();
		ShopLevelController.Open();
		TutorialController.OnPreOpenPlayerShop();
		StartCoroutine(_OpenShop());
	}

	/// <summary>
	/// Plays the opening sequence over about seven seconds with touch input disabled throughout.
	/// The shop is pushed back 300 on z while the effect plays and moved forward by the same amount
	/// after five seconds; two seconds later the particles and the effect object are removed and
	/// touch is restored.
	/// </summary>
	private IEnumerator _OpenShop()
	{
		TouchController.m_TouchableFlag = false;
		TutorialController.sInstance.SetMoveCamera(base.transform.position + new Vector3(0f, 3.5f, 0f), 8f);
		UIController.sInstance.ShowClackerParticle(null);
		base.transform.localPosition += new Vector3(0f, 0f, -300f);
		GameObject effect = UnityEngine.Object.Instantiate(GameController.sInstance.m_OpenEffectsPrefab) as GameObject;
		effect.transform.parent = base.transform;
		effect.transform.position = base.transform.position + new Vector3(0f, 3f, 3f);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.DRUMROLL);
		OrderShopPositionManager.sInstance.GladShopCat();
		yield return new WaitForSeconds(5f);
		OrderShopPositionManager.sInstance.SetShop(false);
		TutorialController.OnOpenPlayerShop();
		base.transform.localPosition += new Vector3(0f, 0f, 300f);
		UIController.InstantiateParticle(UIController.sInstance.m_ColorfulStarParticle, base.transform, new Vector3(0f, 0f, 5f), 1.5f);
		yield return new WaitForSeconds(2f);
		UIController.sInstance.HideClackerParticle();
		ShopDialog.m_BuyExtendShop = false;
		TouchController.m_TouchableFlag = true;
		UnityEngine.Object.Destroy(effect);
	}

	public int GetOrderId()
	{
		if (FriendIslandController.In())
		{
			return 0;
		}
		// Cats already in their clear or goodbye motion are leaving, so their orders do not count
		// as taken.
		List<OrderShopCharaManager> list = (from cat in ShopLineManager.sInstance.m_VisitCats.Select((GameObject g) => g.GetComponent<OrderShopCharaManager>())
			where cat.m_CharaState != OrderShopCharaManager.State.CLEARMOTION && cat.m_CharaState != OrderShopCharaManager.State.BYEBYEMOTION
			select cat).ToList();
		List<int> noSameOrders = (from cat in list
			select cat.m_OrderId).ToList();
		Debug.Log("Visitor count:" + noSameOrders.Count);
		// Distinct difficulties already held by visitors; orders of another difficulty are
		// preferred below.
		List<int> difficulityList = (from id in noSameOrders
			select m_OrderList.Param[id].Difficulty).Distinct().ToList();
		int playerLv = PlayerController.GetLevel();
		int fishingLv = FishingController.GetLevel();
		// Rebuilds the candidate list only when player or fishing level changed since the last
		// build. An order passes if the player level is inside its range, its fishing range is
		// unused (min 0) or contains the fishing level, and every item it asks for is unlocked.
		if (playerLv != m_CachedPlayerLv || fishingLv != m_CachedPlayerFishingLvFromNormalOrder)
		{
			m_CachedOrders = (from c in m_OrderList.Param
				where c.OrderMinLevel <= playerLv && playerLv <= c.OrderMaxLevel && (c.OrderFishMinLevel == 0 || (c.OrderFishMinLevel <= fishingLv && fishingLv <= c.OrderFishMaxLevel)) && IsOrderItemFunctionEnable(c)
				select c).Select((OrderList.InnerClass c) => c).ToList();
			m_CachedPlayerLv = playerLv;
			m_CachedPlayerFishingLvFromNormalOrder = fishingLv;
		}
		List<OrderList.InnerClass> orderList = m_CachedOrders;
		// Example: visitors hold difficulties 1 and 2, so only candidates of other difficulties
		// remain; if no candidate has a new difficulty, the whole cached list is used instead.
		List<OrderList.InnerClass> list2 = (from c in m_CachedOrders
			where !difficulityList.Contains(c.Difficulty)
			select c).Select((OrderList.InnerClass c) => c).ToList();
		if (list2.Count > 0)
		{
			orderList = list2;
		}
		List<OrderList.InnerClass> notSameOrders = GetNotSameOrders(orderList, noSameOrders);
		// When every candidate shares an item set with some visitor, a repeat is allowed rather
		// than returning nothing.
		if (notSameOrders.Count == 0)
		{
			int index = UnityEngine.Random.Range(0, orderList.Count);
			return orderList[index].OrderId;
		}
		int index2 = UnityEngine.Random.Range(0, notSameOrders.Count);
		return notSameOrders[index2].OrderId;
	}

	/// <summary>
	/// Checks all six item slots; a slot set to NONE is skipped, and any requested item whose
	/// function is still locked rejects the order.
	/// </summary>
	private bool IsOrderItemFunctionEnable(OrderList.InnerClass order)
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		if (order.Order_0 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_0].FunctionType))
		{
			return false;
		}
		if (order.Order_1 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_1].FunctionType))
		{
			return false;
		}
		if (order.Order_2 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_2].FunctionType))
		{
			return false;
		}
		if (order.Order_3 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_3].FunctionType))
		{
			return false;
		}
		if (order.Order_4 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_4].FunctionType))
		{
			return false;
		}
		if (order.Order_5 != ItemList.NONE && !FunctionController.I.IsFunctionUnlocked(itemList.Param[(int)order.Order_5].FunctionType))
		{
			return false;
		}
		return true;
	}

	public int GetFishOrderId()
	{
		if (FriendIslandController.In())
		{
			return 0;
		}
		// Without the extended fishing state, fish customers fall back to normal orders.
		if (FishingController.sInstance.HasExtended())
		{
			List<OrderShopCharaManager> list = (from cat in ShopLineManager.sInstance.m_VisitCats.Select((GameObject g) => g.GetComponent<OrderShopCharaManager>())
				where cat.m_CharaState != OrderShopCharaManager.State.CLEARMOTION && cat.m_CharaState != OrderShopCharaManager.State.BYEBYEMOTION
				select cat).ToList();
			List<int> visitorOrderIdList = (from cat in list
				select cat.m_OrderId).ToList();
			// A held gold-fish item forces its dedicated order before any random pick.
			int specialFishOrderId = GetSpecialFishOrderId(visitorOrderIdList);
			if (specialFishOrderId > 0)
			{
				return specialFishOrderId;
			}
			if (m_CachedPlayerFishingLv != FishingController.GetLevel())
			{
				// Fish orders are rows with OrderMinLevel 999 whose fishing range holds the
				// current fishing level, excluding the two gold-fish orders so those come only
				// through GetSpecialFishOrderId.
				m_CachedFishOrders = (from c in m_OrderList.Param
					where c.OrderFishMinLevel <= FishingController.GetLevel() && c.OrderFishMaxLevel >= FishingController.GetLevel() && c.OrderMinLevel == 999 && c.OrderId != 3748 && c.OrderId != 3749 && IsOrderItemFunctionEnable(c)
					select c).ToList();
				m_CachedPlayerFishingLv = FishingController.GetLevel();
			}
			List<OrderList.InnerClass> list2 = m_CachedFishOrders;
			int index = UnityEngine.Random.Range(0, list2.Count);
			return list2[index].OrderId;
		}
		return GetOrderId();
	}

	public int GetReceptionFlowerBedOrderId()
	{
		if (FriendIslandController.In())
		{
			return 0;
		}
		// Outside the flower-bed level window the customer gets a normal order.
		if (PlayerController.GetLevel() < FlowerBedSettings.ORDER_UNLOCK_MIN_LEVEL || PlayerController.GetLevel() > FlowerBedSettings.ORDER_UNLOCK_MAX_LEVEL)
		{
			return GetOrderId();
		}
		List<OrderShopCharaManager> list = (from cat in ShopLineManager.sInstance.m_VisitCats.Select((GameObject g) => g.GetComponent<OrderShopCharaManager>())
			where cat.m_CharaState != OrderShopCharaManager.State.CLEARMOTION && cat.m_CharaState != OrderShopCharaManager.State.BYEBYEMOTION
			select cat).ToList();
		List<int> visitorOrderIdList = (from cat in list
			select cat.m_OrderId).ToList();
		int specialFishOrderId = GetSpecialFishOrderId(visitorOrderIdList);
		if (specialFishOrderId > 0)
		{
			return specialFishOrderId;
		}
		List<OrderList.InnerClass> list2 = ExtractionFlowerBedOrder();
		List<OrderList.InnerClass> list3 = new List<OrderList.InnerClass>();
		// Prefers orders the player can half fill from stock; a slot counts as at hand when the
		// player holds at least its count. Example: three slots with two at hand gives 0.67 and is
		// kept, one of three gives 0.33 and is not. Only slots 0 to 3 are examined, and an order
		// with no used slots divides 0 by 0, giving NaN, which fails the comparison.
		foreach (OrderList.InnerClass current in list2)
		{
			int itemKinds = 0;
			int itemKindsAtHand = 0;
			if (current.Order_0 != ItemList.NONE)
			{
				itemKinds++;
				if (current.OrderCount_0 <= PlayerController.GetItemCount(current.Order_0))
				{
					itemKindsAtHand++;
				}
			}
			if (current.Order_1 != ItemList.NONE)
			{
				itemKinds++;
				if (current.OrderCount_1 <= PlayerController.GetItemCount(current.Order_1))
				{
					itemKindsAtHand++;
				}
			}
			if (current.Order_2 != ItemList.NONE)
			{
				itemKinds++;
				if (current.OrderCount_2 <= PlayerController.GetItemCount(current.Order_2))
				{
					itemKindsAtHand++;
				}
			}
			if (current.Order_3 != ItemList.NONE)
			{
				itemKinds++;
				if (current.OrderCount_3 <= PlayerController.GetItemCount(current.Order_3))
				{
					itemKindsAtHand++;
				}
			}
			if (0.5f <= (float)itemKindsAtHand / (float)itemKinds)
			{
				list3.Add(current);
			}
		}
		// If no order meets the half-at-hand rule, any flower-bed order may be chosen.
		if (list3.Count == 0)
		{
			return list2[UnityEngine.Random.Range(0, list2.Count)].OrderId;
		}
		return list3[UnityEngine.Random.Range(0, list3.Count)].OrderId;
	}

	private List<OrderList.InnerClass> ExtractionFlowerBedOrder()
	{
		int playerLv = PlayerController.GetLevel();
		// Cached per player level; rows must have that level inside their flower-bed range and
		// OrderMinLevel 999.
		if (m_CachedFlowerBedLv != playerLv)
		{
			m_CachedFlowerBedLv = playerLv;
			m_CachedFlowerBedOrders = (from c in m_OrderList.Param
				where c.OrderFlowerBedMinLevel <= playerLv && playerLv <= c.OrderFlowerBedMaxLevel && c.OrderMinLevel == 999
				select c).ToList();
		}
		if (m_CachedFlowerBedOrders.Count == 0)
		{
			Debug.LogError("Order list is invalid.");
		}
		return m_CachedFlowerBedOrders;
	}

	public int GetRandomEventOrderId(int eventId)
	{
		if (FriendIslandController.In())
		{
			return 0;
		}
		int nowLv = PlayerController.GetLevel();
		// Rebuilt when the event or the player level changes, so switching events never serves a
		// previous event's orders.
		if (m_CachedEventOrders == null || m_CachedEventId != eventId || m_CachedEventLv != nowLv)
		{
			m_CachedEventOrders = (from c in m_OrderList.Param
				where c.EventId == eventId && (c.OrderMinLevel <= nowLv && nowLv <= c.OrderMaxLevel)
				select c).ToList();
			m_CachedEventId = eventId;
			m_CachedEventLv = nowLv;
		}
		// An event with no order for this level falls back to a normal order after logging.
		if (m_CachedEventOrders.Count == 0)
		{
			Debug.LogError("Event order count is 0.");
			return GetOrderId();
		}
		return m_CachedEventOrders[UnityEngine.Random.Range(0, m_CachedEventOrders.Count)].OrderId;
	}

	/// <summary>
	/// An order is special when any table row with that id has difficulty 1000 or more; an id with
	/// no row yields false.
	/// </summary>
	public static bool IsSpecialOrder(int orderId)
	{
		bool result = false;
		foreach (int item in from c in sInstance.m_OrderList.Param
			where c.OrderId == orderId
			select c.Difficulty)
		{
			if (item >= 1000)
			{
				result = true;
			}
		}
		return result;
	}

	public void SelectOrder(int id)
	{
		m_SelectOrderId = id;
	}

	/// <summary>
	/// Returns false, adding nothing, when the slot already holds its required count. The guard
	/// runs before adding, so a count larger than the remainder can push the slot past its
	/// requirement. Otherwise the dialog is updated and, on completion, the order is settled.
	/// SelectOrder must have set the order first.
	/// </summary>
	public bool AddItem(int orderNum, ItemList item, int count = 1)
	{
		OrderList.InnerClass innerClass = GameController.sInstance.m_OrderList.Param[m_SelectOrderId];
		switch (orderNum)
		{
		case 0:
			if (innerClass.OrderCount_0 <= m_SetItemCount[orderNum])
			{
				return false;
			}
			break;
		case 1:
			if (innerClass.OrderCount_1 <= m_SetItemCount[orderNum])
			{
				return false;
			}
			break;
		case 2:
			if (innerClass.OrderCount_2 <= m_SetItemCount[orderNum])
			{
				return false;
			}
			break;
		case 3:
			if (innerClass.OrderCount_3 <= m_SetItemCount[orderNum])
			{
				return false;
			}
			break;
		}
		m_SetItemCount[orderNum] += count;
		GetShopOrderDialog().AddItemCount(orderNum, m_SetItemCount[orderNum]);
		// Completion removes the full required count of each used item from the player's stock in
		// one step, then resets the slot counters for the next order.
		if (IsCompleate(innerClass))
		{
			if (innerClass.Order_0 != ItemList.NONE)
			{
				PlayerController.AddItemCount(innerClass.Order_0, -innerClass.OrderCount_0);
			}
			if (innerClass.Order_1 != ItemList.NONE)
			{
				PlayerController.AddItemCount(innerClass.Order_1, -innerClass.OrderCount_1);
			}
			if (innerClass.Order_2 != ItemList.NONE)
			{
				PlayerController.AddItemCount(innerClass.Order_2, -innerClass.OrderCount_2);
			}
			if (innerClass.Order_3 != ItemList.NONE)
			{
				PlayerController.AddItemCount(innerClass.Order_3, -innerClass.OrderCount_3);
			}
			ResetItemCount();
			// The present display time returned here sets how long the dialog's clear animation
			// runs.
			float time = AddPresent();
			GetShopOrderDialog().SetClearAnimation(time, m_SelectOrderId);
			AchievementController.sInstance.CountUp("TOTAL_CLEAR_ORDER", 1);
			int experiencePoint = innerClass.ExperiencePoint;
			PlayerController.AddExperience(experiencePoint);
			int money;
			// Money comes from the first matching rule: coin campaign, then an order-reward bonus
			// event covering this order, then each special guest with its own clear sound, else
			// the table's base money.
			if (EventController.IS_COIN_INCREASE_CAMPAIGN)
			{
				money = GetCampaignOrderMoney();
			}
			else if (EventController.IS_ORDER_REWARD_BONUS_EVENT && EventController.IsOrderRewardBonusEvent(m_SelectOrderId))
			{
				money = GetCampaignOrderMoney();
			}
			else if (ShopOrderDialog.sInstance.IsOrderCharaFunassyi())
			{
				money = GetSpecialGuestOrderMoney();
				EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetSEClearOrder());
			}
			else if (ShopOrderDialog.sInstance.IsOrderCharaGachapin())
			{
				money = GetSpecialGuestOrderMoney();
				EL_Singleton<SoundManager>.GetInstance().Play(GachapinSettings.I.GetSEClearOrder());
			}
			else if (ShopOrderDialog.sInstance.IsOrderCharaMukku())
			{
				money = GetSpecialGuestOrderMoney();
				EL_Singleton<SoundManager>.GetInstance().Play(MukkuSettings.I.GetSEClearOrder());
			}
			else
			{
				money = GetOrderMoney();
			}
			Debug.Log("Not dummy " + money);
			PlayerController.AddMoney(money, false);
			// The money log is sent only for orders whose table money is nonzero; one special
			// guest is tagged with its event name, others with none.
			if (innerClass.Money != 0)
			{
				if (ShopOrderDialog.sInstance.IsOrderCharaFunassyi())
				{
					WebRequest.sInstance.sendGetMoneyActionLog(money, "OrderId:" + m_SelectOrderId, FunassyiSettings.I.GetEventName());
				}
				else
				{
					WebRequest.sInstance.sendGetMoneyActionLog(money, "OrderId:" + m_SelectOrderId, "none");
				}
			}
			m_ShopLineManager.ClearCat();
			TutorialController.OnClearOrder(ShopLineManager.sInstance.m_SelectCat);
			if (GameController.sInstance.m_OrderList.IsFishingOrder(m_SelectOrderId))
			{
				Tutorial_FishingOrderComplete.OnFinishFishingOrder();
			}
			WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(4, m_SelectOrderId, 0, string.Empty, null) + "]");
		}
		return true;
	}

	/// <summary>
	/// True only when each of the four slot counters has reached its order count.
	/// </summary>
	private bool IsCompleate(OrderList.InnerClass selectOrder)
	{
		if (selectOrder.OrderCount_0 > m_SetItemCount[0] || selectOrder.OrderCount_1 > m_SetItemCount[1] || selectOrder.OrderCount_2 > m_SetItemCount[2] || selectOrder.OrderCount_3 > m_SetItemCount[3])
		{
			return false;
		}
		return true;
	}

	public void ResetItemCount()
	{
		for (int i = 0; i < m_SetItemCount.Length; i++)
		{
			m_SetItemCount[i] = 0;
		}
	}

	/// <summary>
	/// Grants the selected cat's special presents and returns how long to show them: 4 seconds when
	/// none is given, 8 when any present is given.
	/// </summary>
	private float AddPresent()
	{
		int giftIndex = 0;
		float result = 4f;
		List<Pair<ItemList, int>> list = new List<Pair<ItemList, int>>();
		OrderShopCharaManager orderCat = ShopLineManager.sInstance.m_SelectCat.GetComponent<OrderShopCharaManager>();
		foreach (OrderShopModel.SpecialPresent specialItem in orderCat.m_SpecialItemList)
		{
			// When the guaranteed-item flag is set, the first pass of the loop grants one of each
			// of two fixed event items instead of the cat's list, clears the flag and stops; a cat
			// with an empty list never reaches this check.
			if (OrderShopCharaManager.m_certainlyGetSpecialItem)
			{
				for (int i = 0; i < 2; i++)
				{
					ItemList itemList = (i != 0) ? ItemList.EVENTITEM_BLACKCAT : ItemList.EVENTITEM_WHITECAT;
					GameObject gameObject = UnityEngine.Object.Instantiate(GetShopOrderDialog().m_GetSpecialItemObj) as GameObject;
					gameObject.transform.parent = GetShopOrderDialog().transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.GetComponent<UISpecialItemManager>().SetItem(itemList, 1, i);
					GetShopOrderDialog().m_SpecialItems.Add(gameObject);
					ItemUtility.AddItem(itemList, 1);
				}
				result = 8f;
				OrderShopCharaManager.m_certainlyGetSpecialItem = false;
				break;
			}
			if (specialItem != null && specialItem.ItemId != -1)
			{
				ItemList objectName = GameController.sInstance.m_ItemList.Param[specialItem.ItemId].ObjectName;
				int itemCount = specialItem.ItemCount;
				GameObject giftObj = UnityEngine.Object.Instantiate(GetShopOrderDialog().m_GetSpecialItemObj) as GameObject;
				giftObj.transform.parent = GetShopOrderDialog().transform;
				giftObj.transform.localPosition = Vector3.zero;
				giftObj.GetComponent<UISpecialItemManager>().SetItem(objectName, itemCount, giftIndex);
				GetShopOrderDialog().m_SpecialItems.Add(giftObj);
				int eventId = GameController.GetEventId(objectName);
				// Items of events 2 and 3 go straight to the player count plus a running total
				// item and refresh the event currency label if one exists; all other items go
				// through ItemUtility.
				switch (eventId)
				{
				case 2:
					PlayerController.AddItemCount(objectName, itemCount);
					PlayerController.AddItemCount(ItemList.PEARFUNASSYITOTAL, itemCount);
					if (EventCurrencyCounterManager.sInstance != null)
					{
						EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PEARFUNASSYI).ToString());
					}
					break;
				case 3:
					PlayerController.AddItemCount(objectName, itemCount);
					PlayerController.AddItemCount(ItemList.PKIDSCOINTOTAL, itemCount);
					if (EventCurrencyCounterManager.sInstance != null)
					{
						EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PKIDSCOIN).ToString());
					}
					break;
				default:
					ItemUtility.AddItem(objectName, itemCount);
					break;
				}
				list.Add(new Pair<ItemList, int>(objectName, itemCount));
				result = 8f;
				giftIndex++;
			}
		}
		return result;
	}

	public void ClearOrderFieldAction()
	{
		OrderList orderList = GameController.sInstance.m_OrderList;
		int experiencePoint = orderList.Param[m_SelectOrderId].ExperiencePoint;
		m_ShopLineManager.SetClearCat(experiencePoint, m_SelectOrderId);
	}

	public int GetOrderMoney()
	{
		return GameController.sInstance.m_OrderList.Param[m_SelectOrderId].Money;
	}

	public int GetOrderMoney(int orderId)
	{
		return GameController.sInstance.m_OrderList.Param[orderId].Money;
	}

	/// <summary>
	/// Reseeding with the cat's stored seed makes the bonus rate come out the same whenever it is
	/// computed for that cat. Example: 100 base money and a rate of 0.25 give 100 + ceil(25) = 125.
	/// </summary>
	public int GetCampaignOrderMoney()
	{
		OrderList orderList = GameController.sInstance.m_OrderList;
		OrderShopCharaManager orderCat = ShopOrderDialog.sInstance.GetOrderCat();
		UnityEngine.Random.seed = orderCat.m_RndSeed;
		float increaseRate = UnityEngine.Random.Range(EventController.COIN_INCREASE_MIN_RATE, EventController.COIN_INCREASE_MAX_RATE);
		int orderMoney = GetOrderMoney();
		return orderMoney + Mathf.CeilToInt((float)orderMoney * increaseRate);
	}

	/// <summary>
	/// Adds base times the guest's rate, rounded up; a rate of 1 doubles the payment, so 100
	/// becomes 200. The range calls have equal bounds, so each guest's rate is fixed, and the
	/// reseed matches GetCampaignOrderMoney.
	/// </summary>
	public int GetSpecialGuestOrderMoney()
	{
		int orderMoney = GetOrderMoney();
		float bonusRate = 0f;
		OrderShopCharaManager orderCat = ShopOrderDialog.sInstance.GetOrderCat();
		UnityEngine.Random.seed = orderCat.m_RndSeed;
		if (m_ShopOrderDialog.IsOrderCharaFunassyi())
		{
			bonusRate = UnityEngine.Random.Range(1.74f, 1.74f);
		}
		else if (m_ShopOrderDialog.IsOrderCharaGachapin())
		{
			bonusRate = UnityEngine.Random.Range(1f, 1f);
		}
		else if (m_ShopOrderDialog.IsOrderCharaMukku())
		{
			bonusRate = UnityEngine.Random.Range(1f, 1f);
		}
		return orderMoney + Mathf.CeilToInt((float)orderMoney * bonusRate);
	}

	public int GetOrderDifficulty(int orderId)
	{
		return GameController.sInstance.m_OrderList.Param[orderId].Difficulty;
	}

	public void ByeByeFieldAction()
	{
	}

	/// <summary>
	/// Sorting the four item ids first makes the hash depend only on which items an order asks for,
	/// not on their slot order or counts. Example: sorted values 0, 0, 5, 7 hash to 5 * 1623 + 7 =
	/// 8122.
	/// </summary>
	private static ulong _GenerateOrderHash(OrderList.InnerClass order)
	{
		ItemList[] array = new ItemList[4]
		{
			order.Order_0,
			order.Order_1,
			order.Order_2,
			order.Order_3
		};
		Array.Sort<ItemList>(array);
		ulong hash = 0uL;
		foreach (ItemList itemList in array)
		{
			hash = (ulong)(int)itemList + hash * 1623;
		}
		return hash;
	}

	/// <summary>
	/// Keeps the candidates whose item-set hash differs from that of every visitor's current order.
	/// </summary>
	private List<OrderList.InnerClass> GetNotSameOrders(List<OrderList.InnerClass> orders, List<int> visitorOrderIdList)
	{
		List<OrderList.InnerClass> list = new List<OrderList.InnerClass>();
		HashSet<ulong> hashSet = new HashSet<ulong>();
		foreach (int visitorOrderId in visitorOrderIdList)
		{
			hashSet.Add(_GenerateOrderHash(m_OrderList.Param[visitorOrderId]));
		}
		foreach (OrderList.InnerClass order in orders)
		{
			if (!hashSet.Contains(_GenerateOrderHash(order)))
			{
				list.Add(order);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the first gold-fish order when that item is held, the second only when the first
	/// item is not held, and -1 otherwise. If the first item is held but a visitor already has its
	/// order, -1 is returned without checking the second.
	/// </summary>
	public int GetSpecialFishOrderId(List<int> visitorOrderIdList)
	{
		if (PlayerController.GetItemCount(ItemList.FISHFISHGOLD1) > 0)
		{
			foreach (int visitorOrderId in visitorOrderIdList)
			{
				if (visitorOrderId == 3748)
				{
					return -1;
				}
			}
			return 3748;
		}
		if (PlayerController.GetItemCount(ItemList.FISHFISHGOLD2) > 0)
		{
			foreach (int visitorOrderId2 in visitorOrderIdList)
			{
				if (visitorOrderId2 == 3749)
				{
					return -1;
				}
			}
			return 3749;
		}
		return -1;
	}
}
