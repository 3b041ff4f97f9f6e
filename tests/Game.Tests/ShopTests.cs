using System.Collections.Generic;
using System.Linq;
using Nyanko;
using UnityEngine;
using Xunit;

/// <summary>
/// Shop, purchases and customer orders (jobs D and E) from the start's boot (GameHost): the Boot
/// scene, the title's Start tapped, the server stand-in on loopback.
/// </summary>
public class ShopTests
{
	public ShopTests()
	{
		GameHost.Begin(TestWorld.Begin());
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(EngineHost.RunUntil(() => BootController.sInstance.m_opening == null && TouchController.m_TouchableFlag, 600));
		EngineHost.RunFrames(30);
	}

	static T Dialog<T>(string name) where T : DialogBase
	{
		return UIController.GetDialog<T>(name);
	}

	static void WaitOpened(DialogBase dialog)
	{
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED && Singleton<DialogManager>.I.ForefrontPanel == dialog, 90));
	}

	static void Press(DialogBase dialog, string button)
	{
		dialog.transform.Find(button).GetComponent<ButtonManager>().OnTouchEndCallBack();
	}

	static string Text(DialogBase dialog, string path)
	{
		return dialog.transform.Find(path).GetComponent<TextMesh>().text;
	}

	// D4, D5: the ruby store opens only through the parental gate; a wrong answer asks a new
	// question; the right one opens the store, whose purchase the phone's store answers unpaid.
	[Fact]
	public void RubyStoreOpensThroughTheGateAndNoPurchaseGoesThrough()
	{
		int rubies = PlayerController.GetRuby();
		UIController.OpenDialog("DialogAddRuby");
		var gate = Dialog<ChargeProtectionDialog>("DialogChargeProtection");
		var store = Dialog<AddRubyDialog>("DialogAddRuby");
		WaitOpened(gate);
		Assert.False(store.gameObject.activeSelf);

		string question = Text(gate, "Question");
		Press(gate, "InputAnswer");
		TouchScreenKeyboard.Answer(Answer(question) == 1 ? "2" : "1");
		EngineHost.RunFrames(2);
		Press(gate, "OKButton");
		Assert.True(gate.m_IncorrectText.gameObject.activeSelf);
		Assert.False(store.gameObject.activeSelf);
		Assert.Equal("", gate.m_InputAnswer.GetText());

		Press(gate, "InputAnswer");
		TouchScreenKeyboard.Answer(Answer(Text(gate, "Question")).ToString());
		EngineHost.RunFrames(2);
		Press(gate, "OKButton");
		WaitOpened(store);

		Press(store, "Pack_0");
		var ok = Dialog<OkDialog>("DialogOk");
		WaitOpened(ok);
		Assert.Equal(GameString.GetString("RUBYSHOP_NOT_PAID"), ok.transform.Find("Message").GetComponent<TextMesh>().text);
		Assert.Equal(rubies, PlayerController.GetRuby());
	}

	// D6: with the purchase password on, a pack is bought only after the server accepts the
	// password; a wrong one is refused and nothing reaches the store.
	[Fact]
	public void StoreAsksThePasswordAndTheServerChecksIt()
	{
		GameHost.Server.State.Users.First().PurchasePassword = "2468";
		PrefsAccessor.SetUseSecurity(true);
		var store = Dialog<AddRubyDialog>("DialogAddRuby");
		store.gameObject.SetActive(true);
		store.PlayOpenAnimation("OpenDialog", store);
		WaitOpened(store);

		Press(store, "Pack_1");
		var password = Dialog<PasswordDialog>("DialogPassword");
		WaitOpened(password);
		Press(password, "InputPassword");
		TouchScreenKeyboard.Answer("1357");
		EngineHost.RunFrames(2);
		Press(password, "OKButton");
		var ok = Dialog<OkDialog>("DialogOk");
		WaitOpened(ok);
		Assert.Equal(GameString.GetString("SAFETY_ERROR_PASSWORD_COMPARE"), Text(ok, "Message"));
		Press(ok, "OkButton");
		WaitOpened(password);

		Press(password, "InputPassword");
		TouchScreenKeyboard.Answer("2468");
		EngineHost.RunFrames(2);
		Press(password, "OKButton");
		Assert.True(EngineHost.RunUntil(() => ok.gameObject.activeSelf && Text(ok, "Message") == GameString.GetString("RUBYSHOP_NOT_PAID"), 120));
	}

	// D2, D8: buying the same again without the coins shows the exact shortfall.
	[Fact]
	public void BuyingAgainWithoutTheCoinsShowsTheExactShortfall()
	{
		ItemList item = ItemList.WOODFENCE;
		int price = GameController.GetCoinPrice(item);
		Assert.True(price > 0);
		PlayerController.AddMoney(price - 123 - PlayerController.GetMoney(), false);
		bool bought = false, cancelled = false;
		UIController.OpenSuccessionBuyDialog(item, () => bought = true, () => cancelled = true);
		var again = Dialog<SuccessionBuyDialog>("DialogSuccessionBuy");
		WaitOpened(again);

		Press(again, "PurchaseButton");
		var caution = Dialog<CautionDialog>("DialogCaution");
		WaitOpened(caution);
		Assert.Equal(string.Format(GameString.GetString("CAUTION5"), 123), Text(caution, "CautionText"));
		Assert.Equal("123", Text(caution, "CounterBorder/Count"));
		Assert.Equal(price - 123, PlayerController.GetMoney());
		Assert.False(bought || cancelled);
	}

	// D3, D7: coins for rubies through the server's ruby check: a second tap while the check is
	// pending sends nothing; once the rubies are gone the server refuses and the shortage shows.
	[Fact]
	public void CoinsForRubiesSpendOnceAndTheServerRefusesWhenShort()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		int coins = PlayerController.GetMoney();
		UIController.OpenDialog("DialogAddMoney");
		var coinShop = Dialog<AddMoneyDialog>("DialogAddMoney");
		WaitOpened(coinShop);
		Press(coinShop, "Button_money01");
		var useRuby = Dialog<UseRubyDialog>("DialogUseRuby");
		WaitOpened(useRuby);
		Press(useRuby, "NormalButtons/ButtonOK");
		Press(useRuby, "NormalButtons/ButtonOK");
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetMoney() == coins + 10000, 120));
		EngineHost.RunFrames(30);
		Assert.Equal(coins + 10000, PlayerController.GetMoney());
		Assert.Equal(0, PlayerController.GetRuby());
		Assert.Equal(0, GameHost.Server.State.Users.First().Ruby);

		Assert.True(EngineHost.RunUntil(() => coinShop.GetState() == PanelState.OPENED || !useRuby.gameObject.activeSelf, 120));
		UIController.OpenUseRubyDialog(10, null, "BuyCoin", 10000);
		WaitOpened(useRuby);
		Press(useRuby, "NormalButtons/ButtonOK");
		var caution = Dialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 120));
		Assert.Equal(string.Format(GameString.GetString("CAUTION6"), 10), Text(caution, "CautionText"));
		Assert.Equal(coins + 10000, PlayerController.GetMoney());
	}

	#region the player's shop and its visitors (E1-E5), by finger

	// Level 5, then the visitors on the game's clock until the first one waits at the shop.
	static OrderShopCharaManager FirstVisitorWaiting(int visitors = 1)
	{
		ShopFinger.LevelUpTo(5);
		ShopLineManager line = ShopLineManager.sInstance;
		Assert.True(GameHost.RunUntil(() => line.m_VisitCats.Count >= visitors
			&& line.m_VisitCats[0].GetComponent<OrderShopCharaManager>().m_CharaState == OrderShopCharaManager.State.WAITSHOP, 900));
		return line.m_VisitCats[0].GetComponent<OrderShopCharaManager>();
	}

	// A finger on an island object, through the game camera.
	static void TapOnIsland(GameObject obj)
	{
		Vector3 point = TouchController.sInstance.m_GameCamera.WorldToScreenPoint(obj.GetComponent<BoxCollider>().bounds.center);
		Input.SetMouse(point, true);
		GameHost.Step();
		Input.SetMouse(point, false);
		GameHost.Step();
		GameHost.Step();
	}

	static GameObject CatHouse()
	{
		return OrderShopPositionManager.sInstance.transform.Find("CATHOUSE").gameObject;
	}

	static void TapUI(DialogBase dialog, string path)
	{
		GameHost.Tap(dialog.transform.Find(path).gameObject);
		GameHost.Step();
	}

	// The order's slots: item and count.
	static List<KeyValuePair<ItemList, int>> Slots(OrderList.InnerClass order)
	{
		return new[] { new KeyValuePair<ItemList, int>(order.Order_0, order.OrderCount_0), new KeyValuePair<ItemList, int>(order.Order_1, order.OrderCount_1),
			new KeyValuePair<ItemList, int>(order.Order_2, order.OrderCount_2), new KeyValuePair<ItemList, int>(order.Order_3, order.OrderCount_3) }
			.Where(s => s.Key != ItemList.NONE && s.Value > 0).ToList();
	}

	// E5: the first run ends with the player's shop opening: touch off and the curtain on the shop
	// for the show, then the shop of level 0 stands, saved; the next boot on the same data folder
	// finds it open and plays no show.
	[Fact]
	public void TheFirstRunOpensTheShopOnceWithItsShow()
	{
		string dataPath = TestWorld.Begin();
		for (int boot = 0; boot < 2; boot++)
		{
			GameHost.Begin(dataPath);
			EngineHost.LoadLevel("Boot");
			Assert.True(GameHost.RunUntilTitleOpen(300));
			GameHost.Tap(GameObject.Find("Title/Start"));
			Assert.True(EngineHost.RunUntil(() => BootController.sInstance.m_opening == null, 600));
			Transform shop = OrderShopPositionManager.sInstance.transform;
			if (boot == 0)
			{
				Assert.False(TouchController.m_TouchableFlag);
				Assert.NotNull(shop.Find("OpenEffects(Clone)"));
				Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
			}
			EngineHost.RunFrames(30);
			Assert.True(TouchController.m_TouchableFlag);
			Assert.Null(shop.Find("OpenEffects(Clone)"));
			Assert.Equal(0, ShopLevelController.GetShopLevel());
			Assert.True(shop.Find("Shop_0").gameObject.activeSelf);
			Assert.False(shop.Find("Closed").gameObject.activeSelf);
			Application.Quit();
			GameHost.Step();
			Assert.Equal(0, JSONSerializer.Deserialize<SaveDataModel>(PlayerPrefs.GetString("savedata")).shopLevel);
		}
	}

	// E4: with nobody waiting at the shop, a tap on the cat house opens no order but a field caution.
	[Fact]
	public void CatHouseOpensNoOrderWhileNobodyWaits()
	{
		TapOnIsland(CatHouse());
		EngineHost.RunFrames(30);
		Assert.False(Dialog<ShopOrderDialog>("DialogShopOrder").gameObject.activeSelf);
		Assert.Equal(1, GameController.sInstance.m_GameTextBox.transform.childCount);
	}

	// E1, E2: from level 5 the visitors come until the line holds the shop level's number (3 at
	// level 0), each with an order of its level; the HUD's order line shows their memos. A visitor
	// sent away leaves a wait, which rubies skip.
	[Fact]
	public void VisitorsComeFromLevelFiveAndTheOrderLineShowsTheirOrders()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		ShopLineManager line = ShopLineManager.sInstance;
		FirstVisitorWaiting(3);
		EngineHost.RunFrames(300);
		Assert.Equal(3, line.m_VisitCats.Count);
		var visitors = line.m_VisitCats.Select(c => c.GetComponent<OrderShopCatManager>()).ToList();
		Assert.All(visitors, c => Assert.InRange(GameController.sInstance.m_OrderList.Param[c.m_OrderId].OrderMinLevel, 1, 5));

		GameHost.Tap(GameObject.Find("UI/OrderLine"));
		var dialog = Dialog<OrderLineDialog>("DialogOrderLine");
		WaitOpened(dialog);
		for (int i = 0; i < visitors.Count; i++)
		{
			OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[visitors[i].m_OrderId];
			Transform memo = dialog.m_NormalOrder[i].transform;
			Assert.Equal(order.Money.ToString(), memo.Find("Money/Text").GetComponent<TextMesh>().text);
			Assert.Equal(order.ExperiencePoint.ToString(), memo.Find("Exp/Text").GetComponent<TextMesh>().text);
			Assert.Equal(order.OrderCount_0.ToString(), memo.Find("Item_0/Count").GetComponent<TextMesh>().text);
		}

		// the last visitor sent away: its place waits 5 minutes
		GameHost.Tap(dialog.m_NormalOrder[2].transform.Find("ButtonByeBye").gameObject);
		Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 90));
		Assert.Equal(2, line.m_VisitCats.Count);
		GameHost.Tap(GameObject.Find("UI/OrderLine"));
		WaitOpened(dialog);
		OrderLineMenuCat waiting = dialog.m_NormalOrder[2];
		Assert.True(waiting.transform.Find("Timer").gameObject.activeSelf);
		Assert.InRange(waiting.GetDiffTime(), 290, 300);

		GameHost.Tap(waiting.transform.Find("ShortageButton").gameObject);
		var useRuby = Dialog<UseRubyDialog>("DialogUseRuby");
		WaitOpened(useRuby);
		Assert.Equal(UseRubyType.skiptime_visitor, useRuby.m_UseRubyType);
		int price = GameController.getShortageRubyCount(waiting.GetDiffTime());
		TapUI(useRuby, "SkipTimeButtons/ButtonOK");
		Assert.True(GameHost.RunUntil(() => PlayerController.GetRuby() == 10 - price, 120));
		Assert.True(GameHost.RunUntil(() => line.m_VisitCats.Count == 3, 120));
		Assert.Empty(EngineHost.Exceptions);
	}

	// E3, E4: the cat house opens the order of the visitor waiting at the shop; its items, at hand,
	// are handed over tap by tap and taken when the order is full: the coins and the experience
	// come, the visitor leaves and the one behind it steps up.
	[Fact]
	public void TheCatHouseTakesTheOrderWithItsItemsAtHand()
	{
		OrderShopCharaManager cat = FirstVisitorWaiting(2);
		OrderShopCharaManager next = ShopLineManager.sInstance.m_VisitCats[1].GetComponent<OrderShopCharaManager>();
		Vector3 head = cat.transform.localPosition;
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[cat.m_OrderId];
		var slots = Slots(order);
		// the items, as play earns them
		foreach (var slot in slots) PlayerController.AddItemCount(slot.Key, System.Math.Max(0, slot.Value - PlayerController.GetItemCount(slot.Key)));
		var held = slots.Select(s => PlayerController.GetItemCount(s.Key)).ToList();
		int coins = PlayerController.GetMoney();
		int exp = PlayerController.GetExperience();

		TapOnIsland(CatHouse());
		var dialog = Dialog<ShopOrderDialog>("DialogShopOrder");
		WaitOpened(dialog);
		Assert.Equal(cat.name, dialog.m_SelectCatName);
		Assert.Equal("0/" + order.OrderCount_0, Text(dialog, "Items/Item_0/Count"));
		Assert.Equal(slots.Count > 1, dialog.transform.Find("Items/Item_1").gameObject.activeSelf);

		for (int i = 0; i < slots.Count; i++)
		{
			for (int n = 1; n <= slots[i].Value; n++)
			{
				Assert.Equal(held[i], PlayerController.GetItemCount(slots[i].Key));
				TapUI(dialog, "Items/Item_" + i + "/Icon");
				if (i < slots.Count - 1 || n < slots[i].Value) Assert.Equal(n + "/" + slots[i].Value, Text(dialog, "Items/Item_" + i + "/Count"));
			}
		}
		Assert.Equal(coins + order.Money, PlayerController.GetMoney());
		Assert.Equal(exp + order.ExperiencePoint, PlayerController.GetExperience());
		for (int i = 0; i < slots.Count; i++) Assert.Equal(held[i] - slots[i].Value, PlayerController.GetItemCount(slots[i].Key));
		Assert.Equal(OrderShopCharaManager.State.CLEARMOTION, cat.m_CharaState);
		Assert.DoesNotContain(cat.gameObject, ShopLineManager.sInstance.m_VisitCats);
		Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 200));
		// the visitor behind steps up to the head of the line
		Assert.True(GameHost.RunUntil(() => next.transform.localPosition == head && next.m_CharaState == OrderShopCharaManager.State.WAITSHOP, 150));
	}

	// E2, E3: a memo of the order line opens that visitor's order; with an item short, the taps hand
	// over what is at hand and the next one shows SHORTAGE_ORDER_ITEM, whose ruby shortcut buys the
	// missing one and completes the order.
	[Fact]
	public void AnOrderShortOfAnItemShowsTheShortageAndRubiesBuyIt()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		FirstVisitorWaiting(3);
		var line = ShopLineManager.sInstance;
		// a visitor whose order wants more of an item than the player has
		var visitors = line.m_VisitCats.Select(c => c.GetComponent<OrderShopCharaManager>()).ToList();
		int index = visitors.FindIndex(c => Slots(GameController.sInstance.m_OrderList.Param[c.m_OrderId]).Any(s => PlayerController.GetItemCount(s.Key) < s.Value));
		OrderShopCharaManager cat = visitors[index];
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[cat.m_OrderId];
		var slots = Slots(order);
		int shortSlot = slots.FindIndex(s => PlayerController.GetItemCount(s.Key) < s.Value);
		ItemList shortItem = slots[shortSlot].Key;
		// the other items, and all but one of the short one, as play earns them
		for (int i = 0; i < slots.Count; i++)
		{
			int want = i == shortSlot ? slots[i].Value - 1 : slots[i].Value;
			PlayerController.AddItemCount(slots[i].Key, System.Math.Max(0, want - PlayerController.GetItemCount(slots[i].Key)));
		}
		int coins = PlayerController.GetMoney();

		GameHost.Tap(GameObject.Find("UI/OrderLine"));
		var orderLine = Dialog<OrderLineDialog>("DialogOrderLine");
		WaitOpened(orderLine);
		GameHost.Tap(orderLine.m_NormalOrder[index].transform.Find("ButtonOK").gameObject);
		var dialog = Dialog<ShopOrderDialog>("DialogShopOrder");
		WaitOpened(dialog);
		Assert.Equal(cat.name, dialog.m_SelectCatName);

		for (int i = 0; i < slots.Count; i++)
		{
			if (i == shortSlot) continue;
			for (int n = 0; n < slots[i].Value; n++) TapUI(dialog, "Items/Item_" + i + "/Icon");
		}
		for (int n = 1; n < slots[shortSlot].Value; n++) TapUI(dialog, "Items/Item_" + shortSlot + "/Icon");
		Assert.Equal((slots[shortSlot].Value - 1) + "/" + slots[shortSlot].Value, Text(dialog, "Items/Item_" + shortSlot + "/Count"));
		TapUI(dialog, "Items/Item_" + shortSlot + "/Icon");
		var caution = Dialog<CautionDialog>("DialogCaution");
		WaitOpened(caution);
		Assert.Equal(string.Format(GameString.GetString("CAUTION0"), GameString.GetString(shortItem.ToString())), Text(caution, "CautionText"));
		int price = GameController.GetRubyPrice(shortItem);
		Assert.Equal(price.ToString(), Text(caution, "RubyButton/RubyCount"));

		TapUI(caution, "RubyButton");
		var useRuby = Dialog<UseRubyDialog>("DialogUseRuby");
		WaitOpened(useRuby);
		Assert.Equal(UseRubyType.shortage_orderitem, useRuby.m_UseRubyType);
		TapUI(useRuby, "NormalButtons/ButtonOK");
		Assert.True(GameHost.RunUntil(() => PlayerController.GetMoney() == coins + order.Money, 120));
		Assert.Equal(10 - price, PlayerController.GetRuby());
		Assert.Equal(0, PlayerController.GetItemCount(shortItem));
		Assert.Equal(OrderShopCharaManager.State.CLEARMOTION, cat.m_CharaState);
		Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 200));
	}

	// E5: from level 5 the shop sells its extension (EXTENDSHOP): bought with coins, the shop plays
	// its show and stands at level 1.
	[Fact]
	public void TheShopsExtensionRaisesItsLevel()
	{
		ShopFinger.LevelUpTo(5);
		int coins = PlayerController.GetMoney();
		int price = GameController.ShopPrice();
		var shop = Dialog<ShopDialog>("DialogSHOP");
		GameObject shopButton = GameObject.Find("UI/Shop/SHOP");
		GameHost.Tap(shopButton);
		GameHost.Step();
		if (shop.GetState() == PanelState.NONE) GameHost.Tap(shopButton);
		WaitOpened(shop);
		ShopItemManager extend = null;
		Assert.True(EngineHost.RunUntil(() => (extend = shop.GetComponentsInChildren<ShopItemManager>(true).FirstOrDefault(m => m.name == "EXTENDSHOP")) != null, 60));
		GameHost.Tap(extend.transform.Find("ShopItemIcon").gameObject);
		GameHost.Step();
		Assert.True(shop.m_AkindoSpeech.gameObject.activeSelf);
		Assert.Equal(price.ToString(), Text(shop, "AkindoSpeech/PriceText"));
		TapUI(shop, "AkindoSpeech/PurchaseButton");

		Assert.Equal(coins - price, PlayerController.GetMoney());
		Assert.Equal(1, ShopLevelController.GetShopLevel());
		Assert.False(TouchController.m_TouchableFlag);
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
		Transform building = OrderShopPositionManager.sInstance.transform;
		Assert.True(building.Find("Shop_1").gameObject.activeSelf);
		Assert.False(building.Find("Shop_0").gameObject.activeSelf);
	}

	#endregion

	#region the main shop by a finger

	// The shop is no longer the open panel once closed.
	static void ShopClosed(ShopDialog shop)
	{
		Assert.True(EngineHost.RunUntil(() => shop.GetState() == PanelState.NONE && Singleton<DialogManager>.I.ForefrontPanel == null, 60));
	}

	// D1: one tap on the HUD's SHOP opens the shop; a drag on the shelves scrolls them and they glide on
	// within their ends; a header tab jumps to its shelf.
	[Fact]
	public void OneTapOpensTheShopADragScrollsItAndATabJumpsToItsShelf()
	{
		ShopFinger.LevelUpTo(6);
		ShopDialog shop = ShopFinger.OpenShop();
		Transform shelves = shop.m_ScrollObj.transform;
		Assert.Equal(0f, shelves.localPosition.y);
		ShopFinger.Drag(new Vector3(568f, 150f, 0f), new Vector3(568f, 300f, 0f));
		Assert.True(shelves.localPosition.y >= 150f);
		EngineHost.RunFrames(60);
		float glided = shelves.localPosition.y;
		Assert.True(glided > 150f);
		for (int i = 0; i < 10; i++) ShopFinger.Drag(new Vector3(568f, 100f, 0f), new Vector3(568f, 400f, 0f));
		EngineHost.RunFrames(90);
		float end = shelves.localPosition.y;
		Assert.True(end > glided);
		ShopFinger.Drag(new Vector3(568f, 100f, 0f), new Vector3(568f, 400f, 0f));
		EngineHost.RunFrames(90);
		Assert.InRange(shelves.localPosition.y, end - 1f, end + 1f);

		// the tab of the decorations brings their shelf to the top, the first tab the cats' shelf
		Transform decoShelf = shop.m_DecoPartShelf.transform;
		ShopFinger.Tap(shop, "Header/TabDecopart");
		EngineHost.RunFrames(30);
		Assert.InRange(decoShelf.position.y, shelves.parent.position.y - 1f, shelves.parent.position.y + 1f);
		ShopFinger.Tap(shop, "Header/TabTop");
		EngineHost.RunFrames(30);
		Assert.InRange(shelves.localPosition.y, -1f, 1f);
		Assert.Empty(EngineHost.Exceptions);
	}

	// D1: a coin item: its icon opens the shopkeeper's speech with name and price; buying puts it on
	// the field to place (paid on placement), the shop closes.
	[Fact]
	public void BuyingWithCoinsPutsTheItemOnTheFieldToPlace()
	{
		ShopFinger.LevelUpTo(2);
		var shop = ShopFinger.OpenShop();
		int coins = PlayerController.GetMoney();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "APPLECUSHION"));
		Assert.True(shop.m_AkindoSpeech.gameObject.activeSelf);
		Assert.Equal(GameController.GetCoinPrice(ItemList.APPLECUSHION).ToString(), Text(shop, "AkindoSpeech/PriceText"));
		Assert.Equal(GameString.GetString("APPLECUSHION"), Text(shop, "AkindoSpeech/NameText"));

		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		Assert.True(TouchController.GetMovingModeFlag());
		Assert.Equal(ItemList.APPLECUSHION, ObjectManager.m_MovingObject.m_Item);
		ShopClosed(shop);
		Assert.Equal(coins, PlayerController.GetMoney());
	}

	// D1: the cat that level 2 unlocks is the first one bought: it costs the price table's first price and comes by
	// balloon.
	[Fact]
	public void TheFirstCatBoughtCostsTheFirstPrice()
	{
		ShopFinger.LevelUpTo(2);
		int coins = PlayerController.GetMoney();
		int cats = CatController.GetAllCat().Count();
		var shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "NYANKO"));
		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		Assert.Equal(coins - 100, PlayerController.GetMoney());
		Assert.True(EngineHost.RunUntil(() => CatController.GetAllCat().Count() == cats + 1, 150));
		Assert.Equal(PlayerController.GetAllCatCount(), CatController.GetAllCat().Count());
	}

	// D1: tools sell for rubies through the server's ruby check; a second tap while the check is
	// pending sends nothing.
	[Fact]
	public void ToolsSellForRubiesOnceWhileTheCheckIsPending()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		// the tools are on sale from level 6, from the next start of the app
		ShopFinger.LevelUpTo(6);
		ShopFinger.Restart();
		int axes = PlayerController.GetItemCount(ItemList.AX);
		int price = GameController.GetRubyPrice(ItemList.AX);
		Assert.True(price > 0);
		var shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "AX"));
		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetItemCount(ItemList.AX) == axes + 1, 120));
		EngineHost.RunFrames(30);
		Assert.Equal(axes + 1, PlayerController.GetItemCount(ItemList.AX));
		Assert.Equal(10 - price, PlayerController.GetRuby());
		Assert.Equal(10 - price, GameHost.Server.State.Users.First().Ruby);
	}

	// D1: a decoration already in the box is placed from there for free; an animal whose sheds have no
	// room is shown sold out, and a tap on it buys nothing.
	[Fact]
	public void AnAnimalNeedsRoomInAShedAndADecorationInTheBoxIsFree()
	{
		ShopFinger.LevelUpTo(5);
		PlayerController.AddBoxItemList(ItemList.BIGPOND);
		DomesticAnimalManager coop = GameController.sInstance.m_ChickenCoopBox.GetComponentInChildren<DomesticAnimalManager>();
		int hens = coop.GetActiveAnimalCount();
		int coins = PlayerController.GetMoney();
		int price = GameController.GetCoinPrice(ItemList.CHICKEN);
		var shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "CHICKEN"));
		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		Assert.Equal(coins - price, PlayerController.GetMoney());
		ShopClosed(shop);
		Assert.True(EngineHost.RunUntil(() => coop.GetActiveAnimalCount() == hens + 1, 150));

		// the coop's other hens active: no room left
		foreach (Transform hen in coop.m_AnimalsObject.transform) hen.gameObject.SetActive(true);
		Assert.True(coop.IsActiveAnimalFull());
		coins = PlayerController.GetMoney();
		ShopFinger.OpenShop();
		GameObject chicken = ShopFinger.ShelfIcon(shop, "CHICKEN");
		Assert.True(chicken.transform.parent.Find("SoldOut").gameObject.activeSelf);
		GameHost.Tap(chicken);
		EngineHost.RunFrames(30);
		Assert.Equal(coins, PlayerController.GetMoney());
		Assert.Equal(coop.m_AnimalsObject.transform.childCount, coop.GetActiveAnimalCount());

		GameHost.Tap(ShopFinger.ShelfIcon(shop, "BIGPOND"));
		ShopFinger.Tap(shop, "AkindoSpeech/PurchaseButton");
		Assert.True(TouchController.GetMovingModeFlag());
		Assert.Equal(ItemList.BIGPOND, ObjectManager.m_MovingObject.m_Item);
		ShopClosed(shop);
		Assert.Equal(coins, PlayerController.GetMoney());
	}

	// D1: no boat is sold while a boat is out at sea: the caution shows, no coins go.
	[Fact]
	public void NoBoatIsSoldWhileABoatIsOut()
	{
		FisheryManager manager = FisheryManager.sInstance;
		GameObject select = FishingTests.OpenFishery().Find("FisheryHarbor/SelectBoatButton").gameObject;
		FishingTests.Trip(manager, select);
		FishingController fishing = FishingController.sInstance;
		fishing.AddExpWithUpdateUI(FishingTests.ExpTo(FisheryController.sInstance.GetBoatParamByName(ItemList.FISHERYBOAT2).UnlockFishingLevel) - 1);	// the next fish makes the boat's level
		PlayerController.AddItemCount(ItemList.FISHBAIT1, 1);
		Assert.Equal("DialogFishingLevelUp", FishingTests.Fish(fishing, 1).Single());
		FieldTests.TapSpeech();	// the next boat's tutorial
		PlayerController.AddMoney(GameController.GetCoinPrice(ItemList.FISHERYBOAT2), false);
		int coins = PlayerController.GetMoney();

		// the boat sent out by taps
		FieldTests.Focus(select);
		FieldTests.Tap(select);
		GameHost.Tap(FisheryBoatDialog.sInstance.transform.Find("FISHERYMAP1").gameObject);
		Assert.Equal(FisheryManager.FisheryState.RIDING, manager.m_FisheryState);

		var shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "FISHERYBOAT2"));
		FieldTests.TapSpeech();
		Assert.True(shop.transform.Find("FisheryBoatShopSpeech").gameObject.activeSelf);
		Assert.Equal(GameController.GetCoinPrice(ItemList.FISHERYBOAT2).ToString(), Text(shop, "FisheryBoatShopSpeech/Purchase/PriceIcon/PriceText"));
		ShopFinger.Tap(shop, "FisheryBoatShopSpeech/Purchase/FisheryBoatBuyButton");
		var caution = Dialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 90));
		Assert.Equal(coins, PlayerController.GetMoney());
		Assert.False(FisheryController.GetBoatBuyStatus("FISHERYBOAT2"));
	}

	#endregion

	// E6: the Funassyi waiting in a friend's saved shop line comes along on a visit; a tap asks the
	// server for its gift once, with touch off meanwhile, and shows FUNASSYIPEAR_GET_TEXT; its pears wait in
	// the player's present box; a second tap gives nothing more.
	[Fact]
	public void TheFunassyiOnAFriendsIslandGivesItsGiftOnce()
	{
		var state = GameHost.Server.State;
		SaveDataModel save = JSONSerializer.Deserialize<SaveDataModel>(SaveDataManager.GetSaveData());
		save.level = 27;
		save.funassyis.Add(new OrderShopModel.Funa { x = 8, y = -1 });
		GameServer.UserState me, friend;
		lock (state)
		{
			state.EventParameters["FUNASSYI_ORDER_EVENT"] = new Dictionary<string, object> { { "e_remaining", 3600 } };
			state.EventParameters["FUNASSYI_PEAR_EVENT"] = new Dictionary<string, object> { { "e_remaining", 3600 } };
			me = state.FindByDevice(NetworkNative.getUniqueDeviceId());
			friend = state.UserOfDevice("friend-pear");
			friend.SaveData = JSONSerializer.Serialize(save);
		}
		ServerStatusController.sInstance.SetServerStatus();
		Assert.True(EngineHost.RunUntil(() => EventController.FUNASSYIORDER_EVENT.e_remaining > 0, 120));
		try
		{
			FriendIslandController.MoveIsland(friend.UserId.ToString(), new FriendListDetailModel { userId = friend.UserId, name = "Pear Isle" });
			Assert.True(EngineHost.RunUntil(() => FriendIslandController.In() && Application.loadedLevelName == "Island", 300));
			EngineHost.RunFrames(60);
			var funa = ShopLineManager.sInstance.m_VisitFunas.Single().GetComponent<OrderShopFunassyiManager>();
			Assert.True(funa.gameObject.activeInHierarchy);

			// the player's finger on the Funassyi, dragged into view, through the camera of the island
			FieldTests.Focus(funa.gameObject);
			Vector3 point = FieldTests.ObjScreen(funa.gameObject);
			Input.SetMouse(point, true);
			EngineHost.Step();
			Assert.False(TouchController.m_TouchableFlag);
			Input.SetMouse(point, false);
			var ok = Dialog<OkDialog>("DialogOk");
			WaitOpened(ok);
			Assert.Equal(GameString.GetString("FUNASSYIPEAR_GET_TEXT"), Text(ok, "Message"));
			GameHost.Tap(ok.transform.Find("OkButton").gameObject);
			Assert.True(EngineHost.RunUntil(() => !ok.gameObject.activeSelf && TouchController.m_TouchableFlag, 60));
			point = FieldTests.ObjScreen(funa.gameObject);
			Input.SetMouse(point, true);
			EngineHost.Step();
			Input.SetMouse(point, false);
			EngineHost.RunFrames(60);
			lock (state)
			{
				Assert.Equal(1, me.FunassyiCount);
				Assert.Equal(state.FunassyiPears, me.Presents.Single(p => p.Type == 1000 + (int)ItemList.PEARFUNASSYI).Count);
			}
			Assert.True(TouchController.m_TouchableFlag);
		}
		finally
		{
			FriendIslandController.BackToHome();
		}
	}

	static int Answer(string question)
	{
		string[] parts = question.TrimEnd('=').Split('x');
		return int.Parse(parts[0].Trim()) * int.Parse(parts[1].Trim());
	}
}
