/*
 * Draws an on-screen developer panel with Unity's immediate-mode GUI and, when its buttons are
 * pressed, applies cheats and test actions straight to the game's controllers and singletons. The
 * component destroys itself in Awake unless Property.debugMenu is set. After that, each OnGUI call
 * scales the layout to a 320-unit-high space and handles the hidden corner toggles, a pending
 * screenshot countdown and the skip timer. It then draws either the closed-state buttons or the
 * scrolling panel. Opening the panel increments the static InputEnabled counter and rebuilds the
 * item and accessory name lists. Most panel buttons go through ButtonAndCloseMenu, which closes
 * the panel and decrements the counter, and SetEnabledInput turns that counter into the enabled
 * state of colliders under the touch controller's cameras.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// All GUI state below is per instance except InputEnabled and IsFishNamePlateEnabled, which are
/// static so other classes can read or reset them without a reference to this component.
/// </summary>
public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// True while the scrolling panel is drawn instead of the closed-state buttons. Every change of
    /// this flag is paired with a change of InputEnabled: +1 when opened, -1 when closed by Close
    /// or by ButtonAndCloseMenu.
    /// </summary>
    private bool openDebugMenu;
    /// <summary>
    /// Row index chosen in the item SelectionGrid. It indexes m_ItemTexts, which is sorted by name,
    /// so the index is not the ItemList value; the value is recovered by parsing the name.
    /// </summary>
    private int m_ItemSelected;
    /// <summary>
    /// Every item's ObjectName, rebuilt and sorted by SetItemList each time the panel is opened, so
    /// it stays null until the first open.
    /// </summary>
    private string[] m_ItemTexts;
    /// <summary>
    /// Row index chosen in the accessory SelectionGrid, indexing m_AllAccessoryTexts.
    /// </summary>
    private int m_AccessorySelected;
    /// <summary>
    /// Accessory prefab names filled by SetAccessoryList on each open: the "all" list covers five
    /// part groups and is sorted, while the head and body lists keep prefab order and only feed the
    /// Random button.
    /// </summary>
    private string[] m_AllAccessoryTexts, m_HeadAccessoryTexts, m_BodyAccessoryTexts;
    /// <summary>
    /// Player level for which m_CachedBuyableNyankoCount was last computed. It starts at 0, so the
    /// first panel draw at any other level fills the cache.
    /// </summary>
    private int m_CachedPlayerLevel;
    /// <summary>
    /// Result of ShopDialog.GetBuyableNyankoCount for the cached level. The Cat row's MAX button
    /// subtracts the current cat count from it.
    /// </summary>
    private int m_CachedBuyableNyankoCount;
    /// <summary>
    /// Scroll offset of the whole panel, kept between frames so the view does not jump back to the
    /// top.
    /// </summary>
    private Vector2 debugMenuScroll;
    /// <summary>
    /// Open-panel counter shared by every instance. SetEnabledInput treats any value above zero as
    /// "menu is up". Because it is static, it keeps its value independently of this component and
    /// is only cleared by ResetStaticValues.
    /// </summary>
    public static int InputEnabled = 0;
    /// <summary>
    /// Flipped by the Name Plate button in the Bait row. Nothing in this class reads it.
    /// </summary>
    public static bool IsFishNamePlateEnabled = false;
    /// <summary>
    /// Number of OnGUI calls left during which nothing is drawn so a screenshot can be taken. The
    /// SS button sets it to 10, and the capture happens when the countdown reaches 5.
    /// </summary>
    private int screenshotCount = 0;
    [SerializeField]
    Vector2 ssButtonPosition = new Vector2(510, 100);
    [SerializeField]
    Vector2 ssButtonSize = new Vector2(100, 150);

    /// <summary>
    /// When false, everything after the hidden corner toggles is skipped, including
    /// SetEnabledInput, the screenshot countdown and the skip timer.
    /// </summary>
    private bool show = true;
    /// <summary>
    /// Remaining time of a Skip run, counted down with Time.deltaTime. A value of 0 or less means
    /// no skip is active.
    /// </summary>
    private float skipTime = 0f;
    /// <summary>
    /// Time.timeScale saved when a Skip run starts and restored when skipTime runs out.
    /// </summary>
    private float beforeTimeScale = 1f;
    private bool enableScreenShotButton = false;
    /// <summary>
    /// Text of the quantity field used by the item ADD button. It is parsed with int.Parse only
    /// when ADD is pressed.
    /// </summary>
    string countString = string.Empty;
    /// <summary>
    /// Text of the Summon Order field, parsed to a visitor id when Summon is pressed.
    /// </summary>
    string orderID = string.Empty;
    Vector2 m_ItemScrollViewVector = Vector2.zero;
    Vector2 m_AccessoryScrollViewVector = Vector2.zero;
    /// <summary>
    /// User id text for the Friend Island row. Both of its buttons parse it with int.Parse.
    /// </summary>
    string followUID = string.Empty;
    string friendUID = string.Empty;
    /// <summary>
    /// Free text for the URLCheck row: decrypted and logged by Check, or stored as-is by Boot.
    /// </summary>
    string URL = string.Empty;
    /// <summary>
    /// Runs before OnGUI can draw anything. When the debug menu property is off, the whole
    /// GameObject is destroyed, not just this component.
    /// </summary>
    void Awake()
    {
        if (!Property.debugMenu)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Puts the static counter back to 0. It is needed because a static outlives any single
    /// DebugMenu instance.
    /// </summary>
    public static void ResetStaticValues()
    {
        InputEnabled = 0;
    }

    /// <summary>
    /// Draws one layout button. On the event where it is pressed, it closes the panel and undoes
    /// the open's InputEnabled increment before returning true, so the caller's action runs with
    /// the menu already closed. Buttons drawn with plain GUILayout.Button leave the panel open and
    /// the counter unchanged.
    /// </summary>
    private bool ButtonAndCloseMenu(string label)
    {
        var pushed = GUILayout.Button(label);
        if (pushed)
        {
            openDebugMenu = false;
            InputEnabled--;
        }
        return pushed;
    }

    /// <summary>
    /// Translates the InputEnabled counter into collider state. It returns quietly if the game
    /// controller or its touch controller does not exist yet.
    /// </summary>
    public static void SetEnabledInput()
    {
        // With the counter at 0 or below, enable is true; with the panel open (counter 1), it is
        // false.
        bool enable = InputEnabled <= 0;

        if (GameController.sInstance == null) { return; }
        TouchController touchController = GameController.sInstance.m_TouchController;
        if (touchController == null) { return; }
        // The negation means the colliders are switched on while the counter is positive and off
        // when it is 0 or less. The same value goes to both cameras.
        _SetEnableBoxCollider(touchController.m_UICamera, !enable);
        _SetEnableBoxCollider(touchController.m_GameCamera, !enable);
    }

    /// <summary>
    /// Sets the enabled flag of the first BoxCollider found on the camera's GameObject or its
    /// children. A null camera or a hierarchy with no BoxCollider is a no-op.
    /// </summary>
    private static void _SetEnableBoxCollider(Camera camera, bool enable)
    {
        if (camera == null) { return; }

        BoxCollider boxCollider = camera.GetComponentInChildren<BoxCollider>();
        if (boxCollider)
        {
            boxCollider.enabled = enable;
        }
    }

    /// <summary>
    /// Screenshotを撮影する
    /// </summary>
    private void _ScreenShot()
    {
        // The timestamp has one-second resolution, so it alone keeps the file names apart, for
        // example Screenshot_ followed by the date and time down to the second and .png.
        string now = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
        string fileName = "Screenshot_" + now + ".png";
        // The texture matches the full screen size in pixels, not the 320-high GUI space, so the
        // capture is at native resolution.
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 without mipmaps: three bytes per pixel and no alpha, which is all a PNG of the
        // screen needs.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Rect を調整することでキャプチャする範囲が調整できる
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the pixels just read. EncodeToPNG then encodes the texture's pixel data
        // into the byte array.
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();

        // Writing to file: the phone's picture folder, here under the app's data folder.
        string directory = System.IO.Path.Combine(Application.persistentDataPath, "Pictures/Screenshots");
        // CreateDirectory does nothing if the folder already exists, so it can run before every
        // capture.
        System.IO.Directory.CreateDirectory(directory);
        string filePath = System.IO.Path.Combine(directory, fileName);
        // The using block closes the stream even if Write throws.
        using (System.IO.FileStream stream = System.IO.File.OpenWrite(filePath))
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    // デバッグメニュー画面用
    void OnGUI()
    {
        // Scales all GUI by Screen.height / 320 so hard-coded rects keep their proportions. On a
        // 1080-pixel-high screen the factor is 3.375, so the 20-unit-high Close button becomes
        // 67.5 pixels tall.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(
            Screen.height / 320f, Screen.height / 320f, 1f));
        // The two unlabeled buttons appear only while the game camera is parked beyond both
        // thresholds, for example at x = -60 and y = -30. They stay reachable even when show is
        // false, because this block runs before the early return.
        if (GameCamera.Position.x < -50.0f && GameCamera.Position.y < -25.0f)
        {
            // Hides or shows the rest of this menu, including the DebugMenu and Skip buttons.
            if (GUI.Button(new Rect(0, 270, 50, 50), string.Empty))
            {
                show = !show;
            }
            // Toggles the whole UI camera GameObject, hiding or restoring the game's own UI.
            if (GUI.Button(new Rect(0, 220, 50, 50), string.Empty))
            {
                var uiObj = UICamera.Get().gameObject;
                uiObj.SetActive(!uiObj.activeSelf);
            }
        }
        // Returning here also stops the skip countdown and the collider updates until show is
        // turned back on.
        if (!show) { return; }

        // このメソッドが呼ばれている場合だけ動作が有効になる
        SetEnabledInput();

        // While a screenshot is pending, each OnGUI call decrements the counter and returns before
        // drawing any more buttons. For SS pressed: 10 → 9, 8, 7, 6, 5, and the capture happens on
        // the call that reaches 5. The remaining calls down to 0 keep the menu hidden.
        if (screenshotCount > 0)
        {
            --screenshotCount;
            // ボタン表示のために1フレ猶予
            if (screenshotCount == 5)
            {
                // Runs inside OnGUI, so it reads whatever the screen holds at that moment of the
                // GUI pass.
                _ScreenShot();
            }
            return;
        }

        // Shared rect for the Close and DebugMenu buttons in virtual units. The closed state later
        // moves it right to place Skip beside it.
        Rect rect = new Rect(216.666f, 0, 100, 20);
        if (enableScreenShotButton)
        {
            Rect ssRect = new Rect(ssButtonPosition.x, ssButtonPosition.y, ssButtonSize.x, ssButtonSize.y);
            // The space key also triggers a capture, but only while the SS button is enabled,
            // because the key check sits inside this block.
            if (GUI.Button(ssRect, "SS") || Input.GetKeyDown("space"))
            {
                // Returning at once keeps the rest of the menu from being drawn on this call, so
                // the next calls start the hidden countdown.
                screenshotCount = 10;
                return;
            }
        }
        // The skip countdown runs only while the menu is shown and no screenshot is pending,
        // because of the earlier returns.
        if (skipTime > 0f)
        {
            // Time.deltaTime is scaled by Time.timeScale, so at the 100x skip speed 30 units of
            // skipTime pass in far less real time.
            skipTime -= Time.deltaTime;
            if (skipTime <= 0f)
            {
                // Restores the scale saved when the skip started. If a panel button changed
                // timeScale during the skip, that change is overwritten here.
                Time.timeScale = beforeTimeScale;
            }
        }
        if (openDebugMenu)
        {
            // Close...
            if (GUI.Button(rect, "Close"))
            {
                // Mirrors the bookkeeping in ButtonAndCloseMenu, so the counter goes back to its
                // value from before the open.
                openDebugMenu = false;
                InputEnabled--;
            }

            // Aspect of the main camera's pixel rect. It widens the panel on wider screens, for
            // example 1920/1080 ≈ 1.78.
            float aspect = (float)Camera.main.pixelWidth / Camera.main.pixelHeight;
            float padding = 10f;
            // The panel starts 10 units in and 30 units down, below the Close button. With aspect
            // 1.78 the width is 420 × 1.78 − 20 ≈ 727 units and the height is a fixed 270.
            Rect viewRect = new Rect(padding, 30, 420 * aspect - padding - padding, 270);
            // Background box grown by 10 units on every side of the view rect. For the example
            // above it is 0, 20, ≈747 wide and 290 high.
            Rect backgroundRect = new Rect(viewRect.x - 10f, viewRect.y - 10f, viewRect.width + 20f, viewRect.height + 20f);
            GUI.Box(backgroundRect, ""); // 背景ボックス作成
            GUI.Box(backgroundRect, ""); // 背景ボックス作成
            // Everything up to EndArea is laid out relative to viewRect. Each Begin call below
            // must be matched by its End in the same order, or GUILayout reports a mismatch.
            GUILayout.BeginArea(viewRect);
            {
                // The scroll view takes exactly the area's size, so rows beyond 270 units scroll
                // instead of being clipped.
                debugMenuScroll = GUILayout.BeginScrollView(debugMenuScroll, GUILayout.Width(viewRect.width), GUILayout.Height(viewRect.height));

                // Most row titles use this as a maximum width so the buttons line up.
                float labelWidth = 75f;

                GUILayout.BeginHorizontal();
                GUILayout.Label("Time", GUILayout.MaxWidth(labelWidth));
                // Zero means "no time button pressed". Only the one pressed button sets a value,
                // because a single event can click only one button.
                var timeAdd = (long)0;
                if (ButtonAndCloseMenu("+1m")) timeAdd = 60L;
                if (ButtonAndCloseMenu("+10m")) timeAdd = 60L * 10;
                if (ButtonAndCloseMenu("+1h")) timeAdd = 60L * 60;
                if (ButtonAndCloseMenu("+10h")) timeAdd = 60L * 60 * 10;
                if (ButtonAndCloseMenu("+1d")) timeAdd = 86400L;
                if (ButtonAndCloseMenu("+2d")) timeAdd = 86400L * 2;
                // Seconds are multiplied by 10,000,000 before being added to m_DeltaTime. For
                // example, +1m adds 60 × 10,000,000 = 600,000,000 and +1d adds 864,000,000,000,
                // which is why long arithmetic is used.
                if (timeAdd > 0) { GameController.sInstance.m_DeltaTime += timeAdd * 1000L * 1000L * 10L; }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("TimeScale", GUILayout.MaxWidth(labelWidth));
                // The fixed-speed buttons overwrite Time.timeScale, while + and − step it by one
                // from its current value.
                if (ButtonAndCloseMenu("x0.1")) Time.timeScale = 0.1f;
                if (ButtonAndCloseMenu("x1")) Time.timeScale = 1f;
                if (ButtonAndCloseMenu("x10")) Time.timeScale = 10f;
                if (ButtonAndCloseMenu("x100")) Time.timeScale = 100f;
                if (ButtonAndCloseMenu("+")) Time.timeScale++;
                if (ButtonAndCloseMenu("-")) Time.timeScale--;
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Money", GUILayout.MaxWidth(labelWidth));
                // The zero diff means nothing happens on frames with no press, and also when =0 is
                // pressed while the balance is already zero.
                int diff = 0;
                // Setting to zero is done as a negative add. For example, with 2,500 money the
                // diff is −2,500, and AddMoney below brings it to 0.
                if (ButtonAndCloseMenu("=0")) diff = -PlayerController.GetMoney();
                if (ButtonAndCloseMenu("1000")) diff = 1000;
                if (ButtonAndCloseMenu("10000")) diff = 10000;
                if (ButtonAndCloseMenu("100000000")) diff = 100000000;
                if (diff != 0)
                {
                    // The same diff is applied to both the real and the dummy money. Only the
                    // dummy call passes true.
                    PlayerController.AddMoney(diff, false);
                    PlayerController.AddDummyMoney(diff, true);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Ruby", GUILayout.MaxWidth(labelWidth));
                if (ButtonAndCloseMenu("=0"))
                {
                    PlayerController.GetRuby();
                    WebRequest.sInstance.CheckRuby (UseRubyType.buy_money.ToString(), PlayerController.GetRuby().ToString(), ItemList.NONE, false);
                }
                // Ruby amounts go to the server through WebRequest as strings rather than changing
                // a local value here.
                if(ButtonAndCloseMenu("10"))
                {
                    WebRequest.sInstance.AddRuby("10", false);
                }
                if(ButtonAndCloseMenu("1000"))
                {
                    WebRequest.sInstance.AddRuby("1000", false);
                }
                if(ButtonAndCloseMenu("100000"))
                {
                    WebRequest.sInstance.AddRuby("100000", false);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Level", GUILayout.MaxWidth(labelWidth));
                // −1 marks "no press", and only positive values reach DeBugAddLevel.
                int addLevel = -1;
                if (ButtonAndCloseMenu("+1")) addLevel = 1;
                if (ButtonAndCloseMenu("+3")) addLevel = 3;
                if (ButtonAndCloseMenu("+5")) addLevel = 5;
                if (ButtonAndCloseMenu("+10")) addLevel = 10;
                if (ButtonAndCloseMenu("+30")) addLevel = 30;
                if (ButtonAndCloseMenu("+40")) addLevel = 40;
                if (ButtonAndCloseMenu("+100")) addLevel = 100;
                if (addLevel > 0) GameController.DeBugAddLevel(addLevel);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("ShopLevel", GUILayout.MaxWidth(labelWidth));
                // Same sentinel pattern as the Level row. DebugAddShopLevel takes no amount, so
                // each press raises the shop level once.
                int addShopLevel = -1;
                if (ButtonAndCloseMenu("+1")) addShopLevel = 1;
                if (addShopLevel > 0) ShopLevelController.DebugAddShopLevel();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("FacilityCheck", GUILayout.MaxWidth(labelWidth));
                int test = -1;
                // Looks up one facility by id, by item and by name, and logs each result so the
                // three lookup classes can be compared in the console.
                if (ButtonAndCloseMenu("+1"))
                {
                    GetFacilityInfoInFacilityId facilityIDTest = new GetFacilityInfoInFacilityId(12);
                    Debug.Log(facilityIDTest.GetItemList());
                    Debug.Log(facilityIDTest.GetName());
                    GetFacilityInfoInItemList itemListTest = new GetFacilityInfoInItemList(ItemList.TOFUFACTORY);
                    Debug.Log(itemListTest.GetFacilityId());
                    Debug.Log(itemListTest.GetName());
                    GetFacilityInfoInName nameTest = new GetFacilityInfoInName("TOFUFACTORY");
                    Debug.Log(nameTest.GetItemList());
                    Debug.Log(nameTest.GetFacilityId());
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Exp", GUILayout.MaxWidth(labelWidth));
                // Each Exp button adds the same amount to both the real and the dummy experience.
                if (ButtonAndCloseMenu("+100"))
                {
                    PlayerController.AddExperience(100);
                    PlayerController.AddDummyExperience(100);
                }
                if (ButtonAndCloseMenu("+500"))
                {
                    PlayerController.AddExperience(500);
                    PlayerController.AddDummyExperience(500);
                }
                if (ButtonAndCloseMenu("+1000"))
                {
                    PlayerController.AddExperience(1000);
                    PlayerController.AddDummyExperience(1000);
                }
                if (ButtonAndCloseMenu("+next-1"))
                {
                    // Adds what is missing to the next level minus one, separately for the real
                    // and dummy values. For example, next 500 and current 320 give 179, leaving
                    // the player one point short of levelling.
                    PlayerController.AddExperience(PlayerController.GetNextLevelExperience() - PlayerController.GetExperience() - 1);
                    PlayerController.AddDummyExperience(PlayerController.GetDummyNextLevelExperience() - PlayerController.GetDummyExperience() - 1);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("FishingExp", GUILayout.MaxWidth(labelWidth));
                // Fills fishing experience exactly to the current level's threshold, then opens
                // the level-up dialog with an empty callback.
                if (ButtonAndCloseMenu("Next"))
                {
                    // The threshold is the Exp of the player's current fishing level. For example,
                    // threshold 300 and current 120 add 180.
                    int maxExp = FishingController.GetFishingLevelParam(FishingController.GetLevel()).Exp;
                    int nowExp = FishingController.GetExp();
                    FishingController.sInstance.AddExpWithUpdateUI(maxExp - nowExp);
                    UIController.OpenFishingLevelUpDialog(() => { });
                }
                // Same as Next but one point short, so no level-up and no dialog.
                if (ButtonAndCloseMenu("Next-1"))
                {
                    int maxExp = FishingController.GetFishingLevelParam(FishingController.GetLevel()).Exp;
                    int nowExp = FishingController.GetExp();
                    FishingController.sInstance.AddExpWithUpdateUI(maxExp - nowExp - 1);
                }
                // The numbered buttons step the fishing level up to that number through
                // ChangeFishingLevel.
                if (ButtonAndCloseMenu("6"))
                {
                    ChangeFishingLevel(6);
                }
                if (ButtonAndCloseMenu("7"))
                {
                    ChangeFishingLevel(7);
                }
                if (ButtonAndCloseMenu("10"))
                {
                    ChangeFishingLevel(10);
                }
                if (ButtonAndCloseMenu("14"))
                {
                    ChangeFishingLevel(14);
                }
                if (ButtonAndCloseMenu("15"))
                {
                    ChangeFishingLevel(15);
                }
                if (ButtonAndCloseMenu("16"))
                {
                    ChangeFishingLevel(16);
                }
                // Adds the Exp of the current level and of every higher level that has a parameter
                // entry. The lookup returning null marks the end of the table.
                if (ButtonAndCloseMenu("Max"))
                {
                    int level = FishingController.GetLevel();
                    int maxExp = 0;
                    // Example: at level 3 with entries of 100, 200 and 400 for levels 3, 4 and 5
                    // and none for 6, maxExp becomes 700. Current experience is not subtracted, so
                    // the grant exceeds the need by that amount.
                    while (true)
                    {
                        FishingLevelParam.Param levelParam = FishingController.GetFishingLevelParam(level);
                        if (levelParam == null)
                        {
                            break;
                        }
                        maxExp += levelParam.Exp;
                        ++level;
                    }
                    FishingController.sInstance.AddExpWithUpdateUI(maxExp);
                    UIController.OpenFishingLevelUpDialog(() => { });
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Rod All", GUILayout.MaxWidth(labelWidth));
                // Uses every rod in m_RodList down to zero remaining uses.
                if (ButtonAndCloseMenu("Break"))
                {
                    foreach (var rodInfo in FishingController.sInstance.m_RodList)
                    {
                        // The count is read once into the loop variable before any rod is used, so
                        // the number of UseFishingRod calls is fixed at the starting count even if
                        // that call lowers it.
                        for (int i = 0, count = rodInfo.Value.count; i < count; ++i)
                        {
                            FishingController.UseFishingRod(rodInfo.Key);
                        }
                    }
                }
                // Same as Break but stops one use short. A rod with 1 use left is not used at all.
                if (ButtonAndCloseMenu("Break-1"))
                {
                    foreach (var rodInfo in FishingController.sInstance.m_RodList)
                    {
                        for (int i = 0, count = rodInfo.Value.count; i < count - 1; ++i)
                        {
                            FishingController.UseFishingRod(rodInfo.Key);
                        }
                    }
                }

                // Resets the remaining uses of each owned rod to its MaxCount. Rods the player
                // does not own are skipped, because the key check guards the indexer.
                if (ButtonAndCloseMenu("Repair"))
                {
                    foreach (var param in FishingController.sInstance.fishRodParam.Params)
                    {
                        if (FishingController.sInstance.m_RodList.ContainsKey(param.Name.ToString()))
                        {
                            FishingController.sInstance.m_RodList[param.Name.ToString()].count = (int)param.MaxCount;
                        }
                    }
                }
                // Buys only the rod types missing from m_RodList, so owned rods are not bought
                // twice.
                if (ButtonAndCloseMenu("Buy All"))
                {
                    foreach (var param in FishingController.sInstance.fishRodParam.Params)
                    {
                        var name = param.Name.ToString();
                        if (!FishingController.sInstance.m_RodList.ContainsKey(name))
                        {
                            FishingController.BuyRod(name);
                        }
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Bait All", GUILayout.MaxWidth(labelWidth));
                // Each bait parameter name is turned into an ItemList value by GetItemNameByName,
                // and 99 of that item are added.
                if (ButtonAndCloseMenu("+99"))
                {
                    foreach (var param in FishingController.sInstance.fishBaitParam.Params)
                    {
                        var name = param.Name.ToString();
                        var itemList = GameController.GetItemNameByName(name);
                        PlayerController.AddItemCount(itemList, 99);
                    }
                }
                // Zeroes every bait by adding the negative of its current count.
                if (ButtonAndCloseMenu("Lost"))
                {
                    foreach (var param in FishingController.sInstance.fishBaitParam.Params)
                    {
                        var name = param.Name.ToString();
                        var itemList = GameController.GetItemNameByName(name);
                        PlayerController.AddItemCount(itemList, -PlayerController.GetItemCount(itemList));
                    }
                }

                if (ButtonAndCloseMenu("Name Plate"))
                {
                    if (IsFishNamePlateEnabled)
                    {
                        IsFishNamePlateEnabled = false;
                    }
                    else
                    {
                        IsFishNamePlateEnabled = true;
                    }
                }
                GUILayout.EndHorizontal();

                // The length row is drawn only while the fishing campaign flag is set.
                if (EventController.IS_FISHING_CAMPAIGN)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Fish cm", GUILayout.MaxWidth(labelWidth));
                    // fAct records that one of the buttons fired, because add alone is set only
                    // inside those branches.
                    bool fAct = false;
                    int add = 0;
                    if (ButtonAndCloseMenu("+999"))
                    {
                        fAct = true;
                        add = 999;
                    }
                    if (ButtonAndCloseMenu("+1000"))
                    {
                        fAct = true;
                        add = 1000;
                    }
                    if (ButtonAndCloseMenu("+5000"))
                    {
                        fAct = true;
                        add = 5000;
                    }
                    if (ButtonAndCloseMenu("+10000"))
                    {
                        fAct = true;
                        add = 10000;
                    }
                    if(fAct)
                    {
                        fAct = false;
                        FishingModel.Event model = FishingController.GetFishingEventModel();
                        // The event model is read, its length raised by the chosen amount and
                        // written back through SetFishingEventModel.
                        model.length += add;
                        FishingController.SetFishingEventModel(model);
                    }
                    GUILayout.EndHorizontal();
                }

                GUILayout.BeginHorizontal();
                GUILayout.Label("FishDictionary", GUILayout.MaxWidth(labelWidth));
                // Replaces the fish record dictionary with an empty one instead of clearing it, so
                // any other holder of the old instance keeps the old records.
                if (ButtonAndCloseMenu("Delete"))
                {
                    FishingController.sInstance.m_FishRecordList = new System.Collections.Generic.Dictionary<string, FishingModel.FishRecord>();
                }
                // Rebuilds the dictionary with one record per item of shop type FISH, keyed by
                // ObjectName. A fish already recorded is replaced, not merged.
                if (ButtonAndCloseMenu("Fish Compleate"))
                {
                    FishingController.sInstance.m_FishRecordList = new System.Collections.Generic.Dictionary<string, FishingModel.FishRecord>();
                    var fishList = GameController.GetItemsByShopType(ShopType.FISH);
                    foreach (var param in fishList)
                    {
                        var name = param.ObjectName.ToString();
                        var record = new FishingModel.FishRecord();
                        // Every generated record gets the same size, a count of one and the new
                        // flag.
                        record.size = 10f;
                        record.count = 1;
                        record.isNew = true;
                        FishingController.sInstance.m_FishRecordList[name] = record;
                    }
                }
                // Same as Fish Compleate, but also sets all three achievement states of every
                // record to 1.
                if (ButtonAndCloseMenu("Achieve Compleate"))
                {
                    FishingController.sInstance.m_FishRecordList = new System.Collections.Generic.Dictionary<string, FishingModel.FishRecord>();
                    var fishList = GameController.GetItemsByShopType(ShopType.FISH);
                    foreach (var param in fishList)
                    {
                        var name = param.ObjectName.ToString();
                        var record = new FishingModel.FishRecord();
                        record.size = 10f;
                        record.count = 1;
                        record.achieve1_state = 1;
                        record.achieve2_state = 1;
                        record.achieve3_state = 1;
                        record.isNew = true;
                        FishingController.sInstance.m_FishRecordList[name] = record;
                    }
                }

                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("Fishery", GUILayout.MaxWidth(labelWidth));
                if (ButtonAndCloseMenu("BreakBoat"))
                {
                    // Breaking is allowed only when the fishery state is NONE. It zeroes the
                    // in-use boat's count and shows that boat's broken texture.
                    if (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.NONE)
                    {
                        FisheryController.sInstance.m_BoatList[FisheryController.sInstance.m_UsingBoat.ToString()].count = 0;
                        FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>().SetActiveBrokenTexture(true);
                    }
                }
                // Sets the in-use boat's count to 1 without the state check or texture change used
                // by BreakBoat.
                if (ButtonAndCloseMenu("BreakBoat-1"))
                {
                    FisheryController.sInstance.m_BoatList[FisheryController.sInstance.m_UsingBoat.ToString()].count = 1;
                }
                GUILayout.EndHorizontal();
                // The coin campaign row shows only while its campaign flag is on. A zero evPlus
                // stands for "reset".
                if (EventController.IS_SNOOPY_COIN_CAMPAIGN)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Snoopy C", GUILayout.MaxWidth(labelWidth));
                    bool evAct = false;
                    int evPlus = 0;
                    // =0 is handled below as subtracting the current event currency for this
                    // item's event id. The other buttons add their amount.
                    if (ButtonAndCloseMenu("=0"))
                    { evAct = true; evPlus = 0; }
                    if (ButtonAndCloseMenu("+99"))
                    { evAct = true; evPlus = 99; }
                    if (ButtonAndCloseMenu("+100"))
                    { evAct = true; evPlus = 100; }
                    if (ButtonAndCloseMenu("+99999"))
                    { evAct = true; evPlus = 99999; }
                    if (evAct)
                    {
                        evAct = false;
                        int id = GameController.GetEventId(ItemList.SNOOPYFOUNTAIN);
                        if (evPlus == 0)
                        {
                            EventController.AddEventCurrency(id, -EventController.GetEventCurrency(id));
                        }
                        else
                        {
                            EventController.AddEventCurrency(id, evPlus);
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                // Point-event rows share one pattern: evAct marks a press and evPlus == 0 means
                // reset.
                if (EventController.IsFlowerPointEventEnable())
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Flower P", GUILayout.MaxWidth(labelWidth));
                    bool evAct = false;
                    int evPlus = 0;
                    if (ButtonAndCloseMenu("0"))
                    { evAct = true; evPlus = 0; }
                    if (ButtonAndCloseMenu("+1"))
                    { evAct = true; evPlus = 1; }
                    if (ButtonAndCloseMenu("+99"))
                    { evAct = true; evPlus = 99; }
                    if (ButtonAndCloseMenu("+100"))
                    { evAct = true; evPlus = 100; }
                    if (ButtonAndCloseMenu("+200"))
                    { evAct = true; evPlus = 200; }
                    if (ButtonAndCloseMenu("+300"))
                    { evAct = true; evPlus = 300; }
                    if (ButtonAndCloseMenu("+500"))
                    { evAct = true; evPlus = 500; }
                    if (ButtonAndCloseMenu("+1000"))
                    { evAct = true; evPlus = 1000; }
                    if (evAct)
                    {
                        evAct = false;
                        // Reset reinitializes the flower point controller with the current event
                        // key instead of writing a zero.
                        if (evPlus == 0)
                        {
                            FlowerPointEventController.I.Initialize(EventController.FLOWER_POINT_EVENT.key);
                        }
                        else
                        {
                            // Adds the points, bumps the save data's count by one per press and
                            // refreshes the on-screen event counter with the new total.
                            FlowerPointEventController.I.m_SaveData.point += evPlus;
                            FlowerPointEventController.I.m_SaveData.count++;
                            EventCurrencyCounterManager.sInstance.SetEventCurrencyText(FlowerPointEventController.I.m_SaveData.point.ToString());
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                // Same shape as the flower row, acting on the explorer point controller and its
                // event key.
                if (EventController.IsExplorerPointEventEnable())
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Explorer P", GUILayout.MaxWidth(labelWidth));
                    bool evAct = false;
                    int evPlus = 0;
                    if (ButtonAndCloseMenu("0"))
                    { evAct = true; evPlus = 0; }
                    if (ButtonAndCloseMenu("+1"))
                    { evAct = true; evPlus = 1; }
                    if (ButtonAndCloseMenu("+99"))
                    { evAct = true; evPlus = 99; }
                    if (ButtonAndCloseMenu("+100"))
                    { evAct = true; evPlus = 100; }
                    if (ButtonAndCloseMenu("+200"))
                    { evAct = true; evPlus = 200; }
                    if (ButtonAndCloseMenu("+300"))
                    { evAct = true; evPlus = 300; }
                    if (ButtonAndCloseMenu("+500"))
                    { evAct = true; evPlus = 500; }
                    if (ButtonAndCloseMenu("+1000"))
                    { evAct = true; evPlus = 1000; }
                    if (evAct)
                    {
                        evAct = false;
                        if (evPlus == 0)
                        {
                            ExplorerPointEventController.I.Initialize(EventController.EXPLORER_POINT_EVENT.key);
                        }
                        else
                        {
                            ExplorerPointEventController.I.m_SaveData.point += evPlus;
                            ExplorerPointEventController.I.m_SaveData.count++;
                            EventCurrencyCounterManager.sInstance.SetEventCurrencyText(ExplorerPointEventController.I.m_SaveData.point.ToString());
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                // Pear coin row: the balance is an ordinary item count rather than event currency.
                if (EventController.IsFunassyiPearEventEnable())
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Funashi C", GUILayout.MaxWidth(labelWidth));
                    bool evAct = false;
                    int evPlus = 0;
                    if (ButtonAndCloseMenu("=0"))
                    { evAct = true; evPlus = 0; }
                    if (ButtonAndCloseMenu("+99"))
                    { evAct = true; evPlus = 99; }
                    if (ButtonAndCloseMenu("+100"))
                    { evAct = true; evPlus = 100; }
                    if (ButtonAndCloseMenu("+99999"))
                    { evAct = true; evPlus = 99999; }
                    if (evAct)
                    {
                        evAct = false;
                        int id = GameController.GetEventId(ItemList.PEARFUNASSYI);
                        if (evPlus == 0)
                        {
                            // Reset zeroes only the current balance. The TOTAL item is left as it
                            // is.
                            PlayerController.AddItemCount(ItemList.PEARFUNASSYI, -PlayerController.GetItemCount(ItemList.PEARFUNASSYI));
                        }
                        else
                        {
                            // Additions go to both the current balance and the running TOTAL item.
                            // The counter text below is refreshed in both branches.
                            PlayerController.AddItemCount(ItemList.PEARFUNASSYI, evPlus);
                            PlayerController.AddItemCount(ItemList.PEARFUNASSYITOTAL, evPlus);
                        }
                        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PEARFUNASSYI).ToString());
                    }
                    GUILayout.EndHorizontal();
                }
                // Same structure as the pear row, using the PKIDSCOIN item and its TOTAL item.
                if (EventController.IsPKidsCoinTradeEnable())
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("PKids C", GUILayout.MaxWidth(labelWidth));
                    bool evAct = false;
                    int evPlus = 0;
                    if (ButtonAndCloseMenu("=0"))
                    { evAct = true; evPlus = 0; }
                    if (ButtonAndCloseMenu("+99"))
                    { evAct = true; evPlus = 99; }
                    if (ButtonAndCloseMenu("+100"))
                    { evAct = true; evPlus = 100; }
                    if (ButtonAndCloseMenu("+99999"))
                    { evAct = true; evPlus = 99999; }
                    if (evAct)
                    {
                        evAct = false;
                        int id = GameController.GetEventId(ItemList.PKIDSCOIN);
                        if (evPlus == 0)
                        {
                            PlayerController.AddItemCount(ItemList.PKIDSCOIN, -PlayerController.GetItemCount(ItemList.PKIDSCOIN));
                        }
                        else
                        {
                            PlayerController.AddItemCount(ItemList.PKIDSCOIN, evPlus);
                            PlayerController.AddItemCount(ItemList.PKIDSCOINTOTAL, evPlus);
                        }
                        EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PKIDSCOIN).ToString());
                    }
                    GUILayout.EndHorizontal();
                }

                GUILayout.BeginHorizontal();
                GUILayout.Label("Summon Order", GUILayout.MaxWidth(labelWidth));
                // TextField returns the edited text each frame, so the field must be assigned back
                // for typing to stick.
                orderID = GUILayout.TextField(orderID);
                if (ButtonAndCloseMenu("Summon"))
                {
                    // The menu has already been closed by the time this runs. int.Parse throws on
                    // an empty or non-numeric field, and then no visitor is set.
                    ShopLineManager.sInstance.SetVisitor(int.Parse(orderID));
                }
                GUILayout.EndHorizontal();
                //-------------------------------------------------------------------
                GUILayout.BeginVertical();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Cat", GUILayout.MaxWidth(labelWidth));
                int nyankoCount = 0;
                // The buyable count is recomputed only when the player level differs from the
                // cached one, so the shop dialog is not queried every frame.
                if (m_CachedPlayerLevel != PlayerController.GetLevel())
                {
                    // レベルが変わってたら再計算
                    m_CachedPlayerLevel = PlayerController.GetLevel();
                    m_CachedBuyableNyankoCount = UIController.GetDialog<ShopDialog>("DialogSHOP").GetBuyableNyankoCount();
                }

                if (ButtonAndCloseMenu("+1")) nyankoCount = 1;
                if (ButtonAndCloseMenu("+10")) nyankoCount = 10;
                if (ButtonAndCloseMenu("+50")) nyankoCount = 50;
                // MAX buys the difference between the buyable count and the current cat count. For
                // example, 40 buyable with 33 owned buys 7; a result of zero or less buys none.
                if (ButtonAndCloseMenu("MAX")) nyankoCount = m_CachedBuyableNyankoCount - PlayerController.GetAllCatCount();
                // Every bought cat is placed at the camera's current position after
                // CharacterStateBase.NormalizePosition.
                Vector3 pos = CharacterStateBase.NormalizePosition(GameCamera.Position);

                // Runs every frame, but nyankoCount is non-zero only on the frame a buy button was
                // pressed.
                for (int i = 0; i < nyankoCount; ++i)
                {
                    Cat cat = CatController.PurchaseNewCat();
                    cat.transform.localPosition = pos;
                }
                // The Remove button is drawn only while GetWarkingCatCount returns 0.
                if (PlayerController.GetWarkingCatCount() == 0)
                    if (ButtonAndCloseMenu("Remove")) { CatController.DebugRemoveNeetCat(); }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Cat Jump To Center");
                // 0 means no press. The all-free-cats button passes −1, and JumpFreeCat receives
                // the count together with the camera position.
                int catJumpCount = 0;
                if (ButtonAndCloseMenu("x1")) { catJumpCount = 1; }
                if (ButtonAndCloseMenu("x5")) { catJumpCount = 5; }
                if (ButtonAndCloseMenu("xAllFreeCat")) { catJumpCount = -1; }
                if (catJumpCount != 0)
                {
                    CatController.JumpFreeCat(catJumpCount, GameCamera.Position);
                }
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
                //-------------------------------------------------------------------
                GUILayout.BeginVertical();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Other");

                // Places up to 100 SUNFLOWERSHOWER objects on free map cells, one per loop pass.
                if (ButtonAndCloseMenu("Deco +100"))
                {
                    var addItem = ItemList.SUNFLOWERSHOWER;
                    var objName = ItemList.SUNFLOWERSHOWER.ToString();
                    GameObject itemPrefab = GameController.sInstance.GetItemPrefab(objName);
                    for (int count = 0; count < 100; ++count)
                    {
                        GameObject itemObject = (GameObject)Instantiate(itemPrefab);
                        // Strips the "(Clone)" suffix Unity adds to instantiated objects, so the
                        // object name matches the plain item name.
                        itemObject.transform.name = itemObject.transform.name.Replace("(Clone)", string.Empty);
                        // Takes the first free map id. FirstOrDefault yields 0 when the sequence
                        // is empty.
                        int mapID = MapController.GetEmptyMapId().FirstOrDefault();
                        // A zero id is treated as "no free cell left", and the loop stops early.
                        if (mapID == 0)
                        {
                            break;
                        }
                        int itemMapID = mapID;
                        itemObject.transform.parent = GameObject.Find("Game").transform;
                        ObjectManager objectManager = itemObject.GetComponent<ObjectManager>();
                        if (objectManager != null)
                        {
                            objectManager.m_MapId = itemMapID;
                            objectManager.m_Item = addItem;
                            objectManager.m_ObjectType = (int)addItem;
                            objectManager.m_OldMapId = -1;
                            objectManager.SetOnMap(itemMapID, null);
                            // The free-cell list is refreshed after each placement, before the
                            // next pass looks up a free id.
                            MapController.SetEmptyMapId();
                        }
                    }
                }
                // Identical placement loop to Deco +100, but with the FIELD item.
                if (ButtonAndCloseMenu("Field + 100"))
                {
                    var addItem = ItemList.FIELD;
                    var objName = ItemList.FIELD.ToString();
                    GameObject itemPrefab = GameController.sInstance.GetItemPrefab(objName);
                    for (int count = 0; count < 100; ++count)
                    {
                        GameObject itemObject = (GameObject)Instantiate(itemPrefab);
                        itemObject.transform.name = itemObject.transform.name.Replace("(Clone)", string.Empty);
                        int mapID = MapController.GetEmptyMapId().FirstOrDefault();
                        if (mapID == 0)
                        {
                            break;
                        }
                        int itemMapID = mapID;
                        itemObject.transform.parent = GameObject.Find("Game").transform;
                        ObjectManager objectManager = itemObject.GetComponent<ObjectManager>();
                        if (objectManager != null)
                        {
                            objectManager.m_MapId = itemMapID;
                            objectManager.m_Item = addItem;
                            objectManager.m_ObjectType = (int)addItem;
                            objectManager.m_OldMapId = -1;
                            objectManager.SetOnMap(itemMapID, null);
                            MapController.SetEmptyMapId();
                        }
                    }
                }

                // Runs StartExtend followed by SkipTime on each expansion point to finish every
                // field extension at once.
                if (ButtonAndCloseMenu("All Extend"))
                {
                    // The bridge is extended only if its object is active in the hierarchy. The
                    // Find chain has to resolve, because its result is used without a null check.
                    var extendField = GameObject.Find("BackGround").transform.Find("BrokenBridgeBase").GetComponent<ExtendFieldManager>();
                    if (extendField.gameObject.activeInHierarchy)
                    {
                        extendField.StartExtend();
                        extendField.SkipTime();
                    }

                    var stairs = GameObject.Find("BackGround").transform.Find("BrokenStaircaseBase").GetComponent<ExtendFieldManager>();
                    if (stairs.gameObject.activeInHierarchy)
                    {
                        stairs.StartExtend();
                        stairs.SkipTime();
                    }

                    // Handles the six signboards Kanban_0 to Kanban_5 under BushBox.
                    for (int i = 0; i < 6; ++i)
                    {
                        string kanban = "Kanban_" + i;
                        var extend = GameObject.Find("Game").transform.Find("BushBox/" + kanban).GetComponent<ExtendFieldManager>();
                        // Repeats extend and skip on a signboard until its object becomes inactive
                        // in the hierarchy, so one press can run several extension steps. The loop
                        // ends only when that object goes inactive.
                        while (extend.gameObject.activeInHierarchy)
                        {
                            extend.StartExtend();
                            extend.SkipTime();
                        }
                    }

                    // The broken fishing point is extended once and without an active check.
                    var fishing = GameObject.Find("Game").transform.Find("FishingPointLocater/BrokenFishingPoint").GetComponent<BrokenFishingObject>();
                    var extendObj = fishing.GetComponent<ExtendBuildingObject>();
                    extendObj.StartExtend();
                    extendObj.SkipTime();
                }
                // Runs the removal sequence on every tree under TreeBox and every rock under
                // RockBox, so each child is expected to carry the matching manager.
                if (ButtonAndCloseMenu("Tree Rock"))
                {
                    var tree = GameObject.Find("Game").transform.Find("TreeBox");
                    // Trees: reserve destruction, start the chop and make the tree fall.
                    foreach (Transform child in tree)
                    {
                        ObstacleTreeManager manager = child.GetComponent<ObstacleTreeManager>();
                        manager.DestroyReserve();
                        manager.SetChopAction();
                        manager.SetFallsDownAction(true);
                    }
                    var rock = GameObject.Find("Game").transform.Find("RockBox");
                    foreach (Transform child in rock)
                    {
                        RockManager manager = child.GetComponent<RockManager>();
                        manager.DestroyReserve();
                        manager.CreateParticle();
                        manager.DestroyStart();
                    }
                }

                // Sends every cat away, then advances game time by 6 × 100 × 10,000,000 =
                // 6,000,000,000 units. At the scale of the Time row that is 600 seconds, ten
                // minutes.
                if (ButtonAndCloseMenu("All Cat ByeBye!"))
                {
                    ShopLineManager.sInstance.ByeByeAllCat();
                    GameController.sInstance.m_DeltaTime += (6L * 100L * 1000L * 1000L * 10L);
                }

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
                //-------------------------------------------------------------------
                GUILayout.BeginHorizontal();
                GUILayout.Label("Friend Island");
                followUID = GUILayout.TextField(followUID);
                if (GUILayout.Button("Follow"))
                {
                    int userId = int.Parse(followUID);
                }
                // Parses the typed user id, asks the server to force a follow and logs success or
                // error. The plain Button keeps the menu open.
                if (GUILayout.Button("be Followed"))
                {
                    int userId = int.Parse(followUID);
                    WebRequest.sInstance.FriendForceFollow(userId,
                        (FriendFollowModel model) =>
                        {
                            Debug.Log("Force Follow Success");
                        },
                        (FriendFollowModel model) =>
                        {
                            Debug.Log("Force Follow Error");
                        }, null);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Item");
                // A fixed 200 × 150 scroll box around the item grid. Its offset is kept in
                // m_ItemScrollViewVector across frames.
                m_ItemScrollViewVector = GUILayout.BeginScrollView(m_ItemScrollViewVector, GUILayout.Width(200), GUILayout.Height(150));
                // One column, one row per item name. The selection persists between opens even
                // though the list is rebuilt.
                m_ItemSelected = GUILayout.SelectionGrid(m_ItemSelected, m_ItemTexts, 1);
                GUILayout.EndScrollView();
                GUILayout.BeginVertical();
                countString = GUILayout.TextField(countString);
                // Adds 5 of the selected item. The plain Button keeps the menu open, so it can be
                // pressed repeatedly.
                if (GUILayout.Button("+5"))
                {
                    // Parses the selected name back to its ItemList value, because the sorted
                    // list's index does not match enum order.
                    var itemList = (ItemList)System.Enum.Parse(typeof(ItemList), m_ItemTexts[m_ItemSelected]);
                    PlayerController.AddItemCount(itemList, 5);
                    // Decoration, non-season and season items are also added to the box list with
                    // the same amount. The Param table is indexed by the enum's integer value.
                    if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.DECORATION
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.NONSEASON
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.SEASON)
                    {
                        PlayerController.AddBoxItemList(itemList, 5);
                    }
                }
                // Same as +5, with 10.
                if (GUILayout.Button("+10"))
                {
                    var itemList = (ItemList)System.Enum.Parse(typeof(ItemList), m_ItemTexts[m_ItemSelected]);
                    PlayerController.AddItemCount(itemList, 10);
                    if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.DECORATION
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.NONSEASON
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.SEASON)
                    {
                        PlayerController.AddBoxItemList(itemList, 10);
                    }
                }
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                if (GUILayout.Button("ADD"))
                {
                    // countString must hold an integer, or int.Parse throws before any item is
                    // added.
                    int count = int.Parse(countString);
                    var itemList = (ItemList)System.Enum.Parse(typeof(ItemList), m_ItemTexts[m_ItemSelected]);
                    PlayerController.AddItemCount(itemList, count);
                    if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.DECORATION
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.NONSEASON
                        || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.SEASON)
                    {
                        PlayerController.AddBoxItemList(itemList, 1);
                    }
                }
                // Adds 99 of every item type. The box list gets 99 as well for the same three shop
                // types used by the single-item buttons.
                if (ButtonAndCloseMenu("All Item +99"))
                {
                    foreach (ItemList itemList in System.Enum.GetValues(typeof(ItemList)))
                    {
                        // NONE and the negative map markers are skipped because they are not real items.
                        if (itemList <= ItemList.NONE)
                        {
                            continue;
                        }
                        // READYDECORATION items are re-typed to NONSEASON in the loaded item table
                        // first, so they take the box branch below. The change stays in memory
                        // after this button.
                        if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.READYDECORATION)
                        {
                            GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType = ShopType.NONSEASON;
                        }
                        // AddItemCount runs after the re-typing, but it does not depend on the
                        // shop type.
                        PlayerController.AddItemCount(itemList, 99);
                        if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.DECORATION
                            || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.SEASON
                            || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.NONSEASON)
                        {
                            PlayerController.AddBoxItemList(itemList, 99);
                        }
                    }
                }
                // Zeroes every item type above NONE by adding the negative of its count.
                if (ButtonAndCloseMenu("All Item Delete"))
                {
                    foreach (ItemList itemList in System.Enum.GetValues(typeof(ItemList)))
                    {
                        if (itemList <= ItemList.NONE)
                        {
                            continue;
                        }
                        // Reading the count first turns the delete into a relative add. For
                        // example, 12 owned gives AddItemCount(−12).
                        int count = PlayerController.GetItemCount(itemList);
                        PlayerController.AddItemCount(itemList, -1 * count);
                        if (GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.DECORATION
                            || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.SEASON
                            || GameController.sInstance.m_ItemList.Param[(int)itemList].ShopType == ShopType.NONSEASON)
                        {
                            // Box-type items are also removed from the player's box collection.
                            PlayerController.GetBox().Remove(itemList);
                        }
                    }
                }
                // Tops up fixed tool and seed stocks. These are added to whatever is already
                // owned, not set as totals.
                if(ButtonAndCloseMenu("TOOL 999"))
                {
                    PlayerController.AddItemCount(ItemList.PICKAX, 999);
                    PlayerController.AddItemCount(ItemList.AX, 999);
                    PlayerController.AddItemCount(ItemList.FLORISTSEEDSPRINGNORMAL, 99);
                    PlayerController.AddItemCount(ItemList.FLORISTSEEDSPRINGGOOD, 99);
                    PlayerController.AddItemCount(ItemList.FLORISTSEEDSPRINGBEST, 99);
                    PlayerController.AddItemCount(ItemList.EXPLORERSCOOP, 999);
                    PlayerController.AddItemCount(ItemList.EXPLORERSCOOPGOOD, 999);
                    PlayerController.AddItemCount(ItemList.EXPLORERSCOOPBEST, 999);
                }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("");
                m_AccessoryScrollViewVector = GUILayout.BeginScrollView(m_AccessoryScrollViewVector, GUILayout.Width(200), GUILayout.Height(150));
                // Shows every accessory name sorted. m_AccessorySelected indexes that sorted
                // array.
                m_AccessorySelected = GUILayout.SelectionGrid(m_AccessorySelected, m_AllAccessoryTexts, 1);
                GUILayout.EndScrollView();
                GUILayout.BeginVertical();
                // Puts the selected accessory on every cat.
                if (ButtonAndCloseMenu("Set"))
                {
                    // The selected name is resolved to its resource's WearAccessoryInfo, which
                    // tells UnSetSamePart which slot to clear.
                    var wearAccessory = AccessoryResourceHolder.I.GetAccessoryResource(m_AllAccessoryTexts[m_AccessorySelected])
                                                                .GetComponent<WearAccessoryInfo>();
                    // For each cat, any accessory on the same part is removed first, then the
                    // selected one is worn.
                    foreach (var cat in CatController.GetAllCat())
                    {
                        cat.m_AccessoryManager.UnSetSamePart(wearAccessory);
                        cat.m_AccessoryManager.SetWearAccessory(m_AllAccessoryTexts[m_AccessorySelected], true);
                    }
                }
                if (ButtonAndCloseMenu("Unset"))
                {
                    foreach (var cat in CatController.GetAllCat())
                    {
                        cat.m_AccessoryManager.UnSetAccessoryAll();
                    }
                }
                // Strips every cat, then dresses each in one random head piece and one random body
                // piece, chosen separately per cat.
                if (ButtonAndCloseMenu("Random"))
                {
                    foreach (var cat in CatController.GetAllCat())
                    {
                        cat.m_AccessoryManager.UnSetAccessoryAll();
                        // The integer form of Random.Range excludes its maximum, so Range(0,
                        // Count) always gives a valid index from 0 to Count − 1.
                        cat.m_AccessoryManager.SetWearAccessory(m_HeadAccessoryTexts[Random.Range(0, m_HeadAccessoryTexts.Count())], true);
                        cat.m_AccessoryManager.SetWearAccessory(m_BodyAccessoryTexts[Random.Range(0, m_BodyAccessoryTexts.Count())], true);
                    }
                }
                // Grants one of each buyable or non-buyable accessory the player does not have.
                // Owned accessories keep their count.
                if (ButtonAndCloseMenu("Get"))
                {
                    foreach (ItemListParam.InnerClass Item in GameController.sInstance.m_ItemList.Param)
                    {
                        if (Item.ShopType == ShopType.ACCESSORIES_BUYABLE || Item.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
                        {
                            if (PlayerController.GetItemCount(Item.ObjectName) == 0)
                            {
                                PlayerController.AddItemCount(Item.ObjectName, 1);
                            }
                        }
                    }
                }
                // Zeroes every owned accessory of those two shop types by subtracting its count.
                if (ButtonAndCloseMenu("Remove"))
                {
                    foreach (ItemListParam.InnerClass Item in GameController.sInstance.m_ItemList.Param)
                    {
                        if (Item.ShopType == ShopType.ACCESSORIES_BUYABLE || Item.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
                        {
                            if (0 < PlayerController.GetItemCount(Item.ObjectName))
                            {
                                int count = PlayerController.GetItemCount(Item.ObjectName);
                                PlayerController.AddItemCount(Item.ObjectName, count * -1);

                            }
                        }
                    }
                }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("MapPoint", GUILayout.MaxWidth(labelWidth));
                // The map grid is fetched every frame, but it is only written when Start is
                // pressed.
                var mapGrid = MapController.m_MapGrid;
                if (ButtonAndCloseMenu("Start"))
                {
                    // Each cell listed in the three default ground tables gets that table's fixed
                    // object type and a fresh random object id.
                    foreach (KeyValuePair<int, int> pair in MapDefaultTypes.m_FirstGround)
                    {
                        // With the integer form of Random.Range the id lies between −2,147,483,647
                        // and 2,147,483,646.
                        int objectId = Random.Range(-int.MaxValue, int.MaxValue);
                        mapGrid[pair.Key].m_ObjectType = 442;
                        mapGrid[pair.Key].m_ObjectId = objectId;
                    }
                    foreach (KeyValuePair<int, int> pair in MapDefaultTypes.m_SecondGround)
                    {
                        int objectId = Random.Range(-int.MaxValue, int.MaxValue);
                        mapGrid[pair.Key].m_ObjectType = 1133;
                        mapGrid[pair.Key].m_ObjectId = objectId;
                    }
                    foreach (KeyValuePair<int, int> pair in MapDefaultTypes.m_ThirdGround)
                    {
                        int objectId = Random.Range(-int.MaxValue, int.MaxValue);
                        mapGrid[pair.Key].m_ObjectType = 1173;
                        mapGrid[pair.Key].m_ObjectId = objectId;
                    }
                }
                GUILayout.EndHorizontal();
                // Game time since start in whole seconds, from scaled Time.time. For example, 3725
                // gives hour 1, min (3725 − 3600) / 60 = 2 and sec 3725 − 3600 − 120 = 5.
                int time = (int)Time.time;
                int hour = time / 3600;
                int min = (time - hour * 3600) / 60;
                int sec = time - hour * 3600 - min * 60;
                GUILayout.BeginHorizontal();
                GUILayout.Label("Time");
                GUILayout.Label(hour + "h" + "  " + min + "m" + "  " + sec + "s");
                GUILayout.EndHorizontal();
                //-------------------------------------------------------------------
                GUILayout.BeginHorizontal();
                GUILayout.Label("Web");
                // The buttons in the Web rows use plain GUILayout.Button, so they fire server
                // requests while the panel stays open.
                if (GUILayout.Button("My"))
                {
                    WebRequest.sInstance.GetUserData(null, null, false);
                }
                if (GUILayout.Button("Age"))
                {
                    WebRequest.sInstance.GetUserAge
                        (UserAgeMyModel => {Debug.Log("success");},
                        () => {Debug.Log("failed");});
                }
                if (GUILayout.Button("SetAge"))
                {
                    WebRequest.sInstance.UpdateUserAge
                        (1990, 1, UserAgeUpdateBirthdayModel => {Debug.Log("success");},
                        () => {Debug.Log("failed");});
                }
                // Opens the in-app web view on a relative path.
                if(GUILayout.Button("WebView"))
                {
                    UIController.OpenWebView("/help/terms");
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Web2");
                if (GUILayout.Button("ErrorCookie"))
                {
                    WebRequest.sInstance.ErrorCookie();
                }
                if (GUILayout.Button("Advanced"))
                {
                    WebRequest.sInstance.GetAdvancedStatus(null, true);
                }
                if (GUILayout.Button("SetIslandDeco"))
                {
                    WebRequest.sInstance.SetIslandDeco(1, "1000", 0);
                }
                if(GUILayout.Button("IslandName"))
                {
                    // Renames the island to "test:" followed by a random number from 0 to 999.
                    WebRequest.sInstance.ChangeIslandName("test:" + Random.Range(0,1000).ToString());
                }
                if (GUILayout.Button("getisland"))
                {
                    WebRequest.sInstance.GetFriendIslandData( 150,
                        result => {},
                        () => {});
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                // Read-only labels showing the current user id and cookie, re-read each frame.
                GUILayout.Label("UserId:" + PlayerController.GetUserId().ToString());
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Cookie:" + CookieManager.GetCookie().ToString());
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("SendLINEMessage");
                if(GUILayout.Button("LINE"))
                {
                    Encryption.EncryptionCheck("exampleusername1");
                    Debug.Log(LINEMatching.GetInvitationUrl("123456789")); 
                    Native.PostLine(LINEMatching.GetInvitationUrl("123456789") + "------http://s.sample.example/r/h/e/", null);
                }
                if(GUILayout.Button("BootInLine"))
                {
                    int random_int = Random.Range(1,PlayerController.GetUserId());
                    Debug.Log("random_int:" + random_int);
                    Encryption.EncryptionCheck(random_int.ToString());
                    string encUserID = Encryption.EncryptRJ256("467710");
                    PlayerPrefs.SetString("lt",encUserID);
                }
                if(GUILayout.Button("BootInLineMyIsland"))
                {
                    // Encrypts the player's own user id and stores it in PlayerPrefs under the
                    // same key the URLCheck row's Boot button writes.
                    string encUserID = Encryption.EncryptRJ256(PlayerController.GetUserId().ToString());
                    PlayerPrefs.SetString("lt",encUserID);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("URLCheck");
                // Assigned back each frame so the typed text persists.
                URL = GUILayout.TextField(URL);
                if(GUILayout.Button("Check"))
                {
                    Debug.Log("URL:" + URL);
                    // Decrypts the typed text with the same Encryption class and logs the result
                    // as the user id.
                    string decryptUidString = Encryption.DecryptRJ256(URL);
                    Debug.Log("UserId:" + decryptUidString);
                }
                // Stores the typed text as-is, without encryption, under the same PlayerPrefs key.
                if(GUILayout.Button("Boot"))
                {
                    Debug.Log("URL:" + URL);
                    PlayerPrefs.SetString("lt",URL);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                // Asks the server to start a login bonus. Unlike the Web rows, this button closes
                // the menu.
                GUILayout.Label("ShowLoginBonus", GUILayout.MaxWidth(labelWidth));
                if (ButtonAndCloseMenu("ShowLoginBonus"))
                {
                    WebRequest.sInstance.StartLoginBonus("1", false);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("ScreenShotButton", GUILayout.Width(labelWidth));
                // The button shows the action it will perform: OFF while the SS button is enabled
                // and ON while it is disabled. Both branches simply invert the flag.
                if (enableScreenShotButton)
                {
                    if (GUILayout.Button("  OFF  "))
                    {
                        enableScreenShotButton = !enableScreenShotButton;
                    }
                }
                else
                {
                    if (GUILayout.Button("   ON  "))
                    {
                        enableScreenShotButton = !enableScreenShotButton;
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Move Island");
                friendUID = GUILayout.TextField(friendUID);
                // Jumps to a friend island using a locally built model instead of data fetched
                // from a friend list.
                if (GUILayout.Button("Move"))
                {
                    // The model gets the parsed user id and fixed display values. int.Parse throws
                    // if friendUID is not numeric, and then nothing moves.
                    var mock = new FriendListDetailModel();
                    mock.userId = int.Parse(friendUID);
                    mock.name = "Sample";
                    mock.likeCount = 0;
                    mock.lv = 100;
                    mock.shopLv = 5;
                    mock.extendFieldLv = 6;
                    mock.address = string.Empty;

                    // Passes both the raw id text and the model to MoveIsland.
                    FriendIslandController.MoveIsland(friendUID, mock);
                }
                GUILayout.EndHorizontal();

                // Closes the scroll view opened at the top of the panel, before the area is
                // closed.
                GUILayout.EndScrollView();
            }
            // Closes the area. The scroll view must already be closed, so the End calls run in the
            // reverse order of the Begin calls.
            GUILayout.EndArea();
        }
        else
        {
            // debug menu button
            if (GUI.Button(rect, "DebugMenu"))
            {
                // Opening raises the input counter, which SetEnabledInput reads on the next shown
                // OnGUI call.
                openDebugMenu = true;
                InputEnabled++;
                // Both name lists are rebuilt on every open, so they follow the current item table
                // and accessory prefabs.
                SetItemList();
                SetAccessoryList();
            }

            // Moves the shared rect to just right of the DebugMenu button, giving x ≈ 316.7 with a
            // narrower width of 50.
            rect.x += rect.width;
            rect.width = 50;
            if (GUI.Button(rect, "Skip"))
            {
                // A first press saves the current time scale and runs at 100x for 30 units of
                // skipTime.
                if (skipTime <= 0)
                {
                    skipTime = 30f;
                    beforeTimeScale = Time.timeScale;
                    Time.timeScale = 100f;
                }
                else
                {
                    // Pressing again during a skip only extends it. beforeTimeScale is not
                    // overwritten with 100, so the original speed still comes back at the end.
                    skipTime += 30f;
                }
            }
        }
    }

    /// <summary>
    /// Collects every ObjectName from the loaded item table into m_ItemTexts.
    /// </summary>
    private void SetItemList()
    {
        var param = GameController.sInstance.m_ItemList;
        // The array has one slot per table entry, so duplicate names would appear twice in the
        // grid.
        m_ItemTexts = new string[param.Param.Length];
        for (int i = 0; i < param.Param.Length; ++i)
        {
            m_ItemTexts[i] = param.Param[i].ObjectName.ToString();
        }
        // Sorts the names alphabetically for the grid. This is why the item buttons parse names
        // instead of using the index.
        System.Array.Sort(m_ItemTexts);
    }

    /// <summary>
    /// Builds the three accessory name lists from the accessory singleton's part prefabs.
    /// </summary>
    private void SetAccessoryList()
    {
        System.Collections.Generic.List<string> allNameList = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> headNameList = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> bodyNameList = new System.Collections.Generic.List<string>();

        // Head pieces go into the all list and the head list.
        foreach (WearAccessoryInfo item in EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Head)
        {
            allNameList.Add(item.gameObject.name.ToString());
            headNameList.Add(item.gameObject.name.ToString());
        }
        foreach (WearAccessoryInfo item in EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Eye)
        {
            allNameList.Add(item.gameObject.name.ToString());
        }
        foreach (WearAccessoryInfo item in EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Mouth)
        {
            allNameList.Add(item.gameObject.name.ToString());
        }
        foreach (WearAccessoryInfo item in EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.BodyUp)
        {
            allNameList.Add(item.gameObject.name.ToString());
            bodyNameList.Add(item.gameObject.name.ToString());
        }
        foreach (WearAccessoryInfo item in EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.BodyDown)
        {
            allNameList.Add(item.gameObject.name.ToString());
            bodyNameList.Add(item.gameObject.name.ToString());
        }

        // Eye and mouth pieces were added only to the all list, and BodyUp plus BodyDown to the
        // all and body lists.
        m_AllAccessoryTexts = allNameList.ToArray();
        m_HeadAccessoryTexts = headNameList.ToArray();
        m_BodyAccessoryTexts = bodyNameList.ToArray();
        // Only the display list is sorted. The head and body lists are indexed at random, so their
        // order does not matter.
        System.Array.Sort(m_AllAccessoryTexts);
    }

    /// <summary>
    /// Raises the fishing level one step at a time until it reaches toLevel, then opens the
    /// level-up dialog with an empty callback.
    /// </summary>
    private void ChangeFishingLevel(int toLevel)
    {
        // The loop bound is fixed from the starting level. For example, level 4 with toLevel 6
        // calls NextFishingLevel twice. At or above toLevel no steps run, but the dialog still
        // opens.
        for (int i = FishingController.GetLevel(); i < toLevel; i++)
        {
            NextFishingLevel();
        }
        // The dialog opens even when no level was gained.
        UIController.OpenFishingLevelUpDialog(() => { });
    }

    /// <summary>
    /// Fills fishing experience up to the current level's threshold, the same calculation as the
    /// Next button but without a dialog.
    /// </summary>
    private void NextFishingLevel()
    {
        // The level is read fresh on each call, so the successive calls from ChangeFishingLevel
        // each use the threshold of the level just reached.
        int maxExp = FishingController.GetFishingLevelParam(FishingController.GetLevel()).Exp;
        int nowExp = FishingController.GetExp();
        FishingController.sInstance.AddExpWithUpdateUI(maxExp - nowExp);
    }
}
