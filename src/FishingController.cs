using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishing: the fishing level and experience, the rods the player owns, the baits, the fish records
/// and the fishing event; and fishing with a rod at the fishing point (cast, fight, catch).
/// The save keeps the level, rods, records and event; the experience, the equipped rod and the
/// repaired fishing point are kept in PlayerPrefs.
/// </summary>
public class FishingController : MonoBehaviour
{
	/// <summary>
	/// Settings of the fishing tutorial.
	/// </summary>
	[System.Serializable]
	public class TutorialParam
	{
		/// <summary>
		/// Player level from which the broken fishing point may be repaired.
		/// </summary>
		public int UnlockLevel = 8;
	}

	public enum FishingState
	{
		NONE,
		FIGHT,
	}

	public const int MAX_FISHING_LEVEL = 20;
	const string PREFS_EXP = "FishingExp";
	const string PREFS_EQUIP = "FishingEquipRod";
	const string PREFS_EXTENDED = "FishingExtended";
	const string PREFS_EVENT = "FishingEventVersion";
	const string PREFS_REPAIR = "FishingRepairRod";
	const string PREFS_REPAIR_TIME = "FishingRepairRodTime";

	public static FishingController sInstance;

	public TutorialParam m_TutorialParam = new TutorialParam();
	public FishingRodParam fishRodParam;
	public FishBaitParam fishBaitParam;
	public FishingLevelParam fishLevelParam;
	public FishingPoint m_FishingPoint;
	/// <summary>
	/// The broken fishing point (shown until it is repaired) and the fishing place (shown after).
	/// </summary>
	public GameObject m_BrokenFishingPoint;
	public GameObject m_FishingLocater;
	public int m_FishingLevel = 1;
	/// <summary>
	/// Rods by item name.
	/// </summary>
	public Dictionary<string, FishingModel.RodInfo> m_RodList = new Dictionary<string, FishingModel.RodInfo>();
	/// <summary>
	/// Fish caught, by item name.
	/// </summary>
	public Dictionary<string, FishingModel.FishRecord> m_FishRecordList = new Dictionary<string, FishingModel.FishRecord>();

	public FishingState m_State = FishingState.NONE;
	public ItemList m_Bait = ItemList.NONE;

	private static bool s_LvUpFlag;
	private static FishingModel.Event s_EventModel = new FishingModel.Event();

	void Awake()
	{
		sInstance = this;
		// a new scene starts with no level-up pending and no event until the save or server gives one
		s_LvUpFlag = false;
		s_EventModel = new FishingModel.Event();
		if (fishLevelParam == null) fishLevelParam = Resources.Load<FishingLevelParam>("MasterData/FishingLevelParam");
		if (fishRodParam == null) fishRodParam = Resources.Load<FishingRodParam>("MasterData/FishingRodParam");
		if (fishBaitParam == null) fishBaitParam = Resources.Load<FishBaitParam>("MasterData/FishBaitParam");
	}

	#region level and experience
	public static int GetLevel()
	{
		return sInstance != null ? Mathf.Max(1, sInstance.m_FishingLevel) : 1;
	}

	public static int GetExp()
	{
		return PlayerPrefs.GetInt(PREFS_EXP, 0);
	}

	/// <summary>
	/// True once after the fishing level went up.
	/// </summary>
	public static bool GetLvUpFlag()
	{
		bool flag = s_LvUpFlag;
		s_LvUpFlag = false;
		return flag;
	}

	public static FishingLevelParam.Param GetFishingLevelParam(int level)
	{
		List<FishingLevelParam.Param> list = sInstance.fishLevelParam.Params;
		return (1 <= level && level <= list.Count) ? list[level - 1] : null;
	}

	/// <summary>
	/// Fishing orders the shop line may hold at once: one from level 4, one more every 4 levels.
	/// </summary>
	public static int GetFishingOrderLimit()
	{
		int level = GetLevel();
		return level < 4 ? 1 : Mathf.Min(3, 1 + (level - 4) / 4);
	}

