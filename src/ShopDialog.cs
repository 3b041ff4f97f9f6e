/*
 * Builds and runs the shop dialog: each time it opens, it rebuilds the shelves from the player's
 * unlocked shop-line items, the level unlock table, fishing progress and the active campaign
 * tables, then turns button taps into purchases. Shelf entries are cItemInfo records kept in
 * m_ItemInfo. Apply creates a ShopItemManager prefab instance for a record only while its board is
 * near the visible band, and destroys it otherwise. StartOpen first runs the sold-out check and
 * clean-up. It then starts the coroutine in SetShopLineItemList, whose callback chooses
 * next-unlock items, fills the campaign shelves, stacks the shelves and sets up the tabs, and
 * finally sets ApplyItemComplete so that Opened can apply records in batches each frame. Lists,
 * dictionaries and slot counters persist between openings, so items already created are skipped
 * rather than built again. ButtonReleased dispatches on the tapped button's name: named buttons
 * close, buy or equip, and any other button selects the item under it.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zlib;

// ------------------------------------------------------------------------
/**
 * ShopDialogクラス.
 */
// ------------------------------------------------------------------------
public class ShopDialog : DialogBase
{
/**
 * Public variables.
 */
#region PublicVariables

	/** Instance. */
	public static ShopDialog sInstance;

	/** タッチ開始時のカーソル座標. */
    private Vector3 m_InitMousePos;
    
    private bool m_isButtonPressed = false;

	/// <summary>
	/// Prefab cloned by GetItemTrans to make a placeholder transform when a record has no live
	/// instance. The clone is cast to GameObject there, so this must be a GameObject asset.
	/// </summary>
	[SerializeField]
	private UnityEngine.Object m_emptyPrefab;
	
	// -------------------------------------------
	/** 建物の棚GameObject. */
	public GameObject m_BuildingShelf0 = null;
	/// <summary>
	/// The nine building shelves are filled in order. A new building goes to the first shelf whose
	/// list holds fewer than four entries, so a later shelf only receives items once every earlier
	/// one is full. SetShelf then shows only the shelves that hold entries.
	/// </summary>
	public GameObject m_BuildingShelf1 = null;
	public GameObject m_BuildingShelf2 = null;
	public GameObject m_BuildingShelf3 = null;
	public GameObject m_BuildingShelf4 = null;
	public GameObject m_BuildingShelf5 = null;
	public GameObject m_BuildingShelf6 = null;
	public GameObject m_BuildingShelf7 = null;
	public GameObject m_BuildingShelf8 = null;

	/** 動物の棚GameObject. */
	public GameObject m_AnimalShelf0 = null;
	/// <summary>
	/// The second animal shelf, used once m_AnimalShelf0List has four entries. Animals, their sheds
	/// and the next-unlock animal and shed placeholders all compete for the same eight slots.
	/// </summary>
	public GameObject m_AnimalShelf1 = null;

	/** ニャンコの棚GameObject. */
	public GameObject m_NyankoShelf = null;

	/** 木の棚GameObject. */
	public GameObject m_TreeShelf = null;

	/** 道具の棚GameObject. */
	public GameObject m_ToolShelf = null;

	/** おかざりの棚GameObject. */
	public GameObject m_DecoPartShelf = null;
	/// <summary>
	/// Template that DecoShelfSet clones for each extra decoration shelf after the first four
	/// items. Clones are parented under m_ScrollObj and recorded in m_DecoShelfList so that
	/// SetShelf can stack them.
	/// </summary>
	public GameObject m_DecoPartShelfBase= null;

	/** 季節飾りの棚GameObject. */
	public GameObject m_SeasonShelf = null;
	/// <summary>
	/// Template that SeasonShelfSet clones whenever the season slot counter wraps back to zero
	/// after the fixed season shelf is full.
	/// </summary>
	public GameObject m_SeasonShelfBase = null;

	/** 釣り竿の棚GameObject. */
	public GameObject m_FishingShelf = null;
	/// <summary>
	/// Template that FishingShelfSet clones for every further group of four rods after the first
	/// four.
	/// </summary>
	public GameObject m_FishingShelfBase = null;

	/** 漁船の棚Prefab. */
	public GameObject m_FisheryShelf = null;
	/// <summary>
	/// Template that FisheryShelfSet clones for every further group of four boats after the first
	/// four.
	/// </summary>
	public GameObject m_FisheryShelfBase = null;

	/** Snoopy飾りの棚Prefab. */
	public GameObject m_SnoopyShelf = null;
	/// <summary>
	/// Template cloned by this campaign shelf's placer each time its item count reaches a nonzero
	/// multiple of four.
	/// </summary>
	public GameObject m_SnoopyShelfBase = null;

	/** フナッシー飾りの棚Prefab. */
	public GameObject m_FunassyiShelf = null;
	/// <summary>
	/// Template cloned by this campaign shelf's placer each time its item count reaches a nonzero
	/// multiple of four.
	/// </summary>
	public GameObject m_FunassyiShelfBase = null;

	/** PKids飾りの棚Prefab. */
	public GameObject m_PKidsShelf = null;
	/// <summary>
	/// Template cloned by this campaign shelf's placer each time its item count reaches a nonzero
	/// multiple of four.
	/// </summary>
	public GameObject m_PKidsShelfBase = null;

	// -------------------------------------------
	/** 建物のラベル. */
	public TextMeshHelper m_BuildingLabelText;

	/** 動物のラベル. */
	public TextMeshHelper m_AnimalLabelText;

	/** ニャンコのラベル. */
	public TextMeshHelper m_NyankoLabelText;

	/** 木のラベル. */
	public TextMeshHelper m_TreeLabelText;

	/** おかざりのラベル. */
	public TextMeshHelper m_DecaPartLabelText;

	/** おすすめのラベル. */
	public TextMeshHelper m_ReccomendLabelText;

	/** 釣り竿のラベル. */
	public TextMeshHelper m_FishingRodLabelText;

    
#endregion PublicVariables

/**
 * Private variables.
 */
#region PrivateVariables

	/** 座標等の位置情報 ( 棚数 1 ). */
	private Vector3[] m_ShelfPosition1 = new Vector3[]
	{
		new Vector3 (  0f, 0f, -1f),
	};
	
	// -------------------------------------------
	/** 座標等の位置情報 ( 棚数 2 ). */
	private Vector3[] m_ShelfPosition2 = new Vector3[]
	{
		new Vector3 (-120f, 0f, -1f),
		new Vector3 ( 120f, 0f, -1f),
	};
	
	// -------------------------------------------
	/** 座標等の位置情報 ( 棚数 3 ). */
	private Vector3[] m_ShelfPosition3 = new Vector3[]
	{
		new Vector3 (-300f, 0f, -1f),
		new Vector3 (   0f, 0f, -1f),
		new Vector3 ( 300f, 0f, -1f), 
	};

	// -------------------------------------------
	/** 座標等の位置情報 ( 棚数 4 ). */
	private Vector3[] m_ShelfPosition4 = new Vector3[]
	{
		new Vector3 (-360f, 0f, -1f),
		new Vector3 (-120f, 0f, -1f),
		new Vector3 ( 120f, 0f, -1f),
		new Vector3 ( 360f, 0f, -1f),
	};
	
	/** 棚GameObjectの配列. */
	public GameObject[] m_Shelfs = new GameObject[7];

	/** 9-15レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf0List = new List<cItemInfo> ();

	/** 16-21レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf1List = new List<cItemInfo> ();

	/** 22-26レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf2List = new List<cItemInfo> ();

	/** 27-29レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf3List = new List<cItemInfo> ();

	/** 30-42レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf4List = new List<cItemInfo> ();

	/** 43-50レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf5List = new List<cItemInfo> ();

	/** 51-52レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf6List = new List<cItemInfo> ();

	/** 53-58レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf7List = new List<cItemInfo> ();

	/** 59-65レベル帯のShopItemManager. */
	private List<cItemInfo> m_BuildingShelf8List = new List<cItemInfo> ();

	/** 動物の基本情報のShopItemManager. */
	private List<cItemInfo> m_AnimalShelf0List = new List<cItemInfo> ();

	/** 動物の施設情報のShopItemManager. */
	private List<cItemInfo> m_AnimalShelf1List = new List<cItemInfo> ();

	/** ニャンコのShopItemManager. */
	private List<cItemInfo> m_NyankoShelfList = new List<cItemInfo>();

	/** 木のShopItemManager. */
	private List<cItemInfo> m_TreeShelfList = new List<cItemInfo>();

	/** 道具のShopItemManager. */
	private List<cItemInfo> m_ToolShelfList = new List<cItemInfo>();

	/** おかざりのShopItemManager. */
	private List<cItemInfo> m_DecoPartShelfList = new List<cItemInfo>();

	/** 登録されているおかざりのShopItemManager. */
	private List<cItemInfo> m_LockDecoShopManagerList = new List<cItemInfo>();

	/** おかざりのシェルフのリスト. */
	private List<Transform> m_DecoShelfList = new List<Transform>();

	/** 季節飾りのShopItemManager. */
	private List<cItemInfo> m_SeasonPartShelfList = new List<cItemInfo>();

	/** 季節飾りのシェルフのリスト. */
	private List<Transform> m_SeasonShelfList = new List<Transform>();

	/** 釣り竿のShopItemManager. */
	private List<cItemInfo> m_FishingPartShelfList = new List<cItemInfo>();

	/** 釣り竿のシェルフのリスト. */
	private List<Transform> m_FishingShelfList = new List<Transform>();

	/** 漁船のShopItemManager. */
	private List<cItemInfo> m_FisheryPartShelfList = new List<cItemInfo>();

	/** 漁船のシェルフのリスト. */
	private List<Transform> m_FisheryShelfList = new List<Transform>();

	/** Snoopy飾りのShopItemManager. */
	private List<cItemInfo> m_SnoopyPartShelfList = new List<cItemInfo>();

	/** Snoopy飾りのシェルフのリスト. */
	private List<Transform> m_SnoopyShelfList = new List<Transform>();

	/** フナッシー飾りのShopItemManager. */
	private List<cItemInfo> m_FunassyiPartShelfList = new List<cItemInfo>();

	/** フナッシー飾りのシェルフのリスト. */
	private List<Transform> m_FunassyiShelfList = new List<Transform>();

	/** PKids飾りのShopItemManager. */
	private List<cItemInfo> m_PKidsPartShelfList = new List<cItemInfo>();

	/** PKids飾りのシェルフのリスト. */
	private List<Transform> m_PKidsShelfList = new List<Transform>();

	/** 次にアンロックする建物. */
	private ItemList m_NextUnlockBuilding = ItemList.NONE;

	/** 次にアンロックする動物. */
	private ItemList m_NextUnlockAnimal   = ItemList.NONE;

	/** 次にアンロックする動物の施設. */
	private ItemList m_NextUnlockShack    = ItemList.NONE;

	/** 次にアンロックする木. */
	private ItemList m_NextUnlockTree     = ItemList.NONE;

	/** 次にアンロックする釣りレベルが必要な建物. */
	private ItemList m_NextUnlockBuildingRequiredFishingLv = ItemList.NONE;

	/** 表示中の次にアンロックする建物. */
	private ItemList m_NowDisplayNextBuilding = ItemList.NONE;

	/** 表示中の次にアンロックする動物. */
	private ItemList m_NowDisplayNextAnimal   = ItemList.NONE;

	/** 表示中の次にアンロックする動物の施設. */
	private ItemList m_NowDisplayNextShack    = ItemList.NONE;

	/** 表示中の次にアンロックする木. */
	private ItemList m_NowDisplayNextTree     = ItemList.NONE;

	/** 表示中の次にアンロックする釣りレベルが必要な建物. */
	private ItemList m_NowDisplayNextLvBuildingRequiredFishingLv = ItemList.NONE;

	/** 表示中の次にアンロックする建物のShopItem. */
	private cItemInfo m_NowDisplayNextBuildingShopManager = null;

	/** 表示中の次にアンロックする動物のShopItem. */
	private cItemInfo m_NowDisplayNextAnimalShopManager   = null;
	
	/** 表示中の次にアンロックする釣りレベルが必要な建物のShopItem */
	private cItemInfo m_NowDisplayNextBuildingShopManagerRequiredFishingLv = null;

	/** 表示中の次にアンロックする動物の施設のShopItem. */
	private cItemInfo m_NowDisplayNextShackShopManager = null;

	/** 表示中の次にアンロックする木のShopItem. */
	private cItemInfo m_NowDisplayNextTreeShopManager = null;

	/** まだ表示されていないおかざりのリスト. */
	private List<ItemList> m_LockDecoList = new List<ItemList> ();

	/** 表示可能となっているおかざりのリスト. */
	private List<ItemList> m_DisplayDecoList = new List<ItemList> ();

	/** 表示中の次にアンロックする漁船のShopItem. */
	private cItemInfo m_NowDisplayNextBoatShopItemManager = null;

	/** 表示中の釣り竿. */
	private List<ItemList> m_LockFishingList = new List<ItemList>();

	/** 表示可能となっている釣り竿. */
	private List<ItemList> m_DisplayFishingList = new List<ItemList>();

	/** 表示中の漁船. */
	private List<ItemList> m_LockFisheryList = new List<ItemList>();

	/** 表示可能となっている漁船. */
	private List<ItemList> m_DisplayFisheryList = new List<ItemList>();

	/** 表示可能となっているSnoopy玩具. */
	private List<ItemList> m_RecommendSnoopyList = new List<ItemList>();

	/** 表示可能となっているフナッシー玩具. */
	private List<ItemList> m_RecommendFunassyiList = new List<ItemList>();

	/** 表示可能となっているPKids商品. */
	private List<ItemList> m_RecommendPKidsList = new List<ItemList>();

	/** 有効化するレンダラーのリスト. */
	private List<Renderer> m_EnableMeshRender = new List<Renderer>();

	/** スプライト読込対象のShopItemManagerのリスト. */
	private List<ShopItemManager> m_ShopSpriteList = new List<ShopItemManager>();

	/** おかざりのShopItemManagerカウント. */
	private int m_DecoPartCount = 0;

	/** 釣りのShopItemManagerカウント. */
	private int m_FishingCount = 0;

	/** 漁船のShopItemManagerカウント. */
	private int m_FisheryCount = 0;

	/** 季節のおかざりShopItemManagerカウント. */
	private int m_SeasonCount = 0;

	/** シェルフのカウント. */
	private int m_ShelfCount = 0;

	/** おかざりのシェルフのTransform. */
	private Transform m_TargetDecoShelf = null;

	/** 季節飾りのシェルフのTransform. */
	private Transform m_TargetSeasonShelf = null;

	/** 釣り竿のシェルフのTransform. */
	private Transform m_TargetFishingShelf = null;

	/** 漁船のシェルフのTransform. */
	private Transform m_TargetFisheryShelf = null;

	/** Snoopy飾りのシェルフのTransform. */
	private Transform m_TargetSnoopyShelf = null;

	/** フナッシー飾りのシェルフのTransform. */
	private Transform m_TargetFunassyiShelf = null;

	/** PKids飾りのシェルフのTransform. */
	private Transform m_TargetPKidsShelf = null;

	/** 商品リスト用のGameObject. */
	public Transform m_ShopItemList = null;

	/** 商品リスト用のPrefab. */
	public ShopItemManager m_ShopItemObj = null;

	/** ボックスのリスト用のGameObject. */
	public GameObject m_BoxLists = null;

	/** ボックスのタブ用のGameObject. */
	public exSpriteBorder m_BoxTab = null;

	/** ニャンコの値段. */
	public int m_NyankoPrice = 0;

	/** 閉じるボタンのボタンコンポーネント. */
	public GameObject m_CloseButton = null;

	/** 購入アイテム. */
	public ShopItemManager m_ShopItem = null;

	/** ボックスの商品アイコン. */
	public Transform m_ShopItemBox = null;

    /** 獲得時エフェクトプレハブ. */
    public GameObject m_GetItem = null;

	/** 購入できたかどうかのフラグ. */
	private bool m_PurchaseFlag = false;

	/** 関数内で使用する商品情報. */
	private ItemList m_SelectItem = ItemList.NONE;

	/** 選択中の商品. */
	private ShopItemManager m_SelectedItemManager = null;

	/** ショップのレヴィ. */
	public ShopAkindo m_AkindoSpeech;

	/** Snoopy飾りキャンペーン用のジャンパー. */
	[SerializeField]
	private DialogTabJumper m_SnoopyCampaignTabJumber;

	/** Snoopy飾りキャンペーンの終了日時 表示用 */
	[SerializeField]
	private TextMeshHelper m_SnoopyCampaignEndDate;

	/** フナッシー飾りキャンペーン用のジャンパー. */
	[SerializeField]
	private DialogTabJumper m_FunassyiCampaignTabJumber;

	/** フナッシー飾りキャンペーンの終了日時 表示用 */
	[SerializeField]
	private TextMeshHelper m_FunassyiCampaignEndDate;

	/** PKids商品キャンペーン用のジャンパー. */
	[SerializeField]
	private DialogTabJumper m_PKidsCampaignTabJumber;

    // -------------------------------------------
	/** キンダノの漁船への見立てるもの. */
	[SerializeField]
	public ShopAkindo m_AkindoBoatSpeech;

	/** キンダノコメントアイテムがあるかどうか. */
	private bool m_AkindoSpeechFlag;

	/** キンダノコメントアイテム. */
	private ItemList m_LostItem;

	/** 商店延長購入フラグ. */
	public static bool m_BuyExtendShop = false;

	/** レアスポットボタンを押した場所から動かなかったかどうか. */
	private bool m_BuyButtonTouchFlag = false;
	
	/** 継承ゲストSNSプレゼントダイアログの表示状態. */
	private bool m_HasSuccessionDialogShown = false;

	/** 商品情報の適用が完了したかどうか. */
	private bool ApplyItemComplete = false;

	/** タブの初期位置. */
	private Vector3 m_TabtopPos;
	/// <summary>
	/// Awake records these positions once, from the scene layout. StartOpen then computes each
	/// header tab's shifted position from the recorded value rather than from its current one, so
	/// reopening does not add the offset a second time.
	/// </summary>
	private Vector3 m_TabNyankoPos;
	private Vector3 m_TabRecommendPos;
	private Vector3 m_TabDecopartPos;

#endregion PrivateVariables
	
/**
 * Private Methods.
 */
#region PrivateMethods

	// -------------------------------------------
	/** 静的変数の初期化. */
	public static void ResetStaticValues ()
	{
		// The flag is static, so it survives across dialog instances. The extend-shop purchase
		// sets it to true, and StartOpen clears it again on each opening.
		m_BuyExtendShop = false;
	}

	// -------------------------------------------
	/** 初期化処理. */
	private void Awake ()
	{
		// Sets the singleton that CreateShopItem reads its prefab from. Whichever instance ran
		// Awake last is the one used.
		sInstance = this;
		// Each header tab is optional. A tab that is missing keeps a zero stored position, and
		// StartOpen skips it anyway because it looks the tab up again.
		Transform tab = transform.FindChild ("Header/TabTop");
		if (tab != null) {
			m_TabtopPos = tab.localPosition;
		}
		tab = transform.FindChild ("Header/TabNyanko");
		if (tab != null) {
			m_TabNyankoPos = tab.localPosition;
		}
		tab = transform.FindChild ("Header/TabRecommend");
		if (tab != null) {
			m_TabRecommendPos = tab.localPosition;
		}
		tab = transform.FindChild ("Header/TabDecopart");
		if (tab != null) {
			m_TabDecopartPos = tab.localPosition;
		}
	}

	// -------------------------------------------
	/** 次に開くタブの設定. */
	public static void SetNextOpenTab (ShopType tab)
	{
		if (sInstance == null) {
			return;
		}
	}

