using UnityEngine;

/// <summary>
/// A fishing achievement reached ("DialogFishingAchieveAccept"); the callback runs once it has closed.
/// </summary>
public class FishingAchieveAcceptDialog : DialogBase
{
	/// <summary>
	/// Which fish record reached its goal: the count, the size, or the whole dictionary.
	/// </summary>
	public enum AcceptType
	{
		COUNT,
		SIZE,
		COMPLETE,
	}

	public TextMeshHelper m_MainText;

	private System.Action m_Callback;

	public void SetUp(AcceptType type, System.Action afterFunc)
	{
		m_Callback = afterFunc;
		m_MainText.SetText(GameString.GetString("FISHING_ACHIEVE_" + type));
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
