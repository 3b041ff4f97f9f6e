using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug menu (P1, with the debug cat jump of P2) of a debug build and the periodic upload (N1), from the start's boot.
/// </summary>
public class DebugTests
{
	/// Boots as the start does (a debug build when debug is set) and taps Start on the title.
	static void BootToIsland(bool debug)
	{
		Environment.SetEnvironmentVariable(GameHost.DEBUG_MENU_VARIABLE, debug ? "1" : null);
		try
		{
			GameHost.Begin(TestWorld.Begin());
		}
		finally
		{
			Environment.SetEnvironmentVariable(GameHost.DEBUG_MENU_VARIABLE, null);
		}
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && Singleton<DialogManager>.I.ForefrontPanel == null, 300));
	}

	/// The tester's taps in the menu: "DebugMenu" opens it, then the command's button (each closes the menu).
	static void Command(string label)
	{
		GUI.PressNext("DebugMenu");
		GUI.PressNext(label);
		GameHost.RunFrames(2);
	}

	static GameServer.UserState ServerUser()
	{
		lock (GameHost.Server.State) return GameHost.Server.State.Users.Single();
	}

	// P1 money, level, clock and LINE, N1: the menu's Money and Level commands change the player (the HUD shows it), +1h
	// moves the game's clock; the user's level and money reach the server 300 s of game time after the island starts,
	// and again each 300 s.
	[Fact]
	public void DebugMenuMoneyAndLevelReachTheServerEvery300Seconds()
	{
		BootToIsland(true);
		int money = PlayerController.GetMoney();
		Command("1000");
		Assert.Equal(money + 1000, PlayerController.GetMoney());
		TextMesh counter = UIController.sInstance.MoneyCount.GetComponent<TextMesh>();
		Assert.True(GameHost.RunUntil(() => counter.text == (money + 1000).ToString(), 90));
		Command("+1");
		Assert.Equal(2, PlayerController.GetLevel());
		// P2: the free cats jump to the middle of the screen (CharacterState_DebugJump) and walk on from there.
		Command("xAllFreeCat");
		Assert.Contains(CatController.GetAllCat(), c => c.State == CharacterState.DebugJump);
		Assert.True(GameHost.RunUntil(() => CatController.GetAllCat().All(c => c.State != CharacterState.DebugJump), 300));
		long now = GameController.GetNowTime();
		Command("+1h");
		Assert.InRange(GameController.GetNowTime() - now, 3600L * 10000000L, 3610L * 10000000L);
		Assert.Equal(0L, ServerUser().Money);

		// Time scale x100: 300 s of game time in 90 frames.
		Command("x100");
		Assert.Equal(100f, Time.timeScale);
		Assert.True(GameHost.RunUntil(() => ServerUser().Money != 0, 150));
		Assert.InRange(Time.time, 300f, 340f);
		Assert.Equal(2, ServerUser().Level);
		Assert.Equal(PlayerController.GetMoney(), ServerUser().Money);

		float sent = Time.time;
		Command("10000");
		Assert.True(GameHost.RunUntil(() => ServerUser().Money == PlayerController.GetMoney(), 150));
		Assert.InRange(Time.time - sent, 280f, 340f);

		// LINE: "BootInLineMyIsland" keeps the user id encrypted (Rijndael-256) for the LINE link; it decrypts back.
		GUI.PressNext("DebugMenu");
		GUI.PressNext("BootInLineMyIsland");
		GUI.PressNext("Close");
		GameHost.RunFrames(3);
		string link = PlayerPrefs.GetString("lt");
		Assert.NotEqual(PlayerController.GetUserId().ToString(), link);
		Assert.Equal(PlayerController.GetUserId().ToString(), Encryption.DecryptRJ256(link));
	}

	// P1: without debug the menu's object is gone from the boot and its buttons do nothing.
	[Fact]
	public void DebugMenuIsAbsentWhenDebugIsOff()
	{
		BootToIsland(false);
		Assert.Null(GameObject.Find("Controllers/DebugMenu"));
		Assert.Null(UnityEngine.Object.FindObjectOfType<DebugMenu>());
		int money = PlayerController.GetMoney();
		Command("1000");
		Assert.Equal(money, PlayerController.GetMoney());
	}

	// P1: the menu's level +N raises the level, and the HUD shows the new one.
	[Fact]
	public void DebugLevelShowsOnTheHud()
	{
		BootToIsland(true);
		Command("+3");
		Assert.Equal(4, PlayerController.GetLevel());
		Assert.Equal("4", UIController.sInstance.Level.GetComponent<TextMesh>().text);
	}

	// L3: the extensions done (the menu's All Extend) complete the extension achievements; the game service answers
	// the reports, and each completed achievement's reward is claimed once: it waits in the present box.
	[Fact]
	public void CompletedAchievementPutsItsRewardInThePresentBoxOnce()
	{
		BootToIsland(true);
		Command("100000000");
		Command("All Extend");
		Assert.True(GameHost.RunUntil(() => UIController.sInstance.m_PresentIcon.activeSelf, 300));
		GameHost.RunFrames(60);
		Assert.Single(ServerUser().Presents, p => p.Text == "Reward of achievement 7");
		Assert.Single(ServerUser().Presents, p => p.Text == "Reward of achievement 8");
	}
}