	// -------------------------------------------
	/** ダイアログを開き始めた時の処理. */
	protected override void StartOpen ()
	{
		// Frees unused assets and forces a collection before the shelves are rebuilt. StartClose
		// runs the same pair again when the dialog closes.
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		// With false, OnEnable is called on each entry of m_ShopSpriteList. This undoes the
		// SpriteLoad(true) that FinishClose ran on the previous close.
		SpriteLoad (false);
		// Any fishing in progress is aborted before the shop contents are built.
		FishingController.AbortFishing ();
		TouchController.SetRubyRubyPurchaseFlag (false);
		// Campaign state is refreshed before the item list is built. _SetShopLineItemList skips
		// campaign table items while their event is active, and the campaign set-up methods in the
		// callback rely on the same flags.
		CampaignDecoPartsController.CheckSnoopyDecoparts ();
		CampaignDecoPartsController.CheckFunassyiDecoparts ();
		CampaignDecoPartsController.UpdateShopTypeCampaingDecoparts ();
		UISet ();
		// Removes next-unlock placeholders whose item has since been unlocked. This must come
		// before the list build so that the freed slots are available and the real item can take a
		// shelf position.
		NextObjectDestroy ();
		// Rebuilds m_soldOutItemList. DecoUISet later reads this set to mark or clear the sold-out
		// state on every current shelf item.
		ShopLineItemCountCheck ();
		// Off-season decorations no longer in the box are removed before the build. The build then
		// re-adds only the ones the player still holds.
		NonSeasonDecoDestroy ();
		// The build is a coroutine that spans several frames. Everything that needs the complete
		// item set is deferred into this callback.
		SetShopLineItemList (() => {
			// The order of these calls matters. NextCheck chooses the next-unlock items and fills
			// the decoration, rod and boat shelves. The campaign methods fill their own shelves.
			// SetNextUnlock places the placeholders. Only after all of that can SetShelf stack the
			// shelves from their final counts.
			NextCheck ();
			SetUpSnoopyDecoparts ();
			SetUpFunassyiDecoparts ();
			SetUpPKidsDecoparts ();
			SetNextUnlock ();
			SetShelf ();
			// Re-lays the decoration shelves and applies hold and sold-out flags once every
			// decoration entry exists.
			DecoUISet ();
			AkindoSpeechOff ();
			TutorialController.OnOpenShopDialog ();
			// Cleared on every opening, so the static flag only reflects an extend-shop purchase
			// made during this session of the dialog.
			m_BuyExtendShop = false;
			UIController.ShopBadgeOff (UIController.BadgeType.NORMAL);
			AkindoBoatSpeechOff ();
			// Restores the scroll offset saved in FinishClose, so the shop reopens where it was
			// left.
			m_ScrollObj.transform.localPosition = scrollPosition;
			// These renderers were collected by FinishOpen on the previous opening and disabled by
			// FinishClose. Entries destroyed in the meantime read as null and are skipped.
			for (int i = 0; i < m_EnableMeshRender.Count; i++) {
				if (m_EnableMeshRender [i] != null) {
					m_EnableMeshRender [i].enabled = true;
				}
			}

			// タブの位置と大きさの設定
			Vector2 tabScale = new Vector2 (1.7f, 1.3f);
			// Each found tab is moved right by 40 per position from its Awake spot: pos.x -= -40 *
			// (i + 1) adds 40 to TabTop, 80 to TabNyanko, 120 to TabRecommend and 160 to
			// TabDecopart.
			float tabOffset = -40f;
			string[] tabNames = { "Header/TabTop", "Header/TabNyanko", "Header/TabRecommend", "Header/TabDecopart" };
			Vector3[] tabPositions = { m_TabtopPos, m_TabNyankoPos, m_TabRecommendPos, m_TabDecopartPos };
			for (int i = 0; i < tabNames.Length; i++) {
				Transform tab = transform.FindChild (tabNames [i]);
				if (tab == null) {
					continue;
				}
				Vector3 pos = tabPositions [i];
				pos.x -= tabOffset * (i + 1);
				tab.localPosition = pos;
				// Every found tab is expected to have a Board child carrying an exSprite. That
				// sprite is scaled to 1.7 by 1.3.
				exSprite board = tab.FindChild ("Board").GetComponent<exSprite> ();
				board.scale = tabScale;
				// Only the cat tab has its label text replaced, with the localized shortcut
				// string.
				if (tabNames [i] == "Header/TabNyanko") {
					TextMesh text = tab.FindChild ("Text").GetComponent<TextMesh> ();
					if (text != null) {
						text.text = GameString.GetString ("SHOP_SHORTCUT_CAT", false, true);
					}
				}
			}

			// キャンペーンタブの設定
			if (EventController.IS_ACTIVE_SNOOPY_DECOPARTS && 10 <= PlayerController.GetLevel () && !PrefsAccessor.HasSnoopyDecoPartsRecommended ()) {
				PrefsAccessor.EnableSnoopyDecoPartsRecommended ();
				m_SnoopyCampaignTabJumber.RequestAutoScroll ();
			}
			if (EventController.IS_ACTIVE_SNOOPY_DECOPARTS && 10 <= PlayerController.GetLevel ()) {
				m_SnoopyCampaignTabJumber.gameObject.SetActive (true);
				// The campaign tab is shown at a fixed header position while the event runs for
				// players at level 10 or above, and is hidden otherwise.
				m_SnoopyCampaignTabJumber.transform.localPosition = new Vector3 (230f, 20f, -0.1f);
			} else {
				m_SnoopyCampaignTabJumber.gameObject.SetActive (false);
			}
			if (EventController.IS_ACTIVE_FUNASSYI_DECOPARTS && 10 <= PlayerController.GetLevel () && !PrefsAccessor.HasFunassyiDecoPartsRecommended ()) {
				PrefsAccessor.EnableFunassyiDecoPartsRecommended ();
				m_FunassyiCampaignTabJumber.RequestAutoScroll ();
			}
			if (EventController.IS_ACTIVE_FUNASSYI_DECOPARTS && 10 <= PlayerController.GetLevel ()) {
				m_FunassyiCampaignTabJumber.gameObject.SetActive (true);
				m_FunassyiCampaignTabJumber.transform.localPosition = new Vector3 (230f, 20f, -0.1f);
			} else {
				m_FunassyiCampaignTabJumber.gameObject.SetActive (false);
			}
			// For the third campaign tab, the auto-scroll also requires the active campaign name
			// to equal the event name in its settings. The visibility check below only tests that
			// a campaign is active and the level.
			if (EventController.IS_ACTIVE_CAMPAIGN_DECOPARTS && 10 <= PlayerController.GetLevel ()
			    && !PrefsAccessor.HasCampaignDecoPartsRecommended (EventController.CAMPAIGN_DECOPARTS_NAME)
			    && EventController.CAMPAIGN_DECOPARTS_NAME == PKidsSettings.EVENT_NAME) {
				PrefsAccessor.EnableCampaignDecoPartsRecommended (EventController.CAMPAIGN_DECOPARTS_NAME);
				m_PKidsCampaignTabJumber.RequestAutoScroll ();
			}
			if (EventController.IS_ACTIVE_CAMPAIGN_DECOPARTS && 10 <= PlayerController.GetLevel ()) {
				m_PKidsCampaignTabJumber.gameObject.SetActive (true);
				m_PKidsCampaignTabJumber.transform.localPosition = new Vector3 (230f, 20f, -0.1f);
			} else {
				m_PKidsCampaignTabJumber.gameObject.SetActive (false);
			}

			// An argument of -1 resets the cursor and applies every record in one pass, so the
			// first frame shows the whole shop. Afterwards Opened continues with batches of 50.
			ApplyItemInfo (-1);
			// Opened only begins its per-frame applies once this flag is set. StartClose clears it
			// before releasing instances.
			ApplyItemComplete = true;
		});
	}

	// -------------------------------------------
	/** ダイアログを開き終えた時の処理. */
	protected override void FinishOpen ()
	{
		// Switches the game camera to its near mode while the shop is open; StartClose switches it
		// back.
		GameController.CameraFarOff ();
		m_LostItem = ItemList.NONE;
		// Looks for the silo item with the lowest unlock level that is on neither the field nor in
		// the inventory, has ShopType NONE and is within the dummy level. The strict < keeps the
		// first match on ties. For example, if qualifying items have levels 3 and 5, the level-3
		// item is chosen.
		int minUnlockLevel = 10000;
		ItemListParam itemParam = GameController.sInstance.m_ItemList;
		for (int i = 0; i < itemParam.Param.Length; i++) {
			ItemListParam.InnerClass item = itemParam.Param [i];
			if (GameController.GetFieldItemCount (item.ObjectName) == 0
			    && PlayerController.GetItemCount (item.ObjectName) == 0
			    && item.ShopType == ShopType.NONE
			    && item.IsSiloItem
			    && item.UnLockLevel <= PlayerController.GetDummyLevel ()
			    && item.UnLockLevel < minUnlockLevel) {
				m_LostItem = item.ObjectName;
				minUnlockLevel = item.UnLockLevel;
			}
		}
		// A lost item opens the shopkeeper speech immediately. While the flag is set, Opened skips
		// UpdateReverb and OverLimitCheck.
		if (m_LostItem != ItemList.NONE) {
			m_AkindoSpeech.gameObject.SetActive (true);
			m_AkindoSpeechFlag = true;
			switch (m_LostItem) {
			// WHEAT and ASTRAGALUS are offered as a present; every other lost item is offered for
			// purchase.
			case ItemList.WHEAT:
			case ItemList.ASTRAGALUS:
				m_AkindoSpeech.SetUI (m_LostItem, AkindoShopType.Present);
				break;
			default:
				m_AkindoSpeech.SetUI (m_LostItem, AkindoShopType.Purchase);
				break;
			}
		}
		// Rebuilds the renderer list from what is active right after opening. FinishClose disables
		// exactly these renderers, and the next StartOpen enables them again.
		m_EnableMeshRender.Clear ();
		UpdateMeshRender (transform);
	}

	// -------------------------------------------
	/** ダイアログ表示中の処理. */
	protected override void Opened ()
	{
		// Applies at most 50 records per frame, continuing from where the previous frame stopped.
		// Instances are created or destroyed as boards scroll into or out of the visible band, so
		// a long shop is refreshed over several frames.
		if (ApplyItemComplete) {
			ApplyItemInfo (50);
		}
		CheckTouch ();
		if (!m_AkindoSpeechFlag) {
			UpdateReverb ();
			OverLimitCheck ();
		}
	}

