using System;
using System.Collections.Generic;
using UnityEngine;
using Nyanko;
using FlowerBedModel;

/// <summary>
/// Writes and reads the player's save data: a SaveDataModel as JSON in PlayerPrefs "savedata",
/// a copy in "savedata_backup", and the backup on the server.
/// The data path (model, JSON, PlayerPrefs) is kept apart from taking the values from the game
/// and putting them back: each part of the game is read and restored only when it is in the scene.
/// </summary>
public class SaveDataManager
{
	const string KEY_SAVE = "savedata";
	const string KEY_BACKUP = "savedata_backup";
	// Set when a load failed: the next load takes the backup copy.
	const string KEY_BROKEN = "savedata_broken";
	const string BACKUP_API = "/save/backup";

	const int DEFAULT_MONEY = 1000;
	// The cats of a first run: the shop's buyable count (ShopDialog.GetBuyableNyankoCount) and the cat
	// price table (GameController.NyankoPrice) both begin at the third cat.
	const int DEFAULT_CAT_COUNT = 3;

	/// <summary>
	/// False until a load of the own island has finished; while false nothing is saved over the data.
	/// </summary>
	public static bool LoadFinishFlag;

	/// <summary>
	/// The save data of the friend's island to show (null: the own island). The visit sets it
	/// before the island scene loads and clears it on the way home.
	/// </summary>
	public static string FriendSaveData;

	// The data last loaded or saved.
	static SaveDataModel m_Data = new SaveDataModel();

	public static bool GetLoadFinishFlag()
	{
		return LoadFinishFlag;
	}

	/// <summary>
	/// Writes the starting island, for a first start: level 1, the starting money and cats, the
	/// shop not open and the starting map (the start then places the first objects).
	/// </summary>
	public static void Default()
	{
		SaveDataModel data = new SaveDataModel();
		data.level = 1;
		data.money = DEFAULT_MONEY;
		data.items[ItemList.NYANKO.ToString()] = DEFAULT_CAT_COUNT;
		_Write(data);
	}

	/// <summary>
	/// Reads the save and puts it back into the game. Throws when there is no save or it does not
	/// read as one (the start then reports it and ends the app); LoadFinishFlag stays false then.
	/// </summary>
	public static void Load()
	{
		LoadFinishFlag = false;

		bool isFriend = FriendSaveData != null;
		bool fromBackup = !isFriend && PlayerPrefs.GetInt(KEY_BROKEN, 0) == 1 && PlayerPrefs.HasKey(KEY_BACKUP);
		string json = isFriend ? FriendSaveData : PlayerPrefs.GetString(fromBackup ? KEY_BACKUP : KEY_SAVE, string.Empty);

		SaveDataModel data = _Parse(json);
		m_Data = data;
		_Apply(data, isFriend);

		if (!isFriend)
		{
			if (fromBackup)
			{
				_Write(data);
				PlayerPrefs.Save();
			}
			LoadFinishFlag = true;
		}
	}

	/// <summary>
	/// Takes the values from the game and writes them (after a load of the own island only).
	/// </summary>
	public static SaveDataModel Save()
	{
		if (!LoadFinishFlag)
		{
			return m_Data;
		}
		_Collect(m_Data);
		_Write(m_Data);
		return m_Data;
	}

	/// <summary>
	/// The save data as JSON, as stored.
	/// </summary>
	public static string GetSaveData()
	{
		return PlayerPrefs.GetString(KEY_SAVE, string.Empty);
	}

