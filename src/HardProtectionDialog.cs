using UnityEngine;

/// <summary>
/// Warns that a charge would pass the spending limit ("DialogHardProtection"); it closes back to
/// the dialog that was in front.
/// </summary>
public class HardProtectionDialog : DialogBase
{
	public TextMeshHelper m_MessageText;
	public TextMeshHelper m_LimitText;
	/// <summary>
	/// The dialog that was in front when this one opened.
	/// </summary>
	public DialogBase m_NextPanel;

	public void SetCautionMessage(string message)
	{
		m_MessageText.SetText(message);
	}

	public void SetChargeLimit(int chargeLimit)
	{
		m_LimitText.SetText(string.Format(GameString.GetString("HARD_PROTECTION_LIMIT"), chargeLimit));
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "OkButton":
		case "CloseButton":
			UIController.CloseDialog(base.name);
			break;
		}
	}

	protected override void FinishClose()
	{
		// The panel stack brings m_NextPanel back to the front.
		m_NextPanel = null;
		gameObject.SetActive(false);
	}
}
