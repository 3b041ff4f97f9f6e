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

	static FishingController Boot()
	{
		GameHost.Begin(TestWorld.Begin());
		PanelManager.ResetStaticValues();
		EngineHost.LoadLevel("Boot");
		GameHost.RunFrames(3);
		FishingController fishing = FishingController.sInstance;
		fishing.UnlockFishing();
		return fishing;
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

	// Repairing the point gives the first rod; a cast takes one bait and starts the fight; the catch
	// puts the fish in stock with its record and experience and wears the rod once.
	[Fact]
	public void CastAndCatchGivesAFishAndWearsTheRod()
	{
		FishingController fishing = Boot();
		Assert.Equal(ROD1, FishingController.GetEquipRod());
		int uses = fishing.m_RodList[ROD1.ToString()].count;
		PlayerController.AddItemCount(BAIT1, 2);

		Assert.True(fishing.Cast(BAIT1));
		Assert.Equal(1, PlayerController.GetItemCount(BAIT1));
		Assert.True(FishingPoint.IsActive);
		Assert.True(Gauge().activeSelf);

		ItemList fish = fishing.Catch();
		Assert.Equal(1, PlayerController.GetItemCount(fish));
		Assert.Equal(1, fishing.m_FishRecordList[fish.ToString()].count);
		Assert.Equal(uses - 1, fishing.m_RodList[ROD1.ToString()].count);
		Assert.True(FishingController.GetExp() > 0);
		Assert.False(FishingPoint.IsActive);
		Assert.False(Gauge().activeSelf);

		// the dictionary shows the fish caught, and seeing it clears its new mark
		Assert.True(fishing.m_FishRecordList[fish.ToString()].isNew);
		UIController.OpenDialogFishDictionaryDetail(fish);
		Assert.True(Shows("DialogFishDictionaryDetail"));
		Assert.False(fishing.m_FishRecordList[fish.ToString()].isNew);
	}

	[Fact(Skip = "waits for the DialogCaution view's UI atlas (CautionDialog.SetHintSprite: m_UIAtlas is null)")]
	public void CastWithoutBaitShowsTheCautionAndDoesNotFish()
	{
		FishingController fishing = Boot();
		Assert.False(fishing.Cast(BAIT1));
		Assert.True(Shows("DialogCaution"));
		Assert.Equal(FishingController.FishingState.NONE, fishing.m_State);
	}

	[Fact(Skip = "waits for the DialogCaution view's UI atlas (CautionDialog.SetHintSprite: m_UIAtlas is null)")]
	public void CastWithABrokenRodShowsTheCautionAndKeepsTheBait()
	{
		FishingController fishing = Boot();
		PlayerController.AddItemCount(BAIT1, 1);
		fishing.m_RodList[ROD1.ToString()].count = 1;
		FishingController.UseFishingRod(ROD1.ToString());

		Assert.False(fishing.Cast(BAIT1));
		Assert.True(Shows("DialogCaution"));
		Assert.Equal(1, PlayerController.GetItemCount(BAIT1));
	}

	[Fact]
	public void BaitAndRodAboveTheFishingLevelAreRefusedUntilTheLevelIsReached()
	{
		FishingController fishing = Boot();
		const ItemList ROD2 = (ItemList)1321;	// needs fishing level 3
		FishingController.BuyRod(ROD2.ToString());
		FishingController.EquipRod(ROD2);
		Assert.Equal(ROD1, FishingController.GetEquipRod());
		PlayerController.AddItemCount(BAIT2, 1);
		Assert.False(fishing.Cast(BAIT2));
		Assert.True(Shows("DialogRodHint"));
		Assert.Equal(1, PlayerController.GetItemCount(BAIT2));

		// two levels of experience and 5 more: level 3, the rest kept, the level-up flag once
		int need = FishingController.GetFishingLevelParam(1).Exp + FishingController.GetFishingLevelParam(2).Exp;
		fishing.AddExpWithUpdateUI(need + 5);
		Assert.Equal(3, FishingController.GetLevel());
		Assert.Equal(5, FishingController.GetExp());
		Assert.True(FishingController.GetLvUpFlag());
		Assert.False(FishingController.GetLvUpFlag());
		Assert.True(FishingController.IsUnlockBait(BAIT2));
		FishingController.EquipRod(ROD2);
		Assert.Equal(ROD2, FishingController.GetEquipRod());
	}

	// A broken rod goes to repair; when its time has passed its uses are full again.
	[Fact]
	public void ABrokenRodIsRepairedAfterItsTime()
	{
		FishingController fishing = Boot();
		fishing.m_RodList[ROD1.ToString()].count = 0;
		Assert.True(FishingController.StartRepairRod(ROD1));
		Assert.Equal(ROD1, FishingController.GetRepairingRod());
		GameHost.RunFrames(2);
		Assert.Equal(0, fishing.m_RodList[ROD1.ToString()].count);

		PlayerPrefs.SetString("FishingRepairRodTime", (GameController.GetNowTime() - (long)(FishingController.GetRepairFullTime(ROD1) * 1e7)).ToString());
		GameHost.RunFrames(2);
		Assert.Equal(ItemList.NONE, FishingController.GetRepairingRod());
		Assert.Equal(FishingController.GetRodParam(ROD1).MaxCount, fishing.m_RodList[ROD1.ToString()].count);
	}

	// F2: the storage list under the shutter gets a box per stored item with its count; items not
	// held stay hidden; the sort the facility asks for puts its items first.
	[Fact]
	public void StorageListShowsEachStoredItemWithItsCount()
	{
		Boot();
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

	const string WAITS_SCENE = "waits for TutorialController (IsTutorialEnd throws) and the start's Boot scene pieces (ExplorerController and cave, FisheryController, harbour and boats, facilities, amusement box)";

	// G2: a boat goes out on a route, comes back with fish; the catch goes into stock and the boat
	// wears once; a worn-out boat takes no route.
	[Fact(Skip = WAITS_SCENE)]
	public void FisheryTripBringsFishAndWearsTheBoat()
	{
		Boot();
		FisheryController fishery = FisheryController.sInstance;
		FisheryManager manager = FisheryManager.sInstance;
		int uses = FisheryController.GetUsingBoatCount();
		UIController.FisheryPopUpOpen();
		FisheryBoatDialog.sInstance.transform.Find("FISHERYMAP1").GetComponent<ButtonManager>().OnTouchEndCallBack();
		Assert.Equal(FisheryManager.FisheryState.RIDING, manager.m_FisheryState);
		manager.SkipTime();
		Assert.True(GameHost.RunUntil(() => manager.m_FisheryState == FisheryManager.FisheryState.FINISH, 600));
		manager.OnTap();
		Assert.True(GameHost.RunUntil(() => manager.m_FisheryState == FisheryManager.FisheryState.RESULT, 60));
		Assert.Equal(uses - 1, FisheryController.GetUsingBoatCount());
		Assert.Contains(fishery.m_RouteList.Keys, k => k == "FISHERYMAP1");

		FisheryController.sInstance.m_BoatList[fishery.m_UsingBoat.ToString()].count = 0;
		FisheryBoatDialog.sInstance.CloseUI();
		manager.SetState(FisheryManager.FisheryState.NONE);
		manager.OnTapSelectBoatButton();
		Assert.False(FisheryBoatDialog.sInstance.gameObject.activeSelf);
	}

	// G1: a scoop sends a cat into the cave; after its time the minerals are collected and the ruby
	// lottery is asked of the server.
	[Fact(Skip = WAITS_SCENE)]
	public void ExplorerRunGivesMineralsAndAsksTheRubyLottery()
	{
		Boot();
		ExplorerManager explorer = ExplorerController.sInstance.m_ExplorerManager;
		PlayerController.AddItemCount(ItemList.EXPLORERSCOOP, 1);
		explorer.StartExploring("EXPLORERSCOOP");
		Assert.Equal(0, PlayerController.GetItemCount(ItemList.EXPLORERSCOOP));
		explorer.m_StartExplorerTime = GameController.GetNowTime() - (long)explorer.m_ExplorerTime * 10000000L;
		Assert.True(GameHost.RunUntil(() => explorer.m_ExplorerState == ExplorerManager.ExplorerState.FINISH, 120));
		int minerals = explorer.m_DeliverableItems.Count;
		explorer.OnTap();
		Assert.True(GameHost.RunUntil(() => ExplorerController.GetRequestFinished() && explorer.m_DeliverableItems.Count == 0, 300));
		Assert.True(Shows("DialogExplorerItem"));
		Assert.Equal(minerals, PlayerController.GetItemCount(ItemList.EXPLORERSILVER) + PlayerController.GetItemCount(ItemList.EXPLORERGOLD) + PlayerController.GetItemCount(ItemList.EXPLORERDIAMOND));
	}

	// F1: the scoop factory's popup takes a recipe; cooking uses the materials and queues the item.
	[Fact(Skip = WAITS_SCENE)]
	public void FacilityCooksARecipeWithItsMaterials()
	{
		Boot();
		ProcessingFacilityManager factory = GameController.GetFacilityTransform("SCOOPFACTORY").GetComponent<ProcessingFacilityManager>();
		ItemListParam.InnerClass scoop = GameController.GetItemParam(ItemList.EXPLORERSCOOP);
		PlayerController.AddItemCount(scoop.Material_0, scoop.MaterialCount_0);
		factory.OnTap();
		ProcessingFacilityUI2 popup = ProcessingFacilityUI2.sInstance;
		Assert.True(popup.gameObject.activeSelf);
		int index = factory.m_ItemMenuList.IndexOf(ItemList.EXPLORERSCOOP);
		popup.m_MenuItemButton[index].GetComponent<ButtonManager>().OnTouchEndCallBack();
		popup.transform.Find("Infos/Explorer/CookButton").GetComponent<ButtonManager>().OnTouchEndCallBack();
		Assert.Equal(0, PlayerController.GetItemCount(scoop.Material_0));
		Assert.Contains(ItemList.EXPLORERSCOOP, factory.GetWaitItemList());
	}

	// F3: an amusement building is built over its time (rubies skip it); the tap on the finished
	// building opens it and gives its experience.
	[Fact(Skip = WAITS_SCENE)]
	public void AmusementBuildingIsBuiltThenOpenedForExperience()
	{
		Boot();
		GameObject shop = GameController.GetAmuseTransform("ACCESSORYSHOP").gameObject;
		AmuseBuildingManager amuse = shop.GetComponent<AmuseBuildingManager>();
		amuse.SetBuilding();
		Assert.True(amuse.IsBuilding);
		amuse.SkipTime();
		Assert.True(GameHost.RunUntil(() => amuse.HasBuildingCompletion, 60));
		int experience = PlayerController.GetExperience();
		amuse.OnTap(Vector3.zero);
		Assert.Equal(experience + GameController.GetItemParam(ItemList.ACCESSORYSHOP).ExperiencePoint * 10, PlayerController.GetExperience());
	}
}
