using System;
using UnityEngine;

/// <summary>
/// Applies the server's status (campaigns and the like) to the game.
/// </summary>
public class ServerStatusController : MonoBehaviour
{
	public static ServerStatusController sInstance;

	public void SetServerStatus()
	{
		throw new NotImplementedException();
	}
}
