/*
 * Loads a single asset from an asset bundle at a URL as a coroutine and leaves it in Obj for the
 * caller to read after the coroutine ends. The bundle comes through Unity's cache when caching is
 * enabled. It is unloaded with Unload(false) once the asset is taken, so the asset stays usable
 * while the bundle data is freed.
 */
using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// AssetBundle読み込みクラス
/// 汎用的に使用目的のみの為、扱い要注意.
/// </summary>
public class AssetBundleLoader
{	
    public UnityEngine.Object Obj;
    
    /// <summary>
    /// AssetBundleLoader.LoadBundle<TYPE> ( url, 1, "treeIcon", "assets/Resources/Models/environment.unity3d").;
    /// </summary>
    /// <param name="url">Url.</param>
    /// <param name="version">Version.</param>
    /// <param name="assetName">Asset name.</param>
    /// <param name="assetPath">Asset path.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public IEnumerator LoadBundle<T>(string url, int version, string assetName, string assetPath) where T : UnityEngine.Object  
    {
        // Cleared first, so a failed load leaves Obj null rather than a previous result.
        Obj = null;

        WWW download;
        
        //キャッシュが有効なら読み込んだAssetBundleは自動的にキャッシュする.
        if(Caching.enabled)
        {
            //キャッシュ準備が出来るまで待つ.
            while(!Caching.ready)
            {
                yield return null;
            }
            
            download = WWW.LoadFromCacheOrDownload(url, version);
        }
        else
        {
            download = new WWW(url);
        }
        
        //ダウンロードが終わるまで待つ.
        yield return download;
        
        //読み込んだアセットバンドルをロードできない場合はビルドが失敗等の原因が考えられる.
        if(download.error != null)
        {
            // On a download error Obj stays null, which is how the caller sees the failure.
            download.Dispose();
            yield break;
        }

        //読み込んだアセットバンドルを取り出す.
        AssetBundle bundle = download.assetBundle;

        download.Dispose();
        download = null;

        // An empty or null name selects the bundle's main asset; otherwise the asset of that name
        // and type T is loaded, which is null when absent.
        if (assetName == String.Empty || assetName == null)
        {
            Obj = bundle.mainAsset;
        }
        else
        {
            Obj = bundle.Load(assetName, typeof(T));
        }
        
        //アセットバンドルを破棄.このメソッドを呼ばないとメモリ完全に開放できない.
        bundle.Unload(false);  
    }
}
