using UnityEngine;

/// <summary>
/// A message with yes and no buttons ("DialogYesNo").
/// </summary>
public class YesNoDialog : DialogBase
{
	public void SetMessage(string message)
	{
		throw new System.NotImplementedException();
	}

	public void SetAction(System.Action actYes, System.Action actNo)
	{
		throw new System.NotImplementedException();
	}
}
