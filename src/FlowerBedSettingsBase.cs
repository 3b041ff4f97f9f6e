/*
 * Holds the tuning data for the flower bed: unlock levels, order and event rates, weighted seed
 * lists for orders and for the mole, crab and butterfly events, per-seed flower weights, and
 * tables linking each flower to a variety, rank and seed and each goods item to the varieties it
 * needs. Nothing here computes anything; other code reads these static members, and the tables
 * connect only through shared keys. The 26 flowers keyed in each FLOWER_POP_RATE entry are the
 * same 26 keyed in FLOWER_MATERIAL, and every non-NONE variety in FLORIST_GOODS_MATERIAL is
 * assigned to at least one flower there. Most members are public static and not readonly, so a
 * runtime write to any field, list or dictionary changes it for every reader. The FLOWER_POP_RATE
 * inner tables sum to 9997, 9998 and 10001 for seeds 1168, 1169 and 1170, and in 1170 the five
 * roses alone take 9500 of that.
 */
using System.Collections.Generic;

/// <summary>
/// As a static class its field initializers run once, in declaration order, before first use.
/// NORMAL_MOLE_SEED_RATE and NORMAL_CRAB_SEED_RATE read the const ORDER_SEED_RATE, which is fixed
/// at compile time, so moving those lines does not change their values.
/// </summary>
public static class FlowerBedSettingsBase
{
	// -------------------------------------------------------------------
	// フラワーショップ
	// フラワーズベッド
	// -------------------------------------------------------------------
	// フラワーズベッド
	public const int FLOWERBED_UNLOCK_LV = 25;
	// オーダーの解禁レベル制限最小
	public const int ORDER_UNLOCK_MIN_LEVEL = 25;
	// オーダーの解禁レベル制限最大
	public const int ORDER_UNLOCK_MAX_LEVEL = 31;
	// オーダーの猫の数
	public const int ORDER_MAX_CAT_COUNT = 1;

