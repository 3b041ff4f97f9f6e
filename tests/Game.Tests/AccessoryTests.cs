using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Cat outfits (jobs I1-I4) from the start's boot: the shop opened for an island cat as its name plate's
/// "ClosetButton" does, the buttons of the views tapped by a finger. One boot serves
/// the class: the server offers head items 1480 (coins) and 1483 (rubies) and body item 1486 (coins); the
/// player has 5 rubies on the server.
/// </summary>
public class AccessoryTests : IClassFixture<AccessoryTests.Island>
{
	public class Island : System.IDisposable
	{
		public Island()
		{
			string dir = TestWorld.Begin();
			GameHost.Begin(dir);
			var state = GameHost.Server.State;
			lock (state)
			{
				state.StartRuby = 5;
				state.EventParameters["SHOP_ACCESSORY"] = new[] { 1480, 1483, 1486 }
					.Select(id => new Dictionary<string, object> { { "id", id }, { "isBuyable", true }, { "rem", 1e9 } }).ToList();
				state.EventParameters["ACCESSORY_HEAD_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1480, 1483 } } } };
				state.EventParameters["ACCESSORY_BODY_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1486 } } } };
				state.EventParameters["IS_SHOW_ACCESSORY_NEWS"] = true;
			}
			EngineHost.LoadLevel("Boot");
			Assert.True(GameHost.RunUntilTitleOpen(300));
			GameHost.Tap(GameObject.Find("Title/Start"));
			Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && Singleton<DialogManager>.I.ForefrontPanel == null
				&& ServerParameterLoadState.m_IsServerRequestSuccess && CatController.GetAllCat().Any(), 300));
		}

		public void Dispose() { GameHost.End(); }
	}

	static GameObject Dialog(string name) { return UIController._GetDialog(name); }

	/// The dialog is in front and open: it takes the player's taps.
	static bool Front(string name)
	{
		return PanelManager.m_CurrentPanel != null && PanelManager.m_CurrentPanel.name == name && PanelManager.m_CurrentState == PanelState.OPENED;
	}

	static bool Shown(string name)
	{
		GameObject dialog = Dialog(name);
		return dialog != null && dialog.activeSelf;
	}

	/// The player's finger on the named object of a view, where the UI camera shows it, and a frame after.
	static void Press(GameObject root, string path)
	{
		Transform found = root.transform.Find(path);
		ButtonManager button = found != null ? found.GetComponent<ButtonManager>()
			: root.GetComponentsInChildren<ButtonManager>(true).First(b => b.name == path);
		Tap(button.gameObject);
	}

	static void Tap(GameObject button)
	{
		GameHost.Tap(button);
		GameHost.Step();
	}

	static Character OpenShop()
	{
		Character cat = CatController.GetAllCat().First();
		UIController.OpenDialogAccessoryShop(cat);
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryShop"), 60));
		return cat;
	}

	static void TryOn(string mannequin)
	{
		Press(Dialog("DialogAccessoryShop"), mannequin);
		GameHost.RunFrames(20); // the fitting room's 0.5 s
	}

