using UnityEngine;

/// <summary>
/// The fishery boat popup (UIController.m_FisheryPopUp).
/// </summary>
public class FisheryBoatDialog : DialogBase
{
	public static new FisheryBoatDialog sInstance;

	public void SetDialog(bool isOpen)
	{
		throw new System.NotImplementedException();
	}

	public void CloseUI()
	{
		throw new System.NotImplementedException();
	}
}