	// オーダー時強制的に取れるレート
	public const float ORDER_RATE = 0.100f;
	// オーダー時強制的に取れるレート
	public const float ORDER_SEED_RATE = 0.050f;
	// オーダー時強制的に取れる各品質の種のレート
	public static List<DropPerItem> ORDER_SEED_TYPE_RATE = new List<DropPerItem>
	{
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 1),
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 2),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 2),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 2),
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 3),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 3),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 3),
	};

	// 花日記：モグラ イベント C
	//======================================================================
	public const int BIG_MOLE_SEED_RATIO = 10;
	/// <summary>
	/// Both mole lists below hold the same three entries as the first group of
	/// ORDER_SEED_TYPE_RATE, whose first arguments sum to 1000 (759 + 184 + 57). Each is still its
	/// own List instance, so editing one does not change the others. NORMAL_MOLE_SEED_RATE starts
	/// as a float copy of 0.05, and writing to it later leaves ORDER_SEED_RATE untouched.
	/// </summary>
	public const int BIG_MOLE_MAX_COUNT = 1;
	// ノーマルミミズ出現確率
	public static float NORMAL_MOLE_SEED_RATE = ORDER_SEED_RATE;
	// ノーマルにできる種
	public static List<DropPerItem> NORMAL_MOLE_PARAM = new List<DropPerItem>
	{
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 1),
	};

	// デカミミズにできるID
	public static List<DropPerItem> BIG_MOLE_PARAM = new List<DropPerItem>
	{
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 1),
	};

	// 花日記：カニ イベント E
	//======================================================================
	public const int BIG_CRAB_SEED_RATIO = 10;
	/// <summary>
	/// The crab settings match the mole ones value for value: ratio 10, max count 1, a rate copied
	/// as 0.05 and the same three entries. Every field and list is separate, so tuning one event
	/// leaves the other as it is.
	/// </summary>
	public const int BIG_CRAB_MAX_COUNT = 1;
	// ノーマルカニ出現確率
	public static float NORMAL_CRAB_SEED_RATE = ORDER_SEED_RATE;
	// ノーマルカニにできるID
	public static List<DropPerItem> NORMAL_CRAB_PARAM = new List<DropPerItem>
	{
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 1),
	};

	// 大カニにできるID
	public static List<DropPerItem> BIG_CRAB_PARAM = new List<DropPerItem>
	{
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 1),
	};

	// チョウ
	// -------------------------------------------------------------------
	public static float BUTTERFLY_APPER_RATE = 0.005550f;
	/// <summary>
	/// Fifteen entries in five groups of three, with third arguments 1 through 5. The first
	/// arguments of the groups sum to 333, 501, 1000, 501 and 333, for 2668 across the list. Group
	/// 3 carries the full 759/184/57 split, groups 2 and 4 about half of it, and groups 1 and 5
	/// about a third.
	/// </summary>
	public static List<DropPerItem> NORMAL_BUTTERFLY_PARAM = new List<DropPerItem>
	{
		new DropPerItem(253, ItemList.FLORISTSEEDSPRINGNORMAL, 1),
		new DropPerItem(61, ItemList.FLORISTSEEDSPRINGGOOD, 1),
		new DropPerItem(19, ItemList.FLORISTSEEDSPRINGBEST, 1),
		new DropPerItem(380, ItemList.FLORISTSEEDSPRINGNORMAL, 2),
		new DropPerItem(92, ItemList.FLORISTSEEDSPRINGGOOD, 2),
		new DropPerItem(29, ItemList.FLORISTSEEDSPRINGBEST, 2),
		new DropPerItem(759, ItemList.FLORISTSEEDSPRINGNORMAL, 3),
		new DropPerItem(184, ItemList.FLORISTSEEDSPRINGGOOD, 3),
		new DropPerItem(57, ItemList.FLORISTSEEDSPRINGBEST, 3),
		new DropPerItem(380, ItemList.FLORISTSEEDSPRINGNORMAL, 4),
		new DropPerItem(92, ItemList.FLORISTSEEDSPRINGGOOD, 4),
		new DropPerItem(29, ItemList.FLORISTSEEDSPRINGBEST, 4),
		new DropPerItem(253, ItemList.FLORISTSEEDSPRINGNORMAL, 5),
		new DropPerItem(61, ItemList.FLORISTSEEDSPRINGGOOD, 5),
		new DropPerItem(19, ItemList.FLORISTSEEDSPRINGBEST, 5),
	};
	/// <summary>
	/// These butterfly values are mutable static ints rather than consts, so a write at runtime is
	/// seen by every reader of the class.
	/// </summary>
	public static int BUTTERFLY_TERM_OF_MIN = 144;
	public static int BUTTERFLY_APPER_SEED_COUNT = 10;
	public static int MAX_BUTTERFLY_COUNT = 1;
	/// <summary>
	/// Separate from MAX_BUTTERFLY_COUNT (1); nothing in this class ties the two values together.
	/// </summary>
	public static int MAX_BUTTERFLY_COUNT_IN_TERM = 7;
	public static int BUTTERFLY_REAPPER_TIME = 10;

	// 種ごとの出現率
	// 出現率が大きいものがでやすい
	public static Dictionary<ItemList, Dictionary<ItemList, int>> FLOWER_POP_RATE = new Dictionary<ItemList, Dictionary<ItemList, int>>{
		{ItemList.FLORISTSEED1168, new Dictionary<ItemList, int>{
				{ItemList.FLORISTROSEBLUE, 20},
				{ItemList.FLORISTROSERED, 60},
				{ItemList.FLORISTROSEYELLOW, 60},
				{ItemList.FLORISTROSEWHITE, 60},
				{ItemList.FLORISTROSEPINK, 60},
				{ItemList.FLORISTTULIPRED, 53},
				{ItemList.FLORISTTULIPPINK, 53},
				{ItemList.FLORISTTULIPYELLOW, 53},
				{ItemList.FLORISTTULIPORANGE, 53},
				{ItemList.FLORISTTULIPWHITE, 53},
				{ItemList.FLORISTTULIPPURPLE, 53},
				{ItemList.FLORISTPANSYORANGE, 607},
				{ItemList.FLORISTPANSYRED, 607},
				{ItemList.FLORISTPANSYPURPLE, 607},
				{ItemList.FLORISTPANSYYELLOW, 607},
				{ItemList.FLORISTPANSYWHITE, 607},
				{ItemList.FLORISTVIOLETPURPLE, 758},
				{ItemList.FLORISTVIOLETWHITE, 758},
				{ItemList.FLORISTVIOLETYELLOW, 758},
				{ItemList.FLORISTVIOLETBLUE, 758},
				{ItemList.FLORISTSWEETPEARED, 758},
				{ItemList.FLORISTSWEETPEAWHITE, 758},
				{ItemList.FLORISTSWEETPEAPINK, 758},
				{ItemList.FLORISTSWEETPEAPURPLE, 758},
				{ItemList.FLORISTNARCISSUSWHITE, 160},
				{ItemList.FLORISTNARCISSUSYELLOW, 160}
			}},
		{ItemList.FLORISTSEED1169, new Dictionary<ItemList, int> {
				{ItemList.FLORISTROSEBLUE, 20},
				{ItemList.FLORISTROSERED, 100},
				{ItemList.FLORISTROSEYELLOW, 100},
				{ItemList.FLORISTROSEWHITE, 100},
				{ItemList.FLORISTROSEPINK, 100},
				{ItemList.FLORISTTULIPRED, 733},
				{ItemList.FLORISTTULIPPINK, 733},
				{ItemList.FLORISTTULIPYELLOW, 733},
				{ItemList.FLORISTTULIPORANGE, 733},
				{ItemList.FLORISTTULIPWHITE, 733},
				{ItemList.FLORISTTULIPPURPLE, 733},
				{ItemList.FLORISTPANSYORANGE, 52},
				{ItemList.FLORISTPANSYRED, 52},
				{ItemList.FLORISTPANSYPURPLE, 52},
				{ItemList.FLORISTPANSYYELLOW, 52},
				{ItemList.FLORISTPANSYWHITE, 52},
				{ItemList.FLORISTVIOLETPURPLE, 65},
				{ItemList.FLORISTVIOLETWHITE, 65},
				{ItemList.FLORISTVIOLETYELLOW, 65},
				{ItemList.FLORISTVIOLETBLUE, 65},
				{ItemList.FLORISTSWEETPEARED, 65},
				{ItemList.FLORISTSWEETPEAWHITE, 65},
				{ItemList.FLORISTSWEETPEAPINK, 65},
				{ItemList.FLORISTSWEETPEAPURPLE, 65},
				{ItemList.FLORISTNARCISSUSWHITE, 2200},
				{ItemList.FLORISTNARCISSUSYELLOW, 2200}
			}},
		{ItemList.FLORISTSEED1170, new Dictionary<ItemList, int> {
				{ItemList.FLORISTROSEBLUE, 300},
				{ItemList.FLORISTROSERED, 2300},
				{ItemList.FLORISTROSEYELLOW, 2300},
				{ItemList.FLORISTROSEWHITE, 2300},
				{ItemList.FLORISTROSEPINK, 2300},
				{ItemList.FLORISTTULIPRED, 20},
				{ItemList.FLORISTTULIPPINK, 20},
				{ItemList.FLORISTTULIPYELLOW, 20},
				{ItemList.FLORISTTULIPORANGE, 20},
				{ItemList.FLORISTTULIPWHITE, 20},
				{ItemList.FLORISTTULIPPURPLE, 20},
				{ItemList.FLORISTPANSYORANGE, 17},
				{ItemList.FLORISTPANSYRED, 17},
				{ItemList.FLORISTPANSYPURPLE, 17},
				{ItemList.FLORISTPANSYYELLOW, 17},
				{ItemList.FLORISTPANSYWHITE, 17},
				{ItemList.FLORISTVIOLETPURPLE, 22},
				{ItemList.FLORISTVIOLETWHITE, 22},
				{ItemList.FLORISTVIOLETYELLOW, 22},
				{ItemList.FLORISTVIOLETBLUE, 22},
				{ItemList.FLORISTSWEETPEARED, 22},
				{ItemList.FLORISTSWEETPEAWHITE, 22},
				{ItemList.FLORISTSWEETPEAPINK, 22},
				{ItemList.FLORISTSWEETPEAPURPLE, 22},
				{ItemList.FLORISTNARCISSUSWHITE, 60},
				{ItemList.FLORISTNARCISSUSYELLOW, 60}
			}},
	};

	/// <summary>
	/// Members after NONE take implicit values, so inserting or reordering one shifts the numbers
	/// of all later members and changes the meaning of any numeric value already stored.
	/// </summary>
	[System.Serializable]
	public enum VARIETY
	{
		/// <summary>
		/// Used in FLORIST_GOODS_MATERIAL together with Count 0 to fill unused slots.
		/// </summary>
		NONE = -1,
		/// <summary>
		/// Implicitly 0; the following members run from 1 for tulip to 5 for narcissus.
		/// </summary>
		FLORIST_ROSE,
		FLORIST_TULIP,
		FLORIST_PANSY,
		FLORIST_VIOLET,
		FLORIST_SWEETPEA,
		FLORIST_NARCISSUS,
	}

	/// <summary>
	/// Ranks are implicitly numbered, so the same reordering caution as VARIETY applies.
	/// </summary>
	[System.Serializable]
	public enum RANK
	{
		/// <summary>
		/// No flower in FLOWER_MATERIAL uses NONE.
		/// </summary>
		NONE = -1,
		/// <summary>
		/// Value 0; in FLOWER_MATERIAL every NORMAL flower (pansy, violet, sweet pea) is paired
		/// with FLORISTSEEDSPRINGNORMAL.
		/// </summary>
		NORMAL,
		/// <summary>
		/// Value 1; tulips and narcissus use this rank, always with FLORISTSEEDSPRINGGOOD.
		/// </summary>
		HIGH_NORMAL,
		/// <summary>
		/// Value 2; only the five roses use this rank, each with FLORISTSEEDSPRINGBEST.
		/// </summary>
		RARE,
	}

	/// <summary>
	/// One row of FLOWER_MATERIAL, giving a flower's variety, rank and seed item; the shared table
	/// holds these instances directly.
	/// </summary>
	public class FlowerMaterial
	{
		/// <summary>
		/// Public setters let any caller change a row of the shared FLOWER_MATERIAL table in place.
		/// </summary>
		public VARIETY Variety { get; set; }
		public RANK Rank { get; set; }
		public ItemList Seed { get; set; }
		/// <summary>
		/// Stores the three arguments as given without checking them, so a rank and seed that
		/// disagree with the pairings used in the table would be accepted.
		/// </summary>
		public FlowerMaterial(VARIETY v, RANK r, ItemList seed)
		{
			Variety = v;
			Rank = r;
			Seed = seed;
		}
	}

	// 花のテーブル
	public static Dictionary<ItemList, FlowerMaterial> FLOWER_MATERIAL = new Dictionary<ItemList, FlowerMaterial>{
		{ItemList.FLORISTROSEBLUE, new FlowerMaterial(VARIETY.FLORIST_ROSE, RANK.RARE, ItemList.FLORISTSEEDSPRINGBEST)},
		{ItemList.FLORISTROSERED, new FlowerMaterial(VARIETY.FLORIST_ROSE, RANK.RARE, ItemList.FLORISTSEEDSPRINGBEST)},
		{ItemList.FLORISTROSEYELLOW, new FlowerMaterial(VARIETY.FLORIST_ROSE, RANK.RARE, ItemList.FLORISTSEEDSPRINGBEST)},
		{ItemList.FLORISTROSEWHITE, new FlowerMaterial(VARIETY.FLORIST_ROSE, RANK.RARE, ItemList.FLORISTSEEDSPRINGBEST)},
		{ItemList.FLORISTROSEPINK, new FlowerMaterial(VARIETY.FLORIST_ROSE, RANK.RARE, ItemList.FLORISTSEEDSPRINGBEST)},
		{ItemList.FLORISTTULIPRED, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTTULIPPINK, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTTULIPYELLOW, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTTULIPORANGE, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTTULIPWHITE, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTTULIPPURPLE, new FlowerMaterial(VARIETY.FLORIST_TULIP, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTPANSYORANGE, new FlowerMaterial(VARIETY.FLORIST_PANSY, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTPANSYRED, new FlowerMaterial(VARIETY.FLORIST_PANSY, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTPANSYPURPLE, new FlowerMaterial(VARIETY.FLORIST_PANSY, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTPANSYYELLOW, new FlowerMaterial(VARIETY.FLORIST_PANSY, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTPANSYWHITE, new FlowerMaterial(VARIETY.FLORIST_PANSY, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTVIOLETPURPLE, new FlowerMaterial(VARIETY.FLORIST_VIOLET, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTVIOLETWHITE, new FlowerMaterial(VARIETY.FLORIST_VIOLET, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTVIOLETYELLOW, new FlowerMaterial(VARIETY.FLORIST_VIOLET, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTVIOLETBLUE, new FlowerMaterial(VARIETY.FLORIST_VIOLET, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTSWEETPEARED, new FlowerMaterial(VARIETY.FLORIST_SWEETPEA, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTSWEETPEAWHITE, new FlowerMaterial(VARIETY.FLORIST_SWEETPEA, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTSWEETPEAPINK, new FlowerMaterial(VARIETY.FLORIST_SWEETPEA, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTSWEETPEAPURPLE, new FlowerMaterial(VARIETY.FLORIST_SWEETPEA, RANK.NORMAL, ItemList.FLORISTSEEDSPRINGNORMAL)},
		{ItemList.FLORISTNARCISSUSWHITE, new FlowerMaterial(VARIETY.FLORIST_NARCISSUS, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
		{ItemList.FLORISTNARCISSUSYELLOW, new FlowerMaterial(VARIETY.FLORIST_NARCISSUS, RANK.HIGH_NORMAL, ItemList.FLORISTSEEDSPRINGGOOD)},
	};

	// 専用用の素材が足りない、花だけで補充するようにする
	public class GoodsMaterial
	{
		/// <summary>
		/// A value of NONE marks a padding slot.
		/// </summary>
		public VARIETY Variety { get; set; }
		/// <summary>
		/// Padding slots set this to 0; real slots in the table all use 2.
		/// </summary>
		public int Count { get; set; }
	}

	/// <summary>
	/// Every list has exactly four slots, with unused ones filled by NONE and Count 0. For example,
	/// 1166 needs only roses (2) followed by three empty slots, while 1165 fills all four slots
	/// with narcissus, pansy, violet and sweet pea at 2 each.
	/// </summary>
	public static Dictionary<ItemList, List<GoodsMaterial>> FLORIST_GOODS_MATERIAL = new Dictionary<ItemList, List<GoodsMaterial>> {
		{ ItemList.FLORISTSEED1163, new List<GoodsMaterial>{
				new GoodsMaterial{Variety = VARIETY.FLORIST_PANSY, Count = 2},
				new GoodsMaterial{Variety = VARIETY.FLORIST_VIOLET, Count = 2},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0}
			}},
		{ ItemList.FLORISTSEED1164, new List<GoodsMaterial>{
				new GoodsMaterial{Variety = VARIETY.FLORIST_TULIP, Count = 2},
				new GoodsMaterial{Variety = VARIETY.FLORIST_SWEETPEA, Count = 2},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0}
			}},
		{ ItemList.FLORISTSEED1165, new List<GoodsMaterial>{
				new GoodsMaterial{Variety = VARIETY.FLORIST_NARCISSUS, Count = 2},
				new GoodsMaterial{Variety = VARIETY.FLORIST_PANSY, Count = 2},
				new GoodsMaterial{Variety = VARIETY.FLORIST_VIOLET, Count = 2},
				new GoodsMaterial{Variety = VARIETY.FLORIST_SWEETPEA, Count = 2}
			}},
		{ ItemList.FLORISTSEED1166, new List<GoodsMaterial>{
				new GoodsMaterial{Variety = VARIETY.FLORIST_ROSE, Count = 2},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0},
				new GoodsMaterial{Variety = VARIETY.NONE, Count = 0}
			}},

	};
}
