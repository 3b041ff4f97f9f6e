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