	/// <summary>
	/// Adds experience; each level's Exp reached moves to the next level (the rest carries over).
	/// </summary>
	public void AddExpWithUpdateUI(int exp)
	{
		int now = GetExp() + exp;
		FishingLevelParam.Param param = GetFishingLevelParam(m_FishingLevel);
		while (param != null && m_FishingLevel < MAX_FISHING_LEVEL && param.Exp <= now)
		{
			now -= param.Exp;
			m_FishingLevel++;
			s_LvUpFlag = true;
			param = GetFishingLevelParam(m_FishingLevel);
		}
		if (param != null && m_FishingLevel >= MAX_FISHING_LEVEL) now = Mathf.Min(now, param.Exp);
		PlayerPrefs.SetInt(PREFS_EXP, Mathf.Max(0, now));
		UpdateFishingUI();
	}

	public void UpdateFishingUI()
	{
		if (FishingFightUI.sInstance != null)
		{
			FishingLevelParam.Param param = GetFishingLevelParam(GetLevel());
			FishingFightUI.sInstance.SetLevel(GetLevel(), GetExp(), param != null ? param.Exp : 0);
		}
	}
	#endregion

	#region tables
	public static FishListParam.InnerClass GetFishParam(ItemList fish)
	{
		foreach (FishListParam.InnerClass p in GameController.sInstance.m_FishList.Param)
		{
			if (p.Name == fish) return p;
		}
		return null;
	}

	public static FishingRodParam.Param GetRodParam(ItemList rod)
	{
		return sInstance.fishRodParam.GetParamByName(rod);
	}

	public static FishBaitParam.Param GetBaitParam(string baitName)
	{
		return sInstance.fishBaitParam.Params.Find(p => p.Name.ToString() == baitName);
	}

	/// <summary>
	/// True when the bait may be made at the fishing level; items that are no bait have no such
	/// lock (the facilities ask it of every item of their menu).
	/// </summary>
	public static bool IsUnlockBait(ItemList bait)
	{
		FishBaitParam.Param param = GetBaitParam(bait.ToString());
		return param == null || param.UnlockLevel <= GetLevel();
	}
	#endregion

	#region rods
	/// <summary>
	/// True when the player owns the rod.
	/// </summary>
	public static bool GetRodBuyStatus(string rodName)
	{
		return sInstance.m_RodList.ContainsKey(rodName);
	}

	/// <summary>
	/// Buys (or repairs) the rod: its uses are full again, and a first rod is equipped.
	/// </summary>
	public static void BuyRod(string rodName)
	{
		ItemList rod = (ItemList)System.Enum.Parse(typeof(ItemList), rodName);
		FishingRodParam.Param param = GetRodParam(rod);
		sInstance.m_RodList[rodName] = new FishingModel.RodInfo { count = param != null ? param.MaxCount : 1 };
		if (GetEquipRod() == ItemList.NONE) EquipRod(rod);
	}

	/// <summary>
	/// Equips an owned rod; one above the fishing level shows the hint instead.
	/// </summary>
	public static void EquipRod(ItemList rod)
	{
		FishingRodParam.Param param = GetRodParam(rod);
		if (param != null && GetLevel() < param.UnlockFishingLevel)
		{
			UIController.OpenDialogRodHint(RodHintType.ROD_LEVEL);
			return;
		}
		PlayerPrefs.SetString(PREFS_EQUIP, rod.ToString());
	}

	public static ItemList GetEquipRod()
	{
		string name = PlayerPrefs.GetString(PREFS_EQUIP, "");
		return (name != "" && GetRodBuyStatus(name)) ? (ItemList)System.Enum.Parse(typeof(ItemList), name) : ItemList.NONE;
	}

	/// <summary>
	/// Uses the rod once (it breaks when its count runs out).
	/// </summary>
	public static void UseFishingRod(string rodName)
	{
		FishingModel.RodInfo info;
		if (sInstance.m_RodList.TryGetValue(rodName, out info) && info.count > 0) info.count--;
	}

	public static bool IsBrokenRod(string rodName)
	{
		FishingModel.RodInfo info;
		return !sInstance.m_RodList.TryGetValue(rodName, out info) || info.count <= 0;
	}

