/*
 * Builds lazily cached lookup tables and weighted random draws for the flower bed feature, all
 * held by one shared instance reached through I. Each Lot method expands a weighted table from
 * FlowerBedSettings into an index-to-entry dictionary once, so that a uniform Random.Range pick
 * over its Count chooses each entry in proportion to its weight. ClearCache drops the seed and
 * creature draw tables so the next call rebuilds them, but keeps the flower lists, the time-slot
 * table, the variety lists and the saved lot data. The butterfly count methods keep a counter in
 * PrefsAccessor keyed by date and time slot, and reset it to 0 whenever the slot changes.
 * LotFloristGoods combines the variety lists with the player's item counts to pick materials for a
 * goods item, and the Save/Load pair keeps such results in memory per goods item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FlowerBedSettingsUtil
{
    private static FlowerBedSettingsUtil m_Instance;

    private HashSet<ItemList> m_CacheFlowerList;

    private HashSet<ItemList> m_CacheFlowerSeedList;

    /// <summary>
    /// Per seed, maps 0..n-1 to a flower, with each flower repeated once for each unit of its
    /// weight; filled by LotFlower and replaced with an empty dictionary by ClearCache.
    /// </summary>
    private Dictionary<ItemList, Dictionary<int, ItemList>> m_CacheSeedLot = new Dictionary<ItemList, Dictionary<int, ItemList>>();

    /// <summary>
    /// Expanded draw tables for LotOrderSeed and the creature Lot methods; null means not built
    /// yet, and each is built on first use and set back to null by ClearCache.
    /// </summary>
    private Dictionary<int, Pair<ItemList, int>> m_CacheOrderSeedLot;

    private Dictionary<int, Pair<ItemList, int>> m_CacheMoleLot;

    private Dictionary<int, Pair<ItemList, int>> m_CacheBigMoleLot;

    private Dictionary<int, Pair<ItemList, int>> m_CacheNormalCrabLot;

    private Dictionary<int, Pair<ItemList, int>> m_CacheBigCrabLot;

    private Dictionary<int, Pair<ItemList, int>> m_CacheButterflyLot;

    /// <summary>
    /// Maps minute of day (0..1439) to its time-slot number as a string; built once by GetTerm and
    /// never cleared.
    /// </summary>
    private Dictionary<int, string> m_CacheTerm;

    /// <summary>
    /// Flowers per florist variety, filled one variety at a time by GetTargetVariety; ClearCache
    /// does not reset it.
    /// </summary>
    private Dictionary<FlowerBedSettingsBase.VARIETY, List<ItemList>> m_Variety2Flower = new Dictionary<FlowerBedSettingsBase.VARIETY, List<ItemList>>();

    // ロットごとに入手した材料を管理する {ロット, {材料, 個数}}
    private Dictionary<ItemList, Dictionary<ItemList, int>> m_LotData = new Dictionary<ItemList, Dictionary<ItemList, int>>();

    public static FlowerBedSettingsUtil I
    {
        get { return GetInstance(); }
    }

    private static FlowerBedSettingsUtil GetInstance()
    {
        // The instance is created lazily on first access rather than at type load.
        if (m_Instance == null)
            m_Instance = new FlowerBedSettingsUtil();
        return m_Instance;
    }

    /// <summary>
    /// Private so that GetInstance is the only place that creates an instance.
    /// </summary>
    private FlowerBedSettingsUtil()
    {
    }

    /// <summary>
    /// キャッシュデータのクリア
    /// </summary>
    public void ClearCache()
    {
        // Reset to an empty dictionary rather than null, because LotFlower calls ContainsKey on it
        // without a null check.
        m_CacheSeedLot = new Dictionary<ItemList, Dictionary<int, ItemList>>();
        m_CacheOrderSeedLot = null;
        m_CacheMoleLot = null;
        m_CacheBigMoleLot = null;
        m_CacheNormalCrabLot = null;
        m_CacheBigCrabLot = null;
        m_CacheButterflyLot = null;
    }

    /// <summary>
    /// 花一覧
    /// </summary>
    public HashSet<ItemList> FlowerList
    {
        // Built on first read from every item whose ShopType is FLOWER; the HashSet drops
        // duplicate ObjectNames, and because ClearCache does not reset it, later changes to the
        // item list are not seen.
        get
        {
            // 花のリストを何回も回すと処理が重いのでキャッシュしておく
            if (m_CacheFlowerList == null)
            {
                m_CacheFlowerList = new HashSet<ItemList>();
                foreach (var item in GameController.sInstance.m_ItemList.Param)
                {
                    if (item.ShopType != ShopType.FLOWER)
                        continue;
                    m_CacheFlowerList.Add(item.ObjectName);
                }
            }
            return m_CacheFlowerList;
        }
    }

    /// <summary>
    /// 花の種一覧
    /// </summary>
    public HashSet<ItemList> FlowerSeedList
    {
        // Same single pass as FlowerList, but keeps FLOWERSEED items; it is also kept for the life
        // of the instance.
        get
        {
            // 花のリストを何回も回すと処理が重いのでキャッシュしておく
            if (m_CacheFlowerSeedList == null)
            {
                m_CacheFlowerSeedList = new HashSet<ItemList>();
                foreach (var item in GameController.sInstance.m_ItemList.Param)
                {
                    if (item.ShopType != ShopType.FLOWERSEED)
                        continue;
                    m_CacheFlowerSeedList.Add(item.ObjectName);
                }
            }
            return m_CacheFlowerSeedList;
        }
    }

    /// <summary>
    /// 花の種からランダムに花を指定する
    /// </summary>
    /// <param name="seed">花の種</param>
    public ItemList LotFlower(ItemList seed)
    {
        // Builds the table for this seed on first use: for rates {A:3, B:1} it becomes {0:A, 1:A,
        // 2:A, 3:B}, so A is drawn 3 times in 4. A weight of zero or less adds no entries for that
        // flower.
        if (!m_CacheSeedLot.ContainsKey(seed))
        {
            m_CacheSeedLot.Add(seed, new Dictionary<int, ItemList>());
            int idx = 0;
            foreach (var item in FlowerBedSettings.FLOWER_POP_RATE[seed])
            {
                for (int i = 0; i < item.Value; i++)
                {
                    m_CacheSeedLot[seed].Add(idx, item.Key);
                    idx++;
                }
            }
        }
        // The int overload of Random.Range excludes its maximum, so the index stays within
        // 0..Count-1. If every weight is zero, the table is empty, Range(0, 0) returns 0, and the
        // lookup throws KeyNotFoundException.
        return m_CacheSeedLot[seed][Random.Range(0, m_CacheSeedLot[seed].Count)];
    }

    /// <summary>
    /// Same weighted expansion as LotFlower, with Per as the weight, and returns the stored Pair of
    /// Item and Qua. The table persists until ClearCache sets it back to null.
    /// </summary>
    public Pair<ItemList, int> LotOrderSeed()
    {
        if (m_CacheOrderSeedLot == null)
        {
            m_CacheOrderSeedLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.ORDER_SEED_TYPE_RATE)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheOrderSeedLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheOrderSeedLot[Random.Range(0, m_CacheOrderSeedLot.Count)];
    }

    /// <summary>
    /// モグラからランダムで1種入手
    /// </summary>
    public Pair<ItemList, int> LotNormalMole()
    {
        // Weighted draw over NORMAL_MOLE_PARAM, using Per as the weight; an entry with Per 10 is
        // drawn twice as often as one with Per 5.
        if (m_CacheMoleLot == null)
        {
            m_CacheMoleLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.NORMAL_MOLE_PARAM)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheMoleLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheMoleLot[Random.Range(0, m_CacheMoleLot.Count)];
    }

    /// <summary>
    /// ビッグモグラからランダムで1種入手
    /// </summary>
    public Pair<ItemList, int> LotBigMole()
    {
        // Weighted draw over BIG_MOLE_PARAM, built the same way and cached in its own table.
        if (m_CacheBigMoleLot == null)
        {
            m_CacheBigMoleLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.BIG_MOLE_PARAM)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheBigMoleLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheBigMoleLot[Random.Range(0, m_CacheBigMoleLot.Count)];
    }

    /// <summary>
    /// カニからランダムで1種入手
    /// </summary>
    public Pair<ItemList, int> LotNormalCrab()
    {
        // Weighted draw over NORMAL_CRAB_PARAM with Per as the weight.
        if (m_CacheNormalCrabLot == null)
        {
            m_CacheNormalCrabLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.NORMAL_CRAB_PARAM)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheNormalCrabLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheNormalCrabLot[Random.Range(0, m_CacheNormalCrabLot.Count)];
    }

    /// <summary>
    /// ビッグカニからランダムで1種入手
    /// </summary>
    public Pair<ItemList, int> LotBigCrab()
    {
        // Weighted draw over BIG_CRAB_PARAM with Per as the weight.
        if (m_CacheBigCrabLot == null)
        {
            m_CacheBigCrabLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.BIG_CRAB_PARAM)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheBigCrabLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheBigCrabLot[Random.Range(0, m_CacheBigCrabLot.Count)];
    }

    /// <summary>
    /// 蝶からランダムで1種入手
    /// </summary>
    public Pair<ItemList, int> LotNormalButterfly()
    {
        // Weighted draw over NORMAL_BUTTERFLY_PARAM with Per as the weight.
        if (m_CacheButterflyLot == null)
        {
            m_CacheButterflyLot = new Dictionary<int, Pair<ItemList, int>>();
            int idx = 0;
            foreach (var item in FlowerBedSettings.NORMAL_BUTTERFLY_PARAM)
            {
                for (int i = 0; i < item.Per; i++)
                {
                    m_CacheButterflyLot.Add(idx, new Pair<ItemList, int>(item.Item, item.Qua));
                    idx++;
                }
            }
        }
        return m_CacheButterflyLot[Random.Range(0, m_CacheButterflyLot.Count)];
    }

    /// <summary>
    /// 取れる回数を取得する
    /// </summary>
    public int GetButterflyDayCount()
    {
        // The key is the yyyyMMdd date followed by the slot number, so the counter covers one time
        // slot of one day. When the stored term differs, the count is set to 0 before it is read,
        // so a new slot or a new day starts from zero.
        var term = GetDate() + GetTerm();
        if (term != PrefsAccessor.GetButterflyTerm())
        {
            PrefsAccessor.SetButterflyTerm(GetDate(), GetTerm());
            PrefsAccessor.SetButterflyCount(0);
        }
        return PrefsAccessor.GetButterflyCount();
    }

    /// <summary>
    /// 取れる回数を更新する(蝶用)
    /// </summary>
    public void SetButterflyTermCount(int count)
    {
        // Applies the same slot check as GetButterflyDayCount. Here the reset to 0 is overwritten
        // at once; what matters is that the stored term is updated, so the next
        // GetButterflyDayCount in this slot does not clear the count just written.
        var term = GetDate() + GetTerm();
        if (term != PrefsAccessor.GetButterflyTerm())
        {
            PrefsAccessor.SetButterflyTerm(GetDate(), GetTerm());
            PrefsAccessor.SetButterflyCount(0);
        }
        PrefsAccessor.SetButterflyCount(count);
    }

    private string GetTerm()
    {
        // Fills all 1440 minutes once; integer division groups them into slots. With a slot length
        // of 30, minute 637 (10:37) falls in slot 21. The result is a string so it can be appended
        // to the date.
        if (m_CacheTerm == null)
        {
            m_CacheTerm = new Dictionary<int, string>();
            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 60; j++)
                {
                    int key = i * 60 + j;
                    m_CacheTerm.Add(key, (key / FlowerBedSettings.BUTTERFLY_TERM_OF_MIN).ToString());
                }
            }
        }
        System.DateTime today = System.DateTime.Now;
        // The "HH" format is 24-hour (0..23) and "mm" is 0..59, so hour * 60 + minute always falls
        // between 0 and 1439, which is the range of keys the table holds.
        int hour = int.Parse(today.ToString("HH"));
        int minute = int.Parse(System.DateTime.Now.ToString("mm"));
        return m_CacheTerm[hour * 60 + minute];
    }

    private string GetDate()
    {
        // Uses local time, like GetTerm, so slots and days change at local midnight.
        return System.DateTime.Now.ToString("yyyyMMdd");
    }

    /// <summary>
    /// 品種による花リストを取得
    /// </summary>
    public List<ItemList> GetTargetVariety(FlowerBedSettingsBase.VARIETY variety)
    {
        // For each handled variety, builds a list of the FLOWER_MATERIAL keys whose Variety
        // matches the first time it is asked for, and after that returns that same cached List
        // object, so callers share it.
        switch (variety)
        {
            case FlowerBedSettingsBase.VARIETY.FLORIST_ROSE:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_ROSE))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_ROSE, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_ROSE).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_ROSE];
            case FlowerBedSettingsBase.VARIETY.FLORIST_TULIP:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_TULIP))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_TULIP, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_TULIP).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_TULIP];
            case FlowerBedSettingsBase.VARIETY.FLORIST_PANSY:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_PANSY))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_PANSY, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_PANSY).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_PANSY];
            case FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET];
            case FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA];
            case FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS:
                if (!m_Variety2Flower.ContainsKey(FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS))
                    m_Variety2Flower.Add(FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS, FlowerBedSettings.FLOWER_MATERIAL.Where(c => c.Value.Variety == FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS).Select(c => c.Key).ToList());
                return m_Variety2Flower[FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS];
        }
        // Any other value, including NONE, logs an error and returns null, and a caller that
        // iterates over the result gets a NullReferenceException.
        Debug.LogError("Invalid Rank.");
        return null;
    }

    /// <summary>
    /// Stores the given dictionary reference without copying it, and replaces any earlier result
    /// for the same goods.
    /// </summary>
    public void SaveLotFloristGoods(ItemList goods, Dictionary<ItemList, int> lotInfo)
    {
        if (m_LotData.ContainsKey(goods))
            m_LotData[goods] = lotInfo;
        else
            m_LotData.Add(goods, lotInfo);
    }

    public Dictionary<ItemList, int> LoadLotFloristGoods(ItemList goods)
    {
        // Throws KeyNotFoundException if nothing was saved for this goods. The data lives only in
        // this instance, and ClearCache leaves it in place.
        return m_LotData[goods];
    }

    /// <summary>
    /// フラワービードで入手した材料から商品を作成する為のロットを行う
    /// </summary>
    public Dictionary<ItemList, int> LotFloristGoods(ItemList goods)
    {
        // Takes a snapshot of the player's count of each flower, grouped by variety; only these
        // local copies are decremented below.
        Dictionary<ItemList, int> result = new Dictionary<ItemList, int>();
        Dictionary<ItemList, int> variety_rose = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_ROSE))
        {
            variety_rose.Add(item, PlayerController.GetItemCount(item));
        }
        Dictionary<ItemList, int> variety_tulip = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_TULIP))
        {
            variety_tulip.Add(item, PlayerController.GetItemCount(item));
        }
        Dictionary<ItemList, int> variety_pansy = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_PANSY))
        {
            variety_pansy.Add(item, PlayerController.GetItemCount(item));
        }
        Dictionary<ItemList, int> variety_violet = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET))
        {
            variety_violet.Add(item, PlayerController.GetItemCount(item));
        }
        Dictionary<ItemList, int> variety_sweetpea = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA))
        {
            variety_sweetpea.Add(item, PlayerController.GetItemCount(item));
        }
        Dictionary<ItemList, int> variety_narcissus = new Dictionary<ItemList, int>();
        foreach (var item in GetTargetVariety(FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS))
        {
            variety_narcissus.Add(item, PlayerController.GetItemCount(item));
        }

        // Each material entry asks for Count draws from one variety. For a rose entry with Count 2
        // and snapshot counts {R1:1, R2:0}, the first draw must take R1, which drops to 0, and the
        // second finds no candidates and falls back to FLORISTROSEWHITE, giving {R1:1,
        // FLORISTROSEWHITE:1}.
        foreach (var item in FlowerBedSettings.FLORIST_GOODS_MATERIAL[goods])
        {
            for (int i = 0; i < item.Count; i++)
            {
                // A variety that is not handled by the switch leaves lot at NONE, and it is
                // counted once per draw, unlike the NONE case below.
                ItemList lot = ItemList.NONE;
                switch (item.Variety)
                {
                    case FlowerBedSettingsBase.VARIETY.NONE:
                        // The continue moves on to the next iteration of the for loop, so NONE is
                        // recorded at most once however many NONE draws there are.
                        if (result.ContainsKey(ItemList.NONE))
                            continue;
                        lot = ItemList.NONE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_ROSE:
                        // Candidates are the flowers still above zero in the snapshot, and each is
                        // equally likely whatever its count. Decrementing the chosen one means no
                        // flower is picked more times than the player owns it.
                        List<ItemList> list_rose = new List<ItemList>();
                        foreach (var pair in variety_rose)
                            if (0 < pair.Value)
                                list_rose.Add(pair.Key);
                        if (0 < list_rose.Count)
                        {
                            lot = list_rose[UnityEngine.Random.Range(0, list_rose.Count)];
                            --variety_rose[lot];
                        }
                        else
                            lot = ItemList.FLORISTROSEWHITE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_TULIP:
                        // Same rule for tulips, falling back to FLORISTTULIPWHITE once every owned
                        // tulip has been used up by earlier draws.
                        List<ItemList> list_tulip = new List<ItemList>();
                        foreach (var pair in variety_tulip)
                            if (0 < pair.Value)
                                list_tulip.Add(pair.Key);
                        if (0 < list_tulip.Count)
                        {
                            lot = list_tulip[UnityEngine.Random.Range(0, list_tulip.Count)];
                            --variety_tulip[lot];
                        }
                        else
                            lot = ItemList.FLORISTTULIPWHITE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_PANSY:
                        // Same rule for pansies, falling back to FLORISTPANSYWHITE.
                        List<ItemList> list_pansy = new List<ItemList>();
                        foreach (var pair in variety_pansy)
                            if (0 < pair.Value)
                                list_pansy.Add(pair.Key);
                        if (0 < list_pansy.Count)
                        {
                            lot = list_pansy[UnityEngine.Random.Range(0, list_pansy.Count)];
                            --variety_pansy[lot];
                        }
                        else
                            lot = ItemList.FLORISTPANSYWHITE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_VIOLET:
                        // Same rule for violets, falling back to FLORISTVIOLETWHITE.
                        List<ItemList> list_violet = new List<ItemList>();
                        foreach (var pair in variety_violet)
                            if (0 < pair.Value)
                                list_violet.Add(pair.Key);
                        if (0 < list_violet.Count)
                        {
                            lot = list_violet[UnityEngine.Random.Range(0, list_violet.Count)];
                            --variety_violet[lot];
                        }
                        else
                            lot = ItemList.FLORISTVIOLETWHITE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_SWEETPEA:
                        // Same rule for sweet peas, falling back to FLORISTSWEETPEAWHITE.
                        List<ItemList> list_sweetpea = new List<ItemList>();
                        foreach (var pair in variety_sweetpea)
                            if (0 < pair.Value)
                                list_sweetpea.Add(pair.Key);
                        if (0 < list_sweetpea.Count)
                        {
                            lot = list_sweetpea[UnityEngine.Random.Range(0, list_sweetpea.Count)];
                            --variety_sweetpea[lot];
                        }
                        else
                            lot = ItemList.FLORISTSWEETPEAWHITE;
                        break;
                    case FlowerBedSettingsBase.VARIETY.FLORIST_NARCISSUS:
                        // Same rule for narcissus, falling back to FLORISTNARCISSUSWHITE.
                        List<ItemList> list_narcissus = new List<ItemList>();
                        foreach (var pair in variety_narcissus)
                            if (0 < pair.Value)
                                list_narcissus.Add(pair.Key);
                        if (0 < list_narcissus.Count)
                        {
                            lot = list_narcissus[UnityEngine.Random.Range(0, list_narcissus.Count)];
                            --variety_narcissus[lot];
                        }
                        else
                            lot = ItemList.FLORISTNARCISSUSWHITE;
                        break;
                }

                // Tallies the draws per item, so repeated picks of the same flower or fallback add
                // up to one entry with the total count.
                if (result.ContainsKey(lot))
                    ++result[lot];
                else
                    result.Add(lot, 1);
            }
        }
        return result;
    }
}
