using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials in the Boot scene as the start builds it: each starts where its trigger fires and
/// goes step by step; a button outside the current step is ignored; progress survives a reload;
/// the server's skip list skips a tutorial.
/// </summary>
public class TutorialTests
{
	// The boot as the start runs it on the data folder dir, then the player on the island with the
	// skip list loaded.
	static void Boot(string dir, System.Action<GameServer.ServerState> server = null)
	{
		GameHost.Begin(dir);
		if (server != null)
		{
			server(GameHost.Server.State);
		}
		EngineHost.LoadLevel("Boot");
		if (GameHost.RunUntilTitleOpen(300))
		{
			GameHost.Tap(GameObject.Find("Title/Start"));
			EngineHost.RunUntil(() => BootController.sInstance == null || BootController.sInstance.m_opening == null, 300);
		}
		Assert.True(GameHost.RunUntil(() => SaveDataManager.GetLoadFinishFlag() && TutorialSkipController.I.m_HasServerParamLoaded, 300));
		GameHost.RunFrames(5);
	}

	static TutorialBase Running(string name)
	{
		return TutorialController.sRunning.FirstOrDefault(t => t != null && t.Name == name);
	}

	// The fishing point repaired by play; a cast tapped on it with no bait left (or with the rod fished
	// until it broke) shows the caution, which the player's finger closes.
	static void CloseCaution(bool emptyBait)
	{
		FishingController fishing = FishingController.sInstance;
		if (!fishing.HasExtended())
		{
			FishingTests.ExtendFirstArea();
			FishingTests.RepairFishingPoint();
			CookBait();
		}
		if (!emptyBait)
		{
			int uses = fishing.m_RodList[FishingController.GetEquipRod().ToString()].count;
			PlayerController.AddItemCount(ItemList.FISHBAIT1, uses);
			FishingTests.Fish(fishing, uses);
		}
		FishingTests.CastByTap(fishing, ItemList.FISHBAIT1);
		CautionDialog caution = UIController.GetDialog<CautionDialog>("DialogCaution");
		Assert.True(GameHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 60), "caution");
		GameHost.Tap(caution.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !caution.gameObject.activeSelf, 60));
	}

	// The bait factory's tutorial, which follows the repair, played: the factory tapped, a bait cooked
	// from materials given and its time skipped with rubies, its last speech tapped away; the bait
	// taken from the factory and fished with until none is left.
	static void CookBait()
	{
		ItemListParam.InnerClass bait = GameController.GetItemParam(ItemList.FISHBAIT1);
		PlayerController.AddItemCount(bait.Material_0, bait.MaterialCount_0);
		PlayerController.AddItemCount(ItemList.NYANKO, 1 - PlayerController.GetFreeCatCount());
		FieldTests.GiveRubies(100);
		ProcessingFacilityManager factory = GameController.GetFacilityTransform("FISHBAITFACTORY").GetComponent<ProcessingFacilityManager>();
		FishingTests.FieldTap(factory.gameObject);
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		GameHost.Tap(popup.m_MenuItemButton[factory.m_ItemMenuList.IndexOf(ItemList.FISHBAIT1)]);
		GameHost.Tap(popup.transform.Find("Infos/Goods/CookButton").gameObject);
		GameHost.Tap(popup.m_ReserveShortTimeBtn);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(GameHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(useRuby.transform.Find("SkipTimeButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => factory.GetCompletionItemCount() > 0 && !useRuby.gameObject.activeSelf, 300));
		if (popup.gameObject.activeSelf) GameHost.Tap(popup.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CloseButton").gameObject);
		FieldTests.TapSpeech();
		Assert.True(TutorialController.IsTutorialEnd("FishingCreateBait"));
		FishingTests.FieldTap(factory.gameObject);
		Assert.True(GameHost.RunUntil(() => PlayerController.GetItemCount(ItemList.FISHBAIT1) > 0, 120));
		FishingTests.Fish(FishingController.sInstance, PlayerController.GetItemCount(ItemList.FISHBAIT1));
	}

	// The speech of the step shows; a tap closes it.
	static string TapSpeech()
	{
		Assert.True(GameHost.RunUntil(() => TutorialController.sInstance.GetSpeech() != null, 300), "speech");
		GameObject speech = TutorialController.sInstance.GetSpeech();
		string text = speech.transform.Find("Text").GetComponent<TextMesh>().text;
		GameHost.Tap(speech);
		GameHost.RunFrames(2);
		return text;
	}

	static int Progress(string name)
	{
		TutorialBase t = Running(name);
		Assert.NotNull(t);
		return (int)t.GetType().GetProperty("Progress").GetValue(t);
	}

	// The tutorial starts (its trigger fired) and shows its first speech, which the player closes.
	static void Starts(string name, string speech)
	{
		Assert.True(GameHost.RunUntil(() => Running(name) != null, 30), name);
		Assert.Equal(GameString.GetString(speech), TapSpeech());
	}

	// Its last speech shows and closes: the tutorial is done.
	static void Ends(string name, string speech)
	{
		Assert.Equal(GameString.GetString(speech), TapSpeech());
		Assert.Null(Running(name));
		Assert.True(TutorialController.IsTutorialEnd(name));
	}

	// Fishing experience, as fishing earns it, up to fishing level 4, from which visitors bring fishing
	// orders; the first such visitor comes to the line, its memo in the HUD's order line sent away by its button.
	static void SendAwayAFishingOrder()
	{
		FishingController.sInstance.AddExpWithUpdateUI(FishingTests.ExpTo(4));
		OrderList orders = GameController.sInstance.m_OrderList;
		System.Func<GameObject, bool> fishing = c => orders.IsFishingOrder(c.GetComponent<OrderShopCharaManager>().m_OrderId)
			&& c.GetComponent<OrderShopCharaManager>().m_CharaState == OrderShopCharaManager.State.WAITSHOP;
		Assert.True(GameHost.RunUntil(() => ShopLineManager.sInstance.m_VisitCats.Any(fishing), 1800), "fishing visitor");
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag && Singleton<DialogManager>.I.ForefrontPanel == null, 300));
		OrderLineDialog line = UIController.GetDialog<OrderLineDialog>("DialogOrderLine");
		GameHost.Tap(GameObject.Find("UI/OrderLine"));	// (the shop button beside it pulses under the tutorial's arrow)
		Assert.True(GameHost.RunUntil(() => line.GetState() == PanelState.OPENED, 90), "order line");
		OrderLineMenuCat memo = line.m_NormalOrder.First(m => m.gameObject.activeSelf && m.m_Manager != null && fishing(m.m_Manager.gameObject));
		// the memos beyond the third are dragged in from the right
		Transform bye = memo.transform.Find("ButtonByeBye");
		for (int i = 0; i < 6 && UIController.sInstance.m_UICamera.WorldToScreenPoint(bye.position).x > 1000f; i++)
		{
			ShopFinger.Drag(new Vector3(800f, 400f, 0f), new Vector3(500f, 400f, 0f));
			GameHost.RunFrames(30);
		}
		GameHost.Tap(bye.gameObject);
		Assert.True(GameHost.RunUntil(() => !line.gameObject.activeSelf, 90));
	}

	// Nothing runs on a first run; the empty-bait caution starts FishingLostBait, whose speech sends
	// the player to the bait factory; there the tutorial ends. The order tutorial starts after the
	// first fishing order (sent away from the order line) and holds the order items while it runs.
	[Fact]
	public void TutorialsStartWhereTheirTriggersFireAndGoStepByStep()
	{
		Boot(TestWorld.Begin());
		GameHost.RunFrames(20);
		Assert.Empty(TutorialController.sRunning);
		Assert.False(TutorialController.IsTutorialEnd("FishingLostBait"));

		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		Assert.Equal(GameString.GetString("SPEECH_LOSTBAIT1"), TapSpeech());
		Assert.Equal(1, Progress("FishingLostBait"));
		FishingTests.OpenAndCloseFacility("FISHBAITFACTORY");
		Assert.Equal(GameString.GetString("SPEECH_LOSTBAIT2"), TapSpeech());
		Assert.Null(Running("FishingLostBait"));
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));

		CloseCaution(false);
		Assert.True(GameHost.RunUntil(() => Running("FishingRepairRod") != null, 30));
		TapSpeech();
		Assert.Equal(1, Progress("FishingRepairRod"));
		Assert.True(UIController.sInstance.m_ShopIcon.transform.GetComponentsInChildren<Transform>().Any(t => t.name == "TutorialUIArrow"), "arrow on the shop button");

		SendAwayAFishingOrder();
		Assert.True(GameHost.RunUntil(() => Running("FishingOrderComplete") != null, 30));
		Assert.True(TutorialController.PlayingOrderTutorial());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The fishery tutorial starts once the harbour is repaired; the explorer tutorial when the player
	// reaches the cave's level (its broken cave on the island).
	[Fact]
	public void ExplorerAndFisheryTutorialsStartWhereTheirPlacesOpen()
	{
		Boot(TestWorld.Begin());
		Assert.Null(Running("LetsExplorer"));
		Assert.Null(Running("LetsFishery"));
		FishingTests.OpenFishery();
		Assert.True(GameHost.RunUntil(() => Running("LetsFishery") != null, 30));
		Assert.Null(Running("LetsExplorer"));
		FieldTests.RaiseLevel(GameController.GetItemParam(ItemList.EXPLORERCAVE).UnLockLevel);	// its speech tapped away
		Assert.True(GameHost.RunUntil(() => Running("LetsExplorer") != null, 30));
	}

	// A button or event outside the current step changes nothing.
	[Fact]
	public void AButtonOutsideTheCurrentStepIsIgnored()
	{
		Boot(TestWorld.Begin());
		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		GameObject factory = GameController.GetFacilityTransform("FISHBAITFACTORY").gameObject;
		Vector3 onScreen = FieldTests.ObjScreen(factory);	// beside the fishing point: no drag, which would close the speech
		Assert.True(onScreen.x > 0 && onScreen.x < Screen.width && onScreen.y > 0 && onScreen.y < Screen.height);
		FieldTests.Tap(factory);	// while the speech shows
		Assert.Equal(0, Progress("FishingLostBait"));
		TapSpeech();
		ShopDialog shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "BAKERY"));
		ShopFinger.Tap(shop, "CloseButton");	// the shopkeeper's speech, then the shop
		ShopFinger.Tap(shop, "CloseButton");
		Assert.True(GameHost.RunUntil(() => !shop.gameObject.activeSelf, 90));
		FishingTests.FieldTap(ExplorerController.sInstance.m_BrokenExplorerCave.gameObject);
		GameHost.RunFrames(5);
		Assert.Equal(1, Progress("FishingLostBait"));
	}

	// Left at the bait factory step, the tutorial resumes there after a reload, without its trigger.
	[Fact]
	public void ProgressSurvivesSaveAndLoad()
	{
		string dir = TestWorld.Begin();
		Boot(dir);
		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		TapSpeech();
		Assert.Equal(1, Progress("FishingLostBait"));
		SaveDataManager.Save();
		PlayerPrefs.Save();

		Boot(dir);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		Assert.Equal(1, Progress("FishingLostBait"));
		FishingTests.OpenAndCloseFacility("FISHBAITFACTORY");
		TapSpeech();
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));
	}

	// A tutorial on the server's skip list (-99999: every user) never runs and counts as done.
	[Fact]
	public void TheSkipListSkipsIt()
	{
		Boot(TestWorld.Begin(), s => s.TutorialSkips["FishingLostBait"] = new System.Collections.Generic.List<int> { -99999 });
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));
		Assert.False(TutorialController.IsTutorialEnd("FishingRepairRod"));
		CloseCaution(true);
		GameHost.RunFrames(30);
		Assert.Null(Running("FishingLostBait"));
		Assert.Null(TutorialController.sInstance.GetSpeech());
	}

	// From the fishing level on, the broken fishing point's tutorial waits for the tap on it; once it
	// is done, the bait factory's has the player open the factory and cook a bait.
	[Fact]
	public void FishingPointAndBaitFactoryTutorials()
	{
		Boot(TestWorld.Begin());
		FieldTests.RaiseLevel(FishingController.sInstance.m_TutorialParam.UnlockLevel);	// its first speech tapped away
		Assert.NotNull(Running("LetsFishing"));
		FishingTests.FieldTap(FishingController.sInstance.m_BrokenFishingPoint);
		Ends("LetsFishing", "SPEECH_LETSFISHING2");

		Starts("FishingCreateBait", "SPEECH_CREATEBAIT1");
		ProcessingFacilityManager factory = GameController.GetFacilityTransform("FISHBAITFACTORY").GetComponent<ProcessingFacilityManager>();
		FishingTests.FieldTap(factory.gameObject);
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal((int)Tutorial_FishingCreateBait.StateList.TapCook, Progress("FishingCreateBait"));
		ItemListParam.InnerClass bait = GameController.GetItemParam(ItemList.FISHBAIT1);
		PlayerController.AddItemCount(bait.Material_0, bait.MaterialCount_0);
		PlayerController.AddItemCount(ItemList.NYANKO, 1 - PlayerController.GetFreeCatCount());
		GameHost.Tap(popup.m_MenuItemButton[factory.m_ItemMenuList.IndexOf(ItemList.FISHBAIT1)]);
		GameHost.Tap(popup.transform.Find("Infos/Goods/CookButton").gameObject);
		Assert.Contains(ItemList.FISHBAIT1, factory.GetWaitItemList());
		GameHost.Tap(popup.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CloseButton").gameObject);
		Ends("FishingCreateBait", "SPEECH_CREATEBAIT2");
		Assert.Empty(EngineHost.Exceptions);
	}

	// With a flower bed on the island from its level on, the flower tutorial waits for the bed to be
	// opened; with a florist, the florist's waits for its menu. Both are bought in the shop and placed
	// by the finger; the florist's building is skipped with rubies.
	[Fact]
	public void FlowerBedAndFloristTutorials()
	{
		Boot(TestWorld.Begin());
		FieldTests.RaiseLevel(GameController.GetItemParam(ItemList.FLORIST).UnLockLevel);	// the fishing point's speech tapped away
		PlayerController.AddMoney(100000, false);
		FieldTests.GiveRubies(100);
		ObjectManager bed = FieldTests.BuyFromShop("FLOWERBED");
		Starts("LetsFlower", "SPEECH_LETSFLOWER1");
		FieldTests.PlaceAndDecide(bed, FieldTests.FreeCellOnScreen(bed));
		FishingTests.FieldTap(bed.gameObject);
		Assert.True(UIController.sInstance.m_FlowerBedPopUp.activeSelf);
		// a finger down on the island closes the popup; the last speech, which waits for that, shows
		// under it and the finger, moved onto it, lifts
		Input.SetMouse(new Vector3(900f, 320f, 0f), true);
		Ends("LetsFlower", "SPEECH_LETSFLOWER2");
		Assert.False(Tutorial_LetsFlower.HasTappedFlowerBed);

		ObjectManager florist = FieldTests.BuyFromShop("FLORIST");
		Starts("Florist", "SPEECH_FLORIST1");
		FieldTests.PlaceAndDecide(florist, FieldTests.FreeCellOnScreen(florist));
		ProcessingFacilityManager facility = florist.GetComponent<ProcessingFacilityManager>();
		Assert.True(facility.IsBuilding);
		FieldTests.SkipWithRubies(florist.gameObject);
		Assert.True(GameHost.RunUntil(() => facility.CheckBuildingCompletionFlag() && TouchController.m_TouchableFlag, 150));
		FishingTests.FieldTap(florist.gameObject);	// its opening
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
		FishingTests.FieldTap(florist.gameObject);
		Assert.True(ProcessingFacilityUI2.sInstance.gameObject.activeSelf);
		GameHost.Tap(ProcessingFacilityUI2.sInstance.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CloseButton").gameObject);
		Ends("Florist", "SPEECH_FLORIST2");
		Assert.False(Tutorial_Florist.HasOpenFloristMenu);
		Assert.Empty(EngineHost.Exceptions);
	}

	// After the fishery tutorial (its first trip played), the next boat's fishing level sends the player to the
	// shop's boats until the new boat is tapped. (The repair tutorial of a broken boat is played in
	// FishingTests.FisheryTripBringsFishAndWearsTheBoat.)
	[Fact]
	public void FisheryBoatTutorials()
	{
		Boot(TestWorld.Begin());
		FisheryManager manager = FisheryManager.sInstance;
		FishingTests.Trip(manager, FishingTests.OpenFishery().Find("FisheryHarbor/SelectBoatButton").gameObject);
		Assert.True(TutorialController.IsTutorialEnd("LetsFishery"));
		FishingController fishing = FishingController.sInstance;
		fishing.AddExpWithUpdateUI(FishingTests.ExpTo(FisheryController.sInstance.GetBoatParamByName(ItemList.FISHERYBOAT2).UnlockFishingLevel) - 1);	// the next fish makes the boat's level
		PlayerController.AddItemCount(ItemList.FISHBAIT1, 1);
		Assert.Equal("DialogFishingLevelUp", FishingTests.Fish(fishing, 1).Single());
		Starts("LevelUpFishery", "CAPTAINSPEECH_LEVELUPFISHERY1");
		ShopDialog shop = ShopFinger.OpenShop();
		Assert.Equal((int)Tutorial_LevelUpFishery.StateList.TapNewBoat, Progress("LevelUpFishery"));
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "FISHERYBOAT2"));
		Assert.Equal((int)Tutorial_LevelUpFishery.StateList.Speech2, Progress("LevelUpFishery"));
		GameObject close = shop.GetComponentsInChildren<ButtonManager>(true).First(b => b.name == "CloseButton").gameObject;
		GameHost.Tap(close);	// the boat's speech
		GameHost.Step();
		GameHost.Tap(close);	// the shop
		Ends("LevelUpFishery", "CAPTAINSPEECH_LEVELUPFISHERY2");
		Assert.Empty(EngineHost.Exceptions);
	}

	// The first visit to the accessory shop from its building: the tailor points at the ribbon's
	// mannequin and the tutorial ends when the player tries it on.
	[Fact]
	public void AccessoryShopTutorial()
	{
		Boot(TestWorld.Begin(), s =>
		{
			lock (s)
			{
				s.EventParameters["SHOP_ACCESSORY"] = new[] { new System.Collections.Generic.Dictionary<string, object> { { "id", 1480 }, { "isBuyable", true }, { "rem", 1e9 } } };
				s.EventParameters["ACCESSORY_HEAD_SPACE"] = new[] { new System.Collections.Generic.Dictionary<string, object> { { "items", new[] { 1480 } } } };
			}
		});
		GameObject obj = AccessoryShopBuiltTests.BuildShop();
		Assert.True(GameHost.RunUntil(() => CatController.GetAllCat().Any(), 300));
		Assert.Null(Running("BuyAccessoryShop"));

		FieldTests.Focus(obj);
		FieldTests.Tap(obj);
		Starts("BuyAccessoryShop", "TAILORSPEECH_ACCESSORY1");
		GameObject shop = UIController._GetDialog("DialogAccessoryShop");
		Assert.True(shop.activeSelf);
		Assert.True(Tutorial_BuyAccessoryShop.m_IsAutoScrollRequest);
		GameObject ribbon = shop.GetComponentsInChildren<ButtonManager>().First(b => b.name == "HEADPART_1480").gameObject;
		AccessoryShopBuiltTests.IntoView(ribbon);
		GameHost.Tap(ribbon);
		Ends("BuyAccessoryShop", "TAILORSPEECH_ACCESSORY2");
		Assert.False(Tutorial_BuyAccessoryShop.m_IsAutoScrollRequest);
		Assert.False(Tutorial_BuyAccessoryShop.HasTappedAmuse);
		Assert.Empty(EngineHost.Exceptions);
	}
}
