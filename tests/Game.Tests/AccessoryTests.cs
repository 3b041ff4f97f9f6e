using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Cat outfits (jobs I1-I4) from the start's boot: the accessory shop bought, built and tapped on the island opens
/// for a cat near it, the buttons of the views tapped by a finger. One boot serves
/// the class: the server offers head items 1480 (coins) and 1483 (rubies) and body item 1486 (coins); the
/// player has 5 rubies on the server.
/// </summary>
public class AccessoryTests : IClassFixture<AccessoryTests.Island>
{
	public class Island : System.IDisposable
	{
		internal static GameObject Shop;

		public Island()
		{
			FieldTests.Boot(state =>
			{
				lock (state)
				{
					state.StartRuby = 0;
					state.EventParameters["SHOP_ACCESSORY"] = new[] { 1480, 1483, 1486 }
						.Select(id => new Dictionary<string, object> { { "id", id }, { "isBuyable", true }, { "rem", 1e9 } }).ToList();
					state.EventParameters["ACCESSORY_HEAD_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1480, 1483 } } } };
					state.EventParameters["ACCESSORY_BODY_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1486 } } } };
					state.EventParameters["IS_SHOW_ACCESSORY_NEWS"] = true;
				}
			});
			Assert.True(GameHost.RunUntil(() => ServerParameterLoadState.m_IsServerRequestSuccess && CatController.GetAllCat().Any(), 300));
			Shop = AccessoryShopBuiltTests.BuildShop();
			// the first visit: the tailor's tutorial played, the ribbon tried on
			System.Action speech = () =>
			{
				Assert.True(GameHost.RunUntil(() => TutorialController.sInstance.GetSpeech() != null, 300));
				Tap(TutorialController.sInstance.GetSpeech());
			};
			OpenShop();
			speech();
			TryOn("HEADPART_1480");
			speech();
			CloseAll();
			lock (GameHost.Server.State) FieldTests.GiveRubies(5 - GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId()).Ruby);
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

	/// The built shop tapped on the island: it opens for a cat near it, whose name it shows.
	static Character OpenShop()
	{
		FieldTests.Focus(Island.Shop);
		FieldTests.Tap(Island.Shop);
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryShop"), 60));
		string name = Dialog("DialogAccessoryShop").transform.Find("Header/Name").GetComponent<TextMesh>().text;
		return CatController.GetAllCat().First(c => c.m_NName == name);
	}

	static void TryOn(string mannequin)
	{
		GameObject button = Dialog("DialogAccessoryShop").GetComponentsInChildren<ButtonManager>().First(b => b.name == mannequin).gameObject;
		AccessoryShopBuiltTests.IntoView(button);
		Tap(button);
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
		TryOn("HEADPART_1483"); // same part: the ribbon comes off
		Assert.False(FittingRoomCat(shop).IsWearing("ACC1480"));
		Assert.True(FittingRoomCat(shop).IsWearing("ACC1483"));
		Assert.Equal(GameString.GetString("SHOP_BUY"), shop.transform.Find("PositiveButton/Text").GetComponent<TextMesh>().text);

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

	// I3: the ribbon the player holds, worn from the shop, is on the cat in its closet (the shop's way in); the
	// closet's copy puts that outfit on every cat; back in the closet, Change dresses the cat and closes.
	[Fact]
	public void ClosetCopiesTheOutfitToAllCats()
	{
		PlayerController.AddItemCount((ItemList)1480, 1);
		Character cat = OpenShop();
		TryOn("HEADPART_1480");
		Press(Dialog("DialogAccessoryShop"), "PositiveButton"); // held: worn, and the shop closes
		Assert.True(GameHost.RunUntil(() => !Shown("DialogAccessoryShop") && AccessoryUtil.IsAccessoryShopEnableState(cat.State), 300));
		Assert.True(cat.GetComponent<CharacterAccessoryManager>().IsWearing("ACC1480"));
		// the cat tapped on the island shows its name plate, whose ClosetButton opens the shop for it
		// (when no other cat stands in front of it)
		FieldTests.Focus(cat.gameObject);
		Camera camera = TouchController.sInstance.m_GameCamera;
		Vector3 p = Vector3.zero;
		Assert.True(GameHost.RunUntil(() =>
		{
			RaycastHit hit;
			p = camera.WorldToScreenPoint(cat.GetComponentInChildren<Collider>().bounds.center);
			return Physics.Raycast(camera.ScreenPointToRay(p), out hit) && hit.collider.GetComponentInParent<Character>() == cat;
		}, 300));
		Input.SetMouse(p, true); GameHost.Step();
		Input.SetMouse(p, false); GameHost.Step();
		Press(UIController.sInstance.NamePlate.gameObject, "ClosetButton");
		Assert.True(GameHost.RunUntil(() => Front("DialogAccessoryShop"), 60));
		Press(Dialog("DialogAccessoryShop"), "Header/AnchorButton_Closet");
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
		OpenShop(); // for a cat near the shop, in the copied outfit
		CloseAll();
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
	/// The player's way in: the accessory shop bought in the shop at its level, placed by the finger, its building
	/// skipped with rubies and its opening tapped; the building, to be tapped.
	internal static GameObject BuildShop()
	{
		FieldTests.RaiseLevel(GameController.GetItemParam(ItemList.ACCESSORYSHOP).UnLockLevel);
		PlayerController.AddMoney(5000, false);
		FieldTests.GiveRubies(10);
		ObjectManager obj = FieldTests.BuyFromShop("ACCESSORYSHOP");
		FieldTests.PlaceAndDecide(obj, FieldTests.FreeCellOnScreen(obj));
		AmuseBuildingManager amuse = obj.GetComponent<AmuseBuildingManager>();
		Assert.True(amuse.IsBuilding);
		FieldTests.SkipWithRubies(obj.gameObject);
		Assert.True(GameHost.RunUntil(() => amuse.HasBuildingCompletion && TouchController.m_TouchableFlag, 150));
		FieldTests.Focus(obj.gameObject);
		FieldTests.Tap(obj.gameObject);	// its opening
		Assert.False(amuse.HasBuildingCompletion);
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
		return obj.gameObject;
	}

	/// A finger drags the shelves (beside the mannequins) up or down until the mannequin is on the screen.
	internal static void IntoView(GameObject mannequin)
	{
		System.Func<float> y = () => UIController.sInstance.m_UICamera.WorldToScreenPoint(mannequin.transform.position).y;
		for (int i = 0; i < 8 && (y() < 100f || y() > 540f); i++)
		{
			float way = y() < 100f ? 100f : -100f;
			ShopFinger.Drag(new Vector3(1000f, 250f - way, 0f), new Vector3(1000f, 250f + way, 0f));
			GameHost.RunFrames(30);
		}
		Assert.InRange(y(), 100f, 540f);
	}

	// I1: an accessory shop bought and placed by the player (BuildShop) is built;
	// tapped, it opens for a cat with the mannequins of the accessories the server offers (the item table's 1480-1495
	// that have their views: 1480, 1483, 1486); the head and body shelves below are dragged into view and tried on.
	[Fact]
	public void TheBuiltShopShowsTheAccessoriesOnSale()
	{
		FieldTests.Boot(state =>
		{
			lock (state)
			{
				state.EventParameters["ACCESSORY_HEAD_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1480, 1483 } } } };
				state.EventParameters["ACCESSORY_BODY_SPACE"] = new[] { new Dictionary<string, object> { { "items", new[] { 1486 } } } };
			}
		});
		GameObject building = BuildShop();
		FieldTests.Focus(building);
		FieldTests.Tap(building);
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
			IntoView(mannequin);
			GameHost.Tap(mannequin);
			GameHost.RunFrames(20);
			Assert.True(dialog.transform.Find("FittingRoom/Character").GetComponent<CharacterAccessoryManager>().IsWearing("ACC" + item.Substring(9)));
		}
		Assert.True(TutorialController.IsTutorialEnd("BuyAccessoryShop"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
