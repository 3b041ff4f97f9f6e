using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Dialogs opened by name through UIController (views in Resources/Dialog), run by engine frames.
/// </summary>
public class DialogTests
{
	public DialogTests()
	{
		TestWorld.Begin();
		PanelManager.ResetStaticValues();
		// The roots the dialog code finds: the UI camera (touch checks) and "UI" (dialogs' parent).
		var camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		new GameObject("UI");
	}

	static DialogManager Dialogs { get { return Singleton<DialogManager>.I; } }

	static T OpenAndWait<T>(string name) where T : DialogBase
	{
		UIController.OpenDialog(name);
		T dialog = UIController.GetDialog<T>(name);
		Assert.True(EngineHost.RunUntil(() => dialog.GetState() == PanelState.OPENED, 60));
		return dialog;
	}

	static void Press(DialogBase dialog, string button)
	{
		dialog.transform.Find(button).GetComponent<ButtonManager>().OnTouchEndCallBack();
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
		Assert.True(EngineHost.RunUntil(() => !dialog.gameObject.activeSelf, 60));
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
		Assert.True(EngineHost.RunUntil(() => !error.gameObject.activeSelf, 60));
		Assert.Same(ok, Dialogs.ForefrontPanel);
		Assert.Equal(PanelState.OPENED, ok.GetState());

		// After ClearStack nothing comes back when the front dialog closes.
		OpenAndWait<NetworkErrorDialog>("DialogNetworkError");
		Dialogs.ClearStack();
		Assert.False(Dialogs.HasOpenedDialog(ok));
		Press(error, "OkButton");
		Assert.True(EngineHost.RunUntil(() => !Dialogs.IsShowingDialog(), 60));
		Assert.Null(Dialogs.ForefrontPanel);
	}

	[Fact]
	public void NetworkErrorDialogShowsTheErrorLinesItWasGiven()
	{
		bool called = false;
		UIController.OpenNetworkErrorDialog(new List<string> { "E101", "Session expired" }, () => called = true);
		var error = UIController.GetDialog<NetworkErrorDialog>("DialogNetworkError");
		Assert.True(EngineHost.RunUntil(() => error.GetState() == PanelState.OPENED, 60));
		Assert.Equal("E101\nSession expired", error.transform.Find("Message").GetComponent<TextMesh>().text);

		// A second error while it shows changes nothing.
		UIController.OpenNetworkErrorDialog(new List<string> { "E999" });
		Assert.Equal("E101\nSession expired", error.transform.Find("Message").GetComponent<TextMesh>().text);

		Press(error, "OkButton");
		Assert.True(EngineHost.RunUntil(() => called, 60));
	}
}
