using UnityEngine;

/// <summary>
/// A message with yes and no buttons ("DialogYesNo"). "YesButton" runs the yes action, any other
/// button (the back key too) the no action, each once the dialog has closed.
/// </summary>
public class YesNoDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	private System.Action m_ActionYes;
	private System.Action m_ActionNo;

	public void SetMessage(string message)
	{
		m_MainText.SetText((message == null) ? string.Empty : message.Replace("\\n", "\n"));
	}

	public void SetAction(System.Action actYes, System.Action actNo)
	{
		m_ActionYes = actYes;
		m_ActionNo = actNo;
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
		UIController.CloseDialog(name, act);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