	// -------------------------------------------
	/** ダイアログを閉じ始めた時の処理. */
	protected override void StartClose ()
	{
		// Cleared first so that Opened stops applying records while the instances are being
		// destroyed.
		ApplyItemComplete = false;
		// Destroys every live instance but keeps the records. The next opening can rebuild the
		// instances from them without recreating the records.
		ReleaseItemInfo ();
		GameController.CameraFarOn ();
		// On close, the new mark of every unlocked shop-line item is cleared.
		foreach (ItemList unlockedItem in PlayerController.GetUnlockedShopLineItemList ()) {
			PlayerController.RemoveNewShopItemList (unlockedItem);
		}
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

	// -------------------------------------------
	/** ダイアログを閉じる処理. */
	protected override void Close ()
	{
	}

	// -------------------------------------------
	/** ダイアログを閉じ終えた時の処理. */
	protected override void FinishClose ()
	{
		TutorialController.OnCloseShopDialog ();
		// Saved here so StartOpen can restore the scroll offset.
		scrollPosition = m_ScrollObj.transform.localPosition;
		for (int i = 0; i < m_EnableMeshRender.Count; i++) {
			if (m_EnableMeshRender [i] != null) {
				m_EnableMeshRender [i].enabled = false;
			}
		}
		// With true, each sprite entry is hidden through SetVisible(false).
		SpriteLoad (true);
		// Hidden as its close animation did on the phone: its buttons take no tap while closed.
		gameObject.SetActive (false);
	}

	// -------------------------------------------
	/** 完売状態の商品の確認処理. */
	private void ShopLineItemCountCheck ()
	{
		// Rebuilt from scratch on each opening. Only unlocked items are checked, and an unlocked
		// item without a case below is not marked sold out by this pass.
		m_soldOutItemList.Clear ();
		foreach (ItemList unlockedItem in PlayerController.GetUnlockedShopLineItemList ()) {
			switch (unlockedItem) {
			case ItemList.FIELD:
				// The field goes through SetField, which adds it to the set or removes it
				// depending on the remaining allowance.
				SetField (ItemList.FIELD);
				break;
			case ItemList.FLOWERBED:
				SetFlowerBed ();
				break;
			case ItemList.CHICKEN:
			case ItemList.BEE:
			case ItemList.COW:
			case ItemList.PIG:
				SetSoldOutInfoAnimal (unlockedItem);
				break;
			case ItemList.CHICKENCOOP:
			case ItemList.APIARY:
			case ItemList.COWPASTURE:
			case ItemList.PIGPEN:
				// Any one of the four shed types triggers a check of all four. With several sheds
				// unlocked the same entries are added again, which the HashSet absorbs.
				SetSoldOutInfoAnimalSheds ();
				break;
			case ItemList.FEEDMILL:
			case ItemList.BAKERY:
			case ItemList.DAIRY:
			case ItemList.FRYER:
			case ItemList.SMOKING:
			case ItemList.GRILL:
			case ItemList.BLENDER:
			case ItemList.POT:
			case ItemList.ICECREAMMAKER:
			case ItemList.KITCHEN:
			case ItemList.CAKEOVEN:
			case ItemList.TOFUFACTORY:
			case ItemList.STEAMER:
			case ItemList.HAMBURGERSHOP:
			case ItemList.PANCAKESHOP:
			case ItemList.SMOOTHIE:
			case ItemList.BREADFACTORY:
			case ItemList.BBQGRILL:
			case ItemList.SUSHISHOP:
			case ItemList.SANDWICHFACTORY:
			case ItemList.ODENSTAND:
			case ItemList.CHOCOLATEFACTORY:
			case ItemList.FLORIST:
			case ItemList.SCOOPFACTORY:
			case ItemList.JEWELRYSTUDIO:
			case ItemList.RYOTEI:
				SetFacility (unlockedItem);
				break;
			case ItemList.ACCESSORYSHOP:
				SetSoldOutAmuse (unlockedItem);
				break;
			case ItemList.NYANKO:
				// The cat is sold out once the owned count reaches the level-based limit. For
				// example, a limit of 5 with 5 cats owned is sold out, and with 4 owned it stays
				// buyable.
				if (GetBuyableNyankoCount () <= PlayerController.GetAllCatCount ()) {
					m_soldOutItemList.Add (unlockedItem);
				}
				break;
			}
		}
	}

	// -------------------------------------------
	/** 棚の表示状態と配置位置の設定処理. */
	public void SetShelf ()
	{
		// Running index of vertical slots. Each shown shelf sits 350 units below the one before
		// it.
		int shelfIndex = 0;
		// A fixed shelf is shown only while its list has at least one entry.
		m_BuildingShelf0.SetActive (m_BuildingShelf0List.Count > 0);
		m_BuildingShelf1.SetActive (m_BuildingShelf1List.Count > 0);
		m_BuildingShelf2.SetActive (m_BuildingShelf2List.Count > 0);
		m_BuildingShelf3.SetActive (m_BuildingShelf3List.Count > 0);
		m_BuildingShelf4.SetActive (m_BuildingShelf4List.Count > 0);
		m_BuildingShelf5.SetActive (m_BuildingShelf5List.Count > 0);
		m_BuildingShelf6.SetActive (m_BuildingShelf6List.Count > 0);
		m_BuildingShelf7.SetActive (m_BuildingShelf7List.Count > 0);
		m_BuildingShelf8.SetActive (m_BuildingShelf8List.Count > 0);
		m_AnimalShelf0.SetActive (m_AnimalShelf0List.Count > 0);
		m_AnimalShelf1.SetActive (m_AnimalShelf1List.Count > 0);
		m_TreeShelf.SetActive (m_TreeShelfList.Count > 0);
		m_ToolShelf.SetActive (m_ToolShelfList.Count > 0);
		m_NyankoShelf.SetActive (m_NyankoShelfList.Count > 0);
		m_DecoPartShelf.SetActive (m_DecoPartShelfList.Count > 0);
		m_SeasonShelf.SetActive (m_SeasonPartShelfList.Count > 0);

		// Only shelves in m_Shelfs are stacked here, in array order, and an inactive shelf takes
		// no slot. For example, if only the first and third entries are active, they land at y 0
		// and y -350.
		for (int i = 0; i < m_Shelfs.Length; i++) {
			if (m_Shelfs [i].activeSelf) {
				m_Shelfs [i].transform.localPosition = new Vector3 (-100f, -350f * shelfIndex, -1f);
				shelfIndex++;
			}
		}

		// The dynamic shelf lists follow the fixed shelves in this order and continue the same
		// index. Cloned shelves are also reset to unit scale, since they were instantiated under
		// the scroll object.
		List<List<Transform>> shelfLists = new List<List<Transform>> {
			m_FishingShelfList,
			m_FisheryShelfList,
			m_SnoopyShelfList,
			m_FunassyiShelfList,
			m_PKidsShelfList,
			m_SeasonShelfList,
			m_DecoShelfList,
		};
		foreach (List<Transform> shelfList in shelfLists) {
			for (int i = 0; i < shelfList.Count; i++) {
				shelfList [i].localPosition = new Vector3 (-100f, -350f * shelfIndex, -1f);
				shelfList [i].localScale = Vector3.one;
				shelfIndex++;
			}
		}

		// The scroll limit grows with the number of stacked slots: fewer than two gives 50,
		// otherwise (n - 2) * 350 + 50. For example, six slots give 1450.
		float limit = (shelfIndex < 2) ? 50f : (shelfIndex - 2) * 350 + 50;
		SetLimit (limit);
	}

	// -------------------------------------------
	/** ラベルの設定処理. */
	private void UISet ()
	{
		m_BuildingLabelText.SetTextByKeyString ("SHOP_LABEL_BUILDING", true, string.Empty);
		m_AnimalLabelText.SetTextByKeyString ("SHOP_LABEL_ANIMAL", true, string.Empty);
		m_NyankoLabelText.SetTextByKeyString ("SHOP_LABEL_NYANKO", true, string.Empty);
		m_TreeLabelText.SetTextByKeyString ("SHOP_LABEL_TREE", true, string.Empty);
		m_DecaPartLabelText.SetTextByKeyString ("SHOP_LABEL_DECOPART", true, string.Empty);
		m_ReccomendLabelText.SetTextByKeyString ("SHOP_LABEL_RECOMMEND", true, string.Empty);
		m_FishingRodLabelText.SetTextByKeyString ("SHOP_LABEL_FISHINGROD", true, string.Empty);
	}

	// -------------------------------------------
	/** 表示するシェルフGameObjectの更新. */
	public void NextCheck() {

		ItemListParam itemParam = GameController.sInstance.m_ItemList;

		// The next-unlock searches only run from level 10 upward. Below that level,
		// UnlockDecoCreate fills the shelves from the box instead.
		if ( 10 <= PlayerController.GetLevel() )
		{
			// 建物のNextCheck
			if (itemParam.Param [(int)m_LastBuilding].UnLockLevel > PlayerController.GetLevel()
					 || (itemParam.Param [(int)m_LastBuildingRequiredFishingLv].UnLockFishingLevel > FishingController.sInstance.m_FishingLevel))
			{
				// m_LastBuilding and m_LastBuildingRequiredFishingLv mark the final building of
				// each kind. The search runs only while one of them is still above the player's
				// level or fishing level, so it stops once everything is unlocked.
				NextBuildingCheck();
			}
			// 動物のNextCheck
			if (itemParam.Param [(int)m_LastAnimal].UnLockLevel > PlayerController.GetLevel ()) {
				// Same guard for animals, using m_LastAnimal.
				NextAnimalCheck ();
			}
			// 木のNextCheck
			if (itemParam.Param [(int)m_LastTree].UnLockLevel > PlayerController.GetLevel ()) {
				NextTreeCheck ();
			}
		}

		// Decorations, rods and boats are refreshed whatever the player's level.
		UnlockDecoCreate ();

		// Rods depend on fishing being extended and boats on the fishery being extended. Each
		// method checks its own condition.
		SetFishingItem ();
		SetFisheryItem ();
	}

	/// <summary>
	/// キャンペーン商品の設定処理 Snoopy
	/// </summary>
	public void SetUpSnoopyDecoparts()
	{
			// At level 10 or above with the event active, each item in the campaign table is
			// handled in one of two ways. If both the recommend list and the dictionary already
			// hold it, its flags and hold count are refreshed in place. Otherwise a new record is
			// created, shelved and registered, so reopening the shop adds no duplicates.
			if ( 10 <= PlayerController.GetLevel() && EventController.IS_ACTIVE_SNOOPY_DECOPARTS )
		{
			m_SnoopyShelf.SetActive (true);
			// The event end date is formatted into the localized limited-time string.
			m_SnoopyCampaignEndDate.SetText( string.Format(GameString.GetString("SHOPLIMITEDTIME", false, true), EventController.SNOOPY_DECOPARTS_END_DATE ) );

			ItemListParam.InnerClass[] param = GameController.sInstance.m_ItemList.Param;
			foreach(ItemList snyKeyObj in CampaignDecoPartsController.SnoopyDecoPartsTable)
			{
				if( m_RecommendSnoopyList.Contains(snyKeyObj) && m_SnoopyShopItems.ContainsKey(snyKeyObj) )
				{
					ShopDialog.cItemInfo shopMng = m_SnoopyShopItems[ snyKeyObj ];
					shopMng.SetSnoopy();
					shopMng.SetUIType(cItemInfo.UITYPE.UI);
					// The hold badge mirrors the count in the box. With none held, it is cleared.
					if (PlayerController.InBox (shopMng.ItemListNumber)) {
						Debug.Log ("@@ " + PlayerController.GetCountInBox (shopMng.ItemListNumber));
						shopMng.SetHold(PlayerController.GetCountInBox (shopMng.ItemListNumber));
					} else {
						shopMng.ClearHold();
					}
				}
				else
				{
					ShopDialog.cItemInfo capaObj = CreateShopItem(snyKeyObj.ToString(), snyKeyObj);
					capaObj.SetSnoopy();
					capaObj.SetUIType(cItemInfo.UITYPE.UI);
					if (PlayerController.InBox (capaObj.ItemListNumber)) {
						Debug.Log ("@@ " + PlayerController.GetCountInBox (capaObj.ItemListNumber));
						capaObj.SetHold(PlayerController.GetCountInBox (capaObj.ItemListNumber));
					} else {
						capaObj.ClearHold();
					}
					// Shelved before registration. The placer derives the slot from the current
					// count of its own list.
					SnoopyShelfSet (capaObj);

					// The separate guards keep the list and the dictionary free of duplicates even
					// when only one of them already had the item.
					if(!m_RecommendSnoopyList.Contains(snyKeyObj))
					{
						m_RecommendSnoopyList.Add (snyKeyObj);
					}
					if(!m_SnoopyShopItems.ContainsKey( snyKeyObj ))
					{
						m_SnoopyShopItems.Add( snyKeyObj, capaObj );
					}
					// Taps on the entry's ShopItemIcon child are routed to this dialog and reach
					// the default branch of ButtonReleased.
					capaObj.SetCallBackChild("ShopItemIcon", this.gameObject );
				}
			}
		} 
		else
		{
			// Outside the event, the base shelf and all of its clones are hidden but not
			// destroyed, and their records stay registered.
			m_SnoopyShelf.SetActive( false );
			foreach(Transform snyShelfObj in m_SnoopyShelfList)
			{
				snyShelfObj.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// キャンペーン商品の設定処理 Funassyi
	/// </summary>
	public void SetUpFunassyiDecoparts()
	{
		// Same flow as the preceding campaign method, with its own table, dictionary, end date and
		// item flag.
		if( 10 <= PlayerController.GetLevel() && EventController.IS_ACTIVE_FUNASSYI_DECOPARTS )
		{
			m_FunassyiShelf.SetActive( true );
			m_FunassyiCampaignEndDate.SetText( string.Format(GameString.GetString("SHOPLIMITEDTIME", false, true), EventController.FUNASSYI_DECOPARTS_END_DATE ) );
			
			ItemListParam.InnerClass[] param = GameController.sInstance.m_ItemList.Param;
			foreach(ItemList funKeyObj in CampaignDecoPartsController.FunassyiDecoPartsTable)
			{
				if( m_RecommendFunassyiList.Contains(funKeyObj) && m_FunassyiShopItems.ContainsKey( funKeyObj ) )
				{
					ShopDialog.cItemInfo shopMng = m_FunassyiShopItems[ funKeyObj ];
					shopMng.SetFunassyiItem();
					shopMng.SetUIType(cItemInfo.UITYPE.UI);
					if (PlayerController.InBox (shopMng.ItemListNumber)) {
						shopMng.SetHold(PlayerController.GetCountInBox (shopMng.ItemListNumber));
					} else {
						shopMng.ClearHold();
					}
				}
				else
				{
                    ShopDialog.cItemInfo capaObj = CreateShopItem(funKeyObj.ToString(), funKeyObj);
					capaObj.SetFunassyiItem();
					capaObj.SetUIType(cItemInfo.UITYPE.UI);
					if( PlayerController.InBox(capaObj.ItemListNumber) )
					{
						capaObj.SetHold( PlayerController.GetCountInBox(capaObj.ItemListNumber) );
					}
					else
					{
						capaObj.ClearHold();
					}
					FunassyiShelfSet (capaObj);
					
					if(!m_RecommendFunassyiList.Contains(funKeyObj))
					{
						m_RecommendFunassyiList.Add (funKeyObj);
					}
					if(!m_FunassyiShopItems.ContainsKey( funKeyObj ))
					{
						m_FunassyiShopItems.Add( funKeyObj, capaObj );
					}
					capaObj.SetCallBackChild("ShopItemIcon", this.gameObject );
				}
			}
		} 
		else
		{
			m_FunassyiShelf.SetActive( false );
			foreach(Transform funShelfObj in m_FunassyiShelfList)
			{
				funShelfObj.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// キャンペーン商品の設定処理 PKids
	/// </summary>
	public void SetUpPKidsDecoparts()
	{
		// Also requires the active campaign's name to match the event name in this shelf's
		// settings.
		if( 10 <= PlayerController.GetLevel() && EventController.IS_ACTIVE_CAMPAIGN_DECOPARTS && EventController.CAMPAIGN_DECOPARTS_NAME == PKidsSettings.EVENT_NAME )
		{
			m_PKidsShelf.SetActive( true );

			// Unlike the two methods above, this one re-enables every cloned shelf whenever the
			// campaign is active.
			foreach(Transform PKidsShelfObj in m_PKidsShelfList)
			{
				PKidsShelfObj.gameObject.SetActive(true);
			}

			ItemListParam.InnerClass[] param = GameController.sInstance.m_ItemList.Param;
			foreach(ItemList PKidsKeyObj in CampaignDecoPartsController.CampaingDecoPartsTable)
			{
				if( m_RecommendPKidsList.Contains(PKidsKeyObj) && m_PKidsShopItems.ContainsKey( PKidsKeyObj ) )
				{
					ShopDialog.cItemInfo shopMng = m_PKidsShopItems[ PKidsKeyObj ];
					shopMng.SetPKidsItem();
					shopMng.SetUIType(cItemInfo.UITYPE.UI);
					if (PlayerController.InBox (shopMng.ItemListNumber)) {
						shopMng.SetHold(PlayerController.GetCountInBox (shopMng.ItemListNumber));
					} else {
						shopMng.ClearHold();
					}
				}
				else
				{
                    ShopDialog.cItemInfo capaObj = CreateShopItem(PKidsKeyObj.ToString(), PKidsKeyObj);
					capaObj.SetPKidsItem();
					capaObj.SetUIType(cItemInfo.UITYPE.UI);
					if( PlayerController.InBox(capaObj.ItemListNumber) )
					{
						capaObj.SetHold( PlayerController.GetCountInBox(capaObj.ItemListNumber) );
					}
					else
					{
						capaObj.ClearHold();
					}
					PKidsShelfSet (capaObj);
					
					if(!m_RecommendPKidsList.Contains(PKidsKeyObj))
					{
						m_RecommendPKidsList.Add (PKidsKeyObj);
					}
					if(!m_PKidsShopItems.ContainsKey( PKidsKeyObj ))
					{
						m_PKidsShopItems.Add( PKidsKeyObj, capaObj );
					}
					capaObj.SetCallBackChild("ShopItemIcon", this.gameObject );
				}
			}
		} 
		else
		{
			m_PKidsShelf.SetActive( false );

			foreach(Transform PKidsShelfObj in m_PKidsShelfList)
			{
				PKidsShelfObj.gameObject.SetActive(false);
			}
		}
	}

	// -------------------------------------------
	/** 建物の次設置物の更新処理. */
	private void NextBuildingCheck ()
	{
		// 初期レベル
		int currentLevelIndex = PlayerController.GetLevel ();
		
		// The search starts at the row after the current level. Each row of levelController.Param
		// lists up to six unlock slots.
		int targetLevelIndex = 1;		// 現在レベルから加算するインデックス

		LevelController levelController = GameController.sInstance.m_LevelController;	// レベルアップ設定読み込み
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;	// アイテムリスト設定読込
		
		// Within a row all six slots are tested, and a later qualifying slot overwrites an earlier
		// one, so the last match in the row wins. A slot qualifies when it is a building with an
		// unlocked function, is not the field and is not fishing-gated.
		bool findNextUnlockItem = true;
		while(findNextUnlockItem)
		{
			// The same test is repeated for each slot from 0 to 5. Changing the rule means editing
			// all six copies.
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_0 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_0].FunctionType)  &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_0].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_0].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_0].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_0].ObjectName != ItemList.FLOWERBED) {
					// Reached for any non-flower-bed building, or for a flower bed only while the
					// current level is below FlowerBedSettings.FLOWERBED_UNLOCK_LV. At or beyond
					// that level, a flower bed slot is passed over.
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_0;
					findNextUnlockItem = false;
				}
			}
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_1 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_1].FunctionType) &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_1].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_1].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_1].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_1].ObjectName != ItemList.FLOWERBED) {
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_1;
					findNextUnlockItem = false;
				}
			}
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_2 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					           targetLevelIndex].LevelUnLockItem_2].FunctionType)	&&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_2].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_2].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					targetLevelIndex].LevelUnLockItem_2].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_2].ObjectName != ItemList.FLOWERBED) {
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_2;
					findNextUnlockItem = false;
				}
			}
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_3 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_3].FunctionType)	&&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_3].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_3].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					targetLevelIndex].LevelUnLockItem_3].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_3].ObjectName != ItemList.FLOWERBED) {
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_3;
					findNextUnlockItem = false;
				}
			}
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_4 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_4].FunctionType)	&&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_4].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_4].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					targetLevelIndex].LevelUnLockItem_4].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_4].ObjectName != ItemList.FLOWERBED) {
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_4;
					findNextUnlockItem = false;
				}
			}
			if( levelController.Param[currentLevelIndex + targetLevelIndex].LevelUnLockItem_5 != ItemList.NONE &&
			    FunctionController.I.IsFunctionUnlocked(
					itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					                targetLevelIndex].LevelUnLockItem_5].FunctionType)	&&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_5].ShopType == ShopType.BUILDING &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_5].ObjectName != ItemList.FIELD &&
				itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_5].IsRequiredFishingLevel == false)
			{
				// 花壇関係の処理 ボックス内にある花壇の利用可能数増加処理
				// このチェックを入れないとレベルアップしないと花壇が購入できなかった
				if (currentLevelIndex < FlowerBedSettings.FLOWERBED_UNLOCK_LV || 
				    itemListParam.Param[(int)levelController.Param[currentLevelIndex + 
					            targetLevelIndex].LevelUnLockItem_5].ObjectName != ItemList.FLOWERBED) {
					m_NextUnlockBuilding = levelController.Param [currentLevelIndex + 
						targetLevelIndex].LevelUnLockItem_5;
					findNextUnlockItem = false;
				}
			}
			// After offset 100 the search gives up and leaves m_NextUnlockBuilding unchanged. Rows
			// are read at level + offset, so the level table has to reach that far past any level
			// the search starts from.
			++targetLevelIndex;
			if( 100 < targetLevelIndex )
			{
				findNextUnlockItem = false;
			}
		}

		// The fishing-gated building is chosen separately, from the locked-item query instead of
		// the level table.
		NextBuildingRequiredFishingLvCheck(itemListParam);
	}
	
	// -----------------------------------------------------------------------
	/** 釣りレベルが必要な建物の次設置物の更新処理. */
	private void NextBuildingRequiredFishingLvCheck(ItemListParam itemParam)
	{
		// Runs only once fishing is extended. Otherwise m_NextUnlockBuildingRequiredFishingLv
		// keeps its previous value.
		if( FishingController.sInstance.HasExtended() == true )
		{
			List<ItemList> itemList = this.GetNextUnlockRequiredFishingLvBuildingList(itemParam);
			if(itemList != null)
			{
				m_NextUnlockBuildingRequiredFishingLv = this.GetNextUnlockBuildingRequiredFishingLv(itemList);
			}
		}
	}

	// -----------------------------------------------------------------------
	/** 求めたリストから次にアンロックされる釣りレベルが必要な建物を返す. */
	private ItemList GetNextUnlockBuildingRequiredFishingLv(List<ItemList> _itemList)
	{
		ItemListParam itemParam = GameController.sInstance.m_ItemList;
		ItemList nextItem = ItemList.NONE;
		
		foreach(ItemList itemData in _itemList)
		{
			// Keeps the entry with the lowest unlock fishing level, and the first one wins ties.
			// For levels [5, 3, 3] the second entry is returned. NONE entries are ignored, and an
			// empty list gives NONE.
			bool isUnlockItem = (itemData != ItemList.NONE) && (nextItem != itemData);
			if( isUnlockItem == true )
			{
				if(nextItem != ItemList.NONE)
				{
					int unlockFishLv = itemParam.Param[(int)nextItem].UnLockFishingLevel; // アンロックされている釣りレベル
					int nowFishLv = itemParam.Param[(int)itemData].UnLockFishingLevel;   // 現在の釣りレベル
					if(unlockFishLv > nowFishLv)
					{
						nextItem = itemData;
					}
				}
				else
				{
					nextItem = itemData;
				}
			}
		}
		return nextItem;
	}

	// -----------------------------------------------------------------------
	/** 現在ロックされている釣りレベルが必要な建物のアイテムのリストを求める. */
	private List<ItemList> GetNextUnlockRequiredFishingLvBuildingList(ItemListParam itemParam)
	{
		// リストを作成
		List<ItemList> itemList = new List<ItemList>();
		// The sushi shop is added first whenever its shop line is still locked, independent of the
		// locked-item query below.
		if( PlayerController.CheckShopLineItem(ItemList.SUSHISHOP) == false &&
		    itemList.Contains(ItemList.SUSHISHOP) == false )
		{
			itemList.Add(ItemList.SUSHISHOP);
		}
		foreach (ItemListParam.InnerClass item in itemParam.GetLockedItemsRequiredFishingLv())
		{
			ItemList itemName = item.ObjectName;
			// Further candidates come from the locked fishing-gated items: buildings whose shop
			// line is still locked and whose function is unlocked. The Contains check stops the
			// sushi shop from being listed twice.
			bool isCreateItem = ((itemList.Contains(itemName) == false) &&
			                     (item.ShopType == ShopType.BUILDING)   &&
			                     (PlayerController.CheckShopLineItem(itemName) == false) &&
			                     (FunctionController.I.IsFunctionUnlocked(item.FunctionType)));
			if(isCreateItem == true)
			{
				itemList.Add(itemName);
			}
		}
		return itemList;
	}

	// -----------------------------------------------------------------------
    /** 動物の次設置物の更新処理. */
	public void NextAnimalCheck ()
	{
		int level = PlayerController.GetLevel ();
		bool searchFlag = true;
		int i = 1;
		ItemList animalType = ItemList.NONE;
		LevelController levelController = GameController.sInstance.m_LevelController;
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;

		// Walks the rows after the current level, up to offset 100, until the examined slot of a
		// row is of ANIMAL type.
		while (searchFlag) {
			if (levelController.Param [level + i].LevelUnLockItem_0 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_0].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_0;
					searchFlag = false;
				}
			} else if (levelController.Param [level + i].LevelUnLockItem_1 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_1].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_1;
					searchFlag = false;
				}
			} else if (levelController.Param [level + i].LevelUnLockItem_2 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_2].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_2;
					searchFlag = false;
				}
			} else if (levelController.Param [level + i].LevelUnLockItem_3 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_3].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_3;
					searchFlag = false;
				}
			} else if (levelController.Param [level + i].LevelUnLockItem_4 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_4].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_4;
					searchFlag = false;
				}
			} else if (levelController.Param [level + i].LevelUnLockItem_5 != ItemList.NONE) {
				if (itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_5].ShopType == ShopType.ANIMAL) {
					animalType = levelController.Param [level + i].LevelUnLockItem_5;
					searchFlag = false;
				}
			}
			
			++i;
			if (i > 100) {
				searchFlag = false;
			}
		}
		// An animal and its shed map to the same pair, so both next-unlock fields are set
		// together. For example, PIGPEN or PIG sets PIG and PIGPEN.
		if (animalType != ItemList.NONE) {
			switch (animalType) {
			case ItemList.CHICKENCOOP:
			case ItemList.CHICKEN:
				m_NextUnlockAnimal = ItemList.CHICKEN;
				m_NextUnlockShack = ItemList.CHICKENCOOP;
				break;
			case ItemList.APIARY:
			case ItemList.BEE:
				m_NextUnlockAnimal = ItemList.BEE;
				m_NextUnlockShack = ItemList.APIARY;
				break;
			case ItemList.COWPASTURE:
			case ItemList.COW:
				m_NextUnlockAnimal = ItemList.COW;
				m_NextUnlockShack = ItemList.COWPASTURE;
				break;
			case ItemList.PIGPEN:
			case ItemList.PIG:
				m_NextUnlockAnimal = ItemList.PIG;
				m_NextUnlockShack = ItemList.PIGPEN;
				break;
			}
		}
	}

	// -------------------------------------------
	/** 木の次設置物の更新処理. */
	public void NextTreeCheck ()
	{
		int level = PlayerController.GetLevel ();
		bool searchFlag = true;
		int i = 1;

		LevelController levelController = GameController.sInstance.m_LevelController;	// レベルアップ設定読み込み
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;	// アイテムリスト設定読込
		
		// Tests the slots of each row in order and stops at the first tree. If no tree appears by
		// offset 100, m_NextUnlockTree keeps its old value.
		while (searchFlag) {
			if (levelController.Param [level + i].LevelUnLockItem_0 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_0].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_0;
				break;
			}
			if (levelController.Param [level + i].LevelUnLockItem_1 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_1].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_1;
				break;
			}
			if (levelController.Param [level + i].LevelUnLockItem_2 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_2].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_2;
				break;
			}
			if (levelController.Param [level + i].LevelUnLockItem_3 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_3].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_3;
				break;
			}
			if (levelController.Param [level + i].LevelUnLockItem_4 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_4].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_4;
				break;
			}
			if (levelController.Param [level + i].LevelUnLockItem_5 != ItemList.NONE
			    && itemListParam.Param [(int)levelController.Param [level + 
							i].LevelUnLockItem_5].ShopType == ShopType.TREE) {
				m_NextUnlockTree = levelController.Param [level + i].LevelUnLockItem_5;
				break;
			}
			
			++i;
			if (i > 100) {
				searchFlag = false;
			}
		}
	}

	// -------------------------------------------
	/** おかざりの次設置物の更新処理. */
	public void UnlockDecoCreate() 
	{
		// Rebuilt on every call, while m_DisplayDecoList persists across openings. Decorations
		// created on earlier openings are therefore skipped below.
		m_LockDecoList = new List<ItemList> ();
		int level = PlayerController.GetLevel ();
		LevelController levelController = GameController.sInstance.m_LevelController;        // レベルアップ設定読み込み
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;      // アイテムリスト設定読込
		cItemInfo shopIcon    = null;
		// Items already on a shelf, keyed by item enum, so repeat entries can be skipped quickly.
		Dictionary<ItemList, bool> shopLockItems = new Dictionary<ItemList, bool> ();
		foreach (cItemInfo shopLockItem in m_CurrentShopItems.Keys) {
			shopLockItems.Add (shopLockItem.ItemListNumber, false);
		}
		// From level 10, every decoration found anywhere in the level table is listed, whether it
		// is unlocked yet or not. Each one not yet shown is shelved as a next-open placeholder.
		// Below level 10 only box contents are shown.
		if (level >= 10) {
			for (int i=0; i<levelController.Param.Length; i++) {
				if (levelController.Param [i].LevelUnLockItem_0 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_0].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_0);
				}
				if (levelController.Param [i].LevelUnLockItem_1 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_1].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_1);
				}		
				if (levelController.Param [i].LevelUnLockItem_2 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_2].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_2);
				}		
				if (levelController.Param [i].LevelUnLockItem_3 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_3].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_3);
				}		
				if (levelController.Param [i].LevelUnLockItem_4 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_4].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_4);
				}		
				if (levelController.Param [i].LevelUnLockItem_5 != ItemList.NONE 
				    && itemListParam.Param [(int)levelController.Param [i].LevelUnLockItem_5].ShopType 
				    == ShopType.DECORATION) {
					m_LockDecoList.Add (levelController.Param [i].LevelUnLockItem_5);
				}
			}
		
		
			for (int i = 0; i < m_LockDecoList.Count; i++) {
				if (m_DisplayDecoList.Contains (m_LockDecoList [i])) {
					continue;
				}
				if (shopLockItems.ContainsKey (m_LockDecoList [i])) {
					continue;
				}
				shopIcon = CreateShopItem (m_LockDecoList [i].ToString (), m_LockDecoList [i]);
				shopIcon.SetUIType (cItemInfo.UITYPE.UI);
				// Marked as next-open. DecoUISet clears this and converts the record into a
				// regular item once the decoration is unlocked.
				shopIcon.SetNextOpen ();
				if (!m_LockDecoShopManagerList.Contains (shopIcon)) {
					m_LockDecoShopManagerList.Add (shopIcon);
				}
				if (!m_DisplayDecoList.Contains (shopIcon.ItemListNumber)) {
					m_DisplayDecoList.Add (shopIcon.ItemListNumber);
				}
				DecoShelfSet (shopIcon);
			}
		}		
		else {
			// Below level 10 the box drives the shelves. Each box item gets a record carrying its
			// box count, but only decoration, season and off-season types are given a shelf. Other
			// types stay without a board, so Apply never instantiates them.
			Dictionary<ItemList, int> box = PlayerController.GetBox ();
			foreach (ItemList itemKey in box.Keys) {
				if (m_DisplayDecoList.Contains (itemKey)) {
					continue;
				}
				if (shopLockItems.ContainsKey (itemKey)) {
					continue;
				}
				shopIcon = CreateShopItem (itemKey.ToString (), itemKey);
				int count = PlayerController.GetCountInBox (itemKey);
				shopIcon.SetUIType (cItemInfo.UITYPE.UI);
				shopIcon.SetNextOpen (count);
				if (!m_LockDecoShopManagerList.Contains (shopIcon)) {
					m_LockDecoShopManagerList.Add (shopIcon);
				}
				if (!m_DisplayDecoList.Contains (shopIcon.ItemListNumber)) {
					m_DisplayDecoList.Add (shopIcon.ItemListNumber);
				}
				if (itemListParam.Param [(int)itemKey].ShopType == ShopType.DECORATION) {
					DecoShelfSet (shopIcon);
				} else if (itemListParam.Param [(int)itemKey].ShopType == ShopType.SEASON 
				           || itemListParam.Param [(int)itemKey].ShopType == ShopType.NONSEASON) {
					SeasonShelfSet (shopIcon);
				}
			}
		}
	}
	
	// --------------------------------------------------------------------
	/** 釣り竿の次設置物の更新処理.  */
	public void SetFishingItem()
	{
		// Without extended fishing, the rod shelf is hidden and no rods are added.
		if( FishingController.sInstance.HasExtended() == false)
		{
			m_FishingShelf.SetActive(false);
			return;
		}
		m_FishingShelf.SetActive(true);
		
		// All rod entries in the item table, in table order.
		var _retList =	from ItemListParam.InnerClass item in GameController.sInstance.m_ItemList.Param
				where item.ShopType == ShopType.FISHINGROD
				select item;
		
		foreach(ItemListParam.InnerClass item in _retList)
		{
			ItemList itemName = item.ObjectName;
			int unlockFishLv = FishingController.sInstance.fishRodParam.GetParamByName(itemName).UnlockFishingLevel;
			
			// Rods above the current fishing level are skipped. Once shown, a rod is recorded in
			// m_DisplayFishingList and is not created again on later openings.
			if (FishingController.GetLevel() < unlockFishLv)
			{
				continue;
			}
			if(m_DisplayFishingList.Contains(itemName))
			{
				continue;
			} 
			else
			{
				ShopDialog.cItemInfo shopIcon = CreateShopItem(itemName.ToString(), itemName);
				int count = PlayerController.GetCountInBox (itemName);
				shopIcon.SetUIType (cItemInfo.UITYPE.UI);
				shopIcon.SetFishingItem ();
				FishingShelfSet (shopIcon);
				
				m_DisplayFishingList.Add (itemName);
				shopIcon.SetCallBackChild("ShopItemIcon", this.gameObject);
			}
		}
	}

	// --------------------------------------------------------------------
	/** 漁船の次設置物の更新処理.  */
	public void SetFisheryItem()
	{
		// Returns before touching the boat shelf while the fishery is not extended.
		if( FisheryController.sInstance.m_HasExtended == false)
		{
			return;
		}
		m_FisheryShelf.SetActive( true );
		
		var _retList =	from ItemListParam.InnerClass item in GameController.sInstance.m_ItemList.Param
						where item.ShopType == ShopType.FISHERYBOAT
						select item;
		// Boats are walked in table order. The first boat above the fishing level is shown as a
		// next-open teaser, provided the boat of the previous rank was bought, and the loop stops
		// there. Each call therefore adds at most one teaser.
		foreach( ItemListParam.InnerClass item in _retList )
		{
			ItemList itemName = item.ObjectName;
			if (FishingController.GetLevel() < FisheryController.sInstance.GetBoatParamByName(itemName).UnlockFishingLevel )
			{
				if(!m_DisplayFisheryList.Contains(item.ObjectName) && 
				   FisheryController.sInstance.HasBoughtBoatBeforeRank(item.ObjectName) )
				{
					AddForetellableBoat(itemName);
				}
				break;
			}   
			else
			{
				// A reachable boat that is currently the teaser is replaced with a buyable entry.
				// A reachable boat not yet displayed appears only if the boat of the previous rank
				// was bought.
				if( m_DisplayFisheryList.Contains( itemName ) )
				{
					if(m_NowDisplayNextBoatShopItemManager != null && m_NowDisplayNextBoatShopItemManager.CheckItemList( itemName ))
					{
						RemoveForetellableBoat(itemName);
						AddBuyableBoat(itemName);
					}
				}
				else if(FisheryController.sInstance.HasBoughtBoatBeforeRank(itemName))
				{
					AddBuyableBoat(itemName);
				}
			}
		}
	}

	// --------------------------------------------------------------------
	/**購入可能な商品を陳列. */
	private void AddBuyableBoat(ItemList itemList)
	{
		// Creates a buyable boat record, shelves it, records it as displayed and routes taps on
		// its icon to this dialog.
		ShopDialog.cItemInfo shopIcon = CreateShopItem(itemList.ToString(), itemList);
		int count = PlayerController.GetCountInBox (itemList);
		shopIcon.SetUIType (cItemInfo.UITYPE.UI);
		shopIcon.SetFisheryItem ();
		FisheryShelfSet (shopIcon);
		
		m_DisplayFisheryList.Add (itemList);
		shopIcon.SetCallBackChild("ShopItemIcon", this.gameObject);
	}

	// --------------------------------------------------------------------
	/**次回購入可能な商品を陳列. */
	private void AddForetellableBoat(ItemList itemList)
	{
		ShopDialog.cItemInfo shopIcon = CreateShopItem(itemList.ToString(), itemList);
		int count = PlayerController.GetCountInBox (itemList);
		shopIcon.SetUIType (cItemInfo.UITYPE.UI);
		shopIcon.SetFisheryItem ();
		FisheryShelfSet (shopIcon);
		
		m_DisplayFisheryList.Add (itemList);
		shopIcon.SetCallBackChild("ShopItemIcon", this.gameObject);
		
		// Same as a buyable entry, but marked next-open with the box count and remembered as the
		// single teaser that RemoveForetellableBoat clears later.
		shopIcon.SetNextOpen (count);
		m_NowDisplayNextBoatShopItemManager = shopIcon;
	}

	// --------------------------------------------------------------------
	/** 次回購入可能な商品を削除. */
	private void RemoveForetellableBoat(ItemList itemList)
	{
		// Drops the teaser record from the boat shelf list and clears it, so AddBuyableBoat can
		// add the same item again. The cleared record stays in m_ItemInfo with no board, so Apply
		// only releases it.
		m_FisheryPartShelfList.Remove (m_NowDisplayNextBoatShopItemManager);
		m_NowDisplayNextBoatShopItemManager.Clear ();
		m_NowDisplayNextBoatShopItemManager = null;
		m_DisplayFisheryList.Remove (itemList);
	}

	// -------------------------------------------
	/** 次設置物の詳細情報表示の消去処理. */
	public void NextObjectDestroy()
	{
		// A placeholder is cleared once its item appears in the unlocked list. The corresponding
		// now-display field keeps its value, so SetNextUnlock does not recreate a placeholder for
		// that same item.
		if (PlayerController.GetUnlockedShopLineItemList().Contains(m_NowDisplayNextBuilding))
        {
			NextObjectRemove (m_NowDisplayNextBuildingShopManager);
		}
		if (PlayerController.GetUnlockedShopLineItemList().Contains(m_NowDisplayNextLvBuildingRequiredFishingLv))
        {
			NextObjectRemove(m_NowDisplayNextBuildingShopManagerRequiredFishingLv);
		}
		// Animal and shed placeholders may sit on either animal shelf, so both lists are checked
		// before the record is cleared.
		if (PlayerController.GetUnlockedShopLineItemList().Contains(m_NowDisplayNextAnimal)
		    && m_NowDisplayNextAnimalShopManager != null)
        {
			if (m_AnimalShelf0List.Contains(m_NowDisplayNextAnimalShopManager))
            {
				m_AnimalShelf0List.Remove(m_NowDisplayNextAnimalShopManager);
			} 
			else if (m_AnimalShelf1List.Contains(m_NowDisplayNextAnimalShopManager))
            {
				m_AnimalShelf1List.Remove(m_NowDisplayNextAnimalShopManager);
			}
			m_NowDisplayNextAnimalShopManager.Clear();
			m_NowDisplayNextAnimalShopManager = null;
		}
		if (PlayerController.GetUnlockedShopLineItemList().Contains(m_NowDisplayNextShack) &&
		    m_NowDisplayNextShackShopManager != null)
        {
			if (m_AnimalShelf0List.Contains(m_NowDisplayNextShackShopManager))
            {
				m_AnimalShelf0List.Remove(m_NowDisplayNextShackShopManager);
			} 
			else if (m_AnimalShelf1List.Contains(m_NowDisplayNextShackShopManager))
            {
				m_AnimalShelf1List.Remove(m_NowDisplayNextShackShopManager);
			}
			m_NowDisplayNextShackShopManager.Clear();
			m_NowDisplayNextShackShopManager = null;
		}
		if (PlayerController.GetUnlockedShopLineItemList().Contains(m_NowDisplayNextTree)
		    && m_NowDisplayNextTreeShopManager != null)
        {
			if (m_TreeShelfList.Contains(m_NowDisplayNextTreeShopManager)) 
			{
				m_TreeShelfList.Remove (m_NowDisplayNextTreeShopManager);
			}
			m_NowDisplayNextTreeShopManager.Clear();
			m_NowDisplayNextTreeShopManager = null;
		}
	}
	
	// -------------------------------------------
	/** 次設置物のInstance更新. */
	private void NextObjectRemove(ShopDialog.cItemInfo _shopItemManager)
    {
		// Null is ignored. Otherwise the record is cleared and removed from whichever building
		// list holds it, and ForceSetChildActive is called on that shelf's Shelf component.
		if (_shopItemManager != null) {
			_shopItemManager.Clear();
			if (m_BuildingShelf0List.Contains (_shopItemManager)) {
				m_BuildingShelf0List.Remove (_shopItemManager);
				m_BuildingShelf0.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf1List.Contains (_shopItemManager)) {
				m_BuildingShelf1List.Remove (_shopItemManager);
				m_BuildingShelf1.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf2List.Contains (_shopItemManager)) {
				m_BuildingShelf2List.Remove (_shopItemManager);
				m_BuildingShelf2.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf3List.Contains (_shopItemManager)) {
				m_BuildingShelf3List.Remove (_shopItemManager);
				m_BuildingShelf3.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf4List.Contains (_shopItemManager)) {
				m_BuildingShelf4List.Remove (_shopItemManager);
				m_BuildingShelf4.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf5List.Contains (_shopItemManager)) {
				m_BuildingShelf5List.Remove (_shopItemManager);
				m_BuildingShelf5.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf6List.Contains (_shopItemManager)) {
				m_BuildingShelf6List.Remove (_shopItemManager);
				m_BuildingShelf6.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf7List.Contains (_shopItemManager)) {
				m_BuildingShelf7List.Remove (_shopItemManager);
				m_BuildingShelf7.GetComponent<Shelf>().ForceSetChildActive();
			} else if (m_BuildingShelf8List.Contains (_shopItemManager)) {
				m_BuildingShelf8List.Remove (_shopItemManager);
				m_BuildingShelf8.GetComponent<Shelf>().ForceSetChildActive();
			}
		}
	}

	/// <summary>
	/// ボックスにない季節外のおかざりを棚から取り除く.
	/// </summary>
	private void NonSeasonDecoDestroy()
	{
		bool isCheck = false;
		ItemListParam itemParam = GameController.sInstance.m_ItemList;
		// Removals are collected and applied after the loop, because m_CurrentShopItems cannot be
		// modified while it is being enumerated.
		Dictionary<ShopDialog.cItemInfo, bool> removeManager = new Dictionary<ShopDialog.cItemInfo, bool> ();
		foreach (ShopDialog.cItemInfo shopManager in m_CurrentShopItems.Keys) {

			if (shopManager == null) {
				continue;
			}
			// Only off-season items are checked. They stay on the shelf only while the player
			// holds one in the box.
			if( itemParam.Param[(int)shopManager.ItemListNumber].ShopType == ShopType.NONSEASON)
			{
				if ( PlayerController.InBox(shopManager.ItemListNumber) == false )
				{
					m_LockDecoShopManagerList.Remove(shopManager);
					m_DisplayDecoList.Remove(shopManager.ItemListNumber);
					removeManager.Add(shopManager, false);
					m_SeasonPartShelfList.Remove(shopManager);
					shopManager.Clear();
					// The season slot counter is stepped back once per removal and wraps from -1
					// to 3, matching SeasonShelfSet's 0–3 cycle. For example, a counter of 0 with
					// one removal becomes 3.
					m_SeasonCount--;
					
					if(m_SeasonCount == - 1)
					{
						m_SeasonCount = 3;
					}
					isCheck = true;
				}
			}
		}
		foreach (ShopDialog.cItemInfo shopManager in removeManager.Keys)
        {
			m_CurrentShopItems.Remove(shopManager);
		}
		if (isCheck)
        {
			// The remaining season items are re-laid from the start only if something was removed.
			StartOverSeasonShelfSet();
		}
	}
	
	/// <summary>
	/// おかざりの表示位置を表示中と同じ状態から初期化し再配置する.
	/// </summary>
	private void DecoUISet()
	{
		List<ShopDialog.cItemInfo> unlockItemList = new List<ShopDialog.cItemInfo>();
		for (int i = 0; i < m_LockDecoShopManagerList.Count; i++)
		{
	
			// A placeholder whose item is now unlocked becomes a regular item. Its flags are
			// reset, its tap callback is set, it is added to m_CurrentShopItems, its y is set to
			// 0, and it is taken out of both placeholder lists.
			if( PlayerController.GetUnlockedShopLineItemList().Contains(m_LockDecoShopManagerList[i].ItemListNumber) == true)
			{
				if(m_LockDecoShopManagerList[i] == null)
				{
					continue;
				}
				
				m_LockDecoShopManagerList[i].SetUIType(cItemInfo.UITYPE.UI);
				m_LockDecoShopManagerList[i].LocalScale = (Vector3.one);
				m_LockDecoShopManagerList[i].ClearHold();
				m_LockDecoShopManagerList[i].ClearNextOpen();
				m_LockDecoShopManagerList[i].BtnCallBack = this.gameObject;
				if(!m_CurrentShopItems.ContainsKey(m_LockDecoShopManagerList[i]))
				{
					m_CurrentShopItems.Add(m_LockDecoShopManagerList[i], false);
    			}
				m_LockDecoShopManagerList[i].LocalPos = 
					new Vector3(m_LockDecoShopManagerList[i].LocalPos.x, 
					            0, 
				             	m_LockDecoShopManagerList[i].LocalPos.z);

			
				unlockItemList.Add (m_LockDecoShopManagerList [i]);
				m_DisplayDecoList.Remove (m_LockDecoShopManagerList[i].ItemListNumber);
			}
			
			// A held, unlocked item shows its box count as a hold badge. A held item that is still
			// locked shows the count on its next-open marker instead.
			if( PlayerController.InBox(m_LockDecoShopManagerList[i].ItemListNumber) &&
			    PlayerController.GetUnlockedShopLineItemList().Contains(m_LockDecoShopManagerList[i].ItemListNumber) )
			{
				int boxCount = PlayerController.GetCountInBox(m_LockDecoShopManagerList[i].ItemListNumber);
				m_LockDecoShopManagerList[i].SetHold(boxCount);
			} 
			else if(     PlayerController.InBox(m_LockDecoShopManagerList[i].ItemListNumber) &&
			         !PlayerController.GetUnlockedShopLineItemList().Contains(m_LockDecoShopManagerList[i].ItemListNumber) )
			{
				int boxCount = PlayerController.GetCountInBox(m_LockDecoShopManagerList[i].ItemListNumber);
				m_LockDecoShopManagerList[i].SetNextOpen(boxCount);	
			}
			
		}
		// Removal waits until the loop ends, so the indices stay valid during the pass.
		for (int i = 0; i < unlockItemList.Count; i++) {
			m_LockDecoShopManagerList.Remove (unlockItemList [i]);
		}
		// Every current shelf item then takes its sold-out state from m_soldOutItemList and its
		// hold state from the box.
		foreach (ShopDialog.cItemInfo shopManager in m_CurrentShopItems.Keys)
        {
			if (shopManager == null) {
				continue;
			}
			shopManager.SetUIType(cItemInfo.UITYPE.UI);
			if (m_soldOutItemList.Contains(shopManager.ItemListNumber)) {
				shopManager.SetSoldOut();
			} else {
				shopManager.ClearSoldOut();
			}
			if (PlayerController.InBox (shopManager.ItemListNumber)) {
				int count = PlayerController.GetCountInBox (shopManager.ItemListNumber);
				shopManager.SetHold (count);
			} else {
				shopManager.ClearHold();
			}
		}
		// Re-lays the decorations last, after their placeholder status has changed.
		StartOverDecoShelfSet ();
	}
	
	// -------------------------------------------
	/** ダイアログが開いているかどうかの判定処理. */
	public bool m_IsAkindoSpeechOpen ()
    {
		return m_AkindoSpeech.gameObject.activeSelf;
	}
	
	public bool m_IsAkindoBoatSpeechOpen ()
    {
		return m_AkindoBoatSpeech.gameObject.activeSelf;
	}

	// -------------------------------------------
	/** 表示中のレンダラーを収集する処理. */
	private void UpdateMeshRender (Transform trans)
	{
		// Depth-first walk that collects the renderers of active children only. An inactive
		// child's whole subtree is skipped.
		if (trans == null) {
			return;
		}
		for (int i = 0; i < trans.childCount; i++) {
			Transform child = trans.GetChild (i);
			if (!child.gameObject.activeInHierarchy) {
				continue;
			}
			Renderer render = child.GetComponent<Renderer> ();
			if (render != null) {
				m_EnableMeshRender.Add (render);
			}
			UpdateMeshRender (child);
		}
	}

	// -------------------------------------------
	/** お金表示を有効にするかどうか. */
	public override bool IsMoneyEnable ()
	{
		return true;
	}

	// -------------------------------------------
	/** ダイアログのアイテム情報の設置処理. */
	private void SetSpeechDialog (ItemListParam.InnerClass param, ShopItemManager mng)
	{
		// Stores the selection that FishingBuyButton, UseRubyResult and the equip panel read
		// later. The child paths under FishingShopSpeech/Info must exist.
		m_SelectedItemManager = mng;
		m_SelectItem = param.ObjectName;
		FishingRodParam.Param rodParam 
			= FishingController.GetRodParam(param.ObjectName);
		Transform purchase = transform.FindChild("FishingShopSpeech/Info");	
		
		purchase.FindChild("TipsText").GetComponent<TextMeshHelper> ().SetTextByKeyString (
				param.ObjectName.ToString () + "_TIPS", true, string.Empty);
		purchase.FindChild("ItemIcon").GetComponent<ItemIconSprite> ().SetSprite (
				param.ObjectName);
		// The rod's MaxCount is inserted into the localized counter string, wrapped in a rich-text
		// colour tag.
		purchase.FindChild("CounterText").GetComponent<TextMeshHelper> ().SetText(
				string.Format(GameString.GetString("FISHINGROD_COUNTER", false, true), "<color='#ff0000'>"
				+ rodParam.MaxCount + "</color>")
			);
		purchase.FindChild("ItemName").GetComponent<TextMesh> ().fontSize = 31;
		purchase.FindChild("ItemName").GetComponent<TextMeshHelper> ().SetTextByKeyString (
			param.ObjectName.ToString (), true, string.Empty);

		ItemListParam.PriceParam price 
			= GameController.sInstance.m_ItemList.GetPrice(param.ObjectName);

		// The price icon shows the gem sprite for ruby prices and the coin sprite otherwise, next
		// to the price count.
		purchase.FindChild("PriceIcon").GetComponent<ItemIconSprite> ().SetSprite (
			price.isRuby ? ItemList.GEM : ItemList.COIN);
		purchase.FindChild("PriceIcon/PriceText").GetComponent<TextMeshHelper> ().SetText (
			price.count.ToString ());

		purchase.FindChild("FishingBuyButton/Text").GetComponent<TextMeshHelper> ().
			SetTextByKeyString ("SHOP_BUY", true, string.Empty);
		purchase.FindChild("FishingBackButton/Text").GetComponent<TextMeshHelper> ().
			SetTextByKeyString ("SHOP_NOTBUY", true, string.Empty);

		purchase.FindChild("Status").GetComponent<RodStatus> ().Init (rodParam);
	}
	
	
	// -------------------------------------------
	/** ダイアログのアイテム情報の設置処理. */
	private void SetBoatSpeechDialog (ItemListParam.InnerClass param, ShopItemManager mng)
	{
		// Same selection bookkeeping as SetSpeechDialog, for the boat panel, whose buttons use the
		// extend labels.
		m_SelectedItemManager = mng;
		m_SelectItem = param.ObjectName;
		Transform purchase = transform.FindChild ("FisheryBoatShopSpeech/Purchase");	
		
		purchase.FindChild("ItemIcon").GetComponent<ItemIconSprite> ().SetSprite (
				param.ObjectName);
		purchase.FindChild("ItemName").GetComponent<TextMeshHelper> ().SetTextByKeyString (
				param.ObjectName.ToString (), true, string.Empty);

		ItemListParam.PriceParam price 
				= GameController.sInstance.m_ItemList.GetPrice(param.ObjectName);
		
		purchase.FindChild("PriceIcon").GetComponent<ItemIconSprite> ().SetSprite (
				price.isRuby ? ItemList.GEM : ItemList.COIN);
		purchase.FindChild("PriceIcon/PriceText").GetComponent<TextMeshHelper> ().SetText (
				price.count.ToString ());

		purchase.FindChild("FisheryBoatBuyButton/PurchaseText").GetComponent<TextMeshHelper> ().
				SetTextByKeyString ("SHOP_EXTEND", true, string.Empty);
		purchase.FindChild("NonPurchaseBoatButton/NonPurchaseText").GetComponent<TextMeshHelper> ().
				SetTextByKeyString ("SHOP_NOTEXTEND", true, string.Empty);
	}

	// -------------------------------------------
	/** ダイアログのアイテム操作方法の設置処理. */
	public void OpenEquipSpeechDialog()
	{
		Transform equip = transform.Find("FishingEquipSpeech");
		if(equip != null)
		{
			TextMeshHelper text = equip.FindChild("Info/ItemName").GetComponent<TextMeshHelper>();
			if(text != null)
			{
				// Turns on automatic line feed for the item name before the panel is filled.
				text.isAutoLineFeed = true;
			}
		}
				
		// The panel is filled and shown half a second later through the coroutine.
		StartCoroutine(_OpenEquipSpeechDialog());
	}
	
	// -------------------------------------------
	/** ダイアログのアイテム操作方法の設置処理. */
	private IEnumerator _OpenEquipSpeechDialog()
	{
		yield return new WaitForSeconds(0.5f);
		// m_SelectItem is read when the delay ends, so the panel shows whatever is selected at
		// that moment.
		SetEquipSpeechDialog ();
		transform.Find("FishingEquipSpeech").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Sets the equip speech dialog.
	/// </summary>
	private void SetEquipSpeechDialog ()
	{
		ItemListParam.InnerClass param 
			= GameController.sInstance.m_ItemList.GetParamByName(m_SelectItem);
		Transform info = transform.FindChild("FishingEquipSpeech/Info");
		
		info.FindChild("ItemIcon").GetComponent<ItemIconSprite> ().SetSprite (
				param.ObjectName);
		info.FindChild("ItemName").GetComponent<TextMeshHelper> ().SetTextByKeyString (
			param.ObjectName.ToString (), true, string.Empty);
	}
	
	// -------------------------------------------
	/** おかざりの表示位置を表示中と同じ状態から初期化し再配置する. */
	private void StartOverDecoShelfSet ()
	{
		int count = 0;
		int shelfCount = 0;
		ItemListParam itemParam = GameController.sInstance.m_ItemList;   // アイテムリスト設定読込
		List<ShopDialog.cItemInfo> sortedList = new List<cItemInfo> ();						// ソートされたShopItemManager
		List<ShopDialog.cItemInfo> lockedDecoList = new List<cItemInfo>();
		// One list per DecoType other than NONE, indexed by the enum's integer value.
		List<List<ShopDialog.cItemInfo>> ToolInfoList = new List<List<cItemInfo>>();
		foreach (DecoType type in Enum.GetValues (typeof(DecoType))) {
			if (type != DecoType.NONE) {
				ToolInfoList.Add (new List<cItemInfo> ());
			}
		}
		List<ShopDialog.cItemInfo> moveItems = new List<cItemInfo> ();
		
		// 配置順
		for (int i = 0; i < m_DecoPartShelfList.Count; i++) {
			if (m_CurrentShopItems.ContainsKey (m_DecoPartShelfList [i])) {
				sortedList.Add (m_DecoPartShelfList [i]);
				foreach (DecoType type in Enum.GetValues (typeof(DecoType))) {
					if (itemParam.Param [(int)m_DecoPartShelfList [i].ItemListNumber].DecoType == type && type != DecoType.NONE) {
						ToolInfoList [(int)type].Add (m_DecoPartShelfList [i]);
						moveItems.Add (m_DecoPartShelfList [i]);
					}
				}
			} else if (m_LockDecoShopManagerList.Contains (m_DecoPartShelfList [i])) {
				lockedDecoList.Add (m_DecoPartShelfList [i]);
			}
		}
		for (int i = 0; i < moveItems.Count; i++) {
			sortedList.Remove (moveItems [i]);
		}

		sortedList.Sort(new ItemInfoCompare());
		lockedDecoList.Sort(new ItemInfoCompare());
		for (int i = 0; i < ToolInfoList.Count; i++) {
			sortedList.AddRange (ToolInfoList [i]);
		}
		sortedList.AddRange (lockedDecoList);
		// Items fill the shelves in m_DecoShelfList four at a time, using slots 0–3 of
		// m_ShelfPosition4 and moving to the next shelf after the fourth. For example, the sixth
		// item goes to the second shelf at x -120.
		for (int i = 0; i < sortedList.Count; i++) {
			if (count < 3) {
				sortedList[i].ParentBoard = m_DecoShelfList [shelfCount];
				sortedList[i].LocalPos = m_ShelfPosition4 [count];
			} else if (count == 3) {
				sortedList[i].ParentBoard = m_DecoShelfList [shelfCount];
				sortedList[i].LocalPos = m_ShelfPosition4 [count];
				shelfCount++;
			}
			// ゲームシーンでの表示状態の再現
			count++;
			if (count >= 4) {
				count = 0;
			}
			//桁納めのスケールに変更
			sortedList[i].LocalScale = Vector3.one;
		}

		// Season decorations are re-laid afterwards using the same scheme.
		StartOverSeasonDecoShelfSet ();
	}
	
	// -------------------------------------------
	/** 季節おかざりの表示位置を表示する中と同じ順番から初期化し再配置する. */
	private void StartOverSeasonDecoShelfSet ()
	{
		List<ShopDialog.cItemInfo> shopDeco = new List<cItemInfo> ();
		// Like the decoration version, untyped current items lead, typed items are grouped per
		// type and locked placeholders come last. Here the untyped items are collected directly
		// rather than removed afterwards.
		HashSet<DecoType> toolInfoList = new HashSet<DecoType> ();
		foreach (DecoType type in Enum.GetValues (typeof(DecoType))) {
			if (type != DecoType.NONE) {
				toolInfoList.Add (type);
			}
		}
		int count = 0;
		int shelfCount = 0;
		List<ShopDialog.cItemInfo> seasonShuffle = new List<cItemInfo> ();
		List<List<ShopDialog.cItemInfo>> seasonInfo = new List<List<cItemInfo>> ();
		foreach (DecoType type in Enum.GetValues (typeof(DecoType))) {
			if (type != DecoType.NONE) {
				seasonInfo.Add (new List<cItemInfo> ());
			}
		}
		ItemListParam.InnerClass[] param = GameController.sInstance.m_ItemList.Param;
		for (int i = 0; i < m_SeasonPartShelfList.Count; i++) {
			if (m_CurrentShopItems.ContainsKey (m_SeasonPartShelfList [i])) {
				DecoType targetType = param [(int)m_SeasonPartShelfList [i].ItemListNumber].DecoType;
				if (toolInfoList.Contains (targetType)) {
					seasonInfo [(int)targetType].Add (m_SeasonPartShelfList [i]);
				} else {
					shopDeco.Add (m_SeasonPartShelfList [i]);
				}
			} else if (m_LockDecoShopManagerList.Contains (m_SeasonPartShelfList [i])) {
				seasonShuffle.Add (m_SeasonPartShelfList [i]);
			} 
		}
		shopDeco.Sort(new ItemInfoCompare());
		seasonShuffle.Sort(new ItemInfoCompare());
		seasonInfo.ForEach(obj => shopDeco.AddRange(obj));
		shopDeco.AddRange (seasonShuffle);

		// Four items per shelf from m_SeasonShelfList, moving to the next shelf after slot 3.
		for (int i = 0; i < shopDeco.Count; i++) {

			if (count < 3) {
				shopDeco[i].ParentBoard = m_SeasonShelfList [shelfCount];
				shopDeco[i].LocalPos = m_ShelfPosition4 [count];
			} else if (count == 3) {
				shopDeco[i].ParentBoard = m_SeasonShelfList [shelfCount];
				shopDeco[i].LocalPos = m_ShelfPosition4 [count];
				shelfCount++;
			}
			// ゲームシーンでの表示状態の再現
			count++;
			if (count >= 4) {
				count = 0;
			}
			//桁納めのスケールに変更
			shopDeco[i].LocalScale = Vector3.one;
		}
	}

	private void SetField(ItemList field)
	{
		// Sold out when the allowance minus the fields placed, plus the fields in the box, is zero
		// or less. For example, an allowance of 6 with 5 placed and none boxed gives 1, so the
		// field stays buyable.
		if (FieldCount () - GameController.sInstance.m_FieldBox.transform.childCount + PlayerController.GetCountInBox (field) <= 0)
		{
			m_soldOutItemList.Add(field);
		}
		else
		{
			m_soldOutItemList.Remove (field);
		}
	}

	private void SetFlowerBed()
	{
		// Here both placed and boxed flower beds count against the allowance. An allowance of 4
		// with 3 placed and 1 boxed gives 0, so the flower bed is sold out.
		if (FlowerBedCount() - 
		    (GameController.sInstance.m_FlowerBedBox.transform.childCount + PlayerController.GetCountInBox (ItemList.FLOWERBED)) <= 0)
		{
			m_soldOutItemList.Add(ItemList.FLOWERBED);
		}
		else
		{
			m_soldOutItemList.Remove (ItemList.FLOWERBED);
		}
	}

	private void SetSoldOutInfoAnimalSheds()
	{
		// Chicken coops start at 1 and the other sheds at 0. Each level from 0 through the current
		// one adds its unlock counts, and a shed is sold out once the number built reaches the
		// total.
		int chickenCount = 1;
		int beeCount = 0;
		int cowCount = 0;
		int pigCount = 0;
		for (int level = PlayerController.GetLevel (), i =0; i < level + 1; i++)
		{
			Dictionary<ItemList, int> table = GenerateUnlockItem(i);
			if (table.ContainsKey(ItemList.CHICKENCOOP))
			{
				chickenCount += table[ItemList.CHICKENCOOP];
			}
			if (table.ContainsKey(ItemList.APIARY))
			{
				beeCount += table[ItemList.APIARY];
			}
			if (table.ContainsKey(ItemList.COWPASTURE))
			{
				cowCount += table[ItemList.COWPASTURE];
			}
			if (table.ContainsKey(ItemList.PIGPEN))
			{
				pigCount += table[ItemList.PIGPEN];
			}
		}
		// For example, a coop total of 2 with 2 coops placed gives 0, so coops are sold out.
		if (chickenCount - GameController.sInstance.m_ChickenCoopBox.transform.childCount <= 0)
		{
			m_soldOutItemList.Add(ItemList.CHICKENCOOP);
		}
		if (beeCount - GameController.sInstance.m_ApiaryBox.transform.childCount <= 0)
		{
			m_soldOutItemList.Add(ItemList.APIARY);
		}
		if (cowCount - GameController.sInstance.m_CowPastureBox.transform.childCount <= 0)
		{
			m_soldOutItemList.Add(ItemList.COWPASTURE);
		}
		if (pigCount - GameController.sInstance.m_PigPenBox.transform.childCount <= 0)
		{
			m_soldOutItemList.Add(ItemList.PIGPEN);
		}
	}

	private Dictionary<ItemList, int> GenerateUnlockItem(int level)
	{
		// Builds an item-to-count table for one level row, skipping empty slots and items whose
		// function is locked. An item may appear in only one slot per row, because Dictionary.Add
		// throws on a duplicate key.
		Dictionary<ItemList, int> table = new Dictionary<ItemList, int>();
		LevelController levelController = GameController.sInstance.m_LevelController;
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;
		if (levelController.Param[level].LevelUnLockItem_0 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_0].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_0
				, levelController.Param[level].LevelUnLockItemCount_0);
		}
		if (levelController.Param[level].LevelUnLockItem_1 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_1].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_1
				, levelController.Param[level].LevelUnLockItemCount_1);
		}
		if (levelController.Param[level].LevelUnLockItem_2 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_2].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_2
				, levelController.Param[level].LevelUnLockItemCount_2);
		}
		if (levelController.Param[level].LevelUnLockItem_3 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_3].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_3
				, levelController.Param[level].LevelUnLockItemCount_3);
		}
		if (levelController.Param[level].LevelUnLockItem_4 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_4].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_4
				, levelController.Param[level].LevelUnLockItemCount_4);
		}
		if (levelController.Param[level].LevelUnLockItem_5 != ItemList.NONE &&
		    FunctionController.I.IsFunctionUnlocked(itemListParam.Param[(int)levelController.Param[level].LevelUnLockItem_5].FunctionType)
		    ) {
			table.Add(
				levelController.Param[level].LevelUnLockItem_5
				, levelController.Param[level].LevelUnLockItemCount_5);
		}
		return table;
	}

	private void SetFacility(ItemList facility)
	{
		// A facility counts as sold out as soon as any placed facility transform carries the
		// item's name.
		string noSpaceFacilityName = facility.ToString();
		List<Transform> facilities = GameController.GetFacilityTransforms().ToList();
		foreach (var trans in facilities)
		{
			if (trans.name == noSpaceFacilityName)
			{
				m_soldOutItemList.Add(facility);
			}
		}
	}

	private void SetSoldOutAmuse(ItemList amuseItemList)
	{
		string soldoutFacility = amuseItemList.ToString();
		List<Transform> amuses = GameController.GetAmuseTransforms().ToList();
		foreach (Transform amuse in amuses)
		{
			if (amuse.name == soldoutFacility)
			{
				m_soldOutItemList.Add(amuseItemList);
				break;
			}
		}
	}

	private void SetSoldOutInfoAnimal(ItemList animal)
	{
		// An animal is sold out only when at least one shed exists and none of them has room. With
		// no shed at all it is not sold out, and PurchaseAnimal then shows the empty-house caution
		// instead.
		bool isSoldOut = true;
		switch (animal.ToString())
		{
		case "CHICKEN":
			if (GameController.sInstance.m_ChickenCoopBox.transform.childCount == 0)
			{
				isSoldOut = false;
				break;
			}
			foreach (Transform shack in GameController.sInstance.m_ChickenCoopBox.transform)
			{
				DomesticAnimalManager manager = shack.GetComponent<DomesticAnimalManager>();
				// Room means the type's maximum is greater than the active count. The cow case
				// below asks IsActiveAnimalFull instead.
				if (manager != null && 
				    manager.m_AnimalMax[(int)manager.m_AnimalType] - manager.GetActiveAnimalCount() > 0)
				{
					isSoldOut = false;
				}
			}
			break;
		case "BEE":
			if (GameController.sInstance.m_ApiaryBox.transform.childCount == 0)
			{
				isSoldOut = false;
				break;
			}
			foreach (Transform shack in GameController.sInstance.m_ApiaryBox.transform)
			{
				DomesticAnimalManager manager = shack.GetComponent<DomesticAnimalManager>();
				if (manager != null                                                 && 
				    manager.m_AnimalMax[(int)manager.m_AnimalType] - manager.GetActiveAnimalCount() > 0)
				{
					isSoldOut = false;
				}
			}
			break;
		case "COW":
			if (GameController.sInstance.m_CowPastureBox.transform.childCount == 0)
			{
				isSoldOut = false;
				break;
			}
			foreach (Transform shack in GameController.sInstance.m_CowPastureBox.transform)
			{
				DomesticAnimalManager manager = shack.GetComponent<DomesticAnimalManager>();
				if (manager != null && 
				    !manager.IsActiveAnimalFull())
				{
					isSoldOut = false;
					break;
				}
			}
			break;
		case "PIG":
			if (GameController.sInstance.m_PigPenBox.transform.childCount == 0)
			{
				isSoldOut = false;
				break;
			}
			foreach (Transform shack in GameController.sInstance.m_PigPenBox.transform)
			{
				DomesticAnimalManager manager = shack.GetComponent<DomesticAnimalManager>();
				if (manager != null                                                       && 
				    manager.m_AnimalMax[(int)manager.m_AnimalType] - 
				    manager.GetActiveAnimalCount() > 0)
				{
					isSoldOut = false;
				}
			}
			break;
		}
		if (isSoldOut == true)
		{
			m_soldOutItemList.Add(animal);
		}
	}
	
	// -------------------------------------------
	/** レベルから考慮した解放可能となっているフィールドの最大数を求める処理. */
	private int FieldCount()
	{
		// Starts from 4 fields and adds every FIELD unlock count from level 0 through the current
		// level. For example, counts of 2 at two levels give 8.
		int retCount = 4;
		int level = PlayerController.GetLevel ();
		LevelController controller = GameController.sInstance.m_LevelController;

		for (int i=0; i < level + 1; i++)
		{
			if( controller.Param[i].LevelUnLockItem_0 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_0;
			}
			if( controller.Param[i].LevelUnLockItem_1 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_1;
			}
			if( controller.Param[i].LevelUnLockItem_2 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_2;
			}
			if( controller.Param[i].LevelUnLockItem_3 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_3;
			}
			if( controller.Param[i].LevelUnLockItem_4 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_4;
			}
			if( controller.Param[i].LevelUnLockItem_5 == ItemList.FIELD )
			{
				retCount += controller.Param[i].LevelUnLockItemCount_5;
			}
		}
		return retCount;
	}
	
	/// <summary>
	/// レベルから考慮した解放可能となっているフラワーベッドの最大数を求める処理
	/// </summary>
	/// <returns>The bed count.</returns>
	private int FlowerBedCount()
	{
		// Like FieldCount but starting from 0, summing FLOWERBED unlock counts up to the current
		// level.
		int retCount = 0;
		int level = PlayerController.GetLevel ();
		LevelController controller = GameController.sInstance.m_LevelController;
		
		for (int i=0; i < level + 1; i++) {
			if (controller.Param [i].LevelUnLockItem_0 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_0;
			}
			if (controller.Param [i].LevelUnLockItem_1 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_1;
			}
			if (controller.Param [i].LevelUnLockItem_2 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_2;
			}
			if (controller.Param [i].LevelUnLockItem_3 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_3;
			}
			if (controller.Param [i].LevelUnLockItem_4 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_4;
			}
			if (controller.Param [i].LevelUnLockItem_5 == ItemList.FLOWERBED) {
				retCount += controller.Param [i].LevelUnLockItemCount_5;
			}
		}
		return retCount;
	}
	
	// -------------------------------------------
	/** ニャンコの最大購入可能数を算出処理. */
	public int GetBuyableNyankoCount()
	{
		// Starts at 3 and adds one for each NYANKO slot up to the current level, ignoring the
		// slot's count. NYANKO in two rows gives 5.
		int retCount = 3;
		int level = PlayerController.GetLevel ();
		LevelController controller = GameController.sInstance.m_LevelController;

		for (int i=0; i < level+1; i++)
		{
			if( controller.Param[i].LevelUnLockItem_0 == ItemList.NYANKO )
			{
				retCount++;
			}
			if( controller.Param[i].LevelUnLockItem_1 == ItemList.NYANKO )
			{
				retCount++;
			}
			if( controller.Param[i].LevelUnLockItem_2 == ItemList.NYANKO )
			{
				retCount++;
			}
			if( controller.Param[i].LevelUnLockItem_3 == ItemList.NYANKO )
			{
				retCount++;
			}
			if( controller.Param[i].LevelUnLockItem_4 == ItemList.NYANKO )
			{
				retCount++;
			}
			if( controller.Param[i].LevelUnLockItem_5 == ItemList.NYANKO )
			{
				retCount++;
			}
		}
		
		return retCount;
	}

	/// <summary>
	/// ストアライン上のGameObjectを生成、設定する.
	/// </summary>
	public void SetShopLineItemList(System.Action _OnFinish)
	{
		// Returns at once. _OnFinish runs frames later, when the coroutine ends.
		StartCoroutine (_SetShopLineItemList (_OnFinish));
    }
    
	private IEnumerator _SetShopLineItemList(System.Action _OnFinish)
	{
        ItemListParam itemParam = GameController.sInstance.m_ItemList;	// アイテムリスト設定読込
        // Items already shelved on earlier openings, keyed by item enum, so they are skipped
        // instead of duplicated.
        Dictionary<ItemList, bool> currentShopItemDic = new Dictionary<ItemList, bool> ();
		foreach (cItemInfo manager in this.m_CurrentShopItems.Keys)
		{
			currentShopItemDic.Add(manager.ItemListNumber, false);
		}

		int workCount = 0;
		foreach (ItemList unlockedItem in PlayerController.GetUnlockedShopLineItemList())
		{
			// While an event is active, its table items are left to that event's campaign set-up
			// method.
			if (EventController.IS_ACTIVE_SNOOPY_DECOPARTS && 
			    CampaignDecoPartsController.SnoopyDecoPartsTable.Contains (unlockedItem)) 
			{
				continue;
			}
			if (EventController.IS_ACTIVE_FUNASSYI_DECOPARTS && 
			    CampaignDecoPartsController.FunassyiDecoPartsTable.Contains (unlockedItem)) 
			{
				continue;
			}
			if (EventController.IS_ACTIVE_CAMPAIGN_DECOPARTS && 
			    CampaignDecoPartsController.CampaingDecoPartsTable.Contains(unlockedItem))
			{
				continue;
			}
			if( currentShopItemDic.ContainsKey(unlockedItem) )
			{
				continue;
			}

			// Off-season items must be in the box, and decorations already shown as placeholders
			// are skipped. The accessory shop waits for its unlock level. Crop, fishing, boat and
			// accessory types get no shop-line entry; the continue inside the switch moves to the
			// next item.
			switch (itemParam.Param [(int)unlockedItem].ShopType) {
			case ShopType.NONSEASON:
				if (PlayerController.InBox (unlockedItem) == false ||
                    m_DisplayDecoList.Contains(unlockedItem))
				{
					continue;
				}
				
				break;
			case ShopType.DECORATION:
				if ( m_DisplayDecoList.Contains(unlockedItem))
				{
					continue;
				}
				
				break;
			case ShopType.BUILDING:
				if (unlockedItem == ItemList.ACCESSORYSHOP && PlayerController.GetLevel() < itemParam.Param [(int)unlockedItem].UnLockLevel)
				{
					continue;
				}
				break;
			case ShopType.CROP:
			case ShopType.FISHINGBAIT:
			case ShopType.FISHINGROD:
			case ShopType.ACCESSORIESSET:
			case ShopType.ACCESSORIES:
			case ShopType.FISHERYBOAT:
			case ShopType.ACCESSORIES_BUYABLE:
			case ShopType.ACCESSORIES_NONBUYABLE:
				continue;
            }
            
			// Each item that passes gets a record, which is then placed according to its shop
			// type.
			cItemInfo shopIcon = CreateShopItem (unlockedItem.ToString (), unlockedItem);
			shopIcon.SetUIType (cItemInfo.UITYPE.UI);
			ShopType shopType = itemParam.Param [(int)shopIcon.ItemListNumber].ShopType;
			switch (shopType) {
			    case ShopType.BUILDING:
				    // Building slots fill in order, four per shelf. When all nine shelves hold
				    // four, the record is still created but has no board, so it never shows.
				    if ( m_BuildingShelf0List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf0.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf0List.Count];
					    m_BuildingShelf0List.Add (shopIcon);
				    } 
                    else if ( m_BuildingShelf1List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf1.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf1List.Count];
					    m_BuildingShelf1List.Add (shopIcon);           
                    } 
                    else if ( m_BuildingShelf2List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf2.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf2List.Count];
					    m_BuildingShelf2List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf3List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf3.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf3List.Count];
					    m_BuildingShelf3List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf4List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf4.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf4List.Count];
					    m_BuildingShelf4List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf5List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf5.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf5List.Count];
					    m_BuildingShelf5List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf6List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf6.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf6List.Count];
					    m_BuildingShelf6List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf7List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf7.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf7List.Count];
					    m_BuildingShelf7List.Add (shopIcon);
                    } 
                    else if ( m_BuildingShelf8List.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_BuildingShelf8.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_BuildingShelf8List.Count];
					    m_BuildingShelf8List.Add (shopIcon);
                    }
				    break;
                case ShopType.ANIMAL:
				    if (m_AnimalShelf0List.Count < 4) 
                    {
					    shopIcon.ParentBoard = m_AnimalShelf0.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_AnimalShelf0List.Count];
					    m_AnimalShelf0List.Add (shopIcon);
				    } 
                    else if (m_AnimalShelf1List.Count < 4) 
                    {
					    shopIcon.ParentBoard = m_AnimalShelf1.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_AnimalShelf1List.Count];
					    m_AnimalShelf1List.Add (shopIcon);    			
				    }
				    break;
                case ShopType.TREE:
				    if ( m_TreeShelfList.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_TreeShelf.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_TreeShelfList.Count];
					    m_TreeShelfList.Add (shopIcon);
				    }
				    break;
                case ShopType.TOOL:
				    if ( m_ToolShelfList.Count < 4 ) 
                    {
					    shopIcon.ParentBoard = m_ToolShelf.transform;
					    shopIcon.LocalPos = m_ShelfPosition4[m_ToolShelfList.Count];
					    m_ToolShelfList.Add (shopIcon);
				    }
				    break;
                case ShopType.NYANKO:
				    // Only one cat entry fits, centred with m_ShelfPosition1.
				    if ( m_NyankoShelfList.Count < 1 ) 
                    {
					    shopIcon.ParentBoard = m_NyankoShelf.transform;
					    shopIcon.LocalPos = m_ShelfPosition1[m_NyankoShelfList.Count];
					    m_NyankoShelfList.Add (shopIcon);
					}
				    break;
			    case ShopType.DECORATION:
					DecoShelfSet( shopIcon );
				    break;
			    case ShopType.SEASON:
					SeasonShelfSet( shopIcon );
				    break;
			    case ShopType.NONSEASON:
				    if ( PlayerController.InBox( itemParam.Param[(int)shopIcon.ItemListNumber].ObjectName ) )
				    {
					    SeasonShelfSet( shopIcon );
				    }
				    break;
            }
            // Every created record, placed or not, gets the icon and extend-shop callbacks and is
            // registered in m_CurrentShopItems.
            if (shopIcon != null && shopType != ShopType.NONE)
            {
				shopIcon.LocalScale = Vector3.one;//桁納めのスケールに変更
				shopIcon.BtnCallBack = this.gameObject;
				shopIcon.BtnExtCallBack = this.gameObject;
				if(!m_CurrentShopItems.ContainsKey(shopIcon))
				{
					m_CurrentShopItems.Add(shopIcon, false);
				}
            }

			// Yields one frame after every 50 items. For example, 120 items produce yields after
			// the 50th and 100th items, plus the final one.
			workCount += 1;
			if( 50 <= workCount )
			{
				workCount = 0;
				yield return null;
			}
		}

		yield return null;
		// The callback runs only after the final yield, when the whole list has been built.
		_OnFinish.Invoke();
	}
	
	// -------------------------------------------
	/** 次設置するオブジェクトの設定処理. */
	private void SetNextUnlock ()
	{
		ItemListParam itemParam = GameController.sInstance.m_ItemList;	// アイテムリスト設定読込
        // A placeholder is created only when the chosen next item differs from the one already
        // shown, so repeated openings do not pile up duplicates.
        if (m_NextUnlockBuilding != ItemList.NONE && m_NowDisplayNextBuilding != m_NextUnlockBuilding)
        {
            cItemInfo nextBuilding = null;
            nextBuilding = CreateShopItem (m_NextUnlockBuilding.ToString (), m_NextUnlockBuilding);
			nextBuilding.SetUIType(cItemInfo.UITYPE.UI);
			nextBuilding.SetNextOpen();
			SetNextUnlock(nextBuilding);
			m_NowDisplayNextBuilding = m_NextUnlockBuilding;
			m_NowDisplayNextBuildingShopManager = nextBuilding;
        }
        
		if (m_NextUnlockBuildingRequiredFishingLv != ItemList.NONE && m_NowDisplayNextLvBuildingRequiredFishingLv != m_NextUnlockBuildingRequiredFishingLv)
		{
			// 10レベル以上となっていない場合は表示しない　SUSHIは除外
			ItemList beforeUnlockBuilding = RequiredFishingLevelItemInfo.GetBeforeUnlockedItem(m_NextUnlockBuildingRequiredFishingLv);
			// The fishing-gated placeholder appears once the player's level reaches the unlock
			// level of the building returned by
			// RequiredFishingLevelItemInfo.GetBeforeUnlockedItem. The sushi shop is exempt from
			// this check.
			bool isDisplay = (beforeUnlockBuilding != ItemList.NONE && PlayerController.GetLevel() >= itemParam.Param[(int)beforeUnlockBuilding].UnLockLevel) 
				          || (m_NextUnlockBuildingRequiredFishingLv == ItemList.SUSHISHOP);
			if(isDisplay == true)
			{
	            cItemInfo nextBuilding = null;
	            nextBuilding = CreateShopItem (m_NextUnlockBuildingRequiredFishingLv.ToString (), m_NextUnlockBuildingRequiredFishingLv);
				nextBuilding.SetUIType(cItemInfo.UITYPE.UI);
				nextBuilding.SetNextOpen();
				SetNextUnlock(nextBuilding);
				m_NowDisplayNextLvBuildingRequiredFishingLv = m_NextUnlockBuildingRequiredFishingLv;
				m_NowDisplayNextBuildingShopManagerRequiredFishingLv = nextBuilding;				
			}
		}
        
        if (m_NextUnlockAnimal != ItemList.NONE && m_NowDisplayNextAnimal != m_NextUnlockAnimal)
        {
			cItemInfo nextAnimal = null;
			nextAnimal = CreateShopItem (m_NextUnlockAnimal.ToString (), m_NextUnlockAnimal);
			nextAnimal.SetUIType(cItemInfo.UITYPE.UI);
			nextAnimal.SetNextOpen();
			m_NowDisplayNextAnimal = m_NextUnlockAnimal;
			// 棚へ配置処理
			m_NowDisplayNextAnimalShopManager = nextAnimal;
			// Animal and shed placeholders take the next free animal slot. If both animal shelves
			// are full, the record is kept but not placed.
			if (m_AnimalShelf0List.Count < 4) {
				nextAnimal.ParentBoard = m_AnimalShelf0.transform;
				nextAnimal.LocalPos = m_ShelfPosition4[m_AnimalShelf0List.Count];
				m_AnimalShelf0List.Add(nextAnimal);
			} else if (m_AnimalShelf1List.Count < 4) {
				nextAnimal.ParentBoard = m_AnimalShelf1.transform;
				nextAnimal.LocalPos = m_ShelfPosition4[m_AnimalShelf1List.Count];
				m_AnimalShelf1List.Add(nextAnimal);
			}
			nextAnimal.LocalScale = Vector3.one;
        }
        if (m_NextUnlockShack != ItemList.NONE && m_NowDisplayNextShack != m_NextUnlockShack)
        {
			cItemInfo nextAnimal = null;
			nextAnimal = CreateShopItem (m_NextUnlockShack.ToString (), m_NextUnlockShack);
			nextAnimal.SetUIType(cItemInfo.UITYPE.UI);
			nextAnimal.SetNextOpen();
			m_NowDisplayNextShack = m_NextUnlockShack;
			// 棚へ配置処理
			m_NowDisplayNextShackShopManager = nextAnimal;
			if (m_AnimalShelf0List.Count < 4) {
				nextAnimal.ParentBoard = m_AnimalShelf0.transform;
				nextAnimal.LocalPos = m_ShelfPosition4[m_AnimalShelf0List.Count];
				m_AnimalShelf0List.Add(nextAnimal);
			} else if (m_AnimalShelf1List.Count < 4) {
				nextAnimal.ParentBoard = m_AnimalShelf1.transform;
				nextAnimal.LocalPos = m_ShelfPosition4[m_AnimalShelf1List.Count];
				m_AnimalShelf1List.Add(nextAnimal);
			}
			nextAnimal.LocalScale = Vector3.one;
        }
        if (m_NextUnlockTree != ItemList.NONE && m_NowDisplayNextTree != m_NextUnlockTree)
        {
			cItemInfo nextTree = null;
			nextTree = CreateShopItem (m_NextUnlockTree.ToString (), m_NextUnlockTree);
			nextTree.SetUIType(cItemInfo.UITYPE.UI);
			nextTree.SetNextOpen();
			m_NowDisplayNextTree = m_NextUnlockTree;
			// 棚へ配置処理
			m_NowDisplayNextTreeShopManager = nextTree;
			if (m_TreeShelfList.Count < 4) {
				nextTree.ParentBoard = m_TreeShelf.transform;
				nextTree.LocalPos = m_ShelfPosition4[m_TreeShelfList.Count];
				m_TreeShelfList.Add(nextTree);
			}
			nextTree.LocalScale = Vector3.one;
        }
    }
    
	// -------------------------------------------
	/** 次設置するオブジェクトの建物の棚へ配置処理. */
	private void SetNextUnlock (ShopDialog.cItemInfo _shopItemManager)
	{
		// Uses the same first-free-slot rule as shop-line buildings. The placeholder becomes the
		// last entry on whichever shelf it joins.
		if (m_BuildingShelf0List.Count < 4) {
			_shopItemManager.ParentBoard = m_BuildingShelf0.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf0List.Count];
			m_BuildingShelf0List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf1List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf1.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf1List.Count];
			m_BuildingShelf1List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf2List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf2.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf2List.Count];
			m_BuildingShelf2List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf3List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf3.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf3List.Count];
			m_BuildingShelf3List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf4List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf4.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf4List.Count];
			m_BuildingShelf4List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf5List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf5.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf5List.Count];
			m_BuildingShelf5List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf6List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf6.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf6List.Count];
			m_BuildingShelf6List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf7List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf7.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf7List.Count];
			m_BuildingShelf7List.Add (_shopItemManager);
		} 
        else if (m_BuildingShelf8List.Count < 4) 
        {
			_shopItemManager.ParentBoard = m_BuildingShelf8.transform;
			_shopItemManager.LocalPos = m_ShelfPosition4[m_BuildingShelf8List.Count];
			m_BuildingShelf8List.Add (_shopItemManager);
		}
		_shopItemManager.LocalScale = Vector3.one;//桁納めのスケールに変更
	}
	
	// -------------------------------------------
	/** おかざりの棚へ配置処理. */
	private void DecoShelfSet (ShopDialog.cItemInfo item)
	{
		// The first four items go on the fixed shelf, placed by list count. Later items cycle
		// m_DecoPartCount through 0–3 and clone a new shelf whenever it is 0. For example, the
		// fifth item starts a second shelf at slot 0, and the eighth fills slot 3 and wraps the
		// counter.
		if(m_DecoPartShelfList.Count < 4) 
		{
			item.ParentBoard = m_DecoPartShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_DecoPartShelfList.Count];
			if(m_DecoPartShelfList.Count == 0)
			{
				// The fixed shelf registers itself in m_DecoShelfList together with its first
				// item, so StartOverDecoShelfSet can index shelves from 0.
				m_DecoShelfList.Add(m_DecoPartShelf.transform);
			}
		} 
		else if(m_DecoPartCount == 0)
		{
			GameObject decoShelf = Instantiate(m_DecoPartShelfBase) as GameObject;
			m_DecoShelfList.Add (decoShelf.transform);
			decoShelf.transform.parent = m_ScrollObj.transform;
			m_TargetDecoShelf = decoShelf.transform;
			item.ParentBoard = m_TargetDecoShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_DecoPartCount];
		}
		else if(m_DecoPartCount < 4)
		{
			item.ParentBoard = m_TargetDecoShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_DecoPartCount];
		}
	
		// The counter advances for the first four items too, so it is back at 0 exactly when the
		// fixed shelf becomes full.
		m_DecoPartCount++;
		if(m_DecoPartCount >= 4)
		{
			m_DecoPartCount = 0;
		}
	
		if(!m_DecoPartShelfList.Contains(item))
		{
			m_DecoPartShelfList.Add(item);
		}
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}
	
	// -------------------------------------------
	/** 季節飾りの棚へ配置処理. */
	private void SeasonShelfSet (ShopDialog.cItemInfo item)
	{
		// Same four-slot scheme as DecoShelfSet, driven by m_SeasonCount, which
		// NonSeasonDecoDestroy can also step back.
		if (m_SeasonPartShelfList.Count < 4) {
			item.ParentBoard = m_SeasonShelf.transform;
			item.LocalPos = m_ShelfPosition4 [m_SeasonPartShelfList.Count];
			if(m_SeasonPartShelfList.Count == 0)
			{
				m_SeasonShelfList.Add(m_SeasonShelf.transform);
			}
		} 
		else if (m_SeasonCount == 0) {
			GameObject seasonShelf = Instantiate (m_SeasonShelfBase) as GameObject;
			m_SeasonShelfList.Add (seasonShelf.transform);
			seasonShelf.transform.parent = m_ScrollObj.transform;
			m_TargetSeasonShelf = seasonShelf.transform;
			item.ParentBoard = m_TargetSeasonShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_SeasonCount];
		}
		else if (m_SeasonCount < 4) {
			// Falls back to the last registered shelf when no clone has been targeted yet, which
			// can happen after removals have stepped the counter back.
			if(m_TargetSeasonShelf == null)
            {
                m_TargetSeasonShelf = m_SeasonShelfList[m_SeasonShelfList.Count - 1];
			}
			item.ParentBoard = m_TargetSeasonShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_SeasonCount];
		}

		m_SeasonCount++;
		if (m_SeasonCount >= 4) {
			m_SeasonCount = 0;
		}

		// Unlike the other placers, this one appends the item without a duplicate check.
		m_SeasonPartShelfList.Add (item);
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}
	
	// -------------------------------------------
	/** 季節おかざりの表示位置を表示中と同じ状態から初期化し再配置する. */
	private void StartOverSeasonShelfSet ()
	{
		int count = 0;
		int shelfCount = 0;
		// Re-lays every season item in list order, four per shelf from m_SeasonShelfList. The
		// counter that SeasonShelfSet uses is left as it is.
		for (int i = 0; i < m_SeasonPartShelfList.Count; i++) {

			if (count < 3) {
				m_SeasonPartShelfList[i].ParentBoard = m_SeasonShelfList [shelfCount];
				m_SeasonPartShelfList[i].LocalPos = m_ShelfPosition4 [count];
			} else if (count == 3) {
				m_SeasonPartShelfList[i].ParentBoard = m_SeasonShelfList[shelfCount];
				m_SeasonPartShelfList[i].LocalPos = m_ShelfPosition4 [count];
				shelfCount++;
			}
			// ゲームシーンでの表示状態の再現
			count++;
			if (count >= 4) {
				count = 0;
			}
			//桁納めのスケールに変更
			m_SeasonPartShelfList[i].LocalScale = Vector3.one;
		}
	}

	// -------------------------------------------
	/** 釣りアイテムの棚へ配置処理. */
	private void FishingShelfSet (ShopDialog.cItemInfo item)
	{
		// Same four-slot cycle as DecoShelfSet, using m_FishingCount and m_TargetFishingShelf.
		if(m_FishingPartShelfList.Count < 4) 
		{
			item.ParentBoard = m_FishingShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FishingPartShelfList.Count];
			if(m_FishingPartShelfList.Count == 0)
			{
				m_FishingShelfList.Add(m_FishingShelf.transform);
			}
		} 
		else if(m_FishingCount == 0)
		{
			GameObject fishingShelf = Instantiate(m_FishingShelfBase) as GameObject;
			m_FishingShelfList.Add (fishingShelf.transform);
			fishingShelf.transform.parent = m_ScrollObj.transform;
			m_TargetFishingShelf = fishingShelf.transform;
			item.ParentBoard = m_TargetFishingShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FishingCount];
		}
		else if(m_FishingCount < 4)
		{
			item.ParentBoard = m_TargetFishingShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FishingCount];
		}
		
		m_FishingCount++;
		if(m_FishingCount >= 4)
		{
			m_FishingCount = 0;
		}
		
		if(!m_FishingPartShelfList.Contains(item))
		{
			m_FishingPartShelfList.Add(item);
		}
		
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}

	// -------------------------------------------
	/** 漁船の棚へ配置処理. */
	private void FisheryShelfSet (ShopDialog.cItemInfo item)
	{
		// Same four-slot cycle as DecoShelfSet, using m_FisheryCount and m_TargetFisheryShelf.
		if(m_FisheryPartShelfList.Count < 4) 
		{
			item.ParentBoard = m_FisheryShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FisheryPartShelfList.Count];
			if(m_FisheryPartShelfList.Count == 0)
			{
				m_FisheryShelfList.Add(m_FisheryShelf.transform);
			}
		} 
		else if(m_FisheryCount == 0)
		{
			GameObject fisheryShelf = Instantiate(m_FisheryShelfBase) as GameObject;
			m_FisheryShelfList.Add (fisheryShelf.transform);
			fisheryShelf.transform.parent = m_ScrollObj.transform;
			m_TargetFisheryShelf = fisheryShelf.transform;
			item.ParentBoard = m_TargetFisheryShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FisheryCount];
		}
		else if(m_FisheryCount < 4)
		{
			item.ParentBoard = m_TargetFisheryShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FisheryCount];
		}
		
		m_FisheryCount++;
		if(m_FisheryCount >= 4)
		{
			m_FisheryCount = 0;
		}
		
		if(!m_FisheryPartShelfList.Contains(item))
		{
			m_FisheryPartShelfList.Add(item);
		}
		
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}

	// -------------------------------------------
	/** Snoopy飾りの棚へ配置処理. */
	private void SnoopyShelfSet (ShopDialog.cItemInfo item)
	{
		// The slot comes straight from the list count modulo 4, with a new clone at each nonzero
		// multiple of four. For example, a count of 9 puts the item on the third shelf at slot 1.
		if(m_SnoopyPartShelfList.Count == 0)
		{
			m_SnoopyShelfList.Add(m_SnoopyShelf.transform);
			item.ParentBoard = m_SnoopyShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_SnoopyPartShelfList.Count];
			m_TargetSnoopyShelf = m_SnoopyShelf.transform;
		} 
		else if( m_SnoopyPartShelfList.Count % 4 == 0 ) 
		{
			GameObject snoopyShelf = Instantiate(m_SnoopyShelfBase) as GameObject;
			m_SnoopyShelfList.Add (snoopyShelf.transform);
			snoopyShelf.transform.parent = m_ScrollObj.transform;
			m_TargetSnoopyShelf = snoopyShelf.transform;
			item.ParentBoard = m_TargetSnoopyShelf.transform;
			item.LocalPos = m_ShelfPosition4[0];
		}
		else if( m_SnoopyPartShelfList.Count % 4 != 0 )
		{
			item.ParentBoard = m_TargetSnoopyShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_SnoopyPartShelfList.Count % 4];
		}
		
		if(!m_SnoopyPartShelfList.Contains(item))
		{
			m_SnoopyPartShelfList.Add(item);
		}
		
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}

	// -------------------------------------------
	/** フナッシー飾りの棚へ配置処理. */
	private void FunassyiShelfSet (ShopDialog.cItemInfo item)
	{
		// Same modulo-four scheme as the preceding campaign placer.
		if(m_FunassyiPartShelfList.Count == 0)
		{
			m_FunassyiShelfList.Add( m_FunassyiShelf.transform );
			item.ParentBoard = m_FunassyiShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FunassyiPartShelfList.Count];
			m_TargetFunassyiShelf = m_FunassyiShelf.transform;
		} 
		else if( m_FunassyiPartShelfList.Count % 4 == 0 ) 
		{
			GameObject FunassyiShelf = 
				Instantiate(m_FunassyiShelfBase) as GameObject;
			m_FunassyiShelfList.Add (FunassyiShelf.transform);
			FunassyiShelf.transform.parent = m_ScrollObj.transform;
			m_TargetFunassyiShelf = FunassyiShelf.transform;
			item.ParentBoard = m_TargetFunassyiShelf.transform;
			item.LocalPos = m_ShelfPosition4[0];
		}
		else if( m_FunassyiPartShelfList.Count % 4 != 0 )
		{
			item.ParentBoard = m_TargetFunassyiShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_FunassyiPartShelfList.Count % 4];
		}
		
		if(!m_FunassyiPartShelfList.Contains(item))
		{
			m_FunassyiPartShelfList.Add(item);
		}
		
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}

	// -------------------------------------------
	/** PKids飾りの棚へ配置処理. */
	private void PKidsShelfSet (ShopDialog.cItemInfo item)
	{
		// Same modulo-four scheme as the preceding campaign placer.
		if(m_PKidsPartShelfList.Count == 0)
		{
			m_PKidsShelfList.Add( m_PKidsShelf.transform );
			item.ParentBoard = m_PKidsShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_PKidsPartShelfList.Count];
			m_TargetPKidsShelf = m_PKidsShelf.transform;
		} 
		else if( m_PKidsPartShelfList.Count % 4 == 0 ) 
		{
			GameObject PKidsShelf = 
				Instantiate(m_PKidsShelfBase) as GameObject;
			m_PKidsShelfList.Add (PKidsShelf.transform);
			PKidsShelf.transform.parent = m_ScrollObj.transform;
			m_TargetPKidsShelf = PKidsShelf.transform;
			item.ParentBoard = m_TargetPKidsShelf.transform;
			item.LocalPos = m_ShelfPosition4[0];
		}
		else if( m_PKidsPartShelfList.Count % 4 != 0 )
		{
			item.ParentBoard = m_TargetPKidsShelf.transform;
			item.LocalPos = m_ShelfPosition4[m_PKidsPartShelfList.Count % 4];
		}
		
		if(!m_PKidsPartShelfList.Contains(item))
		{
			m_PKidsPartShelfList.Add(item);
		}
		
		item.LocalScale = Vector3.one;//桁納めのスケールに変更
	}
	
	// -------------------------------------------
	/** キンダノの吹き出しOff. */
	private void AkindoSpeechOff ()
	{
		// Clearing the selection makes a later PurchaseButton fall back to m_LostItem.
		m_SelectItem = ItemList.NONE;
		m_AkindoSpeech.gameObject.SetActive (false);
		m_AkindoSpeechFlag = false;
	}
	
	private void AkindoBoatSpeechOff ()
	{
		m_SelectItem = ItemList.NONE;
		m_AkindoBoatSpeech.gameObject.SetActive (false);
		m_AkindoSpeechFlag = false;
	}

	// -------------------------------------------
	/** スクロール位置の設定処理. */
	public void SetScrollPosition (float yPosition)
	{
		// Considers only active children whose name contains Shelf. yMax ends up as the lowest y
		// and yMin as the highest.
		Transform scrollObj = m_ScrollObj.transform;
		float yMax = float.MaxValue;
		float yMin = float.MinValue;
		foreach (Transform child in scrollObj)
		{
			if (!child.gameObject.activeSelf || child.name.IndexOf("Shelf") == -1) {
				continue;
			}
			float cy = child.localPosition.y;
			yMax = Mathf.Min (cy, yMax);
			yMin = Mathf.Max (cy, yMin);
		}
		// The allowed range runs from the lowest shelf plus 300, capped at the highest, up to the
		// highest. With shelves at 0 and -1050 the range is -750 to 0, so an input of -900 gives a
		// scroll y of 750.
		yMax = Mathf.Min (yMax + 300f, yMin);
		Vector3 pos = scrollObj.localPosition;

		pos.y = - Mathf.Clamp (yPosition, yMax, yMin);
		// Also stored in scrollPosition, which StartOpen restores when the shop reopens.
		scrollObj.localPosition = scrollPosition = pos;
	}

	/// <summary>
	/// Open this instance.
	/// </summary>
	protected override void Open ()
	{
		// Clears the succession data and the shown flag each time the dialog opens.
		m_SuccessionInfo.Clear();
		m_HasSuccessionDialogShown = false;
	}
	/** スクロール位置. */
	private Vector3 scrollPosition = Vector3.zero;


	/// <summary>
	/// itemNameに対応する商品のTransformを返す.
	/// </summary>
	public Transform GetItemTrans(string itemName)
	{
		// Finds the record by name and caches hits. FirstOrDefault returns the earliest record
		// created under that name.
		cItemInfo retInfo = null;
		if (m_itemCacheList.ContainsKey(itemName)) {
			retInfo = m_itemCacheList[itemName];
		} else {
			retInfo = m_ItemInfo.Where(c => c.ItemName == itemName).FirstOrDefault();
			if(retInfo != null) {
				m_itemCacheList.Add(itemName, retInfo);
			}
		}
		if (retInfo == null) {
			return null;
		}
		if (retInfo.ItemInstance != null && retInfo.ItemInstance.transform != null) {
			return retInfo.ItemInstance.transform;
		}
		// Without a live instance, a placeholder is made once from m_emptyPrefab, 128 units above
		// the record's slot on its board, and reused on later calls.
		if (retInfo.m_dummyObject == null) {
			retInfo.m_dummyObject = ((GameObject)UnityEngine.Object.Instantiate(m_emptyPrefab)).transform;
			retInfo.m_dummyObject.parent = retInfo.ParentBoard;
			retInfo.m_dummyObject.localPosition = retInfo.LocalPos +Vector3.up * 128f;
			retInfo.m_dummyObject.localScale = retInfo.LocalScale;
		}
		return retInfo.m_dummyObject;
	}
	
	/// <summary>
	/// Creates the shop item.
	/// </summary>
	/// <returns>The shop item.</returns>
	/// <param name="itemName">Item name.</param>
	private cItemInfo CreateShopItem (string itemName, ItemList itemList)
	{
		// Reads the prefab through sInstance and returns null when it is unset. Every record is
		// appended to m_ItemInfo, which ApplyItemInfo walks.
		if (sInstance.m_ShopItemObj == null)
		{
			return null;
		}
		cItemInfo cInfo = new cItemInfo ();
		cInfo.Set (itemName, sInstance.m_ShopItemObj, itemList);
		m_ItemInfo.Add(cInfo);
		return cInfo;
	}
    
    /// <summary>
    /// Describes one shelf entry independently of its prefab instance, so the instance can be
    /// destroyed and rebuilt from these fields as the board scrolls in and out of range.
    /// </summary>
    public class cItemInfo
    {
        public ItemList ItemListNumber = ItemList.NONE;
        public ShopItemManager PrefabItem = null;
        public Transform ParentBoard = null;
        public ShopItemManager ItemInstance = null;
        public string ItemName = string.Empty;
        public Vector3 LocalPos = Vector3.zero;
        public Vector3 LocalScale = Vector3.one;
        public GameObject BtnCallBack = null;
        public GameObject BtnExtCallBack = null;
        public int UnlockLevel = 0;
        public int VisibleCount = 0;
        public enum UITYPE
        {
            NONE,
            UI,
            NUM,
        }
        public UITYPE UIType = UITYPE.NONE;
        public bool HoldEnable = false;
        public int HoldCount = 0;
        public bool NextOpenEnable = false;
        public int NextOpenCount = 0;
        public int NextOpenLevel = 0;
        public bool SoldOutEnable = false;
        public bool SnoopyEnable = false;
        public GameObject CallBackChildObj = null;
        public string CallBackChildName = string.Empty;
        public bool FishingItemEnable = false;
        public bool FisheryItemEnable = false;
        public bool FunassyiItemEnable = false;
        public bool PKidsItemEnable = false;
        /// <summary>
        /// Placeholder transform made by GetItemTrans. Clear and Release leave it in place.
        /// </summary>
        public Transform m_dummyObject = null;

        public void Release()
        {
            // OnDisable is called explicitly before Destroy. The record's fields are kept so Apply
            // can create the instance again.
            if (ItemInstance != null)
            {
                ItemInstance.OnDisable();
                UnityEngine.Object.Destroy(ItemInstance.gameObject);
                ItemInstance = null;
            }
        }

        public void Clear()
        {
            // Releases the instance and resets the record to blank. The record stays in
            // m_ItemInfo, and with no board it is never instantiated again.
            Release();
            ItemListNumber = ItemList.NONE;
            ParentBoard = null;
            PrefabItem = null;
            ItemName = string.Empty;
            LocalPos = Vector3.zero;
            LocalScale = Vector3.one;
            UIType = UITYPE.NONE;
			BtnCallBack = null;
			BtnExtCallBack = null;
            HoldEnable = false;
            HoldCount = 0;
            NextOpenEnable = false;
            NextOpenCount = 0;
            NextOpenLevel = 0;
            SoldOutEnable = false;
            SnoopyEnable = false;
            CallBackChildName = string.Empty;
            CallBackChildObj = null;
            FishingItemEnable = false;
            FisheryItemEnable = false;
            FunassyiItemEnable = false;
            PKidsItemEnable = false;
            VisibleCount = 0;
        }

        public void Set(string itemName, ShopItemManager prefab, ItemList itemList)
        {
            ItemListNumber = itemList;
            PrefabItem = prefab;
            ItemName = itemName;
        }

        public bool CheckItemList(ItemList item)
        {
            if(item == ItemListNumber)
            {
				return true;
            }
			return false;
        }

        public void SetUIType(UITYPE type)
        {
            UIType = type;
            // For the UI type, the unlock level is looked up by name for ItemInfoCompare. An
            // unknown name leaves the level unchanged.
            if (UIType == UITYPE.UI)
            {
				ItemListParam.InnerClass	item = null;
				GameController.TryGetItemByName(ItemName, out item);
				if (item != null)
				{
					UnlockLevel = item.UnLockLevel;
				}
            }
        }

        public void SetHold(int count)
        {
            HoldEnable = true;
            HoldCount = count;
        }

        public void ClearHold()
        {
            HoldEnable = false;
            HoldCount = 0;
        }

        public void SetSoldOut()
        {
            SoldOutEnable = true;
        }

        public void ClearSoldOut()
        {
            SoldOutEnable = false;
        }

        public void SetNextOpen(int count = 0, int unlockLevel = 0)
        {
            NextOpenEnable = true;
            NextOpenCount = count;
            NextOpenLevel = unlockLevel;
        }

        public void ClearNextOpen()
        {
            NextOpenEnable = false;
            NextOpenCount = 0;
            NextOpenLevel = 0;
        }

        public void SetSnoopy()
        {
            SnoopyEnable = true;
        }

        public void SetCallBackChild(string childName, GameObject callObj)
        {
            CallBackChildName = childName;
            CallBackChildObj = callObj;
        }

        public void SetFishingItem()
        {
            FishingItemEnable = true;
        }

        public void SetFisheryItem()
        {
            FisheryItemEnable = true;
        }

        public void SetFunassyiItem()
        {
            FunassyiItemEnable = true;
        }

        public void SetPKidsItem()
        {
            PKidsItemEnable = true;
        }

        public bool CheckVisible()
        {
            // An entry counts as visible while its board's world y is within 650 of 5000. For
            // example, a board at 5400 is visible and one at 5700 is not. Without a board the
            // entry is never visible.
            if (ParentBoard != null)
            {
                if (Mathf.Abs(ParentBoard.transform.position.y - 5000.0f) > 650.0f)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public void Apply()
        {
            // Out of range, the instance is destroyed. In range with an instance already present,
            // nothing happens, so flags changed after creation only show once the instance is
            // released and rebuilt.
            if (!CheckVisible())
            {
                this.Release();
                return;
            }
            if (ItemInstance != null)
            {
                return;
            }
            // Created from the prefab, named after the item, then parented and positioned locally
            // under the board.
            ItemInstance = UnityEngine.Object.Instantiate(PrefabItem);
            if (ItemInstance == null)
            {
                return;
            }
            ItemInstance.gameObject.name = ItemName;
            if (ParentBoard != null)
            {
                ItemInstance.transform.parent = ParentBoard;
            }
            ItemInstance.transform.localPosition = LocalPos;
            ItemInstance.transform.localScale = LocalScale;
            // Taps on the icon and on the extend-shop button are routed to their callback objects
            // through ButtonManager.CallBackClass.
            if (BtnCallBack != null)
            {
                ButtonManager cManager = ItemInstance.m_ItemIcon.GetComponent<ButtonManager>();
                if (cManager != null)
                {
                    cManager.CallBackClass = BtnCallBack;
                }
            }
            if (BtnExtCallBack != null)
            {
                ButtonManager cManager = ItemInstance.m_ExtendShop.GetComponent<ButtonManager>();
                if (cManager != null)
                {
                    cManager.CallBackClass = BtnExtCallBack;
                }
            }
            // The stored flags are replayed onto the new instance in a fixed order, ending with
            // hold, next-open and the child callback.
            if (UIType == UITYPE.UI)
            {
                ItemInstance.SetUI();
            }
            if (SoldOutEnable)
            {
                ItemInstance.SoldOut();
            }
            if (SnoopyEnable)
            {
                ItemInstance.SetSnoopyItem();
            }
            if (FishingItemEnable)
            {
                ItemInstance.SetFishingItem();
            }
            if (FisheryItemEnable)
            {
                ItemInstance.SetFisheryItem();
            }
            if (FunassyiItemEnable)
            {
                ItemInstance.SetFunassyiItem();
            }
            if (PKidsItemEnable)
            {
                ItemInstance.SetPKidsItem();
            }
            if (HoldEnable)
            {
                ItemInstance.Hold(HoldCount);
            }
            if (NextOpenEnable)
            {
                ItemInstance.NextOpen(NextOpenCount, NextOpenLevel);
            }
            if (CallBackChildObj != null)
            {
                // The named child must exist and carry a ButtonManager.
                ItemInstance.transform.FindChild(CallBackChildName).GetComponent<ButtonManager>().CallBackClass = CallBackChildObj;
            }
        }
    }

    private class ShopItemManagerCompare : Comparer<ShopItemManager>
    {
        /// <summary>
        /// Sorts by unlock level, then by item id.
        /// </summary>
        public override int Compare(ShopItemManager x, ShopItemManager y)
        {
            if (x.m_UnLockLevel != y.m_UnLockLevel)
            {
                return x.m_UnLockLevel - y.m_UnLockLevel;
            }
            return (int)x.m_ItemList - (int)y.m_ItemList;
        }
    }

    private class ItemInfoCompare : Comparer<ShopDialog.cItemInfo>
    {
        /// <summary>
        /// Ascending unlock level, with ties broken by enum value. For example, levels 12 and 10
        /// put the level-10 item first.
        /// </summary>
        public override int Compare(cItemInfo x, cItemInfo y)
        {
            if (x.UnlockLevel != y.UnlockLevel)
            {
                return x.UnlockLevel - y.UnlockLevel;
            }
            return (int)x.ItemListNumber - (int)y.ItemListNumber;
        }
    }

	/// <summary>
	/// SetShopLineItemListのリクエストに対するレスポンスを適用します
	/// </summary>
	public void ApplyItemInfo(int max = -1)
	{
		// Walks m_ItemInfo from the saved cursor, applies up to max records, and wraps the cursor
		// to 0 after the last record. With 120 records and max 50, successive calls cover 0–49,
		// 50–99 and 100–119, then start again at 0.
		int counter = 0;
		cItemInfo info = null;
		if (max == -1) {
			ApplyItemInfoCount = 0;
		}
		
		for(int i = ApplyItemInfoCount; i < m_ItemInfo.Count; i++)
		{
			info = m_ItemInfo[i];
			counter++;
			ApplyItemInfoCount++;
			if(info != null)
			{
				info.Apply();
			}

			// The reset happens inside the loop when the last index is processed. The next call
			// then starts from the beginning.
			if (i >= m_ItemInfo.Count - 1) {
				ApplyItemInfoCount = 0;
			}
			if (max == counter) {
				break;
			}
		}
	}

	public void ReleaseItemInfo()
	{
		// Destroys every live instance but keeps all records, so the next opening's applies
		// rebuild them.
		foreach(cItemInfo info in m_ItemInfo)
		{
			if(info != null)
			{
				info.Release();
			}
		}
	}

	/// <summary>
	/// Every record created by CreateShopItem, including cleared ones. This class only ever appends
	/// to the list.
	/// </summary>
	private List<cItemInfo> m_ItemInfo = new List<cItemInfo>();
	
	/// <summary>
	/// The final item of each category. NextCheck only searches while one of these is still above
	/// the player's level.
	/// </summary>
	private ItemList m_LastBuilding = ItemList.RYOTEI;
	private ItemList m_LastAnimal = ItemList.PIG;
	private ItemList m_LastShack = ItemList.PIGPEN;
	private ItemList m_LastTree = ItemList.COCONUT;
	private ItemList m_LastBuildingRequiredFishingLv = ItemList.RYOTEI;
	
	/// <summary>
	/// ゲームイベントをもとにスプライトを表示するかどうかを設定する
	/// </summary>
	public void SpriteLoad(bool cancel)
	{
		// true hides each entry and false calls its OnEnable. Null entries are skipped.
		foreach (ShopItemManager _item in this.m_ShopSpriteList)
		{
			if (_item != null)
			{
				if (cancel)
				{
					_item.SetVisible(false);
				}
				else
				{
					_item.OnEnable();
				}
			}
		}
	}

	/// <summary>
	/// Name-to-record cache for GetItemTrans, filled on the first lookup of each name.
	/// </summary>
	private Dictionary<string, cItemInfo> m_itemCacheList = new Dictionary<string, cItemInfo>();

	/// <summary>
	/// Cursor into m_ItemInfo, kept between ApplyItemInfo calls so batches continue where the last
	/// one stopped.
	/// </summary>
	private int ApplyItemInfoCount = 0;

	/** ストアラインから購入したアイテム. */
	public GameObject[] m_ItemLists = new GameObject[25];

	/** 現在の棚に配置されているshopItem. */
	public Dictionary<cItemInfo, bool> m_CurrentShopItems = new Dictionary<cItemInfo, bool> ();

	/** Snoopy玩具. */
	public Dictionary<ItemList, cItemInfo> m_SnoopyShopItems = new Dictionary<ItemList, cItemInfo>();
	
	/** フナッシー玩具. */
	public Dictionary<ItemList, cItemInfo> m_FunassyiShopItems = new Dictionary<ItemList, cItemInfo>();
	
	/** PKids商品. */
	public Dictionary<ItemList, cItemInfo> m_PKidsShopItems = new Dictionary<ItemList, cItemInfo>();

	// -------------------------------------------
	/** グループのタブ. */
	public exSpriteBorder[] m_Tabs = new exSpriteBorder[5];
	
	// -------------------------------------------
	/** グループのタブのカウント. */
	public TextMeshHelper[] m_TabsCountFont = new TextMeshHelper[5];
	
	// -------------------------------------------
	/** グループのタブの赤丸. */
	public GameObject[] m_TabsBadge = new GameObject[5];

	/** 完売状態のアイテムリスト.  */
	private HashSet<ItemList> m_soldOutItemList = new HashSet<ItemList>();


	/// <summary>
	/// 継承ゲストの引き継ぎ情報
	/// </summary>
	private Dictionary<int, int> m_SuccessionInfo = new Dictionary<int, int>();
	/// <summary>
	/// Exposes the succession map that Open clears.
	/// </summary>
	public Dictionary<int, int> SuccessionInfo { get { return m_SuccessionInfo; }}
	
	/// <summary>
	/// ダイアログ表示フラグ
	/// </summary>
	public bool HashSuccessionDialogShown 
	{ 
		get { return m_HasSuccessionDialogShown; }
		set { m_HasSuccessionDialogShown = value;} 
	}
#endregion PrivateMethods



	/// <summary>
	/// Ons the button released.
	/// </summary>
	/// <param name="iButton">I button.</param>
	public override void ButtonReleased(ButtonManager iButton)
	{
		// The flags below are reset per tap, and the call at the end reports them to the tutorial.
		ItemListParam param = GameController.sInstance.m_ItemList;
		ItemList itemType = ItemList.NONE;
		bool isPurchase = false;
		m_PurchaseFlag = false;
		// Fetched up front for the animal and tool branches, which read its m_IsPushOkButton to
		// ignore repeat taps while a ruby check is pending.
		UseRubyDialog goUseRubyDialog = UIController.GetDialog<UseRubyDialog> ("DialogUseRuby");
		switch (iButton.name)
		{
		case "CatParent":
			
			Akindo akindo = iButton.GetComponent<Akindo>();
			if(akindo != null)
			{
				akindo.TapAction();
			}
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CatVoice1);
			break;
			
		case "CloseButton":
			
			// Close first dismisses an open shopkeeper speech, then the boat speech. Only with
			// neither open does it close the dialog.
			if(m_IsAkindoSpeechOpen())
			{
				AkindoSpeechOff();
			}
			else if(m_IsAkindoBoatSpeechOpen())
			{
				AkindoBoatSpeechOff();
			}
			else
			{
				UIController.CloseDialog (this.name, null);

			}
			break;
			
		case "PurchaseButton":
			ItemList itemResult;
			// With no selection, the purchase targets the lost item offered by FinishOpen, so
			// tapping buy in that opening speech buys it.
			if (m_SelectItem == ItemList.NONE) {
				if (m_LostItem != ItemList.NONE) {
					itemResult = m_LostItem;
				} else {
					itemResult = m_SelectItem;
				}
			} else {
				itemResult = m_SelectItem;
			}

			switch (itemResult.ToString())
			{
			case "NYANKO":
				// When AddMoney succeeds, the same amount is taken from the dummy balance and a
				// nonzero price is logged. When it fails, the shortage caution shows the gap.
				if (PlayerController.AddMoney(-1 * GameController.GetCoinPrice (itemResult))) {
					PlayerController.AddDummyMoney(-1 * GameController.GetCoinPrice (itemResult));
					if (GameController.GetCoinPrice (itemResult) != 0) {
						WebRequest.sInstance.sendUseMoneyActionLog (GameController.GetCoinPrice (itemResult), itemResult.ToString ());
					}
					GameController.sInstance.NyankoPurchase();
					UIController.CloseDialog (this.name, null);
					m_PurchaseFlag = true;
				} else {
					// lackCount is negative when short, and Abs turns it into the missing amount.
					// For example, 300 coins against a price of 500 reports 200.
					int lackCount = PlayerController.GetMoney () - GameController.GetCoinPrice (itemResult);
					Dictionary<string, int> cauDic = new Dictionary<string, int> ();
					cauDic.Add ("LostMoney", Mathf.Abs(lackCount));
					UIController.OpenCautionDialog (CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
				}
				// The new mark is cleared whether or not the purchase went through.
				PlayerController.RemoveNewShopItemList(ItemList.NYANKO);
				break;
			case "EXTENDSHOP":
				if (PlayerController.AddMoney(-1 * GameController.GetCoinPrice (itemResult))) {
					PlayerController.AddDummyMoney(-1 * GameController.GetCoinPrice (itemResult));
					if (GameController.GetCoinPrice (itemResult) != 0) {
						WebRequest.sInstance.sendUseMoneyActionLog (GameController.GetCoinPrice (itemResult), itemResult.ToString ());
                    }
					ShopLevelController.AddShopLevel();
					GameController.sInstance.ShopExtendPurchase ();
					UIController.CloseDialog (this.name, null);
					// Sets the static flag that the next StartOpen clears.
					m_BuyExtendShop = true;
					m_PurchaseFlag = true;
				} else {
					
					int lackCount = PlayerController.GetMoney () - GameController.GetCoinPrice (itemResult);
					Dictionary<string, int> cauDic = new Dictionary<string, int> ();
					cauDic.Add ("LostMoney", Mathf.Abs(lackCount));
					UIController.OpenCautionDialog (CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
				}
				break;
			case "CHICKEN":
			case "BEE":
			case "COW":
			case "PIG":
				// Ignores the tap while a ruby confirmation is already in progress.
				if(goUseRubyDialog.m_IsPushOkButton){
					return;
				}
				PurchaseAnimal(itemResult.ToString());
				break;
			case "AX":
				if(goUseRubyDialog.m_IsPushOkButton){
					return;
				}
				// Tool purchases go through a ruby check. The dialog is primed with the tool, a
				// count of 1 and the type, then the server check is sent. AX10 and PICKAX10 use
				// the same tool with a count of 10.
				if (goUseRubyDialog != null) {
					goUseRubyDialog.m_IsPushOkButton = true;
					goUseRubyDialog.m_TargetItemList.Clear ();
					goUseRubyDialog.m_TargetItemList.Add (ItemList.AX);
					goUseRubyDialog.m_ToolCount = 1;
					goUseRubyDialog.m_UseRubyType = UseRubyType.shortage_tools;
					int useRuby = GameController.GetRubyPrice(itemResult);
					WebRequest.sInstance.CheckRuby (UseRubyType.shortage_tools.ToString (), useRuby.ToString (), ItemList.AX);
				}
				break;
			case "PICKAX":
				if(goUseRubyDialog.m_IsPushOkButton){
					return;
				}
				if (goUseRubyDialog != null) {
					goUseRubyDialog.m_IsPushOkButton = true;
					goUseRubyDialog.m_TargetItemList.Clear ();
					goUseRubyDialog.m_TargetItemList.Add (ItemList.PICKAX);
					goUseRubyDialog.m_ToolCount = 1;
					goUseRubyDialog.m_UseRubyType = UseRubyType.shortage_tools;
					int useRuby2 = GameController.GetRubyPrice(itemResult);
					WebRequest.sInstance.CheckRuby (UseRubyType.shortage_tools.ToString (), useRuby2.ToString (), ItemList.PICKAX);
				}
				break;
			case "AX10":
				if(goUseRubyDialog.m_IsPushOkButton){
					return;
				}
				if (goUseRubyDialog != null) {
					goUseRubyDialog.m_IsPushOkButton = true;
					goUseRubyDialog.m_TargetItemList.Clear ();
					goUseRubyDialog.m_TargetItemList.Add (ItemList.AX);
					goUseRubyDialog.m_ToolCount = 10;
					goUseRubyDialog.m_UseRubyType = UseRubyType.shortage_tools;
					int useRuby = GameController.GetRubyPrice(itemResult);
					WebRequest.sInstance.CheckRuby (UseRubyType.shortage_tools.ToString (), useRuby.ToString (),ItemList.AX10);
				}
				break;
			case "PICKAX10":
				if(goUseRubyDialog.m_IsPushOkButton){
					return;
				}
				if (goUseRubyDialog != null) {
					goUseRubyDialog.m_IsPushOkButton = true;
					goUseRubyDialog.m_TargetItemList.Clear ();
					goUseRubyDialog.m_TargetItemList.Add (ItemList.PICKAX);
					goUseRubyDialog.m_ToolCount = 10;
					goUseRubyDialog.m_UseRubyType = UseRubyType.shortage_tools;
					int useRuby = GameController.GetRubyPrice(itemResult);
					WebRequest.sInstance.CheckRuby (UseRubyType.shortage_tools.ToString (), useRuby.ToString (), ItemList.PICKAX10);
				}
				break;
			default:
				
				// The default path handles silo items first, then buildings other than the field,
				// then everything else.
				int itemcount = GameController.GetCoinPrice(itemResult);
				
				Debug.Log ("This Item's ShopType: " + param.Param [(int)itemResult].ShopType);
				// Silo items are bought in threes for a single coin price. Three pop-ups appear at
				// random offsets of up to 100 from the camera point, stacked by z.
				if(param.Param [(int)itemResult].IsSiloItem)
				{
					if(PlayerController.AddMoney(-1 * itemcount))
					{
						PlayerController.AddDummyMoney(-1 * itemcount);
						if(itemcount != 0)
						{
							WebRequest.sInstance.sendUseMoneyActionLog(itemcount, itemResult.ToString ());
						}
						PlayerController.AddItemCount(itemResult, 3);
						
						//獲得時のポップアップ
						for(int i = 0; i < 3; i++)
						{
                            GameObject get = Instantiate(m_GetItem) as GameObject;
							get.transform.parent = UIController.sInstance.m_ShutterIcon;
							get.transform.position = TouchController.sInstance.m_UICamera.transform.position;
							float tempX = UnityEngine.Random.Range(-100f, 100f);
							float tempY = UnityEngine.Random.Range(-100f, 100f);
							
							get.transform.localPosition = new Vector3(get.transform.localPosition.x + tempX,
							                                          get.transform.localPosition.y + tempY,
							                                          1.0f * i);
							get.GetComponent<UIGetItemAnimation>().SetItemSprite(itemResult);
							m_PurchaseFlag = true;
						}
						
						EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher);
						
						UIController.CloseDialog (this.name, null);
						
                    }
					else
					{
						int lackCount = PlayerController.GetMoney() - itemcount;
						Dictionary<string,int> cauDic = new Dictionary<string, int>();
						cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
					    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
					}
				}
				else if(param.Param [(int)itemResult].ShopType == ShopType.BUILDING && itemResult.ToString() != "FIELD")
				{
					// Buildings also need a free cat. Money is compared here but not deducted in
					// this branch.
					if(PlayerController.GetMoney() >= itemcount && PlayerController.GetFreeCatCount () > 0)
					{
						GameController.sInstance.ItemPurchase(itemResult, false);
						UIController.CloseDialog (this.name, null);
						m_PurchaseFlag = true;
					}
					else if(PlayerController.GetMoney() < itemcount)
					{
						int lackCount = PlayerController.GetMoney() - itemcount;
						Dictionary<string,int> cauDic = new Dictionary<string, int>();
						cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
					    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
					}
					else if(PlayerController.GetFreeCatCount() < 1)
					{
						UIController.OpenCatEmptyDialog();
					}
				}
				else
				{
					// Decorations, season items and fields already in the box are placed from the
					// box instead of being bought, and isPurchase reports that as a success to the
					// tutorial.
					if( param.Param [(int)itemResult].ShopType == ShopType.DECORATION ||
					    param.Param [(int)itemResult].ShopType == ShopType.SEASON ||
					    param.Param [(int)itemResult].ShopType == ShopType.NONSEASON ||
					    param.Param [(int)itemResult].ObjectName == ItemList.FIELD ) {
						if( PlayerController.InBox( param.Param [(int)itemResult].ObjectName ) ) {
							GameController.sInstance.ItemReposit(itemResult, false);
							UIController.CloseDialog (this.name, null);
							isPurchase = true;
							break;
						}
					}

					if(param.Param [(int)itemResult].ShopType == ShopType.SEASON || 
					   param.Param [(int)itemResult].ShopType == ShopType.NONSEASON) 
					{
						// Event items are priced in an event currency chosen by event id. Id 1
						// uses EventController's currency, ids 2 and 3 count held items, and any
						// other id does nothing.
						if( param.Param [(int)itemResult].EventId > 0 ) {
							
							int eventId = GameController.GetEventId(itemResult);
							itemcount = GameController.GetEventCurrencyPrice(itemResult);
							switch(eventId)
							{
								case 1://シーグラス
									if( EventController.GetEventCurrency( eventId ) >= itemcount ) {
										GameController.sInstance.ItemPurchase(itemResult, false);
										UIController.CloseDialog (this.name, null);
									}
									else
									{
										int lackCount = EventController.GetEventCurrency( eventId ) - itemcount;
										Dictionary<string,int> cauDic = new Dictionary<string, int>();
										cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
										UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, cauDic);
									}
									break;
								case 2://パールフナッシー
									if( PlayerController.GetItemCount(ItemList.PEARFUNASSYI) >= itemcount ) {
										GameController.sInstance.ItemPurchase(itemResult, false);
										UIController.CloseDialog (this.name, null);
									}
									else
									{
										int lackCount = PlayerController.GetItemCount(ItemList.PEARFUNASSYI) - itemcount;
										Dictionary<string,int> cauDic = new Dictionary<string, int>();
										cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
										UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, cauDic);
									}
									break;
								case 3://PKidsコイン
									if( PlayerController.GetItemCount(ItemList.PKIDSCOIN) >= itemcount ) {
										GameController.sInstance.ItemPurchase(itemResult, false);
										UIController.CloseDialog (this.name, null);
									}
									else
									{
										int lackCount = PlayerController.GetItemCount(ItemList.PKIDSCOIN) - itemcount;
										Dictionary<string,int> cauDic = new Dictionary<string, int>();
										cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
										UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, cauDic);
									}
									break;
							}
							// Event items leave the default branch here and skip the coin logic
							// below.
							break;
						}
					}

					// A coin price of -1 passes true as the second argument of ItemPurchase. Any
					// other price is compared with the player's money first.
					if(itemcount == -1)
					{
						Debug.Log("item:" + itemResult);
						GameController.sInstance.ItemPurchase(itemResult, true);
						m_PurchaseFlag = true;
						UIController.CloseDialog (this.name, null);
					}
					else if(PlayerController.GetMoney() >= itemcount)
					{
						GameController.sInstance.ItemPurchase(itemResult, false);
						m_PurchaseFlag = true;
						UIController.CloseDialog (this.name, null);
					}
					else
					{
						int lackCount = PlayerController.GetMoney() - itemcount;
						Dictionary<string,int> cauDic = new Dictionary<string, int>();
						cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
					    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
					}
				}

				break;
			}
			// Reached after every inner branch that breaks rather than returns, so the new mark is
			// cleared for the targeted item.
			PlayerController.RemoveNewShopItemList(itemResult);
			break;

		case "NonPurchaseButton":

			AkindoSpeechOff();
			break;

		case "NonPurchaseBoatButton":

			AkindoBoatSpeechOff();
			break;
			
		case "FisheryBoatBuyButton":

			// m_BuyButtonTouchFlag is set while a boat purchase is processed and reset on
			// completion, shortage or a sailing refusal.
			if(!m_BuyButtonTouchFlag) {

				// A boat already bought is marked sold out and the panel closes without a charge.
				if( FisheryController.GetBoatBuyStatus( m_SelectItem.ToString() ) )
				{
					if( m_SelectedItemManager != null )
					{
						m_SelectedItemManager.SoldOut();
						m_SelectedItemManager = null;
					}
					transform.Find("FisheryBoatShopSpeech").gameObject.SetActive(false);
					return;
				}
				else
				{
					m_BuyButtonTouchFlag = true;

					// Buying is refused while the fishery is not idle, and the boat in use is
					// passed to the caution.
					if( FisheryManager.sInstance.m_FisheryState != FisheryManager.FisheryState.NONE ) {

						Dictionary<string,int> cauDic = new Dictionary<string, int>();
						cauDic.Add ("ItemId", (int)FisheryController.sInstance.m_UsingBoat);
						UIController.OpenCautionDialog(CautionDialog.CautionType.BOAT_IS_SAILING, cauDic);	
						m_BuyButtonTouchFlag = false;

						return;
					}

					ItemListParam.PriceParam price 
								= GameController.sInstance.m_ItemList.GetPrice(m_SelectItem);

					if(!(price.isRuby)){
						if(PlayerController.AddMoney(-1 * price.count)){
							PlayerController.AddDummyMoney(-1 * price.count);
							FisheryController.BuyBoat( m_SelectItem.ToString() );
	
							if( m_SelectedItemManager != null )
							{
								m_SelectedItemManager.SoldOut();
								m_SelectedItemManager = null;
							}
		
							WebRequest.sInstance.sendUseMoneyActionLog( price.count, m_SelectItem.ToString());
							Native.TrackPageView( "/USECOIN/" + m_SelectItem.ToString() );
							m_BuyButtonTouchFlag = false;
			
							transform.Find("FisheryBoatShopSpeech").gameObject.SetActive(false);
							// After a coin purchase the camera jumps to the boat now in use, then
							// the dialog closes and the boat change is applied.
							GameCamera.InstantMove(FisheryController.sInstance.GetUsingBoatObject().transform.position, 10.0f);
							UIController.CloseDialog (this.name, null);
							FisheryController.sInstance.ChangeUsingBoat(false);
						}
						else
						{
							int lackCount = PlayerController.GetMoney() - price.count;
							Dictionary<string,int> cauDic = new Dictionary<string, int>();
							cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
						    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
						}
						m_BuyButtonTouchFlag = false;
					}
				}
			}
			break;

		case "FishingBuyButton":

			if(!m_BuyButtonTouchFlag) {

				if( FishingController.GetRodBuyStatus( m_SelectItem.ToString() ) )
				{
					if( m_SelectedItemManager != null )
					{
						m_SelectedItemManager.SoldOut();
						m_SelectedItemManager = null;
					}
					transform.Find("FishingShopSpeech").gameObject.SetActive(false);
					return;
				}
				else
				{
					m_BuyButtonTouchFlag = true;
					ItemListParam.PriceParam price 
								= GameController.sInstance.m_ItemList.GetPrice(m_SelectItem);

					// Ruby rods go through a server check, and UseRubyResult completes the
					// purchase later.
					if( price.isRuby )
					{
						WebRequest.sInstance.CheckRuby("buy_fishingrod", price.count.ToString(), m_SelectItem);
						m_BuyButtonTouchFlag = false;
						transform.Find("FishingShopSpeech").gameObject.SetActive(false);
					}
					else {

						if(PlayerController.AddMoney(-1 * price.count)){
							PlayerController.AddDummyMoney(-1 * price.count);
							FishingController.BuyRod( m_SelectItem.ToString() );

							if( m_SelectedItemManager != null )
							{
								m_SelectedItemManager.SoldOut();
								m_SelectedItemManager = null;
							}

							WebRequest.sInstance.sendUseMoneyActionLog( price.count, m_SelectItem.ToString());
							Native.TrackPageView( "/USECOIN/" + m_SelectItem.ToString() );
							m_BuyButtonTouchFlag = false;

							transform.Find("FishingShopSpeech").gameObject.SetActive(false);
							// After a coin purchase the rod dialog opens, with
							// OpenEquipSpeechDialog as its callback.
							UIController.OpenGetFishingRodDialog( m_SelectItem, OpenEquipSpeechDialog );
						}
						else
						{
							int lackCount = PlayerController.GetMoney() - price.count;
							Dictionary<string,int> cauDic = new Dictionary<string, int>();
							cauDic.Add ("LostMoney",Mathf.Abs(lackCount));
						    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
						}
						m_BuyButtonTouchFlag = false;
					}
				}

			}
			break;
			
		case "FishingBackButton":

			transform.Find("FishingShopSpeech").gameObject.SetActive(false);

			m_BuyButtonTouchFlag = false;

			break;

		case "FishingEquipButton":

			// Equips the selected rod, hides the equip panel and closes the shop.
			FishingController.EquipRod( m_SelectItem );
			transform.Find("FishingEquipSpeech").gameObject.SetActive(false);
			UIController.CloseDialog (this.name, null);
			break;
			
		case "FishingNonEquipButton":

			transform.Find("FishingEquipSpeech").gameObject.SetActive(false);
			UIController.CloseDialog (this.name, null);
			break;
		default:
		
			// Any other button is treated as an item icon. The ShopItemManager on its parent gives
			// the selection, and the item's type picks the rod panel, the boat panel or the
			// shopkeeper speech.
			m_SelectItem = iButton.transform.parent.GetComponent<ShopItemManager>().m_ItemList;
			ItemListParam.InnerClass item;
			if (GameController.TryGetItemByName(m_SelectItem.ToString(), out item))
			{
				if(item.ShopType == ShopType.FISHINGROD)
				{
					SetSpeechDialog (item, iButton.transform.parent.GetComponent<ShopItemManager>());
					transform.Find("FishingShopSpeech").gameObject.SetActive(true);
				} 
				else if(item.ShopType == ShopType.FISHERYBOAT)
				{
					SetBoatSpeechDialog (item, iButton.transform.parent.GetComponent<ShopItemManager>());
					transform.Find("FisheryBoatShopSpeech").gameObject.SetActive(true);
					// The boat tutorial is notified until it has finished.
					if(!TutorialController.IsTutorialEnd("LevelUpFishery")){
						Tutorial_LevelUpFishery.OnTapNewBoat();
					}
				}
				else
				{
					m_AkindoSpeech.gameObject.SetActive(true);
					m_AkindoSpeech.SetUI(m_SelectItem, AkindoShopType.Purchase);
					m_AkindoSpeechFlag = true;
				}
			}
			break;
		}
		// Resets the button's scale after every tap except the early returns above.
		iButton.transform.localScale = Vector3.one;
		// Reports the button, the selection and whether a purchase or box placement happened.
		TutorialController.OnShopButtonReleased(iButton.name, 
		                                        m_SelectItem.ToString(),
		                                        (m_PurchaseFlag ? true : isPurchase));
	}
	/// <summary>
	/// Purchase the animal.
	/// </summary>
	/// <param name="itemString">Item string.</param>
	private void PurchaseAnimal(string itemString)
	{
		// Maps the animal name to its shed type and to the container that holds placed sheds.
		ItemList animalType = ItemList.NONE;
		ItemList animalHouseType = ItemList.NONE;
		Transform animalHouseTransform = null;
		switch (itemString)
		{
			case "CHICKEN":
				animalType = ItemList.CHICKEN;
				animalHouseType = ItemList.CHICKENCOOP;
				animalHouseTransform = GameController.sInstance.m_ChickenCoopBox.transform;
				break;
			case "BEE":
				animalType = ItemList.BEE;
				animalHouseType = ItemList.APIARY;
				animalHouseTransform = GameController.sInstance.m_ApiaryBox.transform;
				break;
			case "COW":
				animalType = ItemList.COW;
				animalHouseType = ItemList.COWPASTURE;
				animalHouseTransform = GameController.sInstance.m_CowPastureBox.transform;
				break;
			case "PIG":
				animalType = ItemList.PIG;
				animalHouseType = ItemList.PIGPEN;
				animalHouseTransform = GameController.sInstance.m_PigPenBox.transform;
				break;
		}
		// Any placed shed with room allows the purchase.
		bool hasSpaceToHost = false;
		if (animalHouseTransform != null && animalHouseTransform.childCount > 0) {
			foreach (Transform shack in animalHouseTransform) {
				DomesticAnimalManager manager = 
					shack.GetComponent<DomesticAnimalManager> ();
				if (manager != null && !manager.IsActiveAnimalFull ()){
					hasSpaceToHost = true;
					break;
				}
			}
		}
			
		if (hasSpaceToHost) {
			int useCoin = GameController.GetCoinPrice (animalType);
			int useRuby = GameController.GetRubyPrice (animalType);
			
			// A coin price of -1 switches to a ruby check, which UseRubyResult completes by
			// activating the animal.
			if (useCoin == -1) {
				WebRequest.sInstance.CheckRuby (UseRubyType.buy_animal.ToString (), useRuby.ToString (), animalType);
			} else if (PlayerController.AddMoney (-1 * useCoin)) {	
				PlayerController.AddDummyMoney (-1 * useCoin);
				if (useCoin != 0) {
					WebRequest.sInstance.sendUseMoneyActionLog (useCoin, animalType.ToString ());
				}
				GameController.sInstance.ActivateAnimal (animalType);
				UIController.CloseDialog (this.name, null);
				m_PurchaseFlag = true;
			} else {
				int lackCount = PlayerController.GetMoney () - useCoin;
				Dictionary<string, int> cauDic = new Dictionary<string, int> ();
				cauDic.Add ("LostMoney", Mathf.Abs(lackCount));
				UIController.OpenCautionDialog (CautionDialog.CautionType.SHORTAGE_MONEY, cauDic);
			}
			// The new mark is cleared after any attempt, successful or not.
			PlayerController.RemoveNewShopItemList(animalType);
		} else {
			// Without room, the caution names both the animal and the shed it needs.
			Dictionary<string, int> cauDic = new Dictionary<string, int> ();
			cauDic.Add ("AnimalId", (int)animalType);
			cauDic.Add ("HouseId", (int)animalHouseType);
			UIController.OpenCautionDialog (CautionDialog.CautionType.EMPTY_ANIMAL_HOUSE, cauDic);
			PlayerController.RemoveNewShopItemList(animalType);
		}
	}

	public void UseRubyResult (ItemList itemList)
	{
		// Completes purchases confirmed by a ruby check. Animals are activated directly. Rods and
		// boats are bought, and the icon stored by the speech panel is marked sold out, so
		// m_SelectedItemManager must still be set when this runs.
		switch(itemList)
		{
		case ItemList.CHICKEN:
		case ItemList.BEE:
		case ItemList.COW:
		case ItemList.PIG:
			GameController.sInstance.ActivateAnimal(itemList);
			UIController.CloseDialog (this.name, null);
			m_PurchaseFlag = true;
			break;
		default:
			
			ItemListParam.InnerClass param;
			if (GameController.TryGetItemByName(itemList.ToString (), out param))
			{
				if (param.ShopType == ShopType.FISHINGROD)
				{
					FishingController.BuyRod( itemList.ToString() );
					m_BuyButtonTouchFlag = false;
					
					m_SelectedItemManager.SoldOut();
					m_SelectedItemManager = null;
					
					UIController.OpenGetFishingRodDialog( itemList, OpenEquipSpeechDialog );
				}


				if (param.ShopType == ShopType.FISHERYBOAT)
				{
					FisheryController.BuyBoat( itemList.ToString() );
					m_BuyButtonTouchFlag = false;
					
					m_SelectedItemManager.SoldOut();
					m_SelectedItemManager = null;
				}

			}
			break;
		}
	}

}
