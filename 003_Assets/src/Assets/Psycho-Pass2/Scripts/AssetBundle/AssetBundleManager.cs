/*
 * Downloads one asset bundle per instance from the download server, falling back to bundles
 * already registered in AssetBundleHolder, and then hands out assets from it. A caller runs
 * Download as a coroutine together with a Task, then reads Status, ErrorMessage or GetErrorCode.
 * Once Status is SUCCESS, the caller uses Select, GetMainAsset or the Load methods, all of which
 * read the single asset_bundle field and return null while it is unset. GetRequestUrl builds the
 * request URL by itself and is static, as is activeIndicator, which every instance shares.
 * Progress mirrors the request's progress each frame while Download waits.
 */
using UnityEngine;
using System.IO;
using System.Collections;

namespace AssetBundleManagerCS
{
	/// <summary>
	/// AssetBundleManager
	/// </summary>
	public class AssetBundleManager
	{
		/// <summary>
		/// キャッシュ設定
		/// </summary>
		public enum CACHE
		{
			/// <summary>
			/// キャッシュしない.
			/// </summary>
			NG			= 0,
			/// <summary>
			/// キャッシュする.
			/// </summary>
			OK			= 1,
		}
		
		/// <summary>
		/// ロード状態
		/// </summary>
		public enum STATUS
		{
			/// <summary>
			/// Only PROCESSING, SUCCESS, WWW_ERROR, DATA_NOTHING_ERROR, EXTERNAL_ERROR, TIME_OUT
			/// and NOT_REACHABLE are assigned by this class, since status is private; GetErrorCode
			/// turns the error values into numeric codes.
			/// </summary>
			NONE		= 0,
			PROCESSING	= 1,
			SUCCESS		= 2,
			WWW_ERROR	= 3,
			DATA_NOTHING_ERROR	= 4,
			EXTERNAL_ERROR		= 5,
			ETC_ERROR	= 6,
			TIME_OUT	= 7,
			NOT_REACHABLE	= 8,
			WAIT	= 9,
		}
		
		/// <summary>
		/// 読み込んだAssetBundle.
		/// </summary>
		private AssetBundle asset_bundle;

		/// <summary>
		/// 進行状態
		/// </summary>
		private float progress;
		/// <summary>
		/// Status
		/// </summary>
		private STATUS status = STATUS.PROCESSING;
		/// <summary>
		/// エラーメッセージ
		/// </summary>
		private string error_message = string.Empty;
		/// <summary>
		/// デバイス名
		/// </summary>
		private string device_name = string.Empty;
        /// <summary>
        /// ファイル名
        /// </summary>
        private string filename = string.Empty;

		/// <summary>
		/// Shared by all instances: when true, Download starts the AssetBundleDataManager indicator
		/// for the file. Download calls StopIndicator after its retry loop whether or not the
		/// indicator was started.
		/// </summary>
		public static bool activeIndicator {get;set;}

		public STATUS Status {
			get { return status; }
		}
		
		public string ErrorMessage {
			get { return error_message; }
		}
		
		public string DeviceName
		{
			get{ return device_name; }
		}

		public string FileName
		{
			get { return filename; }
		}

		/// <summary>
		/// 進行状態
		/// </summary>
		public float Progress {
			get { return progress; }
		}

		/// <summary>
		/// コンストラクター
		/// </summary>
		public AssetBundleManager()
		{
            // Fixed to Android; GetRequestUrl uses its own fixed copy of the same value rather
            // than this field.
            device_name = "Android";
		}

		/// <summary>
		/// デバッグ用のキャッシュデータを削除する場合に使用.
		/// </summary>
		public void CleanCache()
		{
			// Clears Unity's whole asset bundle cache, not only this bundle, so later
			// LoadFromCacheOrDownload calls in Download have to fetch again.
			Caching.CleanCache();
		}

		/// <summary>
		/// AssetBundleの準備が完了したてるフラグを通知.
		/// </summary>
		public IEnumerator Start()
		{
			// 準備完了
			status = STATUS.PROCESSING;

            // Status is reset to PROCESSING first, so a SUCCESS left over from an earlier load
            // does not end the wait; the coroutine then yields one frame at a time until Download
            // or another path sets SUCCESS.
            while (status != STATUS.SUCCESS)
                yield return null;
		}