	/// <summary>
	/// Marks the stored save as broken (its load failed): the next load takes the backup copy.
	/// </summary>
	public static void SetDirty()
	{
		PlayerPrefs.SetInt(KEY_BROKEN, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps jsonData as the backup copy and sends it to the server; onFinished gets whether the
	/// server stored it. isBackground: sent as the app leaves the foreground.
	/// </summary>
	public static void Backup(string jsonData, Action<bool> onFinished = null, bool isBackground = false)
	{
		Action<bool> finish = stored =>
		{
			if (onFinished != null)
			{
				onFinished(stored);
			}
		};

		if (string.IsNullOrEmpty(jsonData))
		{
			finish(false);
			return;
		}

		PlayerPrefs.SetString(KEY_BACKUP, jsonData);
		PlayerPrefs.Save();

		Singleton<HTTPRequest2>.I.RequestAPI<EmptyModel>(
			BACKUP_API,
			HTTP.MakePostParams2("data", jsonData, "background", isBackground ? "1" : "0"),
			_ => finish(true),
			() => finish(false),
			_ => finish(false),
			suppressNetworkErrorDialog: true);
	}

	/// <summary>
	/// The save data in json; throws when there is none or it is not a save.
	/// </summary>
	static SaveDataModel _Parse(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			throw new InvalidOperationException("No save data.");
		}
		SaveDataModel data = JSONSerializer.Deserialize<SaveDataModel>(json);
		if (data == null || data.level < 1)
		{
			throw new FormatException("The save data has no player level.");
		}
		return data;
	}

	static void _Write(SaveDataModel data)
	{
		PlayerPrefs.SetString(KEY_SAVE, JSONSerializer.Serialize(data));
		PlayerPrefs.DeleteKey(KEY_BROKEN);
	}

	static long _Now()
	{
		return GameController.sInstance != null ? GameController.GetNowTime() : DateTime.Now.Ticks;
	}

	#region putting the data back
	static void _Apply(SaveDataModel data, bool isFriend)
	{
		if (PlayerController.sInstance != null)
		{
			PlayerController.sInstance.ReadSaveData(data);
		}
		ShopLevelController.ReadSaveData(data);
		// the shop's building of the saved level
		if (OrderShopPositionManager.sInstance != null)
		{
			OrderShopPositionManager.sInstance.SetShop(false);
		}
		ExtendFieldManager.m_ExtendedFieldIds = new List<int>(data.extendedFieldIds ?? new List<int>());
		CatController.SetSavedCats(data.cats);

		if (!isFriend)
		{
			_ApplyRecords(data);
		}
		if (GameController.sInstance != null && MapController.sInstance != null)
		{
			_ApplyIsland(data);
		}
		_ApplyExplorerAndFishery(data);
		if (ShopLineManager.sInstance != null)
		{
			_ApplyVisitors(data);
		}
	}

	static void _ApplyRecords(SaveDataModel data)
	{
		QuizController.LoadSaveData(data.quiz);

		AchievementSaveData achievements = data.achievements ?? new AchievementSaveData();
		if (achievements.records == null)
		{
			achievements.records = new Dictionary<string, AchievementSaveData.AchievementRecord>();
		}
		AchievementController.SetSaveData(achievements);

		FlowerBedController.I.NEW_Recoard = data.flowerRecords ?? new Dictionary<string, FlowerRecord>();
		FlowerPointEventController.I.m_SaveData = data.flowerPointEvent ?? new FlowerPointEventModel();
		ExplorerPointEventController.I.m_SaveData = data.explorerPointEvent ?? new ExplorerPointEventModel();
		if (EventController.sInstance != null)
		{
			EventController.SetNewEventCurrencyModel(new NewEventCurrencyModel() { data = data.eventCurrencies ?? new Dictionary<string, int>() });
		}
	}

	/// <summary>
	/// The map (markers and the opened areas first, then the saved cells), the objects on it and
	/// their state, the extensions under way and the star rocks.
	/// </summary>
	static void _ApplyIsland(SaveDataModel data)
	{
		GameController game = GameController.sInstance;
		MapController.SetUpDefaultMap();

		if (data.mapObjectTypes != null && data.mapTileTypes != null)
		{
			MapGridController[] grid = MapController.m_MapGrid;
			for (int i = 0; i < grid.Length && i < data.mapObjectTypes.Count && i < data.mapTileTypes.Count; i++)
			{
				grid[i].m_ObjectType = data.mapObjectTypes[i];
				grid[i].m_TileType = data.mapTileTypes[i];
				// Free land (FIELD on an unlocked tile) is no crop field for MapSet to build.
				if (grid[i].m_ObjectType == (int)ItemList.FIELD && grid[i].m_TileType != (int)ItemList.TILENONE)
				{
					grid[i].m_ObjectType = (int)ItemList.NONE;
				}
			}
			// A local save has no shed layout from the server.
			game.MapSet(null);
			SetFreeGround();
			_ApplyObjects(data);
		}

		List<ExtendFieldManager> signboards = _GetSignboards();
		List<long> startTimes = data.extendStartTimes ?? new List<long>();
		for (int i = 0; i < signboards.Count && i < startTimes.Count; i++)
		{
			signboards[i].SetExtendStartTime(startTimes[i]);
		}

		GameController.SetStarRockTime(data.starRockTime);
		game.m_RockStarUniqueId = data.rockStarUniqueId;
	}

	/// <summary>
	/// The open ground that no object holds (-1) is free land (object and tile FIELD), as opening an
	/// area leaves it; the empty cells are counted again.
	/// </summary>
	public static void SetFreeGround()
	{
		foreach (MapGridController cell in MapController.m_MapGrid)
		{
			if (cell.m_ObjectType != (int)ItemList.NONE) continue;
			cell.m_ObjectType = (int)ItemList.FIELD;
			if (cell.m_TileType == (int)ItemList.NONE) cell.m_TileType = (int)ItemList.FIELD;
		}
		MapController.SetEmptyMapId();
	}

	/// <summary>
	/// Puts the saved state on the objects MapSet created, found by their map cell. Growing things
	/// catch up the time since the save.
	/// </summary>
	static void _ApplyObjects(SaveDataModel data)
	{
		float elapsed = Mathf.Max(0f, (_Now() - data.saveTime) / 10000000f);
		if (data.saveTime == 0)
		{
			elapsed = 0f;
		}

		Dictionary<int, SaveDataModel.ObjectRecord> records = new Dictionary<int, SaveDataModel.ObjectRecord>();
		foreach (SaveDataModel.ObjectRecord record in data.objects ?? new List<SaveDataModel.ObjectRecord>())
		{
			records[record.mapId] = record;
		}

		foreach (ObjectManager obj in UnityEngine.Object.FindObjectsOfType<ObjectManager>())
		{
			SaveDataModel.ObjectRecord record;
			if (!records.TryGetValue(obj.m_MapId, out record) || record.item != obj.name)
			{
				continue;
			}

			FieldManager field = obj.GetComponent<FieldManager>();
			if (field != null)
			{
				field.m_State = (FieldManager.FieldState)record.state;
				field.m_GrowItem = _ToItem(record.growItem);
				field.m_GrowTime = record.growTime;
				field.m_FixedTime = record.fixedTime + (field.m_State == FieldManager.FieldState.WithCrops ? elapsed : 0f);
				field.StartSet();
			}

			FlowerBedManager flowerBed = obj.GetComponent<FlowerBedManager>();
			if (flowerBed != null)
			{
				flowerBed.m_GrowState = (FlowerBedManager.GrowState)record.state;
				flowerBed.m_GrowItem = _ToItem(record.growItem);
				flowerBed.m_GrowTime = record.growTime;
				flowerBed.m_ElapsedTime = record.fixedTime + (flowerBed.m_GrowItem != ItemList.NONE ? elapsed : 0f);
			}

			TreeManager tree = obj.GetComponent<TreeManager>();
			if (tree != null)
			{
				tree.m_State = (TreeManager.TreeState)record.state;
				tree.m_GrowItem = (ItemListProperty)_ToItem(record.growItem);
				tree.m_GrowTime = record.growTime;
				tree.m_FixedTime = record.fixedTime + (tree.m_State != TreeManager.TreeState.DIE ? elapsed : 0f);
				tree.m_HarvestCount = record.harvestCount;
				tree.m_EventFruitCount = record.eventFruitCount;
			}

			DomesticAnimalManager pen = obj.GetComponent<DomesticAnimalManager>();
			if (pen != null && record.animals != null)
			{
				pen.FirstStartSet();
				while (pen.GetActiveAnimalCount() < record.animals.Count && !pen.IsActiveAnimalFull())
				{
					pen.ActivateAnimal();
				}
				List<AnimalManager> animals = _GetActiveAnimals(pen);
				for (int i = 0; i < animals.Count && i < record.animals.Count; i++)
				{
					SaveDataModel.ObjectRecord animalRecord = record.animals[i];
					animals[i].m_State = (AnimalManager.AnimalState)animalRecord.state;
					animals[i].m_FixedTime = animalRecord.fixedTime + (animals[i].m_State == AnimalManager.AnimalState.GROWING ? elapsed : 0f);
				}
			}

			ProcessingFacilityManager facility = obj.GetComponent<ProcessingFacilityManager>();
			if (facility != null)
			{
				facility.m_BuildingStartTime = record.buildingStartTime;
				facility.SetBuildingCompletionFlag(record.buildingCompleted);
				facility.m_CookingStartTime = record.cookingStartTime;
				_SetItems(facility.GetWaitItemList(), record.waitItems);
				_SetItems(facility.GetCompletionItemList(), record.completionItems);
				facility.StartSet();
			}

			AmuseBuildingManager amuse = obj.GetComponent<AmuseBuildingManager>();
			if (amuse != null)
			{
				amuse.m_BuildingStartTime = record.buildingStartTime;
				amuse.m_HasBuildingCompletion = record.buildingCompleted;
				amuse.StartSet();
			}
		}
	}

	static void _ApplyExplorerAndFishery(SaveDataModel data)
	{
		ExplorerController explorer = ExplorerController.sInstance;
		if (explorer != null)
		{
			if (data.explorerBroken != null)
			{
				explorer.SetSaveDataToBroken(_ToLong(data.explorerBroken.extendStartTime), data.explorerBroken.hasExtended);
			}
			if (data.explorerExploring != null)
			{
				ExplorerModel.ExploringInfo info = data.explorerExploring;
				explorer.SetSaveDataToExploring(info.item, info.time, info.deliverables ?? new List<string>(), info.isExploring);
			}
		}

		FishingController fishing = FishingController.sInstance;
		if (fishing != null)
		{
			if (0 < data.fishingLevel)
			{
				fishing.m_FishingLevel = data.fishingLevel;
			}
			if (data.fishingRods != null)
			{
				fishing.m_RodList = data.fishingRods;
			}
			if (data.fishRecords != null)
			{
				fishing.m_FishRecordList = data.fishRecords;
			}
			if (data.fishingEvent != null)
			{
				FishingController.SetFishingEventModel(data.fishingEvent);
			}
			ExtendBuildingObject repair = _FishingPointRepair(fishing);
			if (repair != null) repair.SetSaveData(data.fishingExtendStartTime, fishing.HasExtended());
		}

		FisheryController fishery = FisheryController.sInstance;
		if (fishery != null)
		{
			if (data.fisheryBroken != null)
			{
				fishery.SetSaveDataToBrokenInfo(_ToLong(data.fisheryBroken.extendStartTime), data.fisheryBroken.hasExtended);
			}
			string boat = data.fisheryFishing != null ? data.fisheryFishing.boat : ItemList.NONE.ToString();
			if (data.fisheryBoats != null)
			{
				fishery.SetSaveDataToBoatInfo(boat, data.fisheryBoats);
			}
			if (data.fisheryRoutes != null)
			{
				fishery.SetSaveDataToRouteInfo(data.fisheryRoutes);
			}
			if (data.fisheryFishing != null)
			{
				FisheryModel.FishingInfo info = data.fisheryFishing;
				fishery.SetSaveDataToFishing(info.boat, info.route, info.isFishing, info.startTime, info.richLevel);
			}
		}
	}

	/// <summary>
	/// The visitors waiting in the shop come back to their places.
	/// </summary>
	static void _ApplyVisitors(SaveDataModel data)
	{
		ShopLineManager line = ShopLineManager.sInstance;
		foreach (OrderShopModel.VisitorData visitor in data.visitors ?? new List<OrderShopModel.VisitorData>())
		{
			CatLooks looks = new CatLooks(visitor.CatColor, visitor.OptionList ?? new List<string>(), visitor.FlowerColor);
			line.SetVisitor(new Vector3(visitor.x, visitor.y, visitor.z), visitor.OrderId, true, looks, visitor.SpecialItems);
		}
		foreach (OrderShopModel.Funa funa in data.funassyis ?? new List<OrderShopModel.Funa>())
		{
			line.SetFunassy(new Vector3(funa.x, funa.y, funa.z), funa.id, true, funa.specialItems);
		}
		foreach (OrderShopModel.EventVisitor gachapin in data.gachapins ?? new List<OrderShopModel.EventVisitor>())
		{
			line.SetGachapin(new Vector3(gachapin.x, gachapin.y, gachapin.z), gachapin.OrderId, true, gachapin.SpecialItems);
		}
		foreach (OrderShopModel.EventVisitor mukku in data.mukkus ?? new List<OrderShopModel.EventVisitor>())
		{
			line.SetMukku(new Vector3(mukku.x, mukku.y, mukku.z), mukku.OrderId, true, mukku.SpecialItems);
		}
	}
	#endregion

	#region taking the data from the game
	static void _Collect(SaveDataModel data)
	{
		data.saveTime = _Now();
		if (PlayerController.sInstance != null)
		{
			PlayerController.sInstance.WriteSaveData(data);
		}
		ShopLevelController.WriteSaveData(data);
		data.extendedFieldIds = new List<int>(ExtendFieldManager.m_ExtendedFieldIds);
		data.cats = CatController.GetCatRecords();

		data.quiz = QuizController.GetSaveData();
		data.achievements = AchievementController.GetSaveData();
		data.flowerRecords = FlowerBedController.I.NEW_Recoard;
		data.flowerPointEvent = FlowerPointEventController.I.m_SaveData;
		data.explorerPointEvent = ExplorerPointEventController.I.m_SaveData;
		if (EventController.sInstance != null)
		{
			data.eventCurrencies = EventController.GetNewEventCurrencyModel().data;
		}

		if (GameController.sInstance != null && MapController.sInstance != null)
		{
			_CollectIsland(data);
		}
		_CollectExplorerAndFishery(data);
		if (ShopLineManager.sInstance != null)
		{
			_CollectVisitors(data);
		}
	}

	static void _CollectIsland(SaveDataModel data)
	{
		GameController game = GameController.sInstance;
		MapGridController[] grid = MapController.m_MapGrid;
		data.mapObjectTypes = new List<int>(grid.Length);
		data.mapTileTypes = new List<int>(grid.Length);
		foreach (MapGridController cell in grid)
		{
			data.mapObjectTypes.Add(cell.m_ObjectType);
			data.mapTileTypes.Add(cell.m_TileType);
		}

		data.extendStartTimes = new List<long>();
		foreach (ExtendFieldManager signboard in _GetSignboards())
		{
			data.extendStartTimes.Add(signboard.GetExtendStartTime());
		}
		data.starRockTime = GameController.GetStarRockTime();
		data.rockStarUniqueId = game.m_RockStarUniqueId;

		// Objects still waiting in the late queue keep their saved turn.
		List<int> lateMapIds = game.GetLateObjectMapIDs();
		List<int> turnObjects = PlayerController.GetTurnObjectMapId().FindAll(lateMapIds.Contains);
		List<int> turnTiles = PlayerController.GetTurnTileMapId().FindAll(lateMapIds.Contains);
		data.objects = new List<SaveDataModel.ObjectRecord>();

		foreach (ObjectManager obj in UnityEngine.Object.FindObjectsOfType<ObjectManager>())
		{
			if (obj.TurnFlag)
			{
				(obj.GetComponent<DecoPartTile>() != null ? turnTiles : turnObjects).Add(obj.m_MapId);
			}
			SaveDataModel.ObjectRecord record = _GetRecord(obj);
			if (record != null)
			{
				data.objects.Add(record);
			}
		}

		PlayerController.GetTurnObjectMapId().Clear();
		PlayerController.GetTurnObjectMapId().AddRange(turnObjects);
		PlayerController.GetTurnTileMapId().Clear();
		PlayerController.GetTurnTileMapId().AddRange(turnTiles);
		data.turnObjectMapIds = new List<int>(turnObjects);
		data.turnTileMapIds = new List<int>(turnTiles);
	}

	/// <summary>
	/// The state of an object that has one; null for the others.
	/// </summary>
	static SaveDataModel.ObjectRecord _GetRecord(ObjectManager obj)
	{
		SaveDataModel.ObjectRecord record = new SaveDataModel.ObjectRecord() { mapId = obj.m_MapId, item = obj.name };

		FieldManager field = obj.GetComponent<FieldManager>();
		FlowerBedManager flowerBed = obj.GetComponent<FlowerBedManager>();
		TreeManager tree = obj.GetComponent<TreeManager>();
		DomesticAnimalManager pen = obj.GetComponent<DomesticAnimalManager>();
		ProcessingFacilityManager facility = obj.GetComponent<ProcessingFacilityManager>();
		AmuseBuildingManager amuse = obj.GetComponent<AmuseBuildingManager>();

		if (field != null)
		{
			record.state = (int)field.m_State;
			record.growItem = field.m_GrowItem.ToString();
			record.growTime = field.m_GrowTime;
			record.fixedTime = field.m_FixedTime;
		}
		else if (flowerBed != null)
		{
			record.state = (int)flowerBed.m_GrowState;
			record.growItem = flowerBed.m_GrowItem.ToString();
			record.growTime = flowerBed.m_GrowTime;
			record.fixedTime = flowerBed.m_ElapsedTime;
		}
		else if (tree != null)
		{
			record.state = (int)tree.m_State;
			record.growItem = ((ItemList)tree.m_GrowItem).ToString();
			record.growTime = tree.m_GrowTime;
			record.fixedTime = tree.m_FixedTime;
			record.harvestCount = tree.m_HarvestCount;
			record.eventFruitCount = tree.m_EventFruitCount;
		}
		else if (pen != null)
		{
			record.animals = new List<SaveDataModel.ObjectRecord>();
			foreach (AnimalManager animal in _GetActiveAnimals(pen))
			{
				record.animals.Add(new SaveDataModel.ObjectRecord()
				{
					mapId = obj.m_MapId,
					item = animal.m_AnimalType.ToString(),
					state = (int)animal.m_State,
					growItem = ((ItemList)animal.m_GrowItem).ToString(),
					growTime = animal.GrowTime,
					fixedTime = animal.m_FixedTime,
				});
			}
		}
		else if (facility != null)
		{
			record.buildingStartTime = facility.m_BuildingStartTime;
			record.buildingCompleted = facility.GetBuildingCompletionFlag();
			record.cookingStartTime = facility.m_CookingStartTime;
			record.waitItems = facility.GetWaitItemList().ConvertAll(i => i.ToString());
			record.completionItems = facility.GetCompletionItemList().ConvertAll(i => i.ToString());
		}
		else if (amuse != null)
		{
			record.buildingStartTime = amuse.m_BuildingStartTime;
			record.buildingCompleted = amuse.m_HasBuildingCompletion;
		}
		else
		{
			return null;
		}
		return record;
	}

	// The repair of the broken fishing point (its ExtendBuildingObject), when the scene has one.
	static ExtendBuildingObject _FishingPointRepair(FishingController fishing)
	{
		return fishing.m_BrokenFishingPoint != null ? fishing.m_BrokenFishingPoint.GetComponent<ExtendBuildingObject>() : null;
	}

	static void _CollectExplorerAndFishery(SaveDataModel data)
	{
		if (ExplorerController.sInstance != null)
		{
			data.explorerBroken = ExplorerController.sInstance.GetBrokenInfo();
			data.explorerExploring = ExplorerController.sInstance.GetExploringInfo();
		}
		if (FishingController.sInstance != null)
		{
			data.fishingLevel = FishingController.sInstance.m_FishingLevel;
			ExtendBuildingObject repair = _FishingPointRepair(FishingController.sInstance);
			if (repair != null) data.fishingExtendStartTime = repair.GetExtendStartTime();
			data.fishingRods = FishingController.sInstance.m_RodList;
			data.fishRecords = FishingController.sInstance.m_FishRecordList;
			data.fishingEvent = FishingController.GetFishingEventModel();
		}
		if (FisheryController.sInstance != null)
		{
			data.fisheryBroken = FisheryController.sInstance.GetBrokenInfo();
			data.fisheryFishing = FisheryController.sInstance.GetFishingInfo();
			data.fisheryBoats = FisheryController.sInstance.GetBoatInfo();
			data.fisheryRoutes = FisheryController.sInstance.GetRouteInfo();
		}
	}

	static void _CollectVisitors(SaveDataModel data)
	{
		ShopLineManager line = ShopLineManager.sInstance;
		data.visitors = new List<OrderShopModel.VisitorData>();
		foreach (GameObject cat in line.m_VisitCats)
		{
			data.visitors.Add(cat.GetComponent<OrderShopCatManager>().GetSaveData());
		}
		data.funassyis = new List<OrderShopModel.Funa>();
		foreach (GameObject funa in line.m_VisitFunas)
		{
			data.funassyis.Add(funa.GetComponent<OrderShopFunassyiManager>().GetSaveData());
		}
		data.gachapins = new List<OrderShopModel.EventVisitor>();
		foreach (GameObject gachapin in line.m_VisitGachapins)
		{
			data.gachapins.Add(gachapin.GetComponent<OrderShopGachapinManager>().GetSaveData());
		}
		data.mukkus = new List<OrderShopModel.EventVisitor>();
		foreach (GameObject mukku in line.m_VisitMukkus)
		{
			data.mukkus.Add(mukku.GetComponent<OrderShopMukkuManager>().GetSaveData());
		}
	}
	#endregion

	#region helpers
	/// <summary>
	/// The signboards in a fixed order: the field signboards, the bridge, the staircase.
	/// </summary>
	static List<ExtendFieldManager> _GetSignboards()
	{
		List<ExtendFieldManager> signboards = new List<ExtendFieldManager>();
		MapController map = MapController.sInstance;
		if (map.m_KanbanList != null)
		{
			signboards.AddRange(map.m_KanbanList);
		}
		signboards.Add(map.m_BrokenBridge);
		signboards.Add(map.m_BrokenStaircase);
		signboards.RemoveAll(s => s == null);
		return signboards;
	}

	static List<AnimalManager> _GetActiveAnimals(DomesticAnimalManager pen)
	{
		List<AnimalManager> animals = new List<AnimalManager>();
		foreach (Transform child in pen.m_AnimalsObject.transform)
		{
			AnimalManager animal = child.GetComponent<AnimalManager>();
			if (animal != null && child.gameObject.activeSelf)
			{
				animals.Add(animal);
			}
		}
		return animals;
	}

	static void _SetItems(List<ItemList> target, List<string> names)
	{
		target.Clear();
		if (names == null)
		{
			return;
		}
		foreach (string name in names)
		{
			target.Add(_ToItem(name));
		}
	}

	static ItemList _ToItem(string name)
	{
		ItemList item;
		return (!string.IsNullOrEmpty(name) && Enum.TryParse(name, out item)) ? item : ItemList.NONE;
	}

	static long _ToLong(string value)
	{
		long result;
		return long.TryParse(value, out result) ? result : 0L;
	}
	#endregion
}
