/*
 * Builds the main invite dialog, which has one button for inviting others and one for entering an
 * invite received from someone else. StartOpen first shows placeholder state: a count of 0, the
 * invite button forced on, and the entry button disabled. It then asks the server for the player's
 * invite info. The server callback stores that model and hands the code and model to the parent
 * InviteDialogManager. It also fills in the ruby count and the remaining invites, and re-enables
 * the entry button unless the player has already been invited. Each button closes this dialog
 * first and opens the next one from the close callback.
 */
using System;
using UnityEngine;

public class DialogInvite : DialogBase
{
	/// <summary>
	/// Sprite tint for a greyed-out button, used by CheckUserLevel and by the already-invited
	/// branch of the server callback.
	/// </summary>
	public readonly Color DISABLED_COLOR = new Color32 (230, 230, 230, byte.MaxValue);

	public readonly Color ENABLED_COLOR = new Color32 (byte.MaxValue, 207, 0, byte.MaxValue);

	public readonly Color TEXT_COLOR = new Color32 (98, 81, 58, byte.MaxValue);

    public const int USER_LEVEL_CREATE_FRIEND_ISLAND_INFORMATION = 11;

	[SerializeField]
	private bool DisableButton;

	[SerializeField]
	private bool InviteButtonEnabled;

	public GameObject m_InviteButton;

	public GameObject m_IsInvitedButton;

	public TextMeshHelper m_FriendTitle;

	public TextMeshHelper m_FriendCountText;

	public TextMeshHelper m_FriendCountSubText;

	public TextMeshHelper m_FriendSubTitle;

	public GameObject m_InputText;

	public GameObject m_InputSubText;

	public TextMeshHelper m_InviteButtonText;

	public TextMeshHelper m_InviteButtonSubText;

	public TextMeshHelper m_InvitedButtonText;

	public TextMeshHelper m_InvitedButtonSubText;

	public TextMeshHelper m_RubyCountText;

	public GameObject m_NotInvitedIcon;

	public GameObject m_AlreadyInvitedIcon;

    private FriendInviteInfoModel m_InviteInfo;


	/// <summary>
	/// Falls back to TitleCamera when UICamera.Get() returns null, so the button sprites still get
	/// a render camera.
	/// </summary>
	private Camera m_UICamera
	{
		get
		{
			return (!(UICamera.Get() == null)) ? UICamera.Get() : TitleCamera.Get();
		}
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}

