using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: level, experience, money, rubies, items, the box, cats and the shop line-up.
/// The "dummy" level, experience and money are what the HUD shows; they catch up with the real
/// values as the animations arrive. The cats owned are the count of the item NYANKO.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Reservation slots a facility has before any is bought.
	/// </summary>
	public const int DEFAULT_FACILITY_COUNT = 2;

	public static PlayerController sInstance;

	public int m_Level;

	public int m_DummyLevel;

	/// <summary>
	/// Reservation slots of each facility (by facility id).
	/// </summary>
	public Dictionary<int, int> m_FacilityCount = new Dictionary<int, int>();

	public FriendListInfoModel m_MyIslandInfo = new FriendListInfoModel() { friendDetail = new FriendListDetailModel() };

	private int m_Experience;
	private int m_DummyExperience;
	private int m_Money;
	private int m_DummyMoney;
	// -1 until the server reports the rubies (the HUD shows "---").
	private int m_Ruby = -1;
	private int m_UserId;
	private bool m_LvUpFlag;
	private Dictionary<ItemList, int> m_ItemCount = new Dictionary<ItemList, int>();
	private Dictionary<ItemList, int> m_Box = new Dictionary<ItemList, int>();
	private List<ItemList> m_NewShopItemList = new List<ItemList>();
	private List<ItemList> m_ShopLineItemList = new List<ItemList>();
	private List<int> m_PresentIds = new List<int>();
	private List<int> m_TurnObjectMapId = new List<int>();
	private List<int> m_TurnTileMapId = new List<int>();

	// A decoration and its colour variations, which join the shop line with it.
	private static readonly Dictionary<ItemList, ItemList[]> m_ColorVariations = new Dictionary<ItemList, ItemList[]>()
	{
		{ ItemList.WHITESTOOL, new[] { ItemList.BLACKSTOOL, ItemList.BROWNSTOOL, ItemList.REDSTOOL, ItemList.YELLOWSTOOL, ItemList.BLUESTOOL } },
		{ ItemList.WHITETILE, new[] { ItemList.PINKTILE, ItemList.SAKURATILE, ItemList.REDTILE, ItemList.BROWNTILE, ItemList.YELLOWTILE, ItemList.ORANGETILE, ItemList.BLUETILE, ItemList.PURPLETILE, ItemList.LIGHTBLUETILE, ItemList.MINTTILE, ItemList.WHITETILE2, ItemList.BLACKTILE } },
		{ ItemList.WOODFENCE, new[] { ItemList.BLACKFENCE, ItemList.BROWNFENCE, ItemList.REDFENCE, ItemList.YELLOWFENCE, ItemList.BLUEFENCE, ItemList.PINKFENCE, ItemList.PURPLEFENCE, ItemList.DARKBLUEFENCE, ItemList.GREENFENCE, ItemList.ORANGEFENCE } },
		{ ItemList.WHITEBENCH, new[] { ItemList.BLACKBENCH, ItemList.BROWNBENCH, ItemList.REDBENCH, ItemList.YELLOWBENCH, ItemList.BLUEBENCH } },
		{ ItemList.CHAIRWHITE, new[] { ItemList.CHAIRBLACK, ItemList.CHAIRBROWN, ItemList.CHAIRRED, ItemList.CHAIRYELLOW, ItemList.CHAIRBLUE } },
		{ ItemList.PINWHEELYELLOW, new[] { ItemList.PINWHEELORANGE, ItemList.PINWHEELRED, ItemList.PINWHEELPINK, ItemList.PINWHEELLIGHTPINK, ItemList.PINWHEELPURPLE, ItemList.PINWHEELBLUE, ItemList.PINWHEELLIGHTBLUE, ItemList.PINWHEELGREEN, ItemList.PINWHEELWHITE } },
		{ ItemList.TABLEBROWN, new[] { ItemList.TABLEWHITE, ItemList.TABLEDARKBROWN, ItemList.TABLERED, ItemList.TABLEYELLOW, ItemList.TABLELIGHTBLUE } },
		{ ItemList.PARKFENCEPINK, new[] { ItemList.PARKFENCERED, ItemList.PARKFENCEPURPLE, ItemList.PARKFENCEBLUE, ItemList.PARKFENCEGREEN, ItemList.PARKFENCEWHITE } },
		{ ItemList.HEARTFENCE, new[] { ItemList.HEARTFENCEHOTPINK, ItemList.HEARTFENCEDEEPPINK, ItemList.HEARTFENCEORANGE, ItemList.HEARTFENCEBROWN, ItemList.HEARTFENCEDARKBROWN } },
		{ ItemList.SNOOPYSNOWMANPINK, new[] { ItemList.SNOOPYSNOWMANBLUE, ItemList.SNOOPYSNOWMANPURPLE } },
		{ ItemList.IRONFENCEWHITE, new[] { ItemList.IRONFENCEPINK, ItemList.IRONFENCEBLACK } },
		{ ItemList.GOTHICFENCEWHITE, new[] { ItemList.GOTHICFENCEPINK, ItemList.GOTHICFENCEBROWN, ItemList.GOTHICFENCEDDARKBROWN } },
		{ ItemList.MOSAICTILE1, new[] { ItemList.MOSAICTILE2, ItemList.MOSAICTILE3, ItemList.MOSAICTILE4, ItemList.MOSAICTILE5, ItemList.MOSAICTILE6, ItemList.MOSAICTILE7 } },
		{ ItemList.STUFFEDNYANKORED, new[] { ItemList.STUFFEDNYANKOPINK, ItemList.STUFFEDNYANKOBLUE, ItemList.STUFFEDNYANKOPURPLE } },
		{ ItemList.TIREPINK, new[] { ItemList.TIRERED, ItemList.TIREYELLOW, ItemList.TIREBLUE } },
		{ ItemList.JAPANESETILE, new[] { ItemList.JAPANESETILEGRAY, ItemList.JAPANESETILEBEIGE, ItemList.JAPANESETILEGREEN } },
		{ ItemList.BALLTOSSGAMEWHITE, new[] { ItemList.BALLTOSSGAMEYELLOW, ItemList.BALLTOSSGAMEBLUE, ItemList.BALLTOSSGAMERED } },
	};

	void Awake()
	{
		sInstance = this;
		_FillFacilityCount();
	}

	// Every facility has its slot count, so it can be read by id at once.
	void _FillFacilityCount()
	{
		foreach (FACILITY_ID id in Enum.GetValues(typeof(FACILITY_ID)))
		{
			if (!m_FacilityCount.ContainsKey((int)id))
			{
				m_FacilityCount.Add((int)id, DEFAULT_FACILITY_COUNT);
			}
		}
	}

	#region level and experience
	public static int GetLevel()
	{
		return sInstance.m_Level;
	}

	/// <summary>
	/// Raises the level by one: the new level's row unlocks its items, the level-up flag is set
	/// and the HUD and the quiz hear of it.
	/// </summary>
	public static void AddLevel()
	{
		sInstance.m_Level++;
		_SetUnlockedLevel(sInstance.m_Level);
		_UnlockLevelItems(sInstance.m_Level);
		if (sInstance.m_Level >= 10)
		{
			sInstance.SeasenDecoAdd();
		}
		sInstance.AddRequiredFishingLvAndPlayerLvItems(true);
		sInstance.m_LvUpFlag = true;

		if (UIController.sInstance != null)
		{
			UIController.sInstance.OnLevelUp();
		}
		QuizController.OnLevelUp();
	}

	/// <summary>
	/// Experience gained since the current level was reached.
	/// </summary>
	public static int GetExperience()
	{
		return sInstance.m_Experience;
	}

	/// <summary>
	/// Experience the next level needs.
	/// </summary>
	public static int GetNextLevelExperience()
	{
		return _GetLevelExperience(sInstance.m_Level);
	}

	/// <summary>
	/// Each time the experience reaches what the level needs, that much is used up and the level
	/// rises. The last row of the table (0) ends the levels.
	/// </summary>
	public static void AddExperience(int value)
	{
		sInstance.m_Experience += value;
		int next = GetNextLevelExperience();
		while (0 < next && next <= sInstance.m_Experience)
		{
			sInstance.m_Experience -= next;
			AddLevel();
			next = GetNextLevelExperience();
		}
	}

	/// <summary>
	/// True from a level-up until the level-up dialog is in front.
	/// </summary>
	public static bool GetLvUpFlag()
	{
		if (sInstance.m_LvUpFlag)
		{
			DialogBase front = Singleton<DialogManager>.I.ForefrontPanel;
			if (front != null && front.name == "DialogLevelUp")
			{
				sInstance.m_LvUpFlag = false;
			}
		}
		return sInstance.m_LvUpFlag;
	}

	/// <summary>
	/// The level as the HUD shows it (the "dummy" values run behind the real ones while animations play).
	/// </summary>
	public static int GetDummyLevel()
	{
		return sInstance.m_DummyLevel;
	}

	public static void AddDummyLevel()
	{
		sInstance.m_DummyLevel++;
	}

	public static int GetDummyExperience()
	{
		return sInstance.m_DummyExperience;
	}

	public static int GetDummyNextLevelExperience()
	{
		return _GetLevelExperience(sInstance.m_DummyLevel);
	}

	/// <summary>
	/// Same steps as AddExperience for the values the HUD shows, which it then redraws.
	/// </summary>
	public static void AddDummyExperience(int value)
	{
		sInstance.m_DummyExperience += value;
		int next = GetDummyNextLevelExperience();
		while (0 < next && next <= sInstance.m_DummyExperience)
		{
			sInstance.m_DummyExperience -= next;
			AddDummyLevel();
			next = GetDummyNextLevelExperience();
		}

		if (UIController.sInstance != null)
		{
			UIController.SetLevel();
			UIController.SetExperience();
		}
	}

	static int _GetLevelExperience(int level)
	{
		LevelController.InnerClass[] param = GameController.sInstance.m_LevelController.Param;
		if (level < 0 || param.Length <= level)
		{
			return 0;
		}
		return param[level].Experience;
	}

	/// <summary>
	/// What reaching a level unlocks (the row of that level): item counts, and shop items with
	/// their colour variations, as long as the item's function is unlocked.
	/// </summary>
	// The item rows know whether the player's level has reached them (the facilities' menus read it).
	static void _SetUnlockedLevel(int level)
	{
		if (GameController.sInstance == null) return;
		foreach (ItemListParam.InnerClass row in GameController.sInstance.m_ItemList.Param) row.IsUnlockedLevel = row.UnLockLevel <= level;
	}

	static void _UnlockLevelItems(int level)
	{
		LevelController.InnerClass[] levelParam = GameController.sInstance.m_LevelController.Param;
		if (level < 0 || levelParam.Length <= level)
		{
			return;
		}
		LevelController.InnerClass row = levelParam[level];
		_UnlockLevelItem(row.LevelUnLockItem_0, row.LevelUnLockItemCount_0);
		_UnlockLevelItem(row.LevelUnLockItem_1, row.LevelUnLockItemCount_1);
		_UnlockLevelItem(row.LevelUnLockItem_2, row.LevelUnLockItemCount_2);
		_UnlockLevelItem(row.LevelUnLockItem_3, row.LevelUnLockItemCount_3);
		_UnlockLevelItem(row.LevelUnLockItem_4, row.LevelUnLockItemCount_4);
		_UnlockLevelItem(row.LevelUnLockItem_5, row.LevelUnLockItemCount_5);
	}

	static void _UnlockLevelItem(ItemList item, int count)
	{
		if (item == ItemList.NONE)
		{
			return;
		}
		ItemListParam.InnerClass param = GameController.sInstance.m_ItemList.Param[(int)item];
		if (!FunctionController.I.IsFunctionUnlocked(param.FunctionType))
		{
			return;
		}
		if (0 < count)
		{
			AddItemCount(item, count);
		}
		if (param.ShopType != ShopType.NONE && param.ShopType != ShopType.FIELD)
		{
			AddNewShopItemList(item);
			AddShopLineItemList(item);
			ColorVariationDecoAdd(item);
		}
	}
	#endregion

	#region money and rubies
	public static int GetMoney()
	{
		return sInstance.m_Money;
	}

	/// <summary>
	/// Whether the money can take the change value (a price is passed as a negative number).
	/// </summary>
	public static bool HasMoney(int value)
	{
		return 0 <= sInstance.m_Money + value;
	}

	public static bool AddMoney(int value)
	{
		return AddMoney(value, true);
	}

	/// <summary>
	/// Changes the money by value; a change that would leave it below zero is refused (false)
	/// and nothing changes. isSave: the change is saved on the next frame.
	/// </summary>
	public static bool AddMoney(int value, bool isSave)
	{
		if (!HasMoney(value))
		{
			return false;
		}
		sInstance.m_Money += value;
		if (isSave)
		{
			AutoSave.SaveWhenNextFrame();
		}
		return true;
	}

	public static int GetDummyMoney()
	{
		return sInstance.m_DummyMoney;
	}

	public static void AddDummyMoney(int value)
	{
		AddDummyMoney(value, true);
	}

	/// <summary>
	/// Changes the money the HUD shows, which then counts to it; sound: with the coin sound.
	/// </summary>
	public static void AddDummyMoney(int value, bool sound)
	{
		sInstance.m_DummyMoney += value;
		if (UIController.sInstance != null && MoneyCounterManager.sInstance != null)
		{
			UIController.SetMoney(sound);
		}
	}

	/// <summary>
	/// The rubies the server last reported (-1: not known).
	/// </summary>
	public static int GetRuby()
	{
		return sInstance.m_Ruby;
	}

	/// <summary>
	/// Takes the ruby count the server reports.
	/// </summary>
	public static void UpdateRuby(int ruby)
	{
		sInstance.m_Ruby = ruby;
		if (UIController.sInstance != null)
		{
			UIController.SetRuby(false);
		}
	}

	public static int GetUserId()
	{
		return sInstance.m_UserId;
	}

	public static void SetUserId(int userId)
	{
		sInstance.m_UserId = userId;
	}
	#endregion

	#region items and the box
	public static int GetItemCount(ItemList item)
	{
		int count;
		return sInstance.m_ItemCount.TryGetValue(item, out count) ? count : 0;
	}

	/// <summary>
	/// Changes the count of item; a change that would leave it below zero is refused (false).
	/// </summary>
	public static bool AddItemCount(ItemList item, int count)
	{
		int now = GetItemCount(item) + count;
		if (now < 0)
		{
			return false;
		}
		if (now == 0)
		{
			sInstance.m_ItemCount.Remove(item);
		}
		else
		{
			sInstance.m_ItemCount[item] = now;
		}
		return true;
	}

	/// <summary>
	/// Items kept in the box (not placed), with their counts.
	/// </summary>
	public static Dictionary<ItemList, int> GetBox()
	{
		return sInstance.m_Box;
	}

	public static bool InBox(ItemList item)
	{
		return 0 < GetCountInBox(item);
	}

	public static int GetCountInBox(ItemList item)
	{
		int count;
		return sInstance.m_Box.TryGetValue(item, out count) ? count : 0;
	}

	public static void AddBoxItemList(ItemList item)
	{
		AddBoxItemList(item, 1);
	}

	public static void AddBoxItemList(ItemList item, int count)
	{
		sInstance.m_Box[item] = GetCountInBox(item) + count;
	}

	/// <summary>
	/// Takes one item out of the box (it is placed).
	/// </summary>
	public static void RemoveBoxItemList(ItemList item)
	{
		int count = GetCountInBox(item) - 1;
		if (count <= 0)
		{
			sInstance.m_Box.Remove(item);
		}
		else
		{
			sInstance.m_Box[item] = count;
		}
	}
	#endregion

	#region shop line-up
	/// <summary>
	/// Marks the item as new in the shop; false when it already was.
	/// </summary>
	public static bool AddNewShopItemList(ItemList item)
	{
		if (sInstance.m_NewShopItemList.Contains(item))
		{
			return false;
		}
		sInstance.m_NewShopItemList.Add(item);
		return true;
	}

	public static bool CheckNewShopItemList(ItemList item)
	{
		return sInstance.m_NewShopItemList.Contains(item);
	}

	public static void RemoveNewShopItemList(ItemList item)
	{
		sInstance.m_NewShopItemList.Remove(item);
	}

	/// <summary>
	/// Adds the item to the shop's unlocked line-up; false when it already was there.
	/// </summary>
	public static bool AddShopLineItemList(ItemList item)
	{
		if (sInstance.m_ShopLineItemList.Contains(item))
		{
			return false;
		}
		sInstance.m_ShopLineItemList.Add(item);
		return true;
	}

	public static bool CheckShopLineItem(ItemList item)
	{
		return sInstance.m_ShopLineItemList.Contains(item);
	}

	public static IEnumerable<ItemList> GetUnlockedShopLineItemList()
	{
		return sInstance.m_ShopLineItemList;
	}

	static bool _IsLevelReached(ItemList item)
	{
		return GameController.sInstance.m_ItemList.Param[(int)item].UnLockLevel <= sInstance.m_Level;
	}

	/// <summary>
	/// Unlocks the colour variations of the decoration the level has reached, marked new; true
	/// when one was added.
	/// </summary>
	public static bool ColorVariationDecoAdd(ItemList item)
	{
		ItemList[] variations;
		if (!m_ColorVariations.TryGetValue(item, out variations))
		{
			return false;
		}
		bool added = false;
		foreach (ItemList variation in variations)
		{
			if (_IsLevelReached(variation) && AddShopLineItemList(variation))
			{
				AddNewShopItemList(variation);
				added = true;
			}
		}
		return added;
	}

	/// <summary>
	/// Adds the colour variations the level has reached that are missing for the decorations
	/// already in the line-up.
	/// </summary>
	public static void ColorVariationDecoAddUpDate()
	{
		foreach (KeyValuePair<ItemList, ItemList[]> family in m_ColorVariations)
		{
			if (!CheckShopLineItem(family.Key))
			{
				continue;
			}
			foreach (ItemList variation in family.Value)
			{
				if (_IsLevelReached(variation))
				{
					AddShopLineItemList(variation);
				}
			}
		}
	}

	/// <summary>
	/// Unlocks the season decorations the level has reached, in season or not (the shop shows the
	/// ones out of season only from the box).
	/// </summary>
	public void SeasenDecoAdd()
	{
		foreach (ItemListParam.InnerClass param in GameController.sInstance.m_ItemList.Param)
		{
			if ((param.ShopType == ShopType.SEASON || param.ShopType == ShopType.NONSEASON) &&
				param.UnLockLevel <= m_Level &&
				FunctionController.I.IsFunctionUnlocked(param.FunctionType))
			{
				AddShopLineItemList(param.ObjectName);
			}
		}
	}

	/// <summary>
	/// Unlocks the items whose player and fishing levels are reached; isNew: they are marked new.
	/// </summary>
	public void AddRequiredFishingLvAndPlayerLvItems(bool isNew)
	{
		int fishingLevel = (FishingController.sInstance != null) ? FishingController.sInstance.m_FishingLevel : 0;
		foreach (ItemListParam.InnerClass param in GameController.sInstance.m_ItemList.Param)
		{
			if (param.IsRequiredFishingLevel &&
				param.UnLockFishingLevel <= fishingLevel &&
				param.UnLockLevel <= m_Level &&
				FunctionController.I.IsFunctionUnlocked(param.FunctionType) &&
				AddShopLineItemList(param.ObjectName) &&
				isNew)
			{
				AddNewShopItemList(param.ObjectName);
			}
		}
	}
	#endregion

	#region cats
	public static int GetAllCatCount()
	{
		return GetItemCount(ItemList.NYANKO);
	}

	/// <summary>
	/// Cats not at work.
	/// </summary>
	public static int GetFreeCatCount()
	{
		return Mathf.Max(0, GetAllCatCount() - GetWarkingCatCount());
	}

	/// <summary>
	/// Cats at work or on their way to it.
	/// </summary>
	public static int GetWarkingCatCount()
	{
		int count = 0;
		foreach (Character chara in CatController.GetAllCat())
		{
			if ((CharacterState.Build <= chara.State && chara.State <= CharacterState.GateNyan) || chara.IsNextStateWorking())
			{
				count++;
			}
		}
		return count;
	}
	#endregion

	#region facilities, presents, turned objects
	public static int GetFacilityCount(int facilityId)
	{
		int count;
		if (!sInstance.m_FacilityCount.TryGetValue(facilityId, out count))
		{
			count = DEFAULT_FACILITY_COUNT;
			sInstance.m_FacilityCount.Add(facilityId, count);
		}
		return count;
	}

	/// <summary>
	/// Adds one reservation slot to the facility.
	/// </summary>
	public static void AddFacilityCount(int facilityId)
	{
		sInstance.m_FacilityCount[facilityId] = GetFacilityCount(facilityId) + 1;
	}

	/// <summary>
	/// Items the facility can hold in its queue: its reservation slots.
	/// </summary>
	public static int GetFacilityReservableCount(int facilityId)
	{
		return GetFacilityCount(facilityId);
	}

	/// <summary>
	/// Ids of the presents accepted here, hidden until the server list drops them.
	/// </summary>
	public static List<int> GetPresentIds()
	{
		return sInstance.m_PresentIds;
	}

	public static void AddPresentId(int id)
	{
		if (!sInstance.m_PresentIds.Contains(id))
		{
			sInstance.m_PresentIds.Add(id);
		}
	}

	public static void RemovePresentId(int id)
	{
		sInstance.m_PresentIds.Remove(id);
	}

	/// <summary>
	/// Map ids of the objects placed turned (as saved).
	/// </summary>
	public static List<int> GetTurnObjectMapId()
	{
		return sInstance.m_TurnObjectMapId;
	}

	public static List<int> GetTurnTileMapId()
	{
		return sInstance.m_TurnTileMapId;
	}

	/// <summary>
	/// Whether moving objects is unlocked (a held object lifts, guided placement ends). The first-run
	/// tutorials unlock it; they have no steps in the game's code and count as done, so it always is.
	/// </summary>
	public static bool IsMoveModeActived()
	{
		return true;
	}
	#endregion

	#region save data
	/// <summary>
	/// Takes the player's values from the save data; the HUD values start equal to them.
	/// </summary>
	public void ReadSaveData(SaveDataModel data)
	{
		m_UserId = data.userId;
		m_Level = m_DummyLevel = data.level;
		_SetUnlockedLevel(m_Level);
		m_Experience = m_DummyExperience = data.experience;
		m_Money = m_DummyMoney = data.money;
		m_LvUpFlag = false;
		m_ItemCount = _ToItems(data.items);
		m_Box = _ToItems(data.box);
		m_NewShopItemList = _ToItemList(data.newShopItems);
		m_ShopLineItemList = _ToItemList(data.shopLineItems);
		m_FacilityCount.Clear();
		_FillFacilityCount();
		if (data.facilityCounts != null)
		{
			foreach (KeyValuePair<string, int> pair in data.facilityCounts)
			{
				int id;
				if (int.TryParse(pair.Key, out id))
				{
					m_FacilityCount[id] = pair.Value;
				}
			}
		}
		m_PresentIds = new List<int>(data.presentIds ?? new List<int>());
		m_TurnObjectMapId = new List<int>(data.turnObjectMapIds ?? new List<int>());
		m_TurnTileMapId = new List<int>(data.turnTileMapIds ?? new List<int>());

		// The HUD shows the loaded values at once (the money without counting up to them).
		if (UIController.sInstance != null)
		{
			UIController.SetLevel();
			UIController.SetExperience();
			UIController.SetCatCount();
		}
		if (MoneyCounterManager.sInstance != null && MoneyCounterManager.sInstance.isActiveAndEnabled)
		{
			MoneyCounterManager.sInstance.SetMoney(false);
		}
	}

	/// <summary>
	/// Puts the player's values into the save data (the turned map ids are gathered by the save).
	/// </summary>
	public void WriteSaveData(SaveDataModel data)
	{
		data.userId = m_UserId;
		data.level = m_Level;
		data.experience = m_Experience;
		data.money = m_Money;
		data.items = _ToNames(m_ItemCount);
		data.box = _ToNames(m_Box);
		data.newShopItems = m_NewShopItemList.ConvertAll(i => i.ToString());
		data.shopLineItems = m_ShopLineItemList.ConvertAll(i => i.ToString());
		data.facilityCounts = new Dictionary<string, int>();
		foreach (KeyValuePair<int, int> pair in m_FacilityCount)
		{
			data.facilityCounts.Add(pair.Key.ToString(), pair.Value);
		}
		data.presentIds = new List<int>(m_PresentIds);
		data.turnObjectMapIds = new List<int>(m_TurnObjectMapId);
		data.turnTileMapIds = new List<int>(m_TurnTileMapId);
	}

	static Dictionary<ItemList, int> _ToItems(Dictionary<string, int> names)
	{
		Dictionary<ItemList, int> items = new Dictionary<ItemList, int>();
		if (names != null)
		{
			foreach (KeyValuePair<string, int> pair in names)
			{
				ItemList item;
				if (Enum.TryParse(pair.Key, out item) && pair.Value != 0)
				{
					items[item] = pair.Value;
				}
			}
		}
		return items;
	}

	static Dictionary<string, int> _ToNames(Dictionary<ItemList, int> items)
	{
		Dictionary<string, int> names = new Dictionary<string, int>();
		foreach (KeyValuePair<ItemList, int> pair in items)
		{
			names[pair.Key.ToString()] = pair.Value;
		}
		return names;
	}

	static List<ItemList> _ToItemList(List<string> names)
	{
		List<ItemList> items = new List<ItemList>();
		if (names != null)
		{
			foreach (string name in names)
			{
				ItemList item;
				if (Enum.TryParse(name, out item) && !items.Contains(item))
				{
					items.Add(item);
				}
			}
		}
		return items;
	}
	#endregion
}
