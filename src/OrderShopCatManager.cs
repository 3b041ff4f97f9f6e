/*
 * Ties a cat to an order row and decides the special rewards it brings. SetCatParam binds the
 * order, applies saved looks or creates new ones, and keeps saved rewards or rolls new ones
 * through SetSpecialItem. It then starts the cat along the path it is given. SetSpecialItem tries,
 * in order, a ticket, a pickaxe, an event coin, a flower seed and a scoop. For fish orders it then
 * makes a weighted draw from the static lot table that SetLotItemList loads. GetSaveData packs the
 * same state back up for saving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OrderShopCatManager : OrderShopCharaManager
{

    /// <summary>
    /// Cap on rewards per visitor. Ticket and pickaxe are added without checking it, but they come
    /// first, and every later add checks it, so a roll ends with at most two entries.
    /// </summary>
    private const int SPECIAL_ITEM_MAX_COUNT = 2;

    /// <summary>
    /// Lot weights, set only from server data in SetLotItemList, act roughly as the hit chance of
    /// each draw in SetSpecialItem. A weight of 0.5 makes the draw range twice the summed rates, so
    /// about half of all draws hit. A weight of zero or less disables that draw.
    /// </summary>
    public static float LOT_1_WHEIGHT;
    public static float LOT_2_WHEIGHT;

    // キャラの見た目などの情報を返すメソッドます
    public OrderShopModel.VisitorData GetSaveData()
    {
        // The special-item list is shared with the snapshot, not copied, so later changes to it
        // show in the saved data.
        OrderShopModel.VisitorData visitorData = new OrderShopModel.VisitorData();
        visitorData.OrderId = m_OrderId;

        Vector3 position = this.transform.localPosition;

        visitorData.x = position.x;
        visitorData.y = position.y;
        visitorData.z = position.z;
        // Without looks, the color, options and flower color keep VisitorData's defaults.
        if (null != m_CatLooks)
        {
            visitorData.CatColor      = m_CatLooks.m_Color;
            visitorData.OptionList    = m_CatLooks.m_OptionList;
            visitorData.FlowerColor   = m_CatLooks.m_FlowerColor;
        }

        visitorData.SpecialItems  = m_SpecialItemList;
        return visitorData;
    }
    public void SetCatParam(int orderId, OrderShopCharaManager.State state, List<Vector3> positions, CatLooks looks, List<OrderShopModel.SpecialPresent> specialPresents = null)
    {
        m_OrderId = orderId;
        // The order id indexes the order table directly, so it must be a valid row index.
        OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[(int)m_OrderId];

        m_IsFishOrder   = _IsFishOrder  (order);
        m_IsFlowerOrder = _IsFlowerOrder(order);

        if (null != looks)
        {
            m_CatLooks = looks;
            // Reused looks, such as restored ones, are applied again to this cat's option layers.
            m_CatLooks.SetLooks(m_OptionList);
        }
        else
        {
            m_CatLooks = new CatLooks(this);
        }

        // Clearing matters only for a new roll; a passed-in list replaces the field outright and
        // is kept by reference.
        m_SpecialItemList.Clear();
        if (null == specialPresents)
        {
            SetSpecialItem();
        }
        else
        {
            m_SpecialItemList = specialPresents;
        }

        // The body and the MABUTA layer share the looks' color.
        m_Sprite.color = m_CatLooks.m_Color;
        m_OptionList.FindChild("MABUTA").GetComponent<exSprite>().color = m_CatLooks.m_Color;

        SetCharaState(state);
        m_LastPos = base.transform.localPosition;
        // The path is the caller's own list: its first point becomes the current target and is
        // removed from it, so it needs at least one point.
        m_TargetPosList = positions;
        m_TargetPos = m_TargetPosList[0];
        m_TargetPosList.RemoveAt(0);
        m_AfterMoveState = State.WAITSHOP;
        // Per-visitor number from 0 to 1000; Random.value can return both 0 and 1.
        m_RndSeed = Mathf.CeilToInt((Random.value * 1000));
    }

    // JSONファイルからLotList情報を更新する
    public static void SetLotItemList(ServerParameterModel presentInfo = null)
    {
        // JSONファイルにデータが入っていない？
        if (null == presentInfo)
        {
            // デフォルトデータを使用する
            OrderShopCharaManager.LotItemList = ServerParameterModel.GetDefaultItemList();
        }
        else
        {
            // JSONファイルにLotItemListが入っていれば更新する
            if (null != presentInfo.LotItemList)
            {
                // Only entries whose id resolves to a known item are kept; if none resolve, the
                // table is empty and the fish draw can never hit.
                List<ServerParameterModel.LotItem> itemList = new List<ServerParameterModel.LotItem>();
                foreach(ServerParameterModel.LotItem lotItem in presentInfo.LotItemList)
                {
                    if (ItemList.NONE != ItemUtility.GetItemListById(lotItem.itemId))
                    {
                        itemList.Add(lotItem);
                    }
                }

                OrderShopCharaManager.LotItemList = itemList;
            }

            // The weights are read even when the server sends no item list; with no server data at
            // all they keep their current values.
            OrderShopCatManager.LOT_1_WHEIGHT = (float)presentInfo.LotRate_1;
            OrderShopCatManager.LOT_2_WHEIGHT = (float)presentInfo.LotRate_2;
        }
    }

    private void SetSpecialItem() {
        OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[(int)m_OrderId];

        //引換増加券
        if (Random.value < GetAxRate()) {
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent {
                ItemId = (int)ItemList.AX,
                ItemCount = 1
            });
        }

        //ツルハシ
        if (Random.value < _GetPickaxeRate()) {
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent {
                ItemId = (int)ItemList.PICKAX,
                ItemCount = 1
            });
        }

        // イベント通貨
        if (EventController.IS_SNOOPY_COIN_CAMPAIGN &&
            m_SpecialItemList.Count < OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT &&
            Random.value < this._GetEventCurrencyRate()) {
            // The coin count comes from the shop-level rate table and is truncated to an int.
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent {
                ItemId = (int)ItemList.SNOOPYCOIN,
                ItemCount = (int)this._GetEventCurrencyCount()
            });
        }

        // お花の種
        if (m_SpecialItemList.Count < OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT &&
            TutorialController.IsTutorialEnd("LetsFlower") &&
            Random.value < this._GetFlowerSeedRate()) {
            // Seed type and count come from the flower bed settings lottery.
            Pair<ItemList, int> seedPair = FlowerBedSettingsUtil.I.LotOrderSeed();
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent {
                ItemId = (int)seedPair.Key,
                ItemCount = seedPair.Value,
            });
        }

        // 探検のスコップ
        if (m_SpecialItemList.Count < OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT &&
            TutorialController.IsTutorialEnd("LetsExplorer") &&
            Random.value < this._GetExplorerScoopRate()) {
            Pair<ItemList, int> scoopPair = ExplorerParameterSettingsUtil.I.LotOrderScoop();
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent {
                ItemId = (int)scoopPair.Key,
                ItemCount = scoopPair.Value,
            });
        }

        //スペシャルアイテム(店レベルに応じて)
        int shopLevel = ShopLevelController.GetShopLevel();
        // The fish draw needs a non-negative shop level; if no table is loaded yet, it falls back
        // to the default list.
        if (0 <= shopLevel && _IsFishOrder(order)) {
            if (null == OrderShopCharaManager.LotItemList)
            {
                SetLotItemList();
            }

            // Only items whose master row exists and is unlocked take part, so the summed rates
            // grow as the player unlocks items.
            List<ServerParameterModel.LotItem> lotItemList =
                OrderShopCharaManager.LotItemList.Where(lot =>
                {
                    ItemListParam.InnerClass item = GameController.sInstance.m_ItemList.Param[GameController.GetEnumCountByObjectId(lot.itemId)];
                    if (null == item)
                    {
                        return false;
                    }
                    return item.IsUnlocked();
                }).ToList();

            // WEIGHT 値を元に抽選処理
            float sum = 0;
            foreach (ServerParameterModel.LotItem lotItem in lotItemList) {
                sum += lotItem.rate;
            }
            
            // Example: rates 30 and 70 give a sum of 100, and LOT_1 of 0.5 draws lotValue from 0
            // to 200, which hits below 100. A weight of 0 or less sets the value to sum*2, which
            // can never hit.
            float lotValue = (0 < OrderShopCatManager.LOT_1_WHEIGHT) ?
                Random.Range(0f, sum / OrderShopCatManager.LOT_1_WHEIGHT) : sum * 2;
            // Draw 2 starts at draw 1's value, so it is never lower than it.
            float lotValue2 = (0 < OrderShopCatManager.LOT_2_WHEIGHT) ?
                Random.Range(lotValue, sum / OrderShopCatManager.LOT_2_WHEIGHT) : sum * 2;

            if (lotValue < sum || lotValue2 < sum) {
                float now = 0;
                bool isItem = false;
                // Walks the cumulative rates. With rates 30 and 70, a lotValue of 45 passes the
                // first bound of 30 and is picked at 100, the second item.
                foreach (ServerParameterModel.LotItem lotItem in lotItemList) {
                    now += lotItem.rate;

                    // Once an item is picked, the next iteration stops the walk, so only one item
                    // type is drawn.
                    if (OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT <= m_SpecialItemList.Count || isItem) {
                        break;
                    }

                    if (m_SpecialItemList.Count < OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT && lotValue < now && false == isItem)
                    {
                        m_SpecialItemList.Add(new OrderShopModel.SpecialPresent
                        {
                            ItemId = GameController.GetEnumCountByObjectId(lotItem.itemId),
                            ItemCount = lotItem.count,
                            HideIcon = true,
                        });
                        isItem = true;
                    }

                    // Draw 2 can only add in the iteration that picked an item. It adds a second
                    // copy of that item when lotValue2 is also below that item's upper bound.
                    if (m_SpecialItemList.Count < OrderShopCatManager.SPECIAL_ITEM_MAX_COUNT && lotValue2 < now)
                    {
                        // それと同一アイテムの場合のみ２を入れる
                        if (isItem)
                        {
                            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent
                            {
                                ItemId = GameController.GetEnumCountByObjectId(lotItem.itemId),
                                ItemCount = lotItem.count,
                                HideIcon = true,
                            });
                        }
                    }
                }
            }
        }

        // When nothing was won, one entry with ItemId -1 and no count is added, so after a roll
        // the list holds one or two entries.
        if (0 == m_SpecialItemList.Count)
        {
            m_SpecialItemList.Add(new OrderShopModel.SpecialPresent
            {
                ItemId = -1,
            });
        }
    }
    
    private float _GetSpecialItemGetRate(ItemList item) {
        // Every item routed through here (ticket, pickaxe, coin) has a zero rate and count until
        // the "Ax" tutorial is done.
        if (TutorialController.IsTutorialEnd("Ax")) {
            return this.GetItemRate(item);
        }

        return 0f;
    }

    private float _GetSpecialItemGetCount(ItemList item) {
        if (TutorialController.IsTutorialEnd("Ax")) {
            return this.GetItemCount(item);
        }

        return 0f;
    }

    private float GetItemRate(ItemList item) {
        int shopLevel = ShopLevelController.GetShopLevel();
        if (shopLevel < 0) {
            return 0f;
        }

        SpecialPresentRateParam specialPresentRateParam = GameController.sInstance.m_SpecialPresentRateList;
        // Expects one rate row per item. SingleOrDefault throws if two rows match; if none match
        // it returns null and the next line throws.
        SpecialPresentRateParam.InnerClass specialPresentRate = specialPresentRateParam.Param
            .SingleOrDefault(c => c.ItemName == item);

        // Rate lists are indexed by shop level, so they need an entry for every level the player
        // can reach.
        return specialPresentRate.RateList[shopLevel];
    }

    private float GetItemCount(ItemList item) {
        int shopLevel = ShopLevelController.GetShopLevel();
        if (shopLevel < 0) {
            return 0f;
        }

        SpecialPresentRateParam specialPresentRateParam = GameController.sInstance.m_SpecialPresentRateList;
        SpecialPresentRateParam.InnerClass specialPresentRate = specialPresentRateParam.Param
            .SingleOrDefault(c => c.ItemName == item);

        // The count is a random value between the level's min and max.
        return Random.Range(specialPresentRate.MinCountList[shopLevel], specialPresentRate.MaxCountList[shopLevel]);
    }

    private float GetAxRate() {
        return this._GetSpecialItemGetRate(ItemList.AX);
    }

    private float _GetPickaxeRate() {
        return this._GetSpecialItemGetRate(ItemList.PICKAX);
    }

    private float _GetFlowerSeedRate() {
        // Seed and scoop rates are fixed settings, not based on shop level, and not gated by the
        // "Ax" tutorial.
        return FlowerBedSettings.ORDER_SEED_RATE;
    }

    private float _GetExplorerScoopRate() {
        return ExplorerParameterSettings.ORDER_SCOOP_RATE;
    }

    private float _GetEventCurrencyRate() {
        return this._GetSpecialItemGetRate(ItemList.SNOOPYCOIN);
    }

    private float _GetEventCurrencyCount() {
        return this._GetSpecialItemGetCount(ItemList.SNOOPYCOIN);
    }

    private bool _IsFishOrder(OrderList.InnerClass order) {
        // Checks all six order slots; a slot whose name has no item row is skipped, and the first
        // fish-shop item returns true.
        List<ItemList> itemList = new List<ItemList>();
        itemList.Add(order.Order_0);
        itemList.Add(order.Order_1);
        itemList.Add(order.Order_2);
        itemList.Add(order.Order_3);
        itemList.Add(order.Order_4);
        itemList.Add(order.Order_5);

        foreach (ItemList item in itemList) {
            ItemListParam.InnerClass tmp = null;
            if (GameController.TryGetItemByName(item.ToString(), out tmp)) {
                if (tmp.ShopType == ShopType.FISH) {
                    return true;
                }
            }
        }

        return false;
    }

    private bool _IsFlowerOrder(OrderList.InnerClass order) {
        // Same scan as _IsFishOrder, but it looks for a flower-shop item.
        List<ItemList> itemList = new List<ItemList>();
        itemList.Add(order.Order_0);
        itemList.Add(order.Order_1);
        itemList.Add(order.Order_2);
        itemList.Add(order.Order_3);
        itemList.Add(order.Order_4);
        itemList.Add(order.Order_5);

        foreach (ItemList item in itemList) {
            ItemListParam.InnerClass tmp = null;
            if (GameController.TryGetItemByName(item.ToString(), out tmp)) {
                if (tmp.ShopType == ShopType.FLOWER) {
                    return true;
                }
            }
        }

        return false;
    }
}
