/*
 * Runs one processing facility. It queues items the player orders and takes their materials. It
 * counts each wait down against stored start stamps, moves finished items into up to nine pickup
 * icons, and pays them out on tap. It also drives the facility's construction phase (cover,
 * countdown, opening ceremony) and a worker's trip between two run points. StartSet restores state
 * after load by picking building, cooking or idle; Update then advances the countdowns each frame
 * unless a friend's island is shown. m_WaitItemList and m_WaitTimeList are kept in step index by
 * index, and m_CookingStartTime marks the start of the head item's wait.
 */
using System.Collections;
using System.Collections.Generic;
using DynamicAtlas;
using UnityEngine;

public class ProcessingFacilityManager : MonoBehaviour
{
	/// <summary>
	/// Orders menu items by unlock level, then by ObjectId, both read from the shared item table;
	/// e.g. levels 3 and 5 give -2, so the level-3 item comes first. The result is a difference, so
	/// only its sign matters.
	/// </summary>
	private class ItemMenuComparer : Comparer<ItemList>
	{
		public override int Compare(ItemList x, ItemList y)
		{
			ItemListParam itemList = GameController.sInstance.m_ItemList;
			if (itemList.Param[(int)x].UnLockLevel == itemList.Param[(int)y].UnLockLevel)
			{
				return itemList.Param[(int)x].ObjectId - itemList.Param[(int)y].ObjectId;
			}
			return itemList.Param[(int)x].UnLockLevel - itemList.Param[(int)y].UnLockLevel;
		}
	}

	/// <summary>
	/// Main facility sprite; SetBuildingCover swaps it between the cover collider sprite and
	/// m_SpriteName.
	/// </summary>
	public exSprite m_ThisSprite;

	public int m_ProcessingFacilityId;

	/// <summary>
	/// Items offered here, rebuilt and sorted by SetItemMenu; SetItem also reads it to collect held
	/// counts for the shutter panels.
	/// </summary>
	public List<ItemList> m_ItemMenuList = new List<ItemList>();

	/// <summary>
	/// Seconds elapsed since m_CookingStartTime, refreshed by ItemCountDown and reset to 0 when an
	/// item completes.
	/// </summary>
	public float m_DeltaTime = 0f;

	/// <summary>
	/// Same reading as m_DeltaTime, but not reset when an item completes.
	/// </summary>
	public float m_FixedTime = 0f;

	/// <summary>
	/// Wait in seconds for the head of the queue, copied from m_WaitTimeList[0].
	/// </summary>
	public float m_WaitTime = 0f;

	/// <summary>
	/// Update calls ItemCountDown only while this is set.
	/// </summary>
	private bool m_CountDownStartFlag = false;

	/// <summary>
	/// Makes the next ItemCountDown finish the head item regardless of elapsed time; cleared after
	/// one item unless m_ShortTimeAllFlag is set too.
	/// </summary>
	private bool m_ShortTimeFlag = false;

	/// <summary>
	/// Keeps m_ShortTimeFlag set from item to item, so the whole queue finishes, one item per
	/// frame.
	/// </summary>
	private bool m_ShortTimeAllFlag = false;

	private int m_CompletionItemCount = 0;

	/// <summary>
	/// Wait seconds per queued item, parallel to m_WaitItemList; GetRemainingTime sums it.
	/// </summary>
	public List<float> m_WaitTimeList = new List<float>();

	/// <summary>
	/// Prefab spawned once per collected unit to animate the pickup into the UI.
	/// </summary>
	public GameObject m_GetItem;

	public string m_SpriteName;

	/// <summary>
	/// Shown while working; SetWorking and StopWorking toggle this list and m_WorkNonActiveObjects
	/// in opposite directions.
	/// </summary>
	public List<GameObject> m_WorkObjects;

	public List<GameObject> m_WorkNonActiveObjects;

	/// <summary>
	/// Queue of items being made, head first; non-empty means IsBaking.
	/// </summary>
	private List<ItemList> m_WaitItemList = new List<ItemList>();

	/// <summary>
	/// Nine icon slots for finished items; GetCompletionItemCount counts the active ones, and
	/// pickup effects start from slot 0's position.
	/// </summary>
	public exSprite[] m_CompletionItem = new exSprite[9];

	/// <summary>
	/// Finished items awaiting pickup, at most nine; entry j is drawn in icon slot j.
	/// </summary>
	private List<ItemList> m_CompletionItemList = new List<ItemList>();

	/// <summary>
	/// Worker for this facility; set by PlayWalkAnimation or the resume path of StartSet, and told
	/// to end work in FinishGoBack.
	/// </summary>
	public Character m_WaitingChara;

	/// <summary>
	/// True while construction counts down; BuildingCompletion clears it.
	/// </summary>
	private bool m_BuildingFlag = false;

	/// <summary>
	/// True from the end of construction until the player taps to open the facility.
	/// </summary>
	private bool m_BuildingCompletionFlag = false;

	/// <summary>
	/// Building timer fields mirror the cooking ones: elapsed seconds, total seconds and start
	/// stamp. A start stamp of 0 means no construction was started.
	/// </summary>
	public float m_BuildingFixedTime = 0f;

	public float m_BuildingDeltaTime = 0f;

	public float m_BuildingTime = 0f;

	public long m_BuildingStartTime = 0L;

	/// <summary>
	/// Pool of experience stars; GetCompletionItem activates the first inactive one per collected
	/// item.
	/// </summary>
	public GameObject[] m_ExpStarList = new GameObject[9];

	public GameObject m_BuildingCover;

	[System.NonSerialized]
	public BuildingCoverAnimationManager m_BuildingCoverAnimationManager;

	/// <summary>
	/// Local positions of m_AnimationObjects, captured by SetAnimationObjectsDefoultPosition.
	/// </summary>
	private Vector3[] m_AnimationObjectsDefoultPosition;

	public exSpriteAnimation m_BaseAnimation;

	public exSpriteAnimation m_BaseAnimation2;

	/// <summary>
	/// Animations whose clips are picked by name: the object name plus a suffix for the working,
	/// stopped and turned states.
	/// </summary>
	public List<Animation> m_AnimationObjects = new List<Animation>();

	/// <summary>
	/// Stamp the head item's wait is measured from; 0 means nothing is cooking, and StartSet checks
	/// this on resume.
	/// </summary>
	public long m_CookingStartTime = 0L;

	public Vector3[] ExtendGoPath;

	/// <summary>
	/// Ends of the worker's path in local space: run start to finish to begin work, finish back to
	/// start afterwards.
	/// </summary>
	public Transform m_RunStartPoint;

	public Transform m_RunFinishPoint;

	public Transform m_WorkPoint;

	/// <summary>
	/// Offset added to m_WorkPoint to give the start of the return jump.
	/// </summary>
	public Vector3 m_NewWorkPoint = Vector3.zero;

	/// <summary>
	/// Worker speed in local units per second for the run and walk phases.
	/// </summary>
	private float m_Speed = 4f;

	public float m_JumpVecter = 1f;

	public float m_jumpSpeed = 7.2f;

	private GameObject m_WorkSpriteChara;

	private bool m_GoRunFlag;

	private bool m_GoJumpFlag;

	private bool m_BackRunFlag;

	private bool m_BackJumpFlag;

	private bool m_WalkFalg;

	/// <summary>
	/// Path state: m_FromPosition advances, m_MoveNormalized is the unit direction and m_Remain is
	/// the distance left.
	/// </summary>
	private Vector3 m_FromPosition;

