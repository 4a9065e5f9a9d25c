/*
 * Loads prefabs and assets from Resources, and queues asset bundle downloads that run one at a
 * time. LoadObjectBackGround appends a request to LoadRequestList. On each LateUpdate when nothing
 * is downloading, the Download coroutine starts on the head of that list, records the bundle and a
 * status in LoadObjectList, and then removes the head. The status and lookup methods read only
 * LoadObjectList, and the Unload methods release bundles and drop their entries from it. The
 * getters that take a LoadObjectInfo load by its name through Resources rather than from the
 * stored bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadManager : Singleton<LoadManager> {

	public enum ASSETS_BUNDLE_LOAD_STATUS
    {
        ABLS_NONE = 0,
        ABLS_WAIT,
        ABLS_CONPLETE,
        ABLS_ERROR,
    }

    public class LoadObjectInfo
    {
        public string name;
        public string url;
        public AssetBundle assetBundle;
        public ASSETS_BUNDLE_LOAD_STATUS status;
        public float progress;
        public int version;

        public LoadObjectInfo()
        {

        }
    }

    /// <summary>
    /// Finished downloads keyed by file name; an entry appears only after Download ends, whether it
    /// succeeded or failed.
    /// </summary>
    private Dictionary<string, LoadObjectInfo> LoadObjectList;
    /// <summary>
    /// Pending requests in arrival order; while nowDownloading is true, the head is the request
    /// being downloaded.
    /// </summary>
    private LinkedList<LoadObjectInfo> LoadRequestList;

    private WWW download;
    /// <summary>
    /// Set at the start of Download and cleared at its end, so LateUpdate runs at most one download
    /// at a time.
    /// </summary>
    private bool nowDownloading;
    public float downloadProgress = 0.0f;

    public LoadManager()
    {
        LoadObjectList = new Dictionary<string, LoadObjectInfo>();
        LoadObjectList.Clear();
        LoadRequestList = new LinkedList<LoadObjectInfo>();
        LoadRequestList.Clear();
    }

    public Object LoadObject(string fileName)
    {
        return Resources.Load(fileName);
    }

    public GameObject LoadGameObject(GameObject original)
    {
        GameObject go = null;
        go = (GameObject)Instantiate( original );
        return go;
    }

    public GameObject LoadGameObject(GameObject original, Vector3 position, Quaternion quaternion)
    {
        GameObject go = null;
        go = (GameObject)Instantiate(original, position, quaternion);
        return go;
    }

    public GameObject LoadGameObject(string fileName)
    {
        GameObject go = null;
        go  = (GameObject)Instantiate(Resources.Load(fileName));
        return go;
    }

    public GameObject LoadGameObject(string fileName, Vector3 position, Quaternion quaternion)
    {
        GameObject go = null;
        go = (GameObject)Instantiate(Resources.Load(fileName), position, quaternion);
        return go;

    }

    public GameObject LoadObjectResources(string fileName)
    {
        GameObject go = null;
        go = (GameObject)Instantiate(Resources.Load(fileName));
        return go;
    }

    public GameObject LoadObjectResources(string fileName, Vector3 position, Quaternion quaternion)
    {
        GameObject go = null;
        go = (GameObject)Instantiate(Resources.Load(fileName), position, quaternion);
        return go;
    }

    /// <summary>
    /// Lookup checks only LoadObjectList, so calling this again for a name that is still queued
    /// adds a second request. For a name that has already finished, nothing is queued and only its
    /// version and status are overwritten.
    /// </summary>
    public LoadObjectInfo LoadObjectBackGround(string fileName, string url, int version = 0)
    {
        LoadObjectInfo obj = null;
        obj = GetLoadObjectInfo(fileName);

        //リストに入ってなかったら
        if (obj == null)
        {
            obj = new LoadObjectInfo();
            if (obj == null)
            {
                return null;
            }

            obj.name = fileName;
            obj.url = url;
            //リクエストリストに入れる
            LoadRequestList.AddLast(obj);
        }

        obj.version = version;
        obj.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_CONPLETE;

        return obj;
    }

    public GameObject GetBackGroundGameObjectInstance(LoadObjectInfo loadObjectInfo)
    {
        return GetBackGroundGameObjectInstance(loadObjectInfo, Vector3.zero, Quaternion.identity);
    }

    public GameObject GetBackGroundGameObjectInstance(LoadObjectInfo loadObjectInfo, Vector3 position, Quaternion quaternion)
    {
        return LoadGameObject(loadObjectInfo.name, position, quaternion);
    }

    public AudioClip GetAudioClip(LoadObjectInfo loadObjectInfo)
    {
        return LoadObject(loadObjectInfo.name) as AudioClip;
    }

    public Object GetAssetObject(LoadObjectInfo loadObjectInfo)
    {
        return LoadObject(loadObjectInfo.name);
    }

    public Object GetAssetObject(string fileName)
    {
        LoadObjectInfo li = GetLoadObjectInfo(fileName);
        // Falls back to the given name when no finished entry exists, so both paths load the same
        // Resources path.
        return LoadObject(li != null ? li.name : fileName);
    }

    private IEnumerator Download(LoadObjectInfo info)
    {
        string filename = info.name;
        string path = info.url;
        // With url "bgm" and name "title", this requests AssetbundleServerPath followed by
        // "bgm/title.assetbundle". IsVersionCached builds the same string, so the two must stay in
        // step.
        string url = Singleton<GlobalDataManager>.Instance.AssetbundleServerPath + path + "/" + filename + ".assetbundle";
        nowDownloading = true;
        // Returns the cached copy when this version is already cached; otherwise it downloads the
        // bundle and caches it under that version.
        download = WWW.LoadFromCacheOrDownload(url, info.version);
        downloadProgress = 0.0f;

        while (!download.isDone && string.IsNullOrEmpty(download.error))
        {
            downloadProgress = download.progress;
            // Yielding the WWW suspends the coroutine until the request finishes.
            yield return download;
        }

        if (download.error != null)
        {
            info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR;
        }
        else if (download.assetBundle != null)
        {
            info.assetBundle = download.assetBundle;
            info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_CONPLETE;
        }
        else
        {
            info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR;
        }

        download = null;

        // When a name was queued twice, the info stored by the first download is kept rather than
        // replaced.
        if (!LoadObjectList.ContainsKey(filename))
        {
            LoadObjectList.Add(filename, info);
        }
        //ロードしたのでリクエストリストは除く
        LoadRequestList.RemoveFirst();
        // Cleared only after RemoveFirst, so the next LateUpdate picks the following request
        // instead of restarting this one.
        nowDownloading = false;
    }

    private void LateUpdate()
    {
        if (!nowDownloading)
        {
            LinkedListNode<LoadObjectInfo> ps = LoadRequestList.First;
            if (ps != null)
            {
                LoadObjectInfo pr = ps.Value;
                if (pr != null)
                {
                    // Started by method name, so renaming Download breaks this call without a
                    // compile error. Download sets nowDownloading before its first yield, and that
                    // part runs inside this call.
                    StartCoroutine("Download", pr);
                }
            }
        }
    }

    public LoadObjectInfo GetLoadObjectInfo(string fileName)
    {
        if (LoadObjectList.ContainsKey(fileName))
        {
            return LoadObjectList[fileName];
        }

        return null;
    }

    public ASSETS_BUNDLE_LOAD_STATUS GetLoadObjectInfoStatus(string fileName)
    {
        ASSETS_BUNDLE_LOAD_STATUS status = ASSETS_BUNDLE_LOAD_STATUS.ABLS_NONE;

        if (LoadObjectList.ContainsKey(fileName))
        {
            LoadObjectInfo loadObjectInfo = LoadObjectList[fileName];
            if (loadObjectInfo != null)
            {
                status = loadObjectInfo.status;
            }
        }

        return status;
    }

    public void Unload()
    {
        // Keys are copied first because removing from a Dictionary while enumerating it throws.
        List<string> fileNames = new List<string>();
        foreach (KeyValuePair<string, LoadObjectInfo> pair in LoadObjectList)
        {
            fileNames.Add(pair.Key);
        }

        for (int index = 0; index < fileNames.Count; index++)
        {
            LoadObjectInfo loadObjectInfo = LoadObjectList[fileNames[index]];
            if (loadObjectInfo.assetBundle != null)
            {
                // Unload(false) frees the bundle but keeps objects already loaded from it alive.
                loadObjectInfo.assetBundle.Unload(false);
                loadObjectInfo.assetBundle = null;
                loadObjectInfo = null;
            }

            LoadObjectList.Remove(fileNames[index]);
        }
    }

    public void Unload(string fileName)
    {
        if (LoadObjectList.ContainsKey(fileName))
        {
            LoadObjectInfo loadObjectInfo = LoadObjectList[fileName];
            if (loadObjectInfo != null)
            {
                if (loadObjectInfo.assetBundle != null)
                {
                    loadObjectInfo.assetBundle.Unload(false);
                    loadObjectInfo.assetBundle = null;
                    loadObjectInfo = null;
                }

                // Only entries with a non-null info are removed; a null entry stays in the list.
                LoadObjectList.Remove(fileName);
            }
        }
    }

    public bool IsVersionCached(string fileName ,string url, int version)
    {
        string path = Singleton<GlobalDataManager>.Instance.AssetbundleServerPath + url + "/" + fileName + ".assetbundle";
        // True only for the exact URL and version that LoadFromCacheOrDownload cached.
        return Caching.IsVersionCached(path, version);
    }
}
