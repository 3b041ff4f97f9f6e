/*
 * Drives a facility production popup: it lists the items a facility can make, shows the chosen
 * item's materials and time, and queues production into reservation slots. The popup is a lazily
 * created singleton built from a Resources prefab under the "UI" root. OpenUI or SetPagingUI fills
 * the menu buttons and the reservation area from the ProcessingFacilityManager. Button callbacks
 * then route a menu tap to SetTargetItem and a cook release to StartMakeItem, which checks free
 * slots, cats and materials before calling SetItem on the manager. Sprites loaded along the way
 * are collected in m_UpdateSprites, which FixedUpdate polls and CloseUI clears. Update reads the
 * manager every frame, so the manager must be set, as OpenUI does, while the popup is active.
 */
using UnityEngine;
using System.Collections.Generic;
public class ProcessingFacilityUI2 : MonoBehaviour
{
    /// <summary>
    /// Local position of the reserved item icon in slot 0. SetReserveSpace puts the first reserved
    /// item at y 70 and every later one at RESERVE_ITEM_SUB_POS, y 35, inside its frame.
    /// </summary>
    private static readonly Vector3 RESERVE_ITEM_MAIN_POS = new Vector3(0f, 70f, -2f);
    private static readonly Vector3 RESERVE_ITEM_SUB_POS = new Vector3(0f, 35f, -2f);
    /// <summary>
    /// Number of material slots per recipe. The material loops pick Material_0 to Material_3 with
    /// nested ternaries, so any index of 3 or more falls through to Material_3; every m_Material
    /// array in m_Infos needs at least this many entries.
    /// </summary>
    private static readonly int MAX_MATERIAL_NUMBER = 4;

    #region-- Singleton --
    // 私有の実体
    private static ProcessingFacilityUI2 _sInstance = null;
    #endregion

    /// <summary>
    /// Plays the reservation area open and close animations: StartOpen from OpenUI and SetPagingUI,
    /// Close from CloseUI.
    /// </summary>
    public FacilityReserveAnimation m_ReserveAnimation;
    /// <summary>
    /// Background frame, base and tile scales are reset by OpenUI and SetPagingUI and lerped toward
    /// zero width by TurnUI.
    /// </summary>
    public exSpriteBorder m_BgWaku;
    public exSpriteBorder m_BgBase;
    public exSprite m_BgTile;
    public exSprite m_ArrowSprite;
    /// <summary>
    /// Shown only when the facility is a bait factory. SetTargetItem then fills it with the
    /// "&lt;item&gt;_TIPS" string of the selected item.
    /// </summary>
    public TextMesh m_AccountText;
    public GameObject m_FrontPage;
    /// <summary>
    /// One button per visible menu slot; the array length is the page size. ButtonPressed matches
    /// buttons by GameObject name, so each name must be unique. The eight-entry bgColors and the
    /// layout offsets bound the count to eight.
    /// </summary>
    public GameObject[] m_MenuItemButton;
    /// <summary>
    /// The currently highlighted menu button. Tapping it a second time deselects it in
    /// SetTargetItem, and CloseUI clears it.
    /// </summary>
    private GameObject m_SelectButton = null;
    public GameObject m_AddPageButton;
    public GameObject m_DegPageButton;
    /// <summary>
    /// Background tint per menu slot, indexed by slot number in the layout loop. A slot whose index
    /// is not below eight would be out of range here.
    /// </summary>
    private Color[] bgColors = {
        new Color(1.0f, 0.57f, 0.55f, 1.0f),
        new Color(1.0f, 0.78f, 0.24f, 1.0f),
        new Color(0.38f, 0.8f, 1.0f, 1.0f),
        new Color(0.86f, 1.0f, 0.38f, 1.0f),
        new Color(0.93f, 0.72f, 1.0f, 1.0f),
        new Color(1.0f, 0.57f, 0.55f, 1.0f),
        new Color(1.0f, 0.78f, 0.24f, 1.0f),
        new Color(0.38f, 0.8f, 1.0f, 1.0f)
    };

    /// <summary>
    /// One panel of target-item details. Several panel layouts exist; the code picks one by
    /// facility id or shop type, so m_Infos needs at least four entries.
    /// </summary>
    [System.Serializable]
    public class Informations
    {
        public GameObject m_GoodsInfromation;
        public ItemIconSprite[] m_Material;
        public FlowerColorPalette[] m_ColorPalettes;
        public TextMeshHelper m_TargetName;
        public TextMeshHelper m_TargetTime;
        public TextMeshHelper m_CookButtonText;
    }

    /// <summary>
    /// Indexes 0 to 3 are addressed directly. In SetTargetItem, flower goods use panel 1, jewellery
    /// panel 2, explorer tools panel 3 and everything else panel 0. OpenGoodsInformation chooses
    /// panels 1, 2 and 3 for facility ids 23, 25 and 24.
    /// </summary>
    public List<Informations> m_Infos;

    public GameObject m_UseItemUISprite;

    /// <summary>
    /// Reservation frames and m_ReserveItemList are paired by index. SetReserveSpace loops over the
    /// frame count and indexes the item list with it, so the item list must be at least as long.
    /// </summary>
    public GameObject[] m_ReserveFrameList;
    public exSprite[] m_ReserveItemList;
    /// <summary>
    /// Progress bar whose x scale SetTimer sets to the elapsed fraction of the current wait. Its
    /// parent is hidden while nothing is reserved.
    /// </summary>
    public exSpriteBorder m_ReserveGrowMeter;
    public TextMeshHelper m_ReserveGrowTimerFont;
    public GameObject m_ReserveShortTimeBtn;
    public TextMeshHelper m_ReserveShortTimeRubyFont;
    /// <summary>
    /// Prefab cloned under the newly filled reservation frame when StartMakeItem queues an item.
    /// </summary>
    public GameObject m_ReserveEffect;
    /// <summary>
    /// The "add space" tile. SetReserveSpace reparents it into the first frame past the reservable
    /// count.
    /// </summary>
    public GameObject m_ReserveAddSpace;
    public TextMeshHelper m_ReserveAddSpaceRubyFont;
    public GameObject m_ReserveTopLine;
    public GameObject m_ReserveBottomLine;
    /// <summary>
    /// Facility this popup shows. OpenUI replaces it on each open, and nearly every method
    /// dereferences it.
    /// </summary>
    public ProcessingFacilityManager m_FacilityManager;

    /// <summary>
    /// Required count per material slot, rebuilt from zero by each SetTargetItem call; slots
    /// without a material stay 0.
    /// </summary>
    private int[] m_NeedItemCount = new int[MAX_MATERIAL_NUMBER];
    /// <summary>
    /// Objects destroyed and forgotten by CloseUI.
    /// </summary>
    private List<GameObject> m_UseItemObjList = new List<GameObject>();

    // 現状のUIステータス
    private UIState m_UIState = UIState.NONE;
    private FacilityUIBoardState m_UIBoardState = FacilityUIBoardState.NONE;

    // ボード切り替えのデルタタイム
    private float m_TurnDeltaTime = 0.0f;

    // ボードを切り返す時に使用
    private bool m_TurnAnimFlag = false;

    // ターンディレイのデルタタイム
    private float m_CloseDelayDeltaTime = 0.0f;

    // UIを閉じるまでのディレイ時間
    private float m_CloseDelayEndTime = 5.0f;

    // スペースを増やす時に使うルビー数
    private int m_ReserveAddSpaceRubyCount = 0;

    // タイムをスキップする時に使うルビー数
    private int m_ReserveShortTimeRubyCount = 0;

    /// <summary>
    /// Zero-based menu page; the first item index on a page is m_Page times the button count. For
    /// example, with 8 buttons page 1 covers items 8 to 15.
    /// </summary>
    private int m_Page = 0;

    public ItemList m_TargetItem;
    /// <summary>
    /// Sprites whose load was requested and whose GameObject was hidden. FixedUpdate hands this
    /// list to SpriteUtility.RendererEnabledIfLoadCompleted on every physics step.
    /// </summary>
    private List<exSprite> m_UpdateSprites = new List<exSprite>();

    /// <summary>
    /// While true, TurnUI skips its animation and reports TURNEND on the first call.
    /// </summary>
    private bool debug_flag = true;

    /// <summary>
    /// Maps a pressed button to a menu item by name. With 8 buttons, page 1 and slot 2, the item
    /// index is 2 + 1 * 8 = 10, and SetTargetItem receives that item and the slot number.
    /// </summary>
    public void ButtonPressed(ButtonManager iButton)
    {
        for (int i = 0; i < m_MenuItemButton.Length; i++)
        {
            if (iButton.name == m_MenuItemButton[i].name)
            {
                // Both branches give the same index on page 0, because the offset term is then
                // zero.
                if (m_Page > 0)
                {
                    SetTargetItem(m_FacilityManager.m_ItemMenuList[i + (m_Page * m_MenuItemButton.Length)], i, m_FacilityManager.m_ProcessingFacilityId);
                }
                else
                {
                    SetTargetItem(m_FacilityManager.m_ItemMenuList[i], i, m_FacilityManager.m_ProcessingFacilityId);
                }
                // Only menu buttons notify the tutorial. The break stops at the first name match,
                // so duplicate names would resolve to the lower slot.
                TutorialController.OnTapPopupItem(iButton.name);
                break;
            }
        }
        // Runs for every button, including after a menu match. Pressing the cook button stops its
        // animation; moving off it or releasing it starts the animation again.
        switch (iButton.name)
        {
            case "CookButton":
                {
                    CookButtonAnimationManager.sInstance.StopAnimate();
                    break;
                }
        }
    }

    /// <summary>
    /// Restarts the cook button animation once the touch moves, undoing the stop made on press.
    /// </summary>
    public void ButtonMoved(ButtonManager iButton)
    {
        switch (iButton.name)
        {
            case "CookButton":
                {
                    CookButtonAnimationManager.sInstance.StartAnimate();
                    break;
                }
        }
    }