	private Vector3 m_MoveNormalized;

	private float m_Remain;

	/// <summary>
	/// True when the path goes downward (negative y), which selects the front loops over the back
	/// ones.
	/// </summary>
	private bool m_FrontFlag;

	private exSprite m_BuildingIcon;

	public CharaAnime[] m_workAnimes = null;

	public bool m_jump = false;

	public Character.DIRECTION m_jumpDirection;

	public Character.DIRECTION m_workingDirection;

	public bool m_OpenDoor = false;

	[SerializeField]
	private GameObject[] activateWhenOpen;

	[SerializeField]
	private List<GameObject> m_CloseDoorObjects;

	[SerializeField]
	private List<GameObject> m_OpenDoorObjects;

	public bool IsBuilding
	{
		get
		{
			return m_BuildingFlag;
		}
	}

	/// <summary>
	/// True while any item is queued, including the one counting down.
	/// </summary>
	public bool IsBaking
	{
		get
		{
			return m_WaitItemList.Count > 0;
		}
	}

	public bool HasCompletedItem
	{
		get
		{
			return m_CompletionItemList.Count > 0;
		}
	}

	public bool IsOpeningDoor
	{
		get
		{
			return m_OpenDoor;
		}
	}

	/// <summary>
	/// Item-table entry for this facility, looked up again on every read.
	/// </summary>
	public int FacilityItemListId
	{
		get
		{
			GetFacilityInfoInFacilityId getFacilityInfoInFacilityId = new GetFacilityInfoInFacilityId(m_ProcessingFacilityId);
			return (int)getFacilityInfoInFacilityId.GetItemList();
		}
	}

	/// <summary>
	/// Where a worker goes to start work: the run start point, mirrored if the facility is flipped.
	/// </summary>
	public Vector3 GoCatTarget
	{
		get
		{
			return TurnPosition(m_RunStartPoint);
		}
	}

	/// <summary>
	/// Returns the local position with x negated when this object has a negative x scale; e.g. (2,
	/// 1, 0) becomes (-2, 1, 0). A null transform gives the origin.
	/// </summary>
	private Vector3 TurnPosition(Transform trans)
	{
		if (trans == null)
		{
			return Vector3.zero;
		}
		Vector3 result = trans.localPosition;
		if (base.transform.localScale.x < 0f)
		{
			result = Vector3.Scale(result, new Vector3(-1f, 1f, 1f));
		}
		return result;
	}

	/// <summary>
	/// Caches the building icon sprite and the cover animation manager from the cover, if a cover
	/// is set.
	/// </summary>
	private void Start()
	{
		if (m_BuildingCover != null)
		{
			Transform transform = m_BuildingCover.transform.FindChild("CoverLeft/Panel/BuildingIcon");
			if (transform != null)
			{
				m_BuildingIcon = transform.GetComponent<exSprite>();
			}
			if (m_BuildingCoverAnimationManager == null)
			{
				m_BuildingCoverAnimationManager = m_BuildingCover.GetComponent<BuildingCoverAnimationManager>();
			}
		}
	}

	/// <summary>
	/// Restores the facility after load in one of three states. A nonzero building stamp or a
	/// finished build shows the cover and reloads the build time. A cooking stamp with queued items
	/// rebuilds the wait times and resumes the worker. Otherwise the facility is shown idle.
	/// </summary>
	public void StartSet()
	{
		if (m_BuildingStartTime != 0L || GetBuildingCompletionFlag())
		{
			PurchaseSet();
			ItemListParam itemList = GameController.sInstance.m_ItemList;
			ItemList itemList2 = ItemList.NONE;
			for (int i = 0; i < itemList.Param.Length; i++)
			{
				if (itemList.Param[i].ObjectName.ToString() == base.name)
				{
					itemList2 = itemList.Param[i].ObjectName;
				}
			}
			m_BuildingTime = itemList.Param[(int)itemList2].WaitTime;
			m_BuildingFlag = true;
			SetBuildingCover(true);
			// Only an unfinished build resumes a worker; a finished one waits for the tap handled
			// in OnTap.
			if (!GetBuildingCompletionFlag())
			{
				CatController.ResumeBuild(base.gameObject);
			}
		}
		else if (m_CookingStartTime != 0L && m_WaitItemList.Count > 0)
		{
			foreach (Transform item in base.transform)
			{
				item.gameObject.SetActive(true);
			}
			m_ThisSprite.SetSprite(m_ThisSprite.atlas, m_ThisSprite.atlas.GetIndexByName(m_SpriteName));
			StopWorking();
			StopWorkingCat();
			ItemListParam itemList3 = GameController.sInstance.m_ItemList;
			// Wait times are appended from the item table in queue order; an item made in its
			// NewFacilityId facility uses NewWaitTime.
			for (int j = 0; j < m_WaitItemList.Count; j++)
			{
				if (itemList3.Param[(int)GetWaitItemList()[j]].NewFacilityId == m_ProcessingFacilityId)
				{
					m_WaitTimeList.Add(itemList3.Param[(int)GetWaitItemList()[j]].NewWaitTime);
				}
				else
				{
					m_WaitTimeList.Add(itemList3.Param[(int)GetWaitItemList()[j]].WaitTime);
				}
			}
			// The countdown continues from the saved m_CookingStartTime, so time spent closed
			// counts toward the head item.
			m_WaitTime = m_WaitTimeList[0];
			m_CountDownStartFlag = true;
			SetBuildingCover(false);
			// The resumed worker goes straight into the working state without the run.
			Character waitingChara = CatController.ResumeFacility(base.gameObject);
			m_WaitingChara = waitingChara;
			StopRunAnimation();
		}
		else
		{
			foreach (Transform item2 in base.transform)
			{
				item2.gameObject.SetActive(true);
			}
			SpriteUtility.SetSpriteFromName(m_ThisSprite, m_SpriteName, ItemMaterialType.Default);
			StopWorking();
			StopWorkingCat();
			SetBuildingCover(false);
		}
	}

