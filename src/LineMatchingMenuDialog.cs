using UnityEngine;

/// <summary>
/// The LINE friend matching menu ("DialogLineMatchingMenu"), opened when the game was started from a
/// LINE invitation: send the own invitation over LINE, go to the invite dialogs, or close (the
/// partner's token is then dropped).
/// </summary>
public class LineMatchingMenuDialog : DialogBase
{
	/// <summary>
	/// Set when the user id must be sent again the next time the menu opens.
	/// </summary>
	public static bool forceSetUserId = false;

	[SerializeField] TextMeshHelper m_CodeText;

	string m_InviteCode = string.Empty;

	protected override void StartOpen()
	{
		// The invitation carries the invite code the server keeps for this user.
		if (forceSetUserId || string.IsNullOrEmpty(m_InviteCode))
		{
			forceSetUserId = false;
			WebRequest.sInstance.GetFriendInviteInfo(result =>
			{
				m_InviteCode = result.inviteCode;
				if (m_CodeText != null)
				{
					m_CodeText.SetText(m_InviteCode);
				}
			});
		}
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
			case "LineButton":
				if (!string.IsNullOrEmpty(m_InviteCode))
				{
					Native.PostLine(string.Format(GameString.GetString("LINETEXT"), m_InviteCode), LINEMatching.GetInvitationUrl(m_InviteCode));
				}
				break;
			case "InviteButton":
				UIController.CloseDialog(name, () =>
				{
					UIController.OpenDialog("DialogCheckInviteMode");
				});
				break;
			case "CloseButton":
				LINEMatching.ClearPartnerLineToken();
				UIController.CloseDialog(name, null);
				break;
		}
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
