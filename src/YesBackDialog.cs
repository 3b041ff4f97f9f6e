using UnityEngine;

/// <summary>
/// A message with yes and back buttons ("DialogYesBack").
/// </summary>
public class YesBackDialog : DialogBase
{
	public void SetMessage(string message, string backText, string yesText)
	{
		throw new System.NotImplementedException();
	}

	public void SetAction(System.Action actYes, System.Action actBack)
	{
		throw new System.NotImplementedException();
	}
}
