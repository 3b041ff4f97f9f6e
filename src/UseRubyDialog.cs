/*
 * Runs a dialog that charges a ruby count for one of several actions: skipping a running timer,
 * topping up missing tools or materials, buying coins, or adding facility space. One SetDialog
 * overload handles tool shortages and coin purchases. The other looks for a manager component on
 * the given GameObject, keeps it in a field, and picks the UseRubyType, description key, sprite
 * and button list. SetTimer refreshes the countdown, meter and cost while a timer dialog is open.
 * ButtonReleased sends the CheckRuby request, and UseRubyResult and SendSkipTImeActionLog route
 * the outcome by m_UseRubyType to the stored manager. ResetAllManager clears every manager
 * reference at each setup and at close, so stale references cannot steer those routings.
 */
using System.Collections.Generic;
using DynamicAtlas;
using System.Linq;
using UI;
using UnityEngine;

public class UseRubyDialog : DialogBase
{
    /// <summary>
    /// Holds the formatted description. The lower-left corner of its renderer bounds is where
    /// m_TextRubyIcon is placed in Open, FinishOpen and SetTimer, so the icon follows the text when
    /// its length changes.
    /// </summary>
    public TextMeshHelper m_DescriptionFont = null;
    /// <summary>
    /// Per-item cost on the skip-time button pair. SetTimer keeps it equal to m_RubyCount as that
    /// value drops.
    /// </summary>
    public TextMeshHelper m_SkipTimeCountSingleFont = null;
    /// <summary>
    /// Total cost on the skip-all button. It is filled from GetSkiptimeAllRubyCount when the dialog
    /// is set up and again on every SetTimer call.
    /// </summary>
    public TextMeshHelper m_SkipTimeCountAllFont = null;
    public TextMeshHelper m_SkipTimeTitleSingleFont = null;
    public TextMeshHelper m_SkipTimeTitleAllFont = null;
    /// <summary>
    /// Cost shown on the single-skip button list used for the skiptime_single dialog type.
    /// </summary>
    public TextMeshHelper m_SkipTimeSingleCountFont = null;
    public TextMeshHelper m_SkipTimeSingleTitleFont = null;
    public TextMeshHelper m_NormalCountFont = null;
    public Transform m_TextRubyIcon = null;
    public TextMeshHelper m_CoinCountText = null;
    /// <summary>
    /// The normal list, the skip-time list (single plus all) and the single-skip list are toggled
    /// by both SetDialog overloads. Each layout normally leaves one of them visible.
    /// </summary>
    public GameObject m_NormalButtonList;
    [SerializeField]
    private GameObject m_SkipTimeButtonList;
    [SerializeField]
    private GameObject m_SkipTimeSingleButtonList;

    /// <summary>
    /// Shows an item or named texture in the non-timer layouts. It is loaded through the dynamic
    /// atlas with explicit LoadDynamicSprite calls, and FixedUpdate reports when the blit is done.
    /// </summary>
    public exSprite m_UISprite;
    /// <summary>
    /// Atlases the second SetDialog picks from, depending on which manager component the target
    /// object carries. m_UIAtlas is the default.
    /// </summary>
    public exAtlas m_UIAtlas;
    public exAtlas m_MainAtlas;
    public exAtlas m_PKidsAtlas;
    public exAtlas m_FisheryAtlas;

    public Transform m_MoneyCounter;
    public Transform m_RubyCounter;
    Vector3 m_MoneyCounterDefPos;
    Vector3 m_RubyCounterDefPos;

    /// <summary>
    /// Guard against double taps on the OK buttons. It is set on the first press and cleared by
    /// FinishOpen or ResetDoubleTouch.
    /// </summary>
    public bool m_IsPushOkButton;
    /// <summary>
    /// Meter panel that is shown only for the skiptime and skiptime_single layouts.
    /// </summary>
    public GameObject m_GrowMeter;
    /// <summary>
    /// Items the dialog is about. Index 0 is the main item. In the shortage layouts the entries
    /// line up by position with the ItemSprite children and with the material counts read in
    /// UseRubyResult. The list is cleared at the start of every SetDialog.
    /// </summary>
    public List<ItemList> m_TargetItemList;
    /// <summary>
    /// Quantity granted by the shortage_tools and shortage_explorertools results. It is 1 for the
    /// tool cases and reset to 0 by every SetDialog.
    /// </summary>
    public int m_ToolCount;
    /// <summary>
    /// Progress bar whose x scale SetTimer sets to the elapsed fraction, from 0 to 1.
    /// </summary>
    public exSpriteBorder m_Meter;
    public TextMeshHelper m_Timer;
    public exSprite m_GrowItemSprite;
    /// <summary>
    /// Chooses which branch UseRubyResult, SendSkipTImeActionLog and GetSkiptimeAllRubyCount take,
    /// and what name is sent with CheckRuby.
    /// </summary>
    public UseRubyType m_UseRubyType;
    /// <summary>
    /// Key of the localized description. Only "USE_RUBY_TEXT_5" is formatted with the item name as
    /// a second argument; every other key gets only the count.
    /// </summary>
    private string m_DescriptionKeyString = "USE_RUBY_TEXT_0";
    /// <summary>
    /// Ruby cost shown and sent with CheckRuby. SetTimer can lower it as time passes but never
    /// raises it.
    /// </summary>
    private int m_RubyCount;
    /// <summary>
    /// Set only for the two timer layouts, so that Opened refreshes the timer.
    /// </summary>
    private bool m_GrowMeterFlag;
    public GameObject m_ShortageItemSprites;
    /// <summary>
    /// Coins granted by the buy_money result. It is stored only by the BuyCoin case.
    /// </summary>
    private int m_AddCoinCount;
    /// <summary>
    /// This class only clears it. While it is true, the Animal, Tree and FacilityUI branches of
    /// SetTimer close the dialog instead of updating it.
    /// </summary>
    public bool m_FinishTimerFlag;

    /// <summary>
    /// Manager references, one of which is set by the second SetDialog. SetTimer reads them in a
    /// fixed else-if order, so only the first non-null one drives the display.
    /// </summary>
    public FieldManager Field;
    public FlowerBedManager m_FlowerBed;
    public ExplorerManager m_Explorer;
    public FisheryManager m_Fishery;
    public AnimalManager  Animal;
    public TreeManager Tree;
    public ProcessingFacilityManager Facility;
    public AmuseBuildingManager m_Amuse;
    public ProcessingFacilityUI2 FacilityUI;
    public OrderLineMenuCat m_OrderLineMenuCat;
    public OrderLineMenuFunassyi m_OrderLineMenuFunassyi;
    public OrderLineMenuGachapin m_OrderLineMenuGachapin;
    public OrderLineMenuMukku m_OrderLineMenuMukku;
    public OrderUserItem OrderUserItem;
    public ExtendFieldManager ExtendField;
    public ExtendBuildingObject ExtendBuilding;
    public FishingRodDialog m_FishingRodDialog;

