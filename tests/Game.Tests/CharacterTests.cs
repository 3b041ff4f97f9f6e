using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The island's cats (C12 and the jobs that send a free cat: F1 facility, C9 land extension, C1 farming)
/// through CatController, Character and the first commit's states, on a small island: "Game" with the
/// map and the cat controller, the player's cats (the NYANKO count) and a facility.
/// </summary>
public class CharacterTests
{
	const int FACILITY_MAP_ID = 200;

	// The cat view: body sprite, shadow and hammer, the character and its animation and accessories.
	static GameObject CatView()
	{
		var view = new GameObject("Cat");
		view.SetActive(false);
		view.AddComponent<exSprite>();
		view.AddComponent<CharacterAnimeManager>();
		view.AddComponent<CharacterAccessoryManager>();
		view.AddComponent<Cat>();
		foreach (string part in new[] { "shadow", "hamme" })
		{
			var child = new GameObject(part);
			child.AddComponent<exSprite>();
			child.transform.parent = view.transform;
		}
		return view;
	}

	static GameObject sGame;

	static void BuildIsland(int cats)
	{
		TestWorld.Begin();
		sGame = new GameObject("Game");
		sGame.SetActive(false);
		sGame.AddComponent<MapController>().m_GameObj = sGame;
		sGame.AddComponent<CatController>().m_CatPrefab = CatView();
		sGame.SetActive(true);
		PlayerController.sInstance = new GameObject("PlayerController").AddComponent<PlayerController>();
		PlayerController.AddItemCount(ItemList.NYANKO, cats);
		CatController.CreateFreeCats(cats);
	}

	// A dairy on the map, as its prefab has it: where its worker runs in, works and runs out.
	static ProcessingFacilityManager Facility(int mapId)
	{
		var obj = new GameObject("DAIRY");
		obj.transform.parent = sGame.transform;
		obj.transform.localPosition = MapController.GetPositionByMapID(mapId);
		obj.AddComponent<ObjectManager>().m_MapId = mapId;
		var facility = obj.AddComponent<ProcessingFacilityManager>();
		facility.m_RunStartPoint = Point(obj, "RunStartPoint", new Vector3(-1f, -1f, 0f));
		facility.m_RunFinishPoint = Point(obj, "RunFinishPoint", new Vector3(1f, 1f, 0f));
		facility.m_WorkPoint = Point(obj, "WorkPoint", new Vector3(1f, 2f, -1f));
		facility.m_workAnimes = new[] { CharaAnime.Hammer };
		facility.m_WorkObjects = new List<GameObject>();
		facility.m_WorkNonActiveObjects = new List<GameObject>();
		facility.m_CompletionItem = new exSprite[0];
		return facility;
	}

	static Transform Point(GameObject parent, string name, Vector3 position)
	{
		var point = new GameObject(name).transform;
		point.parent = parent.transform;
		point.localPosition = position;
		return point;
	}

	static Vector3 WorkPosition(ProcessingFacilityManager facility)
	{
		return facility.transform.localPosition + facility.m_WorkPoint.localPosition;
	}

	static bool At(Character chara, Vector3 position)
	{
		return (chara.transform.localPosition - position).sqrMagnitude < 0.0001f;
	}

