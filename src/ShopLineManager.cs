/*
 * Manages the shop's queue of customer characters: ordinary cats plus three single-slot event
 * characters (m_AllFunas, m_AllGachapins, m_AllMukkus). Awake sorts child objects by name into
 * per-kind wait lists, and Update runs OneSecTimerAction about once a second. That tick compares
 * open slots with a list of scheduled arrival times, tops up or trims the schedule, and calls the
 * _SetVisitor / _SetUp*Manager methods once a stored time is due. Each of those moves one
 * character from its wait list to its visit list and gives it a walking path and an order id.
 * SetClearCat, ClearCat and ByeBye send characters away, schedule replacements, and call
 * UpformLine to close gaps in the line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SpecialPresent = OrderShopModel.SpecialPresent;

using Random = UnityEngine.Random;

public class ShopLineManager : MonoBehaviour
{
	/// <summary>
	/// Chance, tested against Random.value, that a new cat gets a fishing order once some fishing
	/// orders are already in line.
	/// </summary>
	const float FISH_ORDER_RATE = 0.5f;

	/// <summary>
	/// Set in Awake; MaxVisitorCount and the seat checks read state through it, so they need Awake
	/// to have run first.
	/// </summary>
	public static ShopLineManager sInstance;

	public ShopOrderManager m_ShopOrderManager;

	public Transform m_LineStartBox;
	public Transform m_SpownerBox;

	public Transform m_Mat;

	/// <summary>
	/// Every cat found in Awake; a cat is always in exactly one of m_WaitCats or m_VisitCats.
	/// </summary>
	public List<OrderShopCatManager> m_AllCats;
	public List<GameObject> m_WaitCats;
	/// <summary>
	/// Cats currently in line; list index i matches slot i of m_VisitorPosition, so order matters.
	/// </summary>
	public List<GameObject> m_VisitCats;

	public List<OrderShopFunassyiManager> m_AllFunas;
	public List<OrderShopGachapinManager> m_AllGachapins;
	public List<OrderShopMukkuManager> m_AllMukkus;

	/// <summary>
	/// Customer being served; SetClearCat and ClearCat compare it by reference against each
	/// character list.
	/// </summary>
	public OrderShopCharaManager m_SelectCat;

	public GameObject m_ExpObj;

	public GameObject m_MoneyObj;

	//1秒ごとに処理をするための変数
	private float m_DeltaTime = 0.0f;

	//クリアした注文ID
	private int m_ClearOrderId = 0;

	//店舗レベルごとのお客さんの最大数
	private int[] m_MaxNormalVisitorCount = new int[] { 3, 5, 7, 9, 11 };

	// Use this for initialization
	void Awake()
	{
		// Children named with the Cat_ prefix become cats; Event_0, Event_1 and Event_2 map to the
		// three event kinds, and any other Event_ name is ignored.
		sInstance = this;
		foreach (Transform child in transform)
		{
			if (child.name.IndexOf("Cat_") == 0)
			{
				m_WaitCats.Add(child.gameObject);
				m_AllCats.Add(child.GetComponent<OrderShopCatManager>());
			}
			else if (child.name.IndexOf("Event_") == 0)
			{

				switch (child.name){
				   case "Event_0":
						m_WaitFunas.Add(child.gameObject);
						m_AllFunas.Add(child.GetComponent<OrderShopFunassyiManager>());
						break;
				   case "Event_1":
						m_WaitGachapins.Add(child.gameObject);
						m_AllGachapins.Add(child.GetComponent<OrderShopGachapinManager>());
						break;
				   case "Event_2":
						m_WaitMukkus.Add(child.gameObject);
						m_AllMukkus.Add(child.GetComponent<OrderShopMukkuManager>());
						break;
					default: break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Time accumulates until it exceeds one second, then resets to zero rather than
		// subtracting, so leftover fractions are dropped and the tick runs at most once per frame.
		m_DeltaTime += Time.deltaTime;
		if (1.0f < m_DeltaTime)
		{
			m_DeltaTime = 0;
			OneSecTimerAction();
		}
	}

	//お客さんの最大数を取得
	public static int MaxVisitorCount()
	{
		if (TutorialController.IsTutorialEnd("FishingOrderComplete") ||
			4 <= FishingController.GetLevel())
		{
			// Capacity is indexed by shop level into m_MaxNormalVisitorCount; for example shop
			// level 2 gives 7, and once fishing orders unlock the fishing order limit is added on
			// top.
			return sInstance.m_MaxNormalVisitorCount[ShopLevelController.GetShopLevel()] + FishingController.GetFishingOrderLimit();
		}
		return sInstance.m_MaxNormalVisitorCount[ShopLevelController.GetShopLevel()];
	}

	//プレイヤーレベルと店舗レベルからお客さん来店判定を返す
	private bool _HasVisitorUnlocked()
	{
		// Visitors only arrive from player level 5 and shop level 0 or above.
		return PlayerController.GetLevel() >= 5 &&
			ShopLevelController.GetShopLevel() >= 0;
	}

	//1秒ごとに処理する
	private void OneSecTimerAction()
	{
		if (_HasVisitorUnlocked())
		{
			// Cat arrivals: the number of open slots should equal the number of pending arrival
			// times.
			if (m_VisitCats.Count < ShopLineManager.MaxVisitorCount())
			{
				// Open slots; for example a capacity of 7 with 4 cats in line gives 3.
				int SetPos = ShopLineManager.MaxVisitorCount() - m_VisitCats.Count;
				if (SetPos == m_CatWaitTimeList.Count)
				{
					// When the schedule is full, the first entry GetDiffTime reports as positive
					// spawns one cat and returns, which also skips the event character handling
					// for this tick.
					for (int i = 0; i < m_CatWaitTimeList.Count; i++)
					{
						if (0 < GameController.GetDiffTime(m_CatWaitTimeList[i]))
						{
							SetVisitor();
							return;
						}
					}
				}
				else if (SetPos > m_CatWaitTimeList.Count)
				{
					// Too few times scheduled: new entries use GetAfterTime(3 * i), so with 1
					// entry and 3 slots, entries for i = 1 and 2 get offsets 3 and 6.
					for (int i = m_CatWaitTimeList.Count; i < SetPos; i++)
					{
						m_CatWaitTimeList.Add(GameController.GetAfterTime(3L * i));
					}
				}
				else
				{
					// Too many times scheduled: drop entries from the end; the counter caps the
					// loop at one more removal than there are cats.
					int count = 0;
					while (SetPos < m_CatWaitTimeList.Count)
					{
						m_CatWaitTimeList.RemoveAt(m_CatWaitTimeList.Count - 1);
						count++;
						if (count > m_AllCats.Count)
						{
							break;
						}
					}
				}
			}
		}

		// While the Event_0 event is on, its characters are shown and a single slot is kept filled
		// using the same schedule logic as cats, with GetClearTime as the delay.
		if (EventController.IsFunassyiOrderEventEnable())
		{
			for (int i = 0; i < m_AllFunas.Count; i++)
			{
				m_AllFunas[i].gameObject.SetActive(true);
			}
			if (m_VisitFunas.Count < 1)
			{
				int SetPos = 1 - m_VisitFunas.Count;
				if (SetPos == m_FunaWaitTimeList.Count)
				{
					for (int i = 0; i < m_FunaWaitTimeList.Count; i++)
					{
						// Unlike the cat and other event branches, this one breaks instead of
						// returning, so the later event handling still runs this tick.
						if (0 < GameController.GetDiffTime(m_FunaWaitTimeList[i].Key))
						{
							_SetUpFunassyManager(null);
							break;
						}
					}
				}
				else if (SetPos > m_FunaWaitTimeList.Count)
				{
					for (int i = m_FunaWaitTimeList.Count; i < SetPos; i++)
					{
						long afterTime = FunassyiSettings.I.GetClearTime();
						long ByeTime = FunassyiSettings.I.GetClearTime();
						m_FunaWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
					}
				}
				else
				{
					int count = 0;
					while (SetPos < m_FunaWaitTimeList.Count)
					{
						m_FunaWaitTimeList.RemoveAt(m_FunaWaitTimeList.Count - 1);
						count++;
						if (count > m_AllFunas.Count)
						{
							break;
						}
					}
				}
			}
		}
		else
		{
			// When the event has timed out, every Event_0 character is reset to WAITDEFAULT at the
			// spawner and moved back to the wait list, before all of them are hidden below.
			if (EventController.IsFunassyiOrderEventTimeUp())
			{
				List<Vector3> posList = new List<Vector3>();
				posList.Add(m_SpownerBox.localPosition);

				foreach (OrderShopFunassyiManager karaMan in m_AllFunas)
				{
					if (karaMan != null)
					{
						karaMan.m_CharaState = OrderShopCharaManager.State.WAITDEFAULT;
						karaMan.transform.localPosition = posList[0];
						if (m_VisitFunas.Contains(karaMan.gameObject))
						{
							m_VisitFunas.Remove(karaMan.gameObject);
							m_WaitFunas.Add(karaMan.gameObject);
						}
					}
				}
			}
			for (int i = 0; i < m_AllFunas.Count; i++)
			{
				if (m_AllFunas[i] != null)
				{
					m_AllFunas[i].gameObject.SetActive(false);
				}
			}
		}

		// ガチャピンの処理
		if (EventController.IsPKidsOrderEventEnable())
		{
			// Event_1 characters follow the Event_0 pattern but also require
			// GachapinSettings.I.CanAppearEventCharacter before any scheduling happens.
			for (int i = 0; i < m_AllGachapins.Count; i++)
			{
				m_AllGachapins[i].gameObject.SetActive(true);
			}
			if (m_VisitGachapins.Count < 1)
			{
				if (GachapinSettings.I.CanAppearEventCharacter())
				{
					int SetPos = 1 - m_VisitGachapins.Count;
					if (SetPos == m_GachapinsWaitTimeList.Count)
					{
						for (int i = 0; i < m_GachapinsWaitTimeList.Count; i++)
						{
							if (0 < GameController.GetDiffTime(m_GachapinsWaitTimeList[i].Key))
							{
								_SetUpGachapinManager(null);
								return;
							}
						}
					}
					else if (SetPos > m_GachapinsWaitTimeList.Count)
					{
						for (int i = m_GachapinsWaitTimeList.Count; i < SetPos; i++)
						{
							long afterTime = GachapinSettings.I.GetClearTime();
							long ByeTime = GachapinSettings.I.GetClearTime();
							m_GachapinsWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
						}
					}
					else
					{
						int count = 0;
						while (SetPos < m_GachapinsWaitTimeList.Count)
						{
							m_GachapinsWaitTimeList.RemoveAt(m_GachapinsWaitTimeList.Count - 1);
							count++;
							if (count > m_AllGachapins.Count)
							{
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			// Timed-out Event_1 characters are reset to the spawner position and returned to the
			// wait list, then all are hidden.
			if (EventController.IsPKidsOrderEventTimeUp())
			{
				List<Vector3> posList = new List<Vector3>();
				posList.Add(m_SpownerBox.localPosition);

				foreach (OrderShopGachapinManager gachapin in m_AllGachapins)
				{
					gachapin.m_CharaState = OrderShopCharaManager.State.WAITDEFAULT;
					gachapin.transform.localPosition = posList[0];
					if (m_VisitGachapins.Contains(gachapin.gameObject))
					{
						m_VisitGachapins.Remove(gachapin.gameObject);
						m_WaitGachapins.Add(gachapin.gameObject);
					}
				}
			}

			for (int i = 0; i < m_AllGachapins.Count; i++)
			{
				m_AllGachapins[i].gameObject.SetActive(false);
			}
		}

		// ムックの処理
		if (EventController.IsPKidsOrderEventEnable())
		{
			// Event_2 characters are driven by the same event flag as Event_1, each with its own
			// one-slot schedule.
			for (int i = 0; i < m_AllMukkus.Count; i++)
			{
				m_AllMukkus[i].gameObject.SetActive(true);
			}
			if (m_VisitMukkus.Count < 1)
			{
				if (MukkuSettings.I.CanAppearEventCharacter())
				{
					int SetPos = 1 - m_VisitMukkus.Count;
					if (SetPos == m_MukkusWaitTimeList.Count)
					{
						for (int i = 0; i < m_MukkusWaitTimeList.Count; i++)
						{
							if (0 < GameController.GetDiffTime(m_MukkusWaitTimeList[i].Key))
							{
								_SetUpMukkuManager(null);
								return;
							}
						}
					}
					else if (SetPos > m_MukkusWaitTimeList.Count)
					{
						for (int i = m_MukkusWaitTimeList.Count; i < SetPos; i++)
						{
							long afterTime = MukkuSettings.I.GetClearTime();
							long ByeTime = MukkuSettings.I.GetClearTime();
							m_MukkusWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
						}
					}
					else
					{
						int count = 0;
						while (SetPos < m_MukkusWaitTimeList.Count)
						{
							m_MukkusWaitTimeList.RemoveAt(m_MukkusWaitTimeList.Count - 1);
							count++;
							if (count > m_AllMukkus.Count)
							{
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			// Timed-out Event_2 characters are reset and returned to the wait list the same way as
			// Event_1.
			if (EventController.IsPKidsOrderEventTimeUp())
			{
				List<Vector3> posList = new List<Vector3>();
				posList.Add(m_SpownerBox.localPosition);

				foreach (OrderShopMukkuManager mukku in m_AllMukkus)
				{
					mukku.m_CharaState = OrderShopCharaManager.State.WAITDEFAULT;
					mukku.transform.localPosition = posList[0];
					if (m_VisitMukkus.Contains(mukku.gameObject))
					{
						m_VisitMukkus.Remove(mukku.gameObject);
						m_WaitMukkus.Add(mukku.gameObject);
					}
				}
			}

			for (int i = 0; i < m_AllMukkus.Count; i++)
			{
				m_AllMukkus[i].gameObject.SetActive(false);
			}
		}
	}

	//お客さんの並び位置
	[SerializeField]
	private List<Vector3> m_VisitorPosition = new List<Vector3>();
	/// <summary>
	/// Queue slots and the point walked through just before each slot; cat i in m_VisitCats uses
	/// entry i of both lists.
	/// </summary>
	[SerializeField]
	private List<Vector3> m_VisitorPrePosition = new List<Vector3>();
	/// <summary>
	/// Pending cat arrival times from GameController.GetAfterTime; their count tracks open slots,
	/// as OneSecTimerAction keeps it.
	/// </summary>
	public List<long> m_CatWaitTimeList = new List<long>();

	/// <summary>
	/// Sends the first waiting cat whose state is at or below WAITDEFAULT to the end of the line
	/// and returns it, or null if the line is full or no cat is free.
	/// </summary>
	private OrderShopCatManager _SetVisitor(Vector3? startPos, int orderId = -1, bool skipLineStart = false, CatLooks looks = null, List<SpecialPresent> specialPresents = null)
	{
		// Line full: every slot in m_VisitorPosition is already taken.
		if (m_VisitCats.Count >= m_VisitorPosition.Count) return null;

		foreach (GameObject waitCat in m_WaitCats)
		{
			OrderShopCatManager catManager = waitCat.GetComponent<OrderShopCatManager>();
			if (catManager == null) continue;

			if (catManager.CharaState <= OrderShopCatManager.State.WAITDEFAULT)
			{
				// Changing m_WaitCats inside the foreach is followed by a return before the loop
				// continues, so the enumeration never advances after the change.
				m_VisitCats.Add(waitCat);
				m_WaitCats.Remove(waitCat);

				// Equivalent to startPos.HasValue; without a start position the cat walks from
				// wherever it stands.
				if(startPos != null != false)
				{
					waitCat.transform.localPosition = startPos.Value;
				}

				// Path: current position, then the line start unless skipped, then the pre-slot
				// point and slot of the new last place (Count - 1 after the add).
				List<Vector3> moveList = new List<Vector3>();
				moveList.Add(waitCat.transform.localPosition);

				if(!skipLineStart)
				{
					moveList.Add(this.m_LineStartBox.localPosition);
				}
				moveList.Add(this.m_VisitorPrePosition[m_VisitCats.Count - 1]);
				moveList.Add(this.m_VisitorPosition[m_VisitCats.Count - 1]);

				// カスタマイズ済み猫の処理
				if (0 <= orderId)
				{
					catManager.SetCatParam(orderId, OrderShopCatManager.State.MOVESTART, moveList, looks, specialPresents);
				}
				else if (IsFishingOrder())
				{
					catManager.SetCatParam(m_ShopOrderManager.GetFishOrderId(), OrderShopCatManager.State.MOVESTART, moveList, looks, specialPresents);
				}
				else if (IsFlowerBedOrder())
				{
					catManager.SetCatParam(m_ShopOrderManager.GetReceptionFlowerBedOrderId(), OrderShopCatManager.State.MOVESTART, moveList, looks, specialPresents);
				}
				else
				{
					catManager.SetCatParam(m_ShopOrderManager.GetOrderId(), OrderShopCatManager.State.MOVESTART, moveList, looks, specialPresents);
				}

				if(0 < m_CatWaitTimeList.Count){
					// One arrival has been used, so the earliest scheduled time is dropped; every
					// entry equal to that minimum is removed, not just one.
					m_CatWaitTimeList = m_CatWaitTimeList.Where(c => c != m_CatWaitTimeList.Min()).ToList();
				}

				return catManager;
			}
		}
		return null;
	}

	/// <summary>
	/// The overloads forward to _SetVisitor; an orderId of -1 or a missing start position falls
	/// back to the defaults described there.
	/// </summary>
	public OrderShopCatManager SetVisitor()
	{
		return _SetVisitor(null);
	}

	public OrderShopCatManager SetVisitor(Vector3 startPos)
	{
		return _SetVisitor(startPos);
	}

	public OrderShopCatManager SetVisitor(int orderId)
	{
		return _SetVisitor(null, orderId);
	}

	public OrderShopCatManager SetVisitor(Vector3 startPos, int orderId)
	{
		return _SetVisitor(startPos, orderId);
	}

	public OrderShopCatManager SetVisitor(Vector3 startPos, int orderId, bool skipLineStart, CatLooks looks, List<SpecialPresent> specialPresents)
	{
		return _SetVisitor(startPos, orderId, skipLineStart, looks, specialPresents);
	}

	public OrderShopFunassyiManager SetFunassy(Vector3 startPos, int orderId, bool skipLineStart, List<SpecialPresent> specialPresents)
	{
		return _SetUpFunassyManager(startPos, orderId, skipLineStart, specialPresents);
	}


	//Event_0 Funassi
	public List<GameObject> m_WaitFunas = new List<GameObject>();

	public List<GameObject> m_VisitFunas = new List<GameObject>();

	public List<Pair<long, long>> m_FunaWaitTimeList = new List<Pair<long, long>>();

	[SerializeField]
	private List<Vector3> m_FunaVisitorPosition = new List<Vector3>();
	[SerializeField]
	private List<Vector3> m_FunaVisitorPrePosition = new List<Vector3>();

	/// <summary>
	/// Same flow as _SetVisitor for the single Event_0 slot, but only a character in exactly
	/// WAITDEFAULT qualifies, and a missing order id is drawn with GetRandomEventOrderId for the
	/// Event_0 event.
	/// </summary>
	private OrderShopFunassyiManager _SetUpFunassyManager(Vector3? startPos, int orderId = -1, bool skipLineStart = false, List<SpecialPresent> specialPresents = null)
	{
		foreach (GameObject waitFunaObj in m_WaitFunas)
		{
			//フナっしーのキャラクター呼び出し
			OrderShopFunassyiManager funassyiManager = waitFunaObj.GetComponent<OrderShopFunassyiManager>();
			if (funassyiManager == null) continue;
			//待機中のフナっしーのみ判定処理を行う
			if (funassyiManager.CharaState == OrderShopCharaManager.State.WAITDEFAULT)
			{
				m_VisitFunas.Add(waitFunaObj);
				m_WaitFunas.Remove(waitFunaObj);

				//フナっしーの初期座標調整
				if (startPos != null != false)
				{
					waitFunaObj.transform.localPosition = startPos.Value;
				}
				List<Vector3> moveList = new List<Vector3>();
				moveList.Add(waitFunaObj.transform.localPosition);

				if (!skipLineStart)
				{
					moveList.Add(this.m_LineStartBox.localPosition);
				}
				moveList.Add(this.m_FunaVisitorPrePosition[m_VisitFunas.Count - 1]);
				moveList.Add(this.m_FunaVisitorPosition[m_VisitFunas.Count - 1]);

				if (orderId == -1) 
				{
					orderId = m_ShopOrderManager.GetRandomEventOrderId(FunassyiSettings.I.GetEventID());
				}
				funassyiManager.SetFunaParam(orderId, OrderShopCatManager.State.MOVESTART, moveList, specialPresents);

				if (0 < m_FunaWaitTimeList.Count){
					// Removes every pending Pair equal to the list's minimum, as is done for cats.
					m_FunaWaitTimeList = m_FunaWaitTimeList.Where(c => c != m_FunaWaitTimeList.Min()).ToList();
				}

				return funassyiManager;
			}
		}
		return null;
	}

	//Event_1 gachapin
	public OrderShopGachapinManager SetGachapin(Vector3 startPos, int orderId, bool skipLineStart, List<SpecialPresent> specialPresents)
	{
		return _SetUpGachapinManager(startPos, orderId, skipLineStart, specialPresents);
	}

	public List<GameObject> m_WaitGachapins = new List<GameObject>();

	public List<GameObject> m_VisitGachapins = new List<GameObject>();

	public List<Pair<long, long>> m_GachapinsWaitTimeList = new List<Pair<long, long>>();

	[SerializeField]
	private List<Vector3> m_GachapinVisitorPosition = new List<Vector3>();
	[SerializeField]
	private List<Vector3> m_GachapinVisitorPrePosition = new List<Vector3>();

	/// <summary>
	/// Event_1 version of the setup: path and wait-time handling match Event_0, but a missing order
	/// id comes from m_ShopOrderManager.GetOrderId.
	/// </summary>
	private OrderShopGachapinManager _SetUpGachapinManager(Vector3? startPos, int orderId = -1, bool skippLineStart = false, List<SpecialPresent> specialPresents = null)
	{
		foreach (GameObject waitGachapinObj in m_WaitGachapins)
		{
			//ガチャピンのキャラクター呼び出し
			OrderShopGachapinManager gachapinManager = waitGachapinObj.GetComponent<OrderShopGachapinManager>();
			if (gachapinManager == null) continue;
			//待機中のガチャピンのみ判定処理を行う
			if (gachapinManager.CharaState == OrderShopCharaManager.State.WAITDEFAULT)
			{
				m_VisitGachapins.Add(waitGachapinObj);
				m_WaitGachapins.Remove(waitGachapinObj);

				//ガチャピンの初期座標調整
				if (startPos != null != false)
				{
					waitGachapinObj.transform.localPosition = startPos.Value;
				}
				List<Vector3> moveList = new List<Vector3>();
				moveList.Add(waitGachapinObj.transform.localPosition);

				if (!skippLineStart)
				{
					moveList.Add(this.m_LineStartBox.localPosition);
				}
				moveList.Add(this.m_GachapinVisitorPrePosition[m_VisitGachapins.Count - 1]);
				moveList.Add(this.m_GachapinVisitorPosition[m_VisitGachapins.Count - 1]);

				if (orderId == -1) 
				{
					orderId = m_ShopOrderManager.GetOrderId();
				}
				gachapinManager.SetEventCharaParam(orderId, OrderShopCharaManager.State.MOVESTART, moveList, specialPresents);

				if (0 < m_GachapinsWaitTimeList.Count){
					m_GachapinsWaitTimeList = m_GachapinsWaitTimeList.Where(c => c != m_GachapinsWaitTimeList.Min()).ToList();
				}

				return gachapinManager;
			}
		}
		return null;
	}
	// Event_2 Mukku
	public OrderShopMukkuManager SetMukku(Vector3 startPos, int orderId, bool skipLineStart, List<SpecialPresent> specialPresents)
	{
		return _SetUpMukkuManager(startPos, orderId, skipLineStart, specialPresents);
	}

	public List<GameObject> m_WaitMukkus = new List<GameObject>();

	public List<GameObject> m_VisitMukkus = new List<GameObject>();

	public List<Pair<long, long>> m_MukkusWaitTimeList = new List<Pair<long, long>>();

	[SerializeField]
	private List<Vector3> m_MukkuVisitorPosition = new List<Vector3>();
	[SerializeField]
	private List<Vector3> m_MukkuVisitorPrePosition = new List<Vector3>();

	/// <summary>
	/// Event_2 version of the setup, identical in flow to the Event_1 one but using its own lists
	/// and positions.
	/// </summary>
	private OrderShopMukkuManager _SetUpMukkuManager(Vector3? startPos, int orderId = -1, bool skippLineStart = false, List<SpecialPresent> specialPresents = null)
	{
		foreach (GameObject waitMukkuObj in m_WaitMukkus)
		{
			//ムックのキャラクター呼び出し
			OrderShopMukkuManager mukkutManager = waitMukkuObj.GetComponent<OrderShopMukkuManager>();
			if (mukkutManager == null) continue;
			//待機中のムックのみ判定処理を行う
			if (mukkutManager.CharaState == OrderShopCharaManager.State.WAITDEFAULT)
			{
				m_VisitMukkus.Add(waitMukkuObj);
				m_WaitMukkus.Remove(waitMukkuObj);

				//ムックの初期座標調整
				if (startPos != null != false)
				{
					waitMukkuObj.transform.localPosition = startPos.Value;
				}
				List<Vector3> moveList = new List<Vector3>();
				moveList.Add(waitMukkuObj.transform.localPosition);

				if (!skippLineStart)
				{
					moveList.Add(this.m_LineStartBox.localPosition);
				}
				moveList.Add(this.m_MukkuVisitorPrePosition[m_VisitMukkus.Count - 1]);
				moveList.Add(this.m_MukkuVisitorPosition[m_VisitMukkus.Count - 1]);

				if (orderId == -1) 
				{
					orderId = m_ShopOrderManager.GetOrderId();
				}
				mukkutManager.SetEventCharaParam(orderId, OrderShopCharaManager.State.MOVESTART, moveList, specialPresents);

				if (0 < m_MukkusWaitTimeList.Count){
					m_MukkusWaitTimeList = m_MukkusWaitTimeList.Where(c => c != m_MukkusWaitTimeList.Min()).ToList();
				}

				return mukkutManager;
			}
		}
		return null;
	}

	//クリアに必要な猫をセットする。
	public void SetClearCat(int expNum, int orderId)
	{
		// cat holds the served character as the shared base type; exactly one of the typed locals
		// is also set, naming which list it came from.
		OrderShopCharaManager cat = null;
		OrderShopCatManager line = null;
		OrderShopFunassyiManager funa = null;
		OrderShopGachapinManager gachapin = null;
		OrderShopMukkuManager mukku = null;

		// Each loop overwrites cat when it finds m_SelectCat, so after all four only the last
		// matching list decides.
		foreach (OrderShopCatManager targetCat in m_AllCats)
		{
			if (targetCat == m_SelectCat)
			{
				cat = targetCat;
				line = targetCat;
				break;
			}
		}

		foreach (OrderShopFunassyiManager targetFunassyi in m_AllFunas)
		{
			if (targetFunassyi == m_SelectCat)
			{
				cat = targetFunassyi;
				funa = targetFunassyi;
				break;
			}
		}

		foreach (OrderShopGachapinManager targetGachapin in m_AllGachapins)
		{
			if (targetGachapin == m_SelectCat)
			{
				cat = targetGachapin;
				gachapin = targetGachapin;
				break;
			}
		}

		foreach (OrderShopMukkuManager targetMukku in m_AllMukkus)
		{
			if (targetMukku == m_SelectCat)
			{
				cat = targetMukku;
				mukku = targetMukku;
				break;
			}
		}

		if (cat != null)
		{
			//猫キャラのポジション調整
			cat.transform.localPosition = new Vector3(cat.transform.localPosition.x + 1.0f, cat.transform.localPosition.y - 1.0f, cat.transform.localPosition.z - 1.0f);
			List<Vector3> moveList = new List<Vector3>();
			moveList.Add(cat.transform.localPosition);
			moveList.Add(this.m_LineStartBox.localPosition);
			moveList.Add(this.m_SpownerBox.localPosition);

			cat.SetCharaParam(OrderShopCharaManager.State.CLEARMOTION, moveList);

			// Stored before CreateExp, which copies m_ClearOrderId into the spawned experience
			// object.
			m_ClearOrderId = orderId;

			CreateExp(expNum, cat.transform);
		}

		// The line is re-packed here. A served cat is taken out of m_VisitCats first so the cats
		// behind it move forward; ClearCat later returns it to the wait list.
		if (line != null)
		{
			m_VisitCats.Remove(line.gameObject);
		}
		UpformLine();

		if (line != null)
		{
			// Seats counts cats in line plus pending arrivals; a replacement is scheduled 3 units
			// ahead only if that sum is below capacity.
			int seats = sInstance.m_VisitCats.Count + sInstance.m_CatWaitTimeList.Count;
			if (seats < ShopLineManager.MaxVisitorCount())
			{
				m_CatWaitTimeList.Add(GameController.GetAfterTime(3L));

			}
		}

		if ((funa != null))
		{
			// Event slots hold one character, so a replacement is scheduled only when nothing is
			// visiting or pending.
			int seats = sInstance.m_VisitFunas.Count + sInstance.m_FunaWaitTimeList.Count;

			if (seats < 1)
			{
				long afterTime = FunassyiSettings.I.GetClearTime();
				long ByeTime = FunassyiSettings.I.GetClearTime();
				m_FunaWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}

		// ガチャピンの処理
		if ((gachapin != null))
		{
			int seats = sInstance.m_VisitGachapins.Count + sInstance.m_GachapinsWaitTimeList.Count;

			if (seats < 1)
			{
				long afterTime = GachapinSettings.I.GetClearTime();
				long ByeTime = GachapinSettings.I.GetClearTime();
				m_GachapinsWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}

		// ムックの処理
		if ((mukku != null))
		{
			int seats = sInstance.m_VisitMukkus.Count + sInstance.m_MukkusWaitTimeList.Count;

			if (seats < 1)
			{
				long afterTime = MukkuSettings.I.GetClearTime();
				long ByeTime = MukkuSettings.I.GetClearTime();
				m_MukkusWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}
	}

	//お客さんを待機中に戻す
	public void ClearCat()
	{
		// Moves the selected character back from its visit list to its wait list; the returns mean
		// only the first list holding it is changed.
		foreach (OrderShopCatManager targetCat in m_AllCats)
		{
			if (targetCat == m_SelectCat)
			{
				m_WaitCats.Add(targetCat.gameObject);
				m_VisitCats.Remove(targetCat.gameObject);
				return;
			}
		}

		foreach (OrderShopFunassyiManager targetFunassyi in m_AllFunas)
		{
			if (targetFunassyi == m_SelectCat)
			{
				m_WaitFunas.Add(targetFunassyi.gameObject);
				m_VisitFunas.Remove(targetFunassyi.gameObject);
				return;
			}
		}

		foreach (OrderShopGachapinManager targetGachapin in m_AllGachapins)
		{
			if (targetGachapin == m_SelectCat)
			{
				m_WaitGachapins.Add(targetGachapin.gameObject);
				m_VisitGachapins.Remove(targetGachapin.gameObject);
				return;
			}
		}

		foreach (OrderShopMukkuManager targetMukku in m_AllMukkus)
		{
			if (targetMukku == m_SelectCat)
			{
				m_WaitMukkus.Add(targetMukku.gameObject);
				m_VisitMukkus.Remove(targetMukku.gameObject);
				return;
			}
		}
	}

	//客と行っている処理がこじれたりしたときに呼び出す
	//初期化作業
	public void ByeBye(OrderShopCharaManager manager)
	{
		// Sends a character away, for example when something went wrong while serving it.
		// Characters are matched by object name, not by reference.
		OrderShopCatManager cat = null;
		OrderShopFunassyiManager funassy = null;
		OrderShopGachapinManager gachapin = null;
		OrderShopMukkuManager mukku = null;
		GameObject lostCharaObj = null;

		foreach (OrderShopCatManager targetCat in m_AllCats)
		{
			if (targetCat.name == manager.name)
			{
				lostCharaObj = targetCat.gameObject;
				cat = targetCat;
				break;
			}
		}

		foreach (OrderShopFunassyiManager targetFunassyi in m_AllFunas)
		{
			if (targetFunassyi.name == manager.name)
			{
				lostCharaObj = targetFunassyi.gameObject;
				funassy = targetFunassyi;
				break;
			}
		}

		foreach (OrderShopGachapinManager targetGachapin in m_AllGachapins)
		{
			if (targetGachapin.name == manager.name)
			{
				lostCharaObj = targetGachapin.gameObject;
				gachapin = targetGachapin;
				break;
			}
		}

		foreach (OrderShopMukkuManager targetMukku in m_AllMukkus)
		{
			if (targetMukku.name == manager.name)
			{
				lostCharaObj = targetMukku.gameObject;
				mukku = targetMukku;
				break;
			}
		}

		// No list holds a character with that name, so nothing is changed.
		if (lostCharaObj == null) return;

		//お客さんキャラのポジション調整
		lostCharaObj.transform.localPosition = new Vector3(lostCharaObj.transform.localPosition.x + 1.0f, lostCharaObj.transform.localPosition.y - 1.0f, lostCharaObj.transform.localPosition.z - 1.0f);
		List<Vector3> moveList = new List<Vector3>();
		moveList.Add(lostCharaObj.transform.localPosition);
		moveList.Add(this.m_LineStartBox.localPosition);
		moveList.Add(this.m_SpownerBox.localPosition);

		// The exit motion is set on the passed manager, while list updates use the object found by
		// name.
		manager.SetCharaParam(OrderShopCharaManager.State.BYEBYEMOTION, moveList);

		if(cat != null)
		{
			//配列から削除する
			m_WaitCats.Add(lostCharaObj);
			m_VisitCats.Remove(lostCharaObj);

			int seats = sInstance.m_VisitCats.Count + sInstance.m_CatWaitTimeList.Count;
			if(seats < ShopLineManager.MaxVisitorCount())
			{
				// A cat that leaves this way is replaced only after GetAfterTime(5 * 60), a longer
				// delay than the 3 used after a served order.
				m_CatWaitTimeList.Add(GameController.GetAfterTime(5 * 60));

			}
		}

		if (funassy != null)
		{
			m_WaitFunas.Add(lostCharaObj);
			m_VisitFunas.Remove(lostCharaObj);
			int seats = sInstance.m_VisitFunas.Count + sInstance.m_FunaWaitTimeList.Count;
			if (seats < 1)
			{
				// Event characters use their settings' GetByeByeTime for this delay, instead of
				// the GetClearTime used after a served order.
				long afterTime = FunassyiSettings.I.GetByeByeTime();
				long ByeTime = FunassyiSettings.I.GetByeByeTime();
				m_FunaWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}

		if (gachapin != null)
		{
			m_WaitGachapins.Add(lostCharaObj);
			m_VisitGachapins.Remove(lostCharaObj);
			int seats = sInstance.m_VisitGachapins.Count + sInstance.m_GachapinsWaitTimeList.Count;
			if (seats < 1)
			{
				long afterTime = GachapinSettings.I.GetByeByeTime();
				long ByeTime = GachapinSettings.I.GetByeByeTime();
				m_GachapinsWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}

		if (mukku != null)
		{
			m_WaitMukkus.Add(lostCharaObj);
			m_VisitMukkus.Remove(lostCharaObj);
			int seats = sInstance.m_VisitMukkus.Count + sInstance.m_MukkusWaitTimeList.Count;
			if (seats < 1)
			{
				long afterTime = MukkuSettings.I.GetByeByeTime();
				long ByeTime = MukkuSettings.I.GetByeByeTime();
				m_MukkusWaitTimeList.Add(new Pair<long, long>(GameController.GetAfterTime(afterTime), ByeTime));
			}
		}

		// Re-packs the cat line after the removal so the cats behind the gap move up.
		UpformLine();
	}

	public void ByeByeAllCat()
	{
		// Each ByeBye call takes the first visiting cat out of m_VisitCats, which is what lets
		// this loop shrink the list to empty.
		while (0 < m_VisitCats.Count)
		{
			GameObject cat = m_VisitCats[0];
			ByeBye(cat.GetComponent<OrderShopCharaManager>());
		}
	}

	/// <summary>
	/// Sends the cat at index i toward slot i: a cat waiting in the shop (WAITSHOP) is given a new
	/// two-point path if it is not already there, and any other cat just gets the slot added as its
	/// target.
	/// </summary>
	public void UpformLine()
	{
		for (int i = 0; i < m_VisitCats.Count; i++)
		{
			List<Vector3> moveList = new List<Vector3>();
			OrderShopCharaManager characterManager = m_VisitCats[i].GetComponent<OrderShopCharaManager>();
			if (characterManager.CharaState == OrderShopCharaManager.State.WAITSHOP)
			{
				if (characterManager.transform.localPosition != m_VisitorPosition[i])
				{
					moveList.Add(characterManager.transform.localPosition);
					moveList.Add(m_VisitorPosition[i]);
					characterManager.SetCharaParam(OrderShopCharaManager.State.MOVESTART, moveList);
				}
			}
			else
			{
				characterManager.AddTargetPos(m_VisitorPosition[i], true);
			}
		}
	}

	public void CreateExp(int expPoint, Transform cat)
	{
		// Spawns an experience star under the UI experience gauge at the screen point of the cat.
		GameObject expObj = GameObject.Instantiate(m_ExpObj) as GameObject;
		expObj.transform.parent = UIController.sInstance.m_ExperienceGauge.transform;
		// The cat's world position goes through the main camera to screen space, then back through
		// the UI camera to world space so it lands over the same spot in the UI.
		Vector3 setup = GameController.sInstance.m_MainCamera.WorldToScreenPoint(cat.position);
		expObj.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(setup.x, setup.y, 0.0f));
		// The z is pinned to -6 in local space after positioning.
		expObj.transform.localPosition = new Vector3(expObj.transform.localPosition.x, expObj.transform.localPosition.y, -6.0f);
		expObj.GetComponent<UIExpStarAnimation>().m_AddExpPoint = expPoint;
		expObj.GetComponent<UIExpStarAnimation>().m_OrderFlag = true;
		expObj.GetComponent<UIExpStarAnimation>().m_OrderId = m_ClearOrderId;
	}

	/// <summary>
	/// 釣り注文ならtrueが返ります
	/// </summary>
	/// <returns></returns>
	private bool IsFishingOrder()
	{
		// Fishing orders need the FishingOrderComplete tutorial done or fishing level 4; otherwise
		// this is always false.
		if(!TutorialController.IsTutorialEnd("FishingOrderComplete") &&
			FishingController.GetLevel() < 4)
		{
			return false;
		}
		int fishingOrders = 0;

		// Counts fishing orders among cats in line and stops at the limit; for example with a
		// limit of 2, a second fishing order found returns false.
		foreach (GameObject visitObj in m_VisitCats)
		{
			OrderShopCharaManager manager = visitObj.GetComponent<OrderShopCharaManager>();
			if (GameController.sInstance.m_OrderList.IsFishingOrder(manager.m_OrderId))
			{
				fishingOrders += 1;
				if(fishingOrders >= FishingController.GetFishingOrderLimit())
				{
					return false;
				}
			}
		}
		// With no fishing order in line one is always chosen; with some below the limit the odds
		// are FISH_ORDER_RATE.
		if(fishingOrders == 0)
		{
			return true;
		}

		return Random.value < FISH_ORDER_RATE;
	}

	/// <summary>
	/// 花壇注文ならtrueが返ります
	/// </summary>
	/// <returns></returns>
	private bool IsFlowerBedOrder()
	{
		// Flower bed orders are only offered between ORDER_UNLOCK_MIN_LEVEL and
		// ORDER_UNLOCK_MAX_LEVEL inclusive.
		if(PlayerController.GetLevel() < FlowerBedSettings.ORDER_UNLOCK_MIN_LEVEL ||
			FlowerBedSettings.ORDER_UNLOCK_MAX_LEVEL < PlayerController.GetLevel())
		{
			return false;
		}

		int flowerBedOrders = 0;

		foreach (GameObject visitObj in m_VisitCats)
		{
			OrderShopCharaManager manager = visitObj.GetComponent<OrderShopCharaManager>();
			if (GameController.sInstance.m_OrderList.IsFlowerBedOrder(manager.m_OrderId))
			{
				flowerBedOrders += 1;
				// Reaching ORDER_MAX_CAT_COUNT flower bed orders in line blocks another one.
				if(FlowerBedSettings.ORDER_MAX_CAT_COUNT <= flowerBedOrders)
				{
					return false;
				}
			}
		}
		// No flower bed order in line guarantees one; otherwise Random.value is compared with
		// FlowerBedSettings.ORDER_RATE.
		if(flowerBedOrders == 0)
		{
			return true;
		}

		return Random.value < FlowerBedSettings.ORDER_RATE;
	}
}
