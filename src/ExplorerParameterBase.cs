/*
 * Holds the built-in explorer tuning that ExplorerParameterSettings falls back to whenever server
 * parameters are not enabled, and that ExplorerParameterModel starts from. The minimum and maximum
 * deliverable counts are equal for every scoop, so with these defaults each dig yields exactly 6,
 * 7 or 8 minerals.
 */
using System.Collections.Generic;

public static class ExplorerParameterBase
{
	/// <summary>
	/// スコップ拡張解放時のレベル
	/// </summary>
	public const int EXPLORER_UNLOCK_LV = 35;

	/// <summary>
	/// ドロップする丸太の個数
	/// </summary>
	public const int DROP_TIMBER_COUNT = 1;

	/// <summary>
	/// 上級スコップが発掘される確率
	/// </summary>
	public const float ORDER_SCOOP_RATE = 0f;

	/// <summary>
	/// Three entries per scoop type, one for each quantity from 1 to 3. The first-argument triple
	/// 759, 184, 57 repeats for each and sums to 1000.
	/// </summary>
	public static List<DropPerItem> ORDER_SCOOP_TYPE_RATE = new List<DropPerItem>(){
		new DropPerItem (759, ItemList.EXPLORERSCOOP, 1),
		new DropPerItem (184, ItemList.EXPLORERSCOOPGOOD, 1),
		new DropPerItem (57, ItemList.EXPLORERSCOOPBEST, 1),
		new DropPerItem (759, ItemList.EXPLORERSCOOP, 2),
		new DropPerItem (184, ItemList.EXPLORERSCOOPGOOD, 2),
		new DropPerItem (57, ItemList.EXPLORERSCOOPBEST, 2),
		new DropPerItem (759, ItemList.EXPLORERSCOOP, 3),
		new DropPerItem (184, ItemList.EXPLORERSCOOPGOOD, 3),
		new DropPerItem (57, ItemList.EXPLORERSCOOPBEST, 3)
	};

	/// <summary>
	/// 探検にかかる時間
	/// </summary>
	public static Dictionary<ItemList, int> EXPLORING_TIME = new Dictionary<ItemList, int>{{ItemList.EXPLORERSCOOP, 3600},
		{ItemList.EXPLORERSCOOPGOOD, 7200},
		{ItemList.EXPLORERSCOOPBEST, 10800}};

	/// <summary>
	/// 一回に獲得できる鉱石の最小値
	/// </summary>
	public static Dictionary<ItemList, int> EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME = new Dictionary<ItemList, int>{{ItemList.EXPLORERSCOOP, 6},
		{ItemList.EXPLORERSCOOPGOOD, 7},
		{ItemList.EXPLORERSCOOPBEST, 8}};

	/// <summary>
	/// 一回に獲得できる鉱石の最大値
	/// </summary>
	public static Dictionary<ItemList, int> EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME = new Dictionary<ItemList, int>{{ItemList.EXPLORERSCOOP, 6},
		{ItemList.EXPLORERSCOOPGOOD, 7},
		{ItemList.EXPLORERSCOOPBEST, 8}};

	/// <summary>
	/// Each scoop's mineral weights total 1000: 780 + 160 + 60, 500 + 400 + 100 and 230 + 650 +
	/// 120.
	/// </summary>
	public static Dictionary<ItemList, Dictionary<ItemList, int>> MINERAL_POP_RATE = new Dictionary<ItemList, Dictionary<ItemList, int>> { 
		{ItemList.EXPLORERSCOOP, new Dictionary<ItemList, int>{
				{ItemList.EXPLORERSILVER, 780},
				{ItemList.EXPLORERGOLD, 160},
				{ItemList.EXPLORERDIAMOND, 60}}},

		{ItemList.EXPLORERSCOOPGOOD, new Dictionary<ItemList, int>{
				{ItemList.EXPLORERSILVER, 500},
				{ItemList.EXPLORERGOLD, 400},
				{ItemList.EXPLORERDIAMOND, 100}}},

		{ItemList.EXPLORERSCOOPBEST, new Dictionary<ItemList, int>{
				{ItemList.EXPLORERSILVER, 230},
				{ItemList.EXPLORERGOLD, 650},
				{ItemList.EXPLORERDIAMOND, 120}}}};
}