	/// The player closes the dialogs in front one by one with their close buttons.
	static void CloseAll()
	{
		for (int i = 0; i < 5 && PanelManager.m_CurrentPanel != null; i++)
		{
			Assert.True(GameHost.RunUntil(() => PanelManager.m_CurrentState == PanelState.OPENED, 30));
			GameObject front = PanelManager.m_CurrentPanel.gameObject;
			Tap(front.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CloseButton" && b.GetComponent<Collider>() != null).gameObject);
			GameHost.RunFrames(15);
		}
		Assert.Null(PanelManager.m_CurrentPanel);
	}

	static CharacterAccessoryManager FittingRoomCat(GameObject dialog)
	{
		return dialog.transform.Find("FittingRoom/Character").GetComponent<CharacterAccessoryManager>();
	}

	// I1: the shop shows the shelves the server sets with their prices; a mannequin tapped dresses the fitting
	// room's cat and turns Wear into Buy; the web button opens the accessory page.
	[Fact]
	public void ShopShowsShelvesAndTriesOn()
	{
		OpenShop();
		GameObject shop = Dialog("DialogAccessoryShop");
		Transform mannequin = shop.GetComponentsInChildren<Transform>(true).First(t => t.name == "HEADPART_1483" && t.GetComponent<AccessoryMannequin>() != null);
		Assert.Equal("10", mannequin.Find("InStock/RubyPrice").GetComponent<TextMesh>().text);
		Assert.True(shop.transform.Find("Header/AnchorButton_Web").gameObject.activeSelf);

		TryOn("HEADPART_1480");
		Assert.True(FittingRoomCat(shop).IsWearing("ACC1480"));
		Assert.Equal(GameString.GetString("SHOP_BUY"), shop.transform.Find("PositiveButton/Text").GetComponent<TextMesh>().text);
		TryOn("HEADPART_1483"); // same part: the ribbon comes off
		Assert.False(FittingRoomCat(shop).IsWearing("ACC1480"));
		Assert.True(FittingRoomCat(shop).IsWearing("ACC1483"));

		Press(shop, "Header/AnchorButton_Web");
		Assert.True(GameHost.RunUntil(() => Front("DialogNews") || Front("DialogWebView"), 60));
		CloseAll();
	}

	// I2 with coins: Buy opens the speech dialog; Purchase takes the price, gives the item, dresses the cat
	// and closes both dialogs. Check: with too few coins the shortage caution shows and nothing is bought.
	[Fact]
	public void BuysWithCoinsAndRefusesWhenShort()
	{
		Character cat = OpenShop();
		TryOn("BODYPART_1486");
		PlayerController.AddMoney(-PlayerController.GetMoney() + 100);
		Press(Dialog("DialogAccessoryShop"), "PositiveButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessorySpeech"), 30));
		Transform speech = Dialog("DialogAccessorySpeech").transform;
		Assert.Equal(GameString.GetString("1486"), speech.Find("Item/Name").GetComponent<TextMesh>().text);
		Assert.Equal("900", speech.Find("Total/CoinPrice").GetComponent<TextMesh>().text);
		Press(speech.gameObject, "PurchaseButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogCaution"), 30));
		Assert.Equal(0, PlayerController.GetItemCount((ItemList)1486));
		Assert.Equal(100, PlayerController.GetMoney());
		Press(Dialog("DialogCaution"), "CloseButton");
		GameHost.RunFrames(15);

		PlayerController.AddMoney(1000);
		Press(Dialog("DialogAccessorySpeech"), "PurchaseButton");
		Assert.Equal(1, PlayerController.GetItemCount((ItemList)1486));
		Assert.Equal(1100 - 900, PlayerController.GetMoney());
		Assert.True(cat.GetComponent<CharacterAccessoryManager>().IsWearing("ACC1486"));
		Assert.True(GameHost.RunUntil(() => !Shown("DialogAccessorySpeech") && !Shown("DialogAccessoryShop"), 60));
	}

	// I2 with rubies: Purchase asks the server (CheckRuby); while it answers the dialog takes no button;
	// refused (5 rubies for a 10-ruby crown) the crown stays unbought and the buttons work again.
	[Fact]
	public void RubiesRefusedByTheServerLeaveItUnbought()
	{
		Character cat = OpenShop();
		TryOn("HEADPART_1483");
		Press(Dialog("DialogAccessoryShop"), "PositiveButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessorySpeech"), 30));
		GameObject speech = Dialog("DialogAccessorySpeech");
		Press(speech, "PurchaseButton");
		Press(speech, "CancelButton"); // locked while the request is pending, then under the caution
		Assert.True(Shown("DialogAccessorySpeech"));
		Assert.True(GameHost.RunUntil(() => Front("DialogCaution"), 90));
		Assert.Equal(0, PlayerController.GetItemCount((ItemList)1483));
		Assert.False(cat.GetComponent<CharacterAccessoryManager>().IsWearing("ACC1483"));
		Press(Dialog("DialogCaution"), "CloseButton");
		GameHost.RunFrames(15);
		Press(speech, "CancelButton"); // unlocked again
		GameHost.RunFrames(15);
		Assert.False(Shown("DialogAccessorySpeech"));
		CloseAll();
	}

	// I3: the closet's copy puts the outfit worn in the closet on every cat; back in the closet, Change dresses
	// the cat and closes.
	[Fact]
	public void ClosetCopiesTheOutfitToAllCats()
	{
		Character cat = CatController.GetAllCat().First();
		cat.GetComponent<CharacterAccessoryManager>().SetAccessory("ACC1480");
		UIController.OpenDialogAccessoryCloset(cat);
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryCloset"), 60));
		GameObject closet = Dialog("DialogAccessoryCloset");
		Assert.True(FittingRoomCat(closet).IsWearing("ACC1480"));

		Press(closet, "CopyButton");
		GameObject copy = GameObject.Find("UI").transform.Find("UIAccessoryCopy").gameObject;
		Assert.True(copy.activeSelf);
		Assert.False(closet.activeSelf);
		Press(copy, "AllCopyButton");
		Assert.All(CatController.GetCharacterAccessory(true), c => Assert.True(c.IsWearing("ACC1480")));
		Press(copy, "CloseButton");
		Assert.False(copy.activeSelf);
		Assert.True(closet.activeSelf);

		Press(closet, "UndressButton");
		Press(closet, "ChangeButton");
		Assert.False(cat.GetComponent<CharacterAccessoryManager>().IsWearing("ACC1480"));
		Assert.True(GameHost.RunUntil(() => !Shown("DialogAccessoryCloset"), 60));
	}

	// I3 from the shop: the closet opened from the shop takes the taps (the shop closed under it), so do the copy screen
	// and the shop opened again from the closet; after a rename there the shop's close leaves no dialog in front, as
	// the cat in the accessory shop waits for.
	[Fact]
	public void ShopToClosetCopyAndBackLeavesNoDialog()
	{
		OpenShop();
		GameObject shop = Dialog("DialogAccessoryShop");
		Press(shop, "Header/AnchorButton_Closet");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryCloset"), 60));
		Assert.False(shop.activeSelf);
		GameObject closet = Dialog("DialogAccessoryCloset");
		Press(closet, "Header/CopyButton");
		GameObject copy = GameObject.Find("UI").transform.Find("UIAccessoryCopy").gameObject;
		Press(copy, "AllCopyButton");
		Press(copy, "CloseButton");
		Assert.False(copy.activeSelf);

		Press(closet, "Header/AnchorButton_Shop");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryShop"), 60));
		Assert.False(closet.activeSelf);
		Press(shop, "Header/ChangeNameButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogUpdateNyankoName"), 30));
		GameObject rename = Dialog("DialogUpdateNyankoName");
		Press(rename, "NameInputButton");
		TouchScreenKeyboard.Answer("Mike");
		GameHost.RunFrames(2);
		Press(rename, "RegisterButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryShop"), 30));
		Press(shop, "Header/CloseButton");
		Assert.True(GameHost.RunUntil(() => !Singleton<DialogManager>.I.HasOpenedDialog(shop.GetComponent<DialogBase>())
			&& !Singleton<DialogManager>.I.IsShowingDialog(), 60));
		Assert.False(shop.activeSelf);
		Assert.False(closet.activeSelf);
	}

	// I4: the name typed on the keyboard is the cat's and the shop's label. Checks: empty, over 10 characters
	// and a '"' are refused with their message and the name stays.
	[Fact]
	public void RenamesTheCatAndRefusesBadNames()
	{
		Character cat = OpenShop();
		Press(Dialog("DialogAccessoryShop"), "Header/ChangeNameButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogUpdateNyankoName"), 30));
		GameObject dialog = Dialog("DialogUpdateNyankoName");
		string before = cat.m_NName;
		var refused = new Dictionary<string, string>
		{
			{ "   ", GameString.GetString("ERROR_INPUT_EMPTY") },
			{ "\"Tama\"", string.Format(GameString.GetString("ERROR_INPUT_INVALID_CHARA"), '"') },
		};
		foreach (var name in refused)
		{
			Press(dialog, "NameInputButton");
			TouchScreenKeyboard.Answer(name.Key);
			GameHost.RunFrames(2);
			Press(dialog, "RegisterButton");
			Assert.True(GameHost.RunUntil(() => Front("DialogOk"), 30));
			Assert.Equal(name.Value, Dialog("DialogOk").transform.Find("Message").GetComponent<TextMesh>().text);
			Press(Dialog("DialogOk"), "OkButton");
			GameHost.RunUntil(() => Front("DialogUpdateNyankoName"), 30);
			Assert.Equal(before, cat.m_NName);
		}
		// The keyboard cuts at 10; a longer name set straight on the field is refused.
		dialog.GetComponent<UpdateNyankoNameDialog>().transform.Find("NameInputButton").GetComponent<Keyboard>().InputText = "ABCDEFGHIJK";
		Press(dialog, "RegisterButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogOk"), 30));
		Assert.Equal(string.Format(GameString.GetString("ERROR_INPUT_LENGTH_OVER"), 10), Dialog("DialogOk").transform.Find("Message").GetComponent<TextMesh>().text);
		Press(Dialog("DialogOk"), "OkButton");
		GameHost.RunUntil(() => Front("DialogUpdateNyankoName"), 30);

		Press(dialog, "NameInputButton");
		TouchScreenKeyboard.Answer("  Tama  ");
		GameHost.RunFrames(2);
		Press(dialog, "RegisterButton");
		Assert.Equal("Tama", cat.m_NName);
		Assert.Equal("Tama", Dialog("DialogAccessoryShop").transform.Find("Header/Name").GetComponent<TextMesh>().text);
		CloseAll();
	}
}

