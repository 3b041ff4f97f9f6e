//--------------------------------------------
// Ex2D Game of Cat
// EventController.cs
// 実行時のイベント系
//--------------------------------------------

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Nyanko;


/// <summary>
/// Holds the game's event and campaign state as static fields and a per-player table of event
/// currency, and keeps that state current while the game runs. Initialize stores the instance in
/// sInstance and resets every static to its default. SetServerEventParameters then copies a server
/// response into those fields, updates signboards, shop badges and saved shop lists, and refreshes
/// the event-currency UI. Each frame, Update counts the remaining-time fields down toward zero,
/// recomputes the active flags from them and from the player's level, and pushes the free-accessory
/// list to AccessoryManager. The static helpers read sInstance, so they need Initialize to have run
/// first.
/// </summary>
public class EventController : EL_Singleton<EventController>
{
	// イベント用データ定義
#region [EVENT] データ

	public static EventController		sInstance;

    // キャンペーン定数
    public static float COIN_INCREASE_MIN_RATE = 0;		// コイン増量キャンペーンの下限値（％）
    /// <summary>
    /// Read together with COIN_INCREASE_MIN_RATE by CheckCampaignFlag; the campaign can only be
    /// active when both rates are above zero.
    /// </summary>
    public static float COIN_INCREASE_MAX_RATE = 0;		// コイン増量キャンペーンの上限値（％）
    /// <summary>
    /// Recomputed on every frame by CheckCampaignFlag, so a value written here from the server
    /// lasts only until the next Update.
    /// </summary>
    public static bool IS_COIN_INCREASE_CAMPAIGN = false;	// コイン増量キャンペーン中かどうか
    /// <summary>
    /// Seconds; Update lowers it by the frame time and CheckCampaignFlag treats zero or less as
    /// ended.
    /// </summary>
    public static float CAMPAIGN_TIME_REMAINING = 0;									// コイン増量キャンペーンの残り時間（s）
    /// <summary>
    /// Compared with the player's level in CheckCampaignFlag; a level equal to this value is enough
    /// to take part.
    /// </summary>
    public static float LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN = 10.0f;	// キャンペーンに参加可能なレベル

    // フィッシングイベント定数
    public static bool IS_FISHING_CAMPAIGN = false;	// フィッシングキャンペーン中かどうか
    /// <summary>
    /// Passed to FishingController.CheckFishingEventNumber whenever server parameters are applied;
    /// both reset paths put it back to 1.
    /// </summary>
    public static int FISHING_EVENT_VERSION = 1; // フィッシングイベント回数
    /// <summary>
    /// Seconds left; CheckFishingEventFlag turns the fishing flag on only while this is above zero.
    /// </summary>
    public static float FISHING_EVENT_TIME_REMAINING = 0;								// フィッシングイベントの残り時間（s）
    /// <summary>
    /// Has no initializer; InitCampaignParameter fills it with getDefaultAimValueArray before any
    /// server data arrives.
    /// </summary>
    public static int[] FISHING_EVENT_AIM_VALUE_ARRAY;	// フィッシングイベント目標値

    public static int Fishing_Event_Score = 0; // フィッシングイベントスコア（2011ニャンバーガー）

    // フィッシングイベント片付け系
    public Dictionary<int, int> m_CurrencyData = new Dictionary<int, int>();

    // ファンタジーオリンピックイベント通貨
    public Dictionary<string, int> m_NewCurrencyData = new Dictionary<string, int>();
  
    /// <summary>
    /// Builds a new five-entry array on each call, so a caller that changes the result does not
    /// alter the defaults handed out later.
    /// </summary>
    public static int[] getDefaultAimValueArray()
    {
        // フィッシングイベントで釣れるねこの目標値（デフォルト値）
        int[] defaultAimValueArray = { 1000000000,
                                       1000000000,
                                       1000000000,
                                       1000000000,
                                       1000000000};
        return defaultAimValueArray;
    }

    // 追加キャンペーン情報
    // 新年デコパーツキャンペーンが開催中かどうか
    public static bool IS_ACTIVE_NEW_YEAR_DECOPARTS = false;

    // スヌーピーデコパーツキャンペーンが開催中かどうか
    public static bool IS_ACTIVE_SNOOPY_DECOPARTS = false;
    // スヌーピーデコパーツキャンペーンの残り時間
    public static float SNOOPY_DECOPARTS_TIME_REMAINING = 0;
    // スヌーピーデコパーツキャンペーンの終了日
    public static string SNOOPY_DECOPARTS_END_DATE = string.Empty;
    // スヌーピーデコパーツキャンペーンの内容
    public static List<CampaignDecoPartsModel> SNOOPY_DECOPARTS_ITEM_LIST = null;
    // スヌーピーチケットイベントが開催中かどうか
    public static bool IS_SNOOPY_COIN_CAMPAIGN = false;
    // スヌーピーチケットイベントの終了日
    public static string SNOOPY_COIN_CAMPAIGN_END_DATE = "2015-03-09 16:00:00";
    // スヌーピーチケットイベントのデコパーツセットID
    public static int TICKET_EVENT_ID = 0;

    // フナッシーデコパーツキャンペーンが開催中かどうか
    public static bool IS_ACTIVE_FUNASSYI_DECOPARTS = false;
    // フナッシーデコパーツキャンペーンの残り時間
    public static float FUNASSYI_DECOPARTS_TIME_REMAINING = 0;
    // フナッシーデコパーツキャンペーンの終了日
    public static string FUNASSYI_DECOPARTS_END_DATE = string.Empty;
    // フナッシーデコパーツキャンペーンの内容
    public static List<CampaignDecoPartsModel> FUNASSYI_DECOPARTS_ITEM_LIST = null;

    // その他キャンペーン用デコパーツキャンペーンが開催中かどうか
    public static bool IS_ACTIVE_CAMPAIGN_DECOPARTS = false;
    // キャンペーン用デコパーツキャンペーンの名称
    public static string CAMPAIGN_DECOPARTS_NAME = string.Empty;
    // その他キャンペーンデコパーツキャンペーンの残り時間
    public static float CAMPAIGN_DECOPARTS_TIME_REMAINING = 0;
    // その他キャンペーンデコパーツキャンペーンの内容
    public static List<ShopDecoPartsModel> CAMPAIGN_DECOPARTS_ITEM_LIST = null;

    // コインボーナスイベント
    public static bool IS_ORDER_REWARD_BONUS_EVENT = false;
    /// <summary>
    /// Seconds; Update counts it down and CheckOrderRewardBonusEventFlag reads it to set
    /// IS_ORDER_REWARD_BONUS_EVENT.
    /// </summary>
    public static float ORDER_REWARD_BONUS_EVENT_REMAINING = 0;
    /// <summary>
    /// While null, IsOrderRewardBonusEvent returns false for every order.
    /// </summary>
    public static List<OrderItemModel> ORDER_REWARD_BONUS_TARGET_ITEMS = null;

