using UnityEngine;

/// <summary>
/// A yes/no question asked by the sailor (UIController.m_SailorSpeechYesNo). A new one is made for
/// each question and opened without an animation; it destroys itself once closed. "YesButton" runs
/// the yes action, any other button (the back key too) the no action.
/// </summary>
public class SailorYesNoDialog : DialogBase
{
	public TextMeshHelper m_MainText;
	public TextMeshHelper m_YesText;
	public TextMeshHelper m_NoText;

	private System.Action m_ActionYes;
	private System.Action m_ActionNo;

	public void SetMessage(string message, string yes, string no)
	{
		m_MainText.SetText((message == null) ? string.Empty : message.Replace("\\n", "\n"));
		m_YesText.SetText(yes ?? string.Empty);
		m_NoText.SetText(no ?? string.Empty);
	}

	public void SetAction(System.Action actionYes, System.Action actionNo)
	{
		m_ActionYes = actionYes;
		m_ActionNo = actionNo;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = (iButton.name == "YesButton") ? m_ActionYes : m_ActionNo;
		m_ActionYes = null;
		m_ActionNo = null;
		PlayCloseAnimation(null, act);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		Destroy(gameObject);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
