using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials in the Boot scene as the start builds it: each starts where its trigger fires and
/// goes step by step; a button outside the current step is ignored; progress survives a reload;
/// the server's skip list skips a tutorial.
/// </summary>
public class TutorialTests
{
	// The boot as the start runs it on the data folder dir, then the player on the island with the
	// skip list loaded.
	static void Boot(string dir, System.Action<GameServer.ServerState> server = null)
	{
		GameHost.Begin(dir);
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
		Assert.True(GameHost.RunUntil(() => SaveDataManager.GetLoadFinishFlag() && TutorialSkipController.I.m_HasServerParamLoaded, 300));
		GameHost.RunFrames(5);
	}

	static TutorialBase Running(string name)
	{
		return TutorialController.sRunning.FirstOrDefault(t => t != null && t.Name == name);
	}

	// The caution of type opens as the game opens it and the player closes it.
	static void CloseCaution(bool emptyBait)
	{
		if (emptyBait) UIController.OpenCautionDialogOfEmptyBait(ItemList.FISHBAIT1);
		else UIController.OpenCautionDialogOfEmptyRod((ItemList)1320);
		GameObject caution = UIController._GetDialog("DialogCaution");
		Assert.True(GameHost.RunUntil(() => caution != null && caution.activeSelf, 60), "caution");
		// The scene's shutter, which the caution shows again on close (a scene link its view cannot hold).
		caution.GetComponent<CautionDialog>().m_Shutter = UIController.sInstance.GetComponentInChildren<ShutterParentManager>(true);
		ButtonManager close = caution.GetComponentsInChildren<ButtonManager>(true).First(b => b.name == "CloseButton");
		caution.GetComponent<CautionDialog>().ButtonReleased(close);
	}

	// The speech of the step shows; a tap closes it.
	static string TapSpeech()
	{
		Assert.True(GameHost.RunUntil(() => TutorialController.sInstance.GetSpeech() != null, 300), "speech");
		GameObject speech = TutorialController.sInstance.GetSpeech();
		string text = speech.transform.Find("Text").GetComponent<TextMesh>().text;
		GameHost.Tap(speech);
		GameHost.RunFrames(2);
		return text;
	}

	static int Progress(string name)
	{
		TutorialBase t = Running(name);
		Assert.NotNull(t);
		return (int)t.GetType().GetProperty("Progress").GetValue(t);
	}

	// Nothing runs on a first run; the empty-bait caution starts FishingLostBait, whose speech sends
	// the player to the bait factory; there the tutorial ends. The order tutorial starts after the
	// first fishing order and holds the order items while it runs.
	[Fact]
	public void TutorialsStartWhereTheirTriggersFireAndGoStepByStep()
	{
		Boot(TestWorld.Begin());
		GameHost.RunFrames(20);
		Assert.Empty(TutorialController.sRunning);
		Assert.False(TutorialController.IsTutorialEnd("FishingLostBait"));

		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		Assert.Equal(GameString.GetString("SPEECH_LOSTBAIT1"), TapSpeech());
		Assert.Equal(1, Progress("FishingLostBait"));
		Tutorial_FishingLostBait.OnTapBaitFactory();
		Assert.Equal(GameString.GetString("SPEECH_LOSTBAIT2"), TapSpeech());
		Assert.Null(Running("FishingLostBait"));
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));

		CloseCaution(false);
		Assert.True(GameHost.RunUntil(() => Running("FishingRepairRod") != null, 30));
		TapSpeech();
		Assert.Equal(1, Progress("FishingRepairRod"));
		Assert.True(UIController.sInstance.m_ShopIcon.transform.GetComponentsInChildren<Transform>().Any(t => t.name == "TutorialUIArrow"), "arrow on the shop button");

		Tutorial_FishingOrderComplete.OnFinishFishingOrder();
		Assert.True(GameHost.RunUntil(() => Running("FishingOrderComplete") != null, 30));
		Assert.True(TutorialController.PlayingOrderTutorial());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The explorer tutorial starts when the player reaches the cave's level (its broken cave on the
	// island); the fishery tutorial once the harbour is repaired.
	[Fact]
	public void ExplorerAndFisheryTutorialsStartWhereTheirPlacesOpen()
	{
		Boot(TestWorld.Begin());
		Assert.Null(Running("LetsExplorer"));
		Assert.Null(Running("LetsFishery"));
		PlayerController.sInstance.m_Level = 35;
		Assert.True(GameHost.RunUntil(() => Running("LetsExplorer") != null, 30));
		FisheryController.sInstance.UnlockFishing(true);
		Assert.True(GameHost.RunUntil(() => Running("LetsFishery") != null, 30));
	}

	// A button or event outside the current step changes nothing.
	[Fact]
	public void AButtonOutsideTheCurrentStepIsIgnored()
	{
		Boot(TestWorld.Begin());
		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		Tutorial_FishingLostBait.OnTapBaitFactory();	// while the speech shows
		Assert.Equal(0, Progress("FishingLostBait"));
		TapSpeech();
		TutorialController.OnTapButton(Tutorial.ButtonType.FACILITY_COOK);
		TutorialController.OnShopButtonReleased("ShopItemIcon", "WHEAT", true);
		TutorialController.OnPopUpClose(Tutorial.PopupType.HARVEST);
		Tutorial_LetsExplorer.OnTapBrokenExplorerCave();
		GameHost.RunFrames(5);
		Assert.Equal(1, Progress("FishingLostBait"));
	}

	// Left at the bait factory step, the tutorial resumes there after a reload, without its trigger.
	[Fact]
	public void ProgressSurvivesSaveAndLoad()
	{
		string dir = TestWorld.Begin();
		Boot(dir);
		CloseCaution(true);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		TapSpeech();
		Assert.Equal(1, Progress("FishingLostBait"));
		SaveDataManager.Save();
		PlayerPrefs.Save();

		Boot(dir);
		Assert.True(GameHost.RunUntil(() => Running("FishingLostBait") != null, 30));
		Assert.Equal(1, Progress("FishingLostBait"));
		Tutorial_FishingLostBait.OnTapBaitFactory();
		TapSpeech();
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));
	}

	// A tutorial on the server's skip list (-99999: every user) never runs and counts as done.
	[Fact]
	public void TheSkipListSkipsIt()
	{
		Boot(TestWorld.Begin(), s => s.TutorialSkips["FishingLostBait"] = new System.Collections.Generic.List<int> { -99999 });
		Assert.True(TutorialController.IsTutorialEnd("FishingLostBait"));
		Assert.False(TutorialController.IsTutorialEnd("FishingRepairRod"));
		CloseCaution(true);
		GameHost.RunFrames(30);
		Assert.Null(Running("FishingLostBait"));
		Assert.Null(TutorialController.sInstance.GetSpeech());
	}
}