	/// <summary>
	/// Each frame it first reveals dynamically loaded sprites once loading completes. Then, outside
	/// a friend's island, it advances the cooking and building countdowns and moves the worker
	/// along the current path.
	/// </summary>
	private void Update()
	{
		// The renderer stays hidden until the atlas blit finishes; the sprite manager is then
		// notified and the renderer shown.
		if (m_BuildingCover != null && m_BuildingIcon != null && m_BuildingCover.activeInHierarchy && m_BuildingIcon.IsLoadComplete())
		{
			DynamicSpriteManager.NotifyBlitComplete(m_BuildingIcon);
			m_BuildingIcon.GetComponent<Renderer>().enabled = true;
		}
		DisableWorkSpriteChara();
		foreach (exSprite i in m_CompletionItem)
		{
			if (i.enabled && i.gameObject.activeInHierarchy && i.IsLoadComplete())
			{
				DynamicSpriteManager.NotifyBlitComplete(i);
				i.GetComponent<Renderer>().enabled = true;
			}
		}
		if (FriendIslandController.In())
		{
			return;
		}
		if (m_CountDownStartFlag)
		{
			ItemCountDown();
		}
		if (m_BuildingFlag)
		{
			BuildingCountDown();
		}
		if (m_GoRunFlag)
		{
			if (m_FrontFlag)
			{
				LoopRunFrontAnimation();
			}
			else
			{
				LoopRunBackAnimation();
			}
			float deltaTime = Time.deltaTime;
			// The step is capped by m_Remain so the last frame lands exactly on the end; e.g. 0.1
			// left at speed 4 over 1/30 s gives 0.1, not 0.133.
			float runStep = Mathf.Min(m_Remain, m_Speed * deltaTime);
			m_FromPosition += m_MoveNormalized * runStep;
			// m_Remain is checked before it is reduced, so the arrival branch runs on the frame
			// after the distance reaches zero.
			if (m_Remain <= 0f)
			{
				// Arriving with items queued enters the working state; arriving with nothing
				// queued sends the worker straight back.
				if (IsBaking)
				{
					StopRunAnimation();
				}
				else
				{
					FinishWorkingCat();
					m_GoRunFlag = false;
				}
			}
			m_Remain -= runStep;
		}
		if (!m_BackRunFlag)
		{
			return;
		}
		if (m_FrontFlag)
		{
			LoopWalkAnimation();
		}
		else
		{
			LoopBackWalkAnimation();
		}
		float deltaTime2 = Time.deltaTime;
		float backStep = Mathf.Min(m_Remain, m_Speed * deltaTime2);
		m_FromPosition += m_MoveNormalized * backStep;
		// At the end of the return path an idle facility releases the worker; if items were queued
		// meanwhile, the worker runs out again.
		if (m_Remain <= 0f)
		{
			if (!IsBaking)
			{
				FinishGoBack();
			}
			else
			{
				PlayWalkAnimation(m_WaitingChara);
				m_BackRunFlag = false;
			}
		}
		m_Remain -= backStep;
	}

	/// <summary>
	/// A finished build is opened first. Otherwise the order UI opens when no finished icons are
	/// shown, or else the oldest finished item is collected.
	/// </summary>
	public void OnTap()
	{
		if (CheckBuildingCompletionFlag())
		{
			CheckCompletion();
		}
		else if (GetCompletionItemCount() == 0)
		{
			SetFacilityUI();
		}
		else
		{
			GetCompletionItem();
		}
	}

	/// <summary>
	/// Builds the menu and opens the facility UI, then fires tutorial speeches and hooks for
	/// particular facilities. Most of these are guarded by a saved flag or a tutorial state.
	/// </summary>
	private void SetFacilityUI()
	{
		SetItemMenu();
		UIController.SetFacility(this);
		ItemList item = ItemList.PANCAKESHOP;
		GetFacilityInfoInItemList getFacilityInfoInItemList = new GetFacilityInfoInItemList(item);
		if (!PrefsAccessor.GetMovePancakeFinish() && m_ProcessingFacilityId == getFacilityInfoInItemList.GetFacilityId())
		{
			TutorialController.sInstance.SetSpeech(TutorialController.sInstance.m_SpeechCat, (GameObject obj) => Object.Destroy(obj), "SPEECH23", 0f, "PANCAKE", "PANCAKESHOP");
			PrefsAccessor.SetMovePancakeFinish(true);
		}
		ItemList item2 = ItemList.BREADFACTORY;
		GetFacilityInfoInItemList getFacilityInfoInItemList2 = new GetFacilityInfoInItemList(item2);
		if (!PrefsAccessor.GetMoveBreadFinish() && m_ProcessingFacilityId == getFacilityInfoInItemList2.GetFacilityId())
		{
			TutorialController.sInstance.SetSpeech(TutorialController.sInstance.m_SpeechCat, (GameObject obj) => Object.Destroy(obj), "SPEECH24", 0f, "BREAD", "ANKOBREAD", "BREADFACTORY");
			PrefsAccessor.SetMoveBreadFinish(true);
		}
		ItemList item3 = ItemList.SANDWICHFACTORY;
		GetFacilityInfoInItemList getFacilityInfoInItemList3 = new GetFacilityInfoInItemList(item3);
		if (!PrefsAccessor.GetMovePancakeFinish() && m_ProcessingFacilityId == getFacilityInfoInItemList3.GetFacilityId())
		{
			TutorialController.sInstance.SetSpeech(TutorialController.sInstance.m_SpeechCat, (GameObject obj) => Object.Destroy(obj), "SPEECH23", 0f, "SANDWICHES", "SANDWICHFACTORY");
			PrefsAccessor.SetMovePancakeFinish(true);
		}
		if (!TutorialController.IsTutorialEnd("FishingLostBait"))
		{
			ItemList item4 = ItemList.FISHBAITFACTORY;
			GetFacilityInfoInItemList getFacilityInfoInItemList4 = new GetFacilityInfoInItemList(item4);
			if (m_ProcessingFacilityId == getFacilityInfoInItemList4.GetFacilityId())
			{
				Tutorial_FishingLostBait.OnTapBaitFactory();
			}
		}
		ItemList item5 = ItemList.FISHBAITFACTORY;
		GetFacilityInfoInItemList getFacilityInfoInItemList5 = new GetFacilityInfoInItemList(item5);
		if (m_ProcessingFacilityId == getFacilityInfoInItemList5.GetFacilityId())
		{
			Tutorial_FishingCreateBait.OnTapBaitFactory();
		}
		if (!TutorialController.IsTutorialEnd("LetsExplorer") && Tutorial_LetsExplorer.IsOnCloseJewelryStudioUI())
		{
			Tutorial_LetsExplorer.OnTapCreateScoop();
		}
	}