    // 無料装飾品
    public static List<BuyableAccessoryListModel> SHOP_ACCESSORY = new List<BuyableAccessoryListModel>()
    {
        new BuyableAccessoryListModel(1486, true, float.MaxValue)
    };

    // お花ポイントイベント
    public static FlowerPointEventModel FLOWER_POINT_EVENT = new FlowerPointEventModel();

    // たんけんポイントイベント
    public static ExplorerPointEventModel EXPLORER_POINT_EVENT = new ExplorerPointEventModel();

    // フナッシー旅行イベント
    public static FunassyiOrderEventModel FUNASSYIORDER_EVENT = new FunassyiOrderEventModel();

    // フナッシー梨交換イベント
    public static FunassyiPearEventModel FUNASSYI_PEAR_EVENT = new FunassyiPearEventModel();

    // ペペ旅行イベント
    public static PKidsOrderEventModel PKIDSORDER_EVENT = new PKidsOrderEventModel();

    // ペペメダル交換会
    public static PKidsCoinEventModel PKIDS_COIN_EVENT = new PKidsCoinEventModel();

    // イベント看板表示フラグ
    public static bool IS_EVENT_BOARD_ENABLE = false;

    // イベント風船表示フラグ
    public static bool IS_EVENT_BALLOON_ENABLE = false;

	/// <summary>
	/// アイテムの個数を増減させます
	/// </summary>
	/// <param name="id">増減させたいアイテムのid</param>
	/// <param name="count">増減させたい量</param>
	public static void AddEventCurrency(int id, int count)
	{
        // Balances live in m_NewCurrencyData under the id's decimal text, so id 12 is stored under
        // the key "12".
        string key = id.ToString();
		// A negative count lowers the balance, and nothing here stops it from going below zero:
		// holding 5 and adding -8 stores -3.
		int sum = count + GetEventCurrency(id);
		if(sInstance.m_NewCurrencyData.ContainsKey(key))
		{
            sInstance.m_NewCurrencyData[key] = sum;
		}
		else
		{
            // For a new key the stored count equals sum, because GetEventCurrency reads 0 for an
            // absent key.
            sInstance.m_NewCurrencyData.Add(key, count);
		}

		// The UI counter for this id is refreshed on every call, both for gains and for spends.
		UIController.SetEventCurrency(id);
		
		// Only decreases schedule a save for the next frame. For example, adding -3 to a balance
		// of 5 stores 2 and saves, while adding +3 saves nothing here.
		if(count < 0)
		{
			AutoSave.SaveWhenNextFrame();
		}
	}

	/// <summary>
	/// アイテムを所持しているか調べます
	/// </summary>
	/// <returns>アイテム個数</returns>
	/// <param name="id">アイテムID</param>
	public static int GetEventCurrency(int id)
	{
        // Looks up the same string key that AddEventCurrency writes, and reads 0 when the id has
        // never been added.
        string key = id.ToString();
		if(sInstance.m_NewCurrencyData.ContainsKey(key))
		{
            return sInstance.m_NewCurrencyData[key];
		}
				
		return 0;
	}
	
	/// <summary>
	/// The price is added to the balance, so a cost is passed as a negative number: holding 10 with
	/// price -12 gives -2, which is false, and price -10 gives 0, which is true.
	/// </summary>
	public static bool HasEventCurrency(int id, int price)
	{
        string key = id.ToString();

        if (sInstance.m_NewCurrencyData.ContainsKey(key))
        {
            return (0 <= sInstance.m_NewCurrencyData[key] + price);
        }

        // An id with no entry gives false for every price, zero or positive included.
        return false;
	}

    /// <summary>
    /// EventCurrencyModelを受け取り、デシリアライズした結果をセットします
    /// </summary>
    public static void SetEventCurrencyModel(EventCurrencyModel model)
    {
        // The field takes the model's dictionary itself, so later changes to model.data show up
        // here too; ConvertRecord is what moves these int-keyed entries into the string-keyed
        // table that the currency methods read.
        sInstance.m_CurrencyData = model.data;
    }

    /// <summary>
    /// アイテム一覧からモデルクラスを作成したします
    /// </summary>
    public static EventCurrencyModel GetEventCurrencyModel()
    {
        EventCurrencyModel result = new EventCurrencyModel();
        // The result wraps the live dictionary rather than a copy, so serializing it reflects the
        // table at that moment.
        result.data = sInstance.m_CurrencyData;
        return result;
    }

    /// <summary>
    /// 通貨サーバー保存形式から利用形式に変更する
    /// </summary>
    public static void ConvertRecord()
    {
        // Copies each int-keyed legacy entry into m_NewCurrencyData under its decimal-text key.
        foreach (KeyValuePair<int, int> data in sInstance.m_CurrencyData)
        {
            // An existing string-keyed entry wins: with legacy {3: 5} and current {"3": 2}, the
            // balance stays 2.
            if (!sInstance.m_NewCurrencyData.ContainsKey(data.Key.ToString()))
            {
                sInstance.m_NewCurrencyData.Add(data.Key.ToString(), data.Value);
            }
        }
        // The legacy table is emptied afterwards, so running the conversion again adds nothing
        // new.
        sInstance.m_CurrencyData = new Dictionary<int, int>();
    }

    // NewEventCurrencyModelを受け取り、デシリアライズした結果をセットします
    public static void SetNewEventCurrencyModel(NewEventCurrencyModel model)
    {
        // As with SetEventCurrencyModel, this replaces the whole table with the model's
        // dictionary; every balance that was held before is dropped.
        sInstance.m_NewCurrencyData = model.data;
    }

    // 通貨一覧からモデルクラスを作成したします
    public static NewEventCurrencyModel GetNewEventCurrencyModel()
    {
        NewEventCurrencyModel result = new NewEventCurrencyModel();
        // Hands out the live string-keyed table that AddEventCurrency and GetEventCurrency use.
        result.data = sInstance.m_NewCurrencyData;
        return result;
    }

#endregion

