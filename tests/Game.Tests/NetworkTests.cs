/*
 * Runs the game's network and boot code against an in-process GameServerHost, with a new server
 * for every test through the constructor and Dispose. The server URL reaches the client through
 * the environment variable named by HTTP.SERVER_URL_VARIABLE. Each test starts a request or a UI
 * action, then pumps engine frames with RunUntil or GameHost.RunUntil until a callback or state
 * change shows the result. It then compares the client's view with the server's UserState, which
 * is always read or changed under a lock on m_Server.State. The later tests boot the whole game
 * through StartGame and tap UI objects found by path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Constants;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's network classes against the server stand-in, hosted here on a free loopback port.
/// </summary>
public class NetworkTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new NetworkTests for each test, so every test gets its own server and fresh
	/// server state.
	/// </summary>
	readonly GameServerHost m_Server;

	public NetworkTests()
	{
		TestWorld.Begin();
		m_Server = new GameServerHost();
		m_Server.Start();
		// Set after Start so that m_Server.Url is known; UnreachableServerTakesTheNoConnectionPath
		// later overwrites it with a closed port.
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, m_Server.Url);
	}

	public void Dispose()
	{
		// Cleared before the server goes so that neither this URL nor a test's override carries
		// over into the next test.
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, null);
		m_Server.Dispose();
	}

	/// Runs frames until cond holds (at most 10 s of real time: the requests are real).
	static void RunUntil(Func<bool> cond)
	{
		// cond is checked before each frame, so no frame runs if it already holds; the timeout is
		// asserted on every pass, so a stuck wait fails with "timed out" and does not hang.
		var watch = Stopwatch.StartNew();
		while (!cond())
		{
			Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
			EngineHost.Step();
			Thread.Sleep(1);
		}
	}

	static WebRequest NewWebRequest()
	{
		// The tests read the ruby balance through PlayerController's statics, so one is created
		// beside each WebRequest.
		new GameObject("PlayerController").AddComponent<PlayerController>();
		return new GameObject("WebRequest").AddComponent<WebRequest>();
	}

	UserState ServerUser()
	{
		// The server account for the id that NetworkNative.getUniqueDeviceId returns, read under
		// the state lock.
		lock (m_Server.State) return m_Server.State.UserOfDevice(NetworkNative.getUniqueDeviceId());
	}

	[Fact]
	public void PasswordSetAndCheckedThroughHTTPRequest2()
	{
		UserSettingResModel set = null;
		// The callback stores the parsed answer, and the non-null check in RunUntil is the only
		// signal that it arrived.
		Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/setpassword",
			HTTP.MakePostParams2("newpassword", "cat12", "confirmpassword", "cat12"), r => set = r, null, null, true);
		RunUntil(() => set != null);
		Assert.Equal(ErrorCode.NON_ERROR, set.GetErrorCode());
		// Checks the value the server stored, not only the reply.
		Assert.Equal("cat12", ServerUser().PurchasePassword);

		UserSettingCheckPasswordModel check = null;
		Singleton<HTTPRequest2>.I.RequestAPI<UserSettingCheckPasswordModel>("/usersetting/checkpassword",
			HTTP.MakePostParams2("nowpassword", "cat12"), r => check = r, null, null, true);
		RunUntil(() => check != null);
		Assert.Equal("OK", check.status);
	}

	[Fact]
	public void AcceptedRubyPresentGoesToTheServerBalance()
	{
		WebRequest web = NewWebRequest();
		UserState user = ServerUser();
		int start = user.Ruby;
		Present rubies, coins;
		lock (m_Server.State)
		{
			rubies = user.AddPresent(Routes.PRESENT_RUBY, 5, "Gift", "five rubies");
			coins = user.AddPresent(Routes.PRESENT_COIN, 300, "Gift", "coins");
		}

		PresentListModel list = null;
		web.GetPresentList(r => list = r, null);
		RunUntil(() => list != null);
		// The list keeps insertion order: the ruby present shows as "gold" and the coin present as
		// "money", so list[1] is the coins, with its count as the string "300".
		Assert.Equal(new[] { "gold", "money" }, list.list.Select(p => p.type).ToArray());
		Assert.Equal("300", list.list[1].count);

		PresentListModel accepted = null;
		// Both ids go in one request, joined by a comma.
		web.AcceptPresent(rubies.Id + "," + coins.Id, r => accepted = r);
		RunUntil(() => accepted != null);
		// Only the rubies reach gold, for example start 10 gives 15; the coins come back
		// separately through acceptClientIds and a per-type num of 300.
		Assert.Equal(start + 5, accepted.my.gold);
		Assert.Equal(new List<int> { rubies.Id }, accepted.acceptList.acceptedIds);
		Assert.Equal(new List<int> { coins.Id }, accepted.acceptList.acceptClientIds);
		Assert.Equal(300, accepted.acceptList.typeAcceptClientNumMap.Single(n => n.type == Routes.PRESENT_COIN).num);
		Assert.Empty(accepted.acceptList.nextPresents);
	}

	[Fact]
	public void ServerErrorCodeReachesTheCallers()
	{
		// HTTPRequest2: the answer reaches the success callback, where the callers read the code.
		UserSettingResModel mismatch = null;
		Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/setpassword",
			HTTP.MakePostParams2("newpassword", "a", "confirmpassword", "b"), r => mismatch = r, null, null, true);
		RunUntil(() => mismatch != null);
		// Mismatched passwords "a" and "b" still come back through the success callback, carrying
		// ERR_USERSETTING_INVALID_PASSWORD.
		Assert.Equal(ErrorCode.ERR_USERSETTING_INVALID_PASSWORD, mismatch.GetErrorCode());

		// WebRequest: a refused request goes to the failure callback.
		WebRequest web = NewWebRequest();
		bool ok = false, failed = false;
		web.FriendInvite("no-such-code", () => ok = true, () => failed = true);
		// Waiting on either flag lets a wrong success end the wait at once and fail the assert,
		// instead of running into the timeout.
		RunUntil(() => failed || ok);
		Assert.True(failed);

		// GameController.Restore hands the server's error lines to its failure.
		List<string> errors = null;
		bool restoreFailed = false;
		GameController.Restore("999999", null, e => { errors = e; restoreFailed = true; });
		RunUntil(() => restoreFailed);
		Assert.NotNull(errors);
	}

	[Fact]
	public void UnreachableServerTakesTheNoConnectionPath()
	{
		// Port 0 makes the OS pick a free port; stopping the listener at once leaves nothing
		// listening there, so connections to it are refused.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, "http://127.0.0.1:" + closedPort);

		// Restore's failure gets no error lines: nothing answered.
		bool restoreFailed = false;
		// Starts non-null, so the later Assert.Null proves that the failure callback passed null.
		List<string> errors = new List<string>();
		GameController.Restore("1001", null, e => { errors = e; restoreFailed = true; });
		RunUntil(() => restoreFailed);
		Assert.Null(errors);

		// The ruby balance becomes unknown (-1, shown as "---").
		WebRequest web = NewWebRequest();
		// A known balance of 7 first, so the -1 afterwards can only come from the failed
		// GetUserData.
		PlayerController.UpdateRuby(7);
		bool failed = false;
		web.GetUserData(null, () => failed = true, true);
		RunUntil(() => failed);
		Assert.Equal(-1, PlayerController.GetRuby());
	}

	[Fact]
	public void CheckRubySpendsOnTheServerAndRefusesWhenShort()
	{
		WebRequest web = NewWebRequest();
		UserState user = ServerUser();
		// With 10 rubies, spending 4 leaves 6, and the later request for 7 is more than the
		// balance.
		lock (m_Server.State) user.Ruby = 10;
		// The decoration purchase waits on TouchController (held inactive: only its purchase flags matter here).
		var touchObject = new GameObject("TouchController");
		touchObject.SetActive(false);
		TouchController touch = touchObject.AddComponent<TouchController>();
		TouchController.sInstance = touch;

		web.CheckRuby(UseRubyType.skiptime_crops.ToString(), "4", ItemList.NONE);
		// The client's balance reaching 6 shows that the spend completed; the server's own value
		// is then checked too.
		RunUntil(() => PlayerController.GetRuby() == 6);
		Assert.Equal(6, user.Ruby);

		// The flag is raised before the purchase; waiting for it to clear marks the refused
		// request as handled, and both balances must still be 6.
		touch.SetPushDisideButton(true);
		web.CheckRuby(UseRubyType.shopitem_decoparts.ToString(), "7", ItemList.NONE);
		RunUntil(() => !touch.GetPushDisideButton());
		Assert.Equal(6, user.Ruby);
		Assert.Equal(6, PlayerController.GetRuby());
	}

	// N4: the server's parameters reach the tuning classes at the start of the game.
	[Fact]
	public void ServerStatusAppliesTheServerParameters()
	{
		// After the start, OrderShopCatManager.LOT_1_WHEIGHT must equal this 0.25, and booting
		// must leave no engine exceptions.
		lock (m_Server.State) m_Server.State.EventParameters["LotRate_1"] = 0.25;
		StartGame(Application.persistentDataPath);
		Assert.True(ServerParameterLoadState.m_IsServerRequestSuccess);
		Assert.Equal(0.25f, OrderShopCatManager.LOT_1_WHEIGHT);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TutorialSkipListLoadsInTheBootScene()
	{
		lock (m_Server.State)
		{
			// LetsFishing skips only step 1234, while LetsFlower's list of -99999 must make step 1
			// count as skipped once loaded.
			m_Server.State.TutorialSkips["LetsFishing"] = new List<int> { 1234 };
			m_Server.State.TutorialSkips["LetsFlower"] = new List<int> { -99999 };
		}
		// Every loaded level gets a WebRequest and a TutorialSkipController, which the Boot scene
		// below relies on.
		EngineHost.RegisterSceneBuilder(level =>
		{
			new GameObject("WebRequest").AddComponent<WebRequest>();
			new GameObject("TutorialSkipController").AddComponent<TutorialSkipController>();
		});
		EngineHost.LoadLevel("Boot");
		TutorialSkipController skip = TutorialSkipController.I;
		// Before the server list arrives, step 1 of LetsFlower is not skipped.
		Assert.False(skip.IsTutorialSkip("LetsFlower", 1));

		RunUntil(() => skip.m_HasServerParamLoaded);
		Assert.True(skip.IsTutorialSkip("LetsFishing", 1234));
		Assert.False(skip.IsTutorialSkip("LetsFishing", 1));
		Assert.True(skip.IsTutorialSkip("LetsFlower", 1));
	}

	/// A start of the game on the data folder against this server: the title's Start tapped, until the island is loaded.
	void StartGame(string dataPath)
	{
		GameHost.Begin(dataPath, m_Server.Url);
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		// The start counts as finished only when the opening is gone, the save data has loaded and
		// touches are enabled.
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && SaveDataManager.GetLoadFinishFlag() && TouchController.m_TouchableFlag, 300));
	}

	static bool Opened(string name)
	{
		DialogBase front = Singleton<DialogManager>.I.ForefrontPanel;
		// True only when the front panel has this name and has fully reached OPENED, not while it
		// is still opening.
		return front != null && front.name == name && front.GetState() == PanelState.OPENED;
	}

	// L2: the first start of a new day offers the login bonus, which the server puts in the present box, and a tap
	// closes it; the next start that day offers none.
	[Fact]
	public void TheFirstStartOfANewDayOffersTheLoginBonusOnce()
	{
		string dataPath = Application.persistentDataPath;
		// A last bonus dated yesterday (UTC) makes this start the first one of a new day.
		lock (m_Server.State) ServerUser().LastLoginBonus = DateTime.UtcNow.Date.AddDays(-1);
		StartGame(dataPath);
		Assert.True(GameHost.RunUntil(() => Opened("DialogLoginBonus"), 90));
		GameHost.Tap(UIController._GetDialog("DialogLoginBonus").transform.Find("ColliderBox").gameObject);
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 60));
		// The present icon appearing shows that the bonus landed in the present box.
		Assert.True(GameHost.RunUntil(() => UIController.sInstance.m_PresentIcon.activeSelf, 90));
		// One more Step lets the quit take effect before the second start on the same data folder.
		Application.Quit();
		GameHost.Step();

		StartGame(dataPath);
		GameHost.RunFrames(60);
		Assert.Null(Singleton<DialogManager>.I.ForefrontPanel);
		// A single coin present proves the second start added no second bonus.
		Assert.Single(ServerUser().Presents, p => p.Type == Routes.PRESENT_COIN);
	}

	static void Type(Transform dialog, string field, string text)
	{
		// The tap opens the keyboard; the answer is typed, then the wait runs until the field
		// shows the same text.
		GameHost.Tap(dialog.Find(field).gameObject);
		TouchScreenKeyboard.Answer(text);
		Assert.True(GameHost.RunUntil(() => dialog.Find(field).GetComponent<Keyboard>().GetText() == text, 30));
	}

	// A5: a restore from the advanced account (made on another phone): the OK on the "restored" message ends the app,
	// and the next start shows the restored island.
	[Fact]
	public void RestoreEndsTheAppOnOkAndTheNextStartShowsTheRestoredIsland()
	{
		string dataPath = Application.persistentDataPath;
		StartGame(dataPath);
		// A copy of the current island with money changed to 4321, stored under another device's
		// account with the login typed below.
		SaveDataModel island = Nyanko.JSONSerializer.Deserialize<SaveDataModel>(SaveDataManager.GetSaveData());
		island.money = 4321;
		lock (m_Server.State)
		{
			UserState other = m_Server.State.UserOfDevice("other-phone");
			other.Email = "cat@example.com";
			other.Password = "nyan1";
			other.SaveData = Nyanko.JSONSerializer.Serialize(island);
		}
		GameHost.Tap(GameObject.Find("UI/Config"));
		Assert.True(GameHost.RunUntil(() => Opened("DialogConfig"), 90));
		GameObject button = UIController._GetDialog("DialogConfig").transform.Find("TopGroupUS/AdvancedButton").gameObject;
		// The advanced button may turn active only after the dialog opens, so the test waits for
		// it.
		Assert.True(GameHost.RunUntil(() => button.activeInHierarchy, 90));
		GameHost.Tap(button);
		Assert.True(GameHost.RunUntil(() => Opened("DialogAdvanced"), 90));
		Transform advanced = UIController._GetDialog("DialogAdvanced").transform;
		Type(advanced, "Email", "cat@example.com");
		Type(advanced, "Password", "nyan1");
		GameHost.Tap(advanced.Find("RestoreButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Opened("DialogOk"), 150));
		GameHost.Tap(UIController._GetDialog("DialogOk").transform.Find("OkButton").gameObject);
		// Tapping OK on the "restored" message must end the app.
		Assert.True(GameHost.RunUntil(() => EngineHost.IsQuit, 60));

		StartGame(dataPath);
		// The restored money must show both in the controller and in the on-screen label.
		Assert.Equal(4321, PlayerController.GetMoney());
		Assert.Equal("4321", UIController.sInstance.MoneyCount.GetComponent<TextMesh>().text);
	}
}
