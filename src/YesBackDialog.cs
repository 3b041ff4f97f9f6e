using UnityEngine;

/// <summary>
/// A message with yes and back buttons ("DialogYesBack"), both labelled by the caller. "YesButton"
/// runs the yes action, any other button (the back key too) the back action, each once the dialog
/// has closed.
/// </summary>
public class YesBackDialog : DialogBase
{
	public TextMeshHelper m_MainText;
	public TextMeshHelper m_YesText;
	public TextMeshHelper m_BackText;

	private System.Action m_ActionYes;
	private System.Action m_ActionBack;

	public void SetMessage(string message, string backText, string yesText)
	{
		m_MainText.SetText((message == null) ? string.Empty : message.Replace("\\n", "\n"));
		m_BackText.SetText(backText ?? string.Empty);
		m_YesText.SetText(yesText ?? string.Empty);
	}

	public void SetAction(System.Action actYes, System.Action actBack)
	{
		m_ActionYes = actYes;
		m_ActionBack = actBack;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = (iButton.name == "YesButton") ? m_ActionYes : m_ActionBack;
		m_ActionYes = null;
		m_ActionBack = null;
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