    // キャンペーン初期化
    public void InitCampaignParameter()
    {
        // コイン増量キャンペーン
        COIN_INCREASE_MIN_RATE = 0;
        // Called from Initialize, before any server values are applied, to put every static back
        // to the value it has at its declaration.
        COIN_INCREASE_MAX_RATE = 0;
        IS_COIN_INCREASE_CAMPAIGN = false;
        CAMPAIGN_TIME_REMAINING = 0;
        LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN = 10;
        // フィッシングイベント
        IS_FISHING_CAMPAIGN = false;
        FISHING_EVENT_VERSION = 1;
        FISHING_EVENT_TIME_REMAINING = 0;
        // A fresh default array, so aims from an earlier server response do not carry over.
        FISHING_EVENT_AIM_VALUE_ARRAY = getDefaultAimValueArray(); // フィッシングイベントで釣れるねこの目標値（デフォルト値）
        // スヌーピーデコパーツ
        IS_ACTIVE_SNOOPY_DECOPARTS = false;
        SNOOPY_DECOPARTS_TIME_REMAINING = 0;
        SNOOPY_DECOPARTS_END_DATE = string.Empty;
        SNOOPY_DECOPARTS_ITEM_LIST = null;

        // Only this reset discards the player's event-currency tables; ResetCampaignParameter
        // leaves both of them as they are.
        m_CurrencyData = new Dictionary<int, int>();
        m_NewCurrencyData = new Dictionary<string, int>();

        // スヌーピーチケット
        IS_SNOOPY_COIN_CAMPAIGN = false;
        TICKET_EVENT_ID = 0;

        // フナッシーデコパーツ
        IS_ACTIVE_FUNASSYI_DECOPARTS = false;
        FUNASSYI_DECOPARTS_TIME_REMAINING = 0;
        FUNASSYI_DECOPARTS_END_DATE = string.Empty;
        FUNASSYI_DECOPARTS_ITEM_LIST = null;
        // Runs after the Funassyi fields are cleared, so it works from the cleared state.
        CampaignDecoPartsController.CheckFunassyiDecoparts();

        // その他キャンペーン用デコパーツ
        IS_ACTIVE_CAMPAIGN_DECOPARTS = false;
        CAMPAIGN_DECOPARTS_NAME = string.Empty;
        CAMPAIGN_DECOPARTS_TIME_REMAINING = 0;
        CAMPAIGN_DECOPARTS_ITEM_LIST = null;
        // Likewise runs only after the other campaign deco fields have been cleared.
        CampaignDecoPartsController.UpdateShopTypeCampaingDecoparts();

        // コインボーナスイベント
        IS_ORDER_REWARD_BONUS_EVENT = false;
        ORDER_REWARD_BONUS_EVENT_REMAINING = 0;

        // スヌーピデコパーツのデコの追加
        CampaignDecoPartsController.CheckSnoopyDecoparts();

        //花壇
        FlowerBedSettingsModel.IsEnable = false;

        // Clearing the target list makes IsOrderRewardBonusEvent false for every order until the
        // server sends a new list.
        ORDER_REWARD_BONUS_TARGET_ITEMS = null;

        // お花ポイントイベント
        FLOWER_POINT_EVENT = new FlowerPointEventModel();

        // たんけんポイントイベント
        EXPLORER_POINT_EVENT = new ExplorerPointEventModel();

        // ファンタジーオリンピックイベント
        FUNASSYIORDER_EVENT = new FunassyiOrderEventModel();

        // フナッシー梨交換イベント
        FUNASSYI_PEAR_EVENT = new FunassyiPearEventModel();

        // ペペ旅行イベント
        PKIDSORDER_EVENT = new PKidsOrderEventModel();

        // ペペメダル交換会
        PKIDS_COIN_EVENT = new PKidsCoinEventModel();

        // イベント看板表示フラグ
        IS_EVENT_BOARD_ENABLE = false;

        // イベント風船表示フラグ
        IS_EVENT_BALLOON_ENABLE = false;
    }

    // キャンペーン再設定
    public void ResetCampaignParameter()
    {
        // コイン増量キャンペーン
        COIN_INCREASE_MIN_RATE = 0;
        // Unlike InitCampaignParameter, this reset keeps both currency tables, rebuilds the
        // free-accessory list, and leaves the Funassyi order, pear and PKids event models
        // untouched.
        COIN_INCREASE_MAX_RATE = 0;
        IS_COIN_INCREASE_CAMPAIGN = false;
        CAMPAIGN_TIME_REMAINING = 0;
        LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN = 10;
        // フィッシングイベント
        IS_FISHING_CAMPAIGN = false;
        FISHING_EVENT_VERSION = 1;
        FISHING_EVENT_TIME_REMAINING = 0;
        FISHING_EVENT_AIM_VALUE_ARRAY = getDefaultAimValueArray(); // フィッシングイベントで釣れるねこの目標値（デフォルト値）

        // スヌーピーデコパーツ
        IS_ACTIVE_SNOOPY_DECOPARTS = false;
        SNOOPY_DECOPARTS_TIME_REMAINING = 0;
        SNOOPY_DECOPARTS_END_DATE = string.Empty;
        SNOOPY_DECOPARTS_ITEM_LIST = null;

        // スヌーピーチケット
        IS_SNOOPY_COIN_CAMPAIGN = false;
        TICKET_EVENT_ID = 0;

        // フナッシーデコパーツ
        IS_ACTIVE_FUNASSYI_DECOPARTS = false;
        FUNASSYI_DECOPARTS_TIME_REMAINING = 0;
        FUNASSYI_DECOPARTS_END_DATE = string.Empty;
        FUNASSYI_DECOPARTS_ITEM_LIST = null;
        CampaignDecoPartsController.CheckFunassyiDecoparts();

        // その他キャンペーン用デコパーツ
        IS_ACTIVE_CAMPAIGN_DECOPARTS = false;
        CAMPAIGN_DECOPARTS_NAME = string.Empty;
        CAMPAIGN_DECOPARTS_TIME_REMAINING = 0;
        CAMPAIGN_DECOPARTS_ITEM_LIST = null;
        CampaignDecoPartsController.UpdateShopTypeCampaingDecoparts();

        // 無料装飾品リストの初期化
        EL_Singleton<AccessoryManager>.GetInstance().ResetItemList();

        // 無料装飾品
        List<BuyableAccessoryListModel> shopAccessory = new List<BuyableAccessoryListModel>();
        // The same single default entry as in the declaration. float.MaxValue remaining never
        // reaches zero, since subtracting a frame time from it leaves it at float.MaxValue.
        shopAccessory.Add(new BuyableAccessoryListModel(1486, true, float.MaxValue));
        SHOP_ACCESSORY = shopAccessory;
        // Applies the default entry to AccessoryManager right after its item list has been reset.
        UpdateShopAccessory(SHOP_ACCESSORY);

        // コインボーナスイベント
        IS_ORDER_REWARD_BONUS_EVENT = false;
        ORDER_REWARD_BONUS_EVENT_REMAINING = 0;

        // スヌーピデコパーツのデコの追加
        CampaignDecoPartsController.CheckSnoopyDecoparts();

        //花壇
        FlowerBedSettingsModel.IsEnable = false;

        ORDER_REWARD_BONUS_TARGET_ITEMS = null;

        // お花ポイントイベント
        FLOWER_POINT_EVENT = new FlowerPointEventModel();

        // たんけんポイントイベント
        EXPLORER_POINT_EVENT = new ExplorerPointEventModel();

        // イベント看板表示フラグ
        IS_EVENT_BOARD_ENABLE = false;

        // イベント風船表示フラグ
        IS_EVENT_BALLOON_ENABLE = false;
    }

