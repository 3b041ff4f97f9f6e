using System;
using DynamicAtlas;

/// <summary>
/// A request to load one asset bundle: path, version, callbacks and how it is cached.
/// </summary>
public class LoadCommand
{
	public string Path;
	public int Version;
	public Action<ResourceHolder> onSuccess;
	public Action<bool> onFailed;
	public ResourceLoader.PRIORITY priority;
	/// <summary>
	/// A preset file: cached even from a local URL, and not written again once it exists.
	/// </summary>
	public bool preSetFlag;
	/// <summary>
	/// Keep the downloaded file in the local cache.
	/// </summary>
	public bool isStoreLocal;

	public LoadCommand(string path, Action<ResourceHolder> onSuccess, Action<bool> onFailed, ResourceLoader.PRIORITY priority, bool preSetFlag, bool isStoreLocal, int version)
	{
		this.Path = path;
		this.onSuccess = onSuccess;
		this.onFailed = onFailed;
		this.priority = priority;
		this.preSetFlag = preSetFlag;
		this.isStoreLocal = isStoreLocal;
		this.Version = version;
	}
}
