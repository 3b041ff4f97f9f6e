using System;
using UnityEngine;

/// <summary>
/// Sends an API request to the game's server and parses the JSON answer as T. onFailure gets
/// transport errors; unless suppressNetworkErrorDialog is set, the network error dialog opens
/// for them too.
/// </summary>
public class HTTPRequest2 : Singleton<HTTPRequest2>
{
	/// <summary>
	/// The server environment, as an HTTP_HOST value.
	/// </summary>
	public int GetEnv()
	{
		throw new NotImplementedException();
	}

	public void RequestAPI<T>(string api, APISuccess<T> onSuccess, Action onFailure = null, Action<HTTPLogicError> onLogicError = null, bool suppressNetworkErrorDialog = false)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// postParams: pairs of name and value, as HTTP.MakePostParams2 builds them.
	/// </summary>
	public void RequestAPI<T>(string api, string[] postParams, APISuccess<T> onSuccess, Action onFailure = null, Action<HTTPLogicError> onLogicError = null, bool suppressNetworkErrorDialog = false)
	{
		throw new NotImplementedException();
	}
}