    // サーバーから取得した値をセット
	public static void SetServerEventParameters(ServerParameterModel parameters)
	{
		Debug.Log("@@@ SetServerEventParameters");	

		// The coin campaign values are copied from the server first; CheckCampaignFlag then
		// derives the active flag from them on each frame.
		COIN_INCREASE_MIN_RATE				= parameters.MIN_RATE;
		COIN_INCREASE_MAX_RATE				= parameters.MAX_RATE;
        LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN = parameters.LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN;
		CAMPAIGN_TIME_REMAINING				= parameters.TIME_REMAINING;
		// This server flag is replaced on the next Update, when CheckCampaignFlag recomputes it
		// from the rates, the level and the remaining time.
		IS_COIN_INCREASE_CAMPAIGN			= parameters.IS_CAMPAIGN;
		IS_FISHING_CAMPAIGN				= parameters.IS_FISHING_CAMPAIGN;
	    FISHING_EVENT_VERSION = parameters.FISHING_EVENT_VERSION;
		FISHING_EVENT_TIME_REMAINING		= parameters.FISHING_EVENT_TIME_REMAINING;
		FISHING_EVENT_AIM_VALUE_ARRAY		= parameters.FISHING_EVENT_AIM_VALUE_ARRAY;

		// FishingController gets the new version before the signboard is set up below.
		FishingController.CheckFishingEventNumber(FISHING_EVENT_VERSION);

		// The fishing signboard is shown and the camera moved only when the server reports fishing
		// and the LetsFishing tutorial is finished; otherwise the board's children are hidden.
		if (IS_FISHING_CAMPAIGN && TutorialController.IsTutorialEnd("LetsFishing"))
		{
			Transform sign = FishingController.GetSignBoard();
			if (sign != null)
			{
				SignboardController s_controller = sign.GetComponent<SignboardController>();
				if (s_controller != null)
				{
					s_controller.SetEnabledAllChildren(true);
					// All of the board's children are enabled, then its particles are switched off
					// again.
					s_controller.SetEnabledParticle(false);
					FishingController.EventMoveCamera();
				}
				else
				{
					Debug.Log("sign is Null");
				}
			}
			else
			{
				Debug.Log("FishingController.GetSignBoard is Null");
			}
		}
		else
		{
			// The board is hidden in this branch, with no log when it or its controller cannot be
			// found.
			Transform sign = FishingController.GetSignBoard();
			
			if (sign != null)
			{
				SignboardController s_controller = sign.GetComponent<SignboardController>();
				if (s_controller != null)
				{
					s_controller.SetEnabledAllChildren(false);
				}
			}
		}

        // 新年デコパーツ
        CampaignDecoPartsController.NewYearDecoPartsToNonSeason();
        // The non-season call comes first, then the season call.
        CampaignDecoPartsController.NewYearDecoPartsToSeason();

        // スヌーピーデコパーツ
        IS_ACTIVE_SNOOPY_DECOPARTS = parameters.IS_ACTIVE_SNOOPY_DECOPARTS;
        SNOOPY_DECOPARTS_TIME_REMAINING = parameters.SNOOPY_DECOPARTS_TIME_REMAINING;
        SNOOPY_DECOPARTS_END_DATE = parameters.SNOOPY_DECOPARTS_END_DATE;
        SNOOPY_DECOPARTS_ITEM_LIST = parameters.SNOOPY_DECOPARTS_ITEM_LIST;

        // スヌーピーコインキャンペーン
        IS_SNOOPY_COIN_CAMPAIGN = parameters.IS_SNOOPY_COIN_CAMPAIGN;
        TICKET_EVENT_ID = parameters.SNOOPY_COIN_CAMPAIGN_ID;

        // スヌーピーデコパーツのユーザーへの通知
        if (!FriendIslandController.In() && 10 <= PlayerController.GetLevel())
        {
            // The badge appears once per install: the prefs flag is set before the badge is turned
            // on, so later responses skip it. Level 10 is hard-coded here and in the two blocks
            // below.
            if (IS_ACTIVE_SNOOPY_DECOPARTS && !PrefsAccessor.HasSnoopyBadgeShown())
            {
                PrefsAccessor.EnableSnoopyBadgeShown();
                UIController.ShopSnoopyBadgeOn();
            }
        }

        // フナッシーデコパーツ
        IS_ACTIVE_FUNASSYI_DECOPARTS = parameters.IS_ACTIVE_FUNASSYI_DECOPARTS;
        FUNASSYI_DECOPARTS_TIME_REMAINING = parameters.FUNASSYI_DECOPARTS_TIME_REMAINING;
        FUNASSYI_DECOPARTS_END_DATE = parameters.FUNASSYI_DECOPARTS_END_DATE;
        FUNASSYI_DECOPARTS_ITEM_LIST = parameters.FUNASSYI_DECOPARTS_ITEM_LIST;
        Debug.Log("@@@ Update FUNASSYI_DECOPARTS_ITEM_LIST");

        // フナッシーデコパーツのユーザーへの通知
        if (!FriendIslandController.In() && 10 <= PlayerController.GetLevel())
        {
            if (IS_ACTIVE_FUNASSYI_DECOPARTS && !PrefsAccessor.HasFunassyiBadgeShown())
            {
                PrefsAccessor.EnableFunassyiBadgeShown();
                UIController.ShopFunassyiBadgeOn();
            }
        }

        IS_ACTIVE_CAMPAIGN_DECOPARTS = parameters.IS_ACTIVE_CAMPAIGN_DECOPARTS;
        CAMPAIGN_DECOPARTS_NAME = parameters.CAMPAIGN_DECOPARTS_NAME;
        CAMPAIGN_DECOPARTS_TIME_REMAINING = parameters.CAMPAIGN_DECOPARTS_TIME_REMAINING;
        CAMPAIGN_DECOPARTS_ITEM_LIST = parameters.CAMPAIGN_DECOPARTS_ITEM_LIST;
        Debug.Log("@@@ Update CAMPAIGN_DECOPARTS_ITEM_LIST");

        // キャンペーン用デコパーツのユーザーへの通知
        if (!FriendIslandController.In() && 10 <= PlayerController.GetLevel())
        {
            if (IS_ACTIVE_CAMPAIGN_DECOPARTS && !PrefsAccessor.HasCampaingBadgeShown(CAMPAIGN_DECOPARTS_NAME))
            {
                PrefsAccessor.EnableCampaignBadgeShown(CAMPAIGN_DECOPARTS_NAME);
                // The shown-flag is stored for any campaign name, but only the name "PKIDS" turns
                // on a shop badge.
                if (CAMPAIGN_DECOPARTS_NAME == "PKIDS")
                {
                    UIController.ShopPKidsBadgeOn();
                }
            }
        }

        // コインボーナスイベント
        IS_ORDER_REWARD_BONUS_EVENT = parameters.IS_ORDER_REWARD_BONUS_EVENT;
        ORDER_REWARD_BONUS_EVENT_REMAINING = parameters.ORDER_REWARD_BONUS_EVENT_REMAINING;
        ORDER_REWARD_BONUS_TARGET_ITEMS = parameters.ORDER_REWARD_BONUS_TARGET_ITEMS;

        // キャンペーンの内容をショップのデコパーツに展開
        List<string> SHOP_DECOPATS_JSON_LIST = new List<string>();

        // A missing list saves an empty string, which ShopDecoPartsUpdateForOffline reads back as
        // no parts.
        if (null != parameters.SHOP_DECOPARTS)
        {
            foreach (ShopDecoPartsModel model in parameters.SHOP_DECOPARTS)
            {
                CampaignDecoPartsController.ShopDecoPartsUpdate(model.id, model.isSeason);
                // Each part is applied to the shop at once and also kept as JSON for use offline.
                SHOP_DECOPATS_JSON_LIST.Add(JSONSerializer.Serialize<ShopDecoPartsModel>(model));
            }
        }

        // Joining the JSON objects with commas lets the offline path rebuild a JSON array by
        // adding brackets around them.
        PrefsAccessor.SetShopDecoPartsList(string.Join(",", SHOP_DECOPATS_JSON_LIST.ToArray()));

        // 無料装飾品
        SHOP_ACCESSORY = parameters.SHOP_ACCESSORY;
        UpdateShopAccessory(SHOP_ACCESSORY);

        // レコメンド棚リストのJSON保存
        List<string> recommend_json_list = new List<string>();
        if (null != parameters.ACCESSORY_RECOMMEND_SPACE)
        {
            foreach (var model in parameters.ACCESSORY_RECOMMEND_SPACE)
            {
                recommend_json_list.Add(JSONSerializer.Serialize<AccessoryRecommendShelfModel>(model));
            }
        }
        // The shelf lists are joined with newlines, one JSON object per line, so a reader has to
        // split on "\n".
        PrefsAccessor.SetAccessoryRecommendSpaceList(String.Join("\n", recommend_json_list.ToArray()));
        // 頭棚リストのJSON保存
        List<string> head_json_list = new List<string>();
        if (null != parameters.ACCESSORY_HEAD_SPACE)
        {
            foreach (var model in parameters.ACCESSORY_HEAD_SPACE)
            {
                head_json_list.Add(JSONSerializer.Serialize<AccessoryHeadShelfModel>(model));
            }
        }
        PrefsAccessor.SetAccessoryHeadSpaceList(String.Join("\n", head_json_list.ToArray()));
        // 体棚リストのJSON保存
        List<string> body_json_list = new List<string>();
        if (null != parameters.ACCESSORY_BODY_SPACE)
        {
            foreach (var model in parameters.ACCESSORY_BODY_SPACE)
            {
                body_json_list.Add(JSONSerializer.Serialize<AccessoryBodyShelfModel>(model));
            }
        }
        PrefsAccessor.SetAccessoryBodySpaceList(String.Join("\n", body_json_list.ToArray()));
        
        // 装飾品入荷誘導フラグ
        AccessoryNetworkHelper.m_IsShowAccessoryNews = parameters.IS_SHOW_ACCESSORY_NEWS;

        // お花ポイントイベント
        FLOWER_POINT_EVENT = parameters.FLOWER_POINT_EVENT;

        // たんけんポイントイベント
        EXPLORER_POINT_EVENT = parameters.EXPLORER_POINT_EVENT;

        // フナッシー旅行イベント
        FUNASSYIORDER_EVENT = parameters.FUNASSYI_ORDER_EVENT;
        // isConnected marks this model as coming from the server; IsFunassyiOrderEventTimeUp
        // reports time up only when it is set.
        FUNASSYIORDER_EVENT.isConnected = true;

        // フナッシー梨交換イベント
        FUNASSYI_PEAR_EVENT = parameters.FUNASSYI_PEAR_EVENT;

        // ペペ旅行イベント
        PKIDSORDER_EVENT = parameters.PKIDS_ORDER_EVENT;
        // Same marking for the PKids order event, which IsPKidsOrderEventTimeUp checks.
        PKIDSORDER_EVENT.isConnected = true;

        // ペペメダル交換会
        PKIDS_COIN_EVENT = parameters.PKIDS_COIN_EVENT;

        // イベント看板表示フラグ
        IS_EVENT_BOARD_ENABLE = parameters.IS_EVENT_BOARD_ENABLE;

        // イベント風船表示フラグ
        IS_EVENT_BALLOON_ENABLE = parameters.IS_EVENT_BALLOON_ENABLE;

        // These are instance methods, so the static method reaches them through sInstance, which
        // Initialize must already have set.
        sInstance.UpdateFlowerPointEventObjects();
        sInstance.UpdateExplorerPointEventObjects();
        sInstance.UpdateFunassyiPearEventObjects();
        sInstance.UpdatePKidsCoinEventObjects();
        // The event-currency UI is shown only on the player's own island and while no fishing
        // point or fishing popup is active.
        if (!FriendIslandController.In()
            && !FishingPoint.IsActive
            && !FishingPopup.IsActive)
        {
            UIController.sInstance.SetEventCurrencyUI();
        }
	}

