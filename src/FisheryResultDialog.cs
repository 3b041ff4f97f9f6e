using UnityEngine;

/// <summary>
/// The fishery result popup (UIController.m_FisheryResultPopUp).
/// </summary>
public class FisheryResultDialog : DialogBase
{
	public static new FisheryResultDialog sInstance;

	public void SetDialog(bool isOpen)
	{
		throw new System.NotImplementedException();
	}

	public void CloseUI()
	{
		throw new System.NotImplementedException();
	}
}
