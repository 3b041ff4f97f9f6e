/*
 * Runs a tutorial as a numbered sequence of step methods on a TutorialBase component. At setup it
 * uses reflection to find the enum nested as StateList in the TutorialParts type and binds each
 * enum value to the public TutorialParts method of the same name, so Progress is an index into
 * that method array. Each step shows arrows, speech or dialogs and records what it waits for in a
 * wait field. The overridden event callbacks compare incoming events with those fields and call
 * NextTutorial or PrevTutorial. _Clear resets the per-step state before every step, and Update
 * drives the shop-item arrow, abort checks and the pulsing highlight each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class TutorialBase2<TutorialParts> : TutorialBase
{
    /// <summary>
    /// Step methods indexed by their StateList enum value, filled by _SetupMethodList. They are
    /// invoked on this instance, so the concrete component must be a TutorialParts.
    /// </summary>
    private MethodInfo[] tutorials;
    /// <summary>
    /// Set by QuitTutorial. Once it is set, MoveTutorial ignores every further step change,
    /// including events that arrive while the GameObject is being destroyed.
    /// </summary>
    private bool quit;
    private bool ___delay;
    /// <summary>
    /// Optional popup name for ActiveArrowAndWaitPopupOpen. When it is null, OnPopUpOpen accepts a
    /// popup of the awaited type with any name.
    /// </summary>
    private string waitPopupTypeTarget;

    /// <summary>
    /// Index of the running step. It starts at -1 so that the first NextTutorial moves to step 0.
    /// </summary>
    [SerializeField]
    private int m_progress = -1;

    public int Progress
    {
        get { return m_progress; }
        private set { m_progress = value; }
    }

    /// <summary>
    /// How many steps PrevTutorial goes back. _Clear puts it back to 1 before each step runs, so a
    /// step method can raise it to send a failed interaction back past more than one step.
    /// </summary>
    protected int PrevTutorialOffset = 1;

    private bool m_IsNextTutorialByOpenShopDialog;
    /// <summary>
    /// True while this instance holds one count in the shared TutorialBase.arrowCountOnShopButton.
    /// _Clear gives that count back.
    /// </summary>
    private bool activeShopButton;
    private Transform m_ShopItem;

    private bool m_NextWhenCloseDialog;
    private bool opendShopAkindo;
    private bool waitTapToShop;
    private bool arrowOnCatShop;
    private bool openedDialog;
    private string playAnimeOnFinishBGOpen;
    private Tutorial.BuildingType waitBuildingType;
    private Tutorial.ButtonType waitButtonType;
    private Transform adverticeScaleTarget;
    private Transform adverticeTutorialArrow;
    private float advertiseTimer;
    private bool waitOrderShopOpened;
    private bool waitClearOrder;
    private Tutorial.PopupType waitPopupType = Tutorial.PopupType.NONE;
    private string m_NextByShopItem = string.Empty;
    private bool m_ShopItemPurchase = true;
    private string m_shopItemName = string.Empty;
    private string waitDecideButton = string.Empty;
    /// <summary>
    /// Speech keys already shown by this instance. Neither _Reset nor _Clear empties it, so a
    /// repeated key is skipped for the component's whole lifetime.
    /// </summary>
    private HashSet<string> alreadySpeech = new HashSet<string>();
    /// <summary>
    /// Dialog keys (title + text) already opened by this instance. Like alreadySpeech, it lives as
    /// long as the component.
    /// </summary>
    private HashSet<string> alreadyDialog = new HashSet<string>();
    private string waitTapPopupItem = string.Empty;
    private int waitExtendFieldId = -1;
    private ItemList waitGetItem = ItemList.NONE;
    private string waitFinishOpenDialog = string.Empty;
    private string waitPurchaseObject = string.Empty;

    /// <summary>
    /// Puts every wait field back to its idle value for a fresh start. Unlike _Clear, it hides no
    /// arrows and does not touch the shared arrow counters; activeShopButton is only set to false
    /// here, without decrementing. Progress ends at 0, but Setup overwrites it straight away.
    /// </summary>
    private void _Reset()
    {
        m_IsNextTutorialByOpenShopDialog = false;
        m_NextWhenCloseDialog = false;
        m_NextByShopItem = string.Empty;
        // State_YES_NO用
        openedDialog = false;
        playAnimeOnFinishBGOpen = null;
        // State_TapTutorial用
        waitTapPopupItem = string.Empty;
        // State_WatingOrderShopClear用
        waitClearOrder = false;
        // State_WatingClosePopup用
        waitPopupType = Tutorial.PopupType.NONE;
        waitBuildingType = Tutorial.BuildingType.NONE;
        waitButtonType = Tutorial.ButtonType.NONE;
        // State_WatingShopItemTap
        m_ShopItem = null;
        m_shopItemName = string.Empty;
        // State_WatingOrderShopOpened
        waitOrderShopOpened = false;
        // State_shopItemTutorial
        opendShopAkindo = false;
        // State.WatingDecideButton
        waitDecideButton = string.Empty;
        // State.WatingExtendEvent
        waitExtendFieldId = -1;
        // アクティブなショップボタンがあれば非アクティブにするため前のチュートリアルの状態を保持。
        activeShopButton = false;
        // State.WatingDialogFinishOpen
        waitFinishOpenDialog = string.Empty;
        // State.WatingGetItemEvent
        waitGetItem = ItemList.NONE;
        // State.WatingPurchaseObject
        waitPurchaseObject = string.Empty;
        m_ShopItemPurchase = true;
        // State.WatingCatTap
        ResetAdvertise();
        waitPopupTypeTarget = null;

        PrevTutorialOffset = 1;

        _DestroyDialog();

        Progress = 0;
    }

    /// <summary>
    /// Builds the assembly-qualified name of the nested StateList type by inserting "+StateList" at
    /// the position equal to the simple type name's length. When the qualified name starts with
    /// that simple name, for example "Intro, Asm" for a type named Intro, the result is
    /// "Intro+StateList, Asm", the reflection syntax for a nested type.
    /// </summary>
    private static System.Type _GetStateListType()
    {
        var parent = typeof(TutorialParts);
        var parentName = parent.AssemblyQualifiedName;
        parentName = parentName.Insert(parent.Name.Length, "+StateList");
        var type = System.Type.GetType(parentName);
        return type;
    }

    /// <summary>
    /// Enum values are unboxed to int and used directly as array indexes. The array size is the
    /// number of values, so the StateList values must run 0..n-1 without gaps. GetMethod(name) only
    /// finds public methods.
    /// </summary>
    private void _SetupMethodList()
    {
        var type = typeof(TutorialParts);
        var stateListType = _GetStateListType();
        var array = System.Enum.GetValues(stateListType);
        tutorials = new MethodInfo[array.Length];
        foreach (int f in array)
        {
            string name = System.Enum.GetName(stateListType, f);
            MethodInfo info = type.GetMethod(name);
            tutorials[f] = info;
        }
    }

    /// <summary>
    /// チュートリアルを開始する前の初期化処理
    /// セーブデータから開始位置を設定する
    /// </summary>
    /// <param name="progress"></param>
    public override void Setup(int progress)
    {
        // チュートリアルに用いるインスタンスをすべて初期化
        _Reset();

        // 呼び出すメソッドのリストをセットアップ
        _SetupMethodList();

        // The state must be RUNNING before the skip check and NextTutorial, because _SetTutorial
        // does nothing unless Running() is true.
        CurrentState = State.RUNNING;

        // このチュートリアルがスキップ中か問い合わせ
        if (TutorialSkipController.I.IsTutorialSkip(Name, PlayerController.GetUserId()))
        {
            this.OnTutorialSkipFromServer();
            QuitTutorial();
        }
        else
        {
            // Every branch sets Progress one below the step to run, because NextTutorial
            // increments it first. A saved value of 0 or less starts at step 0. A saved 3 resumes
            // at step 3. With 5 steps, a saved 7 becomes 4, NextTutorial moves it to 5, and
            // _SetTutorial quits because 5 >= 5.
            if (progress <= 0)
            {
                // 初めから開始
                TutorialLog.StartTutorial(Name);
                OnTutorialStart();
                Progress = -1;
            }
            else if (progress < tutorials.Length)
            {
                OnTutorialResume(progress);
                // 途中から開始
                Progress = progress - 1;
            }
            else
            {
                // チュートリアルが完了してる
                Progress = tutorials.Length - 1;
            }

            NextTutorial();
        }
    }

    /// <summary>
    /// Stores the current Progress under this tutorial line's name, so a later Setup(progress) can
    /// resume from it.
    /// </summary>
    protected void SaveProgress()
    {
        // 以下の方法でセーブする

        // 自身のチュートリアルの進捗度を保存する。
        // LINE_INの進捗度を保存する。
        TutorialSaveManager.SetCurrentTutorialSubState(line.GetLineName(), Progress);
    }

    /// <summary>
    /// Disabling the component destroys it, so a tutorial cannot be paused by disabling it and
    /// resumed later.
    /// </summary>
    private void OnDisable()
    {
        Destroy(this);
    }

    /// <summary>
    /// The central step switch. It clears the previous step's waits and arrows, quits when the
    /// index passes the last step, and otherwise invokes the step method with no arguments. All
    /// step moves from NextTutorial, PrevTutorial and the delayed coroutine end up here.
    /// </summary>
    private void _SetTutorial(int num)
    {
        if (!Running())
        {
            return;
        }

        _Clear();
        Progress = num;

        // Moving past the last step is how a tutorial finishes normally.
        if (Progress >= tutorials.Length)
        {
            QuitTutorial();
            return;
        }

        // akindo以降ならボタンを表示する
        if (Progress >= AkindoShopOpen && AkindoShopOpen >= 0)
        {
            line.Controller.ActiveShopButton();
        }

        tutorials[Progress].Invoke(this, new object[] { });
    }

    /// <summary>
    /// Tears down everything a step may have set up: wait fields, the highlight pulse, the
    /// instantiated dialog object and both arrows. It runs before every step and on quit, so a new
    /// step never inherits the previous step's waits.
    /// </summary>
    private void _Clear()
    {
        _IfUnlock();

        // State_YES_NO用
        openedDialog = false;
        playAnimeOnFinishBGOpen = null;
        // State_TapTutorial用
        waitTapPopupItem = string.Empty;
        // State_WatingOrderShopClear用
        waitClearOrder = false;
        // State_WatingClosePopup用
        waitPopupType = Tutorial.PopupType.NONE;
        m_ShopItem = null;
        m_shopItemName = string.Empty;
        waitBuildingType = Tutorial.BuildingType.NONE;
        waitButtonType = Tutorial.ButtonType.NONE;
        // State_WatingOrderShopOpend;
        waitOrderShopOpened = false;
        // State_shopItemTutorial
        opendShopAkindo = false;
        // State.WatingDecideButton
        waitDecideButton = string.Empty;
        // State.WatingExtendEvent
        waitExtendFieldId = -1;
        // State.WatingDialogFinishOpen
        waitFinishOpenDialog = string.Empty;
        // State.WatingGetItemEvent
        waitGetItem = ItemList.NONE;
        // State.WatingPurchaseObject
        waitPurchaseObject = string.Empty;
        m_ShopItemPurchase = true;
        // State.WatingCatTap
        ResetAdvertise();
        waitPopupTypeTarget = null;
        waitTapToShop = false;

        // The cat-shop arrow flag is shared across tutorials. Only the instance that raised it
        // (arrowOnCatShop) clears it.
        if (arrowOnCatShop)
        {
            TutorialBase.activeArrowOnCatShop = false;
            arrowOnCatShop = false;
        }
        // Returns this instance's count to the shared shop-button counter, so the arrow is counted
        // once per tutorial that asked for it.
        if (activeShopButton)
        {
            TutorialBase.arrowCountOnShopButton--;
            activeShopButton = false;
        }
        PrevTutorialOffset = 1;

        _DestroyDialog();

        line.DeactiveUIArrow();
        line.DeactiveGameArrow();
    }

    /// <summary>
    /// Delayed variant of _SetTutorial. The wait happens in a coroutine, so StopAllCoroutines in
    /// QuitTutorial cancels a pending move.
    /// </summary>
    private IEnumerator _MoveTutorial(int num, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        ___delay = false;
        _SetTutorial(num);
    }

    /// <summary>
    /// Both branches report the tutorial name to UpdateResource before the step changes. Only the
    /// timing of _SetTutorial differs.
    /// </summary>
    protected void MoveTutorial(int num, float nextTutorialDelay = 0f)
    {
        if (quit)
        {
            return;
        }

        if (nextTutorialDelay <= 0f)
        {
            TutorialController.sInstance.UpdateResource(Name);
            _SetTutorial(num);
        }
        else
        {
            TutorialController.sInstance.UpdateResource(Name);
            ___delay = true;
            StartCoroutine(_MoveTutorial(num, nextTutorialDelay));
        }
    }

    protected void NextTutorial(float nextTutorialDelay = 0f)
    {
        // Progress is incremented at once, even when the move is delayed. _SetTutorial later
        // assigns the same value again.
        MoveTutorial(++Progress, nextTutorialDelay);
    }

    // 遷移後の状態を Prev で指定
    protected void PrevTutorial(float nextTutorialDelay = 0f)
    {
        // With Progress 6 and PrevTutorialOffset 2, the tutorial returns to step 4. The offset in
        // use is the one set by the step being left, because _Clear only resets it when the target
        // step starts.
        Progress -= PrevTutorialOffset;
        MoveTutorial(Progress, nextTutorialDelay);
    }

    /// <summary>
    /// Coroutines are stopped first so a delayed move or a pending speech or dialog cannot start a
    /// step after the teardown. quit is set last; Destroy on the GameObject in
    /// _QuitTutorialInternal takes effect later in the frame.
    /// </summary>
    protected void QuitTutorial()
    {
        StopAllCoroutines();
        _Clear();
        _QuitTutorialInternal();
        quit = true;
    }

    /// <summary>
    /// Quit order: log the end, re-enable the shop button when the tutorial has an Akindo step, run
    /// the OnTutorialQuit hook, save progress, tell the line the tutorial is complete, then destroy
    /// the GameObject.
    /// </summary>
    void _QuitTutorialInternal()
    {
        TutorialLog.EndTutorial(Name);
        if (AkindoShopOpen >= 0)
        {
            line.Controller.ActiveShopButton();
        }
        this.OnTutorialQuit();
        SaveProgress();
        line.CompleteTutorial(this);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 指定の場所に矢印を表示
    /// </summary>
    /// <param name="trans">目標のある場所</param>
    /// <param name="offset">目標からのオフセット</param>
    public void ActiveArrowOnField(Transform trans)
    {
        this.ActiveArrowOnField(trans, Vector3.zero);
    }

    /// <summary>
    /// Every arrow helper that targets a Transform also makes that Transform the pulsing highlight
    /// target. Passing no target through the UI overloads clears the pulse.
    /// </summary>
    public void ActiveArrowOnField(Transform trans, Vector3 offset)
    {
        line.ActiveArrowOnField(trans, offset);
        SetAdvertiseTarget(trans);
    }

    public void ActiveGameArrow(Vector3 position)
    {
        line.ActiveGameArrow(position, Quaternion.identity, null);
    }

    public void ActiveGameArrow(Transform trans, Vector3 offset)
    {
        line.ActiveGameArrow(trans.position + offset, Quaternion.identity, null);
        SetAdvertiseTarget(trans);
    }

    public void ActiveUIArrow(Vector3 position, UnityEngine.Transform parent = null)
    {
        line.ActiveUIArrow(position, Quaternion.identity, parent);
        SetAdvertiseTarget(parent);
    }

    public void ActiveUIArrow(Vector3 position, Quaternion rotate, UnityEngine.Transform parent = null)
    {
        line.ActiveUIArrow(position, rotate, parent);
        SetAdvertiseTarget(parent);
    }

    public void DeactiveUIArrow()
    {
        line.DeactiveUIArrow();
    }

    public void DeactiveGameArrow()
    {
        line.DeactiveGameArrow();
    }

    public void ActiveGhostHand(UnityEngine.Vector3 pos, string animation_name)
    {
        line.Controller.ActiveGhostHand(pos, animation_name);
    }

    public void DeactiveGhostHand()
    {
        line.Controller.DeactiveGhostHand();
    }

    public void ActiveArrowAndWaitPopupOpen(Tutorial.PopupType type, Transform target)
    {
        this.ActiveArrowAndWaitPopupOpen(type, target, Vector3.zero);
    }

    /// <summary>
    /// Subtracting (0, 0, -0.5) adds 0.5 to the offset's z, so an offset of zero becomes (0, 0,
    /// 0.5). ANIMAL popups get the arrow but no pulsing highlight.
    /// </summary>
    public void ActiveArrowAndWaitPopupOpen(Tutorial.PopupType type, Transform target, Vector3 offset, string targetName = null)
    {
        line.ActiveArrowOnField(target, offset - new Vector3(0, 0, -0.5f));
        if (type != Tutorial.PopupType.ANIMAL)
        {
            SetAdvertiseTarget(target);
        }
        waitPopupType = type;
        waitPopupTypeTarget = targetName;
    }

    /// <summary>
    /// Advances only when SetArrowOnShopButtonAndWait armed the flag, and only once per arming.
    /// </summary>
    public override void OnOpenShopDialog()
    {
        if (m_IsNextTutorialByOpenShopDialog)
        {
            NextTutorial();
            m_IsNextTutorialByOpenShopDialog = false;
        }
    }

    /// <summary>
    /// If the shop dialog is already showing, the step is treated as done right away. Otherwise the
    /// tab to open is set and the arrow is shown only when no other tutorial already has one on the
    /// shop button, because the counter is shared.
    /// </summary>
    protected void SetArrowOnShopButtonAndWait(ShopType openTab)
    {
        if (ShopDialog.sInstance != null && ShopDialog.sInstance.IsShowing())
        {
            m_IsNextTutorialByOpenShopDialog = false;
            NextTutorial();
            return;
        }
        ShopDialog.SetNextOpenTab(openTab);
        m_IsNextTutorialByOpenShopDialog = true;

        if (arrowCountOnShopButton <= 0)
        {
            Transform t = line.ActiveArrowOnShopButton();
            SetAdvertiseTarget(t);
        }
        arrowCountOnShopButton++;
        activeShopButton = true;
    }

    /// <summary>
    /// Arms OnShopButtonReleased for itemName. When purchaseItem is false, pressing the purchase
    /// button is enough to advance without buying. When closeDialog is true, closing the shop
    /// advances instead of going back a step.
    /// </summary>
    protected void SetArrowOnShopItemAndWait(string itemName, bool purchaseItem = true, bool closeDialog = false, bool isAutoFocusEnable = false)
    {
        m_ShopItem = TutorialUtility.GetItemOnShop(itemName);
        m_shopItemName = itemName;
        SetAdvertiseTarget(m_ShopItem);

        if (m_ShopItem != null)
        {
            _SetShopScroolPositionOnItem(m_ShopItem, isAutoFocusEnable);
        }

        m_NextByShopItem = itemName;
        m_ShopItemPurchase = purchaseItem;
        m_NextWhenCloseDialog = closeDialog;
    }

    /// <summary>
    /// Automatic scrolling to the item is skipped once the player's level is above
    /// m_ShopScrollLvMax, unless isForce is set. The scroll position is taken from the item's
    /// parent's local y.
    /// </summary>
    private void _SetShopScroolPositionOnItem( Transform itemTransform, bool isForce = false )
    {
        if (!isForce &&
            TutorialController.sInstance.m_ShopScrollLvMax < PlayerController.GetDummyLevel() )
        {
            return;
        }

        ShopDialog.sInstance.SetScrollPosition(itemTransform.parent.localPosition.y);
    }

    /// <summary>
    /// Runs every frame while a shop item is awaited. It re-finds the item by name, because the
    /// shop UI may rebuild it, and then points the UI arrow at the item or at the top or bottom
    /// edge of the scroll area when the item is scrolled out of view.
    /// </summary>
    private void _UpdateShopItemArrow()
    {
        // 現在の商品アイテムが設定されていない場合はなにもしない
        if (m_ShopItem == null && string.IsNullOrEmpty(m_shopItemName))
        {
            return;
        }

        // アクニンド機能開放用メンを開いている場合はなにもしない
        if (opendShopAkindo)
        {
            return;
        }

        // Prefabの再読み込みにより矢印のターゲットが更新されていた場合は、新しい対象に設定し直す
        Transform new_target;
        if( !string.IsNullOrEmpty( m_shopItemName ) ) {
            new_target = TutorialUtility.GetItemOnShop( m_shopItemName );
            if( new_target != null && new_target != m_ShopItem ) {
                m_ShopItem = new_target;
                SetAdvertiseTarget( m_ShopItem );
            }
        }

        if (m_ShopItem == null)
        {
            return;
        }

        Transform parentT = ShopDialog.sInstance.m_ScrollObj.transform;
        Vector3 basePos = parentT.transform.localPosition;
        // diffPos is the item's offset from the scroll container plus the container's own local
        // position, so its y gives where the item sits relative to the visible band.
        Vector3 beforeDiffPos = m_ShopItem.transform.position - parentT.position;
        Vector3 diffPos = beforeDiffPos + basePos;

        Camera camera = UICamera.Get();
        // The visible band depends on the UI camera's orthographic size. With a size of 320, items
        // are treated as on screen for y from -420 up to 100.
        float maxY = camera.orthographicSize - 220.0f;
        float minY = -100.0f - camera.orthographicSize;
        float y = diffPos.y;

        // 現在の商品が画面内であれば、アイテムに向けて矢印を向ける
        if (minY <= y && y <= maxY)
        {
            float scaleOffset = 0;
            var shopItemManager = m_ShopItem.GetComponent<ShopItemManager>();
            if (shopItemManager)
            {
                // 商品ごとの座標ではなく、IconのObjectのもっともTopにあたる座標を取得
                Bounds boundY = shopItemManager.m_BoxCollider.bounds;
                Vector3 maxPos = boundY.max - m_ShopItem.transform.position;

                // 商品ごとのもっとも高いPositionのY軸情報を取得
                scaleOffset = maxPos.y;
            }

            // 矢印のオフセットY=40 + 商品の高さ情報
            Vector3 pos = new Vector3(0, scaleOffset / this.adverticeScale + 40, -5);
            GameObject obj = line.ActiveUIArrow(pos, m_ShopItem);
            // When the item is also the pulse target, the arrow is a child of the pulsing item, so
            // it is recorded for counter-scaling in _UpdateAdvertise.
            if( adverticeScaleTarget == m_ShopItem )
            {
                adverticeTutorialArrow = obj.transform;
                advertiseTutorialArrowOffset = pos;
            }
        }
        else
        {
            Quaternion rotate;
            
            // 現在の商品が画面外であれば、画面外の端に配置して、上下方向に矢印を合わせる場所を調整
            if (y > 0)
            {
                rotate = Quaternion.Euler(0, 0, 180.0f);
                basePos -= new Vector3(0, (maxY + 160), -7);
            }
            else
            {
                rotate = Quaternion.identity;
                basePos -= new Vector3(0, (minY + 150), -7);
            }
            basePos.x = -beforeDiffPos.x;
            line.ActiveUIArrow(-basePos, rotate, parentT);
            // The edge arrow is not a child of the pulse target, so it must not be counter-scaled.
            adverticeTutorialArrow = null;
        }
    }

    // アクニンド機能開放用メンを開いた時の処理
    private void SetArrowShopAkindBuyButton()
    {
        ShopAkindo akindoObj = ShopDialog.sInstance.m_AkindoSpeech;
        line.ActiveUIArrow(new Vector3(0, -100, 0), Quaternion.Euler(0, 0, 180.0f), akindoObj.m_BuyButton.transform);
        SetAdvertiseTarget(akindoObj.m_BuyButton.transform);
    }

    /**
     * ショップダイアログのボタンが押されたときのリスナ
     * @param buttonName ボタンの名前
     * @param purchase 購入したかどうか
     */
    public override void OnShopButtonReleased(string buttonName, string name, bool purchase)
    {
        if (string.IsNullOrEmpty(m_NextByShopItem))
        {
            return;
        }

        // アクニンド機能開放用のメンを開いている場合は購入せずに閉じるボタンを押したらフローをもどす
        if (opendShopAkindo && buttonName == "NonPurchaseButton")
        {
            this._SetTutorial(this.Progress);
            return;
        }

        if (name == m_NextByShopItem)
        {
            // EXTEND_FACILITY時のみ、1度目のタップは拡大表示を出してもらわないと進まない仕様が入っている
            if (buttonName == "ShopItemIcon" || buttonName == "ExtendShopIcon")
            {
                opendShopAkindo = true;
                SetArrowShopAkindBuyButton();
            }
            else if (purchase || (!m_ShopItemPurchase && buttonName == "PurchaseButton"))
            {
                m_NextByShopItem = string.Empty;
                NextTutorial();
            }
        }
    }

    /// <summary>
    /// The fields are copied and cleared before any step change, because NextTutorial or
    /// PrevTutorial runs the next step at once and that step may arm them again. Closing the shop
    /// while still waiting for an item goes back one step, unless the step asked to advance on
    /// close.
    /// </summary>
    public override void OnCloseShopDialog()
    {
        string withoutNextTutorial = m_NextByShopItem;
        bool nextTutorialWhenCloseDialog = m_NextWhenCloseDialog;

        m_NextByShopItem = string.Empty;
        m_IsNextTutorialByOpenShopDialog = false;
        m_NextWhenCloseDialog = false;

        if (nextTutorialWhenCloseDialog && withoutNextTutorial != string.Empty)
        {
            NextTutorial();
        }
        else if (withoutNextTutorial != string.Empty)
        {
            PrevTutorial();
        }
    }

    public void ActiveArrowOnAssistButtonDecide()
    {
        line.ActiveArrowOnAssistButtonDecide();
    }

    /// <summary>
    /// 対象のボタンが押されたら次に推移するように設定
    /// </summary>
    /// <param name="name">ボタンの名前</param>
    public void WaitDecideButton(string name)
    {
        waitDecideButton = name;
    }

    /// <summary>
    /// Matches by GameObject name. The name is cleared before advancing so a second decide cannot
    /// advance twice.
    /// </summary>
    public override void OnAssistButtonDecide(ObjectManager target)
    {
        if (waitDecideButton == target.name)
        {
            waitDecideButton = string.Empty;
            NextTutorial();
        }
    }

    /// <summary>
    /// 決定ボタンがキャンセルされたとき
    /// </summary>
    /// <param name="target"></param>
    public override void OnAssistButtonCancel(ObjectManager target)
    {
        if (waitDecideButton != string.Empty)
        {
            waitDecideButton = string.Empty;
            PrevTutorial();
        }
    }

    /// <summary>
    /// The cat-shop arrow is shared. It is placed once at the CAT_SHOP map position with a fixed
    /// offset, and the tap wait is armed either way.
    /// </summary>
    protected void SetArrowOnShop()
    {
        if (!activeArrowOnCatShop)
        {
            this.ActiveGameArrow(TutorialUtility.GetPositionByMapID((int)MapFieldID.CAT_SHOP) + new Vector3(-1.5f, 5, -10));
            arrowOnCatShop = true;
            activeArrowOnCatShop = true;
        }
        waitTapToShop = true;
    }

    /// <summary>
    /// A key already spoken, or a missing prefab, counts as done and advances at once. Otherwise
    /// the speech starts in a coroutine, and its completion callback closes the black background
    /// (if it was opened), destroys the speech object and advances.
    /// </summary>
    private void _Speech(GameObject catPprefab, string key, float delay, bool waitAnotherDialogClose)
    {
        if (alreadySpeech.Contains(key))
        {
            NextTutorial();
            return;
        }
        alreadySpeech.Add(key);

        if (catPprefab == null)
        {
            NextTutorial();
            return;
        }

        // スピーチのキャットがNO_BGとVISITOR以外は画像が黒くなってちらつく問題があるので出さない。
        bool enable_visit_bg = catPprefab != line.Controller.m_SpeechNoBgCat && catPprefab != line.Controller.m_SpeechVisitorCat && catPprefab != line.Controller.m_SpeechSailorCatNoImg;
        var beforeFunc = new TutorialController.SpeechCallBack((GameObject obj) =>
                        {
                            if (enable_visit_bg)
                            {
                                line.Controller.m_BgBlack.SetCloseAnima();
                            }
                            Destroy(obj);
                            NextTutorial();
                        }
                        );
        StartCoroutine(_SpeechInternal(catPprefab, beforeFunc, key, delay, enable_visit_bg, waitAnotherDialogClose));
    }

    protected void Speech(Tutorial.SpeechCatType type, string id, float delay = 0, bool waitAnotherDialogClose = true)
    {
        // CAT, NOBG_CAT and VISITOR_CAT all build keys with the "SPEECH" prefix, so the same id
        // spoken through any of them is treated as already said.
        GameObject catPrefab = GetSpeakerObject(type);
        string key = GetSpeakerKey(type, id);
        this._Speech(catPrefab, key, delay, waitAnotherDialogClose);
    }

    protected void Speech(Tutorial.SpeechCatType type, int id, float delay = 0, bool waitAnotherDialogClose = true)
    {
        GameObject catPrefab = GetSpeakerObject(type);
        // An int id is appended as text, so CAT with 3 gives the key "SPEECH3" and AKINDO with 3
        // gives "AKINDOSPEECH3".
        string key = GetSpeakerKey(type, id.ToString());
        this._Speech(catPrefab, key, delay, waitAnotherDialogClose);
    }

    /// <summary>
    /// Maps the speaker type to a speech prefab on the controller. An unknown type logs an error
    /// and returns null, which makes _Speech skip the speech and advance.
    /// </summary>
    private GameObject GetSpeakerObject(Tutorial.SpeechCatType type)
    {
        switch (type)
        {
            case Tutorial.SpeechCatType.CAT:
                return line.Controller.m_SpeechCat;
            case Tutorial.SpeechCatType.NOBG_CAT:
                return line.Controller.m_SpeechNoBgCat;
            case Tutorial.SpeechCatType.AKINDO:
                return line.Controller.m_SpeechAkindoCat;
            case Tutorial.SpeechCatType.VISITOR_CAT:
                return line.Controller.m_SpeechVisitorCat;
            case Tutorial.SpeechCatType.SAILOR_CAT:
                return line.Controller.m_SpeechSailorCat;
            case Tutorial.SpeechCatType.SAILOR_CAT_NO_IMG:
                return line.Controller.m_SpeechSailorCatNoImg;
            case Tutorial.SpeechCatType.FUNASSYI:
                return line.Controller.m_SpeechFunassyi;
            case Tutorial.SpeechCatType.TAILOR:
                return line.Controller.m_SpeechTailor;
            case Tutorial.SpeechCatType.GACHAPIN:
                return line.Controller.m_SpeechGachapin;
            case Tutorial.SpeechCatType.MUKKU:
                return line.Controller.m_SpeechMukku;
            default:
                Debug.LogError( "Tutorial unknown cat type." );
                break;
        }
        return null;
    }

    /// <summary>
    /// Builds the localisation key by prefixing the id with a per-speaker text. Types that share a
    /// prefix share their keys.
    /// </summary>
    private string GetSpeakerKey(Tutorial.SpeechCatType type, string id)
    {
        switch (type)
        {
            case Tutorial.SpeechCatType.CAT:
                return "SPEECH" + id;
            case Tutorial.SpeechCatType.NOBG_CAT:
                return "SPEECH" + id;
            case Tutorial.SpeechCatType.AKINDO:
                return "AKINDOSPEECH" + id;
            case Tutorial.SpeechCatType.VISITOR_CAT:
                return "SPEECH" + id;
            case Tutorial.SpeechCatType.SAILOR_CAT:
                return "CAPTAINSPEECH" + id;
            case Tutorial.SpeechCatType.SAILOR_CAT_NO_IMG:
                return "CAPTAINSPEECH" + id;
            case Tutorial.SpeechCatType.FUNASSYI:
                return "FUNASSYISPEECH" + id;
            case Tutorial.SpeechCatType.TAILOR:
                return "TAILORSPEECH" + id;
            case Tutorial.SpeechCatType.GACHAPIN:
                return "GACHAPINSPEECH" + id;
            case Tutorial.SpeechCatType.MUKKU:
                return "MUKKUSPEECH" + id;
            default:
                Debug.Log( "Unknown speaker type." );
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// When asked, it first waits until no other dialog, speech, particle, camera move, popup, hold
    /// or news stop has been active for 0.1 seconds, and only then fades in the background and
    /// starts the speech.
    /// </summary>
    protected IEnumerator _SpeechInternal(GameObject prefab, TutorialController.SpeechCallBack onCompleted, string key, float delay, bool enableBg, bool waitAnotherDialogClose)
    {
        if (waitAnotherDialogClose)
        {
            yield return StartCoroutine(_WaitCloseDialog());
        }

        if (enableBg)
        {
            line.Controller.m_BgBlack.SetOpenAnima();
        }

        line.Controller.SetSpeech(prefab, onCompleted, key, delay, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Last seen position of the assist buttons' target. It is compared each frame to detect
    /// movement.
    /// </summary>
    private Vector3 beforeObjectPosition = Vector3.zero;
    /// <summary>
    /// Calls OnMoveTargetObject on any frame where the selected object's position differs from the
    /// previous frame's. Switching to a different target at another position also counts as
    /// movement.
    /// </summary>
    private void _UpdateMoveObject()
    {
        AssistButtons assist = AssistButtons.sInstance;
        if (assist == null)
        {
            return;
        }

        ObjectManager obj = assist.TargetObject;
        if (obj == null)
        {
            return;
        }

        Vector3 objPos = obj.transform.position;
        if (objPos != beforeObjectPosition)
        {
            OnMoveTargetObject(obj);
        }

        beforeObjectPosition = objPos;
    }

    private void _UpdateAbortCheck()
    {
        if (IsAbort())
        {
            StopAllCoroutines();
            QuitTutorial();
        }
    }

    protected bool Running()
    {
        return CurrentState == State.RUNNING;
    }

    /// <summary>
    /// Per-frame work runs only while the tutorial is RUNNING, in this order: target-move
    /// detection, shop-item arrow, abort check, highlight pulse.
    /// </summary>
    protected virtual void Update()
    {
        if (!Running())
        {
            return;
        }

        _UpdateMoveObject();
        _UpdateShopItemArrow();
        _UpdateAbortCheck();
        _UpdateAdvertise();
    }

    /// <summary>
    /// Optional illustration object instantiated under the dialog paper by _OpenDialogInternal,
    /// destroyed on close or on each step change.
    /// </summary>
    GameObject dialogObject;
    private void _DestroyDialog()
    {
        if (dialogObject == null)
        {
            return;
        }

        Destroy(dialogObject);
        dialogObject = null;
    }

    /// <summary>
    /// Only a dialog opened by OpenDialog advances on close, and it does so after a 0.5 second
    /// delay.
    /// </summary>
    public override void OnCloseButtonOnPanel()
    {
        _DestroyDialog();

        if (openedDialog)
        {
            openedDialog = false;
            NextTutorial(0.5f);
        }
    }
    /// <summary>
    /// True while this instance waits for another tutorial's dialog lock in _WaitCloseDialog.
    /// OnFinishBGOpen ignores background events during that time.
    /// </summary>
    bool lockingDialog = false;

    protected void OpenDialog(string title, string text, GameObject obj, string anime = "", bool waitAnotherDialog = true)
    {
        // The key is title and text joined, so reopening the same dialog from a later or earlier
        // step advances straight away instead of showing it again.
        string key = title + text;
        if (alreadyDialog.Contains(key))
        {
            NextTutorial();
            return;
        }
        alreadyDialog.Add(key);
        StartCoroutine(_OpenDialogInternal(title, text, obj, anime, waitAnotherDialog));
    }

    /// <summary>
    /// First waits for the shared lock to be released, then takes it. After that it requires 0.1
    /// seconds of continuous quiet: any open dialog, speech, particle, camera move, popup, touch
    /// hold or news stop resets the timer. At 30 frames per second this needs four quiet frames in
    /// a row.
    /// </summary>
    private IEnumerator _WaitCloseDialog()
    {
        float unvisible = 0f;
        float limit = 0.10f; // 0.1秒防いでなかったらポップアップが出ない扱いにする。(0.0078でダメだった)

        lockingDialog = true;
        while ( _IsLocked())
        {
            // WaitForSeconds(0f) yields for about one frame.
            yield return new WaitForSeconds(0f);
        }
        lockingDialog = false;
        _Lock();

        while (unvisible < limit)
        {
            // ポップアップが開かれたのを検知したらリセット
            if (DialogManager.I.IsShowingDialog()
                || SpeechManager.m_SpeechingFlag
                || UIController.IsParticleEmitting()
                || GameCamera.IsMoved()
                || UIController.IsPopupOpened()
                || TouchController.sInstance.Holds
                || TutorialLine.StopTutorialByNews)
            {
                unvisible = 0f;
            }
            else
            {
                unvisible += Time.deltaTime;
            }
            yield return new WaitForSeconds(0f);
        }

    }
    /// <summary>
    /// Shows the dialog and marks it as opened by this tutorial. An optional prefab is placed under
    /// the paper background: its world position values are reused as the local position, and its
    /// scale is reset to one.
    /// </summary>
    private IEnumerator _OpenDialogInternal(string title, string text, GameObject obj, string anime, bool waitAnotherDialog)
    {
        if (waitAnotherDialog)
        {
            yield return StartCoroutine(_WaitCloseDialog());
        }

        line.Controller.SetDialog(title, text);
        openedDialog = true;

        if (obj != null)
        {
            Transform bgBase = line.Controller.m_BgPaper.transform;
            dialogObject = Instantiate(obj) as GameObject;
            Vector3 localPos = dialogObject.transform.position;
            dialogObject.transform.parent = bgBase;
            dialogObject.transform.localPosition = localPos;
            dialogObject.transform.localScale = Vector3.one;
        }

        // Stored for OnFinishBGOpen. Null means no dialog is pending, empty means show the close
        // button, and any other value is an animation name.
        playAnimeOnFinishBGOpen = anime;
    }

    /// <summary>
    /// Reacts when the dialog background finishes opening. A named animation requires the dialog to
    /// have been opened with a prefab carrying TutorialAnimeBase. With an empty name, the close
    /// button is shown.
    /// </summary>
    public override void OnFinishBGOpen()
    {
        if (lockingDialog)
        {
            return;
        }
        if (playAnimeOnFinishBGOpen == null)
        {
            return;
        }

        if (playAnimeOnFinishBGOpen != string.Empty)
        {
            dialogObject.transform.localScale = Vector3.one;
            TutorialAnimeBase anime = dialogObject.GetComponent<TutorialAnimeBase>();
            anime.Play(this, playAnimeOnFinishBGOpen);
        }
        else
        {
            TutorialController.ActiveCloseButton();
        }
    }

    protected void ActiveArrowOnPopupItemAndWait(Tutorial.PopupType type, string itemName)
    {
        Transform target = line.ActiveArrowOnPopupItem(type, itemName);
        waitTapPopupItem = itemName;
        SetAdvertiseTarget(target);
    }

    /// <summary>
    /// The arrow goes 60 units above the parent of the order item (z -2), and the tap is matched by
    /// itemName in OnTapPopupItem.
    /// </summary>
    protected void ActiveArrowOnPlayerShopItemAndWait(string itemName)
    {
        Transform target = TutorialUtility.GetShopOrderItem().parent;
        Vector3 offset = new Vector3(0f, 60f, -2f);
        line.ActiveUIArrow(offset, target);
        SetAdvertiseTarget(target);
        waitTapPopupItem = itemName;
    }

    /// <summary>
    /// Closing a popup while still waiting for an item tap or a button tap sends the tutorial back
    /// a step so it can be retried.
    /// </summary>
    public override void OnPopUpClose(Tutorial.PopupType type)
    {
        if (waitTapPopupItem != string.Empty)
        {
            waitTapPopupItem = string.Empty;
            PrevTutorial();
        }

        if (waitButtonType != Tutorial.ButtonType.NONE)
        {
            waitButtonType = Tutorial.ButtonType.NONE;
            PrevTutorial();
        }
    }

    /// <summary>
    /// Popupが開き終わったことを検知して次に進む
    /// </summary>
    /// <param name="type"></param>
    /// <param name="name"></param>
    public override void OnPopUpOpen(Tutorial.PopupType type, string name)
    {
        if (waitPopupType == type)
        {
            if (waitPopupTypeTarget == null || waitPopupTypeTarget == name)
            {
                waitPopupType = Tutorial.PopupType.NONE;
                NextTutorial();
            }
        }
    }

    public override void OnTapPopupItem(string itemName)
    {
        if (waitTapPopupItem == itemName)
        {
            waitTapPopupItem = string.Empty;
            NextTutorial();
        }
    }

    public override void OnTapOrderChara()
    {
        if (waitTapToShop)
        {
            waitTapToShop = false;
            NextTutorial();
        }
    }

    protected void WaitBuildCompletion(Tutorial.BuildingType type)
    {
        waitBuildingType = type;
    }

    /// <summary>
    /// The awaited type is not cleared on a match. _Clear resets it when the next step starts.
    /// </summary>
    public override void OnBuildCompletion(Tutorial.BuildingType type)
    {
        if (type == waitBuildingType)
        {
            NextTutorial();
        }
    }

    /// <summary>
    /// The right button advances. Any other button while a button is awaited goes back a step.
    /// Nothing happens when no button is awaited.
    /// </summary>
    public override void OnTapButton(Tutorial.ButtonType type)
    {
        if (waitButtonType == type)
        {
            waitButtonType = Tutorial.ButtonType.NONE;
            NextTutorial();
        }
        else if (waitButtonType != Tutorial.ButtonType.NONE)
        {
            PrevTutorial();
        }
    }

    /// <summary>
    /// Only FACILITY_COOK gets an arrow here. Other button types are just awaited.
    /// </summary>
    protected void ActiveArrowAndWaitTapButton(Tutorial.ButtonType type)
    {
        waitButtonType = type;
        if (type == Tutorial.ButtonType.FACILITY_COOK)
        {
            line.ActiveArrowOnFacilityPopupCookButton();
        }
    }

    protected void WaitTapExtend(int id)
    {
        waitExtendFieldId = id;
    }

    /// <summary>
    /// Matches the tapped extension field by its signboard id. -1 is the reset value.
    /// </summary>
    public override void OnTapExtendField(ExtendFieldManager extends)
    {
        if (waitExtendFieldId == extends.m_SignboardId)
        {
            NextTutorial();
        }
    }

    protected void WaitGetItem(ItemList item)
    {
        waitGetItem = item;
    }

    /// <summary>
    /// Only the item type is compared; the count is ignored.
    /// </summary>
    public override void OnGetItem(ItemList type, int count)
    {
        if (type == waitGetItem)
        {
            NextTutorial();
        }
    }

    public void WaitFinishOpenDialog(string name)
    {
        waitFinishOpenDialog = name;
    }

    public override void OnFinishOpenDialog(string name)
    {
        if (name == waitFinishOpenDialog)
        {
            NextTutorial();
        }
    }

    protected void WaitPurchaseObject(string name)
    {
        waitPurchaseObject = name;
    }

    /// <summary>
    /// While forced placement is still in progress, the purchase wait is skipped and the tutorial
    /// advances right away.
    /// </summary>
    protected void WaitPurchaseObjectIfEndForceDisposition(string name)
    {
        if (ForceDispositionManager.IsEnded)
        {
            this.WaitPurchaseObject(name);
        }
        else
        {
            this.NextTutorial();
        }
    }

    /// <summary>
    /// Compares the purchased object by its GameObject name.
    /// </summary>
    public override void OnPurchaseObject(ObjectManager obj)
    {
        if (obj.name == waitPurchaseObject)
        {
            NextTutorial();
        }
    }

    /// <summary>
    /// Advertiseするターゲットを設定。前回のAdvertiseは終了する。
    /// TutorialControllerでAdvertiseする度合いと時間を設定。
    /// targetがnullの場合は解除するだけ。
    /// </summary>
    /// <param name="target"></param>
    protected void SetAdvertiseTarget(Transform target)
    {
        if (adverticeScaleTarget == target)
        {
            return;
        }

        ResetAdvertise();

        // No pulse for players at or above m_AdvertiseLimitLevel, for a null target, or on a
        // friend island.
        if (line.Controller.m_AdvertiseLimitLevel <= PlayerController.GetDummyLevel() || target == null)
        {
            return;
        }

        //フレンド島ではこれまで通り
        if (FriendIslandController.In())
        {
            return;
        }


        // Tutorial矢印の場合対応
        adverticeScaleTarget = target;
        // When the target is the parent of the UI or game arrow, that arrow and its current local
        // offset are recorded so _UpdateAdvertise can counter-scale it.
        if (target == this.line.GetUIArrow().arrow.transform.parent)
        {
            adverticeTutorialArrow = this.line.GetUIArrow().arrow.transform;
        }
        else if (target == this.line.GetGameArrow().arrow.transform.parent)
        {
            adverticeTutorialArrow = this.line.GetGameArrow().arrow.transform;
        }
        if( adverticeTutorialArrow != null )
        {
            advertiseTutorialArrowOffset = adverticeTutorialArrow.localPosition;
        }

        // The pulse grows the target by a fixed number of pixels relative to its largest sprite
        // side. A 100-pixel sprite with m_AdvertiseZoomPixel 20 gives a peak scale of 1.2. With no
        // sprites the size stays 1, so the peak becomes 1 + m_AdvertiseZoomPixel.
        float objectMaxWidth = 1;
        exSprite[] sprites = target.GetComponentsInChildren<exSprite>( true );
        foreach( exSprite sprite in sprites )
        {
            objectMaxWidth = Mathf.Max( Mathf.Max( sprite.width, sprite.height ), objectMaxWidth );
        }
        maxAdvertiseScale = (objectMaxWidth + line.Controller.m_AdvertiseZoomPixel) / objectMaxWidth;
        advertiseBeginScale = target.localScale;

        advertiseTimer = 0f;
    }

    /// <summary>
    /// Advertiseを終了して、Scaleを元に戻す
    /// </summary>
    protected void ResetAdvertise()
    {
        if (adverticeScaleTarget == null)
        {
            return;
        }

        adverticeScaleTarget.localScale = advertiseBeginScale;
        if (adverticeTutorialArrow != null)
        {
            adverticeTutorialArrow.localScale = Vector3.one;
        }
        adverticeScaleTarget = null;
        adverticeTutorialArrow = null;
        adverticeScale = 1f;
        maxAdvertiseScale = 1f;
    }


    /// <summary>
    /// Advertiseに使用
    /// </summary>
    private Vector3 advertiseBeginScale = Vector3.one;

    /// <summary>
    /// Advertiseに使用
    /// </summary>
	private Vector3 advertiseTutorialArrowOffset = Vector3.zero;

    /// <summary>
    /// Advertise倍率
    /// </summary>
	private float adverticeScale = 1f;

    /// <summary>
    /// Advertiseの最大倍率:エフェクトの出現のために使っているので、使わないように見えて使っている
    /// </summary>
	private float maxAdvertiseScale = 1f;


    /// <summary>
    /// エフェクトアニメ再生開始時
    /// </summary>
    public override void OnStartEffect()
    {
        base.OnStartEffect();
        TutorialArrowObject.Show = false;
    }

    /// <summary>
    /// エフェクトアニメ再生終了時
    /// </summary>
    public override void OnStopEffect()
    {
        base.OnStopEffect();
        TutorialArrowObject.Show = true;
    }
    /// <summary>
    /// Advertise制御用
    /// </summary>
    private void _UpdateAdvertise()
    {
        if (adverticeScaleTarget == null)
        {
            // ターゲットがnullの場合は、何もしない
            return;
        }

        if (TutorialArrowObject.Show)
        {
            float interval = line.Controller.m_AdvertiseZoomInterval;
            float zoom = line.Controller.m_AdvertiseZoomTime;
            float time = interval + zoom;

            //エフェクトの表示間隔・表示時間が0の場合ここで制御ミスを防ぐ
            if (time == 0)
            {
                return;
            }

            advertiseTimer = (advertiseTimer + Time.deltaTime) % time;
            if (advertiseTimer < interval)
            {
                adverticeScale = 1.0f;
            }
            else
            {
                // span becomes a sawtooth repeating twice over the zoom time, and the branch folds
                // each tooth into a triangle that rises 0 to 1 and falls back to 0.
                float span = (advertiseTimer - interval) / zoom;
                span = (span * 2f) % 1f;
                if (span < 0.5f)
                {
                    span += span;
                }
                else
                {
                    span = 2f - span - span;
                }

                adverticeScale = Tween.easeOutCubic( 1f, maxAdvertiseScale, span );
            }

            adverticeScaleTarget.localScale = adverticeScale * advertiseBeginScale;
            if (adverticeTutorialArrow != null)
            {
                // スケール変更で影響が出る為、補正を掛ける
                _SetAdvertiseInverse(adverticeTutorialArrow, advertiseTutorialArrowOffset);
            }
        }
        else
        {
            adverticeScaleTarget.localScale = this.advertiseBeginScale;
            if (adverticeTutorialArrow != null)
            {
                adverticeTutorialArrow.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Advertiseに追随する矢印用
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="offset"></param>
    private void _SetAdvertiseInverse(Transform trans, Vector3 offset )
    {
        trans.localScale = Vector3.one / adverticeScale;
        trans.localPosition = offset / adverticeScale;
    }

    /// <summary>
    /// 注文所が開ける状態になったことを検知
    /// </summary>
    /// <param name="cat"></param>
    public override void OnOrderShopFinishOpen(OrderShopCharaManager cat)
    {
        // Advances 0.5 seconds after the order shop becomes available, once per
        // WaitOrderShopOpened call.
        if (waitOrderShopOpened)
        {
            waitOrderShopOpened = false;
            NextTutorial(0.5f);
        }
    }

    // 注文所が開ける状態になるのを待つ
    protected void WaitOrderShopOpened()
    {
        waitOrderShopOpened = true;
    }



    /// <summary>
    /// A cleared order advances after one second. An order cleared while a popup item tap was still
    /// awaited sends the tutorial back a step.
    /// </summary>
    public override void OnClearOrder(OrderShopCharaManager cat)
    {
        if (waitClearOrder)
        {
            waitClearOrder = false;
            NextTutorial(1f);
        }
        if (waitTapPopupItem != string.Empty)
        {
            waitTapPopupItem = string.Empty;
            PrevTutorial();
        }
    }

    public override void OnCancelOrder(OrderShopCharaManager cat)
    {

    }

    // 注文が終わるのを待つ
    protected void WaitClearOrder()
    {
        waitClearOrder = true;
    }

    /// <summary>
    /// Closing the order dialog before the order is cleared, or before the awaited item is tapped,
    /// goes back a step.
    /// </summary>
    public override void OnCloseShopOrderDialog()
    {
        if (waitClearOrder)
        {
            waitClearOrder = false;
            PrevTutorial();
        }

        if (waitTapPopupItem != string.Empty)
        {
            waitTapPopupItem = string.Empty;
            PrevTutorial();
        }
    }

    /// <summary>
    /// チュートリアル終了時(クリア/中断/スキップ)に呼ばれるコールバック
    /// </summary>
    public override void OnTutorialQuit()
    {
        if (cameraTracking)
        {
            StopCameraTracking();
        }
    }

    /// <summary>
    /// True from StartCameraTracking until StopCameraTracking. It also decides whether quitting
    /// must stop the camera.
    /// </summary>
    private bool cameraTracking = false;

    /// <summary>
    /// カメラをターゲットに向けて動かす
    /// </summary>
    /// <param name="target"></param>
    /// <param name="offset"></param>
    protected void StartCameraTracking(Transform target, Vector2 offset, bool highSpeed = false)
    {
        cameraTracking = true;
        StartCoroutine(_StartCameraTracking(target, offset, highSpeed));
    }

    /// <summary>
    /// Waits until particle effects finish before attaching the camera, using the fast or normal
    /// tracking call.
    /// </summary>
    private IEnumerator _StartCameraTracking(Transform target, Vector2 offset, bool highSpeed = false)
    {
        //Tracking停止要求があったらスルー
        if (!cameraTracking) yield break;

        // exParticleのような、ビジュアルのみの表現が再生中であれば、待つ
        while (UIController.IsParticleEmitting())
        {
            yield return null;
        }

        if (highSpeed)
        {
            GameCamera.StartTrackingHighSpeed(target, offset);
        }
        else
        {
            GameCamera.StartTracking(target, offset);
        }
    }

    /// <summary>
    /// カメラの追尾を止める
    /// </summary>
    protected void StopCameraTracking()
    {
        if (cameraTracking)
        {
            cameraTracking = false;
            GameCamera.StopTracking();
        }
    }

    /// <summary>
    /// Waits for particle effects, closes all popups, then moves the camera. cameraSize is passed
    /// through unchanged.
    /// </summary>
    protected void MoveCamera(Vector3 pos, float cameraSize = -1f)
    {
        StartCoroutine(_MoveCamera(pos, cameraSize));
    }

    protected IEnumerator _MoveCamera(Vector3 pos, float cameraSize)
    {
        // exParticleの再生が終わるまで以降の処理が待つ
        while (UIController.IsParticleEmitting())
        {
            yield return null;
        }

        UIController.AllPopUpClose();
        line.Controller.SetMoveCamera(pos, cameraSize);
    }

    /// <summary>
    /// Centres 3.5 units above the cat house with a camera size of 8.
    /// </summary>
    public void MoveCameraOnCatHouse()
    {
        Vector3 pos = line.Controller.m_CatHouse.transform.position;
        MoveCamera(pos + new Vector3(0, 3.5f, 0), 8f);
    }

    /// <summary>
    /// Uses the grid point for mapId, raised by one unit on y.
    /// </summary>
    public void MoveCameraOnField(int mapId, float cameraSize = -1f)
    {
        Vector3 pos = MapController.m_MapGrid[mapId].m_MapPoint + Vector3.up;
        MoveCamera(pos, cameraSize);
    }

    protected bool IsShopOpend()
    {
        // レベル情報で判断する shopLv = 0 だとレベルが相対的に大きい場面ではまとめてスキップする可能性がある
        return ShopLevelController.GetShopLevel() >= 0;
    }
}