    // オフライン時デコパーツ情報を保存データから取ってくる
    public void ShopDecoPartsUpdateForOffline()
    {
        // This rebuilds shop deco parts from the copy saved by SetServerEventParameters, for
        // sessions that have no server response.
        // The saved text is the parts' JSON joined by commas, so it reads back whole as a JSON
        // array; an empty saved string gives no parts.
        List<ShopDecoPartsModel> deco_list = JSONSerializer.Deserialize<List<ShopDecoPartsModel>>("[" + PrefsAccessor.GetShopDecoPartsList() + "]");

        // A null result from the deserializer leaves the shop unchanged.
        if (null != deco_list)
        {
            foreach (ShopDecoPartsModel model in deco_list)
            {
                CampaignDecoPartsController.ShopDecoPartsUpdate(model.id, model.isSeason);
            }
        }
    }

	/// <summary>
	/// 更新処理系
	/// </summary>
	void Update()
	{
        // The timers are lowered before the Check calls below, so each check sees the time left
        // after this frame.
        CountDownTimer(ref CAMPAIGN_TIME_REMAINING);
        CountDownTimer(ref FISHING_EVENT_TIME_REMAINING);
        CountDownTimer(ref SNOOPY_DECOPARTS_TIME_REMAINING);
        CountDownTimer(ref ORDER_REWARD_BONUS_EVENT_REMAINING);
        // Flower and explorer events each have two timers, e for the event and b for its board;
        // the pear and PKids coin events pair e with t, the trade period.
        CountDownTimer(ref FLOWER_POINT_EVENT.e_remaining);
        CountDownTimer(ref FLOWER_POINT_EVENT.b_remaining);
        CountDownTimer(ref EXPLORER_POINT_EVENT.e_remaining);
        CountDownTimer(ref EXPLORER_POINT_EVENT.b_remaining);
        CountDownTimer(ref FUNASSYIORDER_EVENT.e_remaining);
        CountDownTimer(ref FUNASSYI_DECOPARTS_TIME_REMAINING);
        CountDownTimer(ref FUNASSYI_PEAR_EVENT.e_remaining);
        CountDownTimer(ref FUNASSYI_PEAR_EVENT.t_remaining);
        CountDownTimer(ref PKIDSORDER_EVENT.e_remaining);
        CountDownTimer(ref PKIDS_COIN_EVENT.e_remaining);
        CountDownTimer(ref PKIDS_COIN_EVENT.t_remaining);

        // Only buyable entries count down; each entry's rem is lowered in place.
        foreach (var shop_data in SHOP_ACCESSORY)
        {
            if (shop_data.isBuyable)
            {
                CountDownTimer(ref shop_data.rem);
            }
        }

        CountDownTimer(ref CAMPAIGN_DECOPARTS_TIME_REMAINING);

		// Each check rewrites its flags from the timers on every frame, which overrides the flag
		// values copied in SetServerEventParameters.
		CheckCampaignFlag();
		CheckFishingEventFlag();
        CheckSnoopyDecopartsFlag();
        CheckOrderRewardBonusEventFlag();
        CheckFlowerPointEventFlag();
        CheckExplorerPointEventFlag();
        CheckFunassyiOrderEventFlag();
        CheckFunassyiDecopartsFlag();
        CheckCampaignDecopartsFlag();
        CheckFunassyiPearTradeFlag();
        CheckPKidsCoinTradeFlag();

        // Pushes the counted-down rem values to AccessoryManager on every frame.
        UpdateShopAccessory(SHOP_ACCESSORY);
    }