	/// <summary>
	/// Sends a broken rod to repair (one rod at a time); its uses are full again when the rod's
	/// repair time (hours of its WaitTime) has passed or rubies skip it.
	/// </summary>
	public static bool StartRepairRod(ItemList rod)
	{
		ItemList repairing = GetRepairingRod();
		if (repairing != ItemList.NONE)
		{
			UIController.OpenCautionDialogOfExistRepair(rod, repairing);
			return false;
		}
		if (!GetRodBuyStatus(rod.ToString()) || !IsBrokenRod(rod.ToString())) return false;
		PlayerPrefs.SetString(PREFS_REPAIR, rod.ToString());
		PlayerPrefs.SetString(PREFS_REPAIR_TIME, GameController.GetNowTime().ToString());
		return true;
	}

	public static ItemList GetRepairingRod()
	{
		string name = PlayerPrefs.GetString(PREFS_REPAIR, "");
		return name == "" ? ItemList.NONE : (ItemList)System.Enum.Parse(typeof(ItemList), name);
	}

	public static long GetRepairStartTime()
	{
		long time;
		return long.TryParse(PlayerPrefs.GetString(PREFS_REPAIR_TIME, "0"), out time) ? time : 0;
	}

	public static float GetRepairFullTime(ItemList rod)
	{
		ItemListParam.InnerClass param = GameController.GetItemParam(rod);
		return param != null ? param.WaitTime * 3600f : 0f;
	}

	public static void FinishRepairRod(ItemList rod)
	{
		if (GetRepairingRod() != rod) return;
		PlayerPrefs.DeleteKey(PREFS_REPAIR);
		PlayerPrefs.DeleteKey(PREFS_REPAIR_TIME);
		BuyRod(rod.ToString());
	}

	void Update()
	{
		ItemList rod = GetRepairingRod();
		if (rod != ItemList.NONE && GetRepairFullTime(rod) <= GameController.GetDiffTime(GetRepairStartTime())) FinishRepairRod(rod);
	}
	#endregion

	#region fishing with a rod
	/// <summary>
	/// Casts at the fishing point with the equipped rod and the bait. The checks: the fishing point
	/// repaired, a rod that is not broken, the bait in stock and unlocked at the fishing level.
	/// </summary>
	public bool Cast(ItemList bait)
	{
		if (m_State != FishingState.NONE || !HasExtended()) return false;
		ItemList rod = GetEquipRod();
		if (rod == ItemList.NONE || IsBrokenRod(rod.ToString()))
		{
			UIController.OpenCautionDialogOfEmptyRod(rod);
			return false;
		}
		if (!IsUnlockBait(bait))
		{
			UIController.OpenDialogRodHint(RodHintType.BAIT_LEVEL);
			return false;
		}
		if (PlayerController.GetItemCount(bait) <= 0)
		{
			UIController.OpenCautionDialogOfEmptyBait(bait);
			return false;
		}
		PlayerController.AddItemCount(bait, -1);
		m_Bait = bait;
		m_State = FishingState.FIGHT;
		FishingPoint.IsActive = true;
		UIController.SetFishingUI(true);
		UIController.OpenFishingFightGauge();
		return true;
	}

	/// <summary>
	/// Ends the fight: a fish (the better the bait, the bigger the fish it may take) goes into
	/// stock with its record and experience; the rod wears once.
	/// </summary>
	public ItemList Catch()
	{
		if (m_State != FishingState.FIGHT) return ItemList.NONE;
		FishListParam.InnerClass[] fishes = GameController.sInstance.m_FishList.Param;
		int baitRank = Mathf.Max(0, sInstance.fishBaitParam.Params.FindIndex(p => p.Name == m_Bait));
		int range = Mathf.Min(fishes.Length, 3 * (baitRank + 1) + GetLevel() / 2);
		FishListParam.InnerClass fish = fishes[Random.Range(0, Mathf.Max(1, range))];
		float size = Random.Range((float)fish.MinSize, (float)fish.MaxSize);

		PlayerController.AddItemCount(fish.Name, 1);
		SetFisheryFishRecord(fish, size);
		ItemList rod = GetEquipRod();
		UseFishingRod(rod.ToString());
		CloseFight();
		if (FishingResultUI.sInstance != null) FishingResultUI.sInstance.Show(fish.Name);
		AddExpWithUpdateUI(Mathf.Max(1, GameController.GetItemParam(fish.Name).ExperiencePoint));
		if (IsBrokenRod(rod.ToString())) UIController.OpenFishingBrokenDialog(rod, null);
		else if (GetLvUpFlag()) UIController.OpenFishingLevelUpDialog(null);
		return fish.Name;
	}

