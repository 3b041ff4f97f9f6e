using UnityEngine;

/// <summary>
/// A yes/no question asked by the sailor (UIController.m_SailorSpeechYesNo).
/// </summary>
public class SailorYesNoDialog : DialogBase
{
	public void SetMessage(string message, string yes, string no)
	{
		throw new System.NotImplementedException();
	}

	public void SetAction(System.Action actionYes, System.Action actionNo)
	{
		throw new System.NotImplementedException();
	}
}
