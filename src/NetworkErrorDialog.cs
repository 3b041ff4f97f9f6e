using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells the player that a request failed ("DialogNetworkError").
/// </summary>
public class NetworkErrorDialog : DialogBase
{
	public void SetErrorText(List<string> errorLog)
	{
		throw new System.NotImplementedException();
	}

	public void SetErrorText(string errorLog)
	{
		throw new System.NotImplementedException();
	}

	public void SetCallback(System.Action callback)
	{
		throw new System.NotImplementedException();
	}
}