		/// <summary>
		/// URl生成処理.
		/// </summary>
		/// <returns>The request URL.</returns>
		/// <param name="dir">Dir.</param>
		/// <param name="file_name">File name.</param>
		/// <param name="version">Version.</param>
		public static string GetRequestUrl(string dir, string file_name, int version)
		{
            string url = string.Empty;

            string _device_name = string.Empty;

            _device_name = "Android";

            JSONObject reqJson = new JSONObject(JSONObject.Type.OBJECT);
			// Each value is wrapped in literal quote characters before being added to the JSON
			// object.
			reqJson.AddField ("dir", "\"" + dir + "\"");
			reqJson.AddField ("file_name", "\"" + file_name + "\"");
			reqJson.AddField ("device_name", "\"" + _device_name + "\"");
            Base64str base64str = new Base64str("UTF-8");
            // The JSON text and, two lines below, the bare file name both go through Base64str's
            // EncodeHex with UTF-8; the encoded name forms the path and the encoded JSON forms the
            // datab query value.
            string request_str = base64str.EncodeHex(reqJson.ToString());

            string request_filename = base64str.EncodeHex(file_name);

            string request_server_path = GlobalDataManager.DL_SERVER_PATH;
            string request_file_path = "resource/assetbundle/p/" + request_filename;
            string request_data = "?datab=" + request_str;

            // The result has the form DL_SERVER_PATH + resource/assetbundle/p/<encoded name> +
            // ?datab=<encoded JSON> + &appver=<APP_VER>; the parts are joined with no separator,
            // so DL_SERVER_PATH must end with a slash.
            url = request_server_path + request_file_path + request_data + "&appver=" + GlobalDataManager.APP_VER;

			return url;
		}