	// F1: a free cat sent to a facility runs there, works while the facility has a queue, and is free again
	// (walking) when the queue is done.
	[Fact]
	public void ACatSentToAFacilityWorksThereAndIsFreeWhenTheQueueIsDone()
	{
		BuildIsland(1);
		Character cat = CatController.GetAllCat().Single();
		var anime = cat.GetComponent<CharacterAnimeManager>();
		ProcessingFacilityManager facility = Facility(FACILITY_MAP_ID);
		facility.AddWaitItemList(0, ItemList.MILK);
		Vector3 start = cat.transform.localPosition;

		CatController.Facility(facility.gameObject);
		Assert.Equal(CharacterState.Facility, cat.State);
		Assert.True(CatController.IsAlreadyWorking(facility.gameObject));
		Assert.Empty(CatController.GetNearFreeCat(Vector3.zero, 1));

		EngineHost.RunFrames(10);
		Assert.NotEqual(start, cat.transform.localPosition);
		Assert.Equal(CharaAnime.Run, anime.CurrentAnime);
		Assert.True(EngineHost.RunUntil(() => At(cat, WorkPosition(facility)) && anime.CurrentAnime == CharaAnime.Hammer, 600));
		EngineHost.RunFrames(90);
		Assert.Equal(CharacterState.Facility, cat.State);
		Assert.True(At(cat, WorkPosition(facility)));

		facility.GetWaitItemList().Clear();
		Assert.True(EngineHost.RunUntil(() => cat.State == CharacterState.Walk, 600));
		Assert.True(At(cat, CharacterStateBase.NormalizePosition(facility.transform.localPosition + facility.GoCatTarget)));
		Assert.False(CatController.IsAlreadyWorking(facility.gameObject));
		Assert.Same(cat, CatController.GetNearFreeCat(Vector3.zero, 1).Single());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The run to a job goes over the map's cells around an object in the way (here a 3x3 building between
	// the cat and the facility), never through it.
	[Fact]
	public void ACatRunsAroundAnObjectInItsWay()
	{
		BuildIsland(1);
		// open ground (as an opened area has it) and a building on rows 5-7, columns 16-18
		for (int row = 0; row < 12; row++)
		{
			for (int column = 10; column < 23; column++)
			{
				MapGridController cell = MapController.m_MapGrid[column + row * MapController.m_MaxMapColumn];
				cell.m_IsExtended = true;
				bool building = 5 <= row && row <= 7 && 16 <= column && column <= 18;
				cell.m_ObjectType = building ? -(int)ItemList.BAKERY : (int)ItemList.FIELD;
				cell.m_ObjectId = building ? 77 : MapController.CLEAR_OBJ_ID;
			}
		}
		MapController.m_MapGrid[16 + 5 * MapController.m_MaxMapColumn].m_ObjectType = (int)ItemList.BAKERY;
		// the corners inside the building: shared by four of its cells
		Vector3[] inside = new[] { 17 + 6 * 30, 18 + 6 * 30, 17 + 7 * 30, 18 + 7 * 30 }.Select(MapController.GetCharaWalkPositionByMapID).ToArray();
		Character cat = CatController.GetAllCat().Single();
		ProcessingFacilityManager facility = Facility(FACILITY_MAP_ID);
		facility.AddWaitItemList(0, ItemList.MILK);

		CatController.Facility(facility.gameObject);
		float nearest = float.MaxValue;
		Assert.True(EngineHost.RunUntil(() =>
		{
			foreach (Vector3 corner in inside)
			{
				nearest = Mathf.Min(nearest, ((Vector2)(cat.transform.localPosition - corner)).magnitude);
			}
			return At(cat, WorkPosition(facility));
		}, 900));
		Assert.True(nearest > 0.9f, "came " + nearest + " near the inside of the building");
	}

	// With every cat at work there is no free cat: the game's check refuses the job (cat-empty caution), and
	// a job sent anyway takes no cat from its work.
	[Fact]
	public void WithNoFreeCatAJobGetsNoCat()
	{
		BuildIsland(1);
		Character cat = CatController.GetAllCat().Single();
		ProcessingFacilityManager first = Facility(FACILITY_MAP_ID);
		first.AddWaitItemList(0, ItemList.MILK);
		CatController.Facility(first.gameObject);
		Assert.Equal(0, PlayerController.GetFreeCatCount());

		ProcessingFacilityManager second = Facility(FACILITY_MAP_ID + 60);
		second.AddWaitItemList(0, ItemList.MILK);
		CatController.Facility(second.gameObject);
		EngineHost.RunFrames(30);

		Assert.False(CatController.IsAlreadyWorking(second.gameObject));
		Assert.Equal(CharacterState.Facility, cat.State);
		Assert.Same(first.gameObject, cat.CurrentState.StateParam);
	}

	// C1: a loaded island's growing field gets its farming cat back at once (resumed by the field); the cat
	// waters it, and when the crop is ripe (no field of that crop grows any more) the state is cut short:
	// the cat is glad and walks freely again.
	[Fact]
	public void AFarmingCatStopsWhenItsFieldNoLongerGrows()
	{
		BuildIsland(1);
		Character cat = CatController.GetAllCat().Single();
		var anime = cat.GetComponent<CharacterAnimeManager>();
		var fieldObj = new GameObject("FIELD");
		fieldObj.transform.parent = sGame.transform;
		fieldObj.transform.localPosition = MapController.GetPositionByMapID(FACILITY_MAP_ID);
		fieldObj.AddComponent<ObjectManager>().m_MapId = FACILITY_MAP_ID;
		var field = fieldObj.AddComponent<FieldManager>();
		// as the load puts a growing field back
		field.m_State = FieldManager.FieldState.WithCrops;
		field.m_GrowItem = ItemList.WHEAT;
		field.m_GrowTime = 600f;
		field.StartSet();

		Assert.True(EngineHost.RunUntil(() => cat.State == CharacterState.Farming, 30));
		Assert.True(CatController.IsAlreadyWorking(ItemList.WHEAT));
		EngineHost.RunFrames(2);
		Assert.True(((Vector2)(cat.transform.localPosition - fieldObj.transform.localPosition)).magnitude < 3f);
		Assert.True(EngineHost.RunUntil(() => anime.CurrentAnime == CharaAnime.Watering, 900));

		field.SkipTime();
		EngineHost.RunFrames(2);
		Assert.Equal(CharaAnime.Glad, anime.CurrentAnime);
		Assert.True(EngineHost.RunUntil(() => cat.State == CharacterState.Walk, 120));
		Assert.False(CatController.IsAlreadyWorking(ItemList.WHEAT));
		Assert.Empty(EngineHost.Exceptions);
	}

	// C9: a land-extension helper works at its spot until its field is extended; then its work is cut short
	// (interrupt): it cheers, runs back to where helpers come from and goes.
	[Fact]
	public void AnExtensionHelperStopsWorkingWhenItsFieldIsExtendedAndLeaves()
	{
		BuildIsland(0);
		var signboard = new GameObject("Signboard0").AddComponent<ExtendFieldManager>();
		signboard.transform.parent = sGame.transform;
		GameObject obj = Object.Instantiate(CatView());
		obj.transform.parent = sGame.transform;
		obj.transform.localPosition = ExtendFieldManager.m_ExtendCharaCreatePoint;
		obj.SetActive(true);
		Character helper = obj.GetComponent<Character>();
		var anime = obj.GetComponent<CharacterAnimeManager>();
		helper.RandomMoveSpped = false;
		var param = new CharacterState_ExtendCat.dm
		{
			extendFieldManager = signboard,
			fieldId = signboard.GetNextExtendId(),
			signboardId = signboard.m_SignboardId,
			extendCharacterId = 0,
			walkPointList = signboard.GetGatenyanWalkPointList(),
			turnPoint = Vector3.zero,
		};
		helper.SetStartState(CharacterState.ExtendCat, param);
		try
		{
			Assert.True(EngineHost.RunUntil(() => anime.CurrentAnime == CharaAnime.Kuwa, 900));
			EngineHost.RunFrames(60);
			Assert.Equal(CharacterState.ExtendCat, helper.State);

			ExtendFieldManager.m_ExtendedFieldIds.Add(param.fieldId);
			EngineHost.RunFrames(2);
			Assert.Equal(CharaAnime.GladMute, anime.CurrentAnime);
			Assert.True(EngineHost.RunUntil(() => !helper, 1800));
			Assert.Empty(EngineHost.Exceptions);
		}
		finally
		{
			ExtendFieldManager.m_ExtendedFieldIds.Remove(param.fieldId);
		}
	}

	// After a load the facility (ProcessingFacilityManager.StartSet) has its worker made again: the cat is at
	// its work at once, counted as working, and free again when the queue is done.
	[Fact]
	public void AWorkingCatResumesAtItsWorkAfterALoad()
	{
		BuildIsland(0);
		PlayerController.AddItemCount(ItemList.NYANKO, 1);
		ProcessingFacilityManager facility = Facility(FACILITY_MAP_ID);
		facility.AddWaitItemList(0, ItemList.MILK);

		Character cat = CatController.ResumeFacility(facility.gameObject);
		Assert.Equal(CharacterState.Facility, cat.State);
		Assert.Equal(1, PlayerController.GetWarkingCatCount());
		Assert.Equal(0, PlayerController.GetFreeCatCount());

		EngineHost.RunFrames(5);
		Assert.True(At(cat, WorkPosition(facility)));
		Assert.Equal(CharaAnime.Hammer, cat.GetComponent<CharacterAnimeManager>().CurrentAnime);

		facility.GetWaitItemList().Clear();
		Assert.True(EngineHost.RunUntil(() => cat.State == CharacterState.Walk, 600));
		Assert.Equal(1, PlayerController.GetFreeCatCount());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The boot as the start runs it, on the data folder dir, then the player on the island.
	static void Boot(string dir)
	{
		GameHost.Begin(dir);
		EngineHost.LoadLevel("Boot");
		if (GameHost.RunUntilTitleOpen(300))
		{
			GameHost.Tap(GameObject.Find("Title/Start"));
			EngineHost.RunUntil(() => BootController.sInstance == null || BootController.sInstance.m_opening == null, 300);
		}
		EngineHost.RunFrames(10);
	}

	// A renamed cat wearing an accessory keeps both after the next start.
	[Fact]
	public void ACatsNameAndOutfitComeBackAfterSaveAndLoad()
	{
		string dir = TestWorld.Begin();
		Boot(dir);
		Character cat = CatController.GetAllCat().First();
		cat.m_NName = "Tama";
		cat.m_AccessoryManager.SetWearAccessory("1480");
		SaveDataManager.Save();
		PlayerPrefs.Save();

		Boot(dir);
		cat = CatController.GetAllCat().Single(c => c.m_NName == "Tama");
		Assert.True(cat.m_AccessoryManager.IsWearing("ACC1480"));
		Assert.DoesNotContain(CatController.GetAllCat(), c => c != cat && c.m_AccessoryManager.IsWearing("ACC1480"));
	}

	// The same through the save: a planted field's farming cat is back at its field after the next start.
	[Fact]
	public void AFarmingCatIsBackAtItsFieldAfterSaveAndLoad()
	{
		string dir = TestWorld.Begin();
		Boot(dir);
		FieldManager field = GameController.sInstance.m_FieldBox.GetComponentsInChildren<FieldManager>()[0];
		PlayerController.AddItemCount(ItemList.WHEAT, 1);
		field.CheckType(ItemList.WHEAT.ToString());
		Assert.True(CatController.IsAlreadyWorking(ItemList.WHEAT));
		SaveDataManager.Save();
		PlayerPrefs.Save();

		Boot(dir);
		field = GameController.sInstance.m_FieldBox.GetComponentsInChildren<FieldManager>()[0];
		Assert.Equal(FieldManager.FieldState.WithCrops, field.m_State);
		Assert.True(EngineHost.RunUntil(() => CatController.IsAlreadyWorking(ItemList.WHEAT), 60));
		EngineHost.RunFrames(2);
		Character cat = CatController.GetAllCat().Single(c => c.State == CharacterState.Farming);
		Assert.True(((Vector2)(cat.transform.localPosition - field.transform.localPosition)).magnitude < 3f);
		Assert.Equal(PlayerController.GetAllCatCount(), CatController.GetAllCat().Count());
	}
}
