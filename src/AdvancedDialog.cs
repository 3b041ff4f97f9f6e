using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The advanced account ("DialogAdvanced", from the config's Advanced button): creates an account
/// (e-mail, password and its confirmation, secret question and answer) that the island's backups
/// belong to, or signs in with e-mail and password and restores that account's island on this phone.
/// </summary>
public class AdvancedDialog : DialogBase
{
	public Keyboard m_Email;

	public Keyboard m_Password;

	public Keyboard m_ConfirmPassword;

	/// <summary>
	/// The number of the secret question.
	/// </summary>
	public Keyboard m_SecretQuestionType;

	public Keyboard m_SecretQuestionAnswer;

	protected override void StartOpen()
	{
		m_Email.Clear();
		m_Password.Clear();
		m_ConfirmPassword.Clear();
		m_SecretQuestionType.Clear();
		m_SecretQuestionAnswer.Clear();
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "Email":
		case "Password":
		case "ConfirmPassword":
		case "SecretQuestionType":
		case "SecretQuestionAnswer":
			// A field's button is the object of its keyboard.
			iButton.GetComponent<Keyboard>().Open(null);
			break;
		case "CreateButton":
			GameController.CreateAdvancedAccount(m_Email.GetText(), m_Password.GetText(), m_ConfirmPassword.GetText(), m_SecretQuestionType.GetText(), m_SecretQuestionAnswer.GetText(), delegate
			{
				UIController.OpenOkDialogStartCoroutine(string.Empty, GameString.GetString("ADVANCED_CREATE_SUCCESS"), null, this, false);
				UIController.CloseDialog(name, null);
			});
			break;
		case "RestoreButton":
			GameController.AuthAdvancedAccount(m_Email.GetText(), m_Password.GetText(), OnRestored, OnRestoreFailed);
			break;
		case "CloseButton":
			UIController.CloseDialog(name, null);
			break;
		}
	}

	/// <summary>
	/// The restored island is in the save: the island running now must not be saved over it, so a
	/// game that has loaded its island ends once the player has read the message (the next start
	/// loads the restored one).
	/// </summary>
	void OnRestored()
	{
		bool inGame = SaveDataManager.GetLoadFinishFlag();
		SaveDataManager.LoadFinishFlag = false;
		UIController.CloseDialog(name, null);
		UIController.OpenOkDialogStartCoroutine(string.Empty, GameString.GetString("ADVANCED_RESTORE_SUCCESS"), delegate
		{
			if (inGame)
			{
				Native.ProcessKillCommit();
			}
		}, this, false);
	}

	/// <summary>
	/// errors: the server's error lines, or null when the request itself failed.
	/// </summary>
	void OnRestoreFailed(List<string> errors)
	{
		UIController.OpenNetworkErrorDialog(errors);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