    /// <summary>
    /// Runs every physics step. Once a sprite's asynchronous load completes, DynamicSpriteManager
    /// is told the blit is done; for m_UISprite this happens only when its atlas is dynamic.
    /// </summary>
    void FixedUpdate()
    {
        if (m_UISprite != null && m_UISprite.IsLoadComplete() && m_UISprite.atlas.dynamic)
        {
            DynamicSpriteManager.NotifyBlitComplete(m_UISprite, m_UISprite.textureName);
        }
        if (m_GrowItemSprite != null && m_GrowItemSprite.IsLoadComplete())
        {
            DynamicSpriteManager.NotifyBlitComplete(m_GrowItemSprite, m_GrowItemSprite.textureName);
            // Blit 処理が完了したので裏で表示させておく
            m_GrowItemSprite.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Turns off auto loading and turns on async loading for both sprites, so a load starts only
    /// when SetDialog calls LoadDynamicSprite after choosing the sprite.
    /// </summary>
    protected override void StartOpen()
    {
        if (m_UISprite != null)
        {
            m_UISprite.dynamicAtlasAutoLoad = false;
            m_UISprite.loadAsync = true;
        }
        if (m_GrowItemSprite != null)
        {
            m_GrowItemSprite.dynamicAtlasAutoLoad = false;
            m_GrowItemSprite.loadAsync = true;
            m_GrowItemSprite.GetComponent<Renderer>().enabled = false;    // BitBack 処理が完了するまでは透明にしておく
        }

        // Only the English layout moves the description. Other languages keep the position from
        // the scene.
        if (Property.LanguageIndex == Property.LANGUAGES.EN)
        {
            var m_DescriptionPos = m_DescriptionFont.transform.localPosition;
            m_DescriptionPos.y = 165;   // 説明文の文字位置の関係上(文字のサイズのため)
            m_DescriptionFont.transform.localPosition = m_DescriptionPos;
        }

        m_FinishTimerFlag = false;
    }

    /// <summary>
    /// Places the ruby icon at the minimum corner of the description bounds. FinishOpen repeats
    /// this so the icon ends at the text's final position.
    /// </summary>
    protected override void Open()
    {
        var bound = m_DescriptionFont.GetComponent<Renderer>().bounds;
        m_TextRubyIcon.position = bound.min;
    }

    protected override void FinishOpen()
    {
        var bound = m_DescriptionFont.GetComponent<Renderer>().bounds;
        m_TextRubyIcon.position = bound.min;
        // Reset on every open so the OK buttons work again after a previous use left the guard
        // set.
        m_IsPushOkButton = false;
    }

    /// <summary>
    /// Calls the base CheckTouch and then refreshes the countdown for timer layouts, so the values
    /// shown match the time the dialog became visible.
    /// </summary>
    protected override void Opened()
    {
        CheckTouch();

        if (m_GrowMeterFlag)
        {
            SetTimer();
        }
    }

    protected override void StartClose()
    {
    }

    protected override void Close()
    {
    }

    /// <summary>
    /// Clears every manager reference and both flags before the object is deactivated. The next
    /// SetDialog therefore starts from a clean state.
    /// </summary>
    protected override void FinishClose()
    {
        ResetAllManager();
        m_GrowMeterFlag = false;
        m_FinishTimerFlag = false;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Dispatches on the GameObject name of the released button. Names other than the three listed
    /// are ignored.
    /// </summary>
    public override void ButtonReleased(ButtonManager iButton)
	{
        switch (iButton.name)
        {
            case "ButtonOK":
                // The guard means a second tap cannot send a second request until FinishOpen or
                // ResetDoubleTouch clears it.
                if (!m_IsPushOkButton)
                {
                    {
                        m_IsPushOkButton = true;
                        // No request is sent for type NONE or a zero cost. The tutorial hook and
                        // the facility close still run.
                        if (m_UseRubyType != UseRubyType.NONE && m_RubyCount > 0)
                        {
                            // The count goes as a string, with false marking a single-item
                            // request; ButtonOKAll passes true instead.
                            WebRequest.sInstance.CheckRuby(m_UseRubyType.ToString(), m_RubyCount.ToString(), ItemList.NONE, false);
                        }

                        TutorialController.OnPushOkRubyDialog();
                        UIController.CloseFacility();
                    }
                }
                break;
            case "ButtonOKAll":
                if (!m_IsPushOkButton)
                {
                    {
                        m_IsPushOkButton = true;
                        // The total is recomputed at press time, so it reflects the remaining
                        // times at that moment rather than the last text shown.
                        var totalRubyCount = GetSkiptimeAllRubyCount();
                        if (m_UseRubyType != UseRubyType.NONE && totalRubyCount > 0)
                        {
                            WebRequest.sInstance.CheckRuby(m_UseRubyType.ToString(), totalRubyCount.ToString(), ItemList.NONE, true);
                        }

                        TutorialController.OnPushOkRubyDialog();
                        UIController.CloseFacility();
                    }
                }
                break;
            case "CloseButton":
                // Closes only this dialog by its own name. No request is sent.
                UIController.CloseDialog(name);
                break;
        }
	}

    /// <summary>
    /// Public way for other code to let the OK buttons respond again without reopening the dialog.
    /// </summary>
    public void ResetDoubleTouch(){
		m_IsPushOkButton = false;
	}
		
	/// <summary>
	/// Setup for tool shortages and coin purchases; coin_count is only read by the BuyCoin case. It
	/// always shows the normal button list. For an unknown type nothing in the switch runs, so
	/// m_UseRubyType, m_DescriptionKeyString and m_GrowMeterFlag keep the values from the previous
	/// setup.
	/// </summary>
	public void SetDialog(int count, string type, int coin_count = 0)
	{
        // 描画を隠して、Blit 処理終了したときに再度描画したいのでフラグリセットしておく
        m_FinishTimerFlag = false;

        // Clears what the previous setup left behind: the item list, the tool count and all
        // manager references.
        m_TargetItemList.Clear();
	 	m_ToolCount = 0;
        ResetAllManager();
        m_RubyCount = count;
        m_NormalCountFont.SetText(m_RubyCount.ToString());
        m_CoinCountText.gameObject.SetActive(false);
        // Default item layout: scale 2.5, centred, z at -3. BuyCoin then changes both values.
        m_UISprite.scale = new Vector2(2.5f, 2.5f);
        m_UISprite.transform.localPosition = new Vector3(0, 0, -3);
        m_NormalButtonList.SetActive(true);
        m_SkipTimeButtonList.SetActive(false);
        m_SkipTimeSingleButtonList.SetActive(false);

        // アイテム追加用のスプライトをキャンセル
        m_UISprite.CancelLoad();

        switch (type)
        {
            // All five tool cases share one shape: one item added, m_ToolCount 1, and m_UISprite
            // showing that item. The three scoop cases use shortage_explorertools; the others use
            // shortage_tools. UseRubyResult handles both types the same way.
            case "ShortageAx":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                    m_TargetItemList.Add(ItemList.AX);
                    m_ToolCount = 1;
                    m_UseRubyType = UseRubyType.shortage_tools;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    break;
                }
            case "ShortagePickAx":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                    m_TargetItemList.Add(ItemList.PICKAX);
                    m_ToolCount = 1;
                    m_UseRubyType = UseRubyType.shortage_tools;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    break;
                }
            case "ShortageScoop":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                    m_TargetItemList.Add(ItemList.EXPLORERSCOOP);
                    m_ToolCount = 1;
                    m_UseRubyType = UseRubyType.shortage_explorertools;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    break;
                }
            case "ShortageScoopGood":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                    m_TargetItemList.Add(ItemList.EXPLORERSCOOPGOOD);
                    m_ToolCount = 1;
                    m_UseRubyType = UseRubyType.shortage_explorertools;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    break;
                }
            case "ShortageScoopBest":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                    m_TargetItemList.Add(ItemList.EXPLORERSCOOPBEST);
                    m_ToolCount = 1;
                    m_UseRubyType = UseRubyType.shortage_explorertools;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    break;
                }
            // Coin purchase. The coin text reads the count followed by the localized COIN_COUNT
            // string. The sprite shrinks to 2.0 and moves to x -200. m_ToolCount stays 0 and the
            // granted amount is kept in m_AddCoinCount.
            case "BuyCoin":
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_6";
                    m_TargetItemList.Add(ItemList.COIN);
                    m_UseRubyType = UseRubyType.buy_money;
                    m_GrowMeterFlag = false;
                    m_GrowMeter.SetActive(false);
                    m_UISprite.gameObject.SetActive(true);
                    m_ShortageItemSprites.SetActive(false);
                    m_CoinCountText.gameObject.SetActive(true);
                    m_CoinCountText.SetText(coin_count.ToString() + " " + GameString.GetString("COIN_COUNT", false, true));
                    SpriteUtility.SetItemSprite(m_UISprite, m_TargetItemList[0], ItemMaterialType.Default);
                    m_UISprite.scale = new Vector2(2.0f, 2.0f);
                    m_UISprite.transform.localPosition = new Vector3(-200, 0, -3);
                    Debug.Log("coin_count:" + coin_count);
                    m_AddCoinCount = coin_count;
                    break;
                }
        }

        // アイテム追加用のスプライトをブリットして利用する
        m_UISprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);

        // 動的テクスチャ生成メッシュが未生成の場合は生成
        if (m_UISprite.atlas != null && !m_UISprite.atlas.dynamic && m_UISprite.meshFilter.mesh == null)
        {
            m_UISprite.meshFilter.mesh = new Mesh();
        }

        // "USE_RUBY_TEXT_5" takes the count as {0} and the localized item name as {1}. For
        // example, count 3 with AX passes "3" and GetStringInSentence("AX").
        if( m_DescriptionKeyString == "USE_RUBY_TEXT_5" )
        {
            m_DescriptionFont.SetText(string.Format(GameString.GetString(m_DescriptionKeyString, false,true), m_RubyCount.ToString(), GameString.GetStringInSentence(m_TargetItemList[0].ToString(), false,true)));
        }
        else
        {
            m_DescriptionFont.SetText(string.Format(GameString.GetString(m_DescriptionKeyString, false, true), m_RubyCount.ToString()));
        }
	}

    /// <summary>
    /// Setup driven by whichever manager component mngObj carries. The blocks below run one after
    /// another, so a later match overwrites the key, type, texture and atlas of an earlier one,
    /// while item additions pile up in m_TargetItemList. The type string then chooses the layout:
    /// skiptime, skiptime_single, extend, shortage, shortageRepair, or anything else.
    /// </summary>
    public void SetDialog(int count, GameObject mngObj, string type)
    {
        // 描画を隠して、Blit 処理終了したときに再度描画したいのでフラグリセットしておく
        m_FinishTimerFlag = false;

        m_TargetItemList.Clear();
        m_ToolCount = 0;
        ResetAllManager();
        m_CoinCountText.gameObject.SetActive(false);
        m_UISprite.scale = new Vector2(2.5f, 2.5f);
        m_UISprite.transform.localPosition = new Vector3(0, 0, -3);
        // All three button lists start hidden. The layout branch near the end decides which one to
        // show.
        m_NormalButtonList.SetActive(false);
        m_SkipTimeButtonList.SetActive(false);
        m_SkipTimeSingleButtonList.SetActive(false);

        // An empty textureName means the sprite comes from m_TargetItemList[0]. A non-empty one
        // names a texture in the chosen atlas.
        string textureName = string.Empty;
        exAtlas atlas = m_UIAtlas;

        {
            FieldManager field = mngObj.GetComponent<FieldManager>();
            if (field != null)
            {
                this.Field = field;

                // Timer dialogs that offer skip-all also set both titles of the skip-time button
                // pair. The field, flower bed, animal, tree and goods cases all follow this
                // pattern.
                m_DescriptionKeyString = "USE_RUBY_ALLITEM1";
                m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLITEM2");
                m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLITEM3");
                m_TargetItemList.Add(this.Field.m_GrowItem);
                m_UseRubyType = UseRubyType.skiptime_crops;
            }
        }

        {
            FlowerBedManager flowerBed = mngObj.GetComponent<FlowerBedManager>();
            if (flowerBed != null)
            {
                this.m_FlowerBed = flowerBed;

                m_DescriptionKeyString = "USE_RUBY_ALLITEM1";
                m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLITEM2");
                m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLITEM3");
                m_TargetItemList.Add(this.m_FlowerBed.m_GrowItem);
                m_UseRubyType = UseRubyType.skiptime_flowers;
            }
        }

        {
            ExplorerManager explorer = mngObj.GetComponent<ExplorerManager>();
            if (explorer != null)
            {
                m_Explorer = explorer;

                m_DescriptionKeyString = "USE_RUBY_TEXT_11";
                m_TargetItemList.Add(m_Explorer.m_ExplorerItem);
                m_UseRubyType = UseRubyType.skiptime_explorer;
            }
        }

        {
            // Fishery with "skiptime" targets the boat in use, choosing skiptime_repair_boat while
            // that boat is repairing and skiptime_fishery otherwise. With "shortageRepair" it
            // lists the boat's repair materials.
            FisheryManager fishery = mngObj.GetComponent<FisheryManager>();
            if (fishery != null)
            {
                if (type == "skiptime")
                {
                    m_Fishery = fishery;

                    if (!FisheryManager.IsUsingBoatRepairing())
                    {
                        m_DescriptionKeyString = "USE_RUBY_TEXT_12";
                        m_TargetItemList.Add(FisheryController.sInstance.m_UsingBoat);
                        m_UseRubyType = UseRubyType.skiptime_fishery;
                    }
                    else
                    {
                        m_DescriptionKeyString = "USE_RUBY_TEXT_11";
                        m_TargetItemList.Add(FisheryController.sInstance.m_UsingBoat);
                        m_UseRubyType = UseRubyType.skiptime_repair_boat;
                    }
                }
                else if (type == "shortageRepair")
                {
                    textureName = "box";

                    m_DescriptionKeyString = "USE_RUBY_TEXT_4";
                    m_UseRubyType = UseRubyType.shortage_material_boat_repair;

                    var items = GameController.sInstance.m_ItemList;

                    // ItemSprite children of the shortage panel, including inactive ones. The loop
                    // below enumerates them in hierarchy order.
                    var targetSprites = this.m_ShortageItemSprites.GetComponentsInChildren<ItemIconSprite>(true).Where(c => c.name == "ItemSprite");

                    // Only item rows whose AnyThingShopType is NONE list their four material
                    // slots. Empty slots hold ItemList.NONE.
                    if (items.Param[(int)FisheryController.sInstance.m_UsingBoat].AnyThingShopType == ShopType.NONE)
                    {
                        m_TargetItemList.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].Material_0);
                        m_TargetItemList.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].Material_1);
                        m_TargetItemList.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].Material_2);
                        m_TargetItemList.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].Material_3);
                    }

                    // Pairs each ItemSprite child with the item at the same index. Real materials
                    // are shown with their icon and NONE slots are hidden. Two materials followed
                    // by two NONE entries leave the first two icons visible.
                    var totalIndex = 0;
                    foreach (var itemTarget in targetSprites) {
                        if (m_TargetItemList[totalIndex] != ItemList.NONE)
                        {
                            itemTarget.gameObject.SetActive(true);
                            itemTarget.SetSprite(m_TargetItemList[totalIndex]);
                        } else {
                            itemTarget.gameObject.SetActive(false);
                        }
                        totalIndex ++;
                    }
                }
            }
        }

        {
            AnimalManager animal = mngObj.GetComponent<AnimalManager>();
            if (animal != null)
            {
                this.Animal = animal;

                m_DescriptionKeyString = "USE_RUBY_ALLITEM1";
                m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLITEM2");
                m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLITEM3");
                // Animal and tree grow items are cast to ItemList before being stored.
                m_TargetItemList.Add((ItemList)this.Animal.m_GrowItem);
                m_UseRubyType = UseRubyType.skiptime_animal;
            }
        }

        {
            TreeManager tree = mngObj.GetComponent<TreeManager>();
            if (tree != null)
            {
                this.Tree = tree;

                m_DescriptionKeyString = "USE_RUBY_ALLITEM1";
                m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLITEM2");
                m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLITEM3");
                m_TargetItemList.Add((ItemList)this.Tree.m_GrowItem);
                m_UseRubyType = UseRubyType.skiptime_fruit;
            }
        }

        {
            AmuseBuildingManager amuseBuilding = mngObj.GetComponent<AmuseBuildingManager>();
            if (amuseBuilding != null)
            {
                this.m_Amuse = amuseBuilding;

                m_DescriptionKeyString = "USE_RUBY_TEXT_0";
                // Buildings are shown by the ObjectName of their row in the item table, looked up
                // by the manager's item id.
                m_TargetItemList.Add(GameController.sInstance.m_ItemList.Param[(int)m_Amuse.m_ItemListID].ObjectName);
                m_UseRubyType = UseRubyType.skiptime_building;
            }
        }

        {
            ProcessingFacilityManager facility = mngObj.GetComponent<ProcessingFacilityManager>();
            if (facility != null)
            {
                this.Facility = facility;

                m_DescriptionKeyString = "USE_RUBY_TEXT_0";
                m_TargetItemList.Add(GameController.sInstance.m_ItemList.Param[this.Facility.FacilityItemListId].ObjectName);
                m_UseRubyType = UseRubyType.skiptime_building;
            }
        }

        {
            // The processing facility UI covers three cases: "skiptime" uses the first waiting
            // item, "extend" adds facility space, and "shortage" lists the missing materials for
            // FacilityUI.m_TargetItem.
            ProcessingFacilityUI2 facilityUI = mngObj.GetComponent<ProcessingFacilityUI2>();
            if (facilityUI != null)
            {
                this.FacilityUI = facilityUI;

                if (type == "skiptime")
                {
                    m_DescriptionKeyString = "USE_RUBY_ALLITEM1";
                    m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLITEM2");
                    m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLITEM3");
                    m_TargetItemList.Add(FacilityUI.m_FacilityManager.GetWaitItemList()[0]);
                    m_UseRubyType = UseRubyType.skiptime_goods;
                    if (FacilityUI.m_FacilityManager != null)
                    {
                        // The facility name is looked up by id. A fish bait factory switches the
                        // type to skiptime_fishingbait, which the result switches handle like
                        // skiptime_goods but which is passed on to the action log.
                        GetFacilityInfoInFacilityId SearchFacilityName = new GetFacilityInfoInFacilityId(FacilityUI.m_FacilityManager.m_ProcessingFacilityId);
                        string name = SearchFacilityName.GetName();

                        if (name == "FISHBAITFACTORY")
                        {
                            m_UseRubyType = UseRubyType.skiptime_fishingbait;
                        }
                    }
                }
                else if (type == "extend")
                {
                    // "FULL_FACILITY" is later looked up in m_UIAtlas by the extend layout branch.
                    textureName = "FULL_FACILITY";
                    m_DescriptionKeyString = "USE_RUBY_TEXT_1";
                    m_UseRubyType = UseRubyType.extend_facilitybox;
                }
                else if (type == "shortage")
                {
                    textureName = "box";

                    m_DescriptionKeyString = "USE_RUBY_TEXT_4";
                    m_UseRubyType = UseRubyType.shortage_material;

                    var items = GameController.sInstance.m_ItemList;

                    var targetSprites = this.m_ShortageItemSprites.GetComponentsInChildren<ItemIconSprite>(true).Where(c => c.name == "ItemSprite");

                    if (items.Param[(int)FacilityUI.m_TargetItem].AnyThingShopType == ShopType.NONE)
                    {
                        m_TargetItemList.Add(items.Param[(int)FacilityUI.m_TargetItem].Material_0);
                        m_TargetItemList.Add(items.Param[(int)FacilityUI.m_TargetItem].Material_1);
                        m_TargetItemList.Add(items.Param[(int)FacilityUI.m_TargetItem].Material_2);
                        m_TargetItemList.Add(items.Param[(int)FacilityUI.m_TargetItem].Material_3);
                    }
                    else if (items.Param[(int)FacilityUI.m_TargetItem].AnyThingShopType == ShopType.FLOWER)
                    {
                        var targetItem = FacilityUI.m_TargetItem;
                        var lotList = FlowerBedSettingsUtil.I.LoadLotFloristGoods(targetItem);

                        foreach (var goods in lotList)
                        {
                            m_TargetItemList.Add(goods.Key);
                        }

                        // Pads with NONE so the display loop has an entry for every sprite. With 2
                        // goods and 4 sprites, i runs 1, 2, 3 and appends three NONE entries.
                        for (var i = lotList.Count - 1; i < targetSprites.Count(); i++)
                        {
                            m_TargetItemList.Add(ItemList.NONE);
                        }
                    }

                    // Same pairing as the boat repair case: each ItemSprite child shows the entry
                    // at its index, or is hidden for NONE.
                    var cnt = 0;
                    foreach (var target in targetSprites)
                    {
                        if (m_TargetItemList[cnt] != ItemList.NONE)
                        {
                            target.gameObject.SetActive(true);
                            target.SetSprite(m_TargetItemList[cnt]);
                        } else {
                            target.gameObject.SetActive(false);
                        }
                        cnt ++;
                    }
                }
            }
        }

        {
            // Visitor orders add no item. The "kago" texture from the default m_UIAtlas is shown
            // instead, and both skip-time titles are set.
            OrderLineMenuCat orderLineMenuCat = mngObj.GetComponent<OrderLineMenuCat>();
            if (orderLineMenuCat != null)
            {
                this.m_OrderLineMenuCat = orderLineMenuCat;

                textureName = "kago";
                m_DescriptionKeyString = "USE_RUBY_ALLNYANKO1";
                m_SkipTimeTitleSingleFont.SetTextByKeyString("USE_RUBY_ALLNYANKO2");
                m_SkipTimeTitleAllFont.SetTextByKeyString("USE_RUBY_ALLNYANKO3");
                m_UseRubyType = UseRubyType.skiptime_visitor;
            }
        }

        {
            // The three event visitors each set a texture and atlas and only the single title.
            // Their type, skiptime_visitor_event, is not one of IsSkiptimeAllType's types, so
            // under "skiptime" they get the normal button list.
            OrderLineMenuFunassyi orderLineMenuFunassyi = mngObj.GetComponent<OrderLineMenuFunassyi>();
            if (orderLineMenuFunassyi != null)
            {
                this.m_OrderLineMenuFunassyi = orderLineMenuFunassyi;

                textureName = "IconAtlasFunassy";
                atlas = m_MainAtlas;

                m_DescriptionKeyString = "USE_RUBY_FUNASSYI1";
                m_SkipTimeSingleTitleFont.SetTextByKeyString("USE_RUBY_FUNASSYI2");
                m_UseRubyType = UseRubyType.skiptime_visitor_event;
            }
        }

        {
            OrderLineMenuGachapin orderLineMenuGachapin = mngObj.GetComponent<OrderLineMenuGachapin>();
            if (orderLineMenuGachapin != null)
            {
                this.m_OrderLineMenuGachapin = orderLineMenuGachapin;

                textureName = "GachapinUpperBody";
                atlas = m_PKidsAtlas;

                m_DescriptionKeyString = "USE_RUBY_PKIDSGACHA1";
                m_SkipTimeSingleTitleFont.SetTextByKeyString("USE_RUBY_PKIDSGACHA2");
                m_UseRubyType = UseRubyType.skiptime_visitor_event;
            }
        }

        {
            OrderLineMenuMukku orderLineMenuMukku = mngObj.GetComponent<OrderLineMenuMukku>();
            if (orderLineMenuMukku != null)
            {
                this.m_OrderLineMenuMukku = orderLineMenuMukku;

                textureName = "MukkuUpperBody";
                atlas = m_PKidsAtlas;

                m_DescriptionKeyString = "USE_RUBY_PKIDSMUKKU1";
                m_SkipTimeSingleTitleFont.SetTextByKeyString("USE_RUBY_PKIDSMUKKU2");
                m_UseRubyType = UseRubyType.skiptime_visitor_event;
            }
        }

        {
            OrderUserItem orderUserItem = mngObj.GetComponent<OrderUserItem>();
            if (orderUserItem != null)
            {
                this.OrderUserItem = orderUserItem;

                // Shows the ordered item both in the "USE_RUBY_TEXT_5" description and on every
                // ItemSprite child. Those icons are only visible when the type string activates
                // the shortage panel.
                m_DescriptionKeyString = "USE_RUBY_TEXT_5";
                m_TargetItemList.Add(this.OrderUserItem.m_Item);
                m_UseRubyType = UseRubyType.shortage_orderitem;
                // ミッションの内容が分かるようにスプライトを出す

                var targetSprites = this.m_ShortageItemSprites.GetComponentsInChildren<ItemIconSprite>(true).Where(c => c.name == "ItemSprite");
                foreach (var target in targetSprites) {
                        target.gameObject.SetActive(true);
                        target.SetSprite(m_TargetItemList[0]);
                }
            }
        }

        {
            ExtendFieldManager extendField = mngObj.GetComponent<ExtendFieldManager>();
            if (extendField != null)
            {
                this.ExtendField = extendField;

                textureName = "kanban";
                atlas = m_MainAtlas;

                // Bridges and other field extensions share the skip type and differ only in
                // description key.
                if (ExtendField.IsBridge())
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_7";
                }
                else
                {
                    m_DescriptionKeyString = "USE_RUBY_TEXT_3";
                }
                m_UseRubyType = UseRubyType.skiptime_extendfield;
            }
        }

        {
            ExtendBuildingObject extendBuilding = mngObj.GetComponent<ExtendBuildingObject>();
            if (extendBuilding != null)
            {
                this.ExtendBuilding = extendBuilding;

                // The building type picks the signboard texture and atlas. Unlisted types fall
                // through to the NORMAL values.
                switch(extendBuilding.BuildingType) {
                    case ExtendBuildingObject.ExtendBuildingType.FISHERY:
                        textureName = "pelagickanban";
                        atlas = m_FisheryAtlas;
                        break;
                    default:
                    case ExtendBuildingObject.ExtendBuildingType.NORMAL:
                        textureName = "kanban";
                        atlas = m_MainAtlas;
                        break;
                }

                // The description key comes from the building itself rather than a fixed string.
                m_DescriptionKeyString = extendBuilding.UseRubyTextKey;
                m_UseRubyType = UseRubyType.skiptime_building;
            }
        }
        {
            FishingRodDialog fishingRod = mngObj.GetComponent<FishingRodDialog>();
            if (fishingRod != null)
            {
                this.m_FishingRodDialog = fishingRod;

                // The selected rod is the target item. textureName stays empty, so the layout
                // draws the rod from m_TargetItemList[0] and the atlas set here is not read.
                m_TargetItemList.Add(this.m_FishingRodDialog.GetSelectedRod());
                atlas = m_MainAtlas;
                m_DescriptionKeyString = "USE_RUBY_TEXT_9";
                m_UseRubyType = UseRubyType.skiptime_fishingrod;
            }
        }
        // All three count texts get the passed count before SetTimer, which may lower it.
        m_RubyCount = count;
        m_NormalCountFont.SetText(m_RubyCount.ToString());
        m_SkipTimeCountSingleFont.SetText(m_RubyCount.ToString());
        m_SkipTimeSingleCountFont.SetText(m_RubyCount.ToString());

        // Size passed to SetSpriteAutoScale for the grow item icon.
        var scaleSize = 75f;
        {
            // Timer layout: the meter is shown and m_UISprite and the shortage icons are hidden.
            if (type == "skiptime")
            {
                m_GrowMeterFlag = true;
                m_GrowMeter.SetActive(true);
                m_UISprite.gameObject.SetActive(false);
                m_ShortageItemSprites.SetActive(false);

                // キャンセル処理後に新しくインデックス付きでアイテムスプライトを設定(この方法がゼロスプライト対応)
                if (textureName != string.Empty)
                {
                    // A named texture is auto-scaled by name and shown at once, since it is not
                    // loaded through the blit path.
                    var guid = atlas.GetGUIDByName(textureName);

                    m_GrowItemSprite.CancelLoad();
                    UIController.sInstance.SetSpriteAutoScale(m_GrowItemSprite, textureName, scaleSize, atlas);
                    m_GrowItemSprite.GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    // アイテム追加用のスプライトをキャンセル
                    m_GrowItemSprite.CancelLoad();
                    // An item sprite is assigned and auto-scaled by its GUID, then loaded. The
                    // renderer stays off until FixedUpdate sees the load complete.
                    SpriteUtility.SetItemSprite(m_GrowItemSprite, m_TargetItemList[0], ItemMaterialType.Default);

                    UIController.sInstance.SetSpriteAutoScale(m_GrowItemSprite, m_GrowItemSprite.textureGUID, scaleSize, m_GrowItemSprite.atlas);
                    // アイテム追加用のスプライトをブリットして利用する
                    m_GrowItemSprite.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);

                    m_GrowItemSprite.GetComponent<Renderer>().enabled = false;  // Blit 処理が完了する前までは透明にしておく
                }

                // SetTimer may close the dialog right away if the timer has already run out.
                // Otherwise it fills the timer, meter and counts.
                SetTimer();
                // Skip-all types show the button pair, with the total computed now.
                // GetSkiptimeAllRubyCount also sets the button item icons as a side effect.
                if (IsSkiptimeAllType(m_UseRubyType))
                {
                    m_SkipTimeCountAllFont.SetText(GetSkiptimeAllRubyCount().ToString());
                    m_NormalButtonList.SetActive(false);
                    m_SkipTimeButtonList.SetActive(true);
                    m_SkipTimeSingleButtonList.SetActive(false);
                }
                else
                {
                    m_NormalButtonList.SetActive(true);
                    m_SkipTimeButtonList.SetActive(false);
                    m_SkipTimeSingleButtonList.SetActive(false);
                }
            }
            else if (type == DialogType.skiptime_single.ToString())
            {
                m_GrowMeterFlag = true;
                m_GrowMeter.SetActive(true);
                m_UISprite.gameObject.SetActive(false);
                m_ShortageItemSprites.SetActive(false);

                if (textureName != string.Empty)
                {
                    // キャンセル処理後に新しくインデックス付きでアイテムスプライトを設定(この方法がゼロスプライト対応)
                    int index = atlas.GetIndexByName(textureName);

                    UIController.sInstance.SetSpriteAutoScale(m_GrowItemSprite, index, scaleSize, atlas);
                }
                else
                {
                    SpriteUtility.SetItemSprite(m_GrowItemSprite, m_TargetItemList[0], ItemMaterialType.Default);
                    UIController.sInstance.SetSpriteAutoScale(m_GrowItemSprite, m_GrowItemSprite.atlas.GetIndexByName(m_GrowItemSprite.textureName), scaleSize, m_GrowItemSprite.atlas);
                }

                SetTimer();
                m_NormalButtonList.SetActive(false);
                m_SkipTimeButtonList.SetActive(false);
                m_SkipTimeSingleButtonList.SetActive(true);
            }
            else if (type == "extend")
            {
                m_GrowMeterFlag = false;
                m_GrowMeter.SetActive(false);

                m_UISprite.OnPreRender();
                m_UISprite.gameObject.SetActive(true);
                m_ShortageItemSprites.SetActive(false);
                m_UISprite.SetSprite(m_UIAtlas, m_UIAtlas.GetIndexByName(textureName), false);

                m_NormalButtonList.SetActive(true);
                m_SkipTimeButtonList.SetActive(false);
            }
            else if (type == "shortage") {
                // 不足素材を出す→把握
                m_GrowMeterFlag = false;
                m_GrowMeter.SetActive(false);

                m_UISprite.gameObject.SetActive(false);
                m_ShortageItemSprites.SetActive(true);
                m_NormalButtonList.SetActive(true);
                m_SkipTimeButtonList.SetActive(false);
            }
            else if (type == "shortageRepair") {
                // 不足素材を出す→把握
                m_GrowMeterFlag = false;
                m_GrowMeter.SetActive(false);

                m_UISprite.gameObject.SetActive(false);
                m_ShortageItemSprites.SetActive(true);
                m_NormalButtonList.SetActive(true);
                m_SkipTimeButtonList.SetActive(false);
            }
            else
            {
                m_GrowMeterFlag = false;
                m_GrowMeter.SetActive(false);

                m_UISprite.gameObject.SetActive(false);
                m_ShortageItemSprites.SetActive(false);
                m_NormalButtonList.SetActive(true);
                m_SkipTimeButtonList.SetActive(false);
            }

            // 動的テクスチャ生成メッシュが未生成の場合は生成
            if (m_UISprite.atlas != null && !m_UISprite.atlas.dynamic && m_UISprite.meshFilter.mesh == null)
            {
                m_UISprite.meshFilter.mesh = new Mesh();
            }

            // Same formatting rule as the first overload: the item name is added only for
            // "USE_RUBY_TEXT_5".
            if( m_DescriptionKeyString == "USE_RUBY_TEXT_5" )
            {
                m_DescriptionFont.SetText(string.Format(GameString.GetString(m_DescriptionKeyString, false,true), m_RubyCount.ToString(), GameString.GetStringInSentence(m_TargetItemList[0].ToString(), false,true)));
            }
            else
            {
                m_DescriptionFont.SetText(string.Format(GameString.GetString(m_DescriptionKeyString, false,true), m_RubyCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Refreshes the countdown text, meter and costs for the first non-null manager in the chain.
    /// Remaining time is total minus elapsed, truncated to int, and the meter is elapsed divided by
    /// total. For example, grow time 600 with 150 elapsed gives 450 remaining and a meter of 0.25.
    /// A negative remaining time closes the dialog.
    /// </summary>
    private void SetTimer()
    {
        int time = 0;

        if (Field != null)
        {
            // Field, flower bed, explorer, animal, tree and building timings are read from the
            // GrowMeter singleton, not from the stored manager. The field name sInstans is used as
            // spelled.
            time = (int)((GrowMeter.sInstans.Farm.m_GrowTime) - (GrowMeter.sInstans.Farm.m_FixedTime));
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.Farm.m_FixedTime) / (GrowMeter.sInstans.Farm.m_GrowTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_FlowerBed != null)
        {
            time = (int)((GrowMeter.sInstans.m_FlowerBed.m_GrowTime) - (GrowMeter.sInstans.m_FlowerBed.m_ElapsedTime));
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.m_FlowerBed.m_ElapsedTime) / (GrowMeter.sInstans.m_FlowerBed.m_GrowTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_Explorer != null)
        {
            time = (int)((GrowMeter.sInstans.m_Explorer.m_ExplorerTime) - (GrowMeter.sInstans.m_Explorer.m_ElapsedTime));
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.m_Explorer.m_ElapsedTime) / (GrowMeter.sInstans.m_Explorer.m_ExplorerTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_Fishery != null)
        {
            float num = 0;
            // The fishery reads its own manager. A fishing run closes the dialog once remaining
            // time reaches zero or below, after writing the final values. A repair writes them and
            // returns without closing.
            if (!FisheryManager.IsUsingBoatRepairing())
            {
                time = (int)((m_Fishery.m_FisheryTime) - (m_Fishery.m_ElapsedTime));
                num = (m_Fishery.m_ElapsedTime) / (m_Fishery.m_FisheryTime);
                if (time <= 0f)
                {
                    m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
                    m_Meter.scale = new Vector2(num, 1);
                    UIController.CloseDialog(name);
                    return;
                }
            }
            else
            {
                time = (int)((m_Fishery.m_RepairTime) - (m_Fishery.m_ElapsedRepairTime));
                num = (m_Fishery.m_ElapsedRepairTime) / (m_Fishery.m_RepairTime);
                if (time <= 0f)
                {
                    m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
                    m_Meter.scale = new Vector2(num, 1);
                    return;
                }
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (Animal != null)
        {
            time = (int)((GrowMeter.sInstans.Animal.GrowTime) - (GrowMeter.sInstans.Animal.m_FixedTime));
            // Animals, trees and FacilityUI close on m_FinishTimerFlag rather than on a negative
            // remaining time.
            if (m_FinishTimerFlag)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.Animal.m_FixedTime) / (GrowMeter.sInstans.Animal.GrowTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (Tree != null)
        {
            time = (int)((GrowMeter.sInstans.Tree.m_GrowTime) - (GrowMeter.sInstans.Tree.m_FixedTime));
            if (m_FinishTimerFlag)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.Tree.m_FixedTime) / (GrowMeter.sInstans.Tree.m_GrowTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (FacilityUI != null)
        {
            // Both operands are truncated separately before subtracting. 100.7 and 40.2 give 100 -
            // 40 = 60.
            time = (int)(FacilityUI.m_FacilityManager.m_WaitTime) - (int)(FacilityUI.m_FacilityManager.m_DeltaTime);
            if (m_FinishTimerFlag)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (FacilityUI.m_FacilityManager.m_DeltaTime) / (FacilityUI.m_FacilityManager.m_WaitTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (Facility != null)
        {
            time = (int)((GrowMeter.sInstans.Facility.m_BuildingTime) - (GrowMeter.sInstans.Facility.m_BuildingFixedTime));
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.Facility.m_BuildingFixedTime) / (GrowMeter.sInstans.Facility.m_BuildingTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_Amuse != null)
        {
            time = (int)((GrowMeter.sInstans.m_Amuse.m_BuildingTime) - (GrowMeter.sInstans.m_Amuse.m_BuildingFixedTime));
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = (GrowMeter.sInstans.m_Amuse.m_BuildingFixedTime) / (GrowMeter.sInstans.m_Amuse.m_BuildingTime);
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_OrderLineMenuCat != null)
        {
            // For order lines GetDiffTime is the value shown as remaining, and the meter counts up
            // from it. A max of 3600 with 900 remaining gives (3600 - 900) / 3600 = 0.75.
            time = (int)m_OrderLineMenuCat.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = ((float)m_OrderLineMenuCat.m_RevisitMaxTime - (float)m_OrderLineMenuCat.GetDiffTime()) / m_OrderLineMenuCat.m_RevisitMaxTime;
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_OrderLineMenuFunassyi != null)
        {
            time = (int)m_OrderLineMenuFunassyi.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = ((float)m_OrderLineMenuFunassyi.m_RevisitMaxTime - (float)m_OrderLineMenuFunassyi.GetDiffTime()) / m_OrderLineMenuFunassyi.m_RevisitMaxTime;
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_OrderLineMenuGachapin != null)
        {
            time = (int)m_OrderLineMenuGachapin.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = ((float)m_OrderLineMenuGachapin.m_RevisitMaxTime - (float)m_OrderLineMenuGachapin.GetDiffTime()) / m_OrderLineMenuGachapin.m_RevisitMaxTime;
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_OrderLineMenuMukku != null)
        {
            time = (int)m_OrderLineMenuMukku.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = ((float)m_OrderLineMenuMukku.m_RevisitMaxTime - (float)m_OrderLineMenuMukku.GetDiffTime()) / m_OrderLineMenuMukku.m_RevisitMaxTime;
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (ExtendField != null)
        {
            time = (int)ExtendField.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            // Progress is derived from the truncated remaining time: an extend time of 1000 with
            // 250 remaining gives 0.75.
            float num = ((float)ExtendField.GetExtendTime() - (float)time) / ExtendField.GetExtendTime();
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (ExtendBuilding != null)
        {
            time = (int)ExtendBuilding.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            float num = ((float)ExtendBuilding.GetExtendTime() - (float)time) / ExtendBuilding.GetExtendTime();
            m_Meter.scale = new Vector2(num, 1);
        }
        else if (m_FishingRodDialog != null)
        {
            time = (int)m_FishingRodDialog.GetDiffTime();
            if (time < 0)
            {
                UIController.CloseDialog(name);
                return;
            }
            m_Timer.SetText(GameController.sInstance.ConvertTimer(time));
            // Same pattern as the extensions, with the rod's full repair time as the total.
            float repairFullTime = m_FishingRodDialog.GetRepairFullTime();
            float num = (repairFullTime - time) / repairFullTime;
            m_Meter.scale = new Vector2(num, 1);
        }

        // Recomputes the cost from the remaining seconds. When no branch above ran, time is still
        // 0.
        int iRubyCount = GameController.getShortageRubyCount(time);

        // The cost only goes down. If 5 was shown and 3 now covers the remaining time, every count
        // and the description switch to 3. The icon is re-placed because the text width may have
        // changed.
        if (m_RubyCount > iRubyCount)
        {
            m_RubyCount = iRubyCount;
            m_DescriptionFont.SetText(string.Format(GameString.GetString(m_DescriptionKeyString, false,true), m_RubyCount.ToString()));
            m_NormalCountFont.SetText(m_RubyCount.ToString());
            m_SkipTimeCountSingleFont.SetText(m_RubyCount.ToString());

            var bound = m_DescriptionFont.GetComponent<Renderer>().bounds;
            m_TextRubyIcon.position = bound.min;
        }
        // The all-skip total is refreshed on every call, which also refreshes the button item
        // icons.
        m_SkipTimeCountAllFont.SetText(GetSkiptimeAllRubyCount().ToString());
    }

    /// <summary>
    /// Applies what was paid for, chosen by m_UseRubyType and routed to the stored manager. Each
    /// call is guarded, so a missing manager makes it a no-op. It closes the shop dialog if that is
    /// in front, otherwise this dialog.
    /// </summary>
    public void UseRubyResult(bool isSkipAll = false)
    {
        // すべてをスキップ
        if (isSkipAll)
        {
            // Only skip-all types act here. Explorer and every other type do nothing on the all
            // path.
            switch(m_UseRubyType){
                case UseRubyType.skiptime_crops:
                    if (Field != null)
                    {
                        Field.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_flowers:
                    if (m_FlowerBed != null)
                    {
                        m_FlowerBed.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_fruit:
                    if (Tree != null)
                    {
                        Tree.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_animal:
                    if (Animal != null)
                    {
                        Animal.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_goods:
                case UseRubyType.skiptime_fishingbait:
                    if (FacilityUI != null)
                    {
                        FacilityUI.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_visitor:
                    if (this.m_OrderLineMenuCat != null)
                    {
                        this.m_OrderLineMenuCat.SkipTimeAll();
                    }
                    break;
                case UseRubyType.skiptime_visitor_event:
                    if (this.m_OrderLineMenuFunassyi != null)
                    {
                        this.m_OrderLineMenuFunassyi.SkipTimeAll();
                    }
                    if (this.m_OrderLineMenuGachapin != null)
                    {
                        this.m_OrderLineMenuGachapin.SkipTimeAll();
                    }
                    if (this.m_OrderLineMenuMukku != null)
                    {
                        this.m_OrderLineMenuMukku.SkipTimeAll();
                    }
                    break;

                // Explorer has an explicit empty case on the all path, so an all request for it
                // applies nothing.
                case UseRubyType.skiptime_explorer:
                    break;
            }
        }
        else
        {
            switch (m_UseRubyType)
            {
                case UseRubyType.skiptime_crops:
                    if( Field != null ){
                        Field.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_flowers:
                    if( m_FlowerBed != null ){
                        m_FlowerBed.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_explorer:
                    if (m_Explorer != null)
                    {
                        m_Explorer.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_fishery:
                case UseRubyType.skiptime_repair_boat:
                    if( m_Fishery != null ){
                        m_Fishery.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_animal:
                    if( Animal != null ){
                        Animal.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_fruit:
                    if( Tree != null ){
                        Tree.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_goods:
                case UseRubyType.skiptime_fishingbait:
                    if( FacilityUI != null ){
                        FacilityUI.SkipTime();
                    }
                    break;
                // skiptime_building is shared by processing facilities, amusement buildings and
                // extended buildings. Every non-null one of them is told to skip.
                case UseRubyType.skiptime_building:
                    if (Facility != null)
                    {
                        Facility.SkipTime();
                    }
                    if (m_Amuse != null)
                    {
                        m_Amuse.SkipTime();
                    }
                    if (ExtendBuilding != null)
                    {
                        ExtendBuilding.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_fishingrod:
                    if (m_FishingRodDialog != null)
                    {
                        // The rod recorded at setup is passed so the skip applies to that rod.
                        m_FishingRodDialog.SkipTime(m_TargetItemList[0]);
                    }
                    break;
                case UseRubyType.extend_facilitybox:
                    if (FacilityUI != null)
                    {
                        FacilityUI.AddSpace();
                    }
                    break;
                case UseRubyType.skiptime_visitor:
                    if (this.m_OrderLineMenuCat != null)
                    {
                        this.m_OrderLineMenuCat.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_visitor_event:
                    if (this.m_OrderLineMenuFunassyi != null)
                    {
                        this.m_OrderLineMenuFunassyi.SkipTime();
                    }
                    if (this.m_OrderLineMenuGachapin != null)
                    {
                        this.m_OrderLineMenuGachapin.SkipTime();
                    }
                    if (this.m_OrderLineMenuMukku != null)
                    {
                        this.m_OrderLineMenuMukku.SkipTime();
                    }
                    break;
                case UseRubyType.skiptime_extendfield:
                    if (ExtendField != null)
                    {
                        ExtendField.SkipTime();
                    }
                    break;
                case UseRubyType.shortage_orderitem:
                {
                    if (this.OrderUserItem != null) {
                        this.OrderUserItem.AddShortageItem();
                    }
                }
                    break;
                case UseRubyType.shortage_tools:
                case UseRubyType.shortage_explorertools:
                    // Grants m_ToolCount of the single tool recorded in SetDialog. For the tool
                    // cases that is 1.
                    PlayerController.AddItemCount(m_TargetItemList[0], m_ToolCount);
                    break;
                // Tops each material up to the boat's required count, with materialCounts[i] lined
                // up with m_TargetItemList[i]. Needing 5 and holding 2 adds 3; holding 7 gives -2,
                // and nothing is added. NONE slots are skipped. The repair then starts.
                case UseRubyType.shortage_material_boat_repair: {
                    var items = GameController.sInstance.m_ItemList;
                    var materialCounts = new List<int>();

                    if (items.Param[(int)FisheryController.sInstance.m_UsingBoat].AnyThingShopType == ShopType.NONE) {
                        materialCounts.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].MaterialCount_0);
                        materialCounts.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].MaterialCount_1);
                        materialCounts.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].MaterialCount_2);
                        materialCounts.Add(items.Param[(int)FisheryController.sInstance.m_UsingBoat].MaterialCount_3);
                    }

                    for (var i = 0; i < m_TargetItemList.Count; i++) {
                        if (m_TargetItemList[i] != ItemList.NONE) {
                            var count = materialCounts[i] - PlayerController.GetItemCount(m_TargetItemList[i]);
                            if (count > 0) {
                                PlayerController.AddItemCount(m_TargetItemList[i], count);
                            }
                        }
                    }

                    FisheryManager.StartRepairBoat();
                }
                    break;
                case UseRubyType.buy_money:
                    // The dummy and real money calls both get the same amount. The action log is
                    // sent only when that amount is non-zero.
                    PlayerController.AddDummyMoney(m_AddCoinCount, true);
                    PlayerController.AddMoney(m_AddCoinCount, false);
                    if (m_AddCoinCount != 0)
                    {
                        WebRequest.sInstance.sendGetMoneyActionLog(m_AddCoinCount, "CoinShop", "none");
                    }
                    break;
                // Same top-up rule as the boat repair, using FacilityUI.m_TargetItem's materials.
                // FLOWER items read the counts from the florist goods Values. NONE padding entries
                // are skipped before materialCounts is indexed, and production starts afterwards.
                case UseRubyType.shortage_material: {
                    if (this.FacilityUI != null) {
                        var items = GameController.sInstance.m_ItemList;
                        var materialCounts = new List<int>();
                        if (items.Param[(int)FacilityUI.m_TargetItem].AnyThingShopType == ShopType.NONE)
                        {
                            materialCounts.Add(items.Param[(int)FacilityUI.m_TargetItem].MaterialCount_0);
                            materialCounts.Add(items.Param[(int)FacilityUI.m_TargetItem].MaterialCount_1);
                            materialCounts.Add(items.Param[(int)FacilityUI.m_TargetItem].MaterialCount_2);
                            materialCounts.Add(items.Param[(int)FacilityUI.m_TargetItem].MaterialCount_3);
                        }
                        else if (items.Param[(int)FacilityUI.m_TargetItem].AnyThingShopType == ShopType.FLOWER)
                        {
                            var lotFlorist = FlowerBedSettingsUtil.I.LoadLotFloristGoods(FacilityUI.m_TargetItem);
                            foreach (var floristGood in lotFlorist)
                            {
                                materialCounts.Add(floristGood.Value);
                            }
                        }

                        for (var i = 0; i < m_TargetItemList.Count; i++) {
                            if (m_TargetItemList[i] != ItemList.NONE) {
                                var count = materialCounts[i] - PlayerController.GetItemCount(m_TargetItemList[i]);
                                if (count > 0) {
                                    PlayerController.AddItemCount(m_TargetItemList[i], count);
                                }
                            }
                        }

                        FacilityUI.StartMakeItem();
                    }
                    break;
                }
            }
        }

        // When this dialog was opened over the shop dialog, the shop is closed instead of this
        // dialog.
        if (Singleton<DialogManager>.I.ForefrontPanel != null && Singleton<DialogManager>.I.ForefrontPanel.name == "DialogSHOP")
        {
            UIController.CloseDialog(Singleton<DialogManager>.I.ForefrontPanel.name);
        }
        else
        {
            UIController.CloseDialog(name);
        }
    }

    /// <summary>
    /// Routes the skip action log to the same manager UseRubyResult used. Explorer, fishery, goods
    /// and building managers also receive m_UseRubyType, and the rod path receives the target rod.
    /// Types outside this switch send nothing.
    /// </summary>
    public void SendSkipTImeActionLog(bool isSkipAll, string useRuby)
    {
        switch (m_UseRubyType)
        {
            case UseRubyType.skiptime_crops:
                if (Field != null)
                {
                    Field.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_flowers:
                if (m_FlowerBed != null)
                {
                    m_FlowerBed.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_explorer:
                if (m_Explorer != null)
                {
                    m_Explorer.SendSkipTimeActionLog(isSkipAll, useRuby, m_UseRubyType);
                }
                break;
            case UseRubyType.skiptime_fishery:
            case UseRubyType.skiptime_repair_boat:
                if (m_Fishery != null)
                {
                    m_Fishery.SendSkipTimeActionLog(isSkipAll, useRuby, m_UseRubyType);
                }
                break;
            case UseRubyType.skiptime_fruit:
                if (Tree != null)
                {
                    Tree.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_animal:
                if (Animal != null)
                {
                    Animal.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_goods:
            case UseRubyType.skiptime_fishingbait:
                if (FacilityUI != null)
                {
                    FacilityUI.SendSkipTimeActionLog(isSkipAll, useRuby, m_UseRubyType);
                }
                break;
            case UseRubyType.skiptime_visitor:
                if (this.m_OrderLineMenuCat != null)
                {
                    this.m_OrderLineMenuCat.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_visitor_event:
                if (this.m_OrderLineMenuFunassyi != null)
                {
                    this.m_OrderLineMenuFunassyi.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                if (this.m_OrderLineMenuGachapin != null)
                {
                    this.m_OrderLineMenuGachapin.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                if (this.m_OrderLineMenuMukku != null)
                {
                    this.m_OrderLineMenuMukku.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_building:
                if (Facility != null)
                {
                    Facility.SendSkipTimeActionLog(isSkipAll, useRuby, m_UseRubyType);
                }
                if (m_Amuse != null)
                {
                    m_Amuse.SendSkipTimeActionLog(isSkipAll, useRuby, m_UseRubyType);
                }
                break;
            case UseRubyType.skiptime_extendfield:
                if (this.ExtendField != null)
                {
                    this.ExtendField.SendSkipTimeActionLog(isSkipAll, useRuby);
                }
                break;
            case UseRubyType.skiptime_fishingrod:
                if (this.m_FishingRodDialog != null)
                {
                    this.m_FishingRodDialog.SendSkipTimeActionLog(isSkipAll, useRuby, m_TargetItemList[0]);
                }
                break;
        }
    }

    /// <summary>
    /// Only the facility-space purchase has a log here. Every other type is ignored.
    /// </summary>
    public void SendAddFacilityCountActionLog(string useRuby)
    {
        switch ( m_UseRubyType )
        {
            case UseRubyType.extend_facilitybox:
                if (FacilityUI != null)
                {
                    FacilityUI.SendAddSpaceActionLog(useRuby);
                }
                break;
        }
    }

    /// <summary>
    /// Types that get the skip-all button pair in the skiptime layout. skiptime_visitor_event is
    /// not among them, although UseRubyResult's all path has a case for it.
    /// </summary>
    public bool IsSkiptimeAllType(UseRubyType type)
    {
        switch(type) {
            case UseRubyType.skiptime_crops:
            case UseRubyType.skiptime_fruit:
            case UseRubyType.skiptime_animal:
            case UseRubyType.skiptime_goods:
            case UseRubyType.skiptime_visitor:
            case UseRubyType.skiptime_fishingbait:
            case UseRubyType.skiptime_flowers:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Sums the cost of skipping every instance that shares the current target and still has time
    /// left, and updates the button icons from the matches. Fields with 120, 0 and 300 seconds left
    /// add getShortageRubyCount(120) and getShortageRubyCount(300), and the two matches go into the
    /// icon list. Explorer and fishery return 0 without touching icons, as do types not listed.
    /// </summary>
    public int GetSkiptimeAllRubyCount()
    {
        int rubyCount = 0;

        var list = new List<ItemList>();

        switch (m_UseRubyType)
        {
            case UseRubyType.skiptime_crops:
                if (this.Field != null)
                {
                    foreach(var obj in GameController.sInstance.m_FieldBox.transform)
                    {
                        FieldManager m = ((Transform)obj).GetComponent<FieldManager>();
                        if (m != null)
                        {
                            // Instances match by the name of their grow item, compared as strings.
                            if (Field.m_GrowItem.ToString() == m.m_GrowItem.ToString())
                            {
                                int remainTime = m.GetRemainingTime();
                                if (remainTime > 0)
                                {
                                    rubyCount += GameController.getShortageRubyCount(remainTime);
                                    list.Add(m.m_GrowItem);
                                }
                            }
                        }
                    }

                    SetButtonItemSprite(list);
                }
                break;
            case UseRubyType.skiptime_flowers:
                if (this.m_FlowerBed != null)
                {
                    foreach(var obj in GameController.sInstance.m_FlowerBedBox.transform)
                    {
                        FlowerBedManager m = ((Transform)obj).GetComponent<FlowerBedManager>();
                        if (m != null)
                        {
                            if (m_FlowerBed.m_GrowItem.ToString() == m.m_GrowItem.ToString())
                            {
                                int remainTime = m.GetRemainingTime();
                                if (remainTime > 0)
                                {
                                    rubyCount += GameController.getShortageRubyCount(remainTime);
                                    list.Add(m.m_GrowItem);
                                }
                            }
                        }
                    }

                    SetButtonItemSprite(list);
                }
                break;
            case UseRubyType.skiptime_fruit:
                if (this.Tree != null)
                {
                    foreach(var obj in GameController.sInstance.m_ValuableTreeBox.transform)
                    {
                        TreeManager m = ((Transform)obj).GetComponent<TreeManager>();
                        if (m != null)
                        {
                            if (m.m_GrowItem.ToString() == Tree.m_GrowItem.ToString())
                            {
                                int remainTime = m.GetRemainingTime();
                                if (remainTime > 0)
                                {
                                    rubyCount += GameController.getShortageRubyCount(remainTime);
                                    list.Add((ItemList)m.m_GrowItem);
                                }
                            }
                        }
                    }

                    SetButtonItemSprite(list);
                }
                break;
            case UseRubyType.skiptime_animal:
                if (this.Animal != null)
                {
                    // The parent for animals depends on the animal type. Each container's
                    // "GameObject" child holds the animals, filtered again by type.
                    Transform root = null;
                    switch(this.Animal.m_AnimalType) {
                        case AnimalManager.AnimalType.CHICKEN:
                            root = GameController.sInstance.m_ChickenCoopBox.transform;
                            break;
                        case AnimalManager.AnimalType.BEE:
                            root = GameController.sInstance.m_ApiaryBox.transform;
                            break;
                        case AnimalManager.AnimalType.COW:
                            root = GameController.sInstance.m_CowPastureBox.transform;
                            break;
                        case AnimalManager.AnimalType.PIG:
                            root = GameController.sInstance.m_PigPenBox.transform;
                            break;
                    }

                    foreach (var container in root)
                    {
                        var gameObject = ((Transform)container).FindChild("GameObject");
                        if (gameObject != null) {
                            foreach (var obj in gameObject)
                            {
                                var animal = ((Transform)obj).GetComponent<AnimalManager>();
                                if (animal != null && animal.m_AnimalType == this.Animal.m_AnimalType)
                                {
                                    int remainTime = animal.GetRemainingTime();
                                    if (remainTime > 0)
                                    {
                                        rubyCount += GameController.getShortageRubyCount(remainTime);
                                        list.Add((ItemList)animal.m_GrowItem);
                                    }
                                }
                            }
                        }
                    }

                    SetButtonItemSprite(list);
                }
                break;
            case UseRubyType.skiptime_goods:
            case UseRubyType.skiptime_fishingbait:
                if (FacilityUI != null && FacilityUI.m_FacilityManager != null)
                {
                    // The first wait entry is costed from the running item's wait minus elapsed.
                    // Later entries are costed from their own value when it is positive as an int.
                    // Wait 100, elapsed 40 and list [100, 50, 0] give costs for 60 and 50.
                    bool isFirst = true;
                    foreach(float fl in FacilityUI.m_FacilityManager.m_WaitTimeList)
                    {
                        if (isFirst)
                        {
                            rubyCount += GameController.getShortageRubyCount((long)FacilityUI.m_FacilityManager.m_WaitTime - (long)FacilityUI.m_FacilityManager.m_DeltaTime);
                            isFirst = false;
                        }
                        else if ((int)fl > 0)
                        {
                            rubyCount += GameController.getShortageRubyCount((long)fl);
                        }
                    }
                    SetButtonItemSprite(FacilityUI.m_FacilityManager.GetWaitItemList());
                }
                break;
            case UseRubyType.skiptime_visitor:
                if (this.m_OrderLineMenuCat != null)
                {
                    // Normal visitor orders count only while their m_TimeCountFlag is set. The
                    // sign of GetDiffTime on the revisit time is flipped before costing, and each
                    // counted order adds a NYANKO icon entry.
                    List<OrderLineMenuCat> list1 = UIController.GetDialog<OrderLineDialog>("DialogOrderLine").m_NormalOrder;
                    list1.ForEach(delegate(OrderLineMenuCat menu)
                    {
                        if (menu.m_TimeCountFlag)
                        {
                            rubyCount += GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(menu.m_RevisitTime));
                            list.Add(ItemList.NYANKO);
                        }
                    });
                    SetButtonItemSprite(list);
                }
                break;
            case UseRubyType.skiptime_visitor_event:
            {
                if (this.m_OrderLineMenuFunassyi != null)
                {
                    // Each event visitor has a single order in the order line dialog. Its entries
                    // are NONE, which SetButtonItemSprite shows as a clear colour.
                    List<OrderLineMenuFunassyi> list1 = new List<OrderLineMenuFunassyi>();
                    list1.Add(UIController.GetDialog<OrderLineDialog>("DialogOrderLine").m_FunaOrder);

                    list1.ForEach(delegate(OrderLineMenuFunassyi menu)
                    {
                        if (menu.m_TimeCountFlag)
                        {
                            rubyCount += GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(menu.m_RevisitTime));
                            list.Add(ItemList.NONE);
                        }
                    });
                    SetButtonItemSprite(list);
                }
                if (this.m_OrderLineMenuGachapin != null)
                {
                    List<OrderLineMenuGachapin> list1 = new List<OrderLineMenuGachapin>();
                    list1.Add(UIController.GetDialog<OrderLineDialog>("DialogOrderLine").m_GachapinOrder);

                    list1.ForEach(delegate(OrderLineMenuGachapin menu)
                    {
                        if (menu.m_TimeCountFlag)
                        {
                            rubyCount += GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(menu.m_RevisitTime));
                            list.Add(ItemList.NONE);
                        }
                    });
                    SetButtonItemSprite(list);
                }
                if (this.m_OrderLineMenuMukku != null)
                {
                    List<OrderLineMenuMukku> list1 = new List<OrderLineMenuMukku>();
                    list1.Add(UIController.GetDialog<OrderLineDialog>("DialogOrderLine").m_MukkuOrder);

                    list1.ForEach(delegate (OrderLineMenuMukku menu)
                    {
                        if (menu.m_TimeCountFlag)
                        {
                            rubyCount += GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(menu.m_RevisitTime));
                            list.Add(ItemList.NONE);
                        }
                    });
                    SetButtonItemSprite(list);
                }
                break;
            }
            case UseRubyType.skiptime_explorer:
                break;
            case UseRubyType.skiptime_fishery:
            case UseRubyType.skiptime_repair_boat:
                break;
            default:
                return 0;
        }

        return rubyCount;
    }

    /// <summary>
    /// Copies item icons onto the skip buttons. An empty list leaves every icon as it was. Cat
    /// icons get a random colour only while still white, so the repeated refresh from SetTimer
    /// keeps the same colour.
    /// </summary>
    private void SetButtonItemSprite(List<ItemList> itemlist)
    {
        if( itemlist.Count <= 0 ){
            return;
        }

        ItemIconSprite itemSprite = m_SkipTimeButtonList.transform.FindChild("ButtonOK/ItemSprite").GetComponent<ItemIconSprite>();
        exSprite itemSpriteTK = itemSprite.GetComponent<exSprite>();

        // Icon for the single-skip button in the skip-time pair. NONE makes it clear; any other
        // item resets the colour to white first, except cats.
        if (itemlist[0] == ItemList.NONE)
        {
            itemSpriteTK.color = Color.clear;
        }
        else if (itemlist[0] == ItemList.NYANKO)
        {
            if (itemSpriteTK.color == Color.white)
            {
                itemSpriteTK.color = CatLooks.GetRandomCatColor();
            }
            itemSprite.SetSprite(itemlist[0]);
        }
        else
        {
            itemSpriteTK.color = Color.white;
            itemSprite.SetSprite(itemlist[0]);
        }

        // Every item slot under ButtonOKAll is hidden and then sorted by name, so the slots fill
        // in name order. Extra items are dropped: 5 items and 3 slots show the first three.
        var itemSpriteList = new List<ItemIconSprite>();
        foreach( Transform btn in m_SkipTimeButtonList.transform.FindChild("ButtonOKAll/Items") ){
            ItemIconSprite itemSprite2 = btn.GetComponent<ItemIconSprite>();
            if (itemSprite2 != null)
            {
                itemSpriteList.Add(itemSprite2);
                itemSprite2.gameObject.SetActive(false);
            }
        }
        itemSpriteList.Sort((a, b) => string.Compare(a.name, b.name));

        for (int i = 0, GUIManagerNUM = itemlist.Count; i < GUIManagerNUM; i++)
        {
            if (i >= itemSpriteList.Count){
                break;
            }

            exSprite itemSpriteTK2 = itemSpriteList[i].GetComponent<exSprite>();
            if (itemlist[i] == ItemList.NYANKO)
            {
                if (itemSpriteTK2.color == Color.white)
                {
                    itemSpriteTK2.color = CatLooks.GetRandomCatColor();
                }
            }
            else
            {
                itemSpriteTK2.color = Color.white;
            }

            itemSpriteList[i].SetSprite(itemlist[i]);
            itemSpriteList[i].gameObject.SetActive(true);
        }

        {
            // The single-skip list's button gets the same first-item icon rule as the skip-time
            // pair.
            var itemSprite3 = m_SkipTimeSingleButtonList.transform.FindChild("ButtonOK/ItemSprite").GetComponent<ItemIconSprite>();
            exSprite itemSpriteTK2 = itemSprite3.GetComponent<exSprite>();

            if (itemlist[0] == ItemList.NONE)
            {
                itemSpriteTK2.color = Color.clear;
            }
            else if (itemlist[0] == ItemList.NYANKO)
            {
                if (itemSpriteTK2.color == Color.white)
                {
                    itemSpriteTK2.color = CatLooks.GetRandomCatColor();
                }
                itemSprite3.SetSprite(itemlist[0]);
            }
            else
            {
                itemSpriteTK2.color = Color.white;
                itemSprite3.SetSprite(itemlist[0]);
            }
        }
    }
    /// <summary>
    /// Clears every manager reference, including the fishery, so SetTimer's chain and the result
    /// switches see only what the next SetDialog assigns.
    /// </summary>
    private void ResetAllManager()
    {
        Field = null;
        m_FlowerBed = null;
        m_Explorer = null;
        Animal = null;
        Tree = null;
        Facility = null;
        FacilityUI = null;
        m_Amuse = null;
        m_OrderLineMenuCat = null;
        m_OrderLineMenuFunassyi = null;
        m_OrderLineMenuGachapin = null;
        m_OrderLineMenuMukku = null;
        this.OrderUserItem = null;
        this.ExtendField = null;
        this.ExtendBuilding = null;
        m_FishingRodDialog = null;
        m_Fishery = null;
    }

    /// <summary>
    /// Always reports money as enabled while this dialog is open.
    /// </summary>
    public override bool IsMoneyEnable(){
        return true;
    }
}
