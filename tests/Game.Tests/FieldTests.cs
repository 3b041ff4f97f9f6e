using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The island field (jobs C1-C13): taps and drags on the player's own island through TouchController,
/// as the start boots the game.
/// </summary>
public class FieldTests : System.IDisposable
{
	#region scene

	public void Dispose() { LeaveFriendIsland(); }

	/// A visit left over would show the friend's island to the next boot.
	static void LeaveFriendIsland()
	{
		typeof(FriendIslandController).GetField("m_In", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		SaveDataManager.FriendSaveData = null;
	}

	/// The boot as the start runs it, then the player on the island; the data folder.
	internal static string Boot()
	{
		string dir = TestWorld.Begin();
		Start(dir);
		return dir;
	}

	static void Start(string dir)
	{
		LeaveFriendIsland();
		GameHost.Begin(dir);
		EngineHost.LoadLevel("Boot");
		StartFromTitle();
		Assert.NotNull(GameController.sInstance);
	}

	/// The app quit (it saves) and started again on the same data folder.
	internal static void Restart(string dir)
	{
		Application.Quit();
		GameHost.Step();
		Start(dir);
	}

	/// The title's Start, then the island until it takes touches.
	static void StartFromTitle()
	{
		if (GameHost.RunUntilTitleOpen(300))
		{
			GameHost.Tap(GameObject.Find("Title/Start"));
			EngineHost.RunUntil(() => BootController.sInstance == null || BootController.sInstance.m_opening == null, 300);
		}
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 600));
		EngineHost.RunFrames(10);
	}

	#endregion

	#region the player's finger

	static Vector3 GameScreen(Vector3 world) { return TouchController.sInstance.m_GameCamera.WorldToScreenPoint(world); }
	static Vector3 UIScreen(Transform ui) { return UIController.sInstance.m_UICamera.WorldToScreenPoint(ui.position); }

	/// Where a finger taps an object on the island: the middle of its tap box.
	static Vector3 ObjScreen(GameObject obj)
	{
		BoxCollider box = obj.GetComponent<BoxCollider>();
		return GameScreen(box != null ? box.bounds.center : obj.transform.position);
	}

	/// The camera scrolled so that obj is in the lower left of the screen (clear of the HUD).
	internal static void Focus(GameObject obj)
	{
		Transform cam = TouchController.sInstance.m_GameCamera.transform;
		cam.position = new Vector3(obj.transform.position.x + 5f, obj.transform.position.y + 5f, cam.position.z);
		EngineHost.Step();
	}

	static void Down(Vector3 screen) { Input.SetMouse(screen, true); EngineHost.Step(); }
	static void Move(Vector3 screen) { Input.SetMouse(screen, true); EngineHost.Step(); }
	static void Up(Vector3 screen) { Input.SetMouse(screen, false); EngineHost.Step(); }
	internal static void Tap(GameObject obj) { Vector3 p = ObjScreen(obj); Down(p); Up(p); EngineHost.Step(); }

	/// Drags a popup icon along the given screen points and lets it go at the last.
	static void DragIcon(Transform icon, params Vector3[] path)
	{
		Vector3 from = UIScreen(icon);
		Down(from);
		Vector3 last = from;
		foreach (Vector3 p in path)
		{
			for (int i = 1; i <= 4; i++) Move(Vector3.Lerp(last, p, i / 4f));
			last = p;
		}
		Up(last);
		EngineHost.Step();
	}

	#endregion

	static FieldManager[] Fields()
	{
		return GameController.sInstance.m_FieldBox.GetComponentsInChildren<FieldManager>();
	}

	static Transform PopUpIcon(GameObject popup, string name) { return popup.transform.Find(name); }

	// A new island has free land on its open strip; saved and loaded again, the land is still free
	// and no crop field has been added on it.
	[Fact]
	public void FreeLandStaysFreeAfterReload()
	{
		Boot();
		int free = MapController.GetEmptyMapId().Count;
		int fields = Fields().Length;
		Assert.True(free > 0);
		SaveDataManager.Save();
		EngineHost.LoadLevel("Boot");
		StartFromTitle();

		Assert.Equal(fields, Fields().Length);
		// (a star rock may have come back on a free cell)
		Assert.InRange(MapController.GetEmptyMapId().Count, free - 3, free);
	}

	// C1: a tap on an empty field opens the seeds; a seed let go plants that field, using one seed.
	[Fact]
	public void SeedOnOneFieldPlantsIt()
	{
		Boot();
		FieldManager field = Fields()[0];
		PlayerController.AddItemCount(ItemList.WHEAT, 5 - PlayerController.GetItemCount(ItemList.WHEAT));
		Tap(field.gameObject);
		GameObject popup = UIController.sInstance.m_HarvestPopUp;
		Assert.True(popup.activeSelf);

		Transform wheat = PopUpIcon(popup, "WHEAT");
		DragIcon(wheat, UIScreen(wheat));

		Assert.Equal(FieldManager.FieldState.WithCrops, field.m_State);
		Assert.Equal(ItemList.WHEAT, field.m_GrowItem);
		Assert.Equal(4, PlayerController.GetItemCount(ItemList.WHEAT));
		Assert.False(popup.activeSelf);
	}

	// C1: a seed dragged over several empty fields plants each of them, one seed each.
	[Fact]
	public void SeedDraggedOverFieldsPlantsEach()
	{
		Boot();
		FieldManager[] fields = Fields();
		PlayerController.AddItemCount(ItemList.WHEAT, 10 - PlayerController.GetItemCount(ItemList.WHEAT));
		Tap(fields[0].gameObject);
		Transform wheat = PopUpIcon(UIController.sInstance.m_HarvestPopUp, "WHEAT");
		DragIcon(wheat, fields.Select(f => ObjScreen(f.gameObject)).ToArray());

		Assert.All(fields, f => Assert.Equal(FieldManager.FieldState.WithCrops, f.m_State));
		Assert.Equal(10 - fields.Length, PlayerController.GetItemCount(ItemList.WHEAT));
	}

	// C1 check: without seeds nothing is planted and the empty-crops caution opens.
	[Fact]
	public void NoSeedsShowsEmptyCrops()
	{
		Boot();
		FieldManager field = Fields()[0];
		PlayerController.AddItemCount(ItemList.WHEAT, -PlayerController.GetItemCount(ItemList.WHEAT));
		Tap(field.gameObject);
		Transform wheat = PopUpIcon(UIController.sInstance.m_HarvestPopUp, "WHEAT");
		DragIcon(wheat, UIScreen(wheat));

		Assert.Equal(FieldManager.FieldState.NONE, field.m_State);
		GameObject caution = UIController._GetDialog("DialogCaution");
		Assert.True(caution != null && caution.activeSelf, "caution dialog");
	}

	// C1 check: with no free cat (and none farming that crop) nothing is planted and the cat caution opens.
	[Fact]
	public void NoFreeCatShowsCatCaution()
	{
		Boot();
		FieldManager field = Fields()[0];
		PlayerController.AddItemCount(ItemList.WHEAT, 5);
		PlayerController.AddItemCount(ItemList.NYANKO, -PlayerController.GetItemCount(ItemList.NYANKO));
		Tap(field.gameObject);
		Transform wheat = PopUpIcon(UIController.sInstance.m_HarvestPopUp, "WHEAT");
		DragIcon(wheat, UIScreen(wheat));

		Assert.Equal(FieldManager.FieldState.NONE, field.m_State);
		GameObject caution = UIController._GetDialog("DialogCaution");
		Assert.True(caution != null && caution.activeSelf, "caution dialog");
	}

	// C2: a growing field shows the meter with the time left; ripe, a tap harvests two and the
	// field is empty again.
	[Fact]
	public void GrowMeterThenHarvest()
	{
		Boot();
		FieldManager field = Fields()[0];
		PlayerController.AddItemCount(ItemList.WHEAT, 1);
		field.CheckType("WHEAT");
		int wheat = PlayerController.GetItemCount(ItemList.WHEAT);
		Tap(field.gameObject);
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf);
		Assert.Same(field, meter.Farm);
		Assert.Matches("^0[12]:[0-5][0-9]$", meter.m_Timer.text);

		Assert.True(EngineHost.RunUntil(() => field.m_State == FieldManager.FieldState.Harvest, 30 * 130));
		int exp = PlayerController.GetExperience() + PlayerController.GetLevel() * 100000;
		Tap(field.gameObject);
		Assert.Equal(wheat + 2, PlayerController.GetItemCount(ItemList.WHEAT));
		Assert.Equal(FieldManager.FieldState.NONE, field.m_State);
		Assert.True(PlayerController.GetExperience() + PlayerController.GetLevel() * 100000 > exp);
	}

	static ObstacleTreeManager OpenTree()
	{
		ObstacleTreeManager tree = GameController.sInstance.m_TreeBox.GetComponentsInChildren<ObstacleTreeManager>()
			.First(t => t.GetComponent<MeshCollider>().enabled);
		Focus(tree.gameObject);
		return tree;
	}

	static void SetCount(ItemList item, int count)
	{
		PlayerController.AddItemCount(item, count - PlayerController.GetItemCount(item));
	}

	// C5: the axe dragged onto a tree uses one axe; a cat fells it and its cell is free.
	[Fact]
	public void AxeFellsTree()
	{
		Boot();
		ObstacleTreeManager tree = OpenTree();
		int mapId = tree.GetComponent<ObjectManager>().m_MapId;
		SetCount(ItemList.AX, 2);
		Tap(tree.gameObject);
		Assert.True(UIController.sInstance.m_AXPopUp.activeSelf);
		DragIcon(PopUpIcon(UIController.sInstance.m_AXPopUp, "AX"), ObjScreen(tree.gameObject));

		Assert.Equal(1, PlayerController.GetItemCount(ItemList.AX));
		Assert.True(EngineHost.RunUntil(() => tree == null, 30 * 10));
		Assert.Equal((int)ItemList.FIELD, MapController.m_MapGrid[mapId].m_ObjectType);
	}

	// C5 check: without an axe the tree stays and the tool caution opens.
	[Fact]
	public void NoAxeShowsToolShortage()
	{
		Boot();
		ObstacleTreeManager tree = OpenTree();
		SetCount(ItemList.AX, 0);
		Tap(tree.gameObject);
		DragIcon(PopUpIcon(UIController.sInstance.m_AXPopUp, "AX"), ObjScreen(tree.gameObject));

		Assert.True(tree.GetComponent<MeshCollider>().enabled);
		EngineHost.RunFrames(30 * 5);
		Assert.True(tree != null);
		Assert.True(UIController._GetDialog("DialogCaution").activeSelf);
	}

	// C5, C6: a star rock spawned on an empty cell; the pickaxe breaks it, its present is given and
	// shown, the cell is free and the respawn clock starts.
	[Fact]
	public void PickaxeBreaksStarRock()
	{
		Boot();
		GameController game = GameController.sInstance;
		int before = game.m_StarRockBox.transform.childCount;
		int mapId = game.SetUpStarRock(new System.Collections.Generic.List<int>(MapController.GetEmptyMapId()), 1, new RockstarMasterModel())[0];
		Assert.Equal(before + 1, game.m_StarRockBox.transform.childCount);
		RockManager rock = game.m_StarRockBox.GetComponentsInChildren<RockManager>().First(r => r.GetComponent<ObjectManager>().m_MapId == mapId);
		Assert.Equal((int)ItemList.ROCKSTAR, MapController.m_MapGrid[mapId].m_ObjectType);
		GameController.SetStarRockTime(0);
		SetCount(ItemList.PICKAX, 1);
		int money = PlayerController.GetMoney();
		int boxCount = PlayerController.GetCountInBox(ItemList.ROCKSTARDECO);
		ItemList present = rock.m_RockStarItem;
		int presentCount = PlayerController.GetItemCount(present);

		Focus(rock.gameObject);
		Tap(rock.gameObject);
		Assert.True(UIController.sInstance.m_PickaxPopUp.activeSelf);
		DragIcon(PopUpIcon(UIController.sInstance.m_PickaxPopUp, "PICKAX"), ObjScreen(rock.gameObject));
		Assert.Equal(0, PlayerController.GetItemCount(ItemList.PICKAX));
		Assert.True(EngineHost.RunUntil(() => rock == null, 30 * 10));

		Assert.Equal((int)ItemList.FIELD, MapController.m_MapGrid[mapId].m_ObjectType);
		Assert.True(UIController._GetDialog("DialogRockStarItem").activeSelf);
		Assert.True(PlayerController.GetMoney() > money || PlayerController.GetCountInBox(ItemList.ROCKSTARDECO) > boxCount
			|| PlayerController.GetItemCount(present) > presentCount);
		Assert.NotEqual(0L, GameController.GetStarRockTime());
	}

	/// A cushion bought as the shop's item does it: the shop open, the item taken, the shop closed.
	static ObjectManager BuyCushion()
	{
		UIController.OpenDialog("DialogSHOP");
		ShopDialog shop = UIController.GetDialog<ShopDialog>("DialogSHOP");
		Assert.True(EngineHost.RunUntil(() => shop.GetState() == PanelState.OPENED, 90));
		ObjectManager obj = GameController.sInstance.ItemPurchase(ItemList.APPLECUSHION);
		UIController.CloseDialog("DialogSHOP", null);
		EngineHost.Step();
		Assert.True(TouchController.GetMovingModeFlag());
		return obj;
	}

	/// Drags the moving object onto the cell mapId.
	static void DragTo(ObjectManager obj, int mapId)
	{
		Vector3 from = ObjScreen(obj.gameObject);
		Vector3 to = GameScreen(MapController.m_MapGrid[mapId].m_MapPoint);
		Down(from);
		for (int i = 1; i <= 4; i++) Move(Vector3.Lerp(from, to, i / 4f));
		Up(to);
		EngineHost.Step();
	}

	static void Decide()
	{
		GameHost.Tap(AssistButtons.sInstance.m_DecideButton);
		EngineHost.Step();
	}

	// C7: a bought decoration moved onto a taken cell shows FIELDCAUTION4 and stays in moving mode;
	// on a free cell it is placed and paid for then.
	[Fact]
	public void BoughtObjectIsPlacedAndPaidOnDecide()
	{
		Boot();
		int price = GameController.GetCoinPrice(ItemList.APPLECUSHION);
		PlayerController.AddMoney(1000);
		int money = PlayerController.GetMoney();
		ObjectManager obj = BuyCushion();
		int taken = Fields()[0].GetComponent<ObjectManager>().m_MapId;
		Focus(Fields()[0].gameObject);
		DragTo(obj, taken);
		Decide();
		Assert.True(TouchController.GetMovingModeFlag());
		Assert.Equal(money, PlayerController.GetMoney());
		Assert.Contains(GameController.sInstance.m_GameTextBox.GetComponentsInChildren<TextMesh>(),
			t => t.text == GameString.GetString("FIELDCAUTION4"));

		int free = MapController.GetEmptyMapId().First(id => System.Math.Abs(id - taken) > 60);
		Focus(obj.gameObject);
		DragTo(obj, free);
		Decide();
		Assert.False(TouchController.GetMovingModeFlag());
		Assert.Equal((int)ItemList.APPLECUSHION, MapController.m_MapGrid[free].m_ObjectType);
		Assert.Equal(money - price, PlayerController.GetMoney());
	}

	// C7 check: short of money the decide opens the money caution with the exact shortfall.
	[Fact]
	public void ShortOfMoneyShowsShortfall()
	{
		Boot();
		int price = GameController.GetCoinPrice(ItemList.APPLECUSHION);
		PlayerController.AddMoney(-PlayerController.GetMoney() + price - 7);
		ObjectManager obj = BuyCushion();
		int free = MapController.GetEmptyMapId().First();
		Focus(obj.gameObject);
		DragTo(obj, free);
		Decide();

		GameObject caution = UIController._GetDialog("DialogCaution");
		Assert.True(caution.activeSelf);
		Assert.Contains(caution.GetComponentsInChildren<TextMesh>(true), t => t.text.Contains("7"));
		Assert.Equal(price - 7, PlayerController.GetMoney());
	}

	// C3: the feed let go over the coop feeds a hungry chicken, using one wheat.
	[Fact]
	public void FeedLetGoOverCoopFeedsChicken()
	{
		Boot();
		DomesticAnimalManager coop = GameController.sInstance.m_ChickenCoopBox.GetComponentInChildren<DomesticAnimalManager>();
		AnimalManager hen = coop.m_AnimalsObject.GetComponentsInChildren<AnimalManager>().First();
		SetCount(ItemList.WHEAT, 3);
		Focus(coop.gameObject);
		Tap(coop.gameObject);
		GameObject popup = UIController.sInstance.m_AnimalPopUp;
		Assert.True(popup.activeSelf);
		Transform feed = PopUpIcon(popup, "Dialog");
		DragIcon(feed, UIScreen(feed));

		Assert.Equal(AnimalManager.AnimalState.GROWING, hen.m_State);
		Assert.Equal(2, PlayerController.GetItemCount(ItemList.WHEAT));
	}

	// C3: a finished product is collected with a tap on its pen; the animal is hungry again.
	[Fact]
	public void FinishedEggIsCollectedByTap()
	{
		Boot();
		DomesticAnimalManager coop = GameController.sInstance.m_ChickenCoopBox.GetComponentInChildren<DomesticAnimalManager>();
		AnimalManager hen = coop.m_AnimalsObject.GetComponentsInChildren<AnimalManager>().First();
		SetCount(ItemList.WHEAT, 1);
		Assert.False(hen.CheckType("CORN"));
		Assert.True(hen.CheckType("WHEAT"));
		hen.SkipTime();
		int eggs = PlayerController.GetItemCount(ItemList.EGG);
		Focus(coop.gameObject);
		Tap(coop.gameObject);

		Assert.Equal(eggs + 1, PlayerController.GetItemCount(ItemList.EGG));
		Assert.Equal(AnimalManager.AnimalState.NONE, hen.m_State);
	}

	static ExtendFieldManager Signboard()
	{
		return GameController.sInstance.m_BushBox.GetComponentsInChildren<ExtendFieldManager>().First(e => e.m_SignboardId == 0);
	}

	// C9 check: a signboard tapped below its level shows the level caution and opens nothing; tapped
	// again at its level, it opens its extend dialog.
	[Fact]
	public void SignboardBelowLevelShowsLevelCaution()
	{
		Boot();
		ExtendFieldManager kanban = Signboard();
		Assert.True(PlayerController.GetLevel() < kanban.GetUnlockLevel());
		Focus(kanban.gameObject);
		Tap(kanban.gameObject);

		string text = string.Format(GameString.GetString("FIELDCAUTION0"), kanban.GetUnlockLevel());
		Assert.Contains(GameController.sInstance.m_GameTextBox.GetComponentsInChildren<TextMesh>(), t => t.text == text);
		GameObject dialog = UIController._GetDialog("DialogExtendField");
		Assert.True(dialog == null || !dialog.activeSelf);

		// at its level the next tap opens the extend dialog
		RaiseLevel(kanban.GetUnlockLevel());
		Focus(kanban.gameObject);
		Tap(kanban.gameObject);
		ExtendFieldDialog extend = UIController.GetDialog<ExtendFieldDialog>("DialogExtendField");
		Assert.True(GameHost.RunUntil(() => extend.GetState() == PanelState.OPENED, 60));
	}

	// C10 checks: the broken explorer cave tapped below its level shows the level caution; at its
	// level, while the bridge is still broken, the bridge hint; no extend dialog opens.
	[Fact]
	public void BrokenCaveTappedBeforeItsTimeShowsWhatIsMissing()
	{
		Boot();
		ExtendBuildingObject cave = ExplorerController.sInstance.m_BrokenExplorerCave;
		Assert.True(cave.gameObject.activeInHierarchy);
		int level = GameController.sInstance.m_ItemList.Param[(int)ItemList.EXPLORERCAVE].UnLockLevel;
		Assert.True(PlayerController.GetLevel() < level);
		Focus(cave.gameObject);
		Tap(cave.gameObject);
		string caution = string.Format(GameString.GetString("FIELDCAUTION0"), level);
		Assert.Contains(GameController.sInstance.m_GameTextBox.GetComponentsInChildren<TextMesh>(), t => t.text == caution);

		PlayerController.sInstance.m_Level = level;
		Tap(cave.gameObject);
		Assert.Contains(GameController.sInstance.m_GameTextBox.GetComponentsInChildren<TextMesh>(), t => t.text == GameString.GetString("HINT17"));
		GameObject dialog = UIController._GetDialog("DialogExtendCave");
		Assert.True(dialog == null || !dialog.activeSelf);
	}

	/// Experience, as play earns it, up to that level; the level-up dialog is closed with a tap.
	internal static void RaiseLevel(int level)
	{
		int exp = 0;
		for (int l = PlayerController.GetLevel(); l < level; l++) exp += GameController.sInstance.m_LevelController.Param[l].Experience;
		PlayerController.AddExperience(exp - PlayerController.GetExperience());
		SimpleDialog dialog = UIController.GetDialog<SimpleDialog>("DialogLevelUp");
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 300));
		GameHost.Tap(dialog.transform.Find("ColliderBox").gameObject);
		Assert.True(GameHost.RunUntil(() => !dialog.gameObject.activeSelf, 120));
		TapSpeech();	// of a tutorial the level starts
	}

	/// The tutorials' speeches that show, read and tapped away.
	internal static void TapSpeech()
	{
		while (GameHost.RunUntil(() => TutorialController.sInstance.GetSpeech() != null, 60))
		{
			GameHost.Tap(TutorialController.sInstance.GetSpeech());
			Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 120));
		}
	}

	/// Rubies bought on the server, as the store would credit them.
	internal static void GiveRubies(int count)
	{
		lock (GameHost.Server.State) GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId()).Ruby += count;
	}

	/// The grow meter of the work under way tapped on the island, its skip tapped and the rubies paid.
	internal static void SkipWithRubies(GameObject obj)
	{
		Focus(obj);
		Tap(obj);
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf, "grow meter on " + obj.name);
		GameHost.Tap(meter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(GameHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(useRuby.GetComponentsInChildren<ButtonManager>().First(b => b.name == "ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 300));
	}

	/// The next area of a signboard extended by play: tapped, paid in its dialog, skipped with rubies.
	internal static void ExtendArea(ExtendFieldManager kanban)
	{
		int next = kanban.GetNextExtendId();
		PlayerController.AddMoney(kanban.GetPrice());
		GiveRubies(GameController.getShortageRubyCount(kanban.GetExtendTime()));
		Focus(kanban.gameObject);
		Tap(kanban.gameObject);
		ExtendFieldDialog dialog = UIController.GetDialog<ExtendFieldDialog>("DialogExtendField");
		Assert.True(GameHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(dialog.transform.Find("ConsumeButton").gameObject);
		Assert.True(kanban.m_IsExtending);
		Assert.True(GameHost.RunUntil(() => !dialog.gameObject.activeSelf, 60));
		SkipWithRubies(kanban.gameObject);
		Assert.True(GameHost.RunUntil(() => ExtendFieldManager.IsExtendNum(next), 300));
	}

	// C9: the extend dialog shows the price; short of money it opens the money caution and takes
	// nothing; with the money it takes the price, the extension starts, and skipped with rubies its
	// land opens.
	[Fact]
	public void ExtendDialogTakesPriceOrCautionsAndTheAreaOpens()
	{
		Boot();
		ExtendFieldManager kanban = Signboard();
		RaiseLevel(kanban.GetUnlockLevel());
		int price = kanban.GetPrice();
		PlayerController.AddMoney(price - 1 - PlayerController.GetMoney());
		Focus(kanban.gameObject);
		Tap(kanban.gameObject);
		ExtendFieldDialog dialog = UIController.GetDialog<ExtendFieldDialog>("DialogExtendField");
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 60));
		Assert.Equal(price.ToString(), dialog.m_PriceFont.GetComponent<TextMesh>().text);

		GameHost.Tap(dialog.transform.Find("ConsumeButton").gameObject);
		CautionDialog caution = UIController.GetDialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 60));
		Assert.Equal(price - 1, PlayerController.GetMoney());
		Assert.False(kanban.m_IsExtending);
		GameHost.Tap(caution.transform.Find("CloseButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => !caution.gameObject.activeSelf && dialog.GetState() == PanelState.OPENED, 60));

		PlayerController.AddMoney(1);
		Assert.False(MapController.m_MapGrid[8].m_IsExtended);
		GameHost.Tap(dialog.transform.Find("ConsumeButton").gameObject);
		Assert.Equal(0, PlayerController.GetMoney());
		Assert.True(kanban.m_IsExtending);
		Assert.True(GameHost.RunUntil(() => !dialog.gameObject.activeSelf, 60));

		// skipped with rubies it completes: its columns of the area (8 and 9 of the first rows) are open
		// land, not the next, and the signboard offers the next area
		GiveRubies(GameController.getShortageRubyCount(kanban.GetExtendTime()));
		SkipWithRubies(kanban.gameObject);
		Assert.True(GameHost.RunUntil(() => !kanban.m_IsExtending, 300));
		Assert.Equal(1, kanban.GetNextExtendId());
		Assert.True(MapController.m_MapGrid[8].m_IsExtended && MapController.m_MapGrid[30 * 11 + 9].m_IsExtended);
		Assert.False(MapController.m_MapGrid[7].m_IsExtended);
	}

	// C4: a placed fruit tree waits for water; watered it grows its fruit, and the basket dragged over
	// the fruits takes each of them; with none left the tree waits again.
	[Fact]
	public void WateredTreeBearsFruitTakenWithBasket()
	{
		Boot();
		// A banana tree as placing a bought one leaves it.
		GameObject obj = Object.Instantiate(Resources.Load<GameObject>("BANANATREE"));
		obj.name = "BANANATREE";
		obj.transform.parent = GameController.sInstance.m_ValuableTreeBox.transform;
		obj.GetComponent<ObjectManager>().SetOnMap(MapController.GetEmptyMapId().First(), (int)ItemList.BANANATREE);
		TreeManager tree = obj.GetComponent<TreeManager>();
		tree.SetWait();
		EngineHost.Step();
		Focus(obj);

		Tap(obj);
		GameObject popup = UIController.sInstance.m_TreePopUp;
		Assert.True(popup.activeSelf);
		Transform can = PopUpIcon(popup, "WateringCan");
		DragIcon(can, UIScreen(can));
		Assert.Equal(TreeManager.TreeState.GROW, tree.m_State);

		tree.SkipTime();
		Assert.Equal(TreeManager.TreeState.FRUIT, tree.m_State);
		int bananas = PlayerController.GetItemCount(ItemList.BANANA);
		FruitManager[] fruits = obj.GetComponentsInChildren<FruitManager>();
		Tap(obj);
		Transform basket = PopUpIcon(popup, "FRUITBASKET");
		Assert.True(basket.gameObject.activeSelf);
		DragIcon(basket, fruits.Select(f => GameScreen(f.transform.position)).ToArray());

		Assert.Equal(bananas + fruits.Length, PlayerController.GetItemCount(ItemList.BANANA));
		Assert.Equal(TreeManager.TreeState.WAIT, tree.m_State);
		Assert.Equal(1, tree.m_HarvestCount);
	}

	// C7: a field held on is lifted into moving mode, its cell free while it moves.
	[Fact]
	public void HeldFieldIsLifted()
	{
		Boot();
		FieldManager field = Fields()[0];
		ObjectManager obj = field.GetComponent<ObjectManager>();
		Vector3 p = ObjScreen(field.gameObject);
		Down(p);
		for (int i = 0; i < 20; i++) Move(p);
		Assert.True(TouchController.GetMovingModeFlag());
		Assert.Same(obj, ObjectManager.m_MovingObject);
		Assert.Equal((int)ItemList.FIELD, MapController.m_MapGrid[obj.m_MapId].m_ObjectType);
		Up(p);
	}

	// C12: with the accessory shop built, a tapped cat shows its name plate.
	[Fact]
	public void TappedCatShowsNamePlate()
	{
		Boot();
		GameObject shop = Object.Instantiate(Resources.Load<GameObject>("ACCESSORYSHOP"));
		shop.name = "ACCESSORYSHOP";
		shop.transform.parent = GameController.sInstance.AmuseBox.transform;
		shop.GetComponent<ObjectManager>().SetOnMap(MapController.GetEmptyMapId().Last(), (int)ItemList.ACCESSORYSHOP);
		EngineHost.Step();
		Character cat = CatController.GetAllCat().First();
		Collider collider = cat.GetComponentInChildren<Collider>();
		Focus(cat.gameObject);
		Vector3 p = GameScreen(collider != null ? collider.bounds.center : cat.transform.position);
		Down(p);
		Up(p);
		EngineHost.Step();
		Assert.True(UIController.sInstance.NamePlate.gameObject.activeSelf);
		Assert.NotEmpty(cat.m_NName);
		Assert.Equal(cat.m_NName, UIController.sInstance.NamePlate.transform.Find("NamePlate/Name").GetComponent<TextMesh>().text);
	}

	// C11: on a friend's island the cat food can, tapped, asks the server once for its present and
	// shows it; a second tap asks nothing.
	[Fact]
	public void CatFoodOnFriendsIslandGivesItsPresentOnce()
	{
		Boot();
		GameServer.ServerState server = GameHost.Server.State;
		GameServer.UserState me, friend;
		lock (server)
		{
			me = server.FindByDevice(NetworkNative.getUniqueDeviceId());
			friend = server.UserOfDevice("friend-field");
			friend.SaveData = SaveDataManager.GetSaveData();
		}
		FriendIslandController.MoveIsland(friend.UserId.ToString(), new FriendListDetailModel { userId = friend.UserId, name = "Field Isle" });
		Assert.True(GameHost.RunUntil(() => FriendIslandController.In() && CatFood.sInstance != null, 300));
		CatFood can = CatFood.sInstance;
		Assert.True(can != null);

		Focus(can.gameObject);
		Tap(can.gameObject);
		Assert.True(GameHost.RunUntil(() => UIController._GetDialog("DialogNekocan") != null && UIController._GetDialog("DialogNekocan").activeSelf, 300));
		Assert.True(TouchController.m_TouchableFlag);
		can.Tap();
		GameHost.RunFrames(15);
		lock (server) Assert.Equal(1, me.CatfoodCount);
	}
}
