using System.Collections.Generic;
using System.Linq;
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
		// What the start's Boot scene does not hold yet, added as the scene would have it.
		if (PlayerController.sInstance == null) new GameObject("PlayerController").AddComponent<PlayerController>();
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

	// The cat shop's line as the Boot scene would hold it (the start's scene does not yet): the
	// order manager and the line with its cats Cat_0.. waiting off the field.
	static ShopLineManager ShopLine(int cats)
	{
		var lineObj = new GameObject("ShopLine");
		lineObj.SetActive(false);
		var line = lineObj.AddComponent<ShopLineManager>();
		line.m_AllCats = new List<OrderShopCatManager>();
		line.m_WaitCats = new List<GameObject>();
		line.m_VisitCats = new List<GameObject>();
		line.m_AllFunas = new List<OrderShopFunassyiManager>();
		line.m_AllGachapins = new List<OrderShopGachapinManager>();
		line.m_AllMukkus = new List<OrderShopMukkuManager>();
		line.m_LineStartBox = new GameObject("LineStart").transform;
		line.m_SpownerBox = new GameObject("Spowner").transform;
		line.m_ExpObj = new GameObject("ExpStar");
		line.m_ExpObj.AddComponent<UIExpStarAnimation>();
		line.m_ExpObj.SetActive(false);
		// the line's places, set in the scene's inspector
		var places = Enumerable.Range(0, 11).Select(i => new Vector3(-2f * i, 0f, 0f)).ToList();
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		typeof(ShopLineManager).GetField("m_VisitorPosition", flags).SetValue(line, places);
		typeof(ShopLineManager).GetField("m_VisitorPrePosition", flags).SetValue(line, places.Select(p => p + new Vector3(0f, 1f, 0f)).ToList());
		for (int i = 0; i < cats; i++)
		{
			var catObj = new GameObject("Cat_" + i);
			catObj.transform.parent = lineObj.transform;
			catObj.AddComponent<exSprite>();
			catObj.AddComponent<exSpriteAnimation>();
			catObj.AddComponent<OrderShopCatManager>().m_CatLooks = new CatLooks(Color.white, new List<string>(), Color.white);
		}
		var shopObj = new GameObject("ShopOrder");
		shopObj.SetActive(false);
		var orders = shopObj.AddComponent<ShopOrderManager>();
		orders.m_ShopLineManager = line;
		line.m_ShopOrderManager = orders;
		var position = new GameObject("ShopPosition");
		new GameObject("Closed").transform.parent = position.transform;
		new GameObject("Shop_0").transform.parent = position.transform;
		position.AddComponent<OrderShopPositionManager>();
		lineObj.SetActive(true);
		shopObj.SetActive(true);
		EngineHost.Step();
		return line;
	}

	// One cat of the line waiting at the shop with the given order.
	static OrderShopCatManager CatWaitingWithOrder(int orderId)
	{
		ShopLineManager line = ShopLine(1);
		OrderShopCatManager cat = line.m_AllCats[0];
		cat.transform.localPosition = new Vector3(0f, 0f, 0f);
		cat.m_OrderId = orderId;
		cat.m_CharaState = OrderShopCharaManager.State.WAITSHOP;
		line.m_WaitCats.Remove(cat.gameObject);
		line.m_VisitCats.Add(cat.gameObject);
		return cat;
	}

	static ButtonManager CatHouse()
	{
		var house = new GameObject("CATHOUSE");
		return house.AddComponent<ButtonManager>();
	}

	// E3, E4: items handed over are taken only when the order is full; an unused slot takes
	// nothing; with the stock short the shortage caution shows the item and its ruby price.
	[Fact]
	public void OrderItemsAreTakenOnlyWhenFullAndAShortageShowsTheCaution()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[2];
		Assert.Equal(ItemList.EGG, order.Order_0);
		// The master data gives produce no ruby price yet (ItemListParam "Ruby" of EGG): one ruby each.
		GameController.sInstance.m_ItemList.Param[(int)ItemList.EGG].Ruby = 1;
		PlayerController.AddItemCount(ItemList.EGG, order.OrderCount_0 - 1 - PlayerController.GetItemCount(ItemList.EGG));
		var cat = CatWaitingWithOrder(2);
		int coins = PlayerController.GetMoney();
		int exp = PlayerController.GetExperience();

		ShopOrderManager.sInstance.ButtonReleased(CatHouse());
		var dialog = Dialog<ShopOrderDialog>("DialogShopOrder");
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 90));
		Assert.Equal("Cat_0", dialog.m_SelectCatName);
		Assert.Equal("0/" + order.OrderCount_0, Text(dialog, "Items/Item_0/Count"));
		Assert.False(dialog.transform.Find("Items/Item_1").gameObject.activeSelf);
		// a slot the order does not use takes nothing
		Assert.False(ShopOrderManager.sInstance.AddItem(1, ItemList.EGG));

		var slot = dialog.m_ShopItemSprite[0].GetComponent<OrderUserItem>();
		for (int i = 0; i < order.OrderCount_0 - 1; i++) slot.AddItemSingle();
		Assert.Equal((order.OrderCount_0 - 1) + "/" + order.OrderCount_0, Text(dialog, "Items/Item_0/Count"));
		Assert.Equal(order.OrderCount_0 - 1, PlayerController.GetItemCount(ItemList.EGG));

		slot.AddItemSingle();
		var caution = Dialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 90));
		Assert.Equal(string.Format(GameString.GetString("CAUTION0"), GameString.GetString("EGG")), Text(caution, "CautionText"));
		int price = GameController.GetRubyPrice(ItemList.EGG);
		Assert.Equal(price.ToString(), Text(caution, "RubyButton/RubyCount"));
	}

	// E3, E4: the cat house opens the first waiting order; items are handed over one by one and
	// taken only when the order is full; a missing item shows SHORTAGE_ORDER_ITEM, whose ruby
	// shortcut buys it and completes the order: the coins, the experience, the visitor leaves.
	[Fact(Skip = "waits for TutorialController (IsTutorialEnd in ShopLineManager.MaxVisitorCount, OnClearOrder)")]
	public void DeliveringAnOrderWithTheMissingItemBoughtWithRubies()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[2];
		Assert.Equal(ItemList.EGG, order.Order_0);
		// The master data gives produce no ruby price yet (ItemListParam "Ruby" of EGG): one ruby each.
		GameController.sInstance.m_ItemList.Param[(int)ItemList.EGG].Ruby = 1;
		PlayerController.AddItemCount(ItemList.EGG, order.OrderCount_0 - 1 - PlayerController.GetItemCount(ItemList.EGG));
		var cat = CatWaitingWithOrder(2);
		int coins = PlayerController.GetMoney();
		int exp = PlayerController.GetExperience();

		ShopOrderManager.sInstance.ButtonReleased(CatHouse());
		var dialog = Dialog<ShopOrderDialog>("DialogShopOrder");
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 90));
		Assert.Equal("Cat_0", dialog.m_SelectCatName);
		Assert.Equal("0/" + order.OrderCount_0, Text(dialog, "Items/Item_0/Count"));
		Assert.False(dialog.transform.Find("Items/Item_1").gameObject.activeSelf);
		// a slot the order does not use takes nothing
		Assert.False(ShopOrderManager.sInstance.AddItem(1, ItemList.EGG));

		var slot = dialog.m_ShopItemSprite[0].GetComponent<OrderUserItem>();
		for (int i = 0; i < order.OrderCount_0 - 1; i++) slot.AddItemSingle();
		Assert.Equal((order.OrderCount_0 - 1) + "/" + order.OrderCount_0, Text(dialog, "Items/Item_0/Count"));
		Assert.Equal(order.OrderCount_0 - 1, PlayerController.GetItemCount(ItemList.EGG));

		slot.AddItemSingle();
		var caution = Dialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 90));
		Assert.Equal(string.Format(GameString.GetString("CAUTION0"), GameString.GetString("EGG")), Text(caution, "CautionText"));
		int price = GameController.GetRubyPrice(ItemList.EGG);
		Assert.Equal(price.ToString(), Text(caution, "RubyButton/RubyCount"));

		Press(caution, "RubyButton");
		var useRuby = Dialog<UseRubyDialog>("DialogUseRuby");

		Assert.True(EngineHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 90));
		Assert.Equal(UseRubyType.shortage_orderitem, useRuby.m_UseRubyType);
		Press(useRuby, "NormalButtons/ButtonOK");
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetMoney() == coins + order.Money, 120));
		Assert.Equal(10 - price, PlayerController.GetRuby());
		Assert.Equal(0, PlayerController.GetItemCount(ItemList.EGG));
		Assert.Equal(exp + order.ExperiencePoint, PlayerController.GetExperience());
		Assert.Equal(OrderShopCharaManager.State.CLEARMOTION, cat.m_CharaState);
		Assert.Empty(ShopLineManager.sInstance.m_VisitCats);
		Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 200));
	}

	// E4: with nobody waiting at the shop, the cat house opens no order but a field caution.
	[Fact(Skip = "waits for the field caution prefab (TouchController.m_FieldCautionText) in the start's Game scene")]
	public void CatHouseOpensNoOrderWhileNobodyWaits()
	{
		var cat = CatWaitingWithOrder(1);
		cat.m_CharaState = OrderShopCharaManager.State.MOVESTART;
		ShopOrderManager.sInstance.ButtonReleased(CatHouse());
		EngineHost.RunFrames(30);
		Assert.False(Dialog<ShopOrderDialog>("DialogShopOrder").gameObject.activeSelf);
		Assert.Equal(1, GameController.sInstance.m_GameTextBox.transform.childCount);
	}

	// E2: the order line shows the waiting visitor's memo (items, coins, experience) and the next
	// visitor's timer; skipping that wait with rubies brings the visitor's time to now.
	[Fact]
	public void OrderLineShowsTheMemosAndSkipsAWaitWithRubies()
	{
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10, 120));
		CatWaitingWithOrder(1);
		OrderList.InnerClass order = GameController.sInstance.m_OrderList.Param[1];
		var line = ShopLineManager.sInstance;
		line.m_CatWaitTimeList.Add(GameController.GetAfterTime(600L));

		UIController.OpenDialog("DialogOrderLine");
		var dialog = Dialog<OrderLineDialog>("DialogOrderLine");
		WaitOpened(dialog);
		OrderLineMenuCat memo = dialog.m_NormalOrder[0], waiting = dialog.m_NormalOrder[1];
		Assert.Equal(order.Money.ToString(), memo.transform.Find("Money/Text").GetComponent<TextMesh>().text);
		Assert.Equal(order.ExperiencePoint.ToString(), memo.transform.Find("Exp/Text").GetComponent<TextMesh>().text);
		Assert.Equal(order.OrderCount_0.ToString(), memo.transform.Find("Item_0/Count").GetComponent<TextMesh>().text);
		Assert.False(memo.transform.Find("Item_1").gameObject.activeSelf);
		Assert.True(waiting.m_TimeCountFlag);
		Assert.InRange(waiting.GetDiffTime(), 590, 600);

		waiting.transform.Find("ShortageButton").GetComponent<ButtonManager>().OnTouchEndCallBack();
		var useRuby = Dialog<UseRubyDialog>("DialogUseRuby");
		WaitOpened(useRuby);
		Assert.Equal(UseRubyType.skiptime_visitor, useRuby.m_UseRubyType);
		int price = GameController.getShortageRubyCount(waiting.GetDiffTime());
		Press(useRuby, "NormalButtons/ButtonOK");
		Assert.True(EngineHost.RunUntil(() => PlayerController.GetRuby() == 10 - price, 120));
		Assert.True(GameController.GetDiffTime(line.m_CatWaitTimeList[0]) >= 0);
	}

	// E1: from level 5, with the shop open, visitors come until the line holds the shop level's
	// number (3 at shop level 0).
	[Fact(Skip = "waits for TutorialController.IsTutorialEnd and FishingController.GetLevel (ShopLineManager.MaxVisitorCount)")]
	public void VisitorsComeByLevelUpToTheShopLevelsNumber()
	{
		ShopLineManager line = ShopLine(5);
		ShopLevelController.Open();
		EngineHost.RunFrames(300);
		Assert.Empty(line.m_VisitCats);

		PlayerController.sInstance.m_Level = 5;
		Assert.True(EngineHost.RunUntil(() => line.m_VisitCats.Count == 3, 900));
		EngineHost.RunFrames(300);
		Assert.Equal(3, line.m_VisitCats.Count);
	}

	// E5: opening the shop: 7 s of show with touch off, then the shop of level 0 stands.
	[Fact(Skip = "waits for TutorialController (OnPreOpenPlayerShop, SetMoveCamera) and TutorialSaveManager.SetShopOpenData")]
	public void OpeningTheShopShowsItsOpeningAndThenTheShop()
	{
		ShopLine(0);
		ShopOrderManager.sInstance.OpenShop();
		EngineHost.RunFrames(30);
		Assert.False(TouchController.m_TouchableFlag);
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
		Assert.Equal(0, ShopLevelController.GetShopLevel());
		Transform shop = OrderShopPositionManager.sInstance.transform;
		Assert.True(shop.Find("Shop_0").gameObject.activeSelf);
		Assert.False(shop.Find("Closed").gameObject.activeSelf);
	}

	static int Answer(string question)
	{
		string[] parts = question.TrimEnd('=').Split('x');
		return int.Parse(parts[0].Trim()) * int.Parse(parts[1].Trim());
	}
}