		/// <summary>
		/// AssetBundleのMainAssetをWWWダウンロードする処理.
		/// </summary>
		/// <returns>The download.</returns>
		/// <param name="task">Task.</param>
		/// <param name="dir">Dir.</param>
		/// <param name="file_name">File name.</param>
		/// <param name="version">Version.</param>
		public IEnumerator Download(Task task, string dir, string file_name, int version = 1)
		{
            // Reset on each call so ErrorMessage reflects only this download; filename is stored
            // before the early exit, so FileName is set on every call.
            error_message = string.Empty;

            filename = file_name;

            //　既にAssetBundleのローカルキャッシュを持っているか.
            if (this.asset_bundle != null)
            {
                // A bundle this instance already holds, from an earlier Download, Select or
                // GetAssetBundleHolerData, ends the call at once with SUCCESS, skipping both the
                // request and the indicator.
                status = STATUS.SUCCESS;
                yield break;
            }

            if( activeIndicator ) AssetBundleDataManager.Instance.StartIndicator(file_name);

            // URLの作成.
            string url = GetRequestUrl(dir, file_name, version);
            
            // Caching is ready.
            while (!Caching.enabled)
                yield return null;
            // LoadFromCacheOrDownload relies on Unity's cache, so the coroutine waits until the
            // cache is both enabled and ready before the first request.
            while (!Caching.ready)
                yield return null;
            
            int wwwRetryCount = 0;

            // At most two attempts. The only path that reaches wwwRetryCount++ without a break is
            // a first-attempt time-out with no progress and no bundle in AssetBundleHolder; every
            // outcome of the second attempt breaks.
            while (wwwRetryCount <= 1)
            {
                // The using block disposes each attempt's request on every exit, including the
                // breaks inside it, before any retry.
                using (WWWWithTimeOut www = new WWWWithTimeOut(WWW.LoadFromCacheOrDownload(url, version), 10f, 7f, 180f, true, true, 3f))
                {
                    // Wait for load.
                    float nowTime = Time.realtimeSinceStartup;
                    // Real time between frames, taken from realtimeSinceStartup and so independent
                    // of Time.timeScale, is passed to the wrapper through AddTime; for example,
                    // frames at 12.00 s and 12.05 s add 0.05.
                    float beforeTime = nowTime;

                    // The wait ends when the request is done or when the wrapper reports time-out,
                    // unreachable network or error, checked in that order each frame.
                    while (!www.isDone)
                    {
                        if (www.isTimeOut)
                            break;

                        if (www.isNonReachable)
                            break;

                        if (www.isError)
                            break;

                        nowTime = Time.realtimeSinceStartup;

                        www.AddTime(nowTime - beforeTime);

                        beforeTime = nowTime;

                        progress = www.progress;
						
                        yield return null;
                    }

                    // Read once more after the loop, so Progress holds the final value even when
                    // the loop exits without yielding.
                    progress = www.progress;

                    // Not done
                    if (task.Running)
                    {
                        // 通信不能なら
                        if (www.isNonReachable)
                        {
                            // アセットバンドル取得
                            asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
                            // With no network, a bundle already registered in AssetBundleHolder
                            // under the same dir, name and version still counts as SUCCESS;
                            // otherwise the task is stopped and the status becomes NOT_REACHABLE.
                            if (asset_bundle != null)
                            {
                                // 取得できたら取得OK
                                status = STATUS.SUCCESS;
                            }
                            else
                            {// 取得できなかったら
                                //　通信に失敗したら通信を中断する
                                task.Stop();
                                error_message = "assetBundle NotReachable";
                                status = STATUS.NOT_REACHABLE;
                            }
                            break;
                        }
                        // タイムアウトだったら
                        if (www.isTimeOut)
                        {
                            // アセットバンドル取得
                            asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
                            if (asset_bundle != null)
                            {
                                // 取得できたら取得OK
                                status = STATUS.SUCCESS;
                                break;
                            }
                            else
                            {// 取得できなかったら
                                // 通信中であれば終わるまできっと待つよ
                                error_message = "assetBundle TIME OUT";
                                status = STATUS.TIME_OUT;

                                // After a time-out with no held bundle, a request that showed
                                // progress stops the task at once. A request with no progress
                                // falls through to a retry on the first attempt, and only the
                                // second attempt stops the task.
                                if (www.isNonProgress)
                                {// 進捗0ならリトライやめる
                                    if (wwwRetryCount == 1)
                                    {
                                        task.Stop();
                                        break;
                                    }
                                }else
                                {// 進捗あってタイムアウトなら遅いのでやめる
                                    task.Stop();
                                    break;
                                }
                            }
                        }
                        else
                        {// エラーだったら
                            if (www.isError)
                            {
                                asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
                                if (asset_bundle != null)
                                {
                                    status = STATUS.SUCCESS;
                                }
								else
								{
                                    //　通信に失敗したら通信を中断する
                                    task.Stop();
                                    error_message = www.error;
                                    if (www.isNonReachable)
                                    {
                                        status = STATUS.NOT_REACHABLE;
                                    }
                                    else
                                    if (www.isTimeOut)
                                    {
                                        status = STATUS.TIME_OUT;
                                    }
                                    else
                                    {
                                        status = STATUS.WWW_ERROR;
                                    }
							    }
                                break;
                            }
							
                            // Reached when the wait ended with no unreachable, time-out or error
                            // flag. A completed request whose assetBundle is null gives
                            // DATA_NOTHING_ERROR and stops the task.
                            asset_bundle = www.assetBundle;
							
                            if (asset_bundle == null)
                            {
                                //　アセットが空なら通信を中断する.
                                task.Stop();
                                error_message = "ConnectSuccess BUT www.assetBundle is null";
                                status = STATUS.DATA_NOTHING_ERROR;
                            }else
                            {
                                status = STATUS.SUCCESS;
                            }
                            break;
                        }
                    }
                    else
                    {
                        //　通信を中断していたらキャッシュかみ
                        asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
                        // When the Task is no longer running after the wait, AssetBundleHolder is
                        // still tried. Failing that, the status is NOT_REACHABLE or TIME_OUT from
                        // the wrapper's flags, or EXTERNAL_ERROR when neither flag is set.
                        if (asset_bundle != null)
                        {
                            status = STATUS.SUCCESS;
                            break;
                        }
                        else
                        {
                            //　通信に失敗したら通信を中断する.
                            task.Stop();
                            error_message = "assetBundle !task.Running";
                            if (www.isNonReachable)
                            {
                                status = STATUS.NOT_REACHABLE;
                            }
                            else
                            if (www.isTimeOut)
                            {
                                status = STATUS.TIME_OUT;
                            }
                            else
                            {
                                status = STATUS.EXTERNAL_ERROR;
                            }
                            break;
                        }
                    }
                }
                wwwRetryCount++;
            }// retry loop end

            // Runs after every path through the retry loop, even when activeIndicator was false
            // and StartIndicator was never called; only the early return for a held bundle skips
            // it.
            AssetBundleDataManager.Instance.StopIndicator(file_name);
		}

