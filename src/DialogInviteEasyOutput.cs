/*
 * Builds a dialog that shows a one-time invite code fetched from the server, with "-----"
 * displayed until the reply arrives. FinishOpen starts a frame-by-frame countdown. When it reaches
 * the lifetime, the timeout dialog opens. The lifetime defaults to 180 seconds and is replaced by
 * the server's lifeTime once the reply comes in.
 */
using System;
using System.Collections;
using UnityEngine;

public class DialogInviteEasyOutput : DialogBase
{
	public GameObject m_AlreadyInputSerialGameObject;

	public TextMeshHelper m_AlreadyInputText;

	public TextMeshHelper m_FriendTitle;

	public TextMeshHelper m_FriendSubTitle;

	public TextMeshHelper m_FriendEasyCodeText;

	private InviteDialogManager m_Parent;

	private OneTimePassInfoModel m_OneTimePassInfo;

	private float m_LifeTime = 180f;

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
				UIController.OpenDialog("DialogCheckInviteMethod", null);
			});
			break;
		}
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}

	protected override void StartOpen()
	{
		m_FriendEasyCodeText.SetText("-----");
		GetOneTimePass();
	}

	public void initComplete()
	{
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
		// Started by name, so renaming the SetTimer method breaks this call without a compile
		// error.
		StartCoroutine("SetTimer");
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
	}

	public void GetOneTimePass()
	{
		WebRequest.sInstance.GetOneTimePassInfo(delegate(OneTimePassInfoModel result)
		{
			m_OneTimePassInfo = result;
			m_FriendEasyCodeText.SetText(result.inviteCode);
			m_LifeTime = result.lifeTime;
		});
	}

	private IEnumerator SetTimer()
	{
		float t = 0f;
		// m_LifeTime is reread every frame, so a server reply arriving mid-countdown changes the
		// deadline. For example, with 10 seconds elapsed, a lifeTime of 60 ends the loop 50
		// seconds later.
		while (t < m_LifeTime)
		{
			t += Time.deltaTime;
			yield return null;
		}
		Debug.Log("timeout");
		UIController.OpenInviteDialogStartCoroutine("DialogTimeoutRetry", string.Empty, null, null, false);
	}
}
