/*
 * Tracks which decoration items belong to limited-time events and switches each item's shop
 * category in the shared item table between SEASON and NONSEASON. All state lives in static
 * HashSets. The static constructor fills the two new-year tables once. The other two event tables
 * and the campaign table are rebuilt from EventController lists whenever those lists are non-null.
 * Every switching method reads GameController.sInstance.m_ItemList and indexes its Param array
 * with the enum value cast to int, so the item table must be loaded before any of them run. The
 * Check and UpdateShopType methods choose the direction from EventController's IS_ACTIVE flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CampaignDecoPartsController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 場旗回収イベント1でだけ有効なアイテムリスト
    /// </summary>
    private static HashSet<ItemList> newYearDecoPartsTable = new HashSet<ItemList>();

    /// <summary>
    /// 場旗回収イベント1,2ともに有効なアイテムリスト
    /// </summary>
    private static HashSet<ItemList> newYearDecoPartsLeftTable = new HashSet<ItemList>();

    /// <summary>
    /// スヌーピーデコパーツ有効時に、ショップに表示する
    /// </summary>
    private static HashSet<ItemList> snoopyDecoPartsTable = new HashSet<ItemList>();

    /// <summary>
    /// 担任指名フェスデコパーツ有効時に、ショップに表示する
    /// </summary>
    private static HashSet<ItemList> funassyiDecopartsTable = new HashSet<ItemList>();

    /// <summary>
    /// イベント終了後もデータを残して置くイベントの情報
    /// </summary>
    private static HashSet<ItemList> m_EnableCampaingDecoparts = new HashSet<ItemList>();

    /// <summary>
    /// 始めのセットアップ
    /// </summary>
    static CampaignDecoPartsController()
    {
        // 場旗回収イベント1で有効になるアイテムのセットアップ
        newYearDecoPartsTable.Add(ItemList.FUJISAN);             // 富士山
        // The items that are also added to newYearDecoPartsLeftTable below stay in this set, so
        // NewYearDecoPartsToNonSeason resets them together with the rest.
        newYearDecoPartsTable.Add(ItemList.SHRINE);              // 神社
        newYearDecoPartsTable.Add(ItemList.TURRET2);             // 奉納用械車
        newYearDecoPartsTable.Add(ItemList.KADOMATSU);           // 正月飾り
        newYearDecoPartsTable.Add(ItemList.STUFFEDSHEEP);        // 羊のぬいぐるみ
        newYearDecoPartsTable.Add(ItemList.MORTARANDMALLET2);    // 奉納用太鼓櫓
        newYearDecoPartsTable.Add(ItemList.REDANDWHITECURTAIN);  // 紅白幕
        newYearDecoPartsTable.Add(ItemList.KOTATSU);             // こたつ
        newYearDecoPartsTable.Add(ItemList.TATAMI);              // 畳
        newYearDecoPartsTable.Add(ItemList.TATAMI2);             // 長畳
        newYearDecoPartsTable.Add(ItemList.ROUNDRICECAKE);       // 鏡餅

        // 場旗回収イベント1,2​で有効になるアイテムのセットアップ
        newYearDecoPartsLeftTable.Add(ItemList.FUJISAN);    // 富士山
        // This subset is the only table NewYearDecoPartsToSeason walks.
        newYearDecoPartsLeftTable.Add(ItemList.TATAMI);     // 畳
        newYearDecoPartsLeftTable.Add(ItemList.TATAMI2);    // 長畳
    }

    /// <summary>
    /// These properties return the live sets, not copies. The Check methods replace the fields with
    /// new sets, so a reference fetched earlier stops reflecting what later switching calls touch.
    /// </summary>
    public static HashSet<ItemList> SnoopyDecoPartsTable
    {
        get { return snoopyDecoPartsTable; }
    }
    public static HashSet<ItemList> FunassyiDecoPartsTable
    {
        get { return funassyiDecopartsTable; }
    }

    public static HashSet<ItemList> CampaingDecoPartsTable
    {
        get { return m_EnableCampaingDecoparts; }
    }

    /// <summary>
    /// 場旗回収イベント1 デコパーツをシーズンに変更
    /// </summary>
    public static void NewYearDecoPartsToSeason()
    {
        // Only the items in the left table (FUJISAN, TATAMI, TATAMI2) become SEASON here. The
        // NonSeason counterpart resets the whole newYearDecoPartsTable, so the other items keep
        // whatever ShopType they already had.
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in newYearDecoPartsLeftTable)
        {
            // The enum value is used directly as the Param index, so a value outside Param's range
            // throws here.
            itemList.Param[(int)itemId].ShopType = ShopType.SEASON;
        }
    }

    /// <summary>
    /// 場旗回収イベント1 デコパーツを非シーズンに変更
    /// </summary>
    public static void NewYearDecoPartsToNonSeason()
    {
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in newYearDecoPartsTable)
        {
            itemList.Param[(int)itemId].ShopType = ShopType.NONSEASON;
        }
    }

    /// <summary>
    /// スヌーピー デコパーツをシーズンに変更
    /// </summary>
    public static void SnoopyDecoPartsToSeason()
    {
        // The set stays empty until CheckSnoopyDecoparts fills it, so calling this first changes
        // nothing.
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in snoopyDecoPartsTable)
        {
            itemList.Param[(int)itemId].ShopType = ShopType.SEASON;
        }
    }

    /// <summary>
    /// スヌーピー デコパーツを非シーズンに変更
    /// </summary>
    public static void SnoopyDecoPartsToNonSeason()
    {
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in snoopyDecoPartsTable)
        {
            itemList.Param[(int)itemId].ShopType = ShopType.NONSEASON;
        }
    }

    /// <summary>
    /// 担任イベント デコパーツをシーズンに変更
    /// </summary>
    public static void FunassyiDecoPartsToSeason()
    {
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in funassyiDecopartsTable)
        {
            itemList.Param[(int)itemId].ShopType = ShopType.SEASON;
        }
    }

    /// <summary>
    /// 担任イベント デコパーツを非シーズンに変更
    /// </summary>
    public static void FunassyiDecoPartsToNonSeason()
    {
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        foreach (ItemList itemId in funassyiDecopartsTable)
        {
            itemList.Param[(int)itemId].ShopType = ShopType.NONSEASON;
        }
    }

    /// <summary>
    /// サーバーから来た情報で、アイテムのショップ情報を更新
    /// </summary>
    public static void ShopDecoPartsUpdate(int itemId, bool isSeason)
    {
        // Unlike the table-driven methods, itemId here is a raw Param index and is written without
        // a range check.
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        if(isSeason)
        {
            itemList.Param[itemId].ShopType = ShopType.SEASON;
        }
        else
        {
            itemList.Param[itemId].ShopType = ShopType.NONSEASON;
        }
    }

    /// <summary>
    /// ロード時にイベントで貰ったデコパーツの確認を行う(タイトル→ゲームに行った時しか実行されない)
    /// </summary>
    public static void SaveDataCheck()
    {

    }

    /// <summary>
    /// スヌーピーイベントでもらったデコパーツのロード・ショップへの情報を変更を行う(タイトルシーン始め時に呼ぶ)
    /// </summary>
    public static void CheckSnoopyDecoparts()
    {
        // イベント終了後にデータを反映させない
        if ((EventController.SNOOPY_DECOPARTS_ITEM_LIST == null) && (snoopyDecoPartsTable.Count == 0)) { return; }

        // A null list at this point means the set still holds items from an earlier call. That set
        // is kept and only reapplied below. For example, three kept items with the active flag
        // false are all set to NONSEASON.
        if (EventController.SNOOPY_DECOPARTS_ITEM_LIST != null)
        {   
            var itemListParam = GameController.sInstance.m_ItemList;
            
            //複数アイテム取得
            snoopyDecoPartsTable = new HashSet<ItemList>();

            // Each server id is matched against ObjectId across every Param row, and the
            // ObjectName of each matching row is added. Duplicates collapse in the set, and an id
            // with no matching row adds nothing.
            foreach (var model in EventController.SNOOPY_DECOPARTS_ITEM_LIST)
            {
                foreach (var item in itemListParam.Param.Where(c => c.ObjectId == model.id).Select(c => c.ObjectName))
                {
                    Debug.Log("item:" + item);
                    snoopyDecoPartsTable.Add(item);
                }
            }
        }

        Debug.Log("EventController.IS_ACTIVE_SNOOPY_DECOPARTS:" + EventController.IS_ACTIVE_SNOOPY_DECOPARTS);

        // This runs on both paths above, so the shop type follows the current active flag whether
        // the set was just rebuilt or reused.
        if (EventController.IS_ACTIVE_SNOOPY_DECOPARTS)
        {
            // ショップで、季節限定に表示する
            SnoopyDecoPartsToSeason();
        }
        else
        {
            // ショップで、非季節限定に表示する
            SnoopyDecoPartsToNonSeason();
        }
    }

    /// <summary>
    /// 担任イベントでもらったデコパーツのロード・ショップへの情報を変更を行う(タイトルシーン始め時に呼ぶ)
    /// </summary>
    public static void CheckFunassyiDecoparts()
    {
        // イベント終了後にデータを反映させない
        if ((EventController.FUNASSYI_DECOPARTS_ITEM_LIST == null) && (funassyiDecopartsTable.Count == 0)) { return; }

        // The set was filled by an earlier call, so it is reused as is when the server list is
        // null.
        if (EventController.FUNASSYI_DECOPARTS_ITEM_LIST != null)
        {
            var itemListParam = GameController.sInstance.m_ItemList;

            //複数アイテム取得
            funassyiDecopartsTable = new HashSet<ItemList>();

            foreach (var model in EventController.FUNASSYI_DECOPARTS_ITEM_LIST)
            {
                // The set was replaced just before this loop, so items that are missing from the
                // new server list are no longer switched by later calls.
                foreach (var item in itemListParam.Param.Where(c => c.ObjectId == model.id).Select(c => c.ObjectName))
                {
                    Debug.Log("item:" + item);
                    funassyiDecopartsTable.Add(item);

                }
            }
        }

        if (EventController.IS_ACTIVE_FUNASSYI_DECOPARTS)
        {
            // ショップで、季節限定に表示する
            FunassyiDecoPartsToSeason();
        }
        else
        {
            // ショップで、非季節限定に表示する
            FunassyiDecoPartsToNonSeason();
        }
    }

    //サーバーから取ってきたキャンペーンデコパーツの情報をロード
    public static void UpdateShopTypeCampaingDecoparts()
    {
        // イベント終了後にデータを反映させない
        if ((EventController.CAMPAIGN_DECOPARTS_ITEM_LIST == null) && (m_EnableCampaingDecoparts.Count == 0)) { return; }

        // The item table is read even when the set is empty, in which case the loop at the end
        // does nothing.
        ItemListParam itemList = GameController.sInstance.m_ItemList;

        // サーバー受信時に以下が実行される
        if (EventController.CAMPAIGN_DECOPARTS_ITEM_LIST != null)
        {
            // いつイベントが終わってもいいように毎回リストを初期化
            m_EnableCampaingDecoparts = new HashSet<ItemList>();
            // Here model.id is cast straight to ItemList instead of being looked up by ObjectId,
            // so the server id must equal the enum value that indexes Param.
            foreach (ShopDecoPartsModel model in EventController.CAMPAIGN_DECOPARTS_ITEM_LIST)
            {
                ItemList item = (ItemList)model.id;
                m_EnableCampaingDecoparts.Add(item);
            }
        }

        // ここでショップの情報を更新
        // ゲームに入るたびに実行
        foreach (ItemList ItemId in m_EnableCampaingDecoparts)
        {
            // The active flag is re-read for every item, so all items in the set end with the same
            // ShopType.
            if (EventController.IS_ACTIVE_CAMPAIGN_DECOPARTS)
            {
                itemList.Param[(int)ItemId].ShopType = ShopType.SEASON;
            }
            else
            {
                itemList.Param[(int)ItemId].ShopType = ShopType.NONSEASON;
            }
        }
    }
}
