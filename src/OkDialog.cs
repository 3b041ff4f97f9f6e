using UnityEngine;

/// <summary>
/// A message with an OK button ("DialogOk").
/// </summary>
public class OkDialog : DialogBase
{
	public void SetMessage(string message, bool autoLineFeed)
	{
		throw new System.NotImplementedException();
	}

	public void SetAction(System.Action act)
	{
		throw new System.NotImplementedException();
	}
}