		public AssetBundle GetAssetBundleHolerData( string dir, string file_name, int version = 1)
		{
			// Replaces this instance's bundle with the AssetBundleHolder entry, or with null when
			// none matches, so the Load methods afterwards read that entry.
			this.asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
			
			return this.asset_bundle;
		}

		/// <summary>
		/// AssetBundle名指定のアセットバンドルから必要なデータを抽出.
		/// </summary>
		/// <param name="fileName">AssetBundleKey name.</param>
		public bool Select( string dir, string file_name, int version = 1 )
		{
			// Same lookup as GetAssetBundleHolerData, but reports whether an entry was found; a
			// miss also drops this instance's reference to any bundle it held.
			this.asset_bundle = AssetBundleHolder.GetAssetBundle(dir, file_name, version);
			
            if (this.asset_bundle == null)
            {
                return false;
            }
			
			return true;
        }


        /// <summary>
        /// mainAssetを取得
        /// </summary>
        /// <returns></returns>
        public object GetMainAsset()
        {
            if (this.asset_bundle == null)
                return null;
            
            return this.asset_bundle.mainAsset;
        }

        /// <summary>
        /// Texture2DをAssetBundleからロードする処理.
        /// </summary>
        /// <returns>The texture2 d.</returns>
        /// <param name="fileName">File name.</param>
        public Texture2D LoadTexture2D( string fileName )
        {
            if (this.asset_bundle == null)
                return null;
            
            // Load returns null when no asset has that name, and the as cast returns null when the
            // asset found is not a Texture2D; the other typed loaders below follow the same
            // pattern.
            Texture2D t2d = this.asset_bundle.Load( fileName, typeof(Texture2D) ) as Texture2D;  
            return t2d;
        }

		/// <summary>
		/// TextAssetをAssetBundleからロードする処理.
		/// </summary>
		/// <returns>The text asset.</returns>
		/// <param name="fileName">File name.</param>
		public TextAsset LoadTextAsset( string fileName )
        {
            if (this.asset_bundle == null)
                return null;
            
            TextAsset text = this.asset_bundle.Load( fileName, typeof(TextAsset) ) as TextAsset;  
            return text;
        }
		
		public AudioClip LoadAudioClip( string fileName )
		{
			if (this.asset_bundle == null)
                return null;
            
			AudioClip clip = this.asset_bundle.Load( fileName, typeof(AudioClip) ) as AudioClip;
			return clip;
		}

		public GameObject LoadGameObject( string fileName )
		{
			if (this.asset_bundle == null)
				return null;

			GameObject obj = this.asset_bundle.Load (fileName, typeof(GameObject)) as GameObject;
			return obj;
		}

		public UIAtlas LoadAtlas( string fileName )
		{
			if (this.asset_bundle == null)
				return null;
			
			UIAtlas atlas = this.asset_bundle.Load (fileName, typeof(UIAtlas)) as UIAtlas;
			return atlas;
		}

		/// <summary>
		/// AssetBundleが保持するデータをすべて返す.
		/// </summary>
		/// <returns>The all.</returns>
		public UnityEngine.Object[] LoadAll()
		{
            if (this.asset_bundle == null)
            return null;

			return this.asset_bundle.LoadAll();
		}

		public int GetErrorCode()
		{
			// TIME_OUT and NOT_REACHABLE each get their own code, the other four error statuses
			// share 500, and NONE, PROCESSING, SUCCESS and WAIT give 0.
			if (this.status == STATUS.TIME_OUT) return 99996;
			else if (this.status == STATUS.NOT_REACHABLE) return 99997;
			else if (this.status == STATUS.WWW_ERROR) return 500;
			else if (this.status == STATUS.DATA_NOTHING_ERROR) return 500;
			else if (this.status == STATUS.EXTERNAL_ERROR) return 500;
			else if (this.status == STATUS.ETC_ERROR) return 500;

			return 0;
		}

		public void UnloadAssetBudle(bool unloadAllLoadedObjects)
		{
			if (this.asset_bundle == null)
				return;

			// When unloadAllLoadedObjects is true, objects already loaded from the bundle are
			// destroyed too. The bundle may be the same object AssetBundleHolder holds, since
			// Select and Download can take it from there.
			this.asset_bundle.Unload (unloadAllLoadedObjects);
		}
	}

}
