using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Flower beds (H1), event state from the server (H2) and decorations the player taps (C8), on the
/// island the start boots.
/// </summary>
public class DecoTests
{
	#region scene

	/// The boot as the start runs it, then the player on the island with its starting ground open.
	static void Boot(System.Action<GameServer.ServerState> server = null)
	{
		GameHost.Begin(TestWorld.Begin());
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
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 600));
		EngineHost.RunFrames(10);
		Assert.NotNull(GameController.sInstance);
	}

	/// An item bought by the player's taps in the shop (FieldTests.BuyFromShop), the speech of a tutorial it starts tapped away, then placed.
	static ObjectManager BuyAndPlace(ItemList item, int side = 1)
	{
		ObjectManager placing = FieldTests.BuyFromShop(item.ToString());
		FieldTests.TapSpeech();
		return Place(placing, side);
	}

	/// The moving item dragged onto the free cells nearest to it (its footprint runs side cells left and down) and decided.
	static ObjectManager Place(ObjectManager placing, int side)
	{
		ItemList item = placing.m_Item;
		FieldTests.Focus(placing.gameObject);
		var empty = new HashSet<int>(MapController.GetEmptyMapId());
		int column = MapController.m_MaxMapColumn;
		int cell = empty.Where(id => Enumerable.Range(-side - 1, side + 3).All(d => Enumerable.Range(-2, side + 3).All(e => empty.Contains(id + d + e * column))))
			.OrderBy(id => Vector3.Distance(MapController.m_MapGrid[id].m_MapPoint, placing.transform.position)).First();
		FieldTests.PlaceAndDecide(placing, cell);
		EngineHost.RunFrames(4);
		Assert.False(TouchController.GetMovingModeFlag());
		Assert.Equal((int)item, MapController.m_MapGrid[cell].m_ObjectType);
		return placing;
	}

	/// The item a present on the server, taken by taps in the present box (Config's): it waits in the box.
	static void PresentToBox(ItemList item)
	{
		lock (GameHost.Server.State) GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId())
			.AddPresent(GameServer.Routes.PRESENT_ITEM + GameController.sInstance.m_ItemList.Param[(int)item].ObjectId, 1, item.ToString(), "A gift");
		GameHost.Tap(GameObject.Find("UI/Config"));
		DialogBase config = UIController.GetDialog<DialogBase>("DialogConfig");
		Assert.True(EngineHost.RunUntil(() => config.GetState() == PanelState.OPENED, 90));
		GameHost.Tap(config.transform.Find("TopGroupUS/PresentBoxButton").gameObject);
		DialogBase box = UIController.GetDialog<DialogBase>("DialogPresentBox");
		Assert.True(GameHost.RunUntil(() => box.GetState() == PanelState.OPENED && box.transform.Find("Present0").gameObject.activeInHierarchy, 150));
		GameHost.Tap(box.transform.Find("Present0").gameObject);
		DialogBase got = UIController.GetDialog<DialogBase>("DialogPresentGet");
		Assert.True(GameHost.RunUntil(() => got.GetState() == PanelState.OPENED, 150));
		foreach (DialogBase dialog in new[] { got, box, config })
		{
			GameHost.Tap(dialog.transform.Find("CloseButton").gameObject);
			Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 90));
		}
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 90));
		Assert.Equal(1, PlayerController.GetCountInBox(item));
	}

	static Vector3 GameScreen(Vector3 world) { return TouchController.sInstance.m_GameCamera.WorldToScreenPoint(world); }

	/// The finger on the middle of the object's tap box, after scrolling it into view.
	static void Tap(GameObject obj)
	{
		FieldTests.Focus(obj);
		FieldTests.Tap(obj);
	}

	#endregion

	#region H1 flower beds

	// H1: a flower bed bought by taps in the shop (which sells it from level 25) and placed by the player; a tap opens the seeds and a seed dragged onto it plants it;
	// the wait skipped with rubies, it blooms and gives its flower.
	[Fact]
	public void ABoughtBedTakesADraggedSeedAndGivesItsFlower()
	{
		Boot();
		// the server's flower and mineral tuning is taken whole
		Assert.True(FlowerBedSettingsModel.IsEnable);
		Assert.True(ExplorerParameterModel.IsEnable);
		FieldTests.RaiseLevel(25);
		PlayerController.AddMoney(10000);
		PlayerController.AddItemCount(ItemList.FLORISTSEED1168, -PlayerController.GetItemCount(ItemList.FLORISTSEED1168));
		BuyAndPlace(ItemList.FLOWERBED);
		var bed = GameController.sInstance.m_FlowerBedBox.GetComponentsInChildren<FlowerBedManager>().Single();

		// without seeds the caution names the seed; with seeds the drag plants the bed
		GameObject popup = UIController.sInstance.m_FlowerBedPopUp;
		System.Action dragSeed = () =>
		{
			Tap(bed.gameObject);
			FieldTests.TapSpeech();	// of the flower bed tutorial, which waits for the bed opened
			Assert.True(popup.activeSelf);
			Vector3 start = UIController.sInstance.m_UICamera.WorldToScreenPoint(popup.transform.Find("FLORISTSEED1168").position);
			Vector3 end = GameScreen(bed.GetComponent<BoxCollider>().bounds.center);
			Input.SetMouse(start, true); EngineHost.Step();
			for (int i = 1; i <= 4; i++) { Input.SetMouse(Vector3.Lerp(start, end, i / 4f), true); EngineHost.Step(); }
			Input.SetMouse(end, false); EngineHost.Step();
		};
		dragSeed();
		CautionDialog caution = UIController.GetDialog<CautionDialog>("DialogCaution");
		Assert.True(EngineHost.RunUntil(() => caution.GetState() == PanelState.OPENED, 90));
		Assert.Equal(GameString.GetString("FLORISTSEED1168") + " has run out.", caution.transform.Find("CautionText").GetComponent<TextMesh>().text);
		GameHost.Tap(caution.transform.Find("CloseButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => !caution.gameObject.activeSelf, 60));
		PlayerController.AddItemCount(ItemList.FLORISTSEED1168, 3);
		dragSeed();
		Assert.Equal(FlowerBedManager.GrowState.GROWING, bed.m_GrowState);
		Assert.Equal(2, PlayerController.GetItemCount(ItemList.FLORISTSEED1168));
		ItemList flower = bed.m_GrowItem;
		Assert.Contains(flower, FlowerBedSettings.FLOWER_POP_RATE[ItemList.FLORISTSEED1168].Keys);

		EngineHost.RunFrames(10);
		Tap(bed.gameObject);
		GrowMeter meter = UIController.sInstance.m_GrowMeter;
		Assert.True(meter.gameObject.activeSelf);
		GameHost.Tap(meter.transform.Find("SkipButton").gameObject);
		UseRubyDialog useRuby = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		Assert.True(EngineHost.RunUntil(() => useRuby.GetState() == PanelState.OPENED, 90));
		GameHost.Tap(useRuby.transform.Find("SkipTimeButtons/ButtonOK").gameObject);
		Assert.True(GameHost.RunUntil(() => bed.m_GrowState == FlowerBedManager.GrowState.NONE, 150));
		Assert.Equal(1, PlayerController.GetItemCount(flower));
		Assert.True(EngineHost.RunUntil(() =>
		{
			GameObject dialog = UIController._GetDialog("DialogNewFlower");
			return dialog != null && dialog.activeSelf;
		}, 120));
		Assert.Equal(flower, UIController._GetDialog("DialogNewFlower").GetComponent<NewFlowerDialog>().m_Item);
	}

	// H1 rule: the flower lottery draws each flower as often as the rates it is given say.
	[Fact]
	public void TheFlowerLotteryFollowsTheRatesItIsGiven()
	{
		TestWorld.Begin();
		var rates = new Dictionary<ItemList, Dictionary<ItemList, int>>
		{
			{ ItemList.FLORISTSEED1168, new Dictionary<ItemList, int> { { ItemList.FLORISTROSERED, 3 }, { ItemList.FLORISTTULIPRED, 1 }, { ItemList.FLORISTPANSYRED, 0 } } },
		};
		bool enabled = FlowerBedSettingsModel.IsEnable;
		var saved = FlowerBedSettingsModel.FLOWER_POP_RATE;
		try
		{
			FlowerBedSettingsModel.IsEnable = true;
			FlowerBedSettingsModel.FLOWER_POP_RATE = rates;
			FlowerBedSettingsUtil.I.ClearCache();
			var counts = new Dictionary<ItemList, int>();
			for (int i = 0; i < 4000; i++)
			{
				ItemList f = FlowerBedSettingsUtil.I.LotFlower(ItemList.FLORISTSEED1168);
				counts[f] = counts.ContainsKey(f) ? counts[f] + 1 : 1;
			}
			Assert.False(counts.ContainsKey(ItemList.FLORISTPANSYRED));
			Assert.InRange(counts[ItemList.FLORISTROSERED] / 4000f, 0.70f, 0.80f);
		}
		finally
		{
			FlowerBedSettingsModel.IsEnable = enabled;
			FlowerBedSettingsModel.FLOWER_POP_RATE = saved;
			FlowerBedSettingsUtil.I.ClearCache();
		}
	}

	static bool[] Fences(GameObject bed)
	{
		return new[] { "FenceRU", "FenceLU", "FenceRD", "FenceLD" }.Select(n => bed.transform.Find(n).gameObject.activeSelf).ToArray();
	}

	// H1 rule: beds bought and placed side by side take down the fences between them; one held, lifted and moved away puts them back up.
	[Fact]
	public void NeighbouringBedsJoinAndPart()
	{
		Boot();
		FieldTests.RaiseLevel(25);
		PlayerController.AddMoney(10000);
		GameObject first = BuyAndPlace(ItemList.FLOWERBED).gameObject;
		Assert.All(Fences(first), Assert.True);

		ObjectManager second = FieldTests.BuyFromShop("FLOWERBED");
		FieldTests.PlaceAndDecide(second, first.GetComponent<ObjectManager>().m_MapId + 1);
		EngineHost.Step();
		Assert.Equal(3, Fences(first).Count(up => up));
		Assert.Equal(3, Fences(second.gameObject).Count(up => up));

		// no sale or box takes a bed away: held, it is lifted and moved off by the finger
		FieldTests.Focus(second.gameObject);
		Vector3 p = GameScreen(second.GetComponent<BoxCollider>().bounds.center);
		Input.SetMouse(p, true); EngineHost.RunFrames(20);
		Input.SetMouse(p, false); EngineHost.Step();
		Assert.Same(second, ObjectManager.m_MovingObject);
		FieldTests.PlaceAndDecide(second, first.GetComponent<ObjectManager>().m_MapId - 2);
		EngineHost.Step();
		Assert.False(TouchController.GetMovingModeFlag());
		Assert.All(Fences(first), Assert.True);
		Assert.All(Fences(second.gameObject), Assert.True);
	}

	#endregion

	#region H2 events

	// H2: the server's event parameters turn the events on at the boot; each runs out with its time
	// (the pear event here after 15 seconds) and is off outside it.
	[Fact]
	public void AnEventOutsideItsTimeWindowIsOff()
	{
		Boot(state =>
		{
			state.EventParameters["FUNASSYI_PEAR_EVENT"] = new Dictionary<string, object> { { "eventId", 2 }, { "e_remaining", 15 }, { "t_remaining", 600 } };
			state.EventParameters["IS_ORDER_REWARD_BONUS_EVENT"] = false;
		});
		Assert.True(EventController.IsFunassyiPearEventEnable());
		Assert.True(EventController.IsFunassyiPearTradeEnable());
		Assert.False(EventController.IS_ORDER_REWARD_BONUS_EVENT);
		Assert.False(EventController.IsFlowerPointEventEnable());

		Assert.True(EngineHost.RunUntil(() => !EventController.IsFunassyiPearEventEnable(), 450));
		Assert.True(EventController.IsFunassyiPearTradeEnable());
	}

	#endregion

	#region C8 decorations

	// C8: a pond bought and placed by the player; a tap on it plays its ripple.
	[Fact]
	public void ATappedPondRipples()
	{
		Boot();
		FieldTests.RaiseLevel(5);
		PlayerController.AddMoney(1000);
		GameObject pond = BuyAndPlace(ItemList.BIGPOND, 2).gameObject;
		Animation ripple = pond.transform.Find("Ripple").GetComponent<Animation>();
		Assert.False(ripple.IsPlaying(DecoPond.RIPPLE_CLIP));

		// the finger on the pond where no cat walks in front of it
		FieldTests.Focus(pond);
		Bounds box = pond.GetComponent<BoxCollider>().bounds;
		Vector3 p = new[] { 0f, -0.4f, 0.4f, -0.7f, 0.7f }.Select(f => GameScreen(box.center + new Vector3(box.extents.x * f, 0f, 0f)))
			.First(q => Physics.RaycastAll(TouchController.sInstance.m_GameCamera.ScreenPointToRay(q)).All(h => h.transform.tag != "Chara"));
		Input.SetMouse(p, true); EngineHost.Step();
		Input.SetMouse(p, false); EngineHost.Step();
		EngineHost.Step();
		Assert.True(ripple.gameObject.activeSelf);
		Assert.True(ripple.IsPlaying(DecoPond.RIPPLE_CLIP));
	}

	// C8: an out-of-season stage (unlocked at level 10), a present taken into the box, is found on the shop's shelves and placed from there at no
	// cost; a tap on it calls a cat to watch; the stage calls performers, the show starts, ends, and its audience cheers.
	[Fact]
	public void AStagePerformanceWithItsVisitorsStartsAndEnds()
	{
		Boot();
		FieldTests.RaiseLevel(10);
		PresentToBox(ItemList.EASTERSTAGE);
		int money = PlayerController.GetMoney();
		Stage stage = BuyAndPlace(ItemList.EASTERSTAGE, 2).GetComponent<Stage>();
		Assert.False(PlayerController.InBox(ItemList.EASTERSTAGE));
		Assert.Equal(money, PlayerController.GetMoney());
		EngineHost.RunFrames(5);

		Tap(stage.gameObject);
		Assert.Contains(CatController.GetAllCat(), c => c.State == CharacterState.GotoDecoparts);
		// a cat called to watch may take a performer's place on its way: then the player calls another, until the third
		// cat, which may sleep (5 to 15 s) several times in a row, is awake and comes (up to 4 minutes of game time)
		bool visited = false;
		for (int i = 1; i <= 7200 && !(visited = stage.GetVisitors() > 0); i++)
		{
			if (i % 150 == 0) Tap(stage.gameObject);
			EngineHost.Step();
		}
		Assert.True(visited, "a visitor");

		Assert.True(EngineHost.RunUntil(() => stage.NowPerformance, 600), "the show starts");
		Assert.Equal(2, stage.GetPerformers().Count);
		Assert.All(stage.GetPerformers(), p => Assert.Equal(CharacterState.Decoparts_StagePerfomer, p.chara.State));

		// The show ends (every performer has done its last action) and its audience cheers. The stage may have made its
		// visitor a performer while the other cats sleep: then the player calls another cat to watch.
		bool cheered = false;
		for (int i = 0; i < 1800 && !cheered; i++)
		{
			if (stage.GetVisitors() == 0 && i % 90 == 0) Tap(stage.gameObject);
			EngineHost.Step();
			cheered = stage.IsAllStandby() && CatController.GetAllCat().Any(c => c.State == CharacterState.Decoparts_Stage
				&& c.GetComponent<CharacterAnimeManager>().CurrentAnime == CharaAnime.Glad);
		}
		Assert.True(cheered, "the audience cheers at the end of the show");
		Assert.Empty(EngineHost.Exceptions);
	}

	#endregion
}