	public bool IsBaitFactory()
	{
		ItemList item = ItemList.FISHBAITFACTORY;
		GetFacilityInfoInItemList getFacilityInfoInItemList = new GetFacilityInfoInItemList(item);
		if (m_ProcessingFacilityId == getFacilityInfoInItemList.GetFacilityId())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collects each item whose FacilityId or NewFacilityId is this facility and whose function is
	/// unlocked. An item whose NewFacilityId names another facility is dropped when that facility
	/// exists and is neither building nor awaiting opening. The list is then sorted by unlock level
	/// and id.
	/// </summary>
	public void SetItemMenu()
	{
		m_ItemMenuList = new List<ItemList>();
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		foreach (ItemList value in System.Enum.GetValues(typeof(ItemList)))
		{
			// NONE and all values below it are skipped before any table index is read.
			if (value <= ItemList.NONE || (itemList.Param[(int)value].FacilityId != m_ProcessingFacilityId && itemList.Param[(int)value].NewFacilityId != m_ProcessingFacilityId) || !EL_Singleton<FunctionController>.GetInstance().IsFunctionUnlocked(itemList.Param[(int)value].FunctionType))
			{
				continue;
			}
			m_ItemMenuList.Add(value);
			if (itemList.Param[(int)value].NewFacilityId == -1 || itemList.Param[(int)value].NewFacilityId == m_ProcessingFacilityId)
			{
				continue;
			}
			GetFacilityInfoInFacilityId getFacilityInfoInFacilityId = new GetFacilityInfoInFacilityId(itemList.Param[(int)value].NewFacilityId);
			string name = getFacilityInfoInFacilityId.GetName();
			// Facilities are matched by GameObject name against the name of the item's new
			// facility.
			foreach (Transform facilityTransform in GameController.GetFacilityTransforms())
			{
				if (facilityTransform.name != name)
				{
					continue;
				}
				ProcessingFacilityManager facility = facilityTransform.GetComponent<ProcessingFacilityManager>();
				if (facility != null && !facility.GetBuildingFlag() && !facility.GetBuildingCompletionFlag())
				{
					m_ItemMenuList.Remove(value);
				}
			}
		}
		m_ItemMenuList.Sort(new ItemMenuComparer());
	}

	/// <summary>
	/// Queues the item at table index itemIndex after removing its materials from the player, and
	/// returns true only if every removal succeeded. The shutter panels are updated either way with
	/// the amounts tried and the current counts of menu items.
	/// </summary>
	public bool SetItem(int itemIndex)
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		bool materialsTaken = true;
		Dictionary<ItemList, int> usedMaterials = new Dictionary<ItemList, int>();
		Dictionary<ItemList, int> heldItems = new Dictionary<ItemList, int>();
		if (itemList.Param[itemIndex].AnyThingShopType == ShopType.NONE)
		{
			// Up to four material slots are taken in order; after the first failed removal, later
			// slots are skipped.
			if (itemList.Param[itemIndex].Material_0 != ItemList.NONE)
			{
				materialsTaken = PlayerController.AddItemCount(itemList.Param[itemIndex].Material_0, -itemList.Param[itemIndex].MaterialCount_0);
				usedMaterials.Add(itemList.Param[itemIndex].Material_0, itemList.Param[itemIndex].MaterialCount_0);
			}
			if (materialsTaken && itemList.Param[itemIndex].Material_1 != ItemList.NONE)
			{
				materialsTaken = PlayerController.AddItemCount(itemList.Param[itemIndex].Material_1, -itemList.Param[itemIndex].MaterialCount_1);
				usedMaterials.Add(itemList.Param[itemIndex].Material_1, itemList.Param[itemIndex].MaterialCount_1);
			}
			if (materialsTaken && itemList.Param[itemIndex].Material_2 != ItemList.NONE)
			{
				materialsTaken = PlayerController.AddItemCount(itemList.Param[itemIndex].Material_2, -itemList.Param[itemIndex].MaterialCount_2);
				usedMaterials.Add(itemList.Param[itemIndex].Material_2, itemList.Param[itemIndex].MaterialCount_2);
			}
			if (materialsTaken && itemList.Param[itemIndex].Material_3 != ItemList.NONE)
			{
				materialsTaken = PlayerController.AddItemCount(itemList.Param[itemIndex].Material_3, -itemList.Param[itemIndex].MaterialCount_3);
				usedMaterials.Add(itemList.Param[itemIndex].Material_3, itemList.Param[itemIndex].MaterialCount_3);
			}
		}
		else if (itemList.Param[itemIndex].AnyThingShopType == ShopType.FLOWER)
		{
			// Flower-shop items take their materials from the flower bed's lot definition; the
			// index is also used as the ItemList value.
			ItemList item = (ItemList)itemIndex;
			Dictionary<ItemList, int> floristGoods = FlowerBedSettingsUtil.I.LoadLotFloristGoods(item);
			foreach (KeyValuePair<ItemList, int> item2 in floristGoods)
			{
				if (materialsTaken && item2.Key != ItemList.NONE)
				{
					materialsTaken = PlayerController.AddItemCount(item2.Key, -1 * item2.Value);
					usedMaterials.Add(item2.Key, item2.Value);
				}
			}
		}
		else
		{
			Debug.LogError("!!!!!! Invalid Request !!!!!!");
			return false;
		}
		// Held counts are gathered only for menu items that are level-unlocked, bait-unlocked,
		// function-unlocked and within the fishing level.
		for (int i = 0; i < m_ItemMenuList.Count; i++)
		{
			if (itemList.Param[(int)m_ItemMenuList[i]].IsUnlockedLevel && FishingController.IsUnlockBait(m_ItemMenuList[i]) && EL_Singleton<FunctionController>.GetInstance().IsFunctionUnlocked(itemList.Param[(int)m_ItemMenuList[i]].FunctionType) && itemList.Param[(int)m_ItemMenuList[i]].UnLockFishingLevel <= FishingController.GetLevel())
			{
				heldItems.Add(m_ItemMenuList[i], PlayerController.GetItemCount(m_ItemMenuList[i]));
			}
		}
		ShutterParentManager.sInstance.SetStepSort(true, usedMaterials, heldItems);
		ShutterNormalManager.sInstance.SetInnerShutter(usedMaterials, heldItems);
		if (materialsTaken)
		{
			// The stamp is set only when the queue was empty, so ordering into a running queue
			// does not restart the current countdown.
			if (m_WaitItemList.Count == 0)
			{
				m_CookingStartTime = GameController.GetNowTime();
			}
			m_WaitItemList.Add((ItemList)itemIndex);
			UIController.SetFacilityReserve(m_WaitItemList, this);
			if (itemList.Param[itemIndex].NewFacilityId == m_ProcessingFacilityId)
			{
				m_WaitTimeList.Add(itemList.Param[itemIndex].NewWaitTime);
			}
			else
			{
				m_WaitTimeList.Add(itemList.Param[itemIndex].WaitTime);
			}
			m_WaitTime = m_WaitTimeList[0];
			m_CountDownStartFlag = true;
			return true;
		}
		return false;
	}

	public List<ItemList> GetWaitItemList()
	{
		return m_WaitItemList;
	}

	/// <summary>
	/// Inserts at the given position only while fewer than nine items are queued; m_WaitTimeList is
	/// left unchanged.
	/// </summary>
	public void AddWaitItemList(int framecount, ItemList item)
	{
		if (m_WaitItemList.Count < 9)
		{
			m_WaitItemList.Insert(framecount, item);
		}
	}

	/// <summary>
	/// Compares the seconds since m_CookingStartTime with the head wait. When the wait is reached,
	/// or a short-time flag forces it, the head item moves to the completion slots and both lists
	/// drop their head. The next start is the old start plus the old wait, so overrun carries over:
	/// a 30 s item checked at 33 s leaves the next item 3 s in.
	/// </summary>
	public void ItemCountDown()
	{
		m_DeltaTime = GameController.GetDiffTime(m_CookingStartTime);
		m_FixedTime = GameController.GetDiffTime(m_CookingStartTime);
		// A negative difference resets the stamp to now; this frame still compares the negative
		// value.
		if (m_DeltaTime < 0f)
		{
			m_CookingStartTime = GameController.GetNowTime();
		}
		if (!(m_DeltaTime >= m_WaitTime) && !m_ShortTimeFlag)
		{
			return;
		}
		m_CountDownStartFlag = false;
		m_DeltaTime = 0f;
		UIController.GetDialog<UseRubyDialog>("DialogUseRuby").m_FinishTimerFlag = true;
		SetCompletionItem(m_WaitItemList[0]);
		m_WaitItemList.Remove(m_WaitItemList[0]);
		UIController.SetFacilityReserve(m_WaitItemList, this);
		m_WaitTimeList.Remove(m_WaitTimeList[0]);
		// Once the last wait is removed, the worker is sent back.
		if (m_WaitTimeList.Count == 0)
		{
			FinishWorkingCat();
		}
		if (m_WaitItemList.Count > 0 && m_WaitTimeList.Count > 0)
		{
			m_CountDownStartFlag = true;
			// A forced finish has no elapsed time to carry over, so the next item starts from now.
			if (m_ShortTimeFlag)
			{
				m_CookingStartTime = GameController.GetNowTime();
			}
			else
			{
				// Seconds are converted at 10,000,000 stamp units per second, the same scale
				// SkipTime uses.
				m_CookingStartTime += (long)(m_WaitTime * 1000f * 1000f * 10f);
			}
			m_WaitTime = m_WaitTimeList[0];
			if (!m_ShortTimeAllFlag)
			{
				m_ShortTimeFlag = false;
			}
		}
		else
		{
			m_ShortTimeFlag = false;
			m_ShortTimeAllFlag = false;
		}
	}