    /// <summary>
    /// Release handler; most popup actions fire on release, not on press.
    /// </summary>
    public void ButtonReleased(ButtonManager iButton)
    {
        switch (iButton.name)
        {
            case "CloseButton":
                {
                    OnEscape();
                    break;
                }

            // スペースを増やす
            // スペースボタンが押されている下地
            case "AddSpace":
                {
                    // Opens the ruby dialog with the price cached by the last SetReserveSpace
                    // call. It passes this GameObject and the tag "extend" so the dialog can
                    // identify the request.
                    UIController.OpenUseRubyDialog(m_ReserveAddSpaceRubyCount, gameObject, "extend");
                    break;
                }
            // タイムをスキップする
            // スキップタイム表示のルビー
            case "ShortTimeBtn":
                {
                    // The skip price comes from m_ReserveShortTimeRubyCount, which SetTimer
                    // recomputes every frame from the remaining time.
                    UIController.OpenUseRubyDialog(m_ReserveShortTimeRubyCount, gameObject, "skiptime");
                    break;
                }
            case "ReturnButton":
                {
                    // Hides the shutter sort frames and clears the inner shutter only while the
                    // state is OPEN. The tutorial is notified in every state.
                    if (m_UIState == UIState.OPEN)
                    {
                        foreach (Transform t in ShutterParentManager.sInstance.m_SortFrames)
                        {
                            t.gameObject.SetActive(false);
                        }

                        ShutterNormalManager.sInstance.SetInnerShutter(null, null);
                    }

                    TutorialController.OnTapButton(Tutorial.ButtonType.FACILITY_RETURN);

                    break;
                }

            // cookボタンが押されている下地
            case "CookButton":
                {
                    // When the completion count equals the length of m_CompletionItem, the popup
                    // closes instead of producing. The return also skips the animation restart
                    // below.
                    if (m_FacilityManager.GetCompletionItemCount()
                        == m_FacilityManager.m_CompletionItem.Length)
                    {
                        CloseUI();
                        return;
                    }

                    StartMakeItem();
                    CookButtonAnimationManager.sInstance.StartAnimate();
                    break;
                }

            // 矢印ボタンが押されている下地
            case "AddPage":
                {
                    AddPage();
                    break;
                }
            // 矢印ボタンが押されている下地
            case "DegPage":
                {
                    DegPage();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Returns true only when an instance exists and either its GameObject is activeSelf or force
    /// is set. With force true it reports only that the popup exists.
    /// </summary>
    public static bool isActive(bool force = false)
    {
        if (_sInstance != null)
        {
            if (_sInstance.gameObject.activeSelf || force)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates the popup on first access: it finds the "UI" root, loads and instantiates
    /// "Dialog/FacilityPopUp", and parents the clone under the root. Any missing step returns null
    /// and leaves _sInstance null, so the next access tries again.
    /// </summary>
    public static ProcessingFacilityUI2 sInstance
    {
        get
        {
            if (_sInstance == null)
            {
                GameObject mRootObject = GameObject.Find("UI");

                if (mRootObject == null)
                {
                    return null;
                }

                Object sPrefab = Resources.Load("Dialog/FacilityPopUp");

                if (sPrefab == null)
                {
                    return null;
                }

                GameObject mObject = Instantiate(sPrefab) as GameObject;

                if (mObject == null)
                {
                    return null;
                }

                // Setting transform.parent keeps the world position. Saving the prefab's
                // localPosition and restoring it afterwards keeps the authored offset relative to
                // the UI root.
                Vector3 mObjectPosition = mObject.transform.localPosition;
                mObject.transform.parent = mRootObject.transform;
                mObject.transform.localPosition = mObjectPosition;
                mObject.name = "FacilityPopUp";

                // GetComponent returns null when the prefab lacks this component, which would
                // leave the singleton unset.
                _sInstance = mObject.GetComponent<ProcessingFacilityUI2>();
            }
            return _sInstance;
        }
    }

    /// <summary>
    /// Runs on the physics step rather than per frame, enabling renderers for the sprites in
    /// m_UpdateSprites.
    /// </summary>
    private void FixedUpdate()
    {
        SpriteUtility.RendererEnabledIfLoadCompleted(m_UpdateSprites);
    }

    // Update is called once per frame
    private void Update()
    {
        // The timer reads the manager's current wait time, so it is refreshed only while something
        // is queued.
        if (m_FacilityManager.m_WaitTimeList.Count > 0)
        {
            SetTimer();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The Escape key goes through the same guarded close path as the close button.
            OnEscape();
        }
    }

    // PopUpを開く
    public void OpenUI(ProcessingFacilityManager facility)
    {
        // Builds the first menu page for facility, lays out the shown buttons by count, fills the
        // reservation area, then starts the open animation and activates the popup. Unlocked items
        // get active buttons. Only the first locked item in the button range appears, greyed and
        // untappable with its unlock levels. All other slots are hidden.
        m_UpdateSprites.Clear();
        m_FacilityManager = facility;

        // 画面の表示を変更
        if (m_AccountText != null)
        {
            // The account text starts hidden on every open and is turned back on only for bait
            // factories, which also switch on the fishing UI.
            m_AccountText.gameObject.SetActive(false);
        }
        if (m_FacilityManager.IsBaitFactory())
        {
            if (m_AccountText != null)
            {
                m_AccountText.gameObject.SetActive(true);
            }
            UIController.SetFishingUI(true, true);
        }

        // Both page arrows start hidden. Only the forward arrow can appear on open.
        m_AddPageButton.SetActive(false);
        m_DegPageButton.SetActive(false);
        // The forward arrow shows when more items are unlocked than buttons exist, or when the
        // unlocked count is an exact multiple of the page size while some items are still locked.
        // With 8 buttons, 10 unlocked items show it; 8 items that are all unlocked hide it.
        // Unlocks here are counted with FishingController.IsUnlockBait for every facility type.
        if (m_FacilityManager.m_ItemMenuList.Count >= m_MenuItemButton.Length)
        {
            int itemCount = 0;
            for (int i = 0;
                 i < m_FacilityManager.m_ItemMenuList.Count;
                 i++)
            {
                bool unlock = FishingController.IsUnlockBait(
                    m_FacilityManager.m_ItemMenuList[i]);
                if (unlock == true)
                {
                    itemCount += 1;
                }
            }
            int mi = this.m_MenuItemButton.Length;
            // With no unlocked items and a list of at least one page, 0 % mi is 0 and the count
            // differs, so the arrow also shows.
            if (itemCount > mi
                || (itemCount % mi == 0
                && m_FacilityManager.m_ItemMenuList.Count != itemCount))
            {
                m_AddPageButton.SetActive(true);
            }
        }

        ItemListParam mItemListParam = GameController.sInstance.m_ItemList;

        // Restores the background scales that TurnUI shrinks, so a popup reopened after turning
        // starts at full size.
        m_BgWaku.scale = UnityEngine.Vector2.one;
        m_BgBase.scale = new UnityEngine.Vector2(2.0f, 2.0f);
        m_BgTile.scale = new UnityEngine.Vector2(12.0f, 8.0f);

        // mFlag records whether the single locked preview slot has been used; mNumber counts every
        // button made visible.
        bool mFlag = false;
        int mNumber = 0;
        this.m_Page = 0;
        m_UpdateSprites.Clear();

        // メニュー表示
        for (int i = 0; i < this.m_MenuItemButton.Length; i++)
        {
            if (i < this.m_FacilityManager.m_ItemMenuList.Count)
            {
                ItemList mItemList = this.m_FacilityManager.m_ItemMenuList[i];

                // The unlock rule depends on the facility. A bait factory checks
                // FishingController.IsUnlockBait; any other facility checks the item's
                // IsUnlockedLevel.
                GetFacilityInfoInFacilityId mFacilityInfo = new GetFacilityInfoInFacilityId(this.m_FacilityManager.m_ProcessingFacilityId);

                if ((mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY && mItemListParam.Param[(int)mItemList].IsUnlockedLevel)
                    || (mFacilityInfo.GetItemList() == ItemList.FISHBAITFACTORY && FishingController.IsUnlockBait(mItemList)))
                {
                    this.m_MenuItemButton[i].SetActive(true);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = true;

                    this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().color = Color.white;

                    foreach (Transform t in this.m_MenuItemButton[i].transform)
                    {
                        switch (t.name)
                        {
                            case "Item":
                                {
                                    // Cancels any pending load for this slot before assigning the
                                    // new item, then requests an immediate load. The sprite object
                                    // stays hidden and is registered in m_UpdateSprites until
                                    // FixedUpdate sees the load finished.
                                    exSprite mSprite = t.GetComponent<exSprite>();
                                    mSprite.CancelLoad();
                                    SpriteUtility.SetItemDynamicSprite(mSprite, mItemList, DynamicAtlas.ResourceLoader.PRIORITY.LOW);
                                    mSprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
                                    mSprite.gameObject.SetActive(false);
                                    this.m_UpdateSprites.Add(mSprite);

                                    mSprite.color = Color.white;
                                    break;
                                }

                            case "Key":
                                {
                                    t.gameObject.SetActive(false);
                                    break;
                                }
                            case "ItemCount":
                                {
                                    // A hold label appears only for items produced in multiples. A
                                    // FacilityItemCount of 3 formats SHOP_HOLD_TEXT with "3";
                                    // counts of 0 or 1 hide the label.
                                    int mItemCount = mItemListParam.Param[(int)mItemList].FacilityItemCount;

                                    if (mItemCount > 1)
                                    {
                                        t.gameObject.SetActive(true);
                                        t.GetComponent<TextMeshHelper>().SetText(string.Format(GameString.GetString("SHOP_HOLD_TEXT", false), mItemCount.ToString()));
                                    }
                                    else
                                    {
                                        t.gameObject.SetActive(false);
                                    }
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }

                    this.m_MenuItemButton[i].transform.FindChild("Key").gameObject.SetActive(false);
                    mNumber++;
                }
                else if (mFlag == false)
                {
                    mFlag = true;

                    this.m_MenuItemButton[i].SetActive(true);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;

                    this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().color = Color.gray;

                    foreach (Transform t in this.m_MenuItemButton[i].transform)
                    {
                        switch (t.name)
                        {
                            case "Item":
                                {
                                    exSprite mSprite = t.GetComponent<exSprite>();
                                    mSprite.CancelLoad();
                                    SpriteUtility.SetItemDynamicSprite(mSprite, mItemList, DynamicAtlas.ResourceLoader.PRIORITY.LOW);
                                    mSprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
                                    mSprite.gameObject.SetActive(false);
                                    this.m_UpdateSprites.Add(mSprite);
                                    mSprite.color = Color.gray;
                                    break;
                                }

                            case "Key":
                                {
                                    t.gameObject.SetActive(true);

                                    // Chooses the unlock badges. A non-bait item with a fishing
                                    // level shows both the star (UnLockLevel) and the fish
                                    // (UnLockFishingLevel); a non-bait item without one shows only
                                    // the star. A bait factory item shows only the fish, using the
                                    // bait's own UnlockLevel.
                                    if (mItemListParam.Param[(int)mItemList].UnLockFishingLevel > 0
                                        && mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY)
                                    {
                                        t.FindChild("Star").gameObject.SetActive(true);
                                        t.FindChild("Star/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockLevel.ToString());
                                        t.FindChild("Fish").gameObject.SetActive(true);
                                        t.FindChild("Fish/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockFishingLevel.ToString());
                                    }
                                    else if (mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY)
                                    {
                                        t.FindChild("Star").gameObject.SetActive(true);
                                        t.FindChild("Star/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockLevel.ToString());
                                        t.FindChild("Fish").gameObject.SetActive(false);
                                    }
                                    // 通常表示のケースが通常魚
                                    else
                                    {
                                        t.FindChild("Fish").gameObject.SetActive(true);
                                        t.FindChild("Fish/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(FishingController.GetBaitParam(mItemList.ToString()).UnlockLevel.ToString());
                                        t.FindChild("Star").gameObject.SetActive(false);
                                    }

                                    break;
                                }
                            case "ItemCount":
                                {
                                    t.gameObject.SetActive(false);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    mNumber++;
                }
                else
                {
                    this.m_MenuItemButton[i].SetActive(false);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                // Slots past the end of the item list are hidden and made untappable.
                this.m_MenuItemButton[i].SetActive(false);
                this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

        // 作るアイテムの周り枠の大きさ
        UnityEngine.Vector2 mSpriteScale = new Vector2(1.5f, 1.5f);

        // アイテム画像180 > 160
        Vector3 mItemPos = new Vector3(-25.0f, 52.0f, -2.0f);

        #region - 花屋ではワープする -
        // > 160

        Vector3 mStarPos = new Vector3(57.0f, -95.0f, -1.0f);

        // lv75 >
        Vector3 mFishPos = new Vector3(-5.0f, -95.0f, -1.0f);

        // 160 > 170
        Vector3 mKeyPos = new Vector3(40.0f, -50.0f, -3.0f);

        // アイテム枠のスケール
        Vector3 mSpriteTempScale = Vector3.one;

        // メニュー毎の初期位置
        Vector3[] mMenuOffset = new Vector3[]{
            new Vector3(-200, 300, 0), new Vector3(-70, 300, 0), new Vector3(60, 300, 0), new Vector3(190, 300, 0),
            new Vector3(-200, 140, 0), new Vector3(-70, 140, 0), new Vector3(60, 140, 0), new Vector3(190, 140, 0)
        };
        #endregion

        // 枠の数分
        switch (mNumber)
        {
            // アイテム２個の時
            case 2:
                {


                    mItemPos = new Vector3(-40.0f, 80.0f, -2.0f);


                    mStarPos = new Vector3(80.0f, -140.0f, -1.0f);
                    mFishPos = new Vector3(5.4f, -140.0f, -1.0f);

                    mSpriteTempScale = new Vector3(1.5f, 1.5f, 1f);
                    mKeyPos = new Vector3(55f, -60f, -3f);


                    mSpriteScale = new Vector2(2.0f, 2.0f);

                    mMenuOffset[0] = new Vector3(-125, 215, 0);
                    mMenuOffset[1] = new Vector3(125, 215, 0);
                    break;
                }
            // アイテム３個の時
            case 3:
                {
                    mItemPos = new Vector3(-40.0f, 80.0f, -2.0f);

                    mStarPos = new Vector3(80.0f, -140.0f, -1.0f);
                    mFishPos = new Vector3(5.4f, -140.0f, -1.0f);

                    mSpriteTempScale = new Vector3(1.5f, 1.5f, 1f);
                    mKeyPos = new Vector3(55f, -60f, -3f);

                    mSpriteScale = new Vector2(2.0f, 2.0f);

                    mMenuOffset[0] = new Vector3(-175, 215, 0);
                    mMenuOffset[1] = new Vector3(0, 215, 0);
                    mMenuOffset[2] = new Vector3(175, 215, 0);
                    break;
                }

            // アイテム４個の時
            case 4:
                {
                    mSpriteScale = new Vector2(1.5f, 1.5f);
                    mMenuOffset[0] = new Vector3(-200, 215, 0);
                    mMenuOffset[1] = new Vector3(-70, 215, 0);
                    mMenuOffset[2] = new Vector3(60, 215, 0);
                    mMenuOffset[3] = new Vector3(190, 215, 0);
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Lays out slots 0 through mNumber − 1 with the offsets chosen above. For three shown
        // items, slot 1 lands at (0, 215).
        for (int i = 0; i < mNumber; i++)
        {
            this.m_MenuItemButton[i].transform.localPosition = mMenuOffset[i];
            this.m_MenuItemButton[i].transform.localScale = UnityEngine.Vector3.one;
            this.m_MenuItemButton[i].transform.localEulerAngles = UnityEngine.Vector3.zero;

            this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().scale = mSpriteScale;
            // SetDefaultPos runs after the new local position is set, so FacilityButton captures
            // the laid-out position rather than the previous one.
            this.m_MenuItemButton[i].GetComponent<FacilityButton>().SetDefaultPos();

            ItemList mItemList = this.m_FacilityManager.m_ItemMenuList[i];
            ItemListParam.InnerClass mItem = GameController.sInstance.m_ItemList.Param[(int)mItemList];

            foreach (Transform t
                in this.m_MenuItemButton[i].transform)
            {
                switch (t.name)
                {
                    // 背景
                    case "Bg":
                        {
                            exSpriteBorder mBg
                                = t.GetComponent<exSpriteBorder>();

                            mBg.scale = mSpriteScale;

                            // When a locked preview exists, the last laid-out slot gets a grey
                            // background; the others take bgColors by index. With three slots and
                            // mFlag set, slots 0 and 1 are tinted and slot 2 is grey.
                            if ((i == mNumber - 1)
                                && (mFlag == true))
                            {
                                mBg.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                            }
                            else
                            {
                                mBg.color = this.bgColors[i];
                            }
                            break;
                        }

                    // アイテムのスプライト
                    // スプライトの表示
                    case "Item":
                        {
                            t.GetComponent<exSprite>().scale
                                = mSpriteScale;
                            break;
                        }

                    // ロックの時表示
                    case "Key":
                        {
                            t.localPosition
                                = mItemPos;

                            t.FindChild("Star").localPosition
                                = mStarPos;


                            Transform FishTransform
                                = t.FindChild("Fish");

                            // Without a fishing unlock level the fish badge takes the star's
                            // position, the spot where it appears on its own for bait items.
                            if (mItem.UnLockFishingLevel > 0)
                            {

                                FishTransform.localPosition
                                    = mFishPos;
                            }

                            else
                            {
                                FishTransform.localPosition
                                    = mStarPos;

                            }

                            break;
                        }

                    // 作れるアイテムの個数
                    case "ItemCount":
                        {
                            // The hold label reuses the key offset and the badge scale chosen for
                            // this count.
                            t.localPosition
                                = mKeyPos;
                            t.localScale
                                = mSpriteTempScale;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        // The reservation area is rebuilt from the manager's queue before the open animation
        // starts and the popup becomes active.
        this.SetReserveSpace(this.m_FacilityManager.GetWaitItemList());
        this.m_ReserveAnimation.StartOpen();
        this.gameObject.SetActive(true);

        // Sets the florist tutorial flag only for facility id 23 while the "Florist" tutorial is
        // unfinished.
        if (!TutorialController.IsTutorialEnd("Florist")
            && this.m_FacilityManager.m_ProcessingFacilityId == 23)
        {
            Tutorial_Florist.HasOpenFloristMenu = true;
        }

        // The ruby labels and the first two panels' time labels are forced to fixed local
        // positions on every open.
        m_ReserveShortTimeRubyFont.GetComponent<Transform>().localPosition = new Vector3(12.035164f, 2.180169f, -1f);
        m_ReserveAddSpaceRubyFont.GetComponent<Transform>().localPosition = new Vector3(37f, 1.4711913f, -1f);

        m_Infos[0].m_TargetTime.GetComponent<Transform>().localPosition = new Vector3(20f, -0.9785156f, 0f);
        m_Infos[1].m_TargetTime.GetComponent<Transform>().localPosition = new Vector3(20f, -0.9785156f, 0f);
    }


    /// <summary>
    /// Rebuilds the menu for the current m_Page with the same rules and layout as OpenUI. Page 0
    /// shows only the forward arrow; later pages show only the back arrow.
    /// </summary>
    void SetPagingUI()
    {
        m_UpdateSprites.Clear();
        Debug.LogError("E-3");
        // 画面の表示を変更
        if (m_AccountText != null)
        {
            m_AccountText.gameObject.SetActive(false);
        }
        if (m_FacilityManager.IsBaitFactory())
        {
            if (m_AccountText != null)
            {
                m_AccountText.gameObject.SetActive(true);
            }
            UIController.SetFishingUI(true, true);
        }

        ItemListParam mItemListParam = GameController.sInstance.m_ItemList;

        m_BgWaku.scale = UnityEngine.Vector2.one;
        m_BgBase.scale = new UnityEngine.Vector2(2.0f, 2.0f);
        m_BgTile.scale = new UnityEngine.Vector2(12.0f, 8.0f);

        bool mFlag = false;
        int mNumber = 0;
        // First item index on this page; for page 1 with 8 buttons, mIndex is 8, so slot 0 shows
        // item 8.
        int start = m_Page * m_MenuItemButton.Length;
        int mIndex = start;

        m_DegPageButton.SetActive((m_Page > 0));
        m_AddPageButton.SetActive((m_Page == 0));

        m_UpdateSprites.Clear();

        Debug.LogError("E-5");

        // メニュー表示
        for (int i = 0; i < this.m_MenuItemButton.Length; i++)
        {
            // The second test bounds the page-offset index. For page 0 it matches the first test.
            if (i < this.m_FacilityManager.m_ItemMenuList.Count
                && i + mIndex < this.m_FacilityManager.m_ItemMenuList.Count)
            {

                // Both branches yield the same item on page 0, because mIndex is 0 there.
                ItemList mItemList = m_Page <= 0 ? this.m_FacilityManager.m_ItemMenuList[i] : this.m_FacilityManager.m_ItemMenuList[i + mIndex];

                GetFacilityInfoInFacilityId mFacilityInfo = new GetFacilityInfoInFacilityId(this.m_FacilityManager.m_ProcessingFacilityId);

                if ((mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY && mItemListParam.Param[(int)mItemList].IsUnlockedLevel)
                    || (mFacilityInfo.GetItemList() == ItemList.FISHBAITFACTORY && FishingController.IsUnlockBait(mItemList)))
                {
                    this.m_MenuItemButton[i].SetActive(true);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = true;

                    this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().color = Color.white;

                    foreach (Transform t in this.m_MenuItemButton[i].transform)
                    {
                        switch (t.name)
                        {
                            case "Item":
                                {
                                    exSprite mSprite = t.GetComponent<exSprite>();
                                    mSprite.CancelLoad();
                                    SpriteUtility.SetItemDynamicSprite(mSprite, mItemList, DynamicAtlas.ResourceLoader.PRIORITY.LOW);
                                    mSprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
                                    mSprite.gameObject.SetActive(false);
                                    this.m_UpdateSprites.Add(mSprite);

                                    mSprite.color = Color.white;
                                    break;
                                }

                            case "Key":
                                {
                                    t.gameObject.SetActive(false);
                                    break;
                                }
                            case "ItemCount":
                                {
                                    int mItemCount = mItemListParam.Param[(int)mItemList].FacilityItemCount;

                                    if (mItemCount > 1)
                                    {
                                        t.gameObject.SetActive(true);
                                        t.GetComponent<TextMeshHelper>().SetText(string.Format(GameString.GetString("SHOP_HOLD_TEXT", false), mItemCount.ToString()));
                                    }
                                    else
                                    {
                                        t.gameObject.SetActive(false);
                                    }
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }

                    this.m_MenuItemButton[i].transform.FindChild("Key").gameObject.SetActive(false);
                    mNumber++;
                }
                else if (mFlag == false)
                {
                    mFlag = true;

                    this.m_MenuItemButton[i].SetActive(true);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;

                    this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().color = Color.gray;

                    foreach (Transform t in this.m_MenuItemButton[i].transform)
                    {
                        switch (t.name)
                        {
                            case "Item":
                                {
                                    exSprite mSprite = t.GetComponent<exSprite>();
                                    mSprite.CancelLoad();
                                    SpriteUtility.SetItemDynamicSprite(mSprite, mItemList, DynamicAtlas.ResourceLoader.PRIORITY.LOW);
                                    mSprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
                                    mSprite.gameObject.SetActive(false);
                                    this.m_UpdateSprites.Add(mSprite);
                                    mSprite.color = Color.gray;
                                    break;
                                }

                            case "Key":
                                {
                                    t.gameObject.SetActive(true);

                                    // Same badge selection as in OpenUI, with the two conditions
                                    // of the first branch in the opposite order.
                                    if ((mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY)
                                        && mItemListParam.Param[(int)mItemList].UnLockFishingLevel > 0)
                                    {
                                        t.FindChild("Star").gameObject.SetActive(true);
                                        t.FindChild("Star/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockLevel.ToString());
                                        t.FindChild("Fish").gameObject.SetActive(true);
                                        t.FindChild("Fish/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockFishingLevel.ToString());
                                    }
                                    else if (mFacilityInfo.GetItemList() != ItemList.FISHBAITFACTORY)
                                    {
                                        t.FindChild("Star").gameObject.SetActive(true);
                                        t.FindChild("Star/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(mItemListParam.Param[(int)mItemList].UnLockLevel.ToString());
                                        t.FindChild("Fish").gameObject.SetActive(false);
                                    }
                                    // 通常表示のケースが通常魚
                                    else
                                    {
                                        t.FindChild("Fish").gameObject.SetActive(true);
                                        t.FindChild("Fish/Level").
                                            GetComponent<TextMeshHelper>().
                                            SetText(FishingController.GetBaitParam(mItemList.ToString()).UnlockLevel.ToString());
                                        t.FindChild("Star").gameObject.SetActive(false);
                                    }

                                    break;
                                }
                            case "ItemCount":
                                {
                                    t.gameObject.SetActive(false);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    mNumber++;
                }
                else
                {
                    this.m_MenuItemButton[i].SetActive(false);
                    this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                this.m_MenuItemButton[i].SetActive(false);
                this.m_MenuItemButton[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

        // 作るアイテムの周り枠の大きさ
        UnityEngine.Vector2 mSpriteScale = new Vector2(1.5f, 1.5f);

        // アイテム画像180 > 160
        Vector3 mItemPos = new Vector3(-25.0f, 52.0f, -2.0f);

        #region - 花屋ではワープする -
        // > 160

        Vector3 mStarPos = new Vector3(57.0f, -95.0f, -1.0f);

        // lv75 >
        Vector3 mFishPos = new Vector3(-5.0f, -95.0f, -1.0f);

        // 160 > 170
        Vector3 mKeyPos = new Vector3(40.0f, -50.0f, -3.0f);

        // アイテム枠のスケール
        Vector3 mSpriteTempScale = Vector3.one;

        // メニュー毎の初期位置
        Vector3[] mMenuOffset = new Vector3[]{
            new Vector3(-200, 300, 0), new Vector3(-70, 300, 0), new Vector3(60, 300, 0), new Vector3(190, 300, 0),
            new Vector3(-200, 140, 0), new Vector3(-70, 140, 0), new Vector3(60, 140, 0), new Vector3(190, 140, 0)
        };
        #endregion

        // 枠の数分
        switch (mNumber)
        {
            // アイテム２個の時
            case 2:
                {
                    mItemPos = new Vector3(-40.0f, 80.0f, -2.0f);
                    mStarPos = new Vector3(80.0f, -140.0f, -1.0f);
                    mFishPos = new Vector3(5.4f, -140.0f, -1.0f);

                    mSpriteTempScale = new Vector3(1.5f, 1.5f, 1f);
                    mKeyPos = new Vector3(55f, -60f, -3f);
                    mSpriteScale = new Vector2(2.0f, 2.0f);

                    mMenuOffset[0] = new Vector3(-125, 215, 0);
                    mMenuOffset[1] = new Vector3(125, 215, 0);
                    break;
                }
            // アイテム３個の時
            case 3:
                {
                    mItemPos = new Vector3(-40.0f, 80.0f, -2.0f);

                    mStarPos = new Vector3(80.0f, -140.0f, -1.0f);
                    mFishPos = new Vector3(5.4f, -140.0f, -1.0f);

                    mSpriteTempScale = new Vector3(1.5f, 1.5f, 1f);

                    mKeyPos = new Vector3(55f, -60f, -3f);

                    mSpriteScale = new Vector2(2.0f, 2.0f);

                    mMenuOffset[0] = new Vector3(-175, 215, 0);
                    mMenuOffset[1] = new Vector3(0, 215, 0);
                    mMenuOffset[2] = new Vector3(175, 215, 0);
                    break;
                }

            // アイテム４個の時
            case 4:
                {
                    mSpriteScale = new Vector2(1.5f, 1.5f);
                    mMenuOffset[0] = new Vector3(-200, 215, 0);
                    mMenuOffset[1] = new Vector3(-70, 215, 0);
                    mMenuOffset[2] = new Vector3(60, 215, 0);
                    mMenuOffset[3] = new Vector3(190, 215, 0);
                    break;
                }
            default:
                {
                    break;
                }
        }

        for (int i = 0; i < mNumber; i++)
        {
            this.m_MenuItemButton[i].transform.localPosition = mMenuOffset[i];
            this.m_MenuItemButton[i].transform.localScale = UnityEngine.Vector3.one;
            this.m_MenuItemButton[i].transform.localEulerAngles = UnityEngine.Vector3.zero;

            this.m_MenuItemButton[i].GetComponent<exSpriteBorder>().scale = mSpriteScale;
            this.m_MenuItemButton[i].GetComponent<FacilityButton>().SetDefaultPos();

            ItemList mItemList = this.m_FacilityManager.m_ItemMenuList[i];
            ItemListParam.InnerClass mItem = GameController.sInstance.m_ItemList.Param[(int)mItemList];

            foreach (Transform t
                in this.m_MenuItemButton[i].transform)
            {
                switch (t.name)
                {
                    // 背景
                    case "Bg":
                        {
                            exSpriteBorder mBg
                                = t.GetComponent<exSpriteBorder>();

                            mBg.scale = mSpriteScale;

                            if ((i == mNumber - 1)
                                && (mFlag == true))
                            {
                                mBg.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                            }
                            else
                            {
                                mBg.color = this.bgColors[i];
                            }
                            break;
                        }

                    // アイテムのスプライト
                    // スプライトの表示
                    case "Item":
                        {
                            t.GetComponent<exSprite>().scale
                                = mSpriteScale;
                            break;
                        }

                    // ロックの時表示
                    case "Key":
                        {
                            t.localPosition
                                = mItemPos;

                            t.FindChild("Star").localPosition
                                = mStarPos;

                            Transform FishTransform
                                = t.FindChild("Fish");

                            if (mItem.UnLockFishingLevel > 0)
                            {
                                FishTransform.localPosition
                                    = mFishPos;
                            }
                            else
                            {
                                FishTransform.localPosition
                                    = mStarPos;

                            }

                            break;
                        }

                    // 作れるアイテムの個数
                    case "ItemCount":
                        {
                            t.localPosition
                                = mKeyPos;

                            t.localScale
                                = mSpriteTempScale;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        // Refreshes the reservation area and replays the open animation after every page change.
        this.SetReserveSpace(this.m_FacilityManager.GetWaitItemList());

        this.m_ReserveAnimation.StartOpen();
        this.gameObject.SetActive(true);
    }

    // スペースを増やす時の必要ルビー
    public static int NeedRubyCountAtAddSpace(int count)
    {
        // Price in rubies for the next reservation slot, keyed by the current reservable count. A
        // count of 3 costs 5 and a count of 6 costs 100. Nine and any other value, including 0 or
        // negatives, return 999.
        switch (count)
        {
            case 1: return 2;
            case 2: return 3;
            case 3: return 5;
            case 4: return 20;
            case 5: return 50;
            case 6: return 100;
            case 7: return 150;
            case 8: return 200;
            case 9: return 999;
            default: return 999;
        }
    }

    /// <summary>
    /// 予約スペースにアイテム情報枠を追加
    /// </summary>
    public void SetReserveSpace(List<ItemList> reservedItems)
    {
        // Sets the button label on every panel before the manager check: "COOK" when nothing is
        // queued, otherwise "RESERVE".
        foreach (Informations mInformation in m_Infos)
        {
            mInformation.m_CookButtonText.SetTextByKeyString(reservedItems.Count <= 0 ? "FACILITY_BUTTON_COOK" : "FACILITY_BUTTON_RESERVE");
        }


        // Without a manager only the labels above are updated.
        if (this.m_FacilityManager == null)
        {
            return;
        }

        int mFacilityReservableCount
            = this.m_FacilityManager.GetFacilityReservableCount();

        // Fewer than five slots fit on one row, so the bottom line is hidden and the top line sits
        // at y 5. With five or more the top line moves to y 81. The add tile then hides only when
        // every frame is already reservable.
        if (mFacilityReservableCount < 5)
        {
            m_ReserveBottomLine.SetActive(false);
            m_ReserveTopLine.transform.localPosition = new UnityEngine.Vector3(55f, 5f, 0f);
            m_ReserveAddSpace.SetActive(true);

        }
        else
        {
            m_ReserveBottomLine.SetActive(true);
            m_ReserveTopLine.transform.localPosition = new UnityEngine.Vector3(55f, 81f, 0f);

            if (mFacilityReservableCount == m_ReserveFrameList.Length)
            {
                m_ReserveAddSpace.SetActive(false);
            }
            else
            {
                m_ReserveAddSpace.SetActive(true);
            }

        }

        // Frames below the reservable count are active, the frame at the count hosts the add tile,
        // and the rest are hidden. With a count of 3 and 10 frames, frames 0 to 2 show, frame 3
        // holds the add tile priced 5, and frames 4 to 9 hide.
        for (int i = 0; i < m_ReserveFrameList.Length; i++)
        {
            // 予約できる空きスペース
            if (i < mFacilityReservableCount)
            {
                m_ReserveFrameList[i].SetActive(true);
            }
            // 予約できる空きスペースの次のスペース
            else if (i == mFacilityReservableCount)
            {
                // The add tile is reparented into the next free frame and placed at its slot
                // position. When the count equals the frame count no frame matches, and the tile
                // stays hidden from above.
                m_ReserveAddSpace.transform.parent = m_ReserveFrameList[i].transform;
                m_ReserveAddSpace.transform.localPosition = new Vector3(0, 35.0f, -3.0f);

                // スペースを増やすのにかかるルビー数を取得
                m_ReserveAddSpaceRubyCount = NeedRubyCountAtAddSpace(mFacilityReservableCount);
                m_ReserveAddSpaceRubyFont.SetText(m_ReserveAddSpaceRubyCount.ToString());
                // ３ケタの場合とそれ以下で大きさ変更
                m_ReserveAddSpaceRubyFont.transform.parent.GetComponent<exSpriteBorder>().width =
                    m_ReserveAddSpaceRubyCount >= 100 ? 110 : 90;

                m_ReserveAddSpace.GetComponent<BoxCollider>().enabled = true;
                m_ReserveFrameList[i].SetActive(true);
            }
            // 予約できないただのアイコン
            else
            {
                m_ReserveFrameList[i].SetActive(false);
            }
        }

        // この施設で生産中のアイテムが一つも無い場合
        if (reservedItems.Count == 0)
        {
            m_ReserveShortTimeBtn.SetActive(false);
            m_ReserveGrowMeter.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_ReserveShortTimeBtn.SetActive(true);
            m_ReserveGrowMeter.transform.parent.gameObject.SetActive(true);
        }

        // Each queued item gets an icon in its frame; slot 0 uses the main position and the rest
        // the sub position. Entries past the queue or equal to NONE are hidden. Icons load like
        // the menu sprites and appear through FixedUpdate.
        for (int i = 0; i < m_ReserveFrameList.Length; i++)
        {
            exSprite mReserveItem = m_ReserveItemList[i];
            if (i < reservedItems.Count
                && reservedItems[i] != ItemList.NONE)
            {
                ItemList mReservedItem = reservedItems[i];
                mReserveItem.transform.localPosition
                    = (i == 0) ? RESERVE_ITEM_MAIN_POS : RESERVE_ITEM_SUB_POS;
                mReserveItem.CancelLoad();
                SpriteUtility.SetItemDynamicSprite(mReserveItem, mReservedItem, DynamicAtlas.ResourceLoader.PRIORITY.LOW);
                mReserveItem.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
                mReserveItem.gameObject.SetActive(false);
                this.m_UpdateSprites.Add(mReserveItem);
            }
            else
            {
                mReserveItem.gameObject.SetActive(false);
            }
        }
    }

    // ターゲットアイテムのセット(押してから２回押したら閉じる)
    public void SetTargetItem(ItemList item, int num, int facilityId)
    {
        // アイテムをターゲットにする場合
        this.m_TargetItem = item;

        // Selects item from menu slot num and fills the details panels, the material list and the
        // shutter sort. Tapping the already selected slot deselects it, collapses its panel and
        // clears the shutter instead.
        ItemListParam mItemParam = GameController.sInstance.m_ItemList;

        // A fresh array per call, so slots left unset read as 0.
        m_NeedItemCount = new int[MAX_MATERIAL_NUMBER];

        // ボタンの処理
        // ボタンの　選択解除
        if (this.m_SelectButton != null)
        {
            // The previous highlight is always cleared first, whether the tap selects a new slot
            // or toggles the same one off.
            this.m_SelectButton.GetComponent<FacilityButton>().ButtonUnSelect();
        }

        // ボタンの重複（ON、OFF）
        if ((this.m_SelectButton != null)
            && (this.m_SelectButton == this.m_MenuItemButton[num]))
        {
            this.m_MenuItemButton[num].GetComponent<FacilityButton>().ButtonUnSelect();

            // 商品情報を縮小表示
            if (this.m_FacilityManager.m_ProcessingFacilityId == 23)
            {
                this.m_Infos[1].m_GoodsInfromation.GetComponent<Animation>().Play("CloseDialog");
            }
            else if (this.m_FacilityManager.m_ProcessingFacilityId == 25)
            {
                this.m_Infos[2].m_GoodsInfromation.GetComponent<Animation>().Play("CloseDialog");
            }
            else if (this.m_FacilityManager.m_ProcessingFacilityId == 24)
            {
                this.m_Infos[3].m_GoodsInfromation.GetComponent<Animation>().Play("CloseDialog");
            }
            else
            {
                this.m_Infos[0].m_GoodsInfromation.GetComponent<Animation>().Play("CloseDialog");
            }

            foreach (Transform t in ShutterParentManager.sInstance.m_SortFrames)
            {
                t.gameObject.SetActive(false);
            }

            ShutterNormalManager.sInstance.SetInnerShutter(null, null);

            this.m_SelectButton = null;

            return;
        }

        this.m_MenuItemButton[num].GetComponent<FacilityButton>().ButtonSelect();
        // 選択したボタンを登録
        this.m_SelectButton = this.m_MenuItemButton[num];

        #region - アイテムの名前表示 -
        // Suffix appended to the item name when it is produced in multiples. A count of 3 gives "
        // " plus SHOP_HOLD_TEXT formatted with "3"; counts of 1 or less give an empty string. All
        // four panels are filled whichever one is visible.
        int mFacilityItemCount = mItemParam.Param[(int)m_TargetItem].FacilityItemCount;
        string mFacilityItemCountText = mFacilityItemCount <= 1 ? string.Empty : " " + string.Format(GameString.GetString("SHOP_HOLD_TEXT", false), mFacilityItemCount.ToString());
        m_Infos[0].m_TargetName.SetTextByKeyString(m_TargetItem.ToString(), true, mFacilityItemCountText);
        m_Infos[1].m_TargetName.SetTextByKeyString(m_TargetItem.ToString(), true, mFacilityItemCountText);
        m_Infos[2].m_TargetName.SetTextByKeyString(m_TargetItem.ToString(), true, mFacilityItemCountText);
        m_Infos[3].m_TargetName.SetTextByKeyString(m_TargetItem.ToString(), true, mFacilityItemCountText);
        #endregion

        // NewAAAが存在しているアイテムの場合はそちらを使用
        if (mItemParam.Param[(int)m_TargetItem].NewFacilityId == facilityId)
        {
            m_Infos[0].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].NewWaitTime, true));
            m_Infos[1].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].NewWaitTime, true));
            m_Infos[2].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].NewWaitTime, true));
            m_Infos[3].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].NewWaitTime, true));
        }
        else
        {
            m_Infos[0].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].WaitTime, true));
            m_Infos[1].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].WaitTime, true));
            m_Infos[2].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].WaitTime, true));
            m_Infos[3].m_TargetTime.SetText(UIUtility.ConvertTime((int)mItemParam.Param[(int)m_TargetItem].WaitTime, true));
        }




        // mCautionItems maps each material to its required count for the shutter. mHoldItems maps
        // unlocked menu items to the player's stock.
        Dictionary<ItemList, int> mCautionItems = new Dictionary<ItemList, int>();
        Dictionary<ItemList, int> mHoldItems = new Dictionary<ItemList, int>();

        // Ordinary items (AnyThingShopType NONE) fill a panel chosen by ShopType. For any
        // AnyThingShopType other than NONE or FLOWER no panel is filled, and mCautionItems stays
        // empty.
        if (mItemParam.Param[(int)m_TargetItem].AnyThingShopType == ShopType.NONE)
        {
            switch (mItemParam.Param[(int)m_TargetItem].ShopType)
            {
                case ShopType.JEWELLERY:
                    {
                        for (int i = 0; i < MAX_MATERIAL_NUMBER; i++)
                        {
                            // Picks Material_i and MaterialCount_i for slots 0 to 2; every higher
                            // index maps to slot 3.
                            ItemList MaterialItem = (i == 0) ? mItemParam.Param[(int)m_TargetItem].Material_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].Material_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].Material_2 : mItemParam.Param[(int)m_TargetItem].Material_3;
                            int MaterialCount = (i == 0) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_2 : mItemParam.Param[(int)m_TargetItem].MaterialCount_3;
                            if (MaterialItem != ItemList.NONE)
                            {
                                foreach (Transform t in m_Infos[2].m_Material[i].transform)
                                {
                                    switch (t.name)
                                    {
                                        case "Number":
                                            {
                                                t.GetComponent<TextMeshHelper>().SetText(MaterialCount.ToString());
                                                break;
                                            }
                                    }
                                }
                                // Dictionary.Add throws ArgumentException when the same material
                                // appears in two slots of one recipe.
                                mCautionItems.Add(MaterialItem, MaterialCount);
                                m_NeedItemCount[i] = MaterialCount;
                                m_Infos[2].m_Material[i].SetSprite(MaterialItem);
                                m_Infos[2].m_Material[i].gameObject.SetActive(true);
                                // The icon's GameObject is activated but its renderer is switched
                                // off after SetSprite.
                                m_Infos[2].m_Material[i].GetComponent<Renderer>().enabled = false;
                            }
                            else
                            {
                                m_NeedItemCount[i] = 0;
                                m_Infos[2].m_Material[i].gameObject.SetActive(false);
                            }
                        }
                        break;
                    }

                case ShopType.EXPLORERTOOL:
                    {
                        for (int i = 0; i < MAX_MATERIAL_NUMBER; i++)
                        {
                            ItemList MaterialItem = (i == 0) ? mItemParam.Param[(int)m_TargetItem].Material_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].Material_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].Material_2 : mItemParam.Param[(int)m_TargetItem].Material_3;
                            int MaterialCount = (i == 0) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_2 : mItemParam.Param[(int)m_TargetItem].MaterialCount_3;
                            if (MaterialItem != ItemList.NONE)
                            {
                                foreach (Transform t in m_Infos[3].m_Material[i].transform)
                                {
                                    switch (t.name)
                                    {
                                        case "Number":
                                            {
                                                t.GetComponent<TextMeshHelper>().SetText(MaterialCount.ToString());
                                                break;
                                            }
                                    }
                                }
                                mCautionItems.Add(MaterialItem, MaterialCount);
                                m_NeedItemCount[i] = MaterialCount;
                                m_Infos[3].m_Material[i].SetSprite(MaterialItem);
                                m_Infos[3].m_Material[i].gameObject.SetActive(true);
                                m_Infos[3].m_Material[i].GetComponent<Renderer>().enabled = false;
                            }
                            else
                            {
                                m_NeedItemCount[i] = 0;
                                m_Infos[3].m_Material[i].gameObject.SetActive(false);
                            }
                        }
                        break;
                    }

                // MINERAL and every unlisted shop type share panel 0.
                case ShopType.MINERAL:
                default:
                    {
                        for (int i = 0; i < MAX_MATERIAL_NUMBER; i++)
                        {
                            ItemList MaterialItem = (i == 0) ? mItemParam.Param[(int)m_TargetItem].Material_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].Material_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].Material_2 : mItemParam.Param[(int)m_TargetItem].Material_3;
                            int MaterialCount = (i == 0) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_2 : mItemParam.Param[(int)m_TargetItem].MaterialCount_3;
                            if (MaterialItem != ItemList.NONE)
                            {
                                foreach (Transform t in m_Infos[0].m_Material[i].transform)
                                {
                                    switch (t.name)
                                    {
                                        case "Number":
                                            {
                                                t.GetComponent<TextMeshHelper>().SetText(MaterialCount.ToString());
                                                break;
                                            }
                                    }
                                }
                                mCautionItems.Add(MaterialItem, MaterialCount);
                                m_NeedItemCount[i] = MaterialCount;
                                m_Infos[0].m_Material[i].SetSprite(MaterialItem);
                                m_Infos[0].m_Material[i].gameObject.SetActive(true);
                                m_Infos[0].m_Material[i].GetComponent<Renderer>().enabled = false;
                            }
                            else
                            {
                                m_NeedItemCount[i] = 0;
                                m_Infos[0].m_Material[i].gameObject.SetActive(false);
                            }
                        }
                        break;
                    }
            }
        }// NONEだった場合
        else if (mItemParam.Param[(int)m_TargetItem].AnyThingShopType == ShopType.FLOWER)
        {
            // Flower goods draw their materials through LotFloristGoods and store the result with
            // SaveLotFloristGoods. StartMakeItem reads the materials back through
            // LoadLotFloristGoods for the same target item. A new draw is made on each selection.
            var lot_florist_goods
                 = FlowerBedSettingsUtil.I
                        .LotFloristGoods(m_TargetItem);

            FlowerBedSettingsUtil.I
                    .SaveLotFloristGoods(m_TargetItem, lot_florist_goods);

            var TARGET_GOODS
                = FlowerBedSettings.FLORIST_GOODS_MATERIAL[m_TargetItem];

            // The panel icons come from the fixed FLORIST_GOODS_MATERIAL varieties of the target,
            // not from the drawn goods. A NONE variety hides its slot and leaves its required
            // count at 0.
            for (int i = 0; i < MAX_MATERIAL_NUMBER; i++)
            {
                FlowerBedSettingsBase.VARIETY v = TARGET_GOODS[i].Variety;
                int MaterialCount = TARGET_GOODS[i].Count;

                if (v != FlowerBedSettingsBase.VARIETY.NONE)
                {
                    foreach (Transform t
                        in m_Infos[1].m_Material[i].transform)
                    {
                        switch (t.name)
                        {
                            case "Number":
                                {
                                    t.GetComponent<TextMeshHelper>().SetText(MaterialCount.ToString());
                                    break;
                                }
                        }
                    }
                    m_NeedItemCount[i] = MaterialCount;
                    m_Infos[1].m_Material[i].SetImage(FlowerBedUtil.I.GetFacilitySprite(v));
                    m_Infos[1].m_Material[i].gameObject.SetActive(true);
                }
                else
                {
                    m_NeedItemCount[i] = 0;
                    m_Infos[1].m_Material[i].gameObject.SetActive(false);
                }
            }

            // Only the drawn goods go into the caution list, with NONE keys skipped.
            foreach (var mss
                in lot_florist_goods)
            {
                if (mss.Key != ItemList.NONE)
                {
                    mCautionItems.Add(mss.Key, mss.Value);
                }
            }
        }


        // Counts as held only the menu items that pass both the level unlock and
        // FishingController.IsUnlockBait.
        for (int i = 0; i < m_FacilityManager.m_ItemMenuList.Count; i++)
        {
            if (mItemParam.Param[(int)m_FacilityManager.m_ItemMenuList[i]].IsUnlockedLevel
                && FishingController.IsUnlockBait(m_FacilityManager.m_ItemMenuList[i]))
            {
                mHoldItems.Add(m_FacilityManager.m_ItemMenuList[i], PlayerController.GetItemCount(m_FacilityManager.m_ItemMenuList[i]));
            }
        }

        // The same two dictionaries configure the sort step and then open the shutter. The details
        // panel opens afterwards.
        ShutterParentManager.sInstance.SetStepSort(true, mCautionItems, mHoldItems);
        ShutterParentManager.sInstance.AutoOpen(false, ShutterParentManager.ShutterType.NORMAL, mCautionItems, mHoldItems);
        OpenGoodsInformation();

        if (this.m_FacilityManager.IsBaitFactory() && m_AccountText != null)
        {
            this.m_AccountText.text
                        = GameString.GetString((m_TargetItem.ToString() + "_TIPS"), false);
        }


    }

    /// <summary>
    /// Plays OpenDialog on the panel for this facility id only while its scale is not exactly one.
    /// CloseUI collapses every panel to (0, 0, 1), so the first selection after opening always
    /// animates and repeat selections do not.
    /// </summary>
    private void OpenGoodsInformation()
    {
        if (this.m_FacilityManager.m_ProcessingFacilityId == 23)
        {
            if (Vector3.Distance(
                m_Infos[1].m_GoodsInfromation.transform.localScale,
                Vector3.one) > 0.0f)
            {
                this.m_Infos[1].m_GoodsInfromation.GetComponent<Animation>().Play("OpenDialog");
            }
        }
        else if (this.m_FacilityManager.m_ProcessingFacilityId == 25)
        {
            if (Vector3.Distance(
                m_Infos[2].m_GoodsInfromation.transform.localScale,
                Vector3.one) > 0.0f)
            {
                this.m_Infos[2].m_GoodsInfromation.GetComponent<Animation>().Play("OpenDialog");
            }

        }
        else if (this.m_FacilityManager.m_ProcessingFacilityId == 24)
        {
            if (Vector3.Distance(
                m_Infos[3].m_GoodsInfromation.transform.localScale,
                Vector3.one) > 0.0f)
            {
                this.m_Infos[3].m_GoodsInfromation.GetComponent<Animation>().Play("OpenDialog");
            }
        }
        else
        {
            if (Vector3.Distance(
                m_Infos[0].m_GoodsInfromation.transform.localScale,
                Vector3.one) > 0.0f)
            {
                this.m_Infos[0].m_GoodsInfromation.GetComponent<Animation>().Play("OpenDialog");
            }
        }
    }

    // 生産を始める
    public void StartMakeItem()
    {
        // Computes the shortfall for the target item's materials and either queues the item or
        // opens a dialog. A material needing 5 with 2 held records a shortage of 3; materials
        // already held in full are left out.
        ItemListParam mItemParam = GameController.sInstance.m_ItemList;

        // 必要なアイテムを計算する
        Dictionary<ItemList, int> mCautionItems = new Dictionary<ItemList, int>();

        {
            // Flower goods check the stored drawn goods; all other items check their four fixed
            // material slots.
            if (mItemParam.Param[(int)m_TargetItem].AnyThingShopType == ShopType.FLOWER)
            {
                Dictionary<ItemList, int> Lot_florist_Goods
                       = FlowerBedSettingsUtil.I
                                .LoadLotFloristGoods(m_TargetItem);

                foreach (var ms
                    in Lot_florist_Goods)
                {
                    ItemList MaterialItem = ms.Key;
                    int MaterialCount = ms.Value;

                    if ((MaterialItem != ItemList.NONE)
                        && (PlayerController.GetItemCount(MaterialItem) < MaterialCount))
                    {
                        mCautionItems.Add(MaterialItem, MaterialCount - PlayerController.GetItemCount(MaterialItem));
                    }

                }
            }
            else
            {
                for (int i = 0; i < MAX_MATERIAL_NUMBER; i++)
                {
                    ItemList MaterialItem = (i == 0) ? mItemParam.Param[(int)m_TargetItem].Material_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].Material_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].Material_2 : mItemParam.Param[(int)m_TargetItem].Material_3;
                    int MaterialCount = (i == 0) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_0 : (i == 1) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_1 : (i == 2) ? mItemParam.Param[(int)m_TargetItem].MaterialCount_2 : mItemParam.Param[(int)m_TargetItem].MaterialCount_3;
                    if ((MaterialItem != ItemList.NONE)
                        && (PlayerController.GetItemCount(MaterialItem) < MaterialCount))
                    {
                        mCautionItems.Add(MaterialItem, MaterialCount - PlayerController.GetItemCount(MaterialItem));
                    }
                }
            }
        }

        // 空きスペースがある場合
        if (this.m_FacilityManager.GetFacilityReservableCount() > this.m_FacilityManager.m_WaitTimeList.Count)
        {
            // 猫が作業中かどうか
            bool mCatWorked = CatController.IsAlreadyWorking(m_FacilityManager.gameObject);
            // フリーの猫がいるか作業中の猫がいない場合は
            if (PlayerController.GetFreeCatCount() > 0 || mCatWorked)
            {
                // 不足アイテムがない場合
                if (mCautionItems.Count == 0)
                {
                    // SetItem returns false when the manager refuses the item. In that case
                    // nothing visual happens, but the tutorial below is still notified.
                    if (m_FacilityManager.SetItem((int)m_TargetItem))
                    {
                        TouchController.sInstance.GoCat(m_FacilityManager.name);

                        // The queue is read after SetItem, so the last index is the slot just
                        // filled. With 2 queued, the effect goes under frame 1 and icon 1 plays
                        // the child animation; a lone item plays the main one.
                        List<ItemList> mReservedItems = m_FacilityManager.GetWaitItemList();

                        GameObject mFxObj = Instantiate(m_ReserveEffect) as GameObject;

                        mFxObj.transform.parent = m_ReserveFrameList[mReservedItems.Count - 1].transform;
                        mFxObj.transform.localPosition = new Vector3(0, 35, -5.0f);
                        string mAnimationName
                            = (mReservedItems.Count == 1)
                            ? "ReserveCropAnimation"
                            : "ReserveCropChildAnimation";

                        m_ReserveItemList[
                            mReservedItems.Count - 1]
                            .GetComponent<Animation>().
                            Play(mAnimationName);

                    }
                    TutorialController.OnTapButton(Tutorial.ButtonType.FACILITY_COOK);
                }
                // 不足アイテムがある場合
                else
                {
                    // Each shortage becomes a pair of keys, Item_n with the item id and
                    // ShortageCountItem_n with the missing amount, numbered in the dictionary's
                    // enumeration order.
                    int itemidx = 0;
                    Dictionary<string, int> dialogKV = new Dictionary<string, int>();

                    foreach (ItemList mKey in mCautionItems.Keys)
                    {
                        dialogKV.Add("Item_" + itemidx, (int)mKey);
                        dialogKV.Add("ShortageCountItem_" + itemidx, mCautionItems[mKey]);
                        itemidx++;
                    }

                    UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_FACILITY_ITEM, dialogKV, null);
                }
            }
            // 猫がこの施設に居ないのにフリーの猫がいない場合
            else if (PlayerController.GetFreeCatCount() < 1 && !mCatWorked)
            {
                UIController.OpenCatEmptyDialog();
            }
        }
        // 空きスペースがないか生産上限に達している場合
        else
        {
            // With no free slot the popup state becomes CLOSE before the dialog opens.
            // isFullExtend is 1 only when every reservation frame is already reservable.
            this.SetUIState(UIState.CLOSE);

            Dictionary<string, int> dialogKV = new Dictionary<string, int>();
            dialogKV.Add("FacilityId", m_FacilityManager.m_ProcessingFacilityId);
            dialogKV.Add("isFullExtend", m_ReserveFrameList.Length != this.m_FacilityManager.GetFacilityReservableCount() ? 0 : 1);
            UIController.OpenCautionDialog(CautionDialog.CautionType.FULL_FACILITY, dialogKV, null);
        }
    }

    // 生産中のタイマーを設定
    void SetTimer()
    {
        // Remaining seconds of the current item. With m_WaitTime 600 and m_DeltaTime 150, the rest
        // is 450, so the meter fills to 1 − 450/600 = 0.25 and the text shows ConvertTime(450,
        // false).
        float mRestTime =
        this.m_FacilityManager.m_WaitTime - m_FacilityManager.m_DeltaTime;

        this.m_ReserveGrowTimerFont.SetText(
            UIUtility.ConvertTime((int)mRestTime, false));

        this.m_ReserveGrowMeter.scale = new Vector2(1f - (mRestTime / m_FacilityManager.m_WaitTime), 1f);

        // 残り時間での必要ルビーの数（スキップタイムで使用）
        m_ReserveShortTimeRubyCount
            = GameController.getShortageRubyCount((long)mRestTime);

        m_ReserveShortTimeRubyFont.SetText(m_ReserveShortTimeRubyCount.ToString());
    }

    // UIのターン
    public void TurnUI()
    {
        // One step of the board flip, meant to be called repeatedly. It moves m_TurnDeltaTime
        // toward 1 in steps of 0.2, then back toward 0, and reports TURNEND at the end; with
        // debug_flag set it reports TURNEND at once.
        if (this.debug_flag == true)
        {
            SetUIState(UIState.TURNEND);
            return;
        }

        m_TurnDeltaTime += (this.m_TurnAnimFlag == false) ? 0.2f : -0.2f;

        // Vector2.Lerp clamps its parameter to [0, 1], so each width reaches zero at the midpoint
        // even if the counter overshoots.
        this.m_BgWaku.scale = Vector2.Lerp(UnityEngine.Vector2.one, new Vector2(0f, 1.0f), m_TurnDeltaTime);
        this.m_BgBase.scale = Vector2.Lerp(new UnityEngine.Vector2(2.0f, 2.0f), new UnityEngine.Vector2(0.0f, 2.0f), m_TurnDeltaTime);
        this.m_BgTile.scale = Vector2.Lerp(new UnityEngine.Vector2(15f, 7.5f), new UnityEngine.Vector2(0f, 7.5f), m_TurnDeltaTime);
        this.m_ArrowSprite.scale = Vector2.Lerp(Vector2.one, new UnityEngine.Vector2(0.0f, 1.0f), m_TurnDeltaTime);

        // Reversal happens on the call that reaches 1, and the finish on the call that reaches 0.
        // The counter is snapped to 0 so the next flip starts clean.
        if (m_TurnDeltaTime >= 1.0f
            && this.m_TurnAnimFlag == false)
        {
            m_TurnAnimFlag = true;
        }
        else if (m_TurnDeltaTime <= 0.0f
                 && this.m_TurnAnimFlag == true)
        {
            m_TurnDeltaTime = 0.0f;
            m_TurnAnimFlag = false;
            this.SetUIState(UIState.TURNEND);
        }
    }

    // UIが閉じた時に処理
    public void CloseUI()
    {
        // Tears the popup down: it cancels sprite loads, hides and forgets them, destroys the
        // use-item objects, resets the delay counter and the selection, and plays the reserve
        // close animation.
        for (int i = 0; i < m_UpdateSprites.Count; i++)
        {
            m_UpdateSprites[i].CancelLoad();
            Renderer r = m_UpdateSprites[i].GetComponent<Renderer>();
            m_UpdateSprites[i].gameObject.SetActive(false);
        }
        m_UpdateSprites.Clear();

        foreach (Transform t in ShutterParentManager.sInstance.m_SortFrames)
        {
            t.gameObject.SetActive(false);
        }
        foreach (GameObject mObject in m_UseItemObjList)
        {
            Destroy(mObject);
        }
        m_UseItemObjList.Clear();

        m_CloseDelayDeltaTime = 0f;
        this.m_SelectButton = null;
        m_ReserveAnimation.Close();

        // 花屋のRoll表示の項目を隠す
        this.m_Infos[0].m_GoodsInfromation.transform.localScale = new Vector3(0, 0, 1);
        this.m_Infos[1].m_GoodsInfromation.transform.localScale = new Vector3(0, 0, 1);
        this.m_Infos[2].m_GoodsInfromation.transform.localScale = new Vector3(0, 0, 1);
        this.m_Infos[3].m_GoodsInfromation.transform.localScale = new Vector3(0, 0, 1);

        this.gameObject.SetActive(false);
        UIController.CloseShutter(true);

        // Fishing UI is turned off only for a bait factory and only when no fishing point is
        // active; the null check allows closing a popup that was never opened.
        if (m_FacilityManager != null
            && m_FacilityManager.IsBaitFactory()
            && !FishingPoint.IsActive)
        {
            UIController.SetFishingUI(false, true);
        }

        TutorialController.OnPopUpClose(Tutorial.PopupType.FACILITY);
    }

    // 予約したアイテムを見せるタイミングをずらす
    public void CloseUIDelay()
    {
        // Advances by a fixed 0.1 per call, not by frame time, so with the 5.0 threshold the state
        // becomes CLOSE after roughly fifty calls. It only sets the state; CloseUI is not called
        // here.
        m_CloseDelayDeltaTime += 0.10f;
        if (m_CloseDelayDeltaTime >= m_CloseDelayEndTime)
        {
            this.SetUIState(UIState.CLOSE);
        }
    }

    /// <summary>
    /// Same counter with a caller-supplied threshold. Both overloads share m_CloseDelayDeltaTime,
    /// which only CloseUI resets.
    /// </summary>
    public void CloseUIDelay(float delay)
    {
        m_CloseDelayDeltaTime += 0.10f;
        if (m_CloseDelayDeltaTime >= delay)
        {
            this.SetUIState(UIState.CLOSE);
        }
    }

    // UIのステータスセット
    public void SetUIState(UIState state)
    {
        // TURNBOARD hides the front page and CLOSE hides the shutter sort frames. Any state is
        // then stored as given, with no check on the transition.
        if (state == UIState.TURNBOARD)
        {
            this.m_FrontPage.SetActive(false);
        }

        if (state == UIState.CLOSE)
        {
            foreach (Transform t in ShutterParentManager.sInstance.m_SortFrames)
            {
                t.gameObject.SetActive(false);
            }
        }

        m_UIState = state;
    }

    // 現在のUIの状態を返却
    public UIState GetUIState()
    {
        return m_UIState;
    }

    // 現在のボードの状態を返却
    public FacilityUIBoardState GetUIBoardState()
    {
        return m_UIBoardState;
    }

    // UIステータス
    public enum UIState
    {
        /// <summary>
        /// NONE is the value m_UIState holds before any state is set.
        /// </summary>
        NONE = -1,
        STARTOPEN = 0,
        OPEN = 1,
        OPENED = 2,
        TURNBOARD = 3,
        TURNEND = 4,
        CLOSE = 5
    }
    // ボードのステータス
    public enum FacilityUIBoardState
    {
        NONE = -1,
        FRONT = 0,
        BACK = 1
    }

    // スペースを増やす
    public void AddSpace()
    {
        // Raises the facility's slot count and redraws the reservation area, so the new frame and
        // the next price appear; going from 3 to 4 slots moves the price from 5 to 20.
        m_FacilityManager.AddFacilityCount();
        this.SetReserveSpace(m_FacilityManager.GetWaitItemList());
    }

    // スペースを増やす（アクションログ）
    public void SendAddSpaceActionLog(string useRuby)
    {
        m_FacilityManager.SendAddFacilityCountActionLog(useRuby);
    }

    // タイムをスキップする
    public void SkipTime()
    {
        // Only flags the manager; the timer display keeps following the manager's wait values
        // through SetTimer.
        m_FacilityManager.SetShortTimeFlag();
    }

    // タイムをスキップする(一括)
    public void SkipTimeAll()
    {
        m_FacilityManager.SetShortTimeAllFlag();
    }

    // タイムをスキップする（アクションログ）
    public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, UseRubyType useRubyType)
    {
        // The only forwarding method here that tolerates a missing manager.
        if (m_FacilityManager != null)
        {
            m_FacilityManager.SendSkipTimeActionLog(isSkipAll, useRuby, useRubyType);
        }
    }

    // m_WaitTimeをformatTimerに変換
    private string ConvertTimer(int time, bool languageFlag = false)
    {
        // Splits seconds into hours, minutes and seconds: 3725 gives 1, 2 and 5. Without
        // languageFlag that is "01:02:05", and 125 gives "02:05" because zero hours are omitted.
        // With languageFlag only non-zero parts appear with localized units, so 0 returns an empty
        // string.
        int h = time / 3600;
        int m = (time - (h * 3600)) / 60;
        int s = time - (h * 3600) - (m * 60);
        string formatTime = "";

        if (!languageFlag)
        {
            if (h > 0)
            {
                formatTime += ZeroCheck(h) + ":";
            }

            formatTime += ZeroCheck(m) + ":";
            formatTime += ZeroCheck(s);
        }
        else
        {
            if (h > 0)
            {
                formatTime += h.ToString() + GameString.GetString("HOUR", false);
            }

            if (m > 0)
            {
                formatTime += m.ToString() + this.GetMinutesType(m);
            }

            if (s > 0)
            {
                formatTime += s.ToString() + GameString.GetString("SECOND", false);
            }
        }

        return formatTime;
    }

    // timerに0を追加するか判断して返却
    private string ZeroCheck(int num)
    {
        // Pads values below 10 with a leading zero; 7 gives "07" and 12 stays "12".
        if (num < 10)
        {
            return "0" + num.ToString();
        }

        return num.ToString();
    }

    // 分の単数型を判別
    private string GetMinutesType(int m)
    {
        // Takes the last decimal digit of m. Digits 2, 5, 7 and 9 choose MINUTES1 and all others
        // MINUTES2, so 25 gives MINUTES1 and 13 gives MINUTES2.
        int num = m - ((m / 10) * 10);

        switch (num)
        {
            case 2:
            case 5:
            case 7:
            case 9:
                {
                    return GameString.GetString("MINUTES1", false);
                }
            default:
                {
                    return GameString.GetString("MINUTES2", false);
                }
        }

    }

    // ESCAPEキーを押した時にUIを閉じる
    public void OnEscape()
    {
        // Closes only when no dialog panel is in front, so Escape or the close button leaves the
        // popup open under another dialog.
        if (Singleton<DialogManager>.I.ForefrontPanel == null)
        {
            TutorialController.OnTapButton(Tutorial.ButtonType.FACILITY_CLOSE);
            CloseUI();

            // While the LetsExplorer tutorial is unfinished, closing records progress. If the
            // jewelry items already exist, the tutorial skip runs.
            if (TutorialController.IsTutorialEnd("LetsExplorer") == false)
            {
                // ジュエリーの工房を閉じた時のLetsExplorerの進捗
                Tutorial_LetsExplorer.OnColseJewelryStudio();

                // もしジュエリーが全て揃った場合は指輪作成演出を省略する
                if (Tutorial_LetsExplorer.IsExistJewelryItem())
                    Tutorial_LetsExplorer.OnTutorialSkip();
            }
        }
    }

    // ページ数を次に変更する
    void AddPage()
    {
        // Advances one page, wrapping to page 0 when the next page would start past the list. With
        // 10 items and 8 buttons, page 0 moves to page 1, and on page 1 the test 10 < 16 wraps
        // back to 0.
        if (m_FacilityManager.m_ItemMenuList.Count < m_MenuItemButton.Length * (m_Page + 1))
        {
            this.m_Page = 0;
        }
        else
        {
            this.m_Page++;
        }

        SetPagingUI();
    }


    // ページ数を前に戻す
    void DegPage()
    {
        // Steps back one page. From page 0 it jumps to (count % buttons) − 1; 10 items and 8
        // buttons give page 1.
        if (m_Page - 1 < 0)
        {
            this.m_Page = (this.m_FacilityManager.m_ItemMenuList.Count % this.m_MenuItemButton.Length) - 1;
        }
        else
        {
            this.m_Page--;
        }

        SetPagingUI();
    }
}
