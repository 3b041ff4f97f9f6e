using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Server address and the helpers shared by requests: post parameters and asset bundle downloads.
/// The server is named by the setting Resources "Settings/server" (lines "host=" an HTTP_HOST name and
/// "url=" the address); the environment variable GAME_SERVER_URL, when set, replaces the address.
/// </summary>
public class HTTP : Singleton<HTTP>
{
	public const string SERVER_URL_VARIABLE = "GAME_SERVER_URL";
	private const string SETTING_PATH = "Settings/server";

	/// <summary>
	/// App version; prefixes the texture version records, so each version keeps its own.
	/// </summary>
	public static string Unity_Version = Native.getVersion();

	/// <summary>
	/// The server the game talks to.
	/// </summary>
	public HTTP_HOST HttpHostType;

	protected override void Initialize()
	{
		HttpHostType = ReadHostType();
	}

	/// <summary>
	/// The server's address without a closing slash, e.g. "http://127.0.0.1:8642".
	/// </summary>
	public static string ServerURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
			if (string.IsNullOrEmpty(url))
			{
				url = ReadSetting("url");
			}
			if (string.IsNullOrEmpty(url))
			{
				throw new InvalidOperationException("No server address: set " + SERVER_URL_VARIABLE + " or url= in Resources/" + SETTING_PATH);
			}
			return url.TrimEnd('/');
		}
	}

	/// <summary>
	/// The kind of server the setting names.
	/// </summary>
	public static HTTP_HOST ReadHostType()
	{
		string host = ReadSetting("host");
		return string.IsNullOrEmpty(host) ? HTTP_HOST.UNIT : (HTTP_HOST)Enum.Parse(typeof(HTTP_HOST), host, true);
	}

	private static string ReadSetting(string key)
	{
		TextAsset setting = Resources.Load<TextAsset>(SETTING_PATH);
		if (setting == null)
		{
			return null;
		}
		foreach (string line in setting.text.Split('\n'))
		{
			string text = line.Trim();
			if (text.StartsWith(key + "="))
			{
				return text.Substring(key.Length + 1).Trim();
			}
		}
		return null;
	}

	/// <summary>
	/// Pairs of name and value, e.g. ("id", "12") for one parameter.
	/// </summary>
	public static string[] MakePostParams2(params string[] nameValues)
	{
		if (nameValues.Length % 2 != 0)
		{
			throw new ArgumentException("Post parameters come in pairs of name and value.");
		}
		string[] pairs = new string[nameValues.Length];
		for (int i = 0; i < nameValues.Length; i++)
		{
			pairs[i] = nameValues[i] ?? string.Empty;
		}
		return pairs;
	}

	/// <summary>
	/// The form body of a request: the pairs of postParams and the device id that names the user.
	/// </summary>
	public static WWWForm MakePostParams(string[] postParams)
	{
		WWWForm form = new WWWForm();
		form.AddField("deviceId", NetworkNative.getUniqueDeviceId());
		if (postParams != null)
		{
			for (int i = 0; i + 1 < postParams.Length; i += 2)
			{
				form.AddField(postParams[i], postParams[i + 1]);
			}
		}
		return form;
	}

	/// <summary>
	/// The address of the bundle at path in its version. isStoreLocal (the caller keeps the file in
	/// its cache) does not change the address.
	/// </summary>
	public static string CreateAssetBundleURL(string path, int version, bool isStoreLocal)
	{
		return ServerURL + "/assets/" + path + "?v=" + version;
	}

	/// <summary>
	/// Downloads url for command; onAllCompleted gets the finished requests and the error code.
	/// </summary>
	public static void RequestAssetBundles2(string url, LoadCommand command, WWWRequestIndexChanged onIndexChanged, WWWMultiRequestProgress onProgress, WWWAllRequestCompleted onAllCompleted, float timeout)
	{
		RequestAssetBundles(new string[] { url }, command, onIndexChanged, onProgress, onAllCompleted, timeout);
	}

	/// <summary>
	/// Downloads urls one after another for command. onIndexChanged gets the index of each request as it
	/// starts, onProgress the share done (0 to 1), onAllCompleted the requests and NON_ERROR, or, at the
	/// first request that fails or takes longer than timeout seconds, the requests so far and ERR_UNKNOWN.
	/// </summary>
	public static void RequestAssetBundles(string[] urls, LoadCommand command, WWWRequestIndexChanged onIndexChanged, WWWMultiRequestProgress onProgress, WWWAllRequestCompleted onAllCompleted, float timeout)
	{
		Singleton<HTTP>.I.StartCoroutine(_RequestAssetBundles(urls, command, onIndexChanged, onProgress, onAllCompleted, timeout));
	}

	private static IEnumerator _RequestAssetBundles(string[] urls, LoadCommand command, WWWRequestIndexChanged onIndexChanged, WWWMultiRequestProgress onProgress, WWWAllRequestCompleted onAllCompleted, float timeout)
	{
		List<WWW> wwwList = new List<WWW>();
		for (int i = 0; i < urls.Length; i++)
		{
			if (onIndexChanged != null)
			{
				onIndexChanged(i);
			}
			WWW www = new WWW(urls[i]);
			// The timeout is real time: a frame of the game says nothing of the network.
			Stopwatch watch = Stopwatch.StartNew();
			while (!www.isDone && watch.Elapsed.TotalSeconds < timeout)
			{
				if (onProgress != null)
				{
					onProgress((i + www.progress) / urls.Length);
				}
				yield return null;
			}
			if (!www.isDone || !string.IsNullOrEmpty(www.error))
			{
				UnityEngine.Debug.LogError("[HTTP] asset bundle download failed: " + urls[i] + " " + (www.isDone ? www.error : "timeout"));
				www.Dispose();
				if (onAllCompleted != null)
				{
					onAllCompleted(wwwList, ErrorCode.ERR_UNKNOWN, command);
				}
				yield break;
			}
			wwwList.Add(www);
		}
		if (onProgress != null)
		{
			onProgress(1f);
		}
		if (onAllCompleted != null)
		{
			onAllCompleted(wwwList, ErrorCode.NON_ERROR, command);
		}
	}
}