	public int GetFacilityReservableCount()
	{
		return PlayerController.GetFacilityReservableCount(m_ProcessingFacilityId);
	}

	public void AddFacilityCount()
	{
		PlayerController.AddFacilityCount(m_ProcessingFacilityId);
	}

	/// <summary>
	/// Forces only the head item to finish on the next countdown.
	/// </summary>
	public void SetShortTimeFlag()
	{
		m_ShortTimeFlag = true;
	}

	/// <summary>
	/// Forces every queued item to finish, one per frame.
	/// </summary>
	public void SetShortTimeAllFlag()
	{
		m_ShortTimeFlag = true;
		m_ShortTimeAllFlag = true;
	}

	/// <summary>
	/// Stores a finished item and refreshes the icons; the call is ignored when all nine slots are
	/// full.
	/// </summary>
	public void SetCompletionItem(ItemList item)
	{
		if (m_CompletionItemList.Count >= 9)
		{
			return;
		}
		m_CompletionItemList.Add(item);
		SetCompletionItemIcon();
		UIController.CloseMineFacilityUI(this);
	}

	public List<ItemList> GetCompletionItemList()
	{
		return m_CompletionItemList;
	}

	/// <summary>
	/// Hides all nine slots, then shows one per finished item and restarts its dynamic sprite load;
	/// Update reveals each renderer when loading completes. When every slot is filled, the facility
	/// UI is closed.
	/// </summary>
	public void SetCompletionItemIcon()
	{
		for (int i = 0; i < m_CompletionItem.Length; i++)
		{
			m_CompletionItem[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < m_CompletionItemList.Count; j++)
		{
			m_CompletionItem[j].gameObject.SetActive(true);
			m_CompletionItem[j].CancelLoad();
			SpriteUtility.SetItemSprite(m_CompletionItem[j], m_CompletionItemList[j], ItemMaterialType.Default);
			m_CompletionItem[j].LoadDynamicSprite(ResourceLoader.PRIORITY.VISIBLE);
		}
		if (GetCompletionItemCount() == m_CompletionItem.Length)
		{
			UIController.CloseFacility();
		}
	}

	/// <summary>
	/// Pays out the oldest finished item as FacilityItemCount units, at least 1 (e.g. 0 or 1 gives
	/// 1, 3 gives 3). Only if the inventory accepts them is the item removed, an achievement
	/// counted and pickup effects spawned. For non-bait items, the first free star is then
	/// activated and the item's experience added.
	/// </summary>
	private void GetCompletionItem()
	{
		ItemList itemList = m_CompletionItemList[0];
		ItemListParam.InnerClass innerClass = GameController.sInstance.m_ItemList.Param[(int)m_CompletionItemList[0]];
		int itemCount = ((innerClass.FacilityItemCount <= 1) ? 1 : innerClass.FacilityItemCount);
		if (PlayerController.AddItemCount(m_CompletionItemList[0], itemCount))
		{
			AchievementController.sInstance.CountUpFacility(base.gameObject.name, itemCount);
			m_CompletionItemList.Remove(m_CompletionItemList[0]);
			SetCompletionItemIcon();
			StartCoroutine(CreateGetItem(itemList, itemCount));
			if (innerClass.ShopType != ShopType.FISHINGBAIT)
			{
				for (int i = 0; i < m_ExpStarList.Length; i++)
				{
					if (!m_ExpStarList[i].activeSelf)
					{
						m_ExpStarList[i].SetActive(true);
						m_ExpStarList[i].GetComponent<ExperienceStar>().m_GrowItem = (ItemListProperty)innerClass.ObjectName;
						PlayerController.AddExperience(innerClass.ExperiencePoint);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns one pickup effect per unit, 0.1 s apart. Slot 0's world position goes through the
	/// main camera to screen space, then into the UI camera's world space, with local z fixed at 1.
	/// </summary>
	private IEnumerator CreateGetItem(ItemList itemName, int count)
	{
		int i = 0;
		while (i < count)
		{
			GameObject item = Object.Instantiate(m_GetItem);
			item.transform.parent = UIController.sInstance.m_ShutterIcon;
			Vector3 screenPos = GameController.sInstance.m_MainCamera.WorldToScreenPoint(m_CompletionItem[0].transform.position);
			item.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
			item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 1f);
			item.GetComponent<UIGetItemAnimation>().SetItemSprite(itemName);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}

	/// <summary>
	/// Counts active icon slots rather than m_CompletionItemList, so it reflects what
	/// SetCompletionItemIcon last displayed.
	/// </summary>
	public int GetCompletionItemCount()
	{
		int activeCount = 0;
		for (int i = 0; i < m_CompletionItem.Length; i++)
		{
			if (m_CompletionItem[i].gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		return activeCount;
	}

	/// <summary>
	/// Starts construction now, using the WaitTime of the item-table entry named like this
	/// GameObject.
	/// </summary>
	public void SetBuilding()
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		ItemList itemList2 = ItemList.NONE;
		for (int i = 0; i < itemList.Param.Length; i++)
		{
			if (itemList.Param[i].ObjectName.ToString() == base.name)
			{
				itemList2 = itemList.Param[i].ObjectName;
			}
		}
		m_BuildingStartTime = GameController.GetNowTime();
		m_BuildingTime = itemList.Param[(int)itemList2].WaitTime;
		m_BuildingFlag = true;
	}

	/// <summary>
	/// Same timing as ItemCountDown but for construction: a negative difference resets the start,
	/// and reaching m_BuildingTime calls BuildingCompletion.
	/// </summary>
	private void BuildingCountDown()
	{
		m_BuildingDeltaTime = GameController.GetDiffTime(m_BuildingStartTime);
		m_BuildingFixedTime = GameController.GetDiffTime(m_BuildingStartTime);
		if (m_BuildingDeltaTime < 0f)
		{
			m_BuildingStartTime = GameController.GetNowTime();
		}
		if (m_BuildingDeltaTime >= m_BuildingTime)
		{
			BuildingCompletion();
		}
	}

	/// <summary>
	/// Whole seconds of construction left, truncated; 0 when not building.
	/// </summary>
	public int GetBuildingRemainingTime()
	{
		int result = 0;
		if (m_BuildingFlag)
		{
			result = (int)(m_BuildingTime - m_BuildingFixedTime);
		}
		return result;
	}

	/// <summary>
	/// Sums each queued wait truncated to whole seconds, without subtracting the head item's
	/// elapsed time; e.g. waits of 30.5 and 20 give 50.
	/// </summary>
	public int GetRemainingTime()
	{
		int result = 0;
		if (m_WaitTimeList.Count > 0)
		{
			for (int i = 0; i < m_WaitTimeList.Count; i++)
			{
				result += (int)m_WaitTimeList[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Moves the building start back by the build time in stamp units (10,000,000 per second);
	/// cooking timers are not touched.
	/// </summary>
	public void SkipTime()
	{
		if (m_BuildingFlag)
		{
			m_BuildingStartTime = GameController.GetNowTime() - (long)m_BuildingTime * 10000000L;
		}
	}

	/// <summary>
	/// Reports a ruby skip to the server. A build sends one entry under this object's name. A
	/// skip-all groups queued items by kind and sums their counts and the ruby cost computed from
	/// each whole-second wait. A single skip reports the head item with the given ruby string.
	/// </summary>
	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, UseRubyType useRubyType)
	{
		if (m_BuildingFlag)
		{
			SendLog(ItemList.NONE, useRuby, 1, useRubyType);
		}
		else if (isSkipAll)
		{
			List<ItemList> skippedItems = new List<ItemList>();
			List<int> skipCounts = new List<int>();
			List<int> skipRubies = new List<int>();
			for (int i = 0; i < m_WaitItemList.Count; i++)
			{
				ItemList itemList = m_WaitItemList[i];
				if (itemList == ItemList.NONE)
				{
					continue;
				}
				float waitTime = m_WaitTimeList[i];
				// Queued items with under one whole second of wait are left out of the log.
				if ((int)waitTime <= 0)
				{
					continue;
				}
				bool counted = false;
				for (int j = 0; j < skippedItems.Count; j++)
				{
					ItemList itemList2 = skippedItems[j];
					if (itemList2 == itemList)
					{
						skipCounts[j] = skipCounts[j] + 1;
						int rubies = GameController.getShortageRubyCount((long)waitTime);
						skipRubies[j] = skipRubies[j] + rubies;
						counted = true;
						break;
					}
				}
				if (!counted)
				{
					skippedItems.Add(itemList);
					skipCounts.Add(1);
					int rubies = GameController.getShortageRubyCount((long)waitTime);
					skipRubies.Add(rubies);
				}
			}
			for (int k = 0; k < skippedItems.Count; k++)
			{
				SendLog(skippedItems[k], skipRubies[k].ToString(), skipCounts[k], useRubyType);
			}
		}
		else
		{
			ItemList itemList3 = m_WaitItemList[0];
			if (itemList3 != ItemList.NONE)
			{
				SendLog(itemList3, useRuby, 1, useRubyType);
			}
		}
	}

	/// <summary>
	/// Item entries send the item name with this facility's name; NONE sends this GameObject's name
	/// with an empty facility name.
	/// </summary>
	private void SendLog(ItemList itemList, string useRuby, int count, UseRubyType useRubyType)
	{
		UseRubyType useRubyType2 = useRubyType;
		string objectName = string.Empty;
		string facilityName = string.Empty;
		if (itemList != ItemList.NONE)
		{
			objectName = itemList.ToString();
			GetFacilityInfoInFacilityId getFacilityInfoInFacilityId = new GetFacilityInfoInFacilityId(m_ProcessingFacilityId);
			facilityName = getFacilityInfoInFacilityId.GetName();
		}
		else
		{
			objectName = base.name;
		}
		WebRequest.sInstance.sendSkiptimeActionLog(useRubyType2.ToString(), objectName, facilityName, count, useRuby);
	}

	/// <summary>
	/// Logs a slot purchase with the count it will have after the increase, the current count plus
	/// 1.
	/// </summary>
	public void SendAddFacilityCountActionLog(string useRuby)
	{
		GetFacilityInfoInFacilityId getFacilityInfoInFacilityId = new GetFacilityInfoInFacilityId(m_ProcessingFacilityId);
		string name = getFacilityInfoInFacilityId.GetName();
		int facilityCount = PlayerController.sInstance.m_FacilityCount[m_ProcessingFacilityId] + 1;
		WebRequest.sInstance.sendAddFacillityCountActionLog(name, facilityCount, useRuby);
	}

	/// <summary>
	/// Ends construction and switches the cover to its present state; the facility stays covered
	/// until the tap handled by CheckCompletion.
	/// </summary>
	private void BuildingCompletion()
	{
		m_BuildingDeltaTime = 0f;
		m_BuildingFixedTime = 0f;
		m_BuildingFlag = false;
		m_BuildingCompletionFlag = true;
		SetBuildingCover(true, true);
		TutorialController.OnBuildCompletion(Tutorial.BuildingType.FACILITY);
	}

	public bool CheckBuildingCompletionFlag()
	{
		return m_BuildingCompletionFlag;
	}

	/// <summary>
	/// Awards ten times this facility's table experience, clears the completion flag so OnTap does
	/// not take this branch again, and starts the ceremony. The GameObject name must parse as an
	/// ItemList value, or Enum.Parse throws.
	/// </summary>
	private void CheckCompletion()
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		ItemList index = (ItemList)System.Enum.Parse(typeof(ItemList), base.name);
		PlayerController.AddExperience(itemList.Param[(int)index].ExperiencePoint * 10);
		m_BuildingCompletionFlag = false;
		StartCoroutine(OpenFacility());
	}

	/// <summary>
	/// Opening ceremony. Input is disabled, the camera moves above the facility and it is pulled
	/// 300 units toward the camera in z while effects and a drum roll play. After 5 s the cover is
	/// removed, the real sprite and children are shown, and icon slots and work objects are hidden.
	/// After 2 s more, input returns and the effect is destroyed.
	/// </summary>
	private IEnumerator OpenFacility()
	{
		TutorialController.OnStartEffect();
		TouchController.m_TouchableFlag = false;
		TutorialController.sInstance.SetMoveCamera(base.transform.position + new Vector3(0f, 3.5f, 0f), 8f);
		UIController.sInstance.ShowClackerParticle();
		base.transform.localPosition += new Vector3(0f, 0f, -300f);
		GameObject effect = Object.Instantiate(GameController.sInstance.m_OpenEffectsPrefab);
		effect.transform.parent = base.transform;
		effect.transform.position = base.transform.position + new Vector3(0f, 3f, 3f);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.DRUMROLL, -1);
		// The z saved after the -300 shift is restored after the wait, and the later +300 returns
		// the facility to its original depth.
		float _zValue = base.transform.localPosition.z;
		yield return new WaitForSeconds(5f);
		Vector3 pos = base.transform.localPosition;
		base.transform.localPosition = new Vector3(pos.x, pos.y, _zValue);
		SetBuildingCover(false);
		m_ThisSprite.SetSprite(m_ThisSprite.atlas, m_ThisSprite.atlas.GetIndexByName(m_SpriteName));
		ChildObjectAllActive();
		for (int i = 0; i < m_CompletionItem.Length; i++)
		{
			m_CompletionItem[i].gameObject.SetActive(false);
		}
		StopWorking();
		StopWorkingCat();
		base.transform.localPosition += new Vector3(0f, 0f, 300f);
		UIController.InstantiateParticle(UIController.sInstance.m_ColorfulStarParticle, base.transform, new Vector3(0f, 0f, 5f), 1.5f);
		foreach (Transform child in effect.transform)
		{
			if (child.name == "Bg")
			{
				child.gameObject.SetActive(false);
				break;
			}
		}
		yield return new WaitForSeconds(2f);
		UIController.sInstance.HideClackerParticle();
		TouchController.m_TouchableFlag = true;
		Object.Destroy(effect);
		TutorialController.OnStopEffect();
	}

	/// <summary>
	/// Enters the working state: base animations, work objects and per-object clips.
	/// </summary>
	public void StartWorking()
	{
		SetWorkingCat();
		SetWorking();
		SetWorkingAnimation();
	}

	private void SetWorking()
	{
		for (int i = 0; i < m_WorkObjects.Count; i++)
		{
			m_WorkObjects[i].SetActive(true);
		}
		for (int j = 0; j < m_WorkNonActiveObjects.Count; j++)
		{
			m_WorkNonActiveObjects[j].SetActive(false);
		}
	}

	private void StopWorking()
	{
		for (int i = 0; i < m_WorkObjects.Count; i++)
		{
			m_WorkObjects[i].SetActive(false);
		}
		for (int j = 0; j < m_WorkNonActiveObjects.Count; j++)
		{
			m_WorkNonActiveObjects[j].SetActive(true);
		}
	}

	private void SetWorkingCat()
	{
		Debug.Log("m_ProcessingFacilityId:" + m_ProcessingFacilityId);
		if (m_BaseAnimation != null)
		{
			m_BaseAnimation.PlayDefault();
		}
		if (m_BaseAnimation2 != null)
		{
			m_BaseAnimation2.PlayDefault();
		}
	}

	private void StopWorkingCat()
	{
	}

	/// <summary>
	/// Clip suffix: "_animation" normally, "_animation___turn" when ObjectManager marks the object
	/// turned.
	/// </summary>
	private string _GetAnimePostfix()
	{
		return (!GetComponent<ObjectManager>().TurnFlag) ? "_animation" : "_animation___turn";
	}

	private void SetWorkingAnimation()
	{
		string text = _GetAnimePostfix();
		foreach (Animation animObj in m_AnimationObjects)
		{
			_PlayAndReset(animObj, animObj.name + text);
		}
	}

	/// <summary>
	/// Stops every animation, then plays the stop clip for the current turn state.
	/// </summary>
	private void StopWorkingAnimation()
	{
		foreach (Animation animationObject in m_AnimationObjects)
		{
			animationObject.Stop();
		}
		string arg = ((!GetComponent<ObjectManager>().TurnFlag) ? "_animation___stop" : "_animation___stop___turn");
		foreach (Animation animObj in m_AnimationObjects)
		{
			_PlayAndReset(animObj, animObj.name + arg);
		}
	}

	/// <summary>
	/// Plays clipName from its start and samples it at once, so the first pose shows this frame;
	/// does nothing if the Animation has no such clip. If a ReStartAnimation component is present,
	/// it sets the start instead of the rewind to 0.
	/// </summary>
	private void _PlayAndReset(Animation anime, string clipName)
	{
		AnimationClip clip = anime.GetClip(clipName);
		if (!(clip == null))
		{
			anime.clip = clip;
			ReStartAnimation restart = anime.GetComponent<ReStartAnimation>();
			if (restart == null)
			{
				anime[clipName].time = 0f;
			}
			else
			{
				restart.PreStart(clipName);
			}
			anime.Play(clipName);
			anime.Sample();
		}
	}

	/// <summary>
	/// Refreshes clips after the facility is turned. Playing work animations restart with the new
	/// suffix. Then every child Animation switches between its plain and "___turn" clip: playing
	/// ones restart, and stopped ones only sample the new clip's pose.
	/// </summary>
	public void ObjectTurn()
	{
		string arg = _GetAnimePostfix();
		if (!IsBuilding)
		{
			foreach (Animation current in m_AnimationObjects)
			{
				if (current.isPlaying)
				{
					_PlayAndReset(current, current.name + arg);
				}
			}
		}
		bool turnFlag = GetComponent<ObjectManager>().TurnFlag;
		Animation[] componentsInChildren = GetComponentsInChildren<Animation>(true);
		foreach (Animation animation in componentsInChildren)
		{
			AnimationClip animationClip = animation.clip;
			if (animationClip == null)
			{
				continue;
			}
			// Turning off removes every "___turn" from the name; turning on appends it, e.g.
			// "X_animation" becomes "X_animation___turn".
			string text = ((!turnFlag) ? animationClip.name.Replace("___turn", string.Empty) : (animationClip.name + "___turn"));
			if (animation.isPlaying)
			{
				_PlayAndReset(animation, text);
				continue;
			}
			animationClip = animation.GetClip(text);
			if (animationClip != null)
			{
				animation.clip = animationClip;
				animation.Sample();
			}
		}
	}

	public void SetAnimationObjectsDefoultPosition()
	{
		m_AnimationObjectsDefoultPosition = new Vector3[m_AnimationObjects.Count];
		for (int i = 0; i < m_AnimationObjects.Count; i++)
		{
			m_AnimationObjectsDefoultPosition[i] = m_AnimationObjects[i].transform.localPosition;
		}
	}

	/// <summary>
	/// Shows every non-null sprite ObjectManager lists and the activateWhenOpen objects, then
	/// resets the door to closed.
	/// </summary>
	private void ChildObjectAllActive()
	{
		ObjectManager objManager = GetComponent<ObjectManager>();
		if (objManager != null)
		{
			for (int i = 0; i < objManager.m_ObjectAllSprite.Count; i++)
			{
				if (objManager.m_ObjectAllSprite[i] != null)
				{
					objManager.m_ObjectAllSprite[i].gameObject.SetActive(true);
				}
			}
		}
		GameObject[] array = activateWhenOpen;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(true);
		}
		CloseDoor();
	}

	/// <summary>
	/// OpenDoor and CloseDoor toggle the two door lists in opposite directions.
	/// </summary>
	public void OpenDoor()
	{
		m_CloseDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(false);
		});
		m_OpenDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(true);
		});
	}

	public void CloseDoor()
	{
		m_CloseDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(true);
		});
		m_OpenDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(false);
		});
	}

	public bool GetBuildingFlag()
	{
		return m_BuildingFlag;
	}

	public void SetBuildingFlag(bool flag)
	{
		m_BuildingFlag = flag;
	}

	public bool GetBuildingCompletionFlag()
	{
		return m_BuildingCompletionFlag;
	}

	public void SetBuildingCompletionFlag(bool flag)
	{
		m_BuildingCompletionFlag = flag;
	}

	/// <summary>
	/// Covers the facility and hides every direct child except CompletionItems and BuildingCover.
	/// </summary>
	public void PurchaseSet()
	{
		SetBuildingCover(true);
		foreach (Transform item in base.transform)
		{
			if (!(item.name == "CompletionItems") && !(item.name == "BuildingCover"))
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	private Character GetWaitingChara()
	{
		return m_WaitingChara;
	}

	/// <summary>
	/// Sends the worker from run start to run finish. The sign of x picks the flip and the sign of
	/// y picks the front or back loop. Ids 11, 15 and 19 use a jump coroutine instead of the run;
	/// otherwise the direction is normalised and Update moves along it. E.g. a path of (3, -4)
	/// gives m_Remain 5, direction (0.6, -0.8) and front facing.
	/// </summary>
	public void PlayWalkAnimation(Character chara)
	{
		m_WaitingChara = chara;
		m_MoveNormalized = m_RunFinishPoint.transform.localPosition - m_RunStartPoint.transform.localPosition;
		if (m_MoveNormalized.x >= 0f)
		{
			RFlip();
		}
		else
		{
			LFlip();
		}
		if (m_MoveNormalized.y >= 0f)
		{
			m_FrontFlag = false;
			if (m_ProcessingFacilityId == 11 || m_ProcessingFacilityId == 15 || m_ProcessingFacilityId == 19)
			{
				StartCoroutine(JumpFrontAnimation());
				return;
			}
			LoopRunBackAnimation();
			m_Remain = m_MoveNormalized.magnitude;
			m_MoveNormalized /= m_Remain;
			m_GoRunFlag = true;
		}
		else
		{
			m_FrontFlag = true;
			if (m_ProcessingFacilityId == 11 || m_ProcessingFacilityId == 15 || m_ProcessingFacilityId == 19)
			{
				StartCoroutine(JumpFrontAnimation());
				return;
			}
			LoopRunFrontAnimation();
			m_Remain = m_MoveNormalized.magnitude;
			m_MoveNormalized /= m_Remain;
			m_GoRunFlag = true;
		}
	}

	/// <summary>
	/// Ends the outbound run and enters the working state.
	/// </summary>
	public void StopRunAnimation()
	{
		m_GoRunFlag = false;
		StartWorking();
	}

	/// <summary>
	/// Leaves the working state, clears m_CookingStartTime and starts the return from finish to
	/// start with the same direction rules as PlayWalkAnimation; ids 11, 15 and 19 jump back
	/// instead of walking.
	/// </summary>
	public void FinishWorkingCat()
	{
		StopWorking();
		StopWorkingAnimation();
		if (m_BaseAnimation != null)
		{
			m_BaseAnimation.Stop();
			m_BaseAnimation.SetDefaultSprite();
		}
		if (m_BaseAnimation2 != null)
		{
			m_BaseAnimation2.Stop();
			m_BaseAnimation2.SetDefaultSprite();
		}
		m_CookingStartTime = 0L;
		m_MoveNormalized = m_RunStartPoint.transform.localPosition - m_RunFinishPoint.transform.localPosition;
		if (m_MoveNormalized.x >= 0f)
		{
			RFlip();
		}
		else
		{
			LFlip();
		}
		if (m_MoveNormalized.y >= 0f)
		{
			m_FrontFlag = false;
			if (m_ProcessingFacilityId == 11 || m_ProcessingFacilityId == 15 || m_ProcessingFacilityId == 19)
			{
				StartCoroutine(JumpFrontStandUpToBackJumpAnimation());
			}
		}
		else
		{
			m_FrontFlag = true;
			if (m_ProcessingFacilityId == 11 || m_ProcessingFacilityId == 15 || m_ProcessingFacilityId == 19)
			{
				StartCoroutine(JumpFrontStandUpToBackJumpAnimation());
			}
		}
		if (m_ProcessingFacilityId != 11 && m_ProcessingFacilityId != 15 && m_ProcessingFacilityId != 19)
		{
			m_Remain = m_MoveNormalized.magnitude;
			m_MoveNormalized /= m_Remain;
			m_BackRunFlag = true;
		}
	}

	/// <summary>
	/// Ends the return trip and tells the worker its facility work is over.
	/// </summary>
	private void FinishGoBack()
	{
		m_BackRunFlag = false;
		StopWorkingCat();
		if (GetWaitingChara() != null)
		{
			GetWaitingChara().EndFacilityWorking();
		}
	}

	private void LoopRunBackAnimation()
	{
	}

	private void LoopRunFrontAnimation()
	{
	}

	/// <summary>
	/// Yields one frame, then enters the working state, so work begins the frame after the jump
	/// starts.
	/// </summary>
	private IEnumerator JumpFrontAnimation()
	{
		Bezier2 bezier = new Bezier2(m_RunStartPoint.transform.localPosition, (m_RunStartPoint.transform.localPosition + m_RunFinishPoint.transform.localPosition) * 0.5f + Character.JumpVector * m_JumpVecter, m_RunFinishPoint.transform.localPosition);
		string animName = (m_RunStartPoint.transform.localPosition.y - m_RunFinishPoint.transform.localPosition.y >= 0f) ? "jumpfront" : "jumpback";
		switch (m_ProcessingFacilityId)
		{
		case 11:
		case 15:
			animName = "jumpfront";
			break;
		}
		yield return null;
		StartWorking();
	}

	/// <summary>
	/// Yields one frame, then ends the return trip through FinishGoBack.
	/// </summary>
	private IEnumerator JumpFrontStandUpToBackJumpAnimation()
	{
		Vector3 newWorkPoint = m_WorkPoint.transform.localPosition + m_NewWorkPoint;
		Bezier2 bezier = new Bezier2(newWorkPoint, (newWorkPoint + m_RunFinishPoint.transform.localPosition) * 0.5f + Character.JumpVector * m_JumpVecter, m_RunStartPoint.transform.localPosition);
		string animName = (m_RunStartPoint.transform.localPosition.y - m_RunFinishPoint.transform.localPosition.y >= 0f) ? "jumpback" : "jumpfront";
		switch (m_ProcessingFacilityId)
		{
		case 11:
		case 15:
			animName = "jumpback";
			break;
		}
		yield return null;
		FinishGoBack();
	}

	private void LoopWalkAnimation()
	{
	}

	private void LoopBackWalkAnimation()
	{
	}

	private void RFlip()
	{
		_SetFlip(1f);
	}

	private void LFlip()
	{
		_SetFlip(-1f);
	}

	private void _SetFlip(float xScale)
	{
	}

	private void StopAnimation()
	{
	}

	/// <summary>
	/// -1 when ObjectManager marks the object turned, else 1; SetBuildingCover multiplies the
	/// sprite's x scale by it to keep the mirror.
	/// </summary>
	private float _GetXScale()
	{
		ObjectManager objManager = GetComponent<ObjectManager>();
		return (!objManager.TurnFlag) ? 1f : (-1f);
	}

	/// <summary>
	/// Shows or hides the cover and its icon renderer; isPresent picks between the "isPresent" and
	/// "isBuilding" children. While covered, the facility sprite becomes the cover collider sprite
	/// at scale 0.18; uncovered, it goes back to m_SpriteName at a scale chosen by facility id.
	/// </summary>
	public void SetBuildingCover(bool visibility, bool isPresent = false)
	{
		if (m_BuildingCover != null)
		{
			m_BuildingCover.SetActive(visibility);
			Renderer buildingIcon = m_BuildingCover.transform.FindChild("CoverLeft/Panel/BuildingIcon").GetComponent<Renderer>();
			buildingIcon.enabled = visibility;
			m_BuildingCover.transform.FindChild("isPresent").gameObject.SetActive(isPresent);
			m_BuildingCover.transform.FindChild("isBuilding").gameObject.SetActive(!isPresent);
		}
		float xScale = _GetXScale();
		if (visibility)
		{
			m_ThisSprite.scale = new Vector2(0.18f * xScale, 0.18f);
			SpriteUtility.SetSpriteFromName(m_ThisSprite, "BuildingCoverCollider", ItemMaterialType.Default);
			return;
		}
		// Ids 16 and 24 have their own uncovered scale; every other id uses 0.0315.
		if (m_ProcessingFacilityId == 16)
		{
			m_ThisSprite.scale = new Vector2(0.025f * xScale, 0.025f);
		}
		else if (m_ProcessingFacilityId == 24)
		{
			m_ThisSprite.scale = new Vector2(0.026f * xScale, 0.026f);
		}
		else
		{
			m_ThisSprite.scale = new Vector2(0.0315f * xScale, 0.0315f);
		}
		SpriteUtility.SetSpriteFromName(m_ThisSprite, m_SpriteName, ItemMaterialType.Default);
	}

	/// <summary>
	/// Finds the "SpriteChara" child once and keeps it inactive. Update calls this every frame, so
	/// activating it elsewhere lasts only until the next Update.
	/// </summary>
	private void DisableWorkSpriteChara()
	{
		if (m_WorkSpriteChara == null)
		{
			Transform transform = base.transform.FindChild("SpriteChara");
			if (transform != null)
			{
				m_WorkSpriteChara = transform.gameObject;
			}
		}
		if (m_WorkSpriteChara != null && m_WorkSpriteChara.activeSelf)
		{
			m_WorkSpriteChara.SetActive(false);
		}
	}
}
