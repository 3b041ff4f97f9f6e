/*
 * Holds the flower bed feature's tuning values as shared static state and replaces them with
 * server-supplied values. The fields start out with the defaults from FlowerBedSettingsBase.
 * SetServerFlowerParameters turns the feature on or off and converts each list from the server
 * model into runtime collections through the two helper methods. Either helper turns the feature
 * back off when its input list is null. Every call ends by clearing the cache in
 * FlowerBedSettingsUtil.I, so any value derived from the old settings is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlowerBedSettingsModel {

    #region global

    /// <summary>
    /// Starts false, so the feature stays off until SetServerFlowerParameters receives a non-null
    /// model. The helper methods write to this backing field directly rather than through the
    /// property.
    /// </summary>
    private static bool m_IsEnable = false;
    public static bool IsEnable {
        get {return m_IsEnable;}
        set { m_IsEnable = value;}
    }

    #endregion

    #region order_seed

    public static float ORDER_SEED_RATE = 0.05f;
    /// <summary>
    /// Lists and dictionaries are reference types, so these initializers share the exact objects
    /// held by FlowerBedSettingsBase. The server update assigns new collections instead of editing
    /// these ones.
    /// </summary>
    public static List<DropPerItem> ORDER_SEED_TYPE_RATE = FlowerBedSettingsBase.ORDER_SEED_TYPE_RATE;

    #endregion

    #region mole

    public static float NORMAL_MOLE_SEED_RATE = FlowerBedSettingsBase.NORMAL_MOLE_SEED_RATE;
    public static List<DropPerItem> NORMAL_MOLE_PARAM = FlowerBedSettingsBase.NORMAL_MOLE_PARAM;
    public static int BIG_MOLE_SEED_RATIO = 10;
    public static int BIG_MOLE_MAX_COUNT = 1;
    public static List<DropPerItem> BIG_MOLE_PARAM = FlowerBedSettingsBase.BIG_MOLE_PARAM;

    #endregion

    #region crab

    public static float NORMAL_CRAB_SEED_RATE = FlowerBedSettingsBase.NORMAL_CRAB_SEED_RATE;
    public static List<DropPerItem> NORMAL_CRAB_PARAM = FlowerBedSettingsBase.NORMAL_CRAB_PARAM;
    public static int BIG_CRAB_SEED_RATIO = 10;
    public static int BIG_CRAB_MAX_COUNT = 1;
    public static List<DropPerItem> BIG_CRAB_PARAM = FlowerBedSettingsBase.BIG_CRAB_PARAM;

    #endregion

    #region butterfly

    public static float BUTTERFLY_APPER_RATE = FlowerBedSettingsBase.BUTTERFLY_APPER_RATE;
    public static List<DropPerItem> NORMAL_BUTTERFLY_PARAM = FlowerBedSettingsBase.NORMAL_BUTTERFLY_PARAM;
    public static int BUTTERFLY_APPER_SEED_COUNT = FlowerBedSettingsBase.BUTTERFLY_APPER_SEED_COUNT;
    public static int MAX_BUTTERFLY_COUNT = FlowerBedSettingsBase.MAX_BUTTERFLY_COUNT;
    public static int MAX_BUTTERFLY_COUNT_IN_TERM = FlowerBedSettingsBase.MAX_BUTTERFLY_COUNT_IN_TERM;
    public static int BUTTERFLY_REAPPER_TIME = FlowerBedSettingsBase.BUTTERFLY_REAPPER_TIME;

    #endregion

    #region flower

    public static Dictionary<ItemList, Dictionary<ItemList, int>> FLOWER_POP_RATE = FlowerBedSettingsBase.FLOWER_POP_RATE;

    #endregion

    #region Server Setting

    /// <summary>
    /// With a null model the feature is only switched off. The current field values are left as
    /// they were.
    /// </summary>
    public static void SetServerFlowerParameters(ServerParameterModel param = null) {
        if (param == null) {
            IsEnable = false;
            // 機能自体を使わないパラメーター
        } else {
            // This is set before the conversions run, because each helper resets the flag when its
            // list is null. Setting it afterwards would hide that failure.
            IsEnable = true;

            // ORDER_SEED
            ORDER_SEED_RATE = param.ORDER_SEED_RATE;
            ORDER_SEED_TYPE_RATE = _SetDropPerItemList(param.ORDER_SEED_TYPE_RATE);

            // NORMAL_MOLE
            NORMAL_MOLE_SEED_RATE = param.NORMAL_MOLE_SEED_RATE;
            NORMAL_MOLE_PARAM = _SetDropPerItemList(param.NORMAL_MOLE_PARAM);

            // BIG_MOLE
            BIG_MOLE_SEED_RATIO = param.BIG_CRAB_SEED_RATIO;
            BIG_MOLE_MAX_COUNT = param.BIG_CRAB_MAX_COUNT;
            BIG_MOLE_PARAM = _SetDropPerItemList(param.BIG_MOLE_PARAM);

            // NORMAL_CRAB
            NORMAL_CRAB_SEED_RATE = param.NORMAL_CRAB_SEED_RATE;
            NORMAL_CRAB_PARAM = _SetDropPerItemList(param.NORMAL_CRAB_PARAM);

            // BIG_CRAB
            BIG_CRAB_SEED_RATIO = param.BIG_CRAB_SEED_RATIO;
            BIG_CRAB_MAX_COUNT = param.BIG_CRAB_MAX_COUNT;
            BIG_CRAB_PARAM = _SetDropPerItemList(param.BIG_CRAB_PARAM);

            // BUTTERFLY
            BUTTERFLY_APPER_RATE = param.BUTTERFLY_APPER_RATE;
            NORMAL_BUTTERFLY_PARAM = _SetDropPerItemList(param.NORMAL_BUTTERFLY_PARAM);
            BUTTERFLY_APPER_SEED_COUNT = param.BUTTERFLY_APPER_SEED_COUNT;
            MAX_BUTTERFLY_COUNT = param.MAX_BUTTERFLY_COUNT;
            MAX_BUTTERFLY_COUNT_IN_TERM = param.MAX_BUTTERFLY_COUNT_IN_TERM;

            // FLOWER_POP_RATE
            FLOWER_POP_RATE = _SetFlowerPopRate(param.FLOWER_POP_RATE);
        }
        // This runs in both branches, so the cache is cleared even when the feature is being
        // turned off.
        FlowerBedSettingsUtil.I.ClearCache();
    }

    /// <summary>
    /// Copies the entries in order, one DropPerItem per model entry. For example, per 0.3, item 12
    /// and quantity 2 become Per 0.3, Item = the lookup of 12, and Qua 2. An empty list gives an
    /// empty list and leaves the feature on. A null list returns null and turns the feature off.
    /// </summary>
    public static List<DropPerItem> _SetDropPerItemList(List<DropPerItemModel> param) {
        List<DropPerItem> new_item_list = new List<DropPerItem>();

        if (param != null) {
            foreach (DropPerItemModel drop_item in param) {
                DropPerItem item_set = new DropPerItem();
                item_set.Per = drop_item.per;   // 確率
                item_set.Item = ItemUtility.GetItemListById(drop_item.item);  // 種のアイテムID
                item_set.Qua = drop_item.quantity;   // 数

                new_item_list.Add(item_set);
            }
            return new_item_list;
        } else {
            m_IsEnable = false;
            Debug.LogError("Flower Parameter Not Found");
            return null;
        }
    }

    /// <summary>
    /// Builds a map from each seed to the weights of the flowers it can become. For example, seed A
    /// with flowers X=3 and Y=1 gives {A: {X:3, Y:1}}. Dictionary.Add throws on a repeated seed, or
    /// on a flower repeated under one seed.
    /// </summary>
    public static Dictionary<ItemList, Dictionary<ItemList, int>> _SetFlowerPopRate(List<FlowerPopRateModel> param) {
        Dictionary<ItemList, Dictionary<ItemList, int>> new_item_list = new Dictionary<ItemList, Dictionary<ItemList, int>>();

        if(param != null) {
            foreach(FlowerPopRateModel flower in param) {
                ItemList seedId = ItemUtility.GetItemListById(flower.seedId);
                Dictionary<ItemList, int> flowerWeight = new Dictionary<ItemList, int>();
                // A null flowerWeight on any entry makes this foreach throw, and that stops the
                // whole conversion.
                foreach(FlowerWeightModel weight in flower.flowerWeight) {
                    flowerWeight.Add(ItemUtility.GetItemListById(weight.flowerId), weight.weight);
                }
                new_item_list.Add(seedId, flowerWeight);
            }

            return new_item_list;
        } else {
            // Same null handling as _SetDropPerItemList: the feature is turned off and the caller
            // stores null.
            m_IsEnable = false;
            Debug.LogError("Flower Parameter Not Found");
            return null;
        }
    }

    #endregion
}