/// <summary>
/// The accessory shop (I1) on an island the start boots with the server stand-in as it is, but for its head shelf
/// (1480, 1483) and body shelf (1486).
/// </summary>
public class AccessoryShopBuiltTests
{
	// I1: an accessory shop bought and placed by the player (the shop's purchase; it sells from level 15) is built;
	// tapped, it opens for a cat with the mannequins of the accessories the server offers (the item table's 1480-1495
	// that have their views: 1480, 1483, 1486); the head and body shelves below are dragged into view and tried on.
	[Fact]
	public void TheBuiltShopShowsTheAccessoriesOnSale()
	{
		GameHost.Begin(TestWorld.Begin());
		lock (GameHost.Server.State)
		{
			GameHost.Server.State.EventParameters["ACCESSORY_HEAD_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1480, 1483 } } } };
			GameHost.Server.State.EventParameters["ACCESSORY_BODY_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1486 } } } };
		}
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && TouchController.m_TouchableFlag && CatController.GetAllCat().Any(), 600));
		GameHost.RunFrames(10);
		PlayerController.AddMoney(10000);

		bool blocked = BootController.startGameBlocked;
		GameHost.Tap(GameObject.Find("UI/Shop/SHOP"));
		if (blocked) GameHost.Tap(GameObject.Find("UI/Shop/SHOP"));
		ShopDialog shop = UIController.GetDialog<ShopDialog>("DialogSHOP");
		Assert.True(GameHost.RunUntil(() => shop.GetState() == PanelState.OPENED, 90));
		ObjectManager placing = GameController.sInstance.ItemPurchase(ItemList.ACCESSORYSHOP);
		GameHost.Tap(shop.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => shop.GetState() == PanelState.NONE, 60));
		Camera camera = TouchController.sInstance.m_GameCamera;
		FieldTests.Focus(placing.gameObject);
		var empty = new HashSet<int>(MapController.GetEmptyMapId());
		int column = MapController.m_MaxMapColumn;
		int cell = empty.Where(id => Enumerable.Range(-2, 3).All(d => Enumerable.Range(0, 3).All(e => empty.Contains(id + d + e * column))))
			.OrderBy(id => Vector3.Distance(MapController.m_MapGrid[id].m_MapPoint, placing.transform.position)).First();
		Vector3 from = camera.WorldToScreenPoint(placing.GetComponent<BoxCollider>().bounds.center), to = camera.WorldToScreenPoint(MapController.m_MapGrid[cell].m_MapPoint);
		Input.SetMouse(from, true); GameHost.Step();
		for (int i = 1; i <= 4; i++) { Input.SetMouse(Vector3.Lerp(from, to, i / 4f), true); GameHost.Step(); }
		Input.SetMouse(to, false); GameHost.Step();
		GameHost.Tap(AssistButtons.sInstance.m_DecideButton);
		GameHost.RunFrames(5);
		Assert.False(TouchController.GetMovingModeFlag());
		AmuseBuildingManager building = placing.GetComponent<AmuseBuildingManager>();
		Assert.True(building.IsBuilding);

