using System;
using DynamicAtlas;
using UnityEngine;

/// <summary>
/// Loads downloaded asset bundles from the file cache, by priority, and keeps them by path.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
	public static ResourceManager GetInstance()
	{
		return Singleton<ResourceManager>.I;
	}

	/// <summary>
	/// True while a download list is still pending; isError tells whether fetching it failed.
	/// </summary>
	public static bool CheckDownLoadList(out bool isError)
	{
		throw new NotImplementedException();
	}

	public void DownloadVersionDicStart()
	{
		throw new NotImplementedException();
	}

	public string GetCacheDirectory()
	{
		throw new NotImplementedException();
	}

	public ResourceHolder GetResource(string path)
	{
		throw new NotImplementedException();
	}

	public bool RequestLoad(string path, Action<ResourceHolder> onComplete, Action<bool> onFailed, int version, ResourceLoader.PRIORITY priority)
	{
		throw new NotImplementedException();
	}

	public bool SetPriority(string path, ResourceLoader.PRIORITY priority)
	{
		throw new NotImplementedException();
	}
}
