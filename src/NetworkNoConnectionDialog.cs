using UnityEngine;

/// <summary>
/// Tells the player that there is no connection ("DialogNetworkNoConnection").
/// </summary>
public class NetworkNoConnectionDialog : DialogBase
{
	public void SetDialog(string type)
	{
		throw new System.NotImplementedException();
	}
}
