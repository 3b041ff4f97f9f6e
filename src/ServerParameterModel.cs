/*
 * A plain container for the server's parameter response, grouped by feature into regions and
 * inheriting ErrorResponseModel's members. Only FISHING_EVENT_AIM_VALUE_ARRAY and the event models
 * get values on construction, while every other list and string stays null on a new instance.
 */
using System.Collections.Generic;

/// <summary>
/// Server parameters: campaigns and events, shop deco parts and accessories, and the tuning of
/// explorer, flower bed, PKids and order gifts. Times are seconds left.
/// </summary>
[System.Serializable]
public class ServerParameterModel : ErrorResponseModel
{
	#region coin campaign
	public bool IS_CAMPAIGN;
	public float MIN_RATE;
	public float MAX_RATE;
	public float TIME_REMAINING;
	public float LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN;
	#endregion

	#region fishing event
	public bool IS_FISHING_CAMPAIGN;
	public int FISHING_EVENT_VERSION;
	public float FISHING_EVENT_TIME_REMAINING;
	/// <summary>
	/// Starts as an empty array so a default instance can be looped over without a null check.
	/// </summary>
	public int[] FISHING_EVENT_AIM_VALUE_ARRAY = new int[0];
	#endregion

	#region deco part campaigns
	public bool IS_ACTIVE_SNOOPY_DECOPARTS;
	public float SNOOPY_DECOPARTS_TIME_REMAINING;
	/// <summary>
	/// The end date is kept as text, separate from the float remaining time.
	/// </summary>
	public string SNOOPY_DECOPARTS_END_DATE;
	/// <summary>
	/// The first two campaigns list CampaignDecoPartsModel items, while the generic campaign and
	/// the regular shop use ShopDecoPartsModel.
	/// </summary>
	public List<CampaignDecoPartsModel> SNOOPY_DECOPARTS_ITEM_LIST;
	public bool IS_SNOOPY_COIN_CAMPAIGN;
	public int SNOOPY_COIN_CAMPAIGN_ID;

	public bool IS_ACTIVE_FUNASSYI_DECOPARTS;
	public float FUNASSYI_DECOPARTS_TIME_REMAINING;
	public string FUNASSYI_DECOPARTS_END_DATE;
	public List<CampaignDecoPartsModel> FUNASSYI_DECOPARTS_ITEM_LIST;

	public bool IS_ACTIVE_CAMPAIGN_DECOPARTS;
	public string CAMPAIGN_DECOPARTS_NAME;
	public float CAMPAIGN_DECOPARTS_TIME_REMAINING;
	public List<ShopDecoPartsModel> CAMPAIGN_DECOPARTS_ITEM_LIST;

	public List<ShopDecoPartsModel> SHOP_DECOPARTS;
	#endregion

	#region order reward bonus
	public bool IS_ORDER_REWARD_BONUS_EVENT;
	public float ORDER_REWARD_BONUS_EVENT_REMAINING;
	public List<OrderItemModel> ORDER_REWARD_BONUS_TARGET_ITEMS;
	#endregion

	#region accessories
	public List<BuyableAccessoryListModel> SHOP_ACCESSORY;
	public List<AccessoryRecommendShelfModel> ACCESSORY_RECOMMEND_SPACE;
	public List<AccessoryHeadShelfModel> ACCESSORY_HEAD_SPACE;
	public List<AccessoryBodyShelfModel> ACCESSORY_BODY_SPACE;
	public bool IS_SHOW_ACCESSORY_NEWS;
	#endregion

	#region point and visitor events
	/// <summary>
	/// The event models are created up front, so a fresh instance has non-null events carrying
	/// their own defaults.
	/// </summary>
	public FlowerPointEventModel FLOWER_POINT_EVENT = new FlowerPointEventModel();
	public ExplorerPointEventModel EXPLORER_POINT_EVENT = new ExplorerPointEventModel();
	public FunassyiOrderEventModel FUNASSYI_ORDER_EVENT = new FunassyiOrderEventModel();
	public FunassyiPearEventModel FUNASSYI_PEAR_EVENT = new FunassyiPearEventModel();
	public PKidsOrderEventModel PKIDS_ORDER_EVENT = new PKidsOrderEventModel();
	public PKidsCoinEventModel PKIDS_COIN_EVENT = new PKidsCoinEventModel();
	public bool IS_EVENT_BOARD_ENABLE;
	public bool IS_EVENT_BALLOON_ENABLE;
	#endregion

	#region explorer
	public int DROP_TIMBER_COUNT;
	public float ORDER_SCOOP_RATE;
	public List<DropPerItemModel> ORDER_SCOOP_TYPE_RATE;
	public List<ExplorerParameterServerModel> EXPLORING_TIME;
	public List<ExplorerParameterServerModel> EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME;
	public List<ExplorerParameterServerModel> EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME;
	public List<MineralPopRateModel> MINERAL_POP_RATE;
	#endregion

	#region flower bed
	public float ORDER_SEED_RATE;
	public List<DropPerItemModel> ORDER_SEED_TYPE_RATE;
	public float NORMAL_MOLE_SEED_RATE;
	public List<DropPerItemModel> NORMAL_MOLE_PARAM;
	public List<DropPerItemModel> BIG_MOLE_PARAM;
	public float NORMAL_CRAB_SEED_RATE;
	public List<DropPerItemModel> NORMAL_CRAB_PARAM;
	public int BIG_CRAB_SEED_RATIO;
	public int BIG_CRAB_MAX_COUNT;
	public List<DropPerItemModel> BIG_CRAB_PARAM;
	public float BUTTERFLY_APPER_RATE;
	public List<DropPerItemModel> NORMAL_BUTTERFLY_PARAM;
	public int BUTTERFLY_APPER_SEED_COUNT;
	public int MAX_BUTTERFLY_COUNT;
	public int MAX_BUTTERFLY_COUNT_IN_TERM;
	public List<FlowerPopRateModel> FLOWER_POP_RATE;
	#endregion

	#region PKids
	public float ORDER_PKIDSCOIN_RATE;
	public List<DropPerItemModel> ORDER_PKIDSCOIN_TYPE_RATE;
	#endregion

	#region order gift lots
	/// <summary>
	/// Null on a new instance; GetDefaultItemList supplies the empty replacement.
	/// </summary>
	public List<ServerParameterModel.LotItem> LotItemList;
	public float LotRate_1;
	public float LotRate_2;

	/// <summary>
	/// A gift lot of cat orders: item ObjectId, count and weight.
	/// </summary>
	[System.Serializable]
	public class LotItem
	{
		public int itemId;
		public int count;
		public float rate;
	}

	/// <summary>
	/// The gift lots used when the server sent none: none, so no bonus lot is drawn.
	/// </summary>
	public static List<ServerParameterModel.LotItem> GetDefaultItemList()
	{
		// Returns a new list on each call, so a caller that adds to it changes no other caller's
		// list.
		return new List<ServerParameterModel.LotItem>();
	}
	#endregion
}
