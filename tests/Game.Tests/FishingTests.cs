using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Fishing with a rod (G3) in the Boot scene as the start builds it: the fishing point is repaired,
/// a bait is cast and the fish caught; and the checks of a cast.
/// </summary>
public class FishingTests
{
	const ItemList ROD1 = (ItemList)1320;
	const ItemList BAIT1 = ItemList.FISHBAIT1;
	const ItemList BAIT2 = ItemList.FISHBAIT2;	// needs fishing level 3

	/// The start's boot, the title's Start tapped; the fishing point repaired by play, the bait factory
	/// tutorial's speech tapped away.
	static FishingController Boot()
	{
		FieldTests.Boot();
		ExtendFirstArea();
		RepairFishingPoint();
		FieldTests.TapSpeech();
		return FishingController.sInstance;
	}

	static GameObject Gauge()
	{
		return UIController.sInstance.transform.Find("UIFishingFight/FightGauge").gameObject;
	}

	static bool Shows(string dialog)
	{
		DialogBase panel = UIController.GetDialog<DialogBase>(dialog);
		return EngineHost.RunUntil(() => panel != null && panel.GetState() == PanelState.OPENED, 60);
	}

	// Repairing the point gives the first rod; a tap on the point opens the bait popup, a tap on a bait
	// casts with it (one bait used) and starts the fight; a tap on the point then catches: the fish in
	// stock with its record and experience, the rod worn once.
	[Fact]
	public void CastAndCatchGivesAFishAndWearsTheRod()
	{
		FishingController fishing = Boot();
		Assert.Equal(ROD1, FishingController.GetEquipRod());
		int uses = fishing.m_RodList[ROD1.ToString()].count;
		PlayerController.AddItemCount(BAIT1, 2);

		FieldTap(fishing.m_FishingPoint.gameObject);
		GameObject popup = UIController._GetDialog("FishingBaitPopUp");
		Assert.True(popup.activeSelf);
		GameHost.Tap(popup.transform.Find(BAIT1.ToString()).gameObject);
		Assert.False(popup.activeSelf);
		Assert.Equal(1, PlayerController.GetItemCount(BAIT1));
		Assert.True(FishingPoint.IsActive);
		Assert.True(Gauge().activeSelf);

		FieldTap(fishing.m_FishingPoint.gameObject);
		ItemList fish = (ItemList)System.Enum.Parse(typeof(ItemList), System.Linq.Enumerable.Single(fishing.m_FishRecordList.Keys));
		Assert.Equal(1, PlayerController.GetItemCount(fish));
		Assert.Equal(1, fishing.m_FishRecordList[fish.ToString()].count);
		Assert.Equal(uses - 1, fishing.m_RodList[ROD1.ToString()].count);
		Assert.True(FishingController.GetExp() > 0);
		Assert.False(FishingPoint.IsActive);
		Assert.False(Gauge().activeSelf);

		// a second fish; the book beside the point opens the dictionary: each fish caught with its count, the
		// others unknown; a caught fish's button opens its detail, by its name, and seeing it clears its new mark
		CastByTap(fishing, BAIT1);
		FieldTap(fishing.m_FishingPoint.gameObject);
		Assert.Equal(2, fishing.m_FishRecordList.Values.Sum(r => r.count));
		Assert.True(fishing.m_FishRecordList[fish.ToString()].isNew);
		FishDictionaryDialog book = OpenByTap<FishDictionaryDialog>(fishing.m_FishingPoint.transform.Find("Book").gameObject, "DialogFishDictionary");
		FishListParam.InnerClass[] fishes = GameController.sInstance.m_FishList.Param;
		string[] lines = book.m_MainText.text.Split('\n');
		Assert.Equal(fishes.Length, lines.Length);
		for (int i = 0; i < fishes.Length; i++)
		{
			FishingModel.FishRecord record;
			if (fishing.m_FishRecordList.TryGetValue(fishes[i].Name.ToString(), out record))
				Assert.Equal(GameString.GetString(fishes[i].Name.ToString()) + " " + record.count + " NEW", lines[i]);
			else
				Assert.Equal("???", lines[i]);
		}
		GameHost.Tap(book.transform.Find("Fish_" + (int)fish).gameObject);
		Assert.True(Shows("DialogFishDictionaryDetail"));
		Assert.Equal(GameString.GetString(fish.ToString()), UIController.GetDialog<FishDictionaryDetailDialog>("DialogFishDictionaryDetail").m_NameText.text);
		Assert.NotEqual(fish.ToString(), UIController.GetDialog<FishDictionaryDetailDialog>("DialogFishDictionaryDetail").m_NameText.text);	// a name, not its number
		Assert.False(fishing.m_FishRecordList[fish.ToString()].isNew);
		GameHost.Tap(UIController._GetDialog("DialogFishDictionaryDetail").transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == book, 60));
		TapAndClose("DialogFishDictionary", "CloseButton");
	}

	/// A field object tapped (again while a cat walking over it takes the tap) until its dialog shows.
	static T OpenByTap<T>(GameObject obj, string dialog) where T : DialogBase
	{
		T panel = UIController.GetDialog<T>(dialog);
		for (int i = 0; i < 5 && !panel.gameObject.activeSelf; i++) FieldTap(obj);
		Assert.True(Shows(dialog));
		return panel;
	}

	// G3: fishing on until the rod breaks: the fishing level-up and the broken rod show, each closed by a tap, and the
	// island takes the next tap; a cast with the broken rod shows the caution and keeps the bait.
	[Fact]
	public void FishingUntilTheRodBreaksShowsItsDialogsClosedByTaps()
	{
		FishingController fishing = Boot();
		int uses = fishing.m_RodList[ROD1.ToString()].count;
		PlayerController.AddItemCount(BAIT1, uses + 1);
		fishing.AddExpWithUpdateUI(FishingController.GetFishingLevelParam(1).Exp - 1);	// the first fish makes level 2
		var seen = Fish(fishing, uses);
		Assert.Equal("DialogFishingLevelUp", seen[0]);
		Assert.Equal(2, FishingController.GetLevel());
		Assert.Equal("DialogFishingBroken", System.Linq.Enumerable.Last(seen));
		Assert.True(FishingController.IsBrokenRod(ROD1.ToString()));
		Assert.True(TouchController.m_TouchableFlag);
		CastByTap(fishing, BAIT1);
		Caution(false, CautionDialog.CautionType.BROKEN_ROD);
		Assert.Equal(1, PlayerController.GetItemCount(BAIT1));
		Assert.False(FishingPoint.IsActive);
	}

	/// The first bait cast and caught so many times; the dialogs that show closed by taps, their names.
	internal static System.Collections.Generic.List<string> Fish(FishingController fishing, int uses)
	{
		var seen = new System.Collections.Generic.List<string>();
		for (int i = 0; i < uses; i++)
		{
			CastByTap(fishing, BAIT1);
			Assert.True(FishingPoint.IsActive, "cast " + i);
			FieldTap(fishing.m_FishingPoint.gameObject);
			Assert.False(FishingPoint.IsActive);
			GameHost.RunFrames(20);
			DialogBase front = Singleton<DialogManager>.I.ForefrontPanel;
			if (front == null) continue;
			seen.Add(front.name);
			TapAndClose(front.name, "OkButton");
		}
		return seen;
	}

	/// A tap on the fishing point (again while a cat walking over it takes the tap), then on the bait in its popup.
	internal static void CastByTap(FishingController fishing, ItemList bait)
	{
		GameObject popup = UIController._GetDialog("FishingBaitPopUp");
		FieldTap(fishing.m_FishingPoint.gameObject);
		for (int i = 0; i < 5 && !popup.activeSelf && TouchController.m_TouchableFlag; i++) FieldTap(fishing.m_FishingPoint.gameObject);
		GameHost.Tap(popup.transform.Find(bait.ToString()).gameObject);
	}

	/// The dialog in front, open; a finger on its button closes it and no dialog stays in front.
	internal static void TapAndClose(string dialog, string button)
	{
		Assert.True(Shows(dialog));
		DialogBase panel = UIController.GetDialog<DialogBase>(dialog);
		GameHost.Tap(panel.transform.Find(button).gameObject);
		Assert.True(GameHost.RunUntil(() => !panel.gameObject.activeSelf && Singleton<DialogManager>.I.ForefrontPanel == null, 60), dialog);
	}

	// The checks of a cast: no bait, or a broken rod, show the caution and start nothing. (The caution
	// stays open: closing it fires the tutorials, whose triggers outlive the test.)
	[Fact]
	public void CastWithoutBaitShowsTheCautionAndDoesNotFish()
	{
		FishingController fishing = Boot();
		CastByTap(fishing, BAIT1);
		Caution(false, CautionDialog.CautionType.EMPTY_BAIT);
		Assert.Equal(FishingController.FishingState.NONE, fishing.m_State);
	}

	// A bait above the fishing level shows the hint and is kept; a rod above it is not on the shop's shelves.
	// At the level the rod is there and bought by taps: its coins paid, the rod shown, then the shop offers to
	// equip it; equipped, the next catch wears that rod and not the first.
	[Fact]
	public void BaitAndRodAboveTheFishingLevelAreRefusedUntilTheLevelIsReachedThenTheRodIsEquipped()
	{
		FishingController fishing = Boot();
		const ItemList ROD2 = (ItemList)1321;	// needs fishing level 3
		PlayerController.AddItemCount(BAIT2, 1);
		CastByTap(fishing, BAIT2);
		TapAndClose("DialogRodHint", "OkButton");
		Assert.Equal(1, PlayerController.GetItemCount(BAIT2));
		Assert.False(FishingPoint.IsActive);
		Assert.True(TouchController.m_TouchableFlag);
		ShopDialog shop = ShopFinger.OpenShop();
		ShopFinger.ShelfIcon(shop, ROD1.ToString());
		Assert.DoesNotContain(shop.GetComponentsInChildren<ShopItemManager>(), m => m.name == ROD2.ToString());
		GameHost.Tap(shop.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null && TouchController.m_TouchableFlag, 90));

		// two levels of experience and 5 more: level 3, the rest kept
		int need = FishingController.GetFishingLevelParam(1).Exp + FishingController.GetFishingLevelParam(2).Exp;
		fishing.AddExpWithUpdateUI(need + 5);
		Assert.Equal(3, FishingController.GetLevel());
		Assert.Equal(5, FishingController.GetExp());
		Assert.True(FishingController.IsUnlockBait(BAIT2));
		int price = GameController.sInstance.m_ItemList.GetPrice(ROD2).count;
		PlayerController.AddMoney(price);
		int money = PlayerController.GetMoney();
		shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, ROD2.ToString()));
		ShopFinger.Tap(shop, "FishingShopSpeech/Info/FishingBuyButton");
		Assert.True(Shows("DialogGetFishingRod"));
		GameHost.Tap(UIController._GetDialog("DialogGetFishingRod").transform.Find("OkButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == shop, 60));
		Assert.True(FishingController.GetRodBuyStatus(ROD2.ToString()));
		Assert.Equal(money - price, PlayerController.GetMoney());
		Assert.Equal(ROD1, FishingController.GetEquipRod());
		Assert.True(GameHost.RunUntil(() => shop.transform.Find("FishingEquipSpeech").gameObject.activeSelf, 60));
		ShopFinger.Tap(shop, "FishingEquipSpeech/FishingEquipButton");
		Assert.True(GameHost.RunUntil(() => !shop.gameObject.activeSelf && TouchController.m_TouchableFlag, 90));
		Assert.Equal(ROD2, FishingController.GetEquipRod());
		int rod1 = fishing.m_RodList[ROD1.ToString()].count;
		PlayerController.AddItemCount(BAIT1, 1);
		CastByTap(fishing, BAIT1);
		FieldTap(fishing.m_FishingPoint.gameObject);
		Assert.Equal(FishingController.GetRodParam(ROD2).MaxCount - 1, fishing.m_RodList[ROD2.ToString()].count);
		Assert.Equal(rod1, fishing.m_RodList[ROD1.ToString()].count);
	}

	/// The first area extended by play, all its parts, at its signboard's level (past the fishing level).
	internal static void ExtendFirstArea()
	{
		ExtendFieldManager kanban = MapController.sInstance.m_KanbanList[0];
		FieldTests.RaiseLevel(kanban.GetUnlockLevel());
		Assert.True(PlayerController.GetLevel() >= FishingController.sInstance.m_TutorialParam.UnlockLevel);
		while (!kanban.HasAllExtended()) FieldTests.ExtendArea(kanban);
	}

	/// The broken fishing point tapped, its repair paid in its dialog, tapped again and skipped with rubies.
	internal static void RepairFishingPoint()
	{
		FishingController fishing = FishingController.sInstance;
		ExtendBuildingObject repair = fishing.m_BrokenFishingPoint.GetComponent<ExtendBuildingObject>();
		PlayerController.AddMoney(repair.Price);
		FieldTests.Focus(repair.gameObject);
		FieldTests.Tap(repair.gameObject);
		Assert.True(Shows("DialogBuildingExtend"));
		GameHost.Tap(UIController._GetDialog("DialogBuildingExtend").transform.Find("ConsumeButton").gameObject);
		Assert.True(repair.IsExtending());
		Assert.True(GameHost.RunUntil(() => !UIController._GetDialog("DialogBuildingExtend").activeSelf, 60));
		FieldTests.TapSpeech();	// the fishing tutorial's last
		FieldTests.GiveRubies(GameController.getShortageRubyCount(repair.GetExtendTime()));
		FieldTests.SkipWithRubies(repair.gameObject);
		Assert.True(GameHost.RunUntil(() => fishing.HasExtended(), 60));
	}

	// C10, G2: with the first area extended by play, a tap on the broken fishing point opens its repair; paid,
	// the repair runs on across a restart, and skipped with rubies the point opens with the first rod and
	// the harbour behind it shows; the next start keeps both.
	[Fact]
	public void BrokenFishingPointIsRepairedForItsPriceAcrossARestart()
	{
		string dir = FieldTests.Boot();
		ExtendFirstArea();
		FishingController fishing = FishingController.sInstance;
		ExtendBuildingObject repair = fishing.m_BrokenFishingPoint.GetComponent<ExtendBuildingObject>();
		PayRepair(repair, "DialogBuildingExtend");
		Assert.True(repair.IsExtending());

		FieldTests.Restart(dir);
		fishing = FishingController.sInstance;
		repair = fishing.m_BrokenFishingPoint.GetComponent<ExtendBuildingObject>();
		Assert.True(repair.IsExtending());
		Assert.False(fishing.HasExtended());
		Transform harbor = GameController.sInstance.m_Game.transform.Find("HarborLocator");
		Assert.False(harbor.gameObject.activeSelf);
		FieldTests.GiveRubies(GameController.getShortageRubyCount(repair.GetExtendTime()));
		FieldTests.SkipWithRubies(repair.gameObject);
		Assert.True(GameHost.RunUntil(() => fishing.HasExtended(), 60));
		Assert.True(fishing.m_FishingPoint.gameObject.activeSelf);
		Assert.Equal(ROD1, FishingController.GetEquipRod());
		Assert.True(harbor.gameObject.activeSelf);

		FieldTests.Restart(dir);
		Assert.True(FishingController.sInstance.HasExtended());
		Assert.True(FishingController.sInstance.m_FishingPoint.gameObject.activeSelf);
		Assert.True(GameController.sInstance.m_Game.transform.Find("HarborLocator").gameObject.activeSelf);
	}

	// G3: the rod broken by fishing; the pole box beside the point opens the rod box, the broken rod selected
	// there goes to repair, and its time is skipped with rubies on the server: its uses are full again and the
	// next cast works.
	[Fact]
	public void ABrokenRodIsRepairedInTheRodBoxAndItsTimeSkippedWithRubies()
	{
		FishingController fishing = Boot();
		int uses = fishing.m_RodList[ROD1.ToString()].count;
		PlayerController.AddItemCount(BAIT1, uses + 1);
		Assert.Equal("DialogFishingBroken", Fish(fishing, uses).Last());
		FishingRodDialog box = OpenByTap<FishingRodDialog>(fishing.m_FishingPoint.transform.Find("PoleBox").gameObject, "DialogFishingRod");
		GameHost.Tap(box.transform.Find("Rod_" + (int)ROD1).gameObject);
		GameHost.Tap(box.transform.Find("RepairButton").gameObject);
		Assert.Equal(ROD1, FishingController.GetRepairingRod());
		Assert.Equal(0, fishing.m_RodList[ROD1.ToString()].count);

		FieldTests.GiveRubies(GameController.getShortageRubyCount((long)FishingController.GetRepairFullTime(ROD1)));
		GameServer.UserState user = GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId());
		int rubies = user.Ruby;
		GameHost.Tap(box.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = FieldTests.PayUseRuby();
		Assert.Equal(string.Format(GameString.GetString("USE_RUBY_TEXT_9"), rubies - user.Ruby), useRuby.m_DescriptionFont.text);
		Assert.True(user.Ruby < rubies);
		Assert.Equal(ItemList.NONE, FishingController.GetRepairingRod());
		Assert.Equal(FishingController.GetRodParam(ROD1).MaxCount, fishing.m_RodList[ROD1.ToString()].count);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == box, 60));
		TapAndClose("DialogFishingRod", "CloseButton");
		CastByTap(fishing, BAIT1);
		Assert.True(FishingPoint.IsActive);
	}

	// F2: the storage list under the shutter gets a box per stored item with its count; items not
	// held stay hidden; the sort the facility asks for puts its items first.
	[Fact]
	public void StorageListShowsEachStoredItemWithItsCount()
	{
		FieldTests.Boot();
		PlayerController.AddItemCount(ItemList.WHEAT, 3);
		Transform items = UIController.sInstance.transform.Find("Shutter/ShutterParent/ItemList/Items");
		Assert.True(EngineHost.RunUntil(() => items.Find("WHEAT") != null && items.Find("CORN") != null, 2000));
		ShutterNormalManager.sInstance.SetInnerShutter(null, null);

		Transform wheat = items.Find("WHEAT");
		Assert.True(wheat.gameObject.activeSelf);
		Assert.Equal(PlayerController.GetItemCount(ItemList.WHEAT).ToString(), wheat.GetComponent<ShutterNormalBoxManager>().m_ItemCountText.GetComponent<TextMesh>().text);
		PlayerController.AddItemCount(ItemList.CORN, -PlayerController.GetItemCount(ItemList.CORN));
		ShutterNormalManager.sInstance.SetInnerShutter(null, null);
		Assert.False(items.Find("CORN").gameObject.activeSelf);

		// a facility's materials come first (shown even at zero, in red)
		var need = new System.Collections.Generic.Dictionary<ItemList, int> { { ItemList.CORN, 2 } };
		ShutterParentManager.sInstance.AutoOpen(false, ShutterParentManager.ShutterType.NORMAL, need, null);
		Assert.True(items.Find("CORN").gameObject.activeSelf);
		Assert.Equal(Vector3.zero.x, items.Find("CORN").localPosition.x);
		Assert.True(ShutterParentManager.sInstance.m_SortFrames[0].gameObject.activeSelf);
		ShutterParentManager.sInstance.AutoClose(true);
		Assert.Equal(ShutterParentManager.ShutterState.CLOSE, ShutterParentManager.sInstance.m_ShutterState);
	}

	/// A broken object's price given; the finger on it opens its dialog, whose ConsumeButton pays it all.
	static void PayRepair(ExtendBuildingObject repair, string dialog)
	{
		PlayerController.AddMoney(repair.Price - PlayerController.GetMoney());
		FieldTests.Focus(repair.gameObject);
		FieldTests.Tap(repair.gameObject);
		Assert.True(Shows(dialog));
		GameHost.Tap(UIController._GetDialog(dialog).transform.Find("ConsumeButton").gameObject);
		Assert.Equal(0, PlayerController.GetMoney());
	}

	/// The finger on the middle of a field object's tap box, the camera scrolled to it, once the island
	/// takes touches; a quiz balloon that took the tap has its quiz answered, and the finger goes again.
	internal static void FieldTap(GameObject obj)
	{
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 120));
		FieldTests.Focus(obj);
		Vector3 p = FieldScreen(obj);
		Input.SetMouse(p, true); GameHost.Step();
		Input.SetMouse(p, false); GameHost.Step();
		GameHost.Step();
		if (FieldTests.AnswerQuiz()) FieldTap(obj);
	}

	static Vector3 FieldScreen(GameObject obj)
	{
		return TouchController.sInstance.m_GameCamera.WorldToScreenPoint(obj.GetComponent<BoxCollider>().bounds.center);
	}

	/// A drag from a UI object onto a field object, as a scoop is dropped on the cave.
	static void Drag(Transform ui, GameObject target)
	{
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 120));
		Vector3 from = UIController.sInstance.m_UICamera.WorldToScreenPoint(ui.position);
		Vector3 to = FieldScreen(target);
		Input.SetMouse(from, true); GameHost.Step();
		for (int i = 1; i <= 4; i++) { Input.SetMouse(Vector3.Lerp(from, to, i / 4f), true); GameHost.Step(); }
		Input.SetMouse(to, false); GameHost.Step();
	}

	/// The caution of that type (one of them) shows; the player closes it.
	static void Caution(params CautionDialog.CautionType[] types)
	{
		Caution(true, types);
	}

	static void Caution(bool close, params CautionDialog.CautionType[] types)
	{
		Assert.True(Shows("DialogCaution"), types[0].ToString());
		CautionDialog caution = UIController.GetDialog<CautionDialog>("DialogCaution");
		Assert.Contains((CautionDialog.CautionType)typeof(CautionDialog).GetField("m_CautionType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(caution), types);
		if (!close) return;
		GameHost.Tap(caution.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !caution.gameObject.activeSelf, 60));
	}

	static void SetCats(int free)
	{
		PlayerController.AddItemCount(ItemList.NYANKO, free - PlayerController.GetFreeCatCount());
	}

	// G2: a boat goes out on a route (a tap shows its time left, skipped with rubies), comes back with fish;
	// the catch goes into stock and the boat wears once; a worn-out boat takes no route, and a tap on it, also
	// after a restart, opens its repair. Repair needs a free cat and its materials; its time is skipped alike.
	// The next boat, bought in the shop, is taken at once.
	[Fact]
	public void FisheryTripBringsFishAndWearsTheBoat()
	{
		string dir = FieldTests.Boot();
		Transform harbor = OpenFishery();
		FisheryController fishery = FisheryController.sInstance;
		FisheryManager manager = FisheryManager.sInstance;
		GameObject select = harbor.Find("FisheryHarbor/SelectBoatButton").gameObject;
		while (FisheryController.GetUsingBoatCount() > 1) Trip(manager, select);	// up to its last trip before repair
		FieldTap(select);
		GameHost.Tap(FisheryBoatDialog.sInstance.transform.Find("FISHERYMAP1").gameObject);
		Assert.False(FisheryBoatDialog.sInstance.gameObject.activeSelf);
		Assert.Equal(FisheryManager.FisheryState.RIDING, manager.m_FisheryState);
		long start = manager.m_StartFisheryTime;
		manager.StartFishing(ItemList.FISHERYMAP2);	// one trip at a time
		Assert.Equal(start, manager.m_StartFisheryTime);
		int paid = SkipBoat(manager, manager.m_FisheryTime);
		string words = UIController.GetDialog<UseRubyDialog>("DialogUseRuby").m_DescriptionFont.text;
		Assert.Equal(string.Format(GameString.GetString("USE_RUBY_TEXT_12"), paid), words);	// in a trip's words
		Assert.DoesNotContain("repair", words);
		Assert.True(GameHost.RunUntil(() => manager.m_FisheryState == FisheryManager.FisheryState.FINISH, 600));
		var before = new System.Collections.Generic.Dictionary<ItemList, int>();
		foreach (var caught in manager.m_DeliverableItems) before[caught.Key] = PlayerController.GetItemCount(caught.Key);
		Assert.NotEmpty(before);
		FieldTests.TapSpeech();	// the fishery tutorial's, once the harbour is open
		TapBoat(manager);
		Assert.True(GameHost.RunUntil(() => manager.m_FisheryState == FisheryManager.FisheryState.RESULT, 60));
		Assert.Equal(0, FisheryController.GetUsingBoatCount());
		foreach (var caught in manager.m_DeliverableItems) Assert.Equal(before[caught.Key] + caught.Value, PlayerController.GetItemCount(caught.Key));
		Assert.Contains(fishery.m_RouteList.Keys, k => k == "FISHERYMAP1");

		// the catch closed by a tap ends the trip; the worn-out boat shows and takes no route
		Assert.True(FisheryResultDialog.sInstance.gameObject.activeSelf);
		GameHost.Tap(FisheryResultDialog.sInstance.transform.Find("OkButton").gameObject);
		Assert.False(FisheryResultDialog.sInstance.gameObject.activeSelf);
		Assert.Equal(FisheryManager.FisheryState.NONE, manager.m_FisheryState);
		// repair (its button): no free cat, then missing materials, are refused; with both it runs its time
		SetCats(0);
		Assert.True(Shows("DialogFisheryBoatBroken"));
		GameHost.Tap(UIController._GetDialog("DialogFisheryBoatBroken").transform.Find("RepairButton").gameObject);
		Caution(CautionDialog.CautionType.EMPTY_CATS_WAIT, CautionDialog.CautionType.EMPTY_CATS_BUY);
		Assert.False(UIController._GetDialog("DialogFisheryBoatBroken").activeSelf);
		FieldTap(select);
		Assert.False(FisheryBoatDialog.sInstance.gameObject.activeSelf);
		SetCats(1);
		RepairByTap(manager);
		Caution(CautionDialog.CautionType.SHORTAGE_BOAT_FACILITY_ITEM);
		Assert.False(FisheryManager.IsUsingBoatRepairing());
		// after a restart the repair tutorial points at the boat; its repair, paid, ends the tutorial
		FieldTests.Restart(dir);
		fishery = FisheryController.sInstance;
		manager = FisheryManager.sInstance;
		ItemListParam.InnerClass boat = GameController.GetItemParam(ItemList.FISHERYBOAT1);
		PlayerController.AddItemCount(boat.Material_0, boat.MaterialCount_0);
		PlayerController.AddItemCount(boat.Material_1, boat.MaterialCount_1);
		int material = PlayerController.GetItemCount(boat.Material_0);
		RepairByTap(manager);
		Assert.True(GameHost.RunUntil(() => FisheryManager.IsUsingBoatRepairing(), 60));
		Assert.Equal(material - boat.MaterialCount_0, PlayerController.GetItemCount(boat.Material_0));
		FieldTests.TapSpeech();
		Assert.True(TutorialController.IsTutorialEnd("RepairFishery"));
		SkipBoat(manager, manager.m_RepairTime);
		Assert.True(GameHost.RunUntil(() => !FisheryManager.IsUsingBoatRepairing(), 60));
		Assert.Equal(fishery.GetUsingBoatParamByName().MaxUseCount, FisheryController.GetUsingBoatCount());

		// at its fishing level the next boat, bought in the shop with the boat home, is taken at once
		FishingController.sInstance.AddExpWithUpdateUI(ExpTo(fishery.GetBoatParamByName(ItemList.FISHERYBOAT2).UnlockFishingLevel));
		PlayerController.AddMoney(GameController.GetCoinPrice(ItemList.FISHERYBOAT2), false);
		FieldTests.TapSpeech();	// the next boat's tutorial
		ShopDialog shop = ShopFinger.OpenShop();
		GameHost.Tap(ShopFinger.ShelfIcon(shop, "FISHERYBOAT2"));
		FieldTests.TapSpeech();
		ShopFinger.Tap(shop, "FisheryBoatShopSpeech/Purchase/FisheryBoatBuyButton");
		Assert.Equal(ItemList.FISHERYBOAT2, fishery.m_UsingBoat);
	}

	/// C10: the first area extended and the fishing point repaired by play; the harbour shows behind the point;
	/// tapped, it takes its repair, and skipped with rubies the fishery opens with its first boat.
	internal static Transform OpenFishery()
	{
		ExtendFirstArea();
		RepairFishingPoint();
		Transform harbor = GameController.sInstance.m_Game.transform.Find("HarborLocator");
		Assert.True(harbor.gameObject.activeSelf);
		ExtendBuildingObject repair = harbor.Find("BrokenFisheryHarbor").GetComponent<ExtendBuildingObject>();
		PayRepair(repair, "DialogExtendFishery");
		Assert.True(GameHost.RunUntil(() => !UIController._GetDialog("DialogExtendFishery").activeSelf, 60));
		FieldTests.GiveRubies(GameController.getShortageRubyCount(repair.GetExtendTime()));
		FieldTests.SkipWithRubies(repair.gameObject);
		Assert.True(GameHost.RunUntil(() => harbor.Find("FisheryHarbor").gameObject.activeSelf, 60));
		return harbor;
	}

	/// The fishing experience that play still has to earn for that fishing level.
	internal static int ExpTo(int level)
	{
		int need = -FishingController.GetExp();
		for (int l = FishingController.GetLevel(); l < level; l++) need += FishingController.GetFishingLevelParam(l).Exp;
		return need;
	}

	/// A tap on the boat at sea or under repair shows the time left; its skip is paid with rubies on the server
	/// (how many).
	static int SkipBoat(FisheryManager manager, float seconds)
	{
		FieldTests.GiveRubies(GameController.getShortageRubyCount((long)seconds));
		GameServer.UserState user = GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId());
		int rubies = user.Ruby;
		TapBoat(manager);
		Assert.Matches(@"^[0-9:]+$", UIController.sInstance.m_GrowMeter.m_Timer.text);
		Assert.NotEqual(GameController.sInstance.ConvertTimer(0), UIController.sInstance.m_GrowMeter.m_Timer.text);
		FieldTests.PayMeterSkip(manager.name);	// the meter the tap on the boat shows
		Assert.True(user.Ruby < rubies);
		Assert.Equal(user.Ruby, PlayerController.GetRuby());
		return rubies - user.Ruby;
	}

	/// A finger on the boat, on a part of it that no cat's quiz balloon stands in front of (which would take the tap).
	static void TapBoat(FisheryManager manager)
	{
		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 120));
		FieldTests.Focus(manager.gameObject);
		Camera cam = TouchController.sInstance.m_GameCamera;
		Bounds box = manager.GetComponent<BoxCollider>().bounds;
		Vector3 p = new[] { 0f, 0.5f, -0.5f }.Select(f => cam.WorldToScreenPoint(box.center + new Vector3(box.extents.x * f, box.extents.y * f, 0f)))
			.First(at => !Physics.RaycastAll(cam.ScreenPointToRay(at)).Any(h => h.transform.GetComponent<QuizWindow>() != null));
		Input.SetMouse(p, true); GameHost.Step();
		Input.SetMouse(p, false); GameHost.Step();
		GameHost.Step();
	}

	/// A trip played: a route chosen, its time skipped, the catch collected and its dialog closed.
	internal static void Trip(FisheryManager manager, GameObject select)
	{
		FieldTap(select);
		GameHost.Tap(FisheryBoatDialog.sInstance.transform.Find("FISHERYMAP1").gameObject);
		Assert.Equal(FisheryManager.FisheryState.RIDING, manager.m_FisheryState);
		SkipBoat(manager, manager.m_FisheryTime);
		Assert.True(GameHost.RunUntil(() => manager.m_FisheryState == FisheryManager.FisheryState.FINISH, 600));
		FieldTests.TapSpeech();
		TapBoat(manager);
		Assert.True(GameHost.RunUntil(() => FisheryResultDialog.sInstance.gameObject.activeSelf, 60));
		GameHost.Tap(FisheryResultDialog.sInstance.transform.Find("OkButton").gameObject);
		FieldTests.TapSpeech();	// the fishery tutorial's
	}

	/// A tap on the broken boat opens its dialog; its repair button tapped.
	static void RepairByTap(FisheryManager manager)
	{
		FieldTests.TapSpeech();
		TapBoat(manager);
		Assert.True(Shows("DialogFisheryBoatBroken"));
		GameHost.Tap(UIController._GetDialog("DialogFisheryBoatBroken").transform.Find("RepairButton").gameObject);
	}

	/// At the cave's level (35, the first scoop's too) the bridge is extended by play, then the broken cave
	/// tapped, its repair paid in its dialog and skipped with rubies.
	static void OpenExplorerCave()
	{
		FieldTests.RaiseLevel(GameController.GetItemParam(ItemList.EXPLORERCAVE).UnLockLevel);
		FieldTests.ExtendArea(MapController.sInstance.m_BrokenBridge);
		Assert.True(MapController.sInstance.m_BrokenBridge.HasOpenedBridge());
		ExtendBuildingObject repair = ExplorerController.sInstance.m_BrokenExplorerCave;
		PlayerController.AddMoney(repair.Price);
		FieldTests.Focus(repair.gameObject);
		FieldTests.Tap(repair.gameObject);
		Assert.True(Shows("DialogExtendCave"));
		GameHost.Tap(UIController._GetDialog("DialogExtendCave").transform.Find("ConsumeButton").gameObject);
		Assert.True(repair.IsExtending());
		Assert.True(GameHost.RunUntil(() => !UIController._GetDialog("DialogExtendCave").activeSelf, 60));
		FieldTests.TapSpeech();
		FieldTests.GiveRubies(GameController.getShortageRubyCount(repair.GetExtendTime()));
		FieldTests.SkipWithRubies(repair.gameObject);
		Assert.True(GameHost.RunUntil(() => ExplorerController.sInstance.m_ExplorerCave.activeInHierarchy, 60));
	}

	// G1: a scoop dropped on the cave sends a cat in; a tap on the cave shows its meter, whose skip is paid
	// with rubies; then a tap collects the minerals. The first run is the explorer tutorial's (no ruby
	// lottery); the next asks the lottery of the server. Without a scoop (the caution names it), or a
	// free cat, nothing starts.
	[Fact]
	public void ExplorerRunGivesMineralsAndAsksTheRubyLottery()
	{
		FieldTests.Boot();
		OpenExplorerCave();
		ExplorerManager explorer = ExplorerController.sInstance.m_ExplorerManager;
		Transform scoop = UIController.sInstance.m_ExplorerPopUp.transform.Find("EXPLORERSCOOP");
		// the tutorial sends the player to the scoop workshop first
		OpenAndCloseFacility("SCOOPFACTORY");

		FieldTests.Focus(explorer.gameObject);
		FieldTests.Tap(explorer.gameObject);
		Assert.True(UIController.sInstance.m_ExplorerPopUp.activeSelf);
		Drag(scoop, explorer.gameObject);
		Assert.True(Shows("DialogCaution"));
		Assert.Equal(string.Format(GameString.GetString("CAUTION14"), GameString.GetString("EXPLORERSCOOP")), UIController._GetDialog("DialogCaution").transform.Find("CautionText").GetComponent<TextMesh>().text);
		Caution(CautionDialog.CautionType.EMPTY_EXPLORER_SCOOP);
		Assert.Equal(ExplorerManager.ExplorerState.NONE, explorer.m_ExplorerState);

		PlayerController.AddItemCount(ItemList.EXPLORERSCOOP, 2);
		SetCats(0);
		FieldTests.Focus(explorer.gameObject);
		FieldTests.Tap(explorer.gameObject);
		Assert.True(UIController.sInstance.m_ExplorerPopUp.activeSelf);
		Drag(scoop, explorer.gameObject);
		Caution(CautionDialog.CautionType.EMPTY_CATS_WAIT, CautionDialog.CautionType.EMPTY_CATS_BUY);
		Assert.Equal(ExplorerManager.ExplorerState.NONE, explorer.m_ExplorerState);

		SetCats(1);
		Explore(explorer, scoop);
		Assert.Equal(1, PlayerController.GetItemCount(ItemList.EXPLORERSCOOP));
		explorer.StartExploring("EXPLORERSCOOP");	// one run at a time
		Assert.Equal(1, PlayerController.GetItemCount(ItemList.EXPLORERSCOOP));
		int minerals = CollectMinerals(explorer);
		Assert.False(ExplorerController.GetRequestFinished());
		Assert.Equal(minerals, PlayerController.GetItemCount(ItemList.EXPLORERSILVER) + PlayerController.GetItemCount(ItemList.EXPLORERGOLD) + PlayerController.GetItemCount(ItemList.EXPLORERDIAMOND));
		// the tutorial's end: a workshop closed with the jewels in stock
		FieldTests.TapSpeech();
		OpenAndCloseFacility("SCOOPFACTORY");
		FieldTests.TapSpeech();
		Assert.True(TutorialController.IsTutorialEnd("LetsExplorer"));

		Explore(explorer, scoop, true);
		minerals += CollectMinerals(explorer);
		Assert.True(ExplorerController.GetRequestFinished());
		Assert.Equal(minerals, PlayerController.GetItemCount(ItemList.EXPLORERSILVER) + PlayerController.GetItemCount(ItemList.EXPLORERGOLD) + PlayerController.GetItemCount(ItemList.EXPLORERDIAMOND));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// A facility tapped on the island, its popup closed with its close button.
	internal static void OpenAndCloseFacility(string name)
	{
		GameObject facility = GameController.GetFacilityTransform(name).gameObject;
		FieldTests.Focus(facility);
		FieldTests.Tap(facility);
		Assert.True(ProcessingFacilityUI2.sInstance.gameObject.activeSelf);
		GameHost.Tap(ProcessingFacilityUI2.sInstance.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !ProcessingFacilityUI2.sInstance.gameObject.activeSelf, 60));
	}

	/// A scoop dropped on the cave sends a cat in (once the last one is back); the meter on a tap, its skip
	/// paid with rubies (once the cat has come out of the cave with sandbags, when asked).
	static void Explore(ExplorerManager explorer, Transform scoop, bool firstRound = false)
	{
		Assert.True(GameHost.RunUntil(() => !explorer.IsWorkingCat, 1800));
		FieldTests.Focus(explorer.gameObject);
		FieldTests.Tap(explorer.gameObject);
		Assert.True(UIController.sInstance.m_ExplorerPopUp.activeSelf);
		Drag(scoop, explorer.gameObject);
		Assert.Equal(ExplorerManager.ExplorerState.EXPLORING, explorer.m_ExplorerState);
		if (firstRound) Assert.True(GameHost.RunUntil(() => explorer.m_SandbagParent.activeSelf, 1800));
		FieldTests.GiveRubies(GameController.getShortageRubyCount((long)explorer.m_ExplorerTime));
		FieldTests.SkipWithRubies(explorer.gameObject);
		Assert.True(GameHost.RunUntil(() => explorer.m_ExplorerState == ExplorerManager.ExplorerState.FINISH, 120));
	}

	/// A tap collects what the cat found (it may still be on its way back): shown in the dialog, each find with
	/// its count, closed with its button.
	static int CollectMinerals(ExplorerManager explorer)
	{
		int minerals = explorer.m_DeliverableItems.Count;
		Assert.True(minerals > 0);
		string finds = string.Join("\n", explorer.m_DeliverableItems.GroupBy(i => i).Select(g => string.Format(GameString.GetString("EXPLORER_GET_ITEM"), GameString.GetString(g.Key.ToString()), g.Count())));
		FieldTests.TapSpeech();
		FieldTests.Focus(explorer.gameObject);
		FieldTests.Tap(explorer.gameObject);
		Assert.True(GameHost.RunUntil(() => explorer.m_ExplorerState == ExplorerManager.ExplorerState.NONE, 300));
		Assert.True(Shows("DialogExplorerItem"));
		Assert.Equal(finds, UIController.GetDialog<ExplorerItemDialog>("DialogExplorerItem").m_MainText.text);
		TapAndClose("DialogExplorerItem", "OkButton");
		return minerals;
	}

	// F1: the scoop factory's popup takes a recipe; cooking uses the materials and queues the item;
	// after its time the product is collected into storage. Refused: missing materials, no free cat,
	// a full queue; the add-slot and skip buttons ask for rubies.
	[Fact]
	public void FacilityCooksARecipeWithItsMaterials()
	{
		FieldTests.Boot();
		OpenExplorerCave();
		ProcessingFacilityManager factory = GameController.GetFacilityTransform("SCOOPFACTORY").GetComponent<ProcessingFacilityManager>();
		ItemListParam.InnerClass scoop = GameController.GetItemParam(ItemList.EXPLORERSCOOP);
		// the cave's level (reached above, its level-up closed by a tap) is the scoop's
		Assert.True(PlayerController.GetLevel() >= scoop.UnLockLevel);
		FieldTap(factory.gameObject);
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		int index = factory.m_ItemMenuList.IndexOf(ItemList.EXPLORERSCOOP);
		GameHost.Tap(popup.m_MenuItemButton[index].gameObject);
		GameObject cook = popup.transform.Find("Infos/Explorer/CookButton").gameObject;
		GameHost.Tap(cook);
		Caution(CautionDialog.CautionType.SHORTAGE_FACILITY_ITEM);
		Assert.Empty(factory.GetWaitItemList());

		PlayerController.AddItemCount(scoop.Material_0, scoop.MaterialCount_0 * 3);
		SetCats(0);
		GameHost.Tap(cook);
		Caution(CautionDialog.CautionType.EMPTY_CATS_WAIT, CautionDialog.CautionType.EMPTY_CATS_BUY);
		SetCats(1);
		for (int i = 0; i < factory.GetFacilityReservableCount(); i++)
		{
			GameHost.Tap(cook);
		}
		Assert.Equal(scoop.MaterialCount_0, PlayerController.GetItemCount(scoop.Material_0));
		Assert.Contains(ItemList.EXPLORERSCOOP, factory.GetWaitItemList());
		GameHost.Tap(cook);
		Caution(CautionDialog.CautionType.FULL_FACILITY);
		Assert.Equal(factory.GetFacilityReservableCount(), factory.GetWaitItemList().Count);

		// a slot more and the skip are paid with rubies, which the server takes
		GameServer.UserState user;
		lock (GameHost.Server.State) (user = GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId())).Ruby = 100;
		int slots = factory.GetFacilityReservableCount(), price = ProcessingFacilityUI2.NeedRubyCountAtAddSpace(slots);
		FieldTap(factory.gameObject);
		popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		GameHost.Tap(popup.m_ReserveAddSpace);
		Assert.True(Shows("DialogUseRuby"));
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		GameHost.Tap(useRuby.transform.Find("NormalButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => factory.GetFacilityReservableCount() == slots + 1, 120));
		Assert.Equal(100 - price, user.Ruby);
		Assert.Equal(user.Ruby, PlayerController.GetRuby());
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 60));

		// the skip readies the first item at once; a tap puts it in storage
		Assert.Equal(0, factory.GetCompletionItemCount());
		FieldTap(factory.gameObject);
		popup = ProcessingFacilityUI2.sInstance;
		GameHost.Tap(popup.m_ReserveShortTimeBtn);
		Assert.True(Shows("DialogUseRuby"));
		price = int.Parse(useRuby.transform.Find("SkipTimeButtons/ButtonOK/Count").GetComponent<TextMesh>().text);
		GameHost.Tap(useRuby.transform.Find("SkipTimeButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => factory.GetCompletionItemCount() > 0, 120));
		Assert.Equal(100 - ProcessingFacilityUI2.NeedRubyCountAtAddSpace(slots) - price, user.Ruby);
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 60));
		int scoops = PlayerController.GetItemCount(ItemList.EXPLORERSCOOP);
		FieldTap(factory.gameObject);
		Assert.True(GameHost.RunUntil(() => PlayerController.GetItemCount(ItemList.EXPLORERSCOOP) > scoops, 120));

		// the next item skipped too: it waits in the facility once its popup is closed, and a tap puts it in storage
		scoops = PlayerController.GetItemCount(ItemList.EXPLORERSCOOP);
		FieldTests.GiveRubies(100);
		FieldTap(factory.gameObject);
		GameHost.Tap(popup.m_ReserveShortTimeBtn);
		Assert.True(Shows("DialogUseRuby"));
		GameHost.Tap(useRuby.transform.Find("SkipTimeButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 120));
		GameHost.Tap(popup.transform.Find("CloseButton").gameObject);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(GameHost.RunUntil(() => factory.GetCompletionItemCount() > 0, 60));
		FieldTap(factory.gameObject);
		Assert.True(GameHost.RunUntil(() => PlayerController.GetItemCount(ItemList.EXPLORERSCOOP) > scoops, 120));
	}

	// F1: while the bait factory's tutorial pulses the factory, a tap on the fishing point reaches the point;
	// a bait cooked in the factory, and a scoop in the scoop factory, keep their cat at work until done.
	[Fact]
	public void FactoriesKeepTheirCatAtWorkUntilTheCookIsDone()
	{
		FieldTests.Boot();
		ExtendFirstArea();
		RepairFishingPoint();
		ProcessingFacilityManager bait = GameController.GetFacilityTransform("FISHBAITFACTORY").GetComponent<ProcessingFacilityManager>();
		FieldTests.TapSpeech();
		Assert.True(GameHost.RunUntil(() => bait.transform.localScale.x > 1.05f, 90));
		FieldTap(FishingController.sInstance.m_FishingPoint.gameObject);
		Assert.True(UIController._GetDialog("FishingBaitPopUp").activeSelf);
		CookKeepsItsCat(bait, ItemList.FISHBAIT1);

		OpenExplorerCave();
		CookKeepsItsCat(GameController.GetFacilityTransform("SCOOPFACTORY").GetComponent<ProcessingFacilityManager>(), ItemList.EXPLORERSCOOP);
		Assert.DoesNotContain(EngineHost.Exceptions, e => e.StackTrace.Contains("CharacterState_Facility"));
	}

	/// The item cooked by taps: a cat runs to the facility and works there while it cooks; the cook
	/// skipped with rubies, the cat is free again.
	static void CookKeepsItsCat(ProcessingFacilityManager factory, ItemList item)
	{
		ItemListParam.InnerClass param = GameController.GetItemParam(item);
		PlayerController.AddItemCount(param.Material_0, param.MaterialCount_0);
		int free = PlayerController.GetFreeCatCount();
		FieldTap(factory.gameObject);
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		GameHost.Tap(popup.m_MenuItemButton[factory.m_ItemMenuList.IndexOf(item)].gameObject);
		GameHost.Tap(popup.GetComponentsInChildren<ButtonManager>().First(b => b.name == "CookButton").gameObject);
		Assert.True(factory.IsBaking);
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<CharacterAnimeManager>().Any(a => a.CurrentAnime == CharaAnime.Food), 600));
		GameHost.RunFrames(60);
		Assert.True(factory.IsBaking);
		Assert.Equal(free - 1, PlayerController.GetFreeCatCount());
		Assert.True(Object.FindObjectsOfType<CharacterAnimeManager>().Any(a => a.CurrentAnime == CharaAnime.Food));

		FieldTests.TapSpeech();
		FieldTests.GiveRubies(100);
		FieldTap(factory.gameObject);
		GameHost.Tap(popup.m_ReserveShortTimeBtn);
		Assert.True(Shows("DialogUseRuby"));
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		GameHost.Tap(useRuby.transform.Find("SkipTimeButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => factory.GetCompletionItemCount() > 0, 120));
		Assert.True(GameHost.RunUntil(() => PlayerController.GetFreeCatCount() == free, 300));
		Assert.True(GameHost.RunUntil(() => !useRuby.gameObject.activeSelf, 60));
		FieldTests.TapSpeech();
	}

	// F3: an amusement building, bought in the shop and placed by the finger, is built over its time (rubies
	// skip it); the tap on the finished building opens it and gives its experience; the accessory shop then
	// takes a free cat in.
	[Fact]
	public void AmusementBuildingIsBuiltThenOpenedForExperience()
	{
		FieldTests.Boot();
		FieldTests.RaiseLevel(GameController.GetItemParam(ItemList.ACCESSORYSHOP).UnLockLevel);
		PlayerController.AddMoney(5000, false);
		ObjectManager obj = FieldTests.BuyFromShop("ACCESSORYSHOP");
		FieldTests.PlaceAndDecide(obj, FieldTests.FreeCellOnScreen(obj));
		AmuseBuildingManager amuse = obj.GetComponent<AmuseBuildingManager>();
		Assert.True(amuse.IsBuilding);
		FieldTests.GiveRubies(GameController.getShortageRubyCount((long)amuse.m_BuildingTime));
		FieldTests.SkipWithRubies(obj.gameObject);
		Assert.True(GameHost.RunUntil(() => amuse.HasBuildingCompletion && TouchController.m_TouchableFlag, 150));
		int experience = PlayerController.GetExperience();
		FieldTap(obj.gameObject);
		Assert.Equal(experience + GameController.GetItemParam(ItemList.ACCESSORYSHOP).ExperiencePoint * 10, PlayerController.GetExperience());
		Assert.False(amuse.HasBuildingCompletion);

		Assert.True(GameHost.RunUntil(() => TouchController.m_TouchableFlag, 300));	// the opening show
		FieldTap(obj.gameObject);
		Assert.True(Shows("DialogAccessoryShop"));
	}
}
