using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Dialogs opened by name through UIController (views in Resources/Dialog) on the island from the start's boot,
/// their buttons tapped by a finger.
/// </summary>
public class DialogTests : IDisposable
{
	public DialogTests()
	{
		GameHost.Begin(TestWorld.Begin());
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(GameHost.RunUntil(() => BootController.sInstance.m_opening == null && TouchController.m_TouchableFlag && Dialogs.ForefrontPanel == null, 600));
	}

	public void Dispose()
	{
		GameHost.End();
	}

	static DialogManager Dialogs { get { return Singleton<DialogManager>.I; } }

	static T OpenAndWait<T>(string name) where T : DialogBase
	{
		UIController.OpenDialog(name);
		T dialog = UIController.GetDialog<T>(name);
		Assert.True(GameHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 60));
		return dialog;
	}

	/// The player's finger on a button of a dialog, and a frame after.
	static void Press(DialogBase dialog, string button)
	{
		GameHost.Tap(dialog.transform.Find(button).gameObject);
		GameHost.Step();
	}

	static bool Front(string name)
	{
		DialogBase front = Dialogs.ForefrontPanel;
		return front != null && front.name == name && front.GetState() == PanelState.OPENED;
	}

	static void TapAndWait(GameObject button, string front)
	{
		GameHost.Tap(button);
		Assert.True(GameHost.RunUntil(() => Front(front), 90), front + " is not in front");
	}

	// B2, K1, L1: the shop opened and closed by taps leaves nothing that takes a tap; then Config, its help page and
	// the present box opened over it, each closed by its own close button, the one under it coming back.
	[Fact]
	public void ShopClosedThenConfigHelpAndPresentBoxCloseByTaps()
	{
		GameObject hudShop = GameObject.Find("UI/Shop/SHOP");
		GameHost.Tap(hudShop); // the first press after the boot only unblocks the HUD
		GameHost.RunFrames(5);
		TapAndWait(hudShop, "DialogSHOP");
		GameObject shop = UIController._GetDialog("DialogSHOP");
		GameHost.Tap(shop.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !Dialogs.IsShowingDialog(), 60));
		Assert.False(shop.activeSelf);

		TapAndWait(GameObject.Find("UI/Config"), "DialogConfig");
		Transform config = UIController._GetDialog("DialogConfig").transform;
		TapAndWait(config.Find("TopGroupUS/HelpButton").gameObject, "DialogWebView");
		GameObject web = UIController._GetDialog("DialogWebView");
		TapAndWait(web.transform.Find("CloseButton").gameObject, "DialogConfig");
		Assert.False(web.activeSelf);

		TapAndWait(config.Find("TopGroupUS/PresentBoxButton").gameObject, "DialogPresentBox");
		GameObject box = UIController._GetDialog("DialogPresentBox");
		TapAndWait(box.transform.Find("CloseButton").gameObject, "DialogConfig");
		Assert.False(box.activeSelf);
		GameHost.Tap(config.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntil(() => !Dialogs.IsShowingDialog(), 60));
		Assert.False(config.gameObject.activeSelf);
	}

	[Fact]
	public void DialogOpenedByNameShowsAndClosesByItsButton()
	{
		var dialog = OpenAndWait<YesNoDialog>("DialogYesNo");
		bool yes = false, no = false;
		dialog.SetAction(() => yes = true, () => no = true);
		Assert.True(dialog.IsShowing());
		Assert.Same(dialog, Dialogs.ForefrontPanel);

		Press(dialog, "NoButton");
		Assert.True(GameHost.RunUntil(() => !dialog.gameObject.activeSelf, 60));
		Assert.Null(Dialogs.ForefrontPanel);
		Assert.False(Dialogs.IsShowingDialog());
		Assert.True(no);
		Assert.False(yes);
	}

	[Fact]
	public void DialogInFrontRefusesOthersAndTheErrorDialogStacksOverIt()
	{
		var ok = OpenAndWait<OkDialog>("DialogOk");
		// Names without a rule of their own open only when no dialog is in front.
		UIController.OpenDialog("DialogYesNo");
		Assert.False(UIController.GetDialog<YesNoDialog>("DialogYesNo").gameObject.activeSelf);

		// The error dialog always opens; the OK dialog waits under it with its state kept.
		var error = OpenAndWait<NetworkErrorDialog>("DialogNetworkError");
		Assert.Same(error, Dialogs.ForefrontPanel);
		Assert.True(Dialogs.HasOpenedDialog(ok));
		Assert.True(ok.IsShowing());
		Press(error, "OkButton");
		Assert.True(GameHost.RunUntil(() => !error.gameObject.activeSelf, 60));
		Assert.Same(ok, Dialogs.ForefrontPanel);
		Assert.Equal(PanelState.OPENED, ok.GetState());

		// After ClearStack nothing comes back when the front dialog closes.
		OpenAndWait<NetworkErrorDialog>("DialogNetworkError");
		Dialogs.ClearStack();
		Assert.False(Dialogs.HasOpenedDialog(ok));
		Press(error, "OkButton");
		Assert.True(GameHost.RunUntil(() => !Dialogs.IsShowingDialog(), 60));
		Assert.Null(Dialogs.ForefrontPanel);
	}

	[Fact]
	public void NetworkErrorDialogShowsTheErrorLinesItWasGiven()
	{
		bool called = false;
		UIController.OpenNetworkErrorDialog(new List<string> { "E101", "Session expired" }, () => called = true);
		var error = UIController.GetDialog<NetworkErrorDialog>("DialogNetworkError");
		Assert.True(GameHost.RunUntil(() => error.GetState() == PanelState.OPENED, 60));
		Assert.Equal("E101\nSession expired", error.transform.Find("Message").GetComponent<TextMesh>().text);

		// A second error while it shows changes nothing.
		UIController.OpenNetworkErrorDialog(new List<string> { "E999" });
		Assert.Equal("E101\nSession expired", error.transform.Find("Message").GetComponent<TextMesh>().text);

		Press(error, "OkButton");
		Assert.True(GameHost.RunUntil(() => called, 60));
	}
}