	void CloseFight()
	{
		m_State = FishingState.NONE;
		m_Bait = ItemList.NONE;
		FishingPoint.IsActive = false;
		UIController.CloseFishingFightGauge();
		UIController.SetFishingUI(false);
	}

	/// <summary>
	/// Stops a fishing under way (the bait is lost).
	/// </summary>
	public static void AbortFishing()
	{
		if (sInstance != null && sInstance.m_State != FishingState.NONE) sInstance.CloseFight();
	}

	/// <summary>
	/// Shows or hides the default UI around the fishing UI.
	/// </summary>
	public void SetDefaultUIView(bool visible, bool ignoreShutter)
	{
		if (UIController.sInstance == null) return;
		UIController.sInstance.m_OrderLineButton.SetActive(visible);
		if (!ignoreShutter && UIController.sInstance.m_ShutterParent != null)
			UIController.sInstance.m_ShutterParent.SetActive(visible);
	}

	/// <summary>
	/// Records a fish of size caught (by the rod or the fishery): count, biggest size, new mark.
	/// </summary>
	public void SetFisheryFishRecord(FishListParam.InnerClass fish, float size)
	{
		string key = fish.Name.ToString();
		FishingModel.FishRecord record;
		if (!m_FishRecordList.TryGetValue(key, out record))
		{
			record = new FishingModel.FishRecord { isNew = true };
			m_FishRecordList[key] = record;
		}
		record.count++;
		if (record.size < size) record.size = size;
	}
	#endregion

	#region fishing point and event
	public static Transform GetBaitFactory()
	{
		GameObject game = GameObject.Find("Game");
		return game != null ? game.transform.FindChild("FishingPointLocater/FISHBAITFACTORY") : null;
	}

	/// <summary>
	/// The fishing event signboard (null when there is none).
	/// </summary>
	public static Transform GetSignBoard()
	{
		GameObject game = GameObject.Find("Game");
		return game != null ? game.transform.FindChild("FishingPointLocater/SignBoard") : null;
	}

	/// <summary>
	/// Moves the camera to the fishing event.
	/// </summary>
	public static void EventMoveCamera()
	{
		Transform sign = GetSignBoard();
		if (sign != null) GameCamera.StartTrackingToDefaultSize(sign, Vector2.zero);
	}

	/// <summary>
	/// Resets the fishing event data when its version changed.
	/// </summary>
	public static void CheckFishingEventNumber(int version)
	{
		if (PlayerPrefs.GetInt(PREFS_EVENT, 0) == version) return;
		PlayerPrefs.SetInt(PREFS_EVENT, version);
		s_EventModel = new FishingModel.Event();
	}

	public static FishingModel.Event GetFishingEventModel()
	{
		return s_EventModel;
	}

	public static void SetFishingEventModel(FishingModel.Event model)
	{
		s_EventModel = model ?? new FishingModel.Event();
	}

	/// <summary>
	/// True when the fishing point has been repaired.
	/// </summary>
	public bool HasExtended()
	{
		return PlayerPrefs.GetInt(PREFS_EXTENDED, 0) == 1;
	}

	/// <summary>
	/// Repairs the fishing point and opens fishing (the first rod comes with it); the harbour behind it shows.
	/// </summary>
	public void UnlockFishing()
	{
		PlayerPrefs.SetInt(PREFS_EXTENDED, 1);
		if (m_RodList.Count == 0 && fishRodParam.Params.Count > 0) BuyRod(fishRodParam.Params[0].Name.ToString());
		if (m_FishingPoint != null) m_FishingPoint.Initialize();
		if (FisheryController.sInstance != null) FisheryController.sInstance.ShowHarborOrFishingPointBack();
	}
	#endregion
}
