/*
 * Runs a settings dialog with three pages. The top page holds toggles and links, in a JP or non-JP
 * layout chosen by Property.IsJP; the other two are a stopper result page and a security password
 * page. m_PageType records which page shows so the back button can return to the top. Each toggle
 * flips its button and writes the new state to PrefsAccessor through SaveButtonState; the stopper
 * and security options also call a server API. m_SecurityError marks a security toggle the server
 * has not yet accepted, and leaving that page by Back or Close reverses it. StartOpen reloads
 * every toggle from saved preferences, so each opening starts on the top page.
 */
using System;
using System.Collections;
using UnityEngine;

public class ConfigDialog : DialogBase
{
	/// <summary>
	/// m_PageType takes TOP, STOPPER or SECURITY here; BackButtonLogic does nothing for any other
	/// value.
	/// </summary>
	public enum PageType
	{
		TOP,
		STOPPER,
		SECURITY,
		NONE
	}

	public OnOffButton m_SEButton;

	public OnOffButton m_BGMButton;

	public OnOffButton m_PushButton;

	public OnOffButton m_StopperButton;

	public OnOffButton m_SecurityButton;

	public OnOffButton m_SNSButton;

	/// <summary>
	/// The SE, BGM and push buttons each have a US-suffixed twin. The handlers toggle both twins
	/// but save only the plain button's state, so the two must start equal. ResetUI makes sure of
	/// this by loading both from the same preference.
	/// </summary>
	public OnOffButton m_SEButtonUS;

	public OnOffButton m_BGMButtonUS;

	public OnOffButton m_PushButtonUS;

	public GameObject m_BackButton;

	public GameObject m_TopGroup;

	public GameObject m_TopGroupUS;

	public GameObject m_StopperOnMessage;

	public GameObject m_StopperOffMessage;

	public GameObject m_SecurityGroup;

	public GameObject m_DetailText;

	public GameObject m_InputPasswordGroup;

	public GameObject m_SetPasswordGroup;

	public GameObject m_InputErrorText;

	public GameObject m_SetErrorText;

	public GameObject m_SecurityOnMessage;

	public GameObject m_SecurityOffMessage;

	public GameObject m_PresentBoxButton;

	public GameObject m_PresentBoxButtonUS;

	public Keyboard m_NewPassword;

	public Keyboard m_ConfirmPassword;

	public Keyboard m_InputPassword;

	/// <summary>
	/// ResetUI sets this to TOP. It becomes STOPPER or SECURITY when the top group is hidden for a
	/// sub-page, and BackButtonLogic branches on it.
	/// </summary>
	private ConfigDialog.PageType m_PageType;

	/// <summary>
	/// Holds the keyboard being edited until its result callback clears it.
	/// </summary>
	private Keyboard m_CurrentKeyboard;

	/// <summary>
	/// Raised by every security toggle and cleared only when the server accepts the change. While
	/// it is true, Back and Close flip the security button back and rewrite the saved flag.
	/// </summary>
	private bool m_SecurityError;

	public GameObject m_SerialButton;

	public GameObject m_AchievementButton;

	public GameObject m_AdvancedButton;

	public GameObject m_AdvancedButtonUS;

	public GameObject m_ParentSprite;

	public GameObject m_TitleSprite;

