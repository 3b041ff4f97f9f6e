using System.Collections.Generic;
using FlowerBedModel;

/// <summary>
/// The player's save data, as stored and backed up. Items are keyed by their ItemList name.
/// </summary>
[System.Serializable]
public class SaveDataModel
{
	/// <summary>
	/// When the data was written (ticks of GameController.GetNowTime); growing things catch up
	/// the time in between when it is loaded.
	/// </summary>
	public long saveTime;

	#region player
	public int userId;
	public int level;
	public int experience;
	public int money;
	public Dictionary<string, int> items = new Dictionary<string, int>();
	/// <summary>
	/// Items kept in the box (bought or given, not placed).
	/// </summary>
	public Dictionary<string, int> box = new Dictionary<string, int>();
	public List<string> newShopItems = new List<string>();
	public List<string> shopLineItems = new List<string>();
	/// <summary>
	/// Reservation slots per facility id (the id as a decimal string).
	/// </summary>
	public Dictionary<string, int> facilityCounts = new Dictionary<string, int>();
	public List<int> presentIds = new List<int>();
	public List<int> turnObjectMapIds = new List<int>();
	public List<int> turnTileMapIds = new List<int>();
	#endregion

	#region shop
	public int shopLevel = -1;
	public int maxShopLevel = -1;
	/// <summary>
	/// Items that still count toward the shop when they are placed, with how many.
	/// </summary>
	public Dictionary<string, int> yetCountItems = new Dictionary<string, int>();
	#endregion

	#region island
	/// <summary>
	/// Object type of every map cell, by map id; null: the starting map.
	/// </summary>
	public List<int> mapObjectTypes;
	/// <summary>
	/// Tile type of every map cell, by map id.
	/// </summary>
	public List<int> mapTileTypes;
	public List<int> extendedFieldIds = new List<int>();
	/// <summary>
	/// Start of the extension under way at each signboard (0: none): the signboards in order,
	/// then the bridge, then the staircase.
	/// </summary>
	public List<long> extendStartTimes = new List<long>();
	public long starRockTime;
	public int rockStarUniqueId;
	/// <summary>
	/// State of the placed objects that have one (fields, flower beds, fruit trees, pens,
	/// facilities, amusement buildings).
	/// </summary>
	public List<ObjectRecord> objects = new List<ObjectRecord>();
	#endregion

	#region explorer, fishery, fishing
	public ExplorerModel.BrokenInfo explorerBroken;
	public ExplorerModel.ExploringInfo explorerExploring;
	public FisheryModel.BrokenInfo fisheryBroken;
	public FisheryModel.FishingInfo fisheryFishing;
	public Dictionary<string, FisheryModel.BoatInfo> fisheryBoats;
	public Dictionary<string, FisheryModel.RouteInfo> fisheryRoutes;
	public int fishingLevel;
	public long fishingExtendStartTime;	// the repair of the broken fishing point under way (0: none)
	public Dictionary<string, FishingModel.RodInfo> fishingRods;
	public Dictionary<string, FishingModel.FishRecord> fishRecords;
	public FishingModel.Event fishingEvent;
	#endregion

	#region visitors of the shop
	public List<OrderShopModel.VisitorData> visitors = new List<OrderShopModel.VisitorData>();
	public List<OrderShopModel.Funa> funassyis = new List<OrderShopModel.Funa>();
	public List<OrderShopModel.EventVisitor> gachapins = new List<OrderShopModel.EventVisitor>();
	public List<OrderShopModel.EventVisitor> mukkus = new List<OrderShopModel.EventVisitor>();
	#endregion

	#region cats
	/// <summary>
	/// The cats' names and worn accessories, handed to the cats in the order they are made again.
	/// </summary>
	public List<CatRecord> cats = new List<CatRecord>();
	#endregion

	#region records
	public QuizModel quiz;
	public AchievementSaveData achievements;
	public Dictionary<string, FlowerRecord> flowerRecords;
	public Dictionary<string, int> eventCurrencies;
	public FlowerPointEventModel flowerPointEvent;
	public ExplorerPointEventModel explorerPointEvent;
	#endregion

	[System.Serializable]
	public class CatRecord
	{
		public string name;
		/// <summary>
		/// CharacterAccessoryManager.GetWearAccessoryInfoIds: item ids less AccessoryUtil.BEGIN_ITEM_ID.
		/// </summary>
		public List<int> wear;
	}

	/// <summary>
	/// The state of one placed object, found again by its map cell.
	/// </summary>
	[System.Serializable]
	public class ObjectRecord
	{
		public int mapId;
		public string item;
		/// <summary>
		/// The object's state enum as a number (field, tree, animal, flower bed).
		/// </summary>
		public int state;
		public string growItem;
		public float growTime;
		public float fixedTime;
		public int harvestCount;
		public int eventFruitCount;
		/// <summary>
		/// Facilities and amusement buildings: start of the building under way, and whether it is
		/// built and waits to be opened.
		/// </summary>
		public long buildingStartTime;
		public bool buildingCompleted;
		/// <summary>
		/// Facilities: start of the cooking under way, the queue and the finished items.
		/// </summary>
		public long cookingStartTime;
		public List<string> waitItems;
		public List<string> completionItems;
		/// <summary>
		/// Pens: the active animals, in order.
		/// </summary>
		public List<ObjectRecord> animals;
	}
}