	/// <summary>
	/// Dispatches on the pressed button's GameObject name. Each follow-up dialog is opened from the
	/// close callback, so it appears only after this dialog has finished closing.
	/// </summary>
	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		case "InviteButton":
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.OpenDialog("DialogOutputSimple", null);
			});
			break;
		case "BeInvitedButton":
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.OpenDialog("DialogInput", null);
			});
			break;
		case "BackButton":
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.OpenDialog("DialogCheckInviteMode", null);
			});
			break;
		}
	}

	protected override void StartOpen()
	{
		// Starts with the entry button non-interactive until the server reports alreadyInvite; the
		// callback is the only place that enables it.
		SetDisableInvitedButton();
		m_InvitedButtonSubText.gameObject.SetActive(false);
		// Passing true takes the enabled branch whatever the island state, so the invite button is
		// usable before any server reply.
		CheckUserLevel(true);
		m_FriendCountText.SetText(string.Format(GameString.GetString("NEW_FRIEND_INVITE_COUNT"), 0));
		m_FriendCountSubText.SetText(0.ToString());
		m_FriendCountText.transform.localPosition = new Vector3(-141.5029f, 4.86377f, -2f);
		m_FriendCountSubText.transform.localPosition = new Vector3(-132.1489f, 4.86377f, -3f);
		// Asynchronous, so the placeholder texts set above stay visible until the callback
		// replaces them.
		GetFriendInviteInfoModelByWebRequest();
		TextSet();
	}

	public void initComplete()
	{
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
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

	/// <summary>
	/// Uses the parent InviteDialogManager's island flag when that component exists, and treats it
	/// as false otherwise. The disabled branch runs only when there is no island and forceEnabled
	/// is false. It sets the grey tint, turns off the collider, and shows the explanatory subtext.
	/// The enabled branch restores the tint, collider and white text.
	/// </summary>
	private void CheckUserLevel(bool forceEnabled = false)
	{
		bool existUserIsland = false;
		InviteDialogManager component = base.transform.parent.gameObject.GetComponent<InviteDialogManager>();
		if (component != null)
		{
			existUserIsland = component.GetExistUserIsland();
		}
		if (!existUserIsland && !forceEnabled)
		{
			if (m_InviteButton.GetComponent<exSpriteBorder>().renderCamera == null)
			{
				m_InviteButton.GetComponent<exSpriteBorder>().renderCamera = m_UICamera;
			}
			m_InviteButton.GetComponent<exSpriteBorder>().color = DISABLED_COLOR;
			m_InviteButton.GetComponent<BoxCollider>().enabled = false;
			m_InviteButtonSubText.gameObject.SetActive(true);
			m_InviteButtonText.Color = TEXT_COLOR;
			m_InviteButtonText.GetComponent<TextMesh>().color = TEXT_COLOR;
			m_InviteButtonSubText.Color = TEXT_COLOR;
			m_InviteButtonSubText.GetComponent<TextMesh>().color = TEXT_COLOR;
			for (int i = 0; i < m_InviteButtonText.transform.childCount; i++)
			{
				m_InviteButtonText.transform.GetChild(i).gameObject.SetActive(false);
				m_InviteButtonSubText.transform.GetChild(i).gameObject.SetActive(false);
			}
			InviteButtonEnabled = false;
		}
		else
		{
			if (m_InviteButton.GetComponent<exSpriteBorder>().renderCamera == null)
			{
				m_InviteButton.GetComponent<exSpriteBorder>().renderCamera = m_UICamera;
			}
			m_InviteButton.GetComponent<exSpriteBorder>().color = ENABLED_COLOR;
			m_InviteButton.GetComponent<BoxCollider>().enabled = true;
			m_InviteButtonText.Color = Color.white;
			m_InviteButtonText.GetComponent<TextMesh>().color = Color.white;
			for (int j = 0; j < m_InviteButtonText.transform.childCount; j++)
			{
				m_InviteButtonText.transform.GetChild(j).gameObject.SetActive(true);
			}
			m_InviteButtonSubText.gameObject.SetActive(false);
			InviteButtonEnabled = true;
		}
	}

	private void TextSet()
	{
		if (m_FriendTitle != null)
		{
			m_FriendTitle.SetTextByKeyString("NEW_FRIEND_INVITE_TITLE");
		}
		if (m_FriendSubTitle != null)
		{
			m_FriendSubTitle.SetTextByKeyString("NEW_FRIEND_INVITE_TEXT");
		}
		if (m_InviteButtonText != null)
		{
			m_InviteButtonText.SetTextByKeyString("NEW_FRIEND_INVITE_BUTTON");
		}
		if (m_InvitedButtonText != null)
		{
			m_InvitedButtonText.SetTextByKeyString("NEW_FRIEND_INVITED_BUTTON");
		}
		if (m_InvitedButtonSubText != null)
		{
			m_InvitedButtonSubText.SetTextByKeyString("NEW_FRIEND_ALREADY_INPUT_SERIAL");
		}
		if (m_InviteButtonSubText != null)
		{
			m_InviteButtonSubText.SetTextByKeyString("NEW_FRIEND_INSUFFICIENT_USER_LEVEL");
		}
	}

	/// <summary>
	/// Resets the icons to the not-invited state before the request. The callback then overwrites
	/// them according to result.alreadyInvite.
	/// </summary>
	public void GetFriendInviteInfoModelByWebRequest()
	{
		m_AlreadyInvitedIcon.SetActive(false);
		m_NotInvitedIcon.SetActive(true);
		if (m_InputSubText != null)
		{
			m_InputSubText.SetActive(false);
		}
		WebRequest.sInstance.GetFriendInviteInfo(delegate(FriendInviteInfoModel result)
		{
			m_InviteInfo = result;
            Debug.LogError("m_InviteInfo.inviteCode" + m_InviteInfo.inviteCode);
			base.transform.parent.gameObject.GetComponent<InviteDialogManager>().setInviteCode(m_InviteInfo.inviteCode);
			base.transform.parent.gameObject.GetComponent<InviteDialogManager>().setFriendInviteInfoModel(m_InviteInfo);
			if (m_RubyCountText != null)
			{
				m_RubyCountText.SetText(result.inviteRubyCount.ToString());
			}
			// Remaining invites equal the maximum minus those already used. For example,
			// maxInviteCount 5 and inviteCount 2 show 3 both in the formatted string and in the
			// sub-text.
			int invitesLeft = m_InviteInfo.maxInviteCount - m_InviteInfo.inviteCount;
			if (m_FriendCountText != null)
			{
				m_FriendCountText.SetText(string.Format(GameString.GetString("NEW_FRIEND_INVITE_COUNT"), invitesLeft));
			}
			if (m_FriendCountSubText != null)
			{
				m_FriendCountSubText.SetText(invitesLeft.ToString());
			}
			// Upgrades the invite button only when it is currently off and the server reports an
			// island; an already-enabled button is left alone.
			if (!InviteButtonEnabled && result.existUserIsland)
			{
				CheckUserLevel(true);
			}
			// When the player has not yet been invited, the entry button becomes interactive.
			// Otherwise it is greyed out, the already-entered subtext is shown, and the
			// already-invited icon replaces the not-invited one.
			if (!result.alreadyInvite && m_IsInvitedButton != null)
			{
				SetDisableInvitedButton(false);
			}
			else
			{
				m_IsInvitedButton.GetComponent<exSpriteBorder>().color = DISABLED_COLOR;
				m_InvitedButtonSubText.gameObject.SetActive(true);
				m_InputText.GetComponent<TextMesh>().color = TEXT_COLOR;
				m_InputSubText.GetComponent<TextMesh>().color = TEXT_COLOR;
				for (int i = 0; i < m_InputText.transform.childCount; i++)
				{
					m_InputText.transform.GetChild(i).gameObject.SetActive(false);
				}
				m_AlreadyInvitedIcon.SetActive(true);
				m_NotInvitedIcon.SetActive(false);
			}
			Debug.Log("inviteCode->" + result.inviteCode);
		});
	}

	/// <summary>
	/// A flag of true makes the entry button non-interactive, shows the input subtext with its
	/// children hidden, and shows the already-invited icon. A flag of false reverses each of these.
	/// The sprite tint is set to ENABLED_COLOR in both cases; only the server callback's
	/// already-invited branch applies DISABLED_COLOR.
	/// </summary>
	private void SetDisableInvitedButton(bool flag = true)
	{
		m_IsInvitedButton.GetComponent<exSpriteBorder>().renderCamera = m_UICamera;
		m_IsInvitedButton.GetComponent<exSpriteBorder>().color = ENABLED_COLOR;
		m_IsInvitedButton.GetComponent<BoxCollider>().enabled = !flag;
		m_InputSubText.SetActive(flag);
		m_InputSubText.GetComponent<TextMesh>().color = TEXT_COLOR;
		for (int i = 0; i < m_InputSubText.transform.childCount; i++)
		{
			m_InputSubText.transform.GetChild(i).gameObject.SetActive(!flag);
		}
		m_AlreadyInvitedIcon.SetActive(flag);
		m_NotInvitedIcon.SetActive(!flag);
	}
}
