using System;
using UnityEngine;

/// <summary>
/// Applies the server's status (campaigns and the like) to the game: fetches the server parameters
/// and has ServerParameterController apply them. A scene object.
/// </summary>
public class ServerStatusController : MonoBehaviour
{
	public static ServerStatusController sInstance;

	private void Awake()
	{
		sInstance = this;
	}

	public void SetServerStatus()
	{
		Singleton<HTTPRequest2>.I.RequestAPI<ServerParameterModel>("/server/parameter", delegate(ServerParameterModel result)
		{
			if (result.IsError())
			{
				Debug.LogWarning("[ServerStatusController] " + result.GetErrorNumber() + " " + result.GetErrorMessage());
				return;
			}
			ServerParameterLoadState.m_Parameters = result;
			ServerParameterLoadState.m_IsServerRequestSuccess = true;
			ServerParameterController controller = ServerParameterController.I;
			if (controller == null)
			{
				// Kept across scenes: EventController hands the fetched values on through it on the next island.
				controller = new GameObject("ServerParameterController").AddComponent<ServerParameterController>();
				DontDestroyOnLoad(controller.gameObject);
			}
			controller.SetParameters();
		}, delegate
		{
			Debug.LogWarning("[ServerStatusController] server parameters not fetched");
		}, null, true);
	}
}