	protected override void StartOpen()
	{
		this.ResetUI();
		// The advanced buttons are shown only from this callback, once the status reply arrives.
		WebRequest.sInstance.GetAdvancedStatus(new Action<AdvancedModel>(delegate(AdvancedModel advancedModel)
		{
			this.AdvancedButtonCheck(advancedModel);
		}), true);
		// For any language index other than 0 the parent and title sprites are hidden. The null
		// checks let layouts without these sprites open.
		if (Property.LanguageIndex != 0)
		{
			if (this.m_ParentSprite != null)
			{
				this.m_ParentSprite.SetActive(false);
			}
			if (this.m_TitleSprite != null)
			{
				this.m_TitleSprite.SetActive(false);
			}
		}
		this.SetSNSButton();
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		base.CheckTouch();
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

	public void ButtonPressed(ButtonManager iButton)
	{
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string name = iButton.name;
		switch (name)
		{
		case "BackButton":
			this.BackButtonLogic();
			break;
		case "CloseButton":
			// Reverses an unaccepted security toggle before closing, so the button and its saved
			// flag return to their state before the toggle.
			if (this.m_SecurityError)
			{
				this.m_SecurityButton.toggle();
				PrefsAccessor.SetUseSecurity(this.m_SecurityButton.m_IsOn);
			}
			UIController.CloseDialog(base.name, null);
			break;
		case "SEButton":
			Native.TrackPageView("/Config/SE");
			this.m_SEButton.toggle();
			this.m_SEButtonUS.toggle();
			this.SaveButtonState(this.m_SEButton);
			break;
		case "BGMButton":
			Native.TrackPageView("/Config/BGM");
			this.m_BGMButton.toggle();
			this.m_BGMButtonUS.toggle();
			this.SaveButtonState(this.m_BGMButton);
			break;
		case "PushButton":
			Native.TrackPageView("/Config/Notification");
			this.m_PushButton.toggle();
			this.m_PushButtonUS.toggle();
			this.SaveButtonState(this.m_PushButton);
			break;
		case "StopperButton":
			// The preference is saved before the server call. SaveStopperStatus flips both back if
			// the server answers with an error code.
			this.m_StopperButton.toggle();
			this.SaveButtonState(this.m_StopperButton);
			this.SaveStopperStatus();
			break;
		case "SNSButton":
			this.m_SNSButton.toggle();
			this.SaveButtonState(this.m_SNSButton);
			// An SNS change also refreshes the share icon through UIController.
			UIController.sInstance.UpdateActiveShareIcon();
			break;
		case "SecurityButton":
			Native.TrackPageView("/Config/Security");
			// The page view is always tracked, but the server log is sent only inside the game
			// scene. The link buttons below follow the same pattern.
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/Security", null) + "]");
			}
			// The toggle takes effect before the server confirms it. So m_SecurityError is raised
			// at once and cleared only by a successful response in SaveSecurityStatus.
			this.m_SecurityButton.toggle();
			this.m_SecurityError = true;
			// Turning security on shows the set-password form with its new and confirm fields.
			// Turning it off shows the current-password form. Both lead to the SECURITY page.
			if (this.m_SecurityButton.m_IsOn)
			{
				this.m_TopGroup.SetActive(false);
				this.m_TopGroupUS.SetActive(false);
				this.m_BackButton.SetActive(true);
				this.m_SecurityGroup.SetActive(true);
				this.m_SecurityOnMessage.SetActive(false);
				this.m_SecurityOffMessage.SetActive(false);
				this.m_DetailText.SetActive(true);
				this.m_InputPasswordGroup.SetActive(false);
				this.m_SetPasswordGroup.SetActive(true);
				this.m_SetErrorText.SetActive(false);
				this.m_PageType = ConfigDialog.PageType.SECURITY;
			}
			else
			{
				this.m_TopGroup.SetActive(false);
				this.m_TopGroupUS.SetActive(false);
				this.m_BackButton.SetActive(true);
				this.m_SecurityGroup.SetActive(true);
				this.m_SecurityOnMessage.SetActive(false);
				this.m_SecurityOffMessage.SetActive(false);
				this.m_DetailText.SetActive(false);
				this.m_SetPasswordGroup.SetActive(false);
				this.m_InputPasswordGroup.SetActive(true);
				this.m_InputErrorText.SetActive(false);
				this.m_PageType = ConfigDialog.PageType.SECURITY;
			}
			// Clears all three password fields so text from an earlier visit is not sent again.
			this.InputAreaReset();
			break;
		case "NewPassword":
			this.m_CurrentKeyboard = this.m_NewPassword.GetComponent<Keyboard>();
			// The result text is not copied here; SaveSecurityStatus reads each field's text
			// itself with GetText.
			this.m_CurrentKeyboard.Open(delegate(Keyboard.RESULT result, string text)
			{
				this.m_CurrentKeyboard = null;
			});
			break;
		case "ConfirmPassword":
			this.m_CurrentKeyboard = this.m_ConfirmPassword.GetComponent<Keyboard>();
			this.m_CurrentKeyboard.Open(delegate(Keyboard.RESULT result, string text)
			{
				this.m_CurrentKeyboard = null;
			});
			break;
		case "InputPassword":
			this.m_CurrentKeyboard = this.m_InputPassword.GetComponent<Keyboard>();
			this.m_CurrentKeyboard.Open(delegate(Keyboard.RESULT result, string text)
			{
				this.m_CurrentKeyboard = null;
			});
			break;
		// Both buttons submit the same way; SaveSecurityStatus chooses set or reset from the
		// security button's current state.
		case "OKButton":
			this.SaveSecurityStatus();
			break;
		case "SetPasswordButton":
			this.SaveSecurityStatus();
			break;
		case "UseButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/terms", null) + "]");
			}
			Native.TrackPageView("/Config/terms");
			UIController.OpenWebView("/help/terms");
			break;
		case "RubyButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/termsgold", null) + "]");
			}
			Native.TrackPageView("/Config/termsgold");
			UIController.OpenWebView("/help/termsgold");
			break;
		case "PrivacyButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/privacy", null) + "]");
			}
			Native.TrackPageView("/Config/privacy");
			Native.OpenURL("http://app-maker.example/app/privacypolicy/hoshinyan/en.html");
			break;
		case "TokuteiButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/commercialtransactions", null) + "]");
			}
			Native.TrackPageView("/Config/commercialtransactions");
			UIController.OpenWebView("/help/commercialtransactions");
			break;
		case "ShikinButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/paymenthelp", null) + "]");
			}
			Native.TrackPageView("/Config/paymenthelp");
			UIController.OpenWebView("/help/paymenthelp");
			break;
		case "HelpButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/inquiry", null) + "]");
			}
			Native.TrackPageView("/Config/inquiry");
			UIController.OpenWebView("/help/inquiry");
			break;
		case "LicenseButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/license", null) + "]");
			}
			Native.TrackPageView("/Config/license");
			UIController.OpenWebView("/help/license");
			break;
		case "ItemizeButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/havingruby", null) + "]");
			}
			Native.TrackPageView("/Config/havingruby");
			UIController.OpenWebView("/help/havingruby");
			break;
		case "PresentBoxButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/PresentBoxButton", null) + "]");
			}
			Native.TrackPageView("/Config/PresentBoxButton");
			// The present box opens only after the list request succeeds, and the fetched list is
			// not passed to it. A failed request shows the network error dialog instead.
			WebRequest.sInstance.GetPresentList(delegate(PresentListModel result)
			{
				UIController.OpenDialog("DialogPresentBox", null);
			}, delegate
			{
				UIController.OpenNetworkErrorDialog(null, null);
			});
			break;
		case "SerialButton":
			if (GameController.IsInGameScene())
			{
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/Config/SerialButton", null) + "]");
			}
			Native.TrackPageView("/Config/SerialButton");
			UIController.OpenDialog("DialogSerialInput", null);
			break;
		case "AdvancedButton":
			UIController.OpenDialog("DialogAdvanced", null);
			break;
		case "AchievementButton":
			// Waits one second before showing achievements when auto-login is not enabled, and
			// uses a zero-second wait otherwise.
			if (!Singleton<GameService>.I.IsAutoLoginEnable())
			{
				base.StartCoroutine(this._ShowAchievements(1f));
			}
			else
			{
				base.StartCoroutine(this._ShowAchievements(0f));
			}
			break;
		}
	}

	/// <summary>
	/// Waits, then asks GameService to show achievements. It runs as this dialog's coroutine, so
	/// Unity stops it if the object is deactivated first.
	/// </summary>
	private IEnumerator _ShowAchievements(float waitTimeSec)
	{
		yield return new WaitForSeconds(waitTimeSec);
		Singleton<GameService>.I.ShowAchievements();
		yield break;
	}

	/// <summary>
	/// The stopper button already holds its new state here: off calls the reset endpoint and on
	/// calls the set endpoint. On success the top group gives way to the matching on or off message
	/// page. An error code flips the button and its saved flag back. A network failure only shows
	/// the error dialog and leaves both as toggled.
	/// </summary>
	private void SaveStopperStatus()
	{
		if (!this.m_StopperButton.m_IsOn)
		{
			Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/resetstopper", new APISuccess<UserSettingResModel>(delegate(UserSettingResModel result)
			{
				if (result.GetErrorCode() == ErrorCode.NON_ERROR)
				{
					this.m_TopGroup.SetActive(false);
					this.m_TopGroupUS.SetActive(false);
					this.m_BackButton.SetActive(true);
					this.m_StopperOffMessage.SetActive(true);
					this.m_PageType = ConfigDialog.PageType.STOPPER;
				}
				else
				{
					this.m_StopperButton.toggle();
					PrefsAccessor.SetUseStopper(this.m_StopperButton.m_IsOn);
				}
			}), delegate
			{
				UIController.OpenNetworkErrorDialog(null, null);
			}, null, true);
		}
		else
		{
			Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/setstopper", new APISuccess<UserSettingResModel>(delegate(UserSettingResModel result)
			{
				if (result.GetErrorCode() == ErrorCode.NON_ERROR)
				{
					this.m_TopGroup.SetActive(false);
					this.m_TopGroupUS.SetActive(false);
					this.m_BackButton.SetActive(true);
					this.m_StopperOnMessage.SetActive(true);
					this.m_PageType = ConfigDialog.PageType.STOPPER;
				}
				else
				{
					this.m_StopperButton.toggle();
					PrefsAccessor.SetUseStopper(this.m_StopperButton.m_IsOn);
				}
			}), delegate
			{
				UIController.OpenNetworkErrorDialog(null, null);
			}, null, true);
		}
	}

	/// <summary>
	/// Off means security is being turned off, so the current password goes to the reset endpoint;
	/// on sends the new and confirmation passwords to the set endpoint. Success clears
	/// m_SecurityError, hides the form, shows the matching message and saves the flag again. An
	/// error code keeps m_SecurityError set and shows the password error dialog, leaving the form
	/// open for another try.
	/// </summary>
	private void SaveSecurityStatus()
	{
		if (!this.m_SecurityButton.m_IsOn)
		{
			// The array pairs each field name with the text from its keyboard.
			Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/resetpassword", HTTP.MakePostParams2(new string[]
			{
				"nowpassword",
				this.m_InputPassword.GetText()
			}), new APISuccess<UserSettingResModel>(delegate(UserSettingResModel result)
			{
				if (result.GetErrorCode() == ErrorCode.NON_ERROR)
				{
					this.m_SecurityError = false;
					this.m_InputPasswordGroup.SetActive(false);
					this.m_SecurityOnMessage.SetActive(false);
					this.m_SecurityOffMessage.SetActive(true);
					this.SaveButtonState(this.m_SecurityButton);
				}
				else
				{
					this.m_SecurityError = true;
					base.StartCoroutine(UIController.OpenOkDialog(string.Empty, GameString.GetString("OPTION_SAFETY_PASSERROR", false, true), null, null, false));
				}
			}), delegate
			{
				UIController.OpenNetworkErrorDialog(null, null);
			}, null, true);
		}
		else
		{
			Singleton<HTTPRequest2>.I.RequestAPI<UserSettingResModel>("/usersetting/setpassword", HTTP.MakePostParams2(new string[]
			{
				"newpassword",
				this.m_NewPassword.GetText(),
				"confirmpassword",
				this.m_ConfirmPassword.GetText()
			}), new APISuccess<UserSettingResModel>(delegate(UserSettingResModel result)
			{
				if (result.GetErrorCode() == ErrorCode.NON_ERROR)
				{
					this.m_SecurityError = false;
					this.m_SetPasswordGroup.SetActive(false);
					this.m_SecurityOnMessage.SetActive(true);
					this.m_SecurityOffMessage.SetActive(false);
					this.SaveButtonState(this.m_SecurityButton);
				}
				else
				{
					this.m_SecurityError = true;
					base.StartCoroutine(UIController.OpenOkDialog(string.Empty, GameString.GetString("OPTION_SAFETY_PASSERROR", false, true), null, null, false));
				}
			}), delegate
			{
				UIController.OpenNetworkErrorDialog(null, null);
			}, null, true);
		}
	}

	/// <summary>
	/// Returns to the TOP page with the sub-page messages and security group hidden, then reloads
	/// every toggle from its preference. Property.IsJP decides which top group shows.
	/// </summary>
	private void ResetUI()
	{
		this.m_PageType = ConfigDialog.PageType.TOP;
		this.m_SecurityError = false;
		this.m_BackButton.SetActive(false);
		this.m_StopperOnMessage.SetActive(false);
		this.m_StopperOffMessage.SetActive(false);
		this.m_SecurityGroup.SetActive(false);
		this.m_TopGroup.SetActive(Property.IsJP());
		this.m_TopGroupUS.SetActive(!Property.IsJP());
		this.SetOnOffButtonBySaveData(this.m_SEButton);
		this.SetOnOffButtonBySaveData(this.m_BGMButton);
		this.SetOnOffButtonBySaveData(this.m_PushButton);
		this.SetOnOffButtonBySaveData(this.m_SEButtonUS);
		this.SetOnOffButtonBySaveData(this.m_BGMButtonUS);
		this.SetOnOffButtonBySaveData(this.m_PushButtonUS);
		this.SetOnOffButtonBySaveData(this.m_StopperButton);
		this.SetOnOffButtonBySaveData(this.m_SecurityButton);
		this.SetOnOffButtonBySaveData(this.m_SNSButton);
		// The present box and achievement buttons show only when a UIController instance exists;
		// the serial button shows either way.
		if (UIController.sInstance != null)
		{
			this.m_PresentBoxButton.SetActive(true);
			this.m_PresentBoxButtonUS.SetActive(true);
			this.m_AchievementButton.SetActive(true);
		}
		else
		{
			this.m_PresentBoxButton.SetActive(false);
			this.m_PresentBoxButtonUS.SetActive(false);
			this.m_AchievementButton.SetActive(false);
		}
		this.m_SerialButton.SetActive(true);
	}

	private void InputAreaReset()
	{
		this.m_NewPassword.Clear();
		this.m_ConfirmPassword.Clear();
		this.m_InputPassword.Clear();
	}

	/// <summary>
	/// A button whose type is not listed is left untouched rather than forced off.
	/// </summary>
	private void SetOnOffButtonBySaveData(OnOffButton button)
	{
		bool isOn = false;
		switch (button.m_ButtonType)
		{
		case OnOffButton.ButtonType.SE:
			isOn = PrefsAccessor.GetUseSE();
			break;
		case OnOffButton.ButtonType.BGM:
			isOn = PrefsAccessor.GetUseBGM();
			break;
		case OnOffButton.ButtonType.PUSH:
			isOn = PrefsAccessor.GetUsePush();
			break;
		case OnOffButton.ButtonType.SECURITY:
			isOn = PrefsAccessor.GetUseSecurity();
			break;
		case OnOffButton.ButtonType.STOPPER:
			isOn = PrefsAccessor.GetUseStopper();
			break;
		case OnOffButton.ButtonType.SNS:
			isOn = PrefsAccessor.GetUseSNS();
			break;
		default:
			return;
		}
		this.SetOnOffButton(button, isOn);
	}

	private void SetOnOffButton(OnOffButton button, bool isOn)
	{
		if (isOn)
		{
			button.On();
		}
		else
		{
			button.Off();
		}
	}

	/// <summary>
	/// Writes the button's current state to its preference. Only the BGM case also tells
	/// SoundManager to apply the change at once. Types not listed are ignored.
	/// </summary>
	private void SaveButtonState(OnOffButton button)
	{
		switch (button.m_ButtonType)
		{
		case OnOffButton.ButtonType.SE:
			PrefsAccessor.SetUseSE(button.m_IsOn);
			break;
		case OnOffButton.ButtonType.BGM:
			PrefsAccessor.SetUseBGM(button.m_IsOn);
			EL_Singleton<SoundManager>.GetInstance().BGM_Config_Controll();
			break;
		case OnOffButton.ButtonType.PUSH:
			PrefsAccessor.SetUsePush(button.m_IsOn);
			break;
		case OnOffButton.ButtonType.SECURITY:
			PrefsAccessor.SetUseSecurity(button.m_IsOn);
			break;
		case OnOffButton.ButtonType.STOPPER:
			PrefsAccessor.SetUseStopper(button.m_IsOn);
			break;
		case OnOffButton.ButtonType.SNS:
			PrefsAccessor.SetUseSNS(button.m_IsOn);
			break;
		}
	}

	/// <summary>
	/// From STOPPER or SECURITY this returns to the top group of the current layout; from TOP it
	/// closes the dialog.
	/// </summary>
	private void BackButtonLogic()
	{
		if (this.m_PageType == ConfigDialog.PageType.STOPPER)
		{
			this.m_StopperOnMessage.SetActive(false);
			this.m_StopperOffMessage.SetActive(false);
			this.m_BackButton.SetActive(false);
			this.m_TopGroup.SetActive(Property.IsJP());
			this.m_TopGroupUS.SetActive(!Property.IsJP());
		}
		else if (this.m_PageType == ConfigDialog.PageType.SECURITY)
		{
			// This is the same undo the close button does: an unaccepted security toggle is
			// reversed before leaving the page.
			if (this.m_SecurityError)
			{
				this.m_SecurityButton.toggle();
				PrefsAccessor.SetUseSecurity(this.m_SecurityButton.m_IsOn);
			}
			this.m_SecurityError = false;
			this.m_SecurityGroup.SetActive(false);
			this.m_BackButton.SetActive(false);
			this.m_TopGroup.SetActive(Property.IsJP());
			this.m_TopGroupUS.SetActive(!Property.IsJP());
		}
		else if (this.m_PageType == ConfigDialog.PageType.TOP)
		{
			UIController.CloseDialog(base.name, null);
		}
	}

	public void SerialButtonOn()
	{
		this.m_SerialButton.SetActive(true);
	}

	/// <summary>
	/// The advanced buttons appear when isNotOpen is false. Separately, a returned guest user
	/// replaces the stored user id and sets the advanced preference.
	/// </summary>
	public void AdvancedButtonCheck(AdvancedModel advancedModel)
	{
		if (!advancedModel.isNotOpen)
		{
			this.AdvancedButtonOn();
		}
		if (advancedModel.guestUser != null)
		{
			PlayerController.SetUserId(advancedModel.guestUser.userId);
			PrefsAccessor.SetAdvanced(true);
		}
	}

	public void AdvancedButtonOn()
	{
		this.m_AdvancedButton.SetActive(true);
		this.m_AdvancedButtonUS.SetActive(true);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}

	/// <summary>
	/// An SNS function recorded in preferences but not yet unlocked is first added to the unlocked
	/// set. The button then shows only when a player instance exists, the level is at or above
	/// TWEET_UNLOCK_LEVEL and the function is unlocked. Without a FunctionController its visibility
	/// is left as it was.
	/// </summary>
	private void SetSNSButton()
	{
		if (FunctionController.I != null)
		{
			if (!FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER) && FunctionController.I.HasPrefsAccessorFunction(FunctionType.SNS_TWITTER))
			{
				FunctionController.I.AddUnlockedFunction(FunctionType.SNS_TWITTER);
			}
			this.m_SNSButton.gameObject.SetActive(PlayerController.sInstance != null && PlayerController.GetLevel() >= ScreenShotAction.TWEET_UNLOCK_LEVEL && FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER));
		}
	}
}
