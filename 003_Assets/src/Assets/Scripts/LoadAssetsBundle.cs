/*
 * Downloads an asset bundle through Unity's cache as a coroutine. It writes progress, status and
 * the bundle into the shared LoadObjectInfo, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class LoadAssetsBundle : MonoBehaviour {

    public LoadAssetsBundle()
    {
    }

    public void SendLoadAssetBundle(LoadManager.LoadObjectInfo info)
    {
        StartCoroutine(LoadAssetBundle(info));
    }

    private IEnumerator LoadAssetBundle(LoadManager.LoadObjectInfo info)
    {
        if (info != null) {
            // For example, url "chara" and name "a01" give the server path plus
            // "chara/a01.assetbundle"; info.version selects the cached copy.
            string path = Singleton<GlobalDataManager>.Instance.AssetbundleServerPath + info.url + "/" + info.name + ".assetbundle";
            WWW download = WWW.LoadFromCacheOrDownload(path, info.version);
            info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_WAIT;

            // Copies progress once per frame until the download is done; the value is then forced
            // to 1.0 because the last polled value may be lower.
            while(!download.isDone)
            {
                info.progress = download.progress;
                yield return null;
            }
            info.progress = 1.0f;

            if (download.error != null)
            {
                info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR;
            }
            else if (download.isDone != true)
            {
                info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR;
            }
            else
            {
                info.assetBundle = download.assetBundle;
                // A download without an error can still yield no bundle, so this check chooses
                // between ABLS_ERROR and ABLS_CONPLETE.
                if(info.assetBundle == null)
                {
                    info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR;
                }else{
                    info.status = LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_CONPLETE;
                }
            }
        }

        //終了
        Destroy(this.gameObject);
    }

}
