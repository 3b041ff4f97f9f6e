using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Nyanko;

/// <summary>
/// Sends an API request to the game's server and parses the JSON answer as T. onFailure gets
/// transport errors; unless suppressNetworkErrorDialog is set, the network error dialog opens
/// for them too (the no-connection dialog when the server cannot be reached at all).
/// An answer with an error code goes to onSuccess, where the callers read GetErrorCode(), or to
/// onLogicError when one is given and the code has an HTTPLogicError name.
/// </summary>
public class HTTPRequest2 : Singleton<HTTPRequest2>
{
	/// <summary>
	/// Real seconds a request may take before it counts as failed.
	/// </summary>
	public const float TIMEOUT = 30f;

	/// <summary>
	/// The server environment, as an HTTP_HOST value.
	/// </summary>
	public int GetEnv()
	{
		return (int)HTTP.ReadHostType();
	}

	public void RequestAPI<T>(string api, APISuccess<T> onSuccess, Action onFailure = null, Action<HTTPLogicError> onLogicError = null, bool suppressNetworkErrorDialog = false)
	{
		RequestAPI<T>(api, null, onSuccess, onFailure, onLogicError, suppressNetworkErrorDialog);
	}

	/// <summary>
	/// postParams: pairs of name and value, as HTTP.MakePostParams2 builds them.
	/// </summary>
	public void RequestAPI<T>(string api, string[] postParams, APISuccess<T> onSuccess, Action onFailure = null, Action<HTTPLogicError> onLogicError = null, bool suppressNetworkErrorDialog = false)
	{
		StartCoroutine(_Request<T>(api, postParams, onSuccess, onFailure, onLogicError, suppressNetworkErrorDialog));
	}

	private IEnumerator _Request<T>(string api, string[] postParams, APISuccess<T> onSuccess, Action onFailure, Action<HTTPLogicError> onLogicError, bool suppressNetworkErrorDialog)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Fail(api, true, null, onFailure, suppressNetworkErrorDialog);
			yield break;
		}

		WWWForm form = HTTP.MakePostParams(postParams);
		WWW www = new WWW(HTTP.ServerURL + api, form.data, form.headers);
		SetConnecting(true);
		Stopwatch watch = Stopwatch.StartNew();
		while (!www.isDone && watch.Elapsed.TotalSeconds < TIMEOUT)
		{
			yield return null;
		}
		SetConnecting(false);

		if (!www.isDone)
		{
			www.Dispose();
			Fail(api, true, "timeout", onFailure, suppressNetworkErrorDialog);
			yield break;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			// No status line: the server was not reached at all.
			Fail(api, !www.responseHeaders.ContainsKey("STATUS"), www.error, onFailure, suppressNetworkErrorDialog);
			yield break;
		}

		T result;
		try
		{
			result = JSONSerializer.Deserialize<T>(www.text);
		}
		catch (Exception e)
		{
			Fail(api, false, "bad answer: " + e.Message, onFailure, suppressNetworkErrorDialog);
			yield break;
		}

		IErrorResponseModel answer = result as IErrorResponseModel;
		HTTPLogicError logicError;
		if (answer != null && answer.IsError() && onLogicError != null && TryGetLogicError(answer.GetErrorCode(), out logicError))
		{
			onLogicError(logicError);
			yield break;
		}
		if (onSuccess != null)
		{
			onSuccess(result);
		}
	}

	/// <summary>
	/// The HTTPLogicError of an error code, named after it (1001 is ERROR_001001).
	/// </summary>
	private static bool TryGetLogicError(ErrorCode code, out HTTPLogicError logicError)
	{
		string name = "ERROR_" + ((int)code).ToString("D6");
		if (Enum.IsDefined(typeof(HTTPLogicError), name))
		{
			logicError = (HTTPLogicError)Enum.Parse(typeof(HTTPLogicError), name);
			return true;
		}
		logicError = default(HTTPLogicError);
		return false;
	}

	/// <summary>
	/// The caller's failure first, then (unless suppressed) the dialog that tells the player.
	/// </summary>
	private static void Fail(string api, bool noConnection, string error, Action onFailure, bool suppressNetworkErrorDialog)
	{
		UnityEngine.Debug.LogWarning("[HTTPRequest2] " + api + " failed: " + (noConnection ? "no connection " : "") + error);
		if (onFailure != null)
		{
			onFailure();
		}
		if (suppressNetworkErrorDialog)
		{
			return;
		}
		if (noConnection && UIController.GetDialog<NetworkNoConnectionDialog>("DialogNetworkNoConnection") != null)
		{
			UIController.OpenNetworkNoConnection(api);
		}
		else
		{
			UIController.OpenNetworkErrorDialog(error == null ? null : new List<string> { error });
		}
	}

	private static void SetConnecting(bool visible)
	{
		if (WebRequest.sInstance != null)
		{
			UIController.SetNetworkConnectPanel(visible);
		}
	}
}