		// the build skipped with rubies from its meter; the built shop tapped opens, tapped again it opens the shop
		// (the finger on a part of the building that the HUD does not cover)
		System.Action tapBuilding = () =>
		{
			Bounds box = placing.GetComponent<BoxCollider>().bounds;
			Vector3 p = new[] { 0f, -0.3f, 0.3f, -0.6f, 0.6f }.Select(f => camera.WorldToScreenPoint(box.center + new Vector3(box.extents.x * f, box.extents.y * f, 0f)))
				.First(q => Physics.RaycastAll(UIController.sInstance.m_UICamera.ScreenPointToRay(q)).Length == 0);
			Input.SetMouse(p, true); GameHost.Step();
			Input.SetMouse(p, false); GameHost.Step();
			GameHost.Step();
		};
		tapBuilding();
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf);
		GameHost.Tap(meter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(GameHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 90));
		GameHost.Tap(useRuby.transform.Find("NormalButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => building.HasBuildingCompletion, 150));
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 60));
		tapBuilding();
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag && !building.HasBuildingCompletion, 30 * 10));
		// the opening raised the level: its dialog closed by a tap
		GameObject levelUp = null;
		Assert.True(GameHost.RunUntil(() => (levelUp = UIController._GetDialog("DialogLevelUp")) != null && levelUp.activeSelf, 90));
		GameHost.RunFrames(20);
		GameHost.Tap(levelUp.transform.Find("ColliderBox").gameObject);
		Assert.True(GameHost.RunUntil(() => !levelUp.activeSelf && Singleton<DialogManager>.I.ForefrontPanel == null, 90));
		tapBuilding();
		GameObject dialog = UIController._GetDialog("DialogAccessoryShop");
		Assert.True(GameHost.RunUntil(() => dialog.activeSelf, 60));
		GameHost.RunFrames(15);
		Assert.Equal(new[] { "RECOMMEND_1480", "RECOMMEND_1483", "RECOMMEND_1486" },
			dialog.GetComponentsInChildren<AccessoryMannequin>(true).Select(m => m.name).Where(n => n.StartsWith("RECOMMEND_")).OrderBy(n => n));

		// a finger drags the shelves up (beside the mannequins) until the head shelf's ribbon, then the body shelf's
		// apron, is on the screen, and tries each on; the tailor's speeches close as the finger lets go, and the
		// tutorial, which waits for the ribbon, ends
		foreach (string item in new[] { "HEADPART_1480", "BODYPART_1486" })
		{
			GameObject mannequin = dialog.GetComponentsInChildren<ButtonManager>().First(b => b.name == item).gameObject;
			System.Func<float> y = () => UIController.sInstance.m_UICamera.WorldToScreenPoint(mannequin.transform.position).y;
			for (int i = 0; i < 6 && y() < 100f; i++)
			{
				ShopFinger.Drag(new Vector3(1000f, 150f, 0f), new Vector3(1000f, 350f, 0f));
				GameHost.RunFrames(30);
			}
			Assert.InRange(y(), 100f, 540f);
			GameHost.Tap(mannequin);
			GameHost.RunFrames(20);
			Assert.True(dialog.transform.Find("FittingRoom/Character").GetComponent<CharacterAccessoryManager>().IsWearing("ACC" + item.Substring(9)));
		}
		Assert.True(TutorialController.IsTutorialEnd("BuyAccessoryShop"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
