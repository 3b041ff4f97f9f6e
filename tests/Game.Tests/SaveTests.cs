using System;
using UnityEngine;
using Xunit;
using Nyanko;

public class SaveTests
{
	// A first start: the starting save written and loaded, as GameController.Start does.
	static void StartNewIsland()
	{
		PlayerController.sInstance = new GameObject("PlayerController").AddComponent<PlayerController>();
		SaveDataManager.FriendSaveData = null;
		SaveDataManager.Default();
		SaveDataManager.Load();
	}

	// What the player did is saved to disk and comes back on the next start.
	[Fact]
	public void ASavedIslandLoadsBackTheSame()
	{
		string dir = TestWorld.Begin();
		StartNewIsland();
		PlayerController.AddMoney(-300, false);
		PlayerController.AddItemCount(ItemList.WHEAT, 5);
		PlayerController.AddBoxItemList(ItemList.WOODFENCE, 2);
		SaveDataManager.Save();
		PlayerPrefs.Save();

		// the next start: the prefs read again from disk, the values in memory gone
		EngineHost.Reset();
		EngineHost.SetDataPath(dir);
		PlayerController.sInstance = new GameObject("PlayerController").AddComponent<PlayerController>();
		ShopLevelController.Initialize();
		SaveDataManager.Load();

		Assert.True(SaveDataManager.GetLoadFinishFlag());
		Assert.Equal(700, PlayerController.GetMoney());
		Assert.Equal(700, PlayerController.GetDummyMoney());
		Assert.Equal(5, PlayerController.GetItemCount(ItemList.WHEAT));
		Assert.Equal(2, PlayerController.GetCountInBox(ItemList.WOODFENCE));
		Assert.Equal(3, PlayerController.GetAllCatCount());
	}

	// An area extended by play (its signboard tapped and paid, skipped with rubies) is still open land after the
	// app quits (it saves) and starts again on the same data folder.
	[Fact]
	public void AnExtendedAreaStaysOpenAcrossARestart()
	{
		string dir = FieldTests.Boot();
		ExtendFieldManager kanban = MapController.sInstance.m_KanbanList[0];
		FieldTests.RaiseLevel(kanban.GetUnlockLevel());
		FieldTests.ExtendArea(kanban);

		FieldTests.Restart(dir);
		Assert.True(ExtendFieldManager.IsExtendNum(0));
		Assert.True(MapController.m_MapGrid[8].m_IsExtended);
		Assert.Equal(1, MapController.sInstance.m_KanbanList[0].GetNextExtendId());
	}

	// A save that does not read fails the load (GameController.Start then reports it and ends the
	// app): nothing is saved over it, and after SetDirty the next start loads the backup copy.
	[Fact]
	public void ABrokenSaveFailsAndTheNextStartTakesTheBackup()
	{
		TestWorld.Begin();
		StartNewIsland();
		PlayerController.AddMoney(-100, false);
		SaveDataManager.Save();
		PlayerPrefs.SetString("savedata_backup", SaveDataManager.GetSaveData());
		string broken = "{\"level\": 3, \"money\": ";
		PlayerPrefs.SetString("savedata", broken);

		Assert.ThrowsAny<Exception>(() => SaveDataManager.Load());
		Assert.False(SaveDataManager.GetLoadFinishFlag());
		SaveDataManager.Save();
		Assert.Equal(broken, SaveDataManager.GetSaveData());

		SaveDataManager.SetDirty();
		SaveDataManager.Load();
		Assert.True(SaveDataManager.GetLoadFinishFlag());
		Assert.Equal(900, PlayerController.GetMoney());
		Assert.Equal(900, JSONSerializer.Deserialize<SaveDataModel>(SaveDataManager.GetSaveData()).money);
	}

	// Spending takes the money and is saved on the next frame; spending more than is held is refused.
	[Fact]
	public void MoneyIsSpentAndAShortfallRefused()
	{
		TestWorld.Begin();
		StartNewIsland();

		Assert.True(PlayerController.AddMoney(-400));
		Assert.False(PlayerController.HasMoney(-601));
		Assert.False(PlayerController.AddMoney(-601));
		Assert.False(PlayerController.AddItemCount(ItemList.WHEAT, -1));
		Assert.Equal(600, PlayerController.GetMoney());

		EngineHost.Step();
		Assert.Equal(600, JSONSerializer.Deserialize<SaveDataModel>(SaveDataManager.GetSaveData()).money);
	}

	// Reaching the experience the level table asks raises the level, keeps the rest and sets the flag.
	[Fact]
	public void ExperienceCrossingALevelRaisesItAndSetsTheFlag()
	{
		TestWorld.Begin();
		GameObject host = new GameObject("Game");
		host.SetActive(false);
		GameController game = host.AddComponent<GameController>();
		game.m_LevelController = Resources.Load<LevelController>("MasterData/LevelController");
		game.m_ItemList = Resources.Load<ItemListParam>("MasterData/ItemListParam");
		GameController.sInstance = game;
		StartNewIsland();
		int need = game.m_LevelController.Param[1].Experience;

		PlayerController.AddExperience(need - 1);
		Assert.Equal(1, PlayerController.GetLevel());
		Assert.False(PlayerController.GetLvUpFlag());

		PlayerController.AddExperience(6);
		Assert.Equal(2, PlayerController.GetLevel());
		Assert.Equal(5, PlayerController.GetExperience());
		Assert.Equal(game.m_LevelController.Param[2].Experience, PlayerController.GetNextLevelExperience());
		Assert.True(PlayerController.GetLvUpFlag());
	}
}
