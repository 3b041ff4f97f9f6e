/*
 * Builds a message dialog that formats and shows text and decides where to go when it closes.
 * SetMessage turns literal backslash-n sequences or backslashes into line breaks. A message with
 * no such separators is instead wrapped at a fixed character count. The Close and Retry buttons
 * close only this dialog. Any other button also closes DialogInput and, when the scene's invite
 * manager reports an island, opens the line-matching menu.
 */
using System;
using UnityEngine;

public class DialogTimeoutRetry : DialogBase
{
	public TextMeshHelper m_MainText;

	public GameObject m_FAILED;

	public GameObject m_SUCCESS;

	private Action action;

	public void SetAction(Action act)
	{
		action = act;
	}

	public void SetMessage(string message, bool autoLineFeed = true)
	{
		string text = string.Empty;
		// Literal backslash-n pairs are first collapsed to a single backslash, then the text is
		// split on backslashes. For example, "A\nB" written with a literal backslash becomes
		// ["A","B"] and is shown as "A", newline, "B", newline. Every piece, including the last,
		// gets a trailing newline.
		string[] array = message.Replace("\\n", "\\").Split("\\"[0]);
		if (array.Length < 2)
		{
			text = ((!autoLineFeed) ? message : AutoLineFeed(message));
		}
		else
		{
			for (int i = 0; i < array.Length; i++)
			{
				text = text + array[i] + "\n";
			}
		}
		m_FAILED.SetActive(false);
		m_SUCCESS.SetActive(true);
		m_MainText.SetText(text);
	}

	/// <summary>
	/// Wraps at 12 characters in Japanese and 24 otherwise. The insert index adds one newline
	/// length for each break already inserted. For example, a 30-character English text gets a
	/// newline at index 24, giving 31 characters. The next index is 49, which is past the end, so
	/// the loop stops. A text exactly 24 characters long gets a trailing newline, because the check
	/// uses less-than.
	/// </summary>
	private string AutoLineFeed(string text)
	{
		int wrapLength = 12;
		int lineIndex = 1;
		string str = "\n";
		if (Property.LanguageIndex != Property.eLanguageIndex.JAPANESE)
		{
			wrapLength *= 2;
		}
		while (true)
		{
			int insertIndex = wrapLength * lineIndex + (lineIndex - 1) * str.Length;
			if (text.Length < insertIndex)
			{
				break;
			}
			text = text.Insert(insertIndex, str);
			lineIndex++;
		}
		return text;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			return;
		case "RetryButton":
			UIController.CloseDialog(base.name, null);
			return;
		}
		// Reached only for button names other than CloseButton and RetryButton, because those
		// cases return.
		Debug.Log("Default Close");
		if (CheckOpenLineMatchingMenu())
		{
			// The closes are nested so that DialogInput closes only after this dialog has finished
			// closing, and the menu opens only after DialogInput has.
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.CloseDialog("DialogInput", (Action)delegate
				{
					UIController.OpenDialog("DialogLineMatchingMenu", null);
				});
			});
		}
		else
		{
			UIController.CloseDialog(base.name, (Action)delegate
			{
				UIController.CloseDialog("DialogInput", null);
			});
		}
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}

	protected override void StartOpen()
	{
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
		// The action runs before deactivation, unlike DialogInviteEasyInput, which deactivates
		// first.
		if (action != null)
		{
			action();
			Debug.Log("act");
		}
		base.gameObject.SetActive(false);
	}

	private bool CheckOpenLineMatchingMenu()
	{
		bool existUserIsland = false;
		// Treated as absent if no object named "DialogInvite" is active in the scene.
		GameObject dialogInvite = GameObject.Find("DialogInvite");
		InviteDialogManager inviteDialog = ((dialogInvite != null) ? dialogInvite.GetComponent<InviteDialogManager>() : null);
		if (inviteDialog != null)
		{
			existUserIsland = inviteDialog.GetExistUserIsland();
		}
		else
		{
			existUserIsland = false;
		}
		if (existUserIsland)
		{
			// This static flag is set just before DialogLineMatchingMenu is opened by the caller.
			LineMatchingMenuDialog.forceSetUserId = true;
			return true;
		}
		return false;
	}
}
