using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings, the advanced account, presents, login bonus, achievements, level up, quiz, sharing and notifications,
/// from the start's boot (GameHost: the Boot scene, the server stand-in on loopback), as the player reaches them.
/// </summary>
public class AccountTests : IDisposable
{
	public AccountTests()
	{
		GameHost.Begin(TestWorld.Begin());
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(600));
		GameHost.Tap(GameObject.Find("Title/Start"));
		RunUntil(() => BootController.sInstance.m_opening == null && SaveDataManager.GetLoadFinishFlag() && TouchController.m_TouchableFlag);
	}

	public void Dispose()
	{
		GameHost.End();
	}

	/// Runs frames until cond holds (at most 10 s of real time: the requests are real).
	static void RunUntil(Func<bool> cond)
	{
		var watch = Stopwatch.StartNew();
		while (!cond())
		{
			Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
			EngineHost.Step();
			Thread.Sleep(1);
		}
	}

	static UserState ServerUser()
	{
		lock (GameHost.Server.State) return GameHost.Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId());
	}

	/// The HUD button that opens the dialog ("Dialog" + its name) tapped by a finger.
	static T Open<T>(string name) where T : DialogBase
	{
		GameHost.Tap(GameObject.Find("UI/" + name.Substring("Dialog".Length)));
		T dialog = UIController.GetDialog<T>(name);
		RunUntil(() => dialog.GetState() == PanelState.OPENED);
		return dialog;
	}

	/// The player's finger on a button of a dialog, where the UI camera shows it, and a frame after.
	static void Press(Component dialog, string path)
	{
		Transform button = dialog.transform.Find(path);
		Assert.True(button.gameObject.activeInHierarchy, path + " is not shown");
		GameHost.Tap(button.gameObject);
		GameHost.Step();
	}

	static void Type(Component dialog, string path, string text)
	{
		Press(dialog, path);
		TouchScreenKeyboard.Answer(text);
		RunUntil(() => dialog.transform.Find(path).GetComponent<Keyboard>().GetText() == text);
	}

	static bool Shown(Component dialog, string path)
	{
		return dialog.transform.Find(path).gameObject.activeInHierarchy;
	}

	static bool Closed(DialogBase dialog)
	{
		return !dialog.IsShowing() && Singleton<DialogManager>.I.ForefrontPanel != dialog;
	}

	// K1: the switches save the settings, the stopper is set on the server, the help pages open in the web view.
	[Fact]
	public void ConfigSwitchesSettingsStopperAndHelpPages()
	{
		var config = Open<ConfigDialog>("DialogConfig");
		bool se = PrefsAccessor.GetUseSE();
		Press(config, "TopGroupUS/SEButton");
		Assert.Equal(!se, PrefsAccessor.GetUseSE());
		Assert.Equal(!se, config.m_SEButtonUS.m_IsOn);

		Press(config, "TopGroupUS/StopperButton");
		RunUntil(() => Shown(config, "StopperOnMessage"));
		Assert.True(ServerUser().Stopper);
		Assert.True(PrefsAccessor.GetUseStopper());
		Press(config, "BackButton");
		Assert.True(Shown(config, "TopGroupUS"));

		Press(config, "TopGroupUS/UseButton");
		var web = UIController.GetDialog<WebViewDialog>("DialogWebView");
		RunUntil(() => web.GetState() == PanelState.OPENED);
		Assert.Equal(GameHost.ServerUrl + "/help/terms", web.m_URL);
		Press(web, "CloseButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == config);
	}

	// K1 check: a password the server refuses leaves the lock off once the player backs out; one it takes turns it on.
	[Fact]
	public void PasswordRefusedByTheServerRollsTheSwitchBack()
	{
		var config = Open<ConfigDialog>("DialogConfig");
		Press(config, "TopGroupUS/SecurityButton");
		Assert.True(Shown(config, "SecurityGroup/SetPasswordGroup"));
		Type(config, "SecurityGroup/SetPasswordGroup/NewPassword", "cat12");
		Type(config, "SecurityGroup/SetPasswordGroup/ConfirmPassword", "dog34");
		Press(config, "SecurityGroup/SetPasswordGroup/SetPasswordButton");
		var ok = UIController.GetDialog<OkDialog>("DialogOk");
		RunUntil(() => ok.GetState() == PanelState.OPENED);
		Assert.Equal(GameString.GetString("OPTION_SAFETY_PASSERROR"), ok.m_MainText.text);
		Press(ok, "OkButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == config && config.GetState() == PanelState.OPENED);

		Press(config, "BackButton");
		Assert.False(config.m_SecurityButton.m_IsOn);
		Assert.False(PrefsAccessor.GetUseSecurity());
		Assert.Null(ServerUser().PurchasePassword);

		Press(config, "TopGroupUS/SecurityButton");
		Type(config, "SecurityGroup/SetPasswordGroup/NewPassword", "cat12");
		Type(config, "SecurityGroup/SetPasswordGroup/ConfirmPassword", "cat12");
		Press(config, "SecurityGroup/SetPasswordGroup/SetPasswordButton");
		RunUntil(() => Shown(config, "SecurityGroup/SecurityOnMessage"));
		Assert.True(PrefsAccessor.GetUseSecurity());
		Assert.Equal("cat12", ServerUser().PurchasePassword);
	}

	// A5: the account made on this phone restores its island's backup, which is kept for the next start.
	[Fact]
	public void AdvancedAccountIsMadeAndRestoresTheIsland()
	{
		var config = Open<ConfigDialog>("DialogConfig");
		RunUntil(() => Shown(config, "TopGroupUS/AdvancedButton"));
		Press(config, "TopGroupUS/AdvancedButton");
		var advanced = UIController.GetDialog<AdvancedDialog>("DialogAdvanced");
		RunUntil(() => advanced.GetState() == PanelState.OPENED);
		Type(advanced, "Email", "cat@example.com");
		Type(advanced, "Password", "nyan1");
		Type(advanced, "ConfirmPassword", "nyan1");
		Type(advanced, "SecretQuestionType", "2");
		Type(advanced, "SecretQuestionAnswer", "Tama");
		Press(advanced, "CreateButton");
		var ok = UIController.GetDialog<OkDialog>("DialogOk");
		RunUntil(() => ok.GetState() == PanelState.OPENED);
		Assert.Equal("cat@example.com", ServerUser().Email);
		Assert.Equal("2", ServerUser().SecretQuestionType);
		Press(ok, "OkButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == config);

		// The island as the server last backed it up.
		string backup = SaveDataManager.GetSaveData();
		lock (GameHost.Server.State) ServerUser().SaveData = backup;
		PlayerPrefs.SetString("savedata", "{}");
		Press(config, "TopGroupUS/AdvancedButton");
		RunUntil(() => advanced.GetState() == PanelState.OPENED);
		Type(advanced, "Email", "cat@example.com");
		Type(advanced, "Password", "nyan1");
		Press(advanced, "RestoreButton");
		RunUntil(() => ok.GetState() == PanelState.OPENED);
		Assert.Equal(backup, PlayerPrefs.GetString("savedata"));
		Assert.Equal(backup, PlayerPrefs.GetString("savedata_backup"));
		// The running island is not saved over it: the game ends once the message is read.
		Press(ok, "OkButton");
		RunUntil(() => EngineHost.IsQuit);
		Assert.Equal(backup, PlayerPrefs.GetString("savedata"));
	}

	// A5 check: a wrong password restores nothing and shows the server's error.
	[Fact]
	public void AdvancedRestoreWithAWrongPasswordChangesNothing()
	{
		lock (GameHost.Server.State)
		{
			ServerUser().Email = "cat@example.com";
			ServerUser().Password = "nyan1";
		}
		string save = PlayerPrefs.GetString("savedata");
		var config = Open<ConfigDialog>("DialogConfig");
		Press(config, "TopGroupUS/AdvancedButton");
		var advanced = UIController.GetDialog<AdvancedDialog>("DialogAdvanced");
		RunUntil(() => advanced.GetState() == PanelState.OPENED);
		Type(advanced, "Email", "cat@example.com");
		Type(advanced, "Password", "wrong");
		Press(advanced, "RestoreButton");
		var error = UIController.GetDialog<NetworkErrorDialog>("DialogNetworkError");
		RunUntil(() => error.GetState() == PanelState.OPENED);
		Assert.Equal(save, PlayerPrefs.GetString("savedata"));
		Assert.False(EngineHost.IsQuit);
	}

	// L1: a present taken alone, then the rest at once; rubies become the server's total, coins are added here.
	[Fact]
	public void PresentBoxAcceptsOneThenAll()
	{
		lock (GameHost.Server.State)
		{
			ServerUser().AddPresent(Routes.PRESENT_RUBY, 5, "Rubies", "A gift");
			ServerUser().AddPresent(Routes.PRESENT_COIN, 300, "Coins", "A gift");
		}
		int serverRuby = ServerUser().Ruby;
		int money = PlayerController.GetMoney();
		var config = Open<ConfigDialog>("DialogConfig");
		Press(config, "TopGroupUS/PresentBoxButton");
		var box = UIController.GetDialog<PresentBoxDialog>("DialogPresentBox");
		RunUntil(() => box.GetState() == PanelState.OPENED);
		Assert.True(Shown(box, "Present0"));
		Assert.True(Shown(box, "Present1"));
		Assert.Equal("Rubies x5", box.transform.Find("Present0/PresentName").GetComponent<TextMesh>().text);

		Press(box, "Present0");
		var got = UIController.GetDialog<PresentGetDialog>("DialogPresentGet");
		RunUntil(() => got.GetState() == PanelState.OPENED);
		Assert.Equal(serverRuby + 5, ServerUser().Ruby);
		Assert.Equal(serverRuby + 5, PlayerController.GetRuby());
		Press(got, "CloseButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == box && !Shown(box, "Present1"));
		Assert.Equal("300 Coins", box.transform.Find("Present0/PresentName").GetComponent<TextMesh>().text);

		Press(box, "AcceptMultiple");
		RunUntil(() => got.GetState() == PanelState.OPENED);
		Assert.Equal(money + 300, PlayerController.GetMoney());
		Assert.Empty(ServerUser().Presents);
		Press(got, "CloseButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == box);
		Assert.True(Shown(box, "Empty"));
		Assert.False(Shown(box, "Present0"));
	}

	// L1 check: the only present on the last page taken, the box shows the page before, not an empty page.
	[Fact]
	public void PresentTakenAloneFromTheLastPageShowsThePageBefore()
	{
		lock (GameHost.Server.State)
		{
			for (int i = 0; i < 6; i++) ServerUser().AddPresent(Routes.PRESENT_COIN, 10, "Coins", "A gift");
		}
		var config = Open<ConfigDialog>("DialogConfig");
		Press(config, "TopGroupUS/PresentBoxButton");
		var box = UIController.GetDialog<PresentBoxDialog>("DialogPresentBox");
		RunUntil(() => box.GetState() == PanelState.OPENED);
		Press(box, "PageNext");
		Assert.False(Shown(box, "Present1"));

		Press(box, "Present0");
		var got = UIController.GetDialog<PresentGetDialog>("DialogPresentGet");
		RunUntil(() => got.GetState() == PanelState.OPENED);
		Press(got, "CloseButton");
		RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == box);
		Assert.True(Shown(box, "Present0"));
		Assert.True(Shown(box, "Present4"));
		Assert.False(Shown(box, "Empty"));
	}

	// L2: back in the game on a new day, the login bonus shows; its coins wait in the present box.
	[Fact]
	public void LoginBonusShowsOnResume()
	{
		lock (GameHost.Server.State) ServerUser().LastLoginBonus = DateTime.UtcNow.Date.AddDays(-1);
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationPause(false);
		var bonus = UIController.GetDialog<ValraLix.LoginBonusDialog>("DialogLoginBonus");
		RunUntil(() => bonus.GetState() == PanelState.OPENED);
		Assert.Equal(GameString.GetString("LOGIN_BONUS_TEXT"), bonus.m_MainText.text);
		Assert.Contains(ServerUser().Presents, p => p.Type == Routes.PRESENT_COIN);
		Press(bonus, "ColliderBox");
		RunUntil(() => Closed(bonus));
	}

	// L3: progress is counted here; at 100 % the reward is claimed from the server once, however often it is reported.
	[Fact]
	public void AchievementRewardIsClaimedOnce()
	{
		AchievementController achievements = AchievementController.sInstance;
		AchievementList.InnerClass farm = achievements.CSVDataList["FARM"];
		int before = AchievementController.GetSaveData().records["FARM"].c;
		achievements.CountUpItem(ItemList.WHEAT, 3);
		Assert.Equal(before + 3, AchievementController.GetSaveData().records["FARM"].c);
		Assert.Equal(before + 3, AchievementController.GetSaveData().records["WHEAT"].c);

		// The game service (not signed in here) would call back at 100 %: twice, as it may.
		int presents = ServerUser().Presents.Count;
		achievements.OnReportAchievement(farm.AchievementID, 0, 100);
		achievements.OnReportAchievement(farm.AchievementID, 0, 100);
		RunUntil(() => AchievementController.GetSaveData().records["FARM"].u);
		EngineHost.RunFrames(30);
		Assert.Contains(farm.ID, ServerUser().AchievementRewards);
		Assert.Equal(presents + 1, ServerUser().Presents.Count);
	}

	// L4: enough experience raises the level and the level-up dialog shows.
	[Fact]
	public void LevelUpShowsItsDialog()
	{
		int level = PlayerController.GetLevel();
		PlayerController.AddExperience(PlayerController.GetNextLevelExperience());
		Assert.Equal(level + 1, PlayerController.GetLevel());
		var dialog = UIController.GetDialog<SimpleDialog>("DialogLevelUp");
		RunUntil(() => dialog.GetState() == PanelState.OPENED);
		Press(dialog, "ColliderBox");
		RunUntil(() => Closed(dialog));
		EngineHost.RunFrames(5);
		Assert.False(dialog.IsShowing());
	}

	// M1: the balloon over a cat gets a question and a tap on it opens it; a wrong answer shows the incorrect page and the
	// next question waits Freq minutes. A level gained while it is asked asks its difficulty no second time, and the
	// closed panel leaves the island to the finger: the next balloon opens its quiz.
	[Fact]
	public void QuizWrongAnswerShowsIncorrectAndWaits()
	{
		PlayerController.AddItemCount(ItemList.NYANKO, 2);
		CatController.CreateFreeCats(2);
		// With a balloon there, the controller schedules the first question 5 to 20 s (of the clock) ahead.
		RunUntil(() => QuizController.GetSaveData().DefList.Count > 0);
		QuizWindow window = SkipToBalloon(20L);
		Transform balloon = window.transform.Find("Balloon");
		ShopFinger.LevelUpTo(PlayerController.GetLevel() + 1);
		SkipToBalloon(20L);
		Assert.Empty(EngineHost.Exceptions);

		var panel = UIController.GetDialog<QuizPanel>("QuizPanel");
		TapBalloon(window, panel);
		Assert.Contains("?", panel.transform.Find("Question/QuestionText").GetComponent<TextMesh>().text);
		QuizSelectButton wrong = panel.GetComponentsInChildren<QuizSelectButton>().First(b => b.Answer == QuizController.Answer.Incorrect);
		long earliest = GameController.GetAfterTime(3 * 60L);
		Press(panel, "Question/" + wrong.name);
		RunUntil(() => Shown(panel, "Incorrect"));
		Assert.False(Shown(panel, "Question"));
		QuizModel.QuestionDefine next = QuizController.GetSaveData().DefList.Single();
		Assert.InRange(next.NextQuestionTime, earliest, GameController.GetAfterTime(3 * 60L));

		Press(panel, "Bg");
		RunUntil(() => !balloon.gameObject.activeSelf && Closed(panel));
		TapBalloon(SkipToBalloon(200L), panel);
		Assert.True(Shown(panel, "Question"));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// The debug menu's clock put forward by seconds for a second and a half (the quiz looks for due questions each
	/// second of play); the balloon that then shows a question.
	static QuizWindow SkipToBalloon(long seconds)
	{
		Property.debugMenu = true;
		try
		{
			GameController.sInstance.m_DeltaTime += seconds * 10000000L;
			EngineHost.RunFrames(45);
		}
		finally
		{
			Property.debugMenu = false;
		}
		return UnityEngine.Object.FindObjectsOfType<QuizWindow>().FirstOrDefault(w => w.transform.Find("Balloon").gameObject.activeSelf);
	}

	/// The player's finger on the balloon, scrolled into view, and the quiz open.
	static void TapBalloon(QuizWindow window, QuizPanel panel)
	{
		Assert.NotNull(window);
		FieldTests.Focus(window.gameObject);
		FieldTests.Tap(window.gameObject);
		RunUntil(() => panel.GetState() == PanelState.OPENED);
	}

	// B8: the share icon takes a screenshot and shows it to share.
	[Fact]
	public void ScreenshotIconOpensTheShareDialog()
	{
		var writer = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(writer);
		try
		{
			// The icon shows from the level sharing unlocks at.
			while (PlayerController.GetLevel() < ScreenShotAction.TWEET_UNLOCK_LEVEL)
			{
				PlayerController.AddLevel();
			}
			var levelUp = UIController.GetDialog<SimpleDialog>("DialogLevelUp");
			RunUntil(() => levelUp.GetState() == PanelState.OPENED);
			Press(levelUp, "ColliderBox");
			RunUntil(() => Closed(levelUp));
			Press(UIController.sInstance, "ScreenShot");
			var dialog = UIController.GetDialog<ScreenShotDialog>("DialogScreenShot");
			RunUntil(() => dialog.GetState() == PanelState.OPENED);
			Assert.Equal(Screen.width, dialog.m_Texture.width);
			Press(dialog, "ShareButton");
			RunUntil(() => Closed(dialog));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("PostTwitter", writer.ToString());
		Assert.Contains(GameString.GetString("HASH_TAG"), writer.ToString());
	}

	// B9: the Facebook page gives its reward once, into the present box.
	[Fact]
	public void FacebookPageGivesItsRewardOnce()
	{
		UIController.sInstance.OpenFacebook();
		RunUntil(() => ServerUser().FacebookRewarded);
		RunUntil(() => UIController.sInstance.m_PresentIcon.activeSelf);
		int presents = ServerUser().Presents.Count;
		UIController.sInstance.OpenFacebook();
		EngineHost.RunFrames(30);
		Thread.Sleep(200);
		Assert.Equal(presents, ServerUser().Presents.Count);
	}

	// N3: going to the background schedules the local notifications (the phone stand-in logs them).
	[Fact]
	public void PauseSchedulesLocalNotifications()
	{
		var writer = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(writer);
		try
		{
			EngineHost.SendApplicationPause(true);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("AllLocalNotificationSend", writer.ToString());
	}
}
