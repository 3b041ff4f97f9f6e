using UnityEngine;

/// <summary>
/// Warns that a charge would pass the monthly limit ("DialogHardProtection").
/// </summary>
public class HardProtectionDialog : DialogBase
{
	/// <summary>
	/// The dialog that was in front when this one opened.
	/// </summary>
	public DialogBase m_NextPanel;

	public void SetCautionMessage(string message)
	{
		throw new System.NotImplementedException();
	}

	public void SetChargeLimit(int chargeLimit)
	{
		throw new System.NotImplementedException();
	}
}