    /// <summary>
    /// カウントダウンタイマー
    /// </summary>
    public void CountDownTimer(ref float timer)
    {
        // Zero still counts down, so an expired timer swings between 0 and minus one frame time.
        // With 0.010 left and a 0.016 s frame it becomes -0.006, the next frame 0, then -0.016
        // again.
        if (0 <= timer)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            // Only a negative value is clamped. Every reader tests for "> 0" or "<= 0", so both
            // values count as ended.
            timer = 0.0f;
        }
    }

	/// <summary>
	/// 初期化処理。
	/// </summary>
	protected override void Initialize()
	{
	    // Set before anything else, because the static helpers and the reset below go through
	    // sInstance.
	    sInstance = this;

		// ゲーム開始時にサーバーから取得した値を初期化(ゲーム開始時必ず通信が発生するため、宣言の箇所は初期化のみ)
		InitCampaignParameter();

        // If the server request has already succeeded, its parameters are applied again after the
        // reset, so the defaults do not overwrite them.
        if ((ServerParameterController.I != null) && ServerParameterLoadState.m_IsServerRequestSuccess)
        {
            ServerParameterController.I.SetParameters();
        }
	}

	/// <summary>
	/// キャンペーンフラグの更新処理
	/// </summary>
	public void CheckCampaignFlag()
	{
		// コイン増量キャンペーンのフラグ更新
		IS_COIN_INCREASE_CAMPAIGN = false;

		// Three checks in order: both rates above zero, the player's level, then the remaining
		// time. The first one that fails clears the flag and returns.
		if ((COIN_INCREASE_MIN_RATE > 0) && (COIN_INCREASE_MAX_RATE > 0))
		{
			// コイン増量キャンペーンが割合を取得した
			IS_COIN_INCREASE_CAMPAIGN = true;
		}
		else
		{
			IS_COIN_INCREASE_CAMPAIGN = false;
			return;
		}

        // プレイヤーがキャンペーン参加レベルに達した
        if (PlayerController.GetLevel() >= LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN)
        {
            // For example, rates 10 and 20 with LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN 10 pass at
            // level 10 or above, and fail at level 9.
            IS_COIN_INCREASE_CAMPAIGN = true;
        }
        else
        {
            IS_COIN_INCREASE_CAMPAIGN = false;
            return;
        }

		// キャンペーンが終了していない
		if (CAMPAIGN_TIME_REMAINING > 0)
		{
			// The flag stays true only while CAMPAIGN_TIME_REMAINING is above zero.
			IS_COIN_INCREASE_CAMPAIGN = true;
		}
		else
		{
			IS_COIN_INCREASE_CAMPAIGN = false;
			return;
		}
	}

	/// <summary>
	/// キャンペーンフラグの更新処理
	/// </summary>
	public void CheckFishingEventFlag()
	{
		// フィッシングイベントのフラグ更新
		IS_FISHING_CAMPAIGN = false;

		// キャンペーンが終了していない
		if (FISHING_EVENT_TIME_REMAINING > 0)
		{
			// Time remaining alone is not enough; the flag stays false until the LetsFishing
			// tutorial is finished.
			if (TutorialController.IsTutorialEnd("LetsFishing"))
			{
				IS_FISHING_CAMPAIGN = true;
			}
		}
		else
		{
			return;
		}
	}

    /// <summary>
    /// コインボーナスキャンペーンの更新
    /// </summary>
    public void CheckOrderRewardBonusEventFlag()
    {
        // Cleared first, so any path that does not find time remaining leaves the flag false.
        IS_ORDER_REWARD_BONUS_EVENT = false;

        // キャンペーンが終了していない
        if (ORDER_REWARD_BONUS_EVENT_REMAINING > 0)
        {
            IS_ORDER_REWARD_BONUS_EVENT = true;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Tells whether an order contains any item in the bonus target list.
    /// </summary>
    public static bool IsOrderRewardBonusEvent(int orderId)
    {
        if (null == ORDER_REWARD_BONUS_TARGET_ITEMS)
            return false;

        // orderId is used directly as an index into the order table's Param collection.
        OrderList.InnerClass orderItem = GameController.sInstance.m_OrderList.Param[orderId];
        ItemListParam items = GameController.sInstance.m_ItemList;

        foreach (OrderItemModel item in ORDER_REWARD_BONUS_TARGET_ITEMS)
        {
            // Each target id is compared with all six order slots. For example, Order_2 equal to
            // 57 with a target whose id is 57 gives true.
            if (orderItem.Order_0 == item.id ||
                orderItem.Order_1 == item.id ||
                orderItem.Order_2 == item.id ||
                orderItem.Order_3 == item.id ||
                orderItem.Order_4 == item.id ||
                orderItem.Order_5 == item.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// スヌーピーデコパーツとスヌーピーチケットの更新
    /// </summary>
    public void CheckSnoopyDecopartsFlag()
    {
        // スヌーピーのフラグ更新
        IS_ACTIVE_SNOOPY_DECOPARTS = false;

        // キャンペーンが終了していない
        if (SNOOPY_DECOPARTS_TIME_REMAINING > 0 && PlayerController.GetLevel() >= 10)
        {
            // Needs time remaining and level 10 or higher.
            IS_ACTIVE_SNOOPY_DECOPARTS = true;
        }
        else
        {
            // スケジュール終了時に、キャンペーンを OFF にする。
            IS_SNOOPY_COIN_CAMPAIGN = false;

            // スケジュール終了時に、キャンペーンUIを非表示にする。
            if (!FriendIslandController.In())
            {
                // In the else branch, the coin campaign is turned off and the currency UI hidden.
                // This runs on every frame while the campaign is inactive, not only once when it
                // ends.
                UIController.sInstance.DisableEventCurrencyUI();
            }
        }
    }

    /// <summary>
    /// フナッシーデコパーツの更新
    /// </summary>
    public void CheckFunassyiDecopartsFlag()
    {
        // フナッシーのフラグ更新
        IS_ACTIVE_FUNASSYI_DECOPARTS = false;

        // キャンペーンが終了していない
        if (FUNASSYI_DECOPARTS_TIME_REMAINING > 0 && PlayerController.GetLevel() >= 10)
        {
            // Unlike the Snoopy check, an inactive campaign here leaves every other flag and the
            // UI untouched.
            IS_ACTIVE_FUNASSYI_DECOPARTS = true;
        }
    }

    /// <summary>
    /// キャンペーンデコパーツの更新
    /// </summary>
    public void CheckCampaignDecopartsFlag()
    {
        // Level 10 is hard-coded here, as in the Snoopy and Funassyi checks; only the coin
        // campaign uses LEVEL_ENABLE_TO_PARTICIPATE_CAMPAIGN.
        if (0 < CAMPAIGN_DECOPARTS_TIME_REMAINING && 10 <= PlayerController.GetLevel())
        {
            IS_ACTIVE_CAMPAIGN_DECOPARTS = true;
        }
        else
        {
            IS_ACTIVE_CAMPAIGN_DECOPARTS = false;
        }
    }

    /// <summary>
    /// お花ポイントイベントが発生しているかどうか。
    /// </summary>
    public static bool IsFlowerPointEventEnable()
    {
        // The conditions run left to right and stop at the first true one, so the null test guards
        // the key and timer reads. An empty key counts as no event.
        if (PlayerController.GetLevel() < FlowerBedSettings.FLOWERBED_UNLOCK_LV
                || FLOWER_POINT_EVENT == null
                || string.IsNullOrEmpty(FLOWER_POINT_EVENT.key)
                || FLOWER_POINT_EVENT.e_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// お花ポイント獲得ボードが設置されるかどうか。
    /// </summary>
    public static bool IsFlowerPointEventBoardEnable()
    {
        // Same tests as IsFlowerPointEventEnable, but against the board timer b_remaining.
        if (PlayerController.GetLevel() < FlowerBedSettings.FLOWERBED_UNLOCK_LV
                || FLOWER_POINT_EVENT == null
                || string.IsNullOrEmpty(FLOWER_POINT_EVENT.key)
                || FLOWER_POINT_EVENT.b_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// たんけんイベントが発生しているかどうか。
    /// </summary>
    public static bool IsExplorerPointEventEnable()
    {
        // Gated on the explorer unlock level, with the same null, key and timer tests as the
        // flower event.
        if (PlayerController.GetLevel() < ExplorerParameterSettings.EXPLORER_UNLOCK_LV
                || EXPLORER_POINT_EVENT == null
                || string.IsNullOrEmpty(EXPLORER_POINT_EVENT.key)
                || EXPLORER_POINT_EVENT.e_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Board version of the explorer test, using b_remaining.
    /// </summary>
    public static bool IsExplorerPointEventBoardEnable()
    {
        if (PlayerController.GetLevel() < ExplorerParameterSettings.EXPLORER_UNLOCK_LV
                || EXPLORER_POINT_EVENT == null
                || string.IsNullOrEmpty(EXPLORER_POINT_EVENT.key)
                || EXPLORER_POINT_EVENT.b_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ファンタジーオリンピックイベントが期間切れかどうか。
    /// </summary>
    public static bool IsFunassyiOrderEventTimeUp()
    {
        // Before the server has supplied this model, isConnected keeps the result false even if
        // e_remaining is zero.
        return FUNASSYIORDER_EVENT.isConnected && FUNASSYIORDER_EVENT.e_remaining <= 0;
    }

    /// <summary>
    /// ファンタジーオリンピックイベントが発生しているかどうか。
    /// </summary>
    public static bool IsFunassyiOrderEventEnable()
    {
        // The level gate here is the fixed number 27.
        if (FUNASSYIORDER_EVENT == null
            || FUNASSYIORDER_EVENT.e_remaining <= 0
            || PlayerController.GetLevel() < 27)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 梨交換イベントが期間切れかどうか。
    /// </summary>
    public static bool IsFunassyiPearEventTimeUp()
    {
        // Unlike the order event, there is no isConnected test, so a model whose e_remaining is
        // zero reports time up at once.
        return FUNASSYI_PEAR_EVENT.e_remaining <= 0;
    }

    /// <summary>
    /// 梨交換イベントが発生しているかどうか。
    /// </summary>
    public static bool IsFunassyiPearEventEnable()
    {
        // Uses the event timer e_remaining; the trade test below uses t_remaining.
        if (FUNASSYI_PEAR_EVENT == null
            || FUNASSYI_PEAR_EVENT.e_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 梨交換が開催中かどうか。
    /// </summary>
    public static bool IsFunassyiPearTradeEnable()
    {
        // This trade test, not the event test, decides whether the pear counter coroutine starts
        // and whether CheckFunassyiPearTradeFlag hides the UI.
        if (FUNASSYI_PEAR_EVENT == null
            || FUNASSYI_PEAR_EVENT.t_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ペペ旅行イベントが期間切れかどうか。
    /// </summary>
    public static bool IsPKidsOrderEventTimeUp()
    {
        // Like the Funassyi order test, this needs isConnected, which SetServerEventParameters
        // sets.
        return PKIDSORDER_EVENT.isConnected && PKIDSORDER_EVENT.e_remaining <= 0;
    }

    /// <summary>
    /// ペペ旅行イベントが発生しているかどうか。
    /// </summary>
    public static bool IsPKidsOrderEventEnable()
    {
        // Gated on PKidsSettings.ENABLE_LEVEL.
        if (PKIDSORDER_EVENT == null
            || PKIDSORDER_EVENT.e_remaining <= 0
            || PlayerController.GetLevel() < PKidsSettings.ENABLE_LEVEL)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ペペメダル交換会イベントが発生しているかどうか。
    /// </summary>
    public static bool IsPKidsCoinEventEnable()
    {
        // Event period only, using e_remaining.
        if (PKIDS_COIN_EVENT == null
            || PKIDS_COIN_EVENT.e_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ペペメダル交換会イベントが開催中かどうか。
    /// </summary>
    public static bool IsPKidsCoinTradeEnable()
    {
        // Trade period, using t_remaining; it drives the PKids coin counter and
        // CheckPKidsCoinTradeFlag.
        if (PKIDS_COIN_EVENT == null
            || PKIDS_COIN_EVENT.t_remaining <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// お花ポイントイベントが発生しているかどうかのチェック
    /// </summary>
    public void CheckFlowerPointEventFlag()
    {
        // Hides the event-currency UI on every frame while the flower event is off and the player
        // is on their own island.
        if (!IsFlowerPointEventEnable())
        {
            if (!FriendIslandController.In())
            {
                UIController.sInstance.DisableEventCurrencyUI();
            }
        }
    }

    /// <summary>
    /// たんけんポイントイベントが発生しているかどうかのチェック
    /// </summary>
    public void CheckExplorerPointEventFlag()
    {
        // Same pattern for the explorer event.
        if (!IsExplorerPointEventEnable())
        {
            if (!FriendIslandController.In())
            {
                UIController.sInstance.DisableEventCurrencyUI();
            }
        }
    }

    /// <summary>
    /// ファンタジーオリンピックイベントが発生しているかどうかのチェック
    /// </summary>
    public void CheckFunassyiOrderEventFlag()
    {
        if (!IsFunassyiOrderEventEnable())
        {
            if (!FriendIslandController.In())
            {
            }
        }
    }

    /// <summary>
    /// 梨交換イベントが開催中かどうかのチェック
    /// </summary>
    public void CheckFunassyiPearTradeFlag()
    {
        // Tested against the trade period, not the event period.
        if (!IsFunassyiPearTradeEnable())
        {
            if (!FriendIslandController.In())
            {
                UIController.sInstance.DisableEventCurrencyUI();
            }
        }
    }

    /// <summary>
    /// ペペメダル交換会イベントが開催中かどうか。
    /// </summary>
    public void CheckPKidsCoinTradeFlag()
    {
        // Hides the UI while the PKids coin trade period is over, on the player's own island only.
        if (!IsPKidsCoinTradeEnable())
        {
            if (!FriendIslandController.In())
            {
                UIController.sInstance.DisableEventCurrencyUI();
            }
        }
    }

    /// <summary>
    /// 無料装飾品の更新処理
    /// </summary>
    public static void UpdateShopAccessory(List<BuyableAccessoryListModel> shopAccessory)
    {
        // This flag is set on every call, even when the list is null; Update calls this method on
        // every frame.
        AccessoryNetworkHelper.m_HasUpdateBuyableAccessoryList = true;

        // 無料装飾品
        if (null != shopAccessory)
        {
            foreach (var model in shopAccessory)
            {
                // Passes each entry's id, buyable state and remaining time to AccessoryManager.
                EL_Singleton<AccessoryManager>.GetInstance().UpdateItemLIst(model.id, model.isBuyable, model.rem);
            }
        }
    }

    /// <summary>
    /// Checks every half second until the currency counter exists, then writes the flower point
    /// total to it once.
    /// </summary>
    private IEnumerator _ReSetFlowerEventCurrencyText()
    {
        while (EventCurrencyCounterManager.sInstance == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // The point total comes from FlowerPointEventController's save data.
        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(FlowerPointEventController.I.m_SaveData.point.ToString());
        yield return null;
    }
    /// <summary>
    /// Explorer version: it waits for the counter in the same way, then shows the explorer point
    /// total.
    /// </summary>
    private IEnumerator _ReSetExplorerEventCurrencyText()
    {
        while (EventCurrencyCounterManager.sInstance == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(ExplorerPointEventController.I.m_SaveData.point.ToString());
        yield return null;
    }
    /// <summary>
    /// Pear version: the counter shows the player's PEARFUNASSYI item count.
    /// </summary>
    private IEnumerator _ReSetFunassyiPearEventCurrencyText()
    {
        while (EventCurrencyCounterManager.sInstance == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PEARFUNASSYI).ToString());
        yield return null;
    }
    /// <summary>
    /// PKids version: the counter shows the player's PKIDSCOIN item count.
    /// </summary>
    private IEnumerator _ReSetPKidsCoinEventCurrencyText()
    {
        while (EventCurrencyCounterManager.sInstance == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PKIDSCOIN).ToString());
        yield return null;
    }

    /// <summary>
    /// When the flower event is on, its controller is initialized only for a key it reports as new,
    /// and then the counter text is refreshed.
    /// </summary>
    private void UpdateFlowerPointEventObjects()
    {
        if (IsFlowerPointEventEnable())
        {
            // A key it has already seen keeps its saved data, because Initialize is skipped.
            if(FlowerPointEventController.I.IsNewEvent(FLOWER_POINT_EVENT.key))
            {
                FlowerPointEventController.I.Initialize(FLOWER_POINT_EVENT.key);
            }

            // Started on sInstance, so the coroutine runs on the singleton's object.
            sInstance.StartCoroutine(sInstance._ReSetFlowerEventCurrencyText());
        }
    }

    private void UpdateExplorerPointEventObjects()
    {
        if (IsExplorerPointEventEnable())
        {
            if (ExplorerPointEventController.I.IsNewEvent(EXPLORER_POINT_EVENT.key))
            {
                ExplorerPointEventController.I.Initialize(EXPLORER_POINT_EVENT.key);
            }

            sInstance.StartCoroutine(sInstance._ReSetExplorerEventCurrencyText());
        }
    }

    /// <summary>
    /// Keyed on the trade period, not the event period.
    /// </summary>
    private void UpdateFunassyiPearEventObjects()
    {
        if (IsFunassyiPearTradeEnable())
        {
            sInstance.StartCoroutine(sInstance._ReSetFunassyiPearEventCurrencyText());
        }
    }

    /// <summary>
    /// Keyed on the PKids coin trade period.
    /// </summary>
    private void UpdatePKidsCoinEventObjects()
    {
        if (IsPKidsCoinTradeEnable())
        {
            sInstance.StartCoroutine(sInstance._ReSetPKidsCoinEventCurrencyText());
        }
    }

    /// <summary>
    /// Performs the same refresh as the end of SetServerEventParameters, without new server data.
    /// </summary>
    public void UpdateEventUI()
    {
        UpdateFlowerPointEventObjects();
        UpdateExplorerPointEventObjects();
        UpdateFunassyiPearEventObjects();
        UpdatePKidsCoinEventObjects();

        // Unlike SetServerEventParameters, this shows the UI without checking whether a fishing
        // point or fishing popup is active.
        if (!FriendIslandController.In())
        {
            UIController.sInstance.SetEventCurrencyUI();
        }
    }
}
