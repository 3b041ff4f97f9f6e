using UnityEngine;

/// <summary>
/// Server address and the helpers shared by requests: post parameters and asset bundle downloads.
/// </summary>
public class HTTP : Singleton<HTTP>
{
	/// <summary>
	/// App version; prefixes the texture version records, so each version keeps its own.
	/// </summary>
	public static string Unity_Version;

	/// <summary>
	/// The server the game talks to.
	/// </summary>
	public HTTP_HOST HttpHostType;

	/// <summary>
	/// Pairs of name and value, e.g. ("id", "12") for one parameter.
	/// </summary>
	public static string[] MakePostParams2(params string[] nameValues)
	{
		throw new System.NotImplementedException();
	}

	public static string CreateAssetBundleURL(string path, int version, bool isStoreLocal)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Downloads url for command; onAllCompleted gets the finished requests and the error code.
	/// </summary>
	public static void RequestAssetBundles2(string url, LoadCommand command, WWWRequestIndexChanged onIndexChanged, WWWMultiRequestProgress onProgress, WWWAllRequestCompleted onAllCompleted, float timeout)
	{
		throw new System.NotImplementedException();
	}
}
