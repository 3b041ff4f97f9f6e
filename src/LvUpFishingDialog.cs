using UnityEngine;

/// <summary>
/// The fishing level went up ("DialogFishingLevelUp"): shows the new level; any button closes it
/// and the callback runs once it has closed.
/// </summary>
public class LvUpFishingDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	private System.Action m_Callback;

	public void SetUp(System.Action callback)
	{
		m_Callback = callback;
		m_MainText.SetText(string.Format(GameString.GetString("FISHING_LEVELUP_TEXT"), FishingController.GetLevel()));
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		// buttons count only once the dialog is open, so a second tap does not close it twice
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = m_Callback;
		m_Callback = null;
		UIController.CloseDialog(name, act);
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
