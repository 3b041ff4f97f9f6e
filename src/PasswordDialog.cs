/*
 * Asks the player for a password, posts it to the server's check endpoint, and on an "OK" status
 * closes the dialog and runs the callback set by SetAction. A wrong password shows an error dialog
 * and leaves this dialog open, and a request failure shows the network error dialog. Both outcomes
 * are sent as page-view and log events.
 */
using System;
using UnityEngine;

public class PasswordDialog : DialogBase
{
	public Keyboard m_Password;

	/// <summary>
	/// Callback run after a successful check; it may stay null.
	/// </summary>
	private Action action;

	public void SetAction(Action act)
	{
		this.action = act;
	}

	protected override void StartOpen()
	{
		// Clears the field on every opening so an earlier entry is never resubmitted.
		this.m_Password.Clear();
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		Debug.Log("RELEASED BUTTON : " + iButton.name);
		string name = iButton.name;
		switch (name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			return;
		case "InputPassword":
			// The keyboard callback is empty; the typed text is read later through GetText when OK
			// is pressed.
			this.m_Password.Open(delegate(Keyboard.RESULT result, string text)
			{
			});
			return;
		case "OKButton":
			this.CheckPassword();
			return;
		}
	}

	private void CheckPassword()
	{
		HTTPRequest2 httpRequest = Singleton<HTTPRequest2>.I;
		string url = "/usersetting/checkpassword";
		string[] postParams = HTTP.MakePostParams2(new string[]
		{
			"nowpassword",
			this.m_Password.GetText()
		});
		httpRequest.RequestAPI<UserSettingCheckPasswordModel>(url, postParams, delegate(UserSettingCheckPasswordModel result)
		{
			Debug.Log("result:" + result);
			// Only an exact "OK" status counts as success; any other status is treated as a wrong
			// password.
			if (result.status.CompareTo("OK") == 0)
			{
				Native.TrackPageView("/InputPasswordSccess");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/InputPasswordSccess", null) + "]");
				this.CheckSuccess();
			}
			else
			{
				UIController.OpenOkDialogStartCoroutine(null, GameString.GetString("SAFETY_ERROR_PASSWORD_COMPARE", false, true), null, null, false);
				Native.TrackPageView("/InputPasswordFailure");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/InputPasswordFailure", null) + "]");
			}
		}, delegate
		{
			UIController.OpenNetworkErrorDialog(null, null);
		}, null, true);
	}

	private void CheckSuccess()
	{
		// The dialog is closed before the callback runs, so the callback can open other dialogs.
		UIController.CloseDialog(base.name, null);
		if (this.action != null)
		{
			this.action();
		}
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		this.CheckTouch();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		base.gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
