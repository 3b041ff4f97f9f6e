/*
 * Downloads the texture asset bundles that the server lists for the user into a local file cache.
 * It records each path's version in PlayerPrefs under a key prefixed with HTTP.Unity_Version.
 * GetDownLoadList fills m_DownloadList, from the server or from the list saved after an earlier
 * success, and PrePareDownload turns that list into DownLoadTask entries. The _StartDownload
 * coroutine then works through the tasks, skipping paths whose cache file already exists. Finished
 * paths collect in m_CompleteDownloadList, which Progress and IsDone compare with m_DownloadList,
 * and any failure sets m_HasDownloadErrorOccured and ends the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextureDownloader : Singleton<TextureDownloader>
{
    private const float TIMEOUT_TIME = 10f;
    private const int MAX_DOWNLOAD_LINE = 6;
    private const string DOWNLOAD_ASSET_LIST_PREFSNAME = "DownloadAssetList";
    public Dictionary<string, int> m_DownloadList;
    public Dictionary<string, int> m_CompleteDownloadList;
    private List<DownLoadTask> m_DownLoadTasks;
    private Dictionary<string, ReferenceCountingAsset> cached_resource;
    private float saveWaitTime;
    public bool m_HasDownloadErrorOccured;

    /// <summary>
    /// Returns the version stored for path, or def when there is no key. Keys are
    /// HTTP.Unity_Version + "/" + path, so versions saved under another Unity_Version are not
    /// found.
    /// </summary>
    public static int GetVersion(string path, int def = 0)
    {
        if (!HasKey(path))
        {
            return def;
        }
        return PlayerPrefs.GetInt(HTTP.Unity_Version + "/" + path);
    }

    public static bool HasKey(string path)
    {
        return PlayerPrefs.HasKey(HTTP.Unity_Version + "/" + path);
    }

    public static void SetVersion(string path, int version)
    {
        PlayerPrefs.SetInt(HTTP.Unity_Version + "/" + path, version);
    }

    protected override void Initialize()
    {
    }

    /// <summary>
    /// Fraction of listed paths already complete, from 0 to 1; for example, 3 of 12 gives 0.25.
    /// With both dictionaries empty, the float division 0/0 gives NaN.
    /// </summary>
    public float Progress()
    {
        return ((float)this.m_CompleteDownloadList.Count / (float)this.m_DownloadList.Count);
    }

    /// <summary>
    /// Compares counts only. AddCompleteList ignores repeated paths, so each path counts once.
    /// </summary>
    public bool IsDone()
    {
        return (this.m_CompleteDownloadList.Count == this.m_DownloadList.Count);
    }

    public bool HasErrorOccured()
    {
        return this.m_HasDownloadErrorOccured;
    }

    /// <summary>
    /// Builds one DownLoadTask per entry in m_DownloadList, in place of the tasks of an earlier list.
    /// </summary>
    public void PrePareDownload()
    {
        this.m_DownLoadTasks.Clear();
        foreach (KeyValuePair<string, int> pair in this.m_DownloadList)
        {
            string key = pair.Key;
            int num = pair.Value;
            // The callbacks are empty; only the command's path, version and flags are used, to
            // build the URL here and later in CreateCacheFile.
            Action<ResourceHolder> onSuccess = delegate (ResourceHolder  _) {
            };
            Action<bool> onFailed = delegate (bool _) {
            };
            DynamicAtlas.ResourceLoader.PRIORITY priority = DynamicAtlas.ResourceLoader.PRIORITY.STANDARD;
            bool isStoreLocal = true;
            // Takes the higher of the listed version and the locally saved one; for example,
            // listed 3 and stored 5 gives 5.
            if (HasKey(key))
            {
                num = Math.Max(num, GetVersion(key, 0));
            }
            bool preSetFlag = false;
            if (num <= 0)
            {
                preSetFlag = true;
            }
            LoadCommand command = new LoadCommand(key, onSuccess, onFailed, priority, preSetFlag, isStoreLocal, num);
            string item = HTTP.CreateAssetBundleURL(command.Path, command.Version, command.isStoreLocal);
            this.m_DownLoadTasks.Add(new DownLoadTask(item, command));
        }
    }

    /// <summary>
    /// Checks only that a cache file exists for each task's path, not its version. With no tasks it
    /// returns true.
    /// </summary>
    public bool HasAllTextureDownloaded()
    {
        using (List<DownLoadTask>.Enumerator enumerator = this.m_DownLoadTasks.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                DownLoadTask current = enumerator.Current;
                if (!File.Exists(this.CreateCachePath(current.command.Path)))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Needs PrePareDownload to have filled m_DownLoadTasks. Replaces the completion list, clears
    /// the error flag, then keeps at most six requests in flight. donloadCounter counts those
    /// requests and drops when a cached file is found or a cache write finishes.
    /// </summary>
    public IEnumerator _StartDownload()
    {
        this.m_CompleteDownloadList = new Dictionary<string, int>(this.m_DownLoadTasks.Count);
        this.m_HasDownloadErrorOccured = false;
        int donloadCounter = 0;
        List<kvp> versionList = new List<kvp>();
        int i = 0;
        while (i < this.m_DownLoadTasks.Count)
        {
            if (this.m_HasDownloadErrorOccured)
            {
                break;
            }
            if (donloadCounter < 6)
            {
                donloadCounter++;
                string cachePath = this.CreateCachePath(this.m_DownLoadTasks[i].command.Path);
                // A path already in the cache counts as complete at once and frees its slot, so no
                // request is made.
                if (File.Exists(cachePath))
                {
                    this.AddCompleteList(this.m_DownLoadTasks[i].command);
                    donloadCounter--;
                }
                else
                {
                    WWWMultiRequestProgress r4 = rp => { };
                    WWWRequestIndexChanged changed = index => { };
                    // Runs when the request ends. A non-OK code or an empty result sets the shared
                    // error flag, which stops the loop on its next pass.
                    WWWAllRequestCompleted onAllRequestSuccess = delegate (List<WWW> wwwList, ErrorCode error_code, LoadCommand command) {
                        if (command != null)
                        {
                            if (((error_code != ErrorCode.NON_ERROR) || (wwwList == null)) || (wwwList.Count <= 0))
                            {
                                Debug.LogError("Texture Download error occured. ");
                                this.m_HasDownloadErrorOccured = true;
                            }
                            else
                            {
                                Action<LoadCommand> onSuccess = delegate (LoadCommand c) {
                                    kvp item = new kvp {
                                        name = c.Path,
                                        version = c.Version
                                    };
                                    // Writes that finish after an error are dropped, so their
                                    // versions are not saved and their slot is not freed.
                                    if (!this.m_HasDownloadErrorOccured)
                                    {
                                        versionList.Add(item);
                                        donloadCounter--;
                                        this.AddCompleteList(c);
                                    }
                                };
                                Action<LoadCommand> onFailed = delegate (LoadCommand c) {
                                    this.m_HasDownloadErrorOccured = true;
                                };
                                // CreateCacheFile has no yield before its callbacks, so onSuccess
                                // or onFailed runs before StartCoroutine returns.
                                base.StartCoroutine(this.CreateCacheFile(wwwList[0], command, onSuccess, onFailed));
                            }
                        }
                    };
                    // Passes a 10 second timeout; the one-frame yield after it spaces out the
                    // request starts.
                    HTTP.RequestAssetBundles2(this.m_DownLoadTasks[i].assetBundlePath, this.m_DownLoadTasks[i].command, changed, r4, onAllRequestSuccess, 10f);
                    yield return null;
                }
                i++;
                // Every tenth task gives up an extra frame, which matters when many paths are
                // already cached and no request yields.
                if ((i % 10) == 0)
                {
                    yield return null;
                }
            }
            else
            {
                // All six slots are busy, so wait a frame for a write to finish without advancing
                // i.
                yield return null;
            }
        }
        if (!this.m_HasDownloadErrorOccured)
        {
            // Waits until every callback has added its path, or until one reports an error.
            while (!this.IsDone() && !this.m_HasDownloadErrorOccured)
            {
                yield return null;
            }
        }
        else
        {
            // Stops every coroutine started on this component, including cache writes still
            // running.
            base.StopAllCoroutines();
            yield return null;
        }
        // Saves the version of each path written in this run. Passing version - 1 as the default
        // makes a missing key differ, so new paths are always saved; for example, a path at
        // version 4 with no key reads 3 and is saved as 4.
        int counter = 0;
        using (List<kvp>.Enumerator enumerator = versionList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                kvp current = enumerator.Current;
                if (GetVersion(current.name, current.version - 1) != current.version)
                {
                    SetVersion(current.name, current.version);
                    counter++;
                }
                // Yields a frame whenever counter is a multiple of five. This also holds while
                // counter is still zero, so unchanged entries at the start each cost a frame.
                if ((counter % 5) == 0)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// A repeated path logs a warning instead of throwing from Dictionary.Add.
    /// </summary>
    private void AddCompleteList(LoadCommand command)
    {
        if (this.m_CompleteDownloadList.ContainsKey(command.Path))
        {
            Debug.LogWarning("Already added to complete list. " + command.Path);
        }
        else
        {
            this.m_CompleteDownloadList.Add(command.Path, command.Version);
        }
    }

    private IEnumerator CreateCacheFile(WWW www, LoadCommand command, Action<LoadCommand> onSuccess, Action<LoadCommand> onFailed)
    {
        bool isCacheNow = false;
        try
        {
            if ((!www.url.StartsWith("jar:file://") && !www.url.StartsWith("file://")) || command.preSetFlag)
            {
                string storePath = Singleton<ResourceManager>.I.GetCacheDirectory();
                if (!Directory.Exists(storePath))
                {
                    Directory.CreateDirectory(storePath);
                }
                // Builds a random temporary name from the time in milliseconds and two numbers
                // below 1000. Only the directory part of its full path is used below.
                string tmpWriteFile = Convert.ToString((float)(Time.time * 1000f)) + "_" + UnityEngine.Random.Range(0, 0x3e8) + "_" + UnityEngine.Random.Range(0, 0x3e8);
                string cacheFullPath = this.CreateCachePath(tmpWriteFile);
                // For a nested path, creates its first folder under the cache directory; for
                // example, "chara/a01" creates "chara".
                if (command.Path.IndexOf("/") >= 0)
                {
                    Directory.CreateDirectory(cacheFullPath.Substring(0, cacheFullPath.LastIndexOf("/") + 1) + command.Path.Substring(0, command.Path.IndexOf("/")));
                }
                string path = this.CreateCachePath(command.Path);
                // A preset command keeps an existing file. Otherwise any old file is deleted and
                // replaced by the downloaded bytes.
                if (!command.preSetFlag || !File.Exists(path))
                {
                    if (File.Exists(path))
                    {
                        Debug.Log("BB 3");
                        File.Delete(path);
                    }
                    File.WriteAllBytes(path, www.bytes);
                    Debug.Log("A-7 " + cacheFullPath + " " + path);
                }
            }
        }
        catch (Exception exception)
        {
            Debug.LogError("[ResourceManager] failed to write a downloaded asset to file cache. : " + www.url + " error:" + exception);
            // Any failure while writing is logged and reported through onFailed instead of
            // onSuccess.
            isCacheNow = true;
        }
        finally
        {
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(true);
            }
            www.Dispose();
            www = null;
        }
        if ((onSuccess != null) && !isCacheNow)
        {
            onSuccess(command);
        }
        if ((onFailed != null) && isCacheNow)
        {
            onFailed(command);
        }
        yield break;
    }

    /// <summary>
    /// Replaces m_DownloadList and asks the server for the texture list. On success it adds each
    /// name and version and saves the raw list as JSON, so a later failed request can fall back to
    /// it. onSuccess is called even when the response reports an error, which leaves the list
    /// empty.
    /// </summary>
    public void GetDownLoadList(Action onSuccess, Action onFailed)
    {
        this.m_DownloadList = new Dictionary<string, int>();
        Singleton<HTTPRequest2>.I.RequestAPI<UserAssetListModel2>("/user/assettexturelist", new APISuccess<UserAssetListModel2>(delegate (UserAssetListModel2 userAssetList) {
                if (!userAssetList.IsError())
                {
                    List<AssetBundleModel> downloadTextureList = userAssetList.downloadTextureList;
                    if (downloadTextureList != null)
                    {
                        for (int i = 0; i < downloadTextureList.Count; i++)
                        {
                            this.m_DownloadList.Add(downloadTextureList[i].name, downloadTextureList[i].version);
                        }
                        PlayerPrefs.SetString(HTTP.Unity_Version + "/DownloadAssetList", Nyanko.JSONSerializer.Serialize<List<AssetBundleModel>>(downloadTextureList));
                    }
                }
                onSuccess();
            }), delegate {
                bool flag = false;
                try
                {
                    string str = PlayerPrefs.GetString(HTTP.Unity_Version + "/DownloadAssetList");
                    List<AssetBundleModel> list2 = new List<AssetBundleModel>();
                    if (!string.IsNullOrEmpty(str))
                    {
                        list2 = Nyanko.JSONSerializer.Deserialize<List<AssetBundleModel>>(str);
                        for (int i = 0; i < list2.Count; i++)
                        {
                            this.m_DownloadList.Add(list2[i].name, list2[i].version);
                        }
                        flag = true;
                    }
                }
                catch (Exception)
                {
                }
                if (flag)
                {
                    onSuccess();
                }
                else
                {
                    onFailed();
                }
            }, null, false);
    }

    /// <summary>
    /// The cache root is ImageCache.CACHE_PATH/assets/ followed by Unity_Version, so each
    /// Unity_Version value has its own cache folder.
    /// </summary>
    private string GetCacheDirectory()
    {
        return (Path.Combine(ImageCache.CACHE_PATH, "assets") + "/" + HTTP.Unity_Version);
    }

    private string CreateCachePath(string name)
    {
        string path = this.GetCacheDirectory();
        return Path.Combine(path, name);
    }

    public TextureDownloader()
    {
        this.m_DownLoadTasks = new List<DownLoadTask>();
        this.cached_resource = new Dictionary<string, ReferenceCountingAsset>();
        this.m_DownloadList = new Dictionary<string, int>();
        this.m_CompleteDownloadList = new Dictionary<string, int>();
    }

    public class DownLoadTask
    {
        public string assetBundlePath = string.Empty;
        public LoadCommand command;
        public bool hasStarted;

        public DownLoadTask(string assetBundlePath, LoadCommand command)
        {
            this.assetBundlePath = assetBundlePath;
            this.command = command;
            this.hasStarted = false;
        }
    }

    /// <summary>
    /// Path and version of a bundle written during a run; kept until the end of _StartDownload,
    /// where the versions are saved.
    /// </summary>
    private struct kvp
    {
        public string name;
        public int version;
    }
}
