using System.IO;
using System.Linq;
using Nyanko;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot as the start runs it (GameHost: the Boot scene's roots, the server stand-in on loopback).
/// </summary>
public class StartTests
{
	static void Boot(string dataPath)
	{
		GameHost.Begin(dataPath);
		EngineHost.LoadLevel("Boot");
	}

	/// Boots and taps Start on the title, as the player does, until the opening is gone and the island takes touches.
	static void BootToIsland(string dataPath)
	{
		Boot(dataPath);
		Assert.True(GameHost.RunUntilTitleOpen(300));
		StartToIsland();
	}

	/// Taps Start on the open title until the opening is gone and the island takes touches.
	public static void StartToIsland()
	{
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && Singleton<DialogManager>.I.ForefrontPanel == null, 300));
		// the first run ends with the opening of the player's shop (touch off meanwhile)
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
	}

	static string Text(TextMeshHelper label)
	{
		return label.GetComponent<TextMesh>().text;
	}

	/// A finger on the screen where the title's camera shows the object.
	static void TitlePress(GameObject obj)
	{
		Vector3 p = TitleCamera.Get().WorldToScreenPoint(obj.transform.position);
		Input.SetMouse(p, true);
		GameHost.Step();
		Input.SetMouse(p, false);
		GameHost.Step();
	}

	// A1: the title's buttons are ignored until its opening animation has ended; then, pressed where the title shows
	// them, Config and Friend open their dialogs (closed by their own buttons) and Start starts the game.
	[Fact]
	public void TitleIgnoresButtonsUntilItsOpeningAnimationEnds()
	{
		Boot(TestWorld.Begin());
		GameObject start = GameObject.Find("Title/Start");
		Animation opening = start.GetComponent<Animation>();
		Assert.True(GameHost.RunUntil(() => opening.IsPlaying("OpenUI"), 300));
		GameHost.Tap(start);
		Assert.True(GameHost.RunUntil(() => !opening.IsPlaying("OpenUI"), 90));
		GameHost.RunFrames(30);
		Assert.False(Title.sInstance.m_StartGame);
		Assert.True(BootController.sInstance.m_opening != null);

		foreach (string[] button in new[] { new[] { "Config", "DialogConfig" }, new[] { "Friend", "DialogCheckInviteMode" } })
		{
			TitlePress(GameObject.Find("Title").GetComponentsInChildren<ButtonManager>().First(b => b.name == button[0]).gameObject);
			DialogBase dialog = UIController.GetDialog<DialogBase>(button[1]);
			Assert.True(GameHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 90), button[1]);
			GameHost.Tap(dialog.transform.Find("CloseButton").gameObject);
			Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 120));
		}
		TitlePress(start);
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null, 300));
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 300));
	}

	// A7: CacheClear on the title empties the download cache in the "CacheClear" scene, keeps the save and boots again.
	[Fact]
	public void CacheClearEmptiesTheDownloadCacheAndBootsAgain()
	{
		Boot(TestWorld.Begin());
		Assert.True(GameHost.RunUntilTitleOpen(300));
		string cached = Path.Combine(ImageCache.CACHE_PATH, "assets", "texture.png");
		Directory.CreateDirectory(Path.GetDirectoryName(cached));
		File.WriteAllText(cached, "texture");
		GameHost.Tap(GameObject.Find("Title/Menu/LeftBottomAnchor/CacheClear"));
		Assert.Equal("CacheClear", Application.loadedLevelName);
		GameHost.RunFrames(2);
		Assert.Equal("Boot", Application.loadedLevelName);
		Assert.False(File.Exists(cached));
		Assert.True(PlayerPrefs.HasKey("savedata"));
		Assert.True(GameHost.RunUntilTitleOpen(300));
	}

	// A4: a new data folder boots to the first-run island, placed behind the title and saved.
	[Fact]
	public void NewDataFolderBootsToTheFirstRunIsland()
	{
		Boot(TestWorld.Begin());
		GameHost.RunFrames(2);
		GameController game = GameController.sInstance;
		Assert.Equal(4, game.m_FieldBox.transform.childCount);
		Assert.Equal((int)ItemList.FIELD, MapController.m_MapGrid[72].m_ObjectType);
		Assert.NotNull(game.m_ChickenCoopBox.transform.Find("CHICKENCOOP"));
		Assert.True(PlayerPrefs.HasKey("savedata"));
	}

	// A4: the next start on the same data folder brings the saved island back, with what changed since.
	[Fact]
	public void NextStartBringsTheSavedIslandBack()
	{
		string dataPath = TestWorld.Begin();
		Boot(dataPath);
		GameHost.RunFrames(2);
		string island = MapController.GetMapItemParamsToString();
		PlayerController.AddMoney(250);
		int money = PlayerController.GetMoney();
		Application.Quit();
		GameHost.Step();

		Boot(dataPath);
		GameHost.RunFrames(2);
		Assert.Equal(island, MapController.GetMapItemParamsToString());
		Assert.Equal(money, PlayerController.GetMoney());
		Assert.Equal(4, GameController.sInstance.m_FieldBox.transform.childCount);
	}

	// A6: a save of an older version at level 6 whose shop line still holds only the first run's items gets the
	// line and the unlock counts of levels 2 to 6 on the next start; the start after that adds nothing more.
	[Fact]
	public void NextStartBackFillsAnOlderSaveOnce()
	{
		string dataPath = TestWorld.Begin();
		Boot(dataPath);
		GameHost.RunFrames(2);
		Application.Quit();
		GameHost.Step();
		SaveDataModel save = JSONSerializer.Deserialize<SaveDataModel>(PlayerPrefs.GetString("savedata"));
		Assert.DoesNotContain("ASTRAGALUS", save.shopLineItems);
		save.level = 6;
		PlayerPrefs.SetString("savedata", JSONSerializer.Serialize(save));
		PlayerPrefs.Save();

		Boot(dataPath);
		GameHost.RunFrames(2);
		Assert.True(PlayerController.CheckShopLineItem(ItemList.ASTRAGALUS) && PlayerController.CheckShopLineItem(ItemList.PICKAX));
		// Level 2 unlocks 3 ASTRAGALUS, level 4 3 CORN.
		Assert.Equal(3, PlayerController.GetItemCount(ItemList.ASTRAGALUS));
		Assert.Equal(3, PlayerController.GetItemCount(ItemList.CORN));
		var line = PlayerController.GetUnlockedShopLineItemList().ToList();
		Application.Quit();
		GameHost.Step();

		Boot(dataPath);
		GameHost.RunFrames(2);
		Assert.Equal(line, PlayerController.GetUnlockedShopLineItemList());
		Assert.Equal(3, PlayerController.GetItemCount(ItemList.ASTRAGALUS));
		Assert.Equal(3, PlayerController.GetItemCount(ItemList.CORN));
	}

	// A4: a save that does not load is reported to the server with the error, then the app is killed without
	// saving over it.
	[Fact]
	public void BrokenSaveIsReportedAndTheAppKilledWithoutSavingOverIt()
	{
		string dataPath = TestWorld.Begin();
		PlayerPrefs.SetInt("FirstActive", 1);
		PlayerPrefs.SetString("savedata", "{\"level\":0}");
		PlayerPrefs.Save();
		Boot(dataPath);
		Assert.True(GameHost.RunUntil(() => EngineHost.IsQuit, 150));
		Assert.Contains(GameHost.Server.State.Users.Single().Logs, log => log.StartsWith("errorbackup "));
		Assert.Equal("{\"level\":0}", PlayerPrefs.GetString("savedata"));
	}

	// B1: the HUD shows the first-run player: level 1, no experience of the 50 the next level needs, the two free
	// cats, the starting coins and the rubies the server reports; "---" when the rubies could not be fetched.
	[Fact]
	public void HudShowsTheFirstRunPlayer()
	{
		Boot(TestWorld.Begin());
		Assert.True(GameHost.RunUntil(() => PlayerController.GetRuby() != -1, 90));
		UIController ui = UIController.sInstance;
		Assert.Equal("1", Text(ui.Level));
		Assert.Contains(">0<", Text(ui.ExperienceNow));
		Assert.Equal("/50", Text(ui.Experience));
		Assert.Equal("3", Text(ui.CatCount));
		Assert.Equal("1000", Text(ui.MoneyCount));
		Assert.Equal(GameHost.Server.State.Users.Single().Ruby.ToString(), Text(ui.RubyCount));
		PlayerController.UpdateRuby(-1);
		Assert.Equal("---", Text(ui.RubyCount));
	}

	// B2: OpenDialog opens a dialog by name; one not allowed over the dialog in front is refused.
	[Fact]
	public void OpenDialogOpensByNameAndRefusesWhatItsAllowListDoesNotPermit()
	{
		BootToIsland(TestWorld.Begin());
		UIController.OpenDialog("DialogConfig");
		GameObject config = UIController._GetDialog("DialogConfig");
		Assert.True(config.activeSelf);
		Assert.Equal("DialogConfig", Singleton<DialogManager>.I.ForefrontPanel.name);

		// Coins may be bought over the shop, a caution, a preview or a speech, not over the settings.
		UIController.OpenDialog("DialogAddMoney");
		Assert.Equal("DialogConfig", Singleton<DialogManager>.I.ForefrontPanel.name);
		Assert.False(UIController._GetDialog("DialogAddMoney").activeSelf);
		UIController.OpenDialog("DialogLevelUp");
		Assert.Equal("DialogConfig", Singleton<DialogManager>.I.ForefrontPanel.name);

		UIController.CloseDialog("DialogConfig");
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 60));
		UIController.OpenCautionDialogOfEmptyCrops(ItemList.CARROT);
		Assert.Equal("DialogCaution", Singleton<DialogManager>.I.ForefrontPanel.name);
		UIController.OpenDialog("DialogAddMoney");
		Assert.Equal("DialogAddMoney", Singleton<DialogManager>.I.ForefrontPanel.name);
		Assert.True(UIController._GetDialog("DialogAddMoney").activeSelf);
	}

	// Pause: the game saves and backs up (on the phone and on the server) before it goes to the background, so the
	// island comes back with the change even when the app is killed there. B7: on resume a waiting present shows its icon.
	[Fact]
	public void PauseSavesTheIslandAndResumeShowsAWaitingPresent()
	{
		string dataPath = TestWorld.Begin();
		Boot(dataPath);
		GameHost.RunFrames(2);
		PlayerController.AddMoney(250, false);
		int money = PlayerController.GetMoney();
		EngineHost.SendApplicationPause(true);
		Assert.Contains("\"money\":" + money, PlayerPrefs.GetString("savedata_backup"));
		GameServer.UserState user = GameHost.Server.State.Users.Single();
		Assert.True(GameHost.RunUntil(() => user.SaveData != null && user.SaveData.Contains("\"money\":" + money), 90));

		// Resume: the present box is asked again; a present waiting shows the present icon.
		Assert.False(UIController.sInstance.m_PresentIcon.activeSelf);
		user.AddPresent(2, 100, "coins", "a present");
		EngineHost.SendApplicationPause(false);
		Assert.True(GameHost.RunUntil(() => UIController.sInstance.m_PresentIcon.activeSelf, 90));

		Boot(dataPath);
		GameHost.RunFrames(2);
		Assert.Equal(money, PlayerController.GetMoney());
	}

	// B6: when the experience reaches the next level, the level-up dialog opens once touch is free, not before; the
	// back key quits only when no dialog is in front.
	[Fact]
	public void ExperienceCrossingALevelOpensTheLevelUpDialogAndTheBackKeyWaitsForIt()
	{
		BootToIsland(TestWorld.Begin());
		PlayerController.AddExperience(PlayerController.GetNextLevelExperience() - 1);
		GameHost.RunFrames(2);
		Assert.Null(Singleton<DialogManager>.I.ForefrontPanel);

		PlayerController.AddExperience(1);
		Assert.Equal(2, PlayerController.GetLevel());
		GameHost.RunFrames(2);
		Assert.Equal("DialogLevelUp", Singleton<DialogManager>.I.ForefrontPanel.name);
		Assert.False(PlayerController.GetLvUpFlag());

		// The back key quits the app only when no dialog is in front.
		Input.SetKey(KeyCode.Escape, true);
		GameHost.Step();
		Input.SetKey(KeyCode.Escape, false);
		Assert.False(EngineHost.IsQuit);

		// more levels while it shows add no second one; a tap on its close button closes it
		for (int i = 0; i < 15; i++)
		{
			PlayerController.AddExperience(PlayerController.GetNextLevelExperience());
			GameHost.Step();
		}
		Assert.Equal(17, PlayerController.GetLevel());
		Assert.Equal("DialogLevelUp", Singleton<DialogManager>.I.ForefrontPanel.name);
		Assert.Empty(PanelManager.m_OldPanelList);
		GameHost.Tap(UIController._GetDialog("DialogLevelUp").transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 60));
		GameHost.RunFrames(5);
		Assert.Null(Singleton<DialogManager>.I.ForefrontPanel);
		Assert.False(UIController._GetDialog("DialogLevelUp").activeSelf);
		Input.SetKey(KeyCode.Escape, true);
		GameHost.Step();
		Assert.True(EngineHost.IsQuit);
	}

	// B4: new-flower announcements wait while a dialog is in front, then open one after another as each closes.
	[Fact]
	public void NewFlowerAnnouncementsWaitForTheDialogInFrontThenChain()
	{
		BootToIsland(TestWorld.Begin());
		UIController.OpenDialog("DialogConfig");
		UIController.sInstance.OpenNewFlowerDialogRequest(ItemList.FLORISTPANSYRED);
		UIController.sInstance.OpenNewFlowerDialogRequest(ItemList.FLORISTTULIPRED);
		GameHost.RunFrames(75);
		Assert.Equal("DialogConfig", Singleton<DialogManager>.I.ForefrontPanel.name);

		UIController.CloseDialog("DialogConfig");
		NewFlowerDialog flower = null;
		Assert.True(GameHost.RunUntil(() => (flower = Singleton<DialogManager>.I.ForefrontPanel as NewFlowerDialog) != null
			&& flower.GetState() == PanelState.OPENED, 60));
		Assert.Equal(ItemList.FLORISTPANSYRED, flower.m_Item);
		flower.transform.Find("OkButton").GetComponent<ButtonManager>().OnTouchEndCallBack();
		Assert.True(GameHost.RunUntil(() => flower.m_Item == ItemList.FLORISTTULIPRED && flower.GetState() == PanelState.OPENED, 60));
		Assert.Same(flower, Singleton<DialogManager>.I.ForefrontPanel);
	}

	// B5: pinching the fingers together zooms out no further than 5 past the limit, and lifting them eases the
	// camera back to the limit (14).
	[Fact]
	public void PinchZoomStopsPastTheLimitAndEasesBack()
	{
		BootToIsland(TestWorld.Begin());
		Camera camera = GameController.sInstance.m_MainCamera;
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.TouchBegin(0, centre + new Vector2(-550, 0));
		Input.TouchBegin(1, centre + new Vector2(550, 0));
		GameHost.Step();
		for (int gap = 520; gap > 0; gap -= 30)
		{
			Input.TouchMove(0, centre + new Vector2(-gap, 0));
			Input.TouchMove(1, centre + new Vector2(gap, 0));
			GameHost.Step();
		}
		Assert.Equal(19f, camera.orthographicSize, 3);
		Input.TouchEnd(0);
		Input.TouchEnd(1);
		GameHost.RunFrames(40);
		Assert.InRange(camera.orthographicSize, 14f, 14.05f);
	}

	// B7: the share icon shows from level 10 on, and only while the player lets the game use SNS.
	[Fact]
	public void ShareIconShowsFromLevelTenWhileSnsIsOn()
	{
		Boot(TestWorld.Begin());
		GameHost.RunFrames(2);
		UIController ui = UIController.sInstance;
		while (PlayerController.GetLevel() < ScreenShotAction.TWEET_UNLOCK_LEVEL - 1)
		{
			PlayerController.AddExperience(PlayerController.GetNextLevelExperience());
		}
		Assert.False(ShareIcon().activeSelf);
		PlayerController.AddExperience(PlayerController.GetNextLevelExperience());
		Assert.True(ShareIcon().activeSelf);
		PrefsAccessor.SetUseSNS(false);
		ui.UpdateActiveShareIcon();
		Assert.False(ShareIcon().activeSelf);
	}

	// B7: with the server's Snoopy decoration campaign on, the campaign badge shows on the HUD's shop button once the
	// player has level 10 and the server's parameters come in again (on resume).
	[Fact]
	public void DecorationCampaignShowsItsBadgeOnTheShopButton()
	{
		GameHost.Begin(TestWorld.Begin());
		lock (GameHost.Server.State) GameHost.Server.State.EventParameters["IS_ACTIVE_SNOOPY_DECOPARTS"] = true;
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null, 300));
		Transform badge = GameObject.Find("UI/Shop").transform.Find("BadgeSnoopy");
		Assert.False(badge.gameObject.activeSelf);
		while (PlayerController.GetLevel() < 10)
		{
			PlayerController.AddExperience(PlayerController.GetNextLevelExperience());
		}
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationPause(false);
		Assert.True(GameHost.RunUntil(() => badge.gameObject.activeSelf, 150));
		Assert.False(badge.Find("Text").gameObject.activeSelf);
		Assert.True(PrefsAccessor.HasSnoopyBadgeShown());
	}

	static GameObject ShareIcon()
	{
		return GameObject.Find("UI").transform.Find("ScreenShot").gameObject;
	}
}
