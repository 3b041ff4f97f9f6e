/*
 * Builds a dialog where the player types a numeric invite code into a NumberCode control and
 * submits it with the OK button. The code goes to the server through FriendEasyInvite. On success
 * the present list is re-requested; on failure the input is cleared and the failure text is shown.
 * An optional Action set through SetAction runs after the dialog has closed and been deactivated.
 */
using System;
using UnityEngine;

public class DialogInviteEasyInput : DialogBase
{
	private const int FriendMaxCount = 10;

	public GameObject m_AlreadyInputSerialGameObject;

	public TextMeshHelper m_AlreadyInputText;

	public TextMeshHelper m_FriendTitle;

	public TextMeshHelper m_FriendSubTitle;

	public NumberCode m_InputButton;

	public TextMeshHelper m_InputSubTitle;

	public TextMeshHelper m_InputAttentionText;

	public TextMeshHelper m_FailureText;

	private string m_InviteCode = string.Empty;

	/// <summary>
	/// Invoked once in FinishClose, after the GameObject has been deactivated; it is null unless
	/// SetAction was called.
	/// </summary>
	private Action action;

	public void SetAction(Action act)
	{
		action = act;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		case "BackButton":
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.OpenDialog("DialogCheckInviteMode", null);
			});
			break;
		case "OkButton":
			InputCheck();
			break;
		}
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}

	protected override void StartOpen()
	{
		TextSet();
		// The control is initialised here, and FinishOpen clears it again, so the dialog always
		// opens with an empty code.
		m_InputButton.initCode();
	}

	public void initComplete()
	{
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
		m_InputButton.GetComponent<NumberCode>().Clear();
	}

	protected override void Opened()
	{
		CheckTouch();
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
		if (action != null)
		{
			action();
			Debug.Log("Action");
		}
	}

	private void TextSet()
	{
		m_FriendTitle.SetTextByKeyString("NEW_FRIEND_INVITE_TITLE");
		if (m_FriendTitle != null)
		{
			m_FriendSubTitle.SetTextByKeyString("NEW_FRIEND_NUMBERINVITED_TEXT");
		}
		m_FailureText.SetTextByKeyString("INPUT_FAILURE");
		m_AlreadyInputText.SetTextByKeyString("ALREADY_INPUT_FRIEND_SERIAL");
	}

	/// <summary>
	/// The typed text is sent as-is, with no length or format check. The success and failure
	/// delegates run when the server answers, and the dialog stays open in both cases.
	/// </summary>
	private void InputCheck()
	{
		string text = m_InputButton.GetText();
		WebRequest.sInstance.FriendEasyInvite(text, delegate
		{
			WebRequest.sInstance.GetPresentList(null, null);
			Debug.Log("invite!!!");
		}, delegate
		{
			Debug.Log("failer");
			m_InputButton.Clear();
			m_FailureText.gameObject.SetActive(true);
		});
	}

	private void InputSccess()
	{
	}

	private void InputFailure()
	{
		m_InputButton.Clear();
		m_FailureText.gameObject.SetActive(false);
	}
}
