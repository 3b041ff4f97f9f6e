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
	internal static string Boot(System.Action<GameServer.ServerState> server = null)
	{
		string dir = TestWorld.Begin();
		Start(dir, server);
		return dir;
	}

	static void Start(string dir, System.Action<GameServer.ServerState> server = null)
	{
		LeaveFriendIsland();
		GameHost.Begin(dir);
		if (server != null) server(GameHost.Server.State);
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
	internal static Vector3 ObjScreen(GameObject obj)
	{
		BoxCollider box = obj.GetComponent<BoxCollider>();
		return GameScreen(box != null ? box.bounds.center : obj.transform.position);
	}

	/// The finger drags the island from open ground until obj's tap box is near the middle of the screen, or as near
	/// as the camera's bounds let it; steps of over a world unit make it a scroll, and the finger stills before it lifts
	/// so the island does not glide on.
	internal static void Focus(GameObject obj) { Focus(() => ObjScreen(obj), obj.name); }
	static void Focus(System.Func<Vector3> at, string name)
	{
		Vector3 mid = new Vector3(Screen.width / 2f, Screen.height / 2f);
		Transform cam = TouchController.sInstance.m_GameCamera.transform;
		for (int stroke = 0; stroke < 12; stroke++)
		{
			Vector3 d = mid - at();
			d = Vector3.ClampMagnitude(new Vector3(d.x, d.y), 360f);
			if (d.magnitude < 50f) break;
			Vector3 from = OpenGround(mid - d / 2f), was = cam.position;
			int steps = Mathf.CeilToInt(d.magnitude / 50f);
			Down(from);
			for (int i = 1; i <= steps; i++) Move(from + d * i / steps);
			Move(from + d);
			Up(from + d);
			if (Vector3.Distance(cam.position, was) < 0.01f) break;
		}
		EngineHost.Step();
		Vector3 p = at();
		Assert.True(p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height, name + " not dragged on screen");
	}

	/// A point near p where a press touches neither the HUD nor anything on the island.
	static Vector3 OpenGround(Vector3 p)
	{
		Camera[] cameras = { UIController.sInstance.m_UICamera, TouchController.sInstance.m_GameCamera };
		for (int r = 0; r <= 120; r += 30)
			for (int a = 0; a < 8; a++)
			{
				Vector3 q = p + Quaternion.Euler(0, 0, a * 45) * new Vector3(r, 0);
				if (cameras.All(c => Physics.RaycastAll(c.ScreenPointToRay(q)).Length == 0)) return q;
			}
		return p;
	}

	static void Down(Vector3 screen) { Input.SetMouse(screen, true); EngineHost.Step(); }
	static void Move(Vector3 screen) { Input.SetMouse(screen, true); EngineHost.Step(); }
	static void Up(Vector3 screen) { Input.SetMouse(screen, false); EngineHost.Step(); }
	internal static void Tap(GameObject obj) { Vector3 p = ObjScreen(obj); Down(p); Up(p); EngineHost.Step(); }

	/// A quiz balloon that took a tap meant for what is under it: its quiz, if open, answered and closed by the finger.
	internal static bool AnswerQuiz()
	{
		QuizPanel quiz = UIController.GetDialog<QuizPanel>("QuizPanel");
		if (!quiz.gameObject.activeSelf) return false;
		Assert.True(GameHost.RunUntil(() => quiz.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(quiz.transform.Find("Question/Select0").gameObject);
		GameHost.RunFrames(30);
		GameHost.Tap(quiz.transform.Find("Bg").gameObject);
		Assert.True(GameHost.RunUntil(() => !quiz.gameObject.activeSelf, 120));
		return true;
	}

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
		Focus(field.gameObject);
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
		// (the first run's shop opening left the camera on the shop)
		Focus(fields[0].gameObject);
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
		Focus(field.gameObject);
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
		Focus(field.gameObject);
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
		Focus(field.gameObject);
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

	// C5, C6: the star rock of a new island stands across the river: with level 20 the broken bridge is repaired (paid
	// with coins, the wait skipped with rubies), the land beyond opens and the pickaxe dragged onto the rock breaks
	// it; its present is given and shown, the cell is free and the respawn clock starts.
	[Fact]
	public void PickaxeBreaksStarRock()
	{
		Boot(server => server.StartRuby = 100);
		RockManager rock = GameController.sInstance.m_StarRockBox.GetComponentsInChildren<RockManager>().Single();
		int mapId = rock.GetComponent<ObjectManager>().m_MapId;
		Assert.Equal(0L, GameController.GetStarRockTime());
		ShopFinger.LevelUpTo(20);
		ExtendFieldManager bridge = MapController.sInstance.m_BrokenBridge;
		PlayerController.AddMoney(bridge.GetPrice());

		Focus(bridge.gameObject);
		Tap(bridge.gameObject);
		ExtendFieldDialog extend = UIController.GetDialog<ExtendFieldDialog>("DialogExtendField");
		Assert.True(EngineHost.RunUntil(() => extend.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(extend.transform.Find("ConsumeButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => bridge.m_IsExtending && Singleton<DialogManager>.I.ForefrontPanel == null, 90));
		Tap(bridge.gameObject);
		GameHost.Tap(UIController.sInstance.m_GrowMeter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(EngineHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 90));
		GameHost.Tap(useRuby.GetComponentsInChildren<ButtonManager>().First(b => b.name == "ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => !bridge.m_IsExtending && !useRuby.gameObject.activeSelf, 150));
		Assert.True(MapController.m_MapGrid[mapId].m_IsExtended);

		SetCount(ItemList.PICKAX, 1);
		int money = PlayerController.GetMoney();
		int boxCount = PlayerController.GetCountInBox(ItemList.ROCKSTARDECO);
		var items = System.Enum.GetValues(typeof(ItemList)).Cast<ItemList>().Where(i => i > ItemList.NONE).Distinct().ToDictionary(i => i, PlayerController.GetItemCount);
		Focus(rock.gameObject);
		Tap(rock.gameObject);
		Assert.True(UIController.sInstance.m_PickaxPopUp.activeSelf);
		DragIcon(PopUpIcon(UIController.sInstance.m_PickaxPopUp, "PICKAX"), ObjScreen(rock.gameObject));
		Assert.Equal(0, PlayerController.GetItemCount(ItemList.PICKAX));
		Assert.True(EngineHost.RunUntil(() => rock == null, 30 * 10));

		Assert.Equal((int)ItemList.FIELD, MapController.m_MapGrid[mapId].m_ObjectType);
		RockStarItemDialog dialog = UIController.GetDialog<RockStarItemDialog>("DialogRockStarItem");
		Assert.True(dialog.gameObject.activeSelf);
		string name = dialog.m_ItemName.GetComponent<TextMesh>().text;
		Assert.True(PlayerController.GetMoney() > money && name == GameString.GetString("COIN")
			|| PlayerController.GetCountInBox(ItemList.ROCKSTARDECO) == boxCount + 1 && name == GameString.GetString("ROCKSTARDECO")
			|| items.Any(i => i.Key != ItemList.PICKAX && PlayerController.GetItemCount(i.Key) == i.Value + 1 && name == GameString.GetString(i.Key.ToString())), name);
		Assert.NotEqual(0L, GameController.GetStarRockTime());
	}

	#region the main shop by a finger

	/// An item bought by taps: its icon (the shopkeeper tells its price), then the purchase; it waits on
	/// the field to be placed.
	internal static ObjectManager BuyFromShop(string item) { int price; return BuyFromShop(item, out price); }
	static ObjectManager BuyFromShop(string item, out int price)
	{
		ShopDialog shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, item));
		Assert.True(shop.m_AkindoSpeech.gameObject.activeSelf);
		price = int.Parse(shop.transform.Find("AkindoSpeech/PriceText").GetComponent<TextMesh>().text);
		GameHost.Tap(shop.transform.Find("AkindoSpeech/PurchaseButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => TouchController.GetMovingModeFlag() && shop.GetState() == PanelState.NONE, 60));
		ObjectManager obj = ObjectManager.m_MovingObject;
		Assert.Equal(item, obj.m_Item.ToString());
		return obj;
	}

	/// A free cell for the object in the middle of the screen: while there is none, a finger drags the
	/// island (beside the object) to bring the nearest one there.
	internal static int FreeCellOnScreen(ObjectManager obj)
	{
		int side = (int)System.Math.Round(System.Math.Sqrt(obj.m_SideDiamond));
		Vector3 middle = new Vector3(568f, 390f, 0f);
		for (int i = 0; i < 12; i++)
		{
			int[] free = MapController.GetEmptyMapId().Where(id => MapController.IsSpaced(id, side, obj)).ToArray();
			System.Func<int, Vector3> at = id => GameScreen(MapController.m_MapGrid[id].m_MapPoint);
			int[] seen = free.Where(id => at(id).x > 250f && at(id).x < 850f && at(id).y > 300f && at(id).y < 480f).ToArray();
			if (seen.Length > 0) return seen[0];
			Vector3 way = middle - at(free.OrderBy(id => (at(id) - middle).sqrMagnitude).First());
			way.z = 0f;
			way = Vector3.ClampMagnitude(way, 250f);
			Vector3 from = new Vector3(ObjScreen(obj.gameObject).x > 568f ? 250f : 900f, 320f, 0f) - way / 2f;
			ShopFinger.Drag(from, from + way);
			EngineHost.RunFrames(10);
		}
		Assert.Fail("no free cell for " + obj.name);
		return -1;
	}

	/// The moving object dragged by a finger onto the cell, then its decide button tapped: the island dragged until
	/// both are on the screen (for a cell further off, the object dragged on toward it, and again), the cell clear of
	/// the screen's edges so that the decide button beside the object is on the screen too.
	internal static void PlaceAndDecide(ObjectManager obj, int mapId)
	{
		System.Func<Vector3> cell = () => GameScreen(MapController.m_MapGrid[mapId].m_MapPoint);
		System.Func<Vector3, bool> clear = p => p.x > 100f && p.x < 950f && p.y > 100f && p.y < 540f;
		for (int i = 0; i < 8 && obj.m_MapId != mapId; i++)
		{
			Focus(() => (ObjScreen(obj.gameObject) + cell()) / 2f, obj.name);
			if (!clear(ObjScreen(obj.gameObject))) Focus(obj.gameObject);
			Vector3 from = ObjScreen(obj.gameObject), to = cell();
			ShopFinger.Drag(from, clear(to) ? to : from + Vector3.ClampMagnitude(new Vector3(to.x - from.x, to.y - from.y), 250f));
			EngineHost.Step();
		}
		Assert.Equal(mapId, obj.m_MapId);
		if (!clear(cell())) Focus(cell, obj.name);
		Decide();
	}

	static void Decide()
	{
		GameHost.Tap(AssistButtons.sInstance.m_DecideButton);
		EngineHost.Step();
	}

	// D1, D2, C7: at level 6 an item of each kind is bought by taps, dragged by a finger onto a free cell
	// and decided: the coins go then, the object stands on its cell; a fence piece offers the next piece,
	// decided too; all of it is there after the app was put away and started again.
	[Fact]
	public void EachKindTheShopSellsIsBoughtPlacedAndSaved()
	{
		Boot();
		ShopFinger.LevelUpTo(6);
		PlayerController.AddMoney(5000, false);
		var placed = new System.Collections.Generic.List<int>();
		foreach (string item in new[] { "APPLECUSHION", "APPLETREE", "APIARY", "BAMBOOFENCE" })
		{
			int coins = PlayerController.GetMoney();
			int price;
			ObjectManager obj = BuyFromShop(item, out price);
			Assert.Equal(coins, PlayerController.GetMoney());
			int cell = FreeCellOnScreen(obj);
			PlaceAndDecide(obj, cell);
			Assert.Equal(coins - price, PlayerController.GetMoney());
			Assert.Equal((int)obj.m_Item, MapController.m_MapGrid[cell].m_ObjectType);
			placed.Add(cell);
			if (item != "BAMBOOFENCE")
			{
				Assert.False(TouchController.GetMovingModeFlag());
				continue;
			}
			// the next fence piece waits beside the first; its decide asks once whether to buy on
			ObjectManager next = null;
			Assert.True(EngineHost.RunUntil(() => (next = ObjectManager.m_MovingObject) != obj && TouchController.GetMovingModeFlag(), 30));
			Assert.Equal(ItemList.BAMBOOFENCE, next.m_Item);
			EngineHost.RunFrames(30);
			coins = PlayerController.GetMoney();
			Decide();
			DialogBase again = UIController.GetDialog<DialogBase>("DialogSuccessionBuy");
			Assert.True(EngineHost.RunUntil(() => again.GetState() == PanelState.OPENED, 60));
			GameHost.Tap(again.transform.Find("PurchaseButton").gameObject);
			Assert.True(EngineHost.RunUntil(() => PlayerController.GetMoney() == coins - price, 60));
			Assert.Equal((int)ItemList.BAMBOOFENCE, MapController.m_MapGrid[next.m_MapId].m_ObjectType);
			placed.Add(next.m_MapId);
			// a third piece waits: the back button drops it
			Assert.True(EngineHost.RunUntil(() => ObjectManager.m_MovingObject != next && TouchController.GetMovingModeFlag(), 60));
			EngineHost.RunFrames(30);
			GameHost.Tap(AssistButtons.sInstance.m_BackButton);
			EngineHost.RunFrames(5);
			Assert.False(TouchController.GetMovingModeFlag());
		}
		int money = PlayerController.GetMoney();

		EngineHost.SendApplicationPause(true);
		EngineHost.LoadLevel("Boot");
		StartFromTitle();
		Assert.Equal(money, PlayerController.GetMoney());
		string[] kinds = { "APPLECUSHION", "APPLETREE", "APIARY", "BAMBOOFENCE", "BAMBOOFENCE" };
		for (int i = 0; i < kinds.Length; i++)
		{
			Assert.Equal(kinds[i], ((ItemList)MapController.m_MapGrid[placed[i]].m_ObjectType).ToString());
		}
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<ObjectManager>().Count(o => o.m_Item == ItemList.BAMBOOFENCE) == 2, 60));
	}

	// D1, F1: a bought bakery is placed and built by a cat; a tap shows the time left, whose skip the rubies
	// pay; the finished bakery opens with a tap, then shows its menu, and cooks its bread from wheat.
	[Fact]
	public void ABoughtBakeryIsBuiltOpensAndCooks()
	{
		Boot();
		ShopFinger.LevelUpTo(3);
		PlayerController.AddMoney(5000, false);
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		ObjectManager obj = BuyFromShop("BAKERY");
		PlaceAndDecide(obj, FreeCellOnScreen(obj));
		ProcessingFacilityManager bakery = obj.GetComponent<ProcessingFacilityManager>();
		Assert.True(bakery.IsBuilding);

		Tap(obj.gameObject);
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf);
		GameHost.Tap(meter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(EngineHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 60));
		Transform ok = useRuby.transform.Find("SkipTimeButtons/ButtonOK");
		if (!ok.gameObject.activeInHierarchy) ok = useRuby.transform.Find("NormalButtons/ButtonOK");
		GameHost.Tap(ok.gameObject);
		Assert.True(GameHost.RunUntil(() => bakery.CheckBuildingCompletionFlag(), 150));
		Assert.True(PlayerController.GetRuby() < 10);

		int exp = PlayerController.GetExperience();
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag && Singleton<DialogManager>.I.ForefrontPanel == null, 120));
		Tap(obj.gameObject);
		Assert.False(bakery.CheckBuildingCompletionFlag());
		Assert.True(PlayerController.GetExperience() > exp || PlayerController.GetLevel() > 3);
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));

		SetCount(ItemList.WHEAT, 3);
		Tap(obj.gameObject);
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		int bread = bakery.m_ItemMenuList.IndexOf(ItemList.BREAD);
		Assert.True(bread >= 0);
		GameHost.Tap(popup.m_MenuItemButton[bread]);
		GameHost.Tap(popup.transform.Find("Infos/Goods/CookButton").gameObject);
		Assert.Contains(ItemList.BREAD, bakery.GetWaitItemList());
		Assert.Equal(0, PlayerController.GetItemCount(ItemList.WHEAT));
		Assert.True(EngineHost.RunUntil(() => bakery.IsBaking, 300));
	}

	// C7: a bought decoration dragged onto a taken cell shows FIELDCAUTION4 and stays in moving mode;
	// on a free cell it is placed and paid for then.
	[Fact]
	public void BoughtObjectIsPlacedAndPaidOnDecide()
	{
		Boot();
		ShopFinger.LevelUpTo(2);
		int price = GameController.GetCoinPrice(ItemList.APPLECUSHION);
		PlayerController.AddMoney(1000);
		int money = PlayerController.GetMoney();
		ObjectManager obj = BuyFromShop("APPLECUSHION");
		// a cell that something stands on, in the middle of the screen
		int taken = Enumerable.Range(0, MapController.m_MapGrid.Length).First(id =>
		{
			Vector3 p = GameScreen(MapController.m_MapGrid[id].m_MapPoint);
			int type = MapController.m_MapGrid[id].m_ObjectType;
			return type > 0 && type != (int)ItemList.APPLECUSHION && type != (int)ItemList.FIELD && p.x > 200f && p.x < 900f && p.y > 250f && p.y < 480f;
		});
		ShopFinger.Drag(ObjScreen(obj.gameObject), GameScreen(MapController.m_MapGrid[taken].m_MapPoint));
		EngineHost.Step();
		Decide();
		Assert.True(TouchController.GetMovingModeFlag());
		Assert.Equal(money, PlayerController.GetMoney());
		Assert.Contains(GameController.sInstance.m_GameTextBox.GetComponentsInChildren<TextMesh>(),
			t => t.text == GameString.GetString("FIELDCAUTION4"));

		int free = FreeCellOnScreen(obj);
		PlaceAndDecide(obj, free);
		Assert.False(TouchController.GetMovingModeFlag());
		Assert.Equal((int)ItemList.APPLECUSHION, MapController.m_MapGrid[free].m_ObjectType);
		Assert.Equal(money - price, PlayerController.GetMoney());
	}

	// D8: short of coins, the purchase opens the money caution with the exact shortfall; nothing is bought.
	[Fact]
	public void ShortOfMoneyShowsShortfall()
	{
		Boot();
		ShopFinger.LevelUpTo(3);
		ShopDialog shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "BAKERY"));
		int price = int.Parse(shop.transform.Find("AkindoSpeech/PriceText").GetComponent<TextMesh>().text);
		PlayerController.AddMoney(-PlayerController.GetMoney() + price - 7);
		GameHost.Tap(shop.transform.Find("AkindoSpeech/PurchaseButton").gameObject);

		CautionDialog caution = UIController.GetDialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 60));
		Assert.Equal(string.Format(GameString.GetString("CAUTION5"), 7), caution.transform.Find("CautionText").GetComponent<TextMesh>().text);
		Assert.Equal(price - 7, PlayerController.GetMoney());
		Assert.False(TouchController.GetMovingModeFlag());
	}

	#endregion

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

		RaiseLevel(level);
		Focus(cave.gameObject);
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
		CloseLevelUp();
		TapSpeech();	// of a tutorial the level starts
	}

	/// The level-up dialog, once it is in front (it waits while a tutorial's speech that the level started shows: the
	/// speech is tapped away), closed with a tap.
	internal static void CloseLevelUp()
	{
		SimpleDialog dialog = UIController.GetDialog<SimpleDialog>("DialogLevelUp");
		for (int i = 0; i < 300 && dialog.GetState() != PanelState.OPENED; i++)
		{
			GameObject speech = TutorialController.sInstance.GetSpeech();
			if (speech != null) GameHost.Tap(speech); else GameHost.Step();
		}
		Assert.Equal(PanelState.OPENED, dialog.GetState());
		GameHost.Tap(dialog.transform.Find("ColliderBox").gameObject);
		Assert.True(GameHost.RunUntil(() => !dialog.gameObject.activeSelf, 120));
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
		PayMeterSkip(obj.name);
	}

	/// The skip of the grow meter that shows tapped and the rubies paid.
	internal static void PayMeterSkip(string name)
	{
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf, "grow meter on " + name);
		GameHost.Tap(meter.transform.Find("SkipButton").gameObject);
		PayUseRuby();
	}

	/// The ruby dialog that opens, its OK tapped: the rubies paid and the dialog closed.
	internal static UseRubyDialog PayUseRuby()
	{
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(GameHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 60));
		GameHost.Tap(useRuby.GetComponentsInChildren<ButtonManager>().First(b => b.name == "ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 300));
		return useRuby;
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

	// C9: past the repaired bridge, at its level the broken staircase is tapped and paid; skipped with rubies
	// it stands repaired and the cliff top beyond it (row 32 on) is open land.
	[Fact]
	public void BrokenStaircaseIsRepairedAfterTheBridge()
	{
		Boot();
		ExtendFieldManager bridge = MapController.sInstance.m_BrokenBridge, staircase = MapController.sInstance.m_BrokenStaircase;
		RaiseLevel(bridge.GetUnlockLevel());
		ExtendArea(bridge);
		RaiseLevel(staircase.GetUnlockLevel());
		int money = PlayerController.GetMoney();
		Assert.False(MapController.m_MapGrid[30 * 32 + 15].m_IsExtended);
		ExtendArea(staircase);
		Assert.Equal(money, PlayerController.GetMoney());
		Assert.True(MapController.sInstance.m_CompleteStaircase.activeSelf && !staircase.gameObject.activeSelf);
		Assert.True(MapController.m_MapGrid[30 * 32 + 15].m_IsExtended);
	}

	// C4: a fruit tree bought and placed waits for water; watered it grows (the wait skipped with rubies from its
	// meter) and bears fruit, and the basket dragged over the fruits takes each of them; with none left the tree
	// waits again.
	[Fact]
	public void WateredTreeBearsFruitTakenWithBasket()
	{
		Boot();
		ShopFinger.LevelUpTo(6);
		ObjectManager bought = BuyFromShop("APPLETREE");
		PlaceAndDecide(bought, FreeCellOnScreen(bought));
		GameObject obj = bought.gameObject;
		TreeManager tree = obj.GetComponent<TreeManager>();
		Assert.Equal(TreeManager.TreeState.WAIT, tree.m_State);

		Tap(obj);
		GameObject popup = UIController.sInstance.m_TreePopUp;
		Assert.True(popup.activeSelf);
		Transform can = PopUpIcon(popup, "WateringCan");
		DragIcon(can, UIScreen(can));
		Assert.Equal(TreeManager.TreeState.GROW, tree.m_State);

		Tap(obj);
		GameHost.Tap(UIController.sInstance.m_GrowMeter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(EngineHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 90));
		GameHost.Tap(useRuby.GetComponentsInChildren<ButtonManager>().First(b => b.name == "ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => tree.m_State == TreeManager.TreeState.FRUIT && !useRuby.gameObject.activeSelf, 150));
		int apples = PlayerController.GetItemCount(ItemList.APPLE);
		FruitManager[] fruits = obj.GetComponentsInChildren<FruitManager>();
		Tap(obj);
		Transform basket = PopUpIcon(popup, "FRUITBASKET");
		Assert.True(basket.gameObject.activeSelf);
		DragIcon(basket, fruits.Select(f => GameScreen(f.transform.position)).ToArray());

		Assert.Equal(apples + fruits.Length, PlayerController.GetItemCount(ItemList.APPLE));
		Assert.Equal(TreeManager.TreeState.WAIT, tree.m_State);
		Assert.Equal(1, tree.m_HarvestCount);
	}

	// C7: a field held on is lifted into moving mode, its cell free while it moves.
	[Fact]
	public void HeldFieldIsLifted()
	{
		Boot();
		FieldManager field = Fields()[0];
		Focus(field.gameObject);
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
		AccessoryShopBuiltTests.BuildShop();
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
		FishingTests.TapAndClose("DialogNekocan", "OkButton");
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 60));
		// a second tap on the can asks nothing more
		Tap(can.gameObject);
		GameHost.RunFrames(15);
		Assert.False(UIController._GetDialog("DialogNekocan").activeSelf);
		lock (server) Assert.Equal(1, me.CatfoodCount);
	}
}
