using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends, invitations and friend islands, from the start's boot against the server stand-in.
/// </summary>
public class FriendTests : IDisposable
{
	public FriendTests()
	{
		// A visit left over from another test would show its island.
		typeof(FriendIslandController).GetField("m_In", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		SaveDataManager.FriendSaveData = null;
		GameHost.Begin(TestWorld.Begin());
		EngineHost.LoadLevel("Boot");
		StartGame();
	}

	public void Dispose()
	{
		GameHost.End();
	}

	static ServerState Server { get { return GameHost.Server.State; } }

	static UserState Me { get { lock (Server) return Server.FindByDevice(NetworkNative.getUniqueDeviceId()); } }

	/// <summary>
	/// The title's Start, then the game until it takes touches.
	/// </summary>
	static void StartGame(bool noDialog = true)
	{
		Assert.True(GameHost.RunUntilTitleOpen(600));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && TouchController.m_TouchableFlag && (!noDialog || Singleton<DialogManager>.I.ForefrontPanel == null), 900));
		Assert.False(EngineHost.IsQuit);
	}

	/// <summary>
	/// Another player with an island (a copy of this one's save) whom this player follows.
	/// </summary>
	static UserState Friend(string islandName, bool followed = true)
	{
		lock (Server)
		{
			UserState friend = Server.UserOfDevice("friend-" + islandName);
			friend.IslandName = islandName;
			friend.SaveData = SaveDataManager.GetSaveData();
			friend.LikeCount = 3;
			if (followed) Me.Follows.Add(friend.UserId);
			return friend;
		}
	}

	static T Dialog<T>(string name) where T : DialogBase
	{
		return UIController.GetDialog<T>(name);
	}

	static bool Opened(string name)
	{
		DialogBase front = Singleton<DialogManager>.I.ForefrontPanel;
		return front != null && front.name == name && front.GetState() == PanelState.OPENED;
	}

	static void WaitOpened(string name)
	{
		Assert.True(GameHost.RunUntil(() => Opened(name), 300) && !EngineHost.IsQuit, name + " did not open");
	}

	/// <summary>
	/// The player's finger on a button of a dialog or of the HUD.
	/// </summary>
	static void Press(Component root, string path)
	{
		GameHost.Tap(root.transform.Find(path).gameObject);
		GameHost.Step();
	}

	static string Text(Component root, string path)
	{
		return root.transform.Find(path).GetComponent<TextMesh>().text;
	}

	static void Type(Component root, string keyboardButton, string text)
	{
		Press(root, keyboardButton);
		TouchScreenKeyboard.Answer(text);
		GameHost.RunFrames(3);
	}

	static void OpenInviteCode()
	{
		Press(UIController.sInstance, "Friend");
		WaitOpened("DialogCheckInviteMode");
		Press(Dialog<DialogBase>("DialogCheckInviteMode"), "InviteCode");
		WaitOpened("DialogInviteCode");
	}

	// J1: the invite hub shows the code, the invites left and the reward, from the server.
	[Fact]
	public void InviteHubShowsCodeInvitesLeftAndReward()
	{
		lock (Server) Me.InviteCount = 3;
		OpenInviteCode();
		DialogInvite hub = Dialog<DialogInvite>("DialogInviteCode");
		Assert.True(GameHost.RunUntil(() => Text(hub, "RubyCount") == Server.InviteRubyCount.ToString(), 300));
		Assert.Equal((Server.MaxInviteCount - 3).ToString(), Text(hub, "CountSub"));
		Assert.Equal(Me.InviteCode, hub.transform.parent.GetComponent<InviteDialogManager>().getInviteCode());
		Assert.True(hub.transform.Find("BeInvitedButton").GetComponent<BoxCollider>().enabled);
	}

	// J2: my code goes to the clipboard and each channel; the one-time code runs out into the retry dialog.
	[Fact]
	public void SharingMyCodeCopiesPostsAndTheOneTimeCodeTimesOut()
	{
		OpenInviteCode();
		GameHost.RunFrames(30);
		Press(Dialog<DialogBase>("DialogInviteCode"), "InviteButton");
		WaitOpened("DialogOutputSimple");
		FriendNormalOutput output = Dialog<FriendNormalOutput>("DialogOutputSimple");
		Assert.Equal(Me.InviteCode, Text(output, "Invite/FriendCode"));

		var log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		string twitter;
		try
		{
			Press(output, "SNSUS/TwitterButton");
			twitter = log.ToString();
			Press(output, "SNSUS/MailButton");
			Press(output, "SNSUS/FaceBookButton");
			Press(output, "CopyButton");
		}
		finally
		{
			Console.SetOut(stdout);
		}
		// each button its own channel: the tap on Twitter posts and opens no mail
		Assert.Contains("#catisland", twitter);
		Assert.DoesNotContain("OpenMail", twitter);
		Assert.Contains("[Native] OpenMail (not sent)", log.ToString());
		Assert.Contains("[Native] postFacebook (not sent)", log.ToString());
		Assert.Contains("[Native] CopyText: " + Me.InviteCode, log.ToString());
		WaitOpened("DialogCopy");
		// LINE and WhatsApp are not installed here.
		Assert.False(output.transform.Find("SNSUS/LineButton").gameObject.activeSelf);
		Press(Dialog<DialogBase>("DialogCopy"), "OkButton");
		WaitOpened("DialogOutputSimple");

		lock (Server) Server.OneTimeCodeLifeTime = 2;
		Press(output, "CloseButton");
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 120));
		Press(UIController.sInstance, "Friend");
		WaitOpened("DialogCheckInviteMode");
		Press(Dialog<DialogBase>("DialogCheckInviteMode"), "CheckInviteMethod");
		WaitOpened("DialogCheckInviteMethod");
		Press(Dialog<DialogBase>("DialogCheckInviteMethod"), "OutputEasy");
		WaitOpened("DialogOutputEasy");
		DialogInviteEasyOutput easy = Dialog<DialogInviteEasyOutput>("DialogOutputEasy");
		Assert.True(GameHost.RunUntil(() => Me.OneTimeCode != null && Text(easy, "Code") == Me.OneTimeCode, 300));
		Assert.True(GameHost.RunUntil(() => Opened("DialogTimeoutRetry"), 150));
	}

	// J1/J2: the invite choices, titled, go by taps: to the one-time code choices and back, then closed; closed, they
	// catch no tap meant for the next dialog.
	[Fact]
	public void InviteChoicesAreUsedAndClosedByTaps()
	{
		Press(UIController.sInstance, "Friend");
		WaitOpened("DialogCheckInviteMode");
		DialogBase mode = Dialog<DialogBase>("DialogCheckInviteMode");
		Assert.Equal(GameString.GetString("NEW_FRIEND_INVITE_TITLE"), Text(mode, "Title"));
		Assert.Equal(GameString.GetString("NEW_FRIEND_CODEINVITE_TITLE"), Text(mode, "InviteCode/Text"));
		Press(mode, "CheckInviteMethod");
		WaitOpened("DialogCheckInviteMethod");
		DialogBase method = Dialog<DialogBase>("DialogCheckInviteMethod");
		Assert.Equal(GameString.GetString("INVITE_FRIEND_EASY"), Text(method, "OutputEasy/Text"));
		Press(method, "BackButton");
		WaitOpened("DialogCheckInviteMode");
		Assert.False(method.gameObject.activeSelf);
		Press(mode, "CloseButton");
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 120));
		Assert.False(mode.gameObject.activeSelf);

		OpenInviteCode();
		DialogBase code = Dialog<DialogBase>("DialogInviteCode");
		Press(code, "BackButton");
		WaitOpened("DialogCheckInviteMode");
		Press(mode, "InviteCode");
		WaitOpened("DialogInviteCode");
		Assert.False(mode.gameObject.activeSelf);
		Press(code, "CloseButton");
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 120));
		Assert.False(code.gameObject.activeSelf);
	}

	// J3: a friend's code is entered (the reward arrives in the present box); a wrong or used code is refused.
	[Fact]
	public void EnteringAFriendsCodeFollowsAndRefreshesPresents()
	{
		UserState friend = Friend("Code Isle", false);
		OpenInviteCode();
		GameHost.RunFrames(30);
		Press(Dialog<DialogBase>("DialogInviteCode"), "BeInvitedButton");
		WaitOpened("DialogInput");
		FriendNormalInput input = Dialog<FriendNormalInput>("DialogInput");

		Type(input, "InputButton", "WRONG123");
		Press(input, "OkButton");
		Assert.True(GameHost.RunUntil(() => Opened("DialogNetworkError"), 300));
		Assert.Null(Me.InvitedBy);
		Press(Dialog<DialogBase>("DialogNetworkError"), "OkButton");
		WaitOpened("DialogInput");

		Type(input, "InputButton", friend.InviteCode);
		Press(input, "OkButton");
		Assert.True(GameHost.RunUntil(() => UIController.sInstance.m_PresentIcon.activeSelf, 300));
		Assert.Equal(friend.UserId, Me.InvitedBy);
		Assert.Contains(friend.UserId, Me.Follows);

		UserState other = Friend("Other Isle", false);
		Type(input, "InputButton", other.InviteCode);
		Press(input, "OkButton");
		Assert.True(GameHost.RunUntil(() => Opened("DialogNetworkError"), 300));
		Assert.Equal(friend.UserId, Me.InvitedBy);
	}

	// J4: a LINE invitation's token (an encrypted user id) opens the matching menu once the opening is over, at start and
	// on resume; closing the menu drops the token.
	[Fact]
	public void LineMatchingOpensTheMenuAtStartAndOnResume()
	{
		string token = Encryption.EncryptRJ256(Me.UserId.ToString());
		PlayerPrefs.SetString("lt", token);
		EngineHost.LoadLevel("Boot");
		StartGame(false);
		WaitOpened("DialogLineMatchingMenu");
		Press(Dialog<DialogBase>("DialogLineMatchingMenu"), "CloseButton");
		Assert.False(LINEMatching.CheckLineMatchingToken());
		Assert.True(GameHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null, 300));

		PlayerPrefs.SetString("lt", token);
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationPause(false);
		// It waits for the dialog in front (the day's login bonus) to close.
		Assert.True(GameHost.RunUntil(() => Opened("DialogLineMatchingMenu") || Opened("DialogLoginBonus"), 300));
		if (Opened("DialogLoginBonus")) Press(Dialog<DialogBase>("DialogLoginBonus"), "ColliderBox");
		WaitOpened("DialogLineMatchingMenu");
	}

	/// <summary>
	/// The friend list from the HUD, then the menu of the island named islandName.
	/// </summary>
	static FriendIslandMenuDialog OpenIslandMenu(string islandName)
	{
		Press(UIController.sInstance, "MoveFriendIsland");
		WaitOpened("DialogMoveFriendIsland");
		MoveFriendIslandDialog list = Dialog<MoveFriendIslandDialog>("DialogMoveFriendIsland");
		FriendIslandIcon icon = null;
		Assert.True(GameHost.RunUntil(() => (icon = list.GetComponentsInChildren<FriendIslandIcon>().FirstOrDefault(i => i.Model != null && i.Model.friendDetail.name == islandName)) != null, 300));
		Assert.NotNull(MoveFriendIslandDialog.GetMyIsland());
		Press(icon, "IslandButton");
		WaitOpened("DialogFriendIslandMenu");
		return Dialog<FriendIslandMenuDialog>("DialogFriendIslandMenu");
	}

	// J5: visiting a friend's island: its name, a like (once), and home again.
	[Fact]
	public void VisitingAFriendsIslandLikesOnceFollowsAndGoesHome()
	{
		UserState friend = Friend("Maple Isle", false);
		lock (Server) Me.InvitedBy = null;
		lock (Server) Me.Follows.Add(friend.UserId);
		Press(OpenIslandMenu("Maple Isle"), "VisitButton");
		// the island scene again, without the opening
		Assert.True(GameHost.RunUntil(() => FriendIslandController.In() && Application.loadedLevelName == "Island", 300));
		string mySave = SaveDataManager.GetSaveData();
		GameHost.RunFrames(30);

		UIController ui = UIController.sInstance;
		Assert.Equal("Maple Isle", Text(ui, "ExperienceGauge/FriendIslandBG/FriendName"));
		Assert.Equal(friend.UserId, FriendIslandController.GetFriendUserId());
		Assert.False(ui.m_PresentIcon.activeSelf);

		Press(ui, "LikeButton");
		Assert.True(GameHost.RunUntil(() => friend.LikeCount == 4 && ui.m_LikeButton.transform.Find("Like_After_Icon").gameObject.activeSelf, 300));
		Press(ui, "LikeButton");
		GameHost.RunFrames(30);
		Assert.Equal(4, friend.LikeCount);

		Assert.Equal(mySave, SaveDataManager.GetSaveData());
		Press(ui, "ReturnHome");
		// Home again, the friend list opens.
		Assert.True(GameHost.RunUntil(() => !FriendIslandController.In() && SaveDataManager.GetLoadFinishFlag(), 300));
		WaitOpened("DialogMoveFriendIsland");
	}

	// J5: a followed friend's island shows it followed on arrival; Like shows the server's new count on the HUD;
	// Favorite then offers to unfollow, and after that to follow again.
	[Fact]
	public void AFollowedFriendsIslandShowsItFollowedAndLikeShowsTheNewCount()
	{
		UserState friend = Friend("Cedar Isle");
		GameHost.Tap(GameObject.Find("UI/MoveFriendIsland"));
		WaitOpened("DialogMoveFriendIsland");
		MoveFriendIslandDialog list = Dialog<MoveFriendIslandDialog>("DialogMoveFriendIsland");
		FriendIslandIcon icon = null;
		Assert.True(GameHost.RunUntil(() => (icon = list.GetComponentsInChildren<FriendIslandIcon>().FirstOrDefault(i => i.Model != null && i.Model.friendDetail.name == "Cedar Isle")) != null, 300));
		GameHost.Tap(icon.transform.Find("IslandButton").gameObject);
		WaitOpened("DialogFriendIslandMenu");
		GameHost.Tap(Dialog<FriendIslandMenuDialog>("DialogFriendIslandMenu").transform.Find("VisitButton").gameObject);
		Assert.True(GameHost.RunUntil(() => FriendIslandController.In() && Application.loadedLevelName == "Island", 300));
		GameHost.RunFrames(30);

		UIController ui = UIController.sInstance;
		Assert.True(ui.m_FavoriteButton.transform.Find("Friend_After_Icon").gameObject.activeSelf);
		Assert.Equal("3", Text(ui, "LikeButton/Count"));
		GameHost.Tap(ui.m_LikeButton);
		Assert.True(GameHost.RunUntil(() => Text(ui, "LikeButton/Count") == "4", 300));
		Assert.Equal(4, friend.LikeCount);

		GameHost.Tap(ui.m_FavoriteButton);
		WaitOpened("DialogYesBack");
		GameHost.Tap(Dialog<DialogBase>("DialogYesBack").transform.Find("YesButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !Me.Follows.Contains(friend.UserId) && ui.m_FavoriteButton.transform.Find("Friend_Before_Icon").gameObject.activeSelf, 300));
		GameHost.RunFrames(30);
		GameHost.Tap(ui.m_FavoriteButton);
		SailorYesNoDialog sailor = null;
		Assert.True(GameHost.RunUntil(() => (sailor = UnityEngine.Object.FindObjectOfType<SailorYesNoDialog>()) != null, 60));
		GameHost.RunFrames(20);
		GameHost.Tap(sailor.transform.Find("YesButton").gameObject);
		Assert.True(GameHost.RunUntil(() => Me.Follows.Contains(friend.UserId), 300));
	}

	// J6: the friend-island menu removes a friend; the list reloads without it.
	[Fact]
	public void FriendIslandMenuRemovesAFriend()
	{
		UserState friend = Friend("Birch Isle");
		Press(OpenIslandMenu("Birch Isle"), "RemoveButton");
		WaitOpened("DialogYesBack");
		Press(Dialog<DialogBase>("DialogYesBack"), "YesButton");
		Assert.True(GameHost.RunUntil(() => !Me.Follows.Contains(friend.UserId) && Opened("DialogMoveFriendIsland"), 300));
		MoveFriendIslandDialog list = Dialog<MoveFriendIslandDialog>("DialogMoveFriendIsland");
		Assert.True(GameHost.RunUntil(() => list.GetComponentsInChildren<FriendIslandIcon>().All(i => i.Model == null || i.Model.friendDetail.userId != friend.UserId), 300));
	}

	static UpdateIslandNameDialog OpenIslandName(bool isSignUp)
	{
		UpdateIslandNameDialog.SetUp(isSignUp);
		UIController.OpenDialog("DialogIslandName");
		WaitOpened("DialogIslandName");
		return Dialog<UpdateIslandNameDialog>("DialogIslandName");
	}

	// J7: the island name is registered at sign-up and changed later; a random name is offered.
	[Fact]
	public void IslandNameIsRegisteredAndRenamed()
	{
		UpdateIslandNameDialog dialog = OpenIslandName(true);
		Assert.NotEqual(string.Empty, Text(dialog, "NameInputButton/Text"));
		Type(dialog, "NameInputButton", "Pine Isle");
		Press(dialog, "RegisterButton");
		Assert.True(GameHost.RunUntil(() => Me.IslandName == "Pine Isle" && !dialog.gameObject.activeSelf, 300));
		Assert.Equal("Pine Isle", PlayerController.sInstance.m_MyIslandInfo.friendDetail.name);

		dialog = OpenIslandName(false);
		Type(dialog, "NameInputButton", "Cedar Isle");
		Press(dialog, "RegisterButton");
		Assert.True(GameHost.RunUntil(() => Me.IslandName == "Cedar Isle" && !dialog.gameObject.activeSelf, 300));
	}

	// J7 checks: an empty name, one too long for the language (15 in English) and one holding " are refused.
	[Fact]
	public void IslandNameRefusesEmptyTooLongAndQuote()
	{
		UpdateIslandNameDialog dialog = OpenIslandName(true);
		Keyboard keyboard = dialog.transform.Find("NameInputButton").GetComponent<Keyboard>();
		foreach (string name in new[] { "", "Sixteen letters!", "Say \"hi\"" })
		{
			keyboard.InputText = name;
			Press(dialog, "RegisterButton");
			WaitOpened("DialogOk");
			Press(Dialog<DialogBase>("DialogOk"), "OkButton");
			WaitOpened("DialogIslandName");
		}
		GameHost.RunFrames(30);
		Assert.Equal("", Me.IslandName);
	}

	// J8: fireworks for friends to see are bought with coins; without enough coins nothing is bought.
	[Fact]
	public void FireworksAreBoughtWithCoinsAndRefusedWhenShort()
	{
		IslandDecoShopList shop = Resources.Load<IslandDecoShopList>("MasterData/IslandDecoShopList");
		IslandDecoShopList.InnerClass fireworks = shop.Param[1];
		PlayerController.AddMoney(fireworks.Price - PlayerController.GetMoney() - 1);
		UIController.OpenPreviewIslandDecoDialog(1, fireworks, null, null);
		WaitOpened("DialogPreviewIslandDeco");
		PreviewIslandDeco preview = Dialog<PreviewIslandDeco>("DialogPreviewIslandDeco");
		Press(preview, "ButtonOK");
		GameHost.RunFrames(30);
		Assert.Equal(0, Me.FireworksSeconds);
		Assert.Equal(fireworks.Price - 1, PlayerController.GetMoney());

		// The shortage notice, when there is one, is closed by the player.
		DialogBase front = Singleton<DialogManager>.I.ForefrontPanel;
		if (front != preview)
		{
			Press(front, "CloseButton");
			WaitOpened("DialogPreviewIslandDeco");
		}
		PlayerController.AddMoney(1);
		Press(preview, "ButtonOK");
		Assert.True(GameHost.RunUntil(() => !preview.gameObject.activeSelf, 300));
		Assert.Equal(1, Me.FireworksType);
		Assert.Equal(fireworks.TimeMin * 60, Me.FireworksSeconds);
		Assert.Equal(0, PlayerController.GetMoney());
		Assert.True(FriendIslandController.GetMyIslandFireworks().on);
	}
}
