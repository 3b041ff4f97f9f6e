using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DynamicAtlas;
using UnityEngine;

/// <summary>
/// Loads downloaded asset bundles, from the file cache or else from the server, in the order of their
/// priority, and keeps them by path. Also runs the download of the server's texture list while the game plays.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
	private const int MAX_LOAD_LINE = 2;
	private const float TIMEOUT_TIME = 10f;

	// The download that DownloadVersionDicStart runs.
	private static bool sDownloadPending;
	private static bool sDownloadError;

	private Dictionary<string, ReferenceCountingAsset> m_Resources = new Dictionary<string, ReferenceCountingAsset>();
	// Requests waiting or loading, by path.
	private Dictionary<string, LoadCommand> m_Requests = new Dictionary<string, LoadCommand>();
	private ResourceLoader m_Loader = new ResourceLoader();
	private int m_LoadingCount;

	public static ResourceManager GetInstance()
	{
		return Singleton<ResourceManager>.I;
	}

	protected override void Initialize()
	{
		sDownloadPending = false;
		sDownloadError = false;
	}

	/// <summary>
	/// True while a download list is still pending; isError tells whether fetching it failed.
	/// </summary>
	public static bool CheckDownLoadList(out bool isError)
	{
		isError = sDownloadError;
		return sDownloadPending;
	}

	/// <summary>
	/// Fetches the server's list of texture versions and downloads what the file cache lacks.
	/// </summary>
	public void DownloadVersionDicStart()
	{
		if (sDownloadPending)
		{
			return;
		}
		sDownloadPending = true;
		sDownloadError = false;
		TextureDownloader downloader = Singleton<TextureDownloader>.I;
		downloader.GetDownLoadList(delegate
		{
			StartCoroutine(_Download(downloader));
		}, delegate
		{
			Debug.LogError("[ResourceManager] no texture list.");
			sDownloadError = true;
			sDownloadPending = false;
		});
	}

	private IEnumerator _Download(TextureDownloader downloader)
	{
		downloader.PrePareDownload();
		yield return StartCoroutine(downloader._StartDownload());
		sDownloadError = downloader.HasErrorOccured();
		sDownloadPending = false;
	}

	public string GetCacheDirectory()
	{
		return Path.Combine(ImageCache.CACHE_PATH, "assets") + "/" + HTTP.Unity_Version;
	}

	/// <summary>
	/// The loaded bundle of path; null when it is not loaded.
	/// </summary>
	public ResourceHolder GetResource(string path)
	{
		ReferenceCountingAsset asset;
		if (path == null || !m_Resources.TryGetValue(path, out asset))
		{
			return null;
		}
		return asset.asset;
	}

	/// <summary>
	/// Loads the bundle of path at least at version. A loaded one is handed over at once; a second request
	/// for a path that is waiting joins it (and raises its priority). onFailed gets true when the download
	/// failed, false when the cached file could not be read.
	/// </summary>
	public bool RequestLoad(string path, Action<ResourceHolder> onComplete, Action<bool> onFailed, int version, ResourceLoader.PRIORITY priority)
	{
		if (string.IsNullOrEmpty(path) || priority > ResourceLoader.PRIORITY.MAX)
		{
			return false;
		}
		ReferenceCountingAsset asset;
		if (m_Resources.TryGetValue(path, out asset) && asset.version >= version)
		{
			if (onComplete != null)
			{
				onComplete(asset.Retain());
			}
			return true;
		}
		LoadCommand command;
		if (m_Requests.TryGetValue(path, out command))
		{
			command.onSuccess += onComplete;
			command.onFailed += onFailed;
			if (priority > command.priority)
			{
				SetPriority(path, priority);
			}
			return true;
		}
		command = new LoadCommand(path, onComplete, onFailed, priority, version <= 0, true, version);
		m_Requests.Add(path, command);
		if (priority == ResourceLoader.PRIORITY.IMMEDIATELY)
		{
			StartLoad(command);
		}
		else
		{
			m_Loader.Add(command);
		}
		return true;
	}

	/// <summary>
	/// Changes the priority of a waiting request (IMMEDIATELY starts it now); false when path is not requested.
	/// </summary>
	public bool SetPriority(string path, ResourceLoader.PRIORITY priority)
	{
		if (path == null || !m_Requests.ContainsKey(path))
		{
			return false;
		}
		if (priority == ResourceLoader.PRIORITY.IMMEDIATELY)
		{
			LoadCommand command = m_Loader.Take(path);
			if (command != null)
			{
				command.priority = priority;
				StartLoad(command);
			}
		}
		else
		{
			m_Loader.SetPriority(path, priority);
		}
		return true;
	}

	private void Update()
	{
		while (m_LoadingCount < MAX_LOAD_LINE && m_Loader.Count > 0)
		{
			StartLoad(m_Loader.Next());
		}
	}

	private void StartLoad(LoadCommand command)
	{
		m_LoadingCount++;
		StartCoroutine(_Load(command));
	}

	private IEnumerator _Load(LoadCommand command)
	{
		string cachePath = Path.Combine(GetCacheDirectory(), command.Path);
		AssetBundle bundle = null;
		bool isDownloadError = false;
		if (File.Exists(cachePath) && (command.preSetFlag || TextureDownloader.GetVersion(command.Path, 0) >= command.Version))
		{
			WWW www = new WWW(new Uri(cachePath).AbsoluteUri);
			yield return www;
			bundle = www.assetBundle;
		}
		else
		{
			bool done = false;
			WWW www = null;
			HTTP.RequestAssetBundles2(HTTP.CreateAssetBundleURL(command.Path, command.Version, command.isStoreLocal), command, index => { }, progress => { }, delegate (List<WWW> wwwList, ErrorCode errorCode, LoadCommand c)
			{
				if (errorCode == ErrorCode.NON_ERROR && wwwList != null && wwwList.Count > 0)
				{
					www = wwwList[0];
				}
				done = true;
			}, TIMEOUT_TIME);
			while (!done)
			{
				yield return null;
			}
			bundle = www != null ? www.assetBundle : null;
			isDownloadError = bundle == null;
			if (bundle != null && command.isStoreLocal)
			{
				StoreCache(www, command, cachePath);
			}
		}
		m_LoadingCount--;
		m_Requests.Remove(command.Path);
		if (bundle == null)
		{
			Debug.LogError("[ResourceManager] failed to load " + command.Path);
			if (command.onFailed != null)
			{
				command.onFailed(isDownloadError);
			}
			yield break;
		}
		ReferenceCountingAsset asset = new ReferenceCountingAsset(new ResourceHolder(command.Path, bundle), command.Version);
		m_Resources[command.Path] = asset;
		if (command.onSuccess != null)
		{
			foreach (Action<ResourceHolder> onSuccess in command.onSuccess.GetInvocationList())
			{
				onSuccess(asset.Retain());
			}
		}
	}

	/// <summary>
	/// Keeps a downloaded file and its version, so the next load reads it from the cache. A file that came from
	/// local storage is not copied unless preset. A failed write is only logged: the bundle is loaded all the same.
	/// </summary>
	private void StoreCache(WWW www, LoadCommand command, string cachePath)
	{
		if ((www.url.StartsWith("jar:file://") || www.url.StartsWith("file://")) && !command.preSetFlag)
		{
			return;
		}
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
			File.WriteAllBytes(cachePath, www.bytes);
			if (command.Version > 0)
			{
				TextureDownloader.SetVersion(command.Path, command.Version);
			}
		}
		catch (Exception exception)
		{
			Debug.LogError("[ResourceManager] failed to write a downloaded asset to file cache. : " + www.url + " error:" + exception);
		}
	}
}
