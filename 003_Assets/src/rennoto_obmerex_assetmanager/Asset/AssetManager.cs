/*
 * Loads assets and scenes out of downloaded asset bundles inside a singleton MonoBehaviour that
 * Unity's Update drives each frame. Setup first downloads a management-info bundle and parses its
 * text asset into tables that map asset ids and scene names to bundle names; IsReady reports false
 * until that finishes. Load calls create or reuse AssetRequest, SceneRequest and BundleRequest
 * objects, which are kept in name-keyed tables and advanced head-first through FIFO queues, with
 * bundles updated before assets and assets before scenes. Reference counts on asset and bundle
 * requests decide when finished entries are unloaded and dropped from their tables. An error seen
 * at the head of any queue sets a flag that halts all per-frame work until ReSetup clears it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


//------------------------------------------------------------------------
/// <summary>
/// アセット管理クラス
/// </summary>
public class OBMEREX_AssetManager : OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>
{
    //------------------------------------------------------------------------
    // 定数
    //------------------------------------------------------------------------
    // 管理情報のファイル名
    public const string ManagementInfoFileName = "AssetManagement";

    // アセットバンドルの拡張子
    public const string BundleExtension = ".bundle";

    // アセットバンドルとして運用するファイルの格納先
    public const string INGAME_ASSETBUNDLE_DIR = "inGame";

    //------------------------------------------------------------------------
    // 列挙型
    //------------------------------------------------------------------------
    /// <summary>
    /// ステート遷移用ステート
    /// </summary>
    private enum State
    {
        /// <summary>
        /// The manager starts here, and its Update does nothing in this state until Setup or
        /// ReSetup moves it to Setup.
        /// </summary>
        Init,           // 初期状態
        /// <summary>
        /// Left for Active by UpdateStateSetup once the management info has been parsed.
        /// </summary>
        Setup,          // 管理情報読み込み中
        Active,         // 稼動中
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// アセットリクエストコールバック
    /// </summary>
    public delegate void AssetRequestCallback(OBMEREX_AssetRequest a_request);

    /// <summary>
    /// シーンリクエストコールバック
    /// </summary>
    public delegate void SceneRequestCallback(OBMEREX_SceneRequest a_request);

    //------------------------------------------------------------------------
    /// <summary>
    /// アセットリクエストクラス
    /// </summary>
    public class AssetRequest : OBMEREX_AssetRequest
    {
        /// <summary>
        /// ステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Default state of a new object; the constructor leaves it at once, and Unload sets it
            /// back here.
            /// </summary>
            Init,           // リクエストを作成

            /// <summary>
            /// BundleLoading waits for the shared BundleRequest to complete. AssetLoading then
            /// waits on Unity's AssetBundleRequest.
            /// </summary>
            BundleLoading,  // アセットバンドルの更新待ち
            AssetLoading,   // アセットの読み込み待ち
            Complete,       // 終了

            /// <summary>
            /// Entered when the bundle request reports an error or the bundle lacks the asset; only
            /// Retry leaves it.
            /// </summary>
            Error,          // 失敗
        }

        //------------------------------------------------------------------------
        // 変数
        //------------------------------------------------------------------------
        // ステート
        private AssetRequest.State m_state;

        // アセットID
        private string m_assetId;

        // アセットの型
        private Type m_assetType;

        // アセット管理情報
        private OBMEREX_AssetManagementInfo.AssetInfo m_info;

        // アセットバンドルのリクエスト
        private OBMEREX_AssetManager.BundleRequest m_bundleRequest;

        // アセットのリクエスト
        private AssetBundleRequest m_assetRequest;

        // アセット
        private UnityEngine.Object m_asset;

        //-----------------------------------------------------
        // 参照されているカウント
        private int m_reference;

        //-----------------------------------------------------
        // アセット取得時のコールバック
        private OBMEREX_AssetManager.AssetRequestCallback m_callbacks;

        //------------------------------------------------------------------------
        // 生成・破棄
        //------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AssetRequest(string a_assetId, Type a_assetType, OBMEREX_AssetManagementInfo.AssetInfo a_assetInfo, OBMEREX_AssetManager.BundleRequest a_bundleRequest)
        {
            // The asset type is fixed here, so later LoadAsset calls for the same id reuse this
            // request even if they pass a different type.
            m_assetId = a_assetId;
            m_assetType = a_assetType;
            m_info = a_assetInfo;
            m_bundleRequest = a_bundleRequest;
            // Starts at zero; the manager adds one reference for each LoadAsset call right after
            // it builds the request.
            m_reference = 0;

            // Construction goes straight to BundleLoading, and progress starts on the next Update
            // the manager runs while this request is at the head of its queue.
            this.StartStateBundleLoading();
        }


        //------------------------------------------------------------------------
        // パブリック関数
        //------------------------------------------------------------------------
        /// <summary>
        /// コールバックの追加
        /// </summary>
        public void AddCallback(OBMEREX_AssetManager.AssetRequestCallback a_callback)
        {
            // A null callback is ignored, so LoadAsset without a callback still goes on to add a
            // reference.
            if (a_callback == null)
            {
                return;
            }

            // A request that has already completed calls the new callback right away, because
            // StartStateComplete will not run again for it.
            if (m_state == AssetRequest.State.Complete)
            {
                a_callback(this);
            }

            // Callbacks are chained into one multicast delegate, and they run in the order they
            // were added.
            if (m_callbacks == null)
            {
                m_callbacks = a_callback;
            }
            else
            {
                m_callbacks += a_callback;
            }
        }

        /// <summary>
        /// 参照カウントの追加
        /// </summary>
        public void AddReference()
        {
            // Each LoadAsset call adds one reference; a matching UnloadRequest is needed before
            // the manager will unload the asset.
            m_reference++;
        }

        /// <summary>
        /// リトライ
        /// </summary>
        public void Retry()
        {
            // Only a request in Error can retry. The bundle request is reset first so that it
            // downloads again, and then this request goes back to waiting on it.
            if (m_state == AssetRequest.State.Error)
            {
                if (m_bundleRequest != null)
                {
                    // The bundle request's own Retry only acts if that request is in its Error
                    // state.
                    m_bundleRequest.Retry();
                }

                this.StartStateBundleLoading();
            }
        }

        /// <summary>
        /// リクエストの解除
        /// </summary>
        public void UnloadRequest()
        {
            // Decrements but clamps at zero, so extra releases cannot push the count negative: 1
            // becomes 0, and 0 stays 0.
            m_reference = Mathf.Max(m_reference-1, 0);
        }

        /// <summary>
        /// アンロード処理       
        /// </summary>
        public void Unload()
        {
            // After completion m_bundleRequest is already null because the bundle reference was
            // given back then, so this release only runs for a request that never finished.
            if (m_bundleRequest != null)
            {
                m_bundleRequest.UnloadRequest();
            }

            // Dropping the loaded object here, together with the manager's later
            // Resources.UnloadUnusedAssets call, lets Unity free the asset once no other object
            // holds it.
            m_assetRequest = null;
            m_asset = null;

            // Resets to Init, so the manager's Update no longer moves this request forward.
            m_state = AssetRequest.State.Init;
        }

        /// <summary>
        /// 読み込みが終了しているか
        /// </summary>
        public bool IsDone()
        {
            // True only in Complete. The callbacks run before the state becomes Complete, so code
            // inside a callback sees false here.
            return (m_state == AssetRequest.State.Complete);
        }

        /// <summary>
        /// 管理情報が不要か
        /// </summary>
        public bool IsUnused()
        {
            // The manager unloads a request only when this is true and IsDone is also true, so
            // requests that are still loading are kept.
            return (m_reference <= 0);
        }

        /// <summary>
        /// 失敗しているか
        /// </summary>
        public bool IsError()
        {
            return (m_state == AssetRequest.State.Error);
        }

        /// <summary>
        /// 進捗を取得
        /// </summary>
        public float GetProgress()
        {
            // Progress is split evenly between the two stages, and Init or Error report 0.
            float progress = 0.0f;

            switch (m_state)
            {
                case AssetRequest.State.BundleLoading:
                {
                    // First half, scaled from the bundle's download progress: a bundle at 0.6
                    // gives 0.3.
                    progress = m_bundleRequest.GetProgress() / 2.0f;
                    break;
                }
                case AssetRequest.State.AssetLoading:
                {
                    // Second half: an asset load at 0.4 gives 0.5 + 0.2 = 0.7.
                    progress = 0.5f + m_assetRequest.progress / 2.0f;
                    break;
                }
                case AssetRequest.State.Complete:
                {
                    progress = 1.0f;
                    break;
                }
            }

            return progress;
        }

        /// <summary>
        /// アセットを取得
        /// </summary>
        public UnityEngine.Object GetAsset()
        {
            // Null until the asset load finishes, and null again after Unload.
            return m_asset;
        }

        /// <summary>
        /// アセットIDを取得
        /// </summary>
        public string GetAssetId()
        {
            return m_assetId;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // Both checks run in sequence, so a request whose bundle completes this frame starts
            // its asset load in the same call.
            if (m_state == AssetRequest.State.BundleLoading)
            {
                this.UpdateStateBundleLoading();
            }

            // Reached in the same call when the bundle stage has just moved to AssetLoading.
            if (m_state == AssetRequest.State.AssetLoading)
            {
                this.UpdateStateAssetLoading();
            }
        }

        /// <summary>
        /// 文字列を取得
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Shown per entry by OnDebugGUI as id, reference count and state.
            return m_assetId + "(" + m_reference + ") = " + m_state;
        }


        //------------------------------------------------------------------------
        // プライベート関数
        //------------------------------------------------------------------------
        /// <summary>
        /// [開始処理]アセットバンドルの更新
        /// </summary>
        private void StartStateBundleLoading()
        {
            // Needs m_bundleRequest to be set, and both the constructor and Retry call this only
            // while it still is.
            m_state = AssetRequest.State.BundleLoading;
        }

        /// <summary>
        /// [更新処理]アセットバンドルの更新
        /// </summary>
        private void UpdateStateBundleLoading()
        {
            // On a bundle error the request becomes Error, and the manager sees that and sets its
            // halt flag.
            if (m_bundleRequest.IsError())
            {
                m_state = AssetRequest.State.Error;
            }

            // Once the bundle is loaded, the asynchronous asset load is started.
            if (m_bundleRequest.IsDone())
            {
                this.StartStateAssetLoading();
            }
        }

        /// <summary>
        /// [開始処理]アセットの読み込み
        /// </summary>
        private void StartStateAssetLoading()
        {
            // Returns null when the bundle does not contain the asset id, and that case is handled
            // as an error.
            m_assetRequest = m_bundleRequest.LoadAssetAsync(m_assetId, m_assetType);

            // A missing asset name leads to Error instead of a later null dereference in
            // UpdateStateAssetLoading.
            if (m_assetRequest != null)
            {
                m_state = AssetRequest.State.AssetLoading;
            }
            else
            {
                m_state = AssetRequest.State.Error;
            }
        }

        /// <summary>
        /// [更新処理]アセットの読み込み
        /// </summary>
        private void UpdateStateAssetLoading()
        {
            // Only when Unity reports the load done are the result copied and the bundle reference
            // released.
            if (m_assetRequest.isDone)
            {
                m_asset = m_assetRequest.asset;
                // Gives back the reference LoadBundle added for this asset; when the count reaches
                // zero, the manager unloads the bundle on a later frame.
                m_bundleRequest.UnloadRequest();
                m_bundleRequest = null;

                // The field is cleared before completing so that Unload does not release the same
                // bundle reference twice.
                this.StartStateComplete();
            }
        }

        /// <summary>
        /// [開始処理]完了
        /// </summary>
        private void StartStateComplete()
        {
            // Callbacks run once and are then cleared, so each one receives this request a single
            // time.
            if (m_callbacks != null)
            {
                m_callbacks(this);
                m_callbacks = null;
            }

            // Set after the callbacks, so IsDone is still false while they run even though
            // GetAsset already returns the object.
            m_state = AssetRequest.State.Complete;
        }
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// アセットバンドルリクエストクラス
    /// </summary>
    public class BundleRequest
    {
        /// <summary>
        /// ステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Init is the state of a new object and also the state Unload returns it to.
            /// </summary>
            Init,   // リクエストを作成

            /// <summary>
            /// Prepare issues the download on the next Update, and Loading waits for it to finish.
            /// A download error sends the request back to Prepare.
            /// </summary>
            Prepare,// 読み込みの準備
            Loading,// 読み込み待ち
            Complete,   // アセットバンドルの読み込みが終了

            /// <summary>
            /// Retry only acts in this state, moving the request back to Prepare.
            /// </summary>
            Error,      // 失敗
        }

        //------------------------------------------------------------------------
        // 変数
        //------------------------------------------------------------------------
        // ステート
        private BundleRequest.State m_state;

        // アセットバンドル名
        private string m_bundleName;

        // URL
        private string m_url;

        // バージョン
        private OBMEREX_AssetManagementInfo.BundleInfo m_info;

        //-----------------------------------------------------
        // 参照されているカウント
        private int m_reference;

        //-----------------------------------------------------
        // 通信系
        private WWW m_www;

        // アセットバンドル
        private AssetBundle m_assetBundle;

        // 必須アセットバンドル
        private BundleRequest m_requiredBundle;

        //------------------------------------------------------------------------
        // 生成・破棄
        //------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BundleRequest(string a_bundleName, string a_url, OBMEREX_AssetManagementInfo.BundleInfo a_bundleInfo, OBMEREX_AssetManager.BundleRequest a_requiredBundle)
        {
            // The name is the key in the manager's bundle table and is also shown in debug output.
            m_bundleName = a_bundleName;
            m_url = a_url;
            m_info = a_bundleInfo;
            m_reference = 0;

            // A dependency bundle that LoadBundle has already requested and referenced. Unload
            // releases that reference, so the dependency can be unloaded once nothing else uses
            // it.
            m_requiredBundle = a_requiredBundle;

            // The download is not started here; it starts in UpdateStatePrepare when the manager
            // updates this request at the head of the bundle queue.
            this.StartStatePrepare();
        }

        //------------------------------------------------------------------------
        // パブリック関数
        //------------------------------------------------------------------------
        /// <summary>
        /// 参照カウントの追加
        /// </summary>
        public void AddReference()
        {
            m_reference++;
        }

        /// <summary>
        /// リトライ
        /// </summary>
        public void Retry()
        {
            // Moves back to Prepare so the next Update issues a new download.
            if (m_state == BundleRequest.State.Error)
            {
                m_state = BundleRequest.State.Prepare;
            }
        }

        /// <summary>
        /// リクエストの解除
        /// </summary>
        public void UnloadRequest()
        {
            // Clamped like the asset version: a count of 0 stays 0.
            m_reference = Mathf.Max(m_reference-1, 0);
        }

        /// <summary>
        /// アンロード処理  
        /// </summary>
        public void Unload()
        {
            // Unload(false) frees the bundle's own data but keeps any objects already loaded from
            // it, so completed assets stay usable.
            if (m_assetBundle != null)
            {
                // The field is cleared after the call, and the null checks here mean a second
                // Unload does nothing for the bundle.
                m_assetBundle.Unload(false);
                m_assetBundle = null;
            }

            // The WWW object is disposed separately from the bundle it produced.
            if (m_www != null)
            {
                m_www.Dispose();
                m_www = null;
            }
                
            // Releases the reference this bundle held on its dependency.
            if (m_requiredBundle != null)
            {
                m_requiredBundle.UnloadRequest();
            }

            // Back to Init, so Update no longer moves this request forward.
            m_state = BundleRequest.State.Init;
        }

        /// <summary>
        /// 読み込みが終了しているか
        /// </summary>
        public bool IsDone()
        {
            return (m_state == BundleRequest.State.Complete);
        }

        /// <summary>
        /// 管理情報が不要か
        /// </summary>
        public bool IsUnused()
        {
            return (m_reference <= 0);
        }

        /// <summary>
        /// 失敗しているか
        /// </summary>
        public bool IsError()
        {
            return (m_state == BundleRequest.State.Error);
        }

        /// <summary>
        /// 進捗を取得
        /// </summary>
        public float GetProgress()
        {
            float progress = 0.0f;

            // Init, Prepare and Error report 0; Loading reports the raw download progress from 0
            // to 1.
            switch (m_state)
            {
                case BundleRequest.State.Loading:
                {
                    // Checked in case the state is Loading while no download object is present.
                    if (m_www != null)
                    {
                        progress = m_www.progress;
                    }

                    break;
                }
                case BundleRequest.State.Complete:
                {
                    progress = 1.0f;
                    break;
                }
            }

            return progress;
        }

        /// <summary>
        /// アセットの読み込みリクエスト
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string a_assetName, Type a_type)
        {
            // Needs a loaded bundle; the AssetRequest calls it only after IsDone is true. It
            // returns null for names the bundle does not contain.
            if (m_assetBundle.Contains(a_assetName) == true)
            {
                return m_assetBundle.LoadAsync(a_assetName, a_type);
            }

            return null;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // Both stages can run in one call, so the download starts and its first status check
            // happens in the same frame.
            if (m_state == BundleRequest.State.Prepare)
            {
                this.UpdateStatePrepare();
            }

            // Reached on the same call right after UpdateStatePrepare has switched to Loading.
            if (m_state == BundleRequest.State.Loading)
            {
                this.UpdateStateLoading();
            }
        }

        /// <summary>
        /// 文字列を取得
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return m_bundleName + "(" + m_reference + ") = " + m_state;
        }


        //------------------------------------------------------------------------
        // プライベート関数
        //------------------------------------------------------------------------
        /// <summary>
        /// [開始処理]準備
        /// </summary>
        private void StartStatePrepare()
        {
            m_state = BundleRequest.State.Prepare;
        }

        /// <summary>
        /// [更新処理]準備
        /// </summary>
        private void UpdateStatePrepare()
        {

            // Unity serves the bundle from its cache when this URL and version number are already
            // stored, and downloads it otherwise. The version comes from the BundleInfo that
            // LoadBundle filled in.
            m_www = WWW.LoadFromCacheOrDownload(m_url, m_info.version);

            this.StartStateLoading();
        }

        /// <summary>
        /// [開始処理]アセットの読み込み
        /// </summary>
        private void StartStateLoading()
        {
            m_state = BundleRequest.State.Loading;
        }

        /// <summary>
        /// [更新処理]アセットの読み込み
        /// </summary>
        private void UpdateStateLoading()
        {
            // A download error does not produce Error: the state goes back to Prepare, so the next
            // Update issues the download again.
            if (string.IsNullOrEmpty(m_www.error) == false)
            {
                m_state = BundleRequest.State.Prepare;

            }
            else if (m_www.isDone)
            {
                // The bundle is taken only when there is no error and Unity reports the download
                // done.
                m_assetBundle = m_www.assetBundle;

                this.StartStateComplete();
            }
        }

        /// <summary>
        /// [開始処理]完了
        /// </summary>
        private void StartStateComplete()
        {
            m_state = BundleRequest.State.Complete;
        }

        /// <summary>
        /// アセットバンドル名を取得
        /// </summary>
        public string GetBundleName()
        {
            return m_bundleName;
        }
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// シーンリクエストクラス
    /// </summary>
    private class SceneRequest : OBMEREX_SceneRequest
    {
        /// <summary>
        /// ステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Init is the state of a new object and also the state Unload returns it to. A request
            /// with no bundle skips BundleLoading.
            /// </summary>
            Init,           // リクエストを作成

            BundleLoading,  // アセットバンドルの更新待ち
            SceneLoading,   // シーンの更新待ち
            Complete,       // 終了

            Error,          // 失敗
        }

        //------------------------------------------------------------------------
        // 変数
        //------------------------------------------------------------------------
        // ステート
        private SceneRequest.State m_state;

        // シーン名
        private string m_sceneName;

        // シーン情報
        private OBMEREX_AssetManagementInfo.SceneInfo m_info;

        // Additiveで読み込みを行うかどうか
        private bool m_isAddtive;

        // アセットバンドルのリクエスト
        private OBMEREX_AssetManager.BundleRequest m_bundleRequest;

        // シーンのリクエスト
        private AsyncOperation m_loadRequest;

        // コールバック
        private OBMEREX_AssetManager.SceneRequestCallback m_callback;

        //------------------------------------------------------------------------
        // 生成・破棄
        //------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneRequest(string a_sceneName, OBMEREX_AssetManagementInfo.SceneInfo a_sceneInfo, bool a_isAddtive,
                            OBMEREX_AssetManager.BundleRequest a_bundleRequest, OBMEREX_AssetManager.SceneRequestCallback a_callback)
        {
            // sceneInfo is kept as passed; for a scene missing from the management info it is the
            // default value from a failed TryGetValue.
            m_sceneName = a_sceneName;
            m_info = a_sceneInfo;
            m_isAddtive = a_isAddtive;
            m_bundleRequest = a_bundleRequest;
            m_loadRequest = null;
            m_callback = a_callback;

            // With no bundle request this calls StartStateSceneLoading, so the level load starts
            // inside the constructor.
            this.StartStateBundleLoading();
        }


        //------------------------------------------------------------------------
        // パブリック関数
        //------------------------------------------------------------------------
        /// <summary>
        /// リトライ
        /// </summary>
        public void Retry()
        {
            // Same pattern as the asset request: reset a failed bundle download, then wait on it
            // again.
            if (m_state == SceneRequest.State.Error)
            {
                if (m_bundleRequest != null)
                {
                    m_bundleRequest.Retry();
                }

                this.StartStateBundleLoading();
            }
        }

        /// <summary>
        /// アンロード処理
        /// </summary>
        public void Unload()
        {
            // Releases the bundle reference only if the scene never finished; completion has
            // already released it and set the field to null.
            if (m_bundleRequest != null)
            {
                m_bundleRequest.UnloadRequest();
                m_bundleRequest = null;
            }

            m_state = SceneRequest.State.Init;
        }

        /// <summary>
        /// 読み込みが終了しているか
        /// </summary>
        public bool IsDone()
        {
            return (m_state == SceneRequest.State.Complete);
        }

        /// <summary>
        /// 失敗しているか
        /// </summary>
        public bool IsError()
        {
            return (m_state == SceneRequest.State.Error);
        }

        /// <summary>
        /// 進捗を取得
        /// </summary>
        public float GetProgress()
        {
            float progress = 0.0f;

            // Same half-and-half split as the asset request; a scene with no bundle goes straight
            // to the second half, starting at 0.5.
            switch (m_state)
            {
                case SceneRequest.State.BundleLoading:
                {
                    progress = m_bundleRequest.GetProgress() / 2.0f;
                    break;
                }
                case SceneRequest.State.SceneLoading:
                {
                    progress = 0.5f + m_loadRequest.progress / 2.0f;
                    break;
                }
                case SceneRequest.State.Complete:
                {
                    progress = 1.0f;
                    break;
                }
            }

            return progress;
        }

        /// <summary>
        /// シーン名を取得
        /// </summary>
        public string GetSceneName()
        {
            return m_sceneName;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // Both checks run in order, so a bundle that completes this frame also starts the
            // scene load in this call.
            if (m_state == SceneRequest.State.BundleLoading)
            {
                this.UpdateStateBundleLoading();
            }

            if (m_state == SceneRequest.State.SceneLoading)
            {
                this.UpdateStateSceneLoading();
            }
        }

        /// <summary>
        /// 文字列を取得
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return m_sceneName + " = " + m_state;
        }


        //------------------------------------------------------------------------
        // プライベート関数
        //------------------------------------------------------------------------
        /// <summary>
        /// [開始処理]アセットバンドルの更新
        /// </summary>
        private void StartStateBundleLoading()
        {
            // A scene with no bundle, such as one built into the player, skips straight to loading
            // the level.
            if (m_bundleRequest != null)
            {
                m_state = SceneRequest.State.BundleLoading;
            }
            else
            {
                this.StartStateSceneLoading();
            }
        }

        /// <summary>
        /// [更新処理]アセットバンドルの更新
        /// </summary>
        private void UpdateStateBundleLoading()
        {
            // Here an error and completion are handled as exclusive branches.
            if (m_bundleRequest.IsError())
            {
                m_state = SceneRequest.State.Error;
            }
            else
            {
                if (m_bundleRequest.IsDone())
                {
                    this.StartStateSceneLoading();
                }
            }
        }

        /// <summary>
        /// [開始処理]シーンの読み込み
        /// </summary>
        private void StartStateSceneLoading()
        {
            // The flag picks between adding the level to the current scenes and replacing them.
            if (m_isAddtive)
            {
                m_loadRequest = Application.LoadLevelAdditiveAsync(m_sceneName);
            }
            else
            {
                m_loadRequest = Application.LoadLevelAsync(m_sceneName);
            }

            m_state = SceneRequest.State.SceneLoading;
        }

        /// <summary>
        /// [更新処理]シーンの読み込み
        /// </summary>
        private void UpdateStateSceneLoading()
        {
            // Once the level has loaded, the bundle reference is given back so the manager can
            // unload the bundle later.
            if (m_loadRequest.isDone)
            {
                if (m_bundleRequest != null)
                {
                    m_bundleRequest.UnloadRequest();
                    m_bundleRequest = null;
                }

                this.StartStateComplete();
            }
        }

        /// <summary>
        /// [開始処理]完了
        /// </summary>
        private void StartStateComplete()
        {
            // The single callback is invoked once and cleared; the state becomes Complete only
            // afterwards.
            if (m_callback != null)
            {
                m_callback(this);
                m_callback = null;
            }

            m_state = SceneRequest.State.Complete;
        }
    }


    //------------------------------------------------------------------------
    // 変数
    //------------------------------------------------------------------------
    /// <summary>
    /// ステート
    /// </summary>
    private OBMEREX_AssetManager.State m_state;

    // ベースURL
    private string m_baseURL = string.Empty;

    // ネットワークから読み込むならTrue
    private bool m_loadFromNetwork;

    // エラーフラグ
    private bool m_isError;

    //-----------------------------------------------------
    // アセット管理情報を読み込むリクエスト
    private WWW m_managementInfoRequest;

    // アセット管理情報
    private OBMEREX_AssetManagementInfo m_managementInfo;

    //-----------------------------------------------------
    // アセットバンドルのテーブル
    private Dictionary<string, OBMEREX_AssetManager.BundleRequest> m_bundleTable;

    // アセットバンドルのロード状態を保持する
    private Queue<OBMEREX_AssetManager.BundleRequest> m_bundleLoadQueue;

    //-----------------------------------------------------
    // アセットのテーブル
    private Dictionary<string, AssetRequest> m_assetTable;

    // アセットロード状態を保持する
    private Queue<AssetRequest> m_assetLoadQueue;

    //-----------------------------------------------------
    // シーンのテーブル
    private Dictionary<string, SceneRequest> m_sceneTable;

    // シーンのロード状態を保持する
    private Queue<SceneRequest> m_sceneLoadQueue;

    //-----------------------------------------------------
    // 破棄リスト
    private List<string> m_unloadNameList;

    //------------------------------------------------------------------------
    // パブリック関数
    //------------------------------------------------------------------------
    /// <summary>
    /// セットアップ処理
    /// </summary>
    public void Setup(string a_baseURL)
    {
        // The base URL is stored and the mode is decided before setup starts.
        m_baseURL = a_baseURL;
        m_loadFromNetwork = (m_baseURL.IndexOf("file://") < 0);

        // Builds new tables and queues and starts the management-info download; Update then takes
        // it from there.
        this.StartStateSetup();
    }

    /// <summary>
    /// Builds download URLs for the management info and for bundles. The device name here is fixed
    /// to "Android".
    /// </summary>
    public string GetRequestUrl(string dir, string file_name)
    {
        string url = string.Empty;
        
        //デバイス名
        string device_name = string.Empty;
        device_name = "Android";

        //URLを暗号化
        JSONObject datab = new JSONObject(JSONObject.Type.OBJECT);
        // Each value is wrapped in literal double quotes before it is added to the JSON object.
        datab.AddField("dir", "\"" + dir + "\"");
        datab.AddField("file_name", "\"" + file_name + "\"");
        datab.AddField("device_name", "\"" + device_name + "\"");
        Base64str base64 = new Base64str("UTF-8");
        // The JSON text is passed through EncodeHex and becomes the datab query parameter; the
        // file name is passed through EncodeHex on its own and becomes the last path segment.
        string encodeURL = (base64.EncodeHex(datab.ToString()));

        //ファイル名を暗号化
        string encodeFilename = base64.EncodeHex(file_name);

        //プレフィックス
        string prefix = GlobalDataManager.DL_SERVER_PATH;

        //サフィックス
        string fixurl  = string.Format("resource/assetbundle/p/" + encodeFilename);

        //エンコードしたGETパラメータ
        string getdatab = string.Format("?datab=" + encodeURL);

        //アプリバージョン
        url = prefix + fixurl + getdatab + "&appver=" + GlobalDataManager.APP_VER;

        // Result is DL_SERVER_PATH + "resource/assetbundle/p/" + encoded file name + "?datab=" +
        // encoded JSON + "&appver=" + APP_VER, so the URL depends on the directory, the file name
        // and the app version.
        return url;
    }

    /// <summary>
    /// 再セットアップ処理
    /// </summary>
    public void ReSetup()
    {
        // シーン系の掃除
        m_sceneLoadQueue.Clear();
        // Scenes are cleared first, then assets, then bundles, so requests that hold bundle
        // references release them before the bundles themselves are unloaded.
        foreach (SceneRequest request in m_sceneTable.Values)
        {
            request.Unload();
        }
        m_sceneTable.Clear();

        // アセット系の掃除
        m_assetLoadQueue.Clear();
        // Unload on each asset request drops its object and, if it was still loading, its bundle
        // reference.
        foreach (OBMEREX_AssetManager.AssetRequest request in m_assetTable.Values)
        {
            request.Unload();
        }
        m_assetTable.Clear();

        // アセットバンドル系の掃除
        m_bundleLoadQueue.Clear();
        // Each bundle is unloaded with Unload(false), so objects already loaded from it stay alive
        // until the UnloadUnusedAssets call below.
        foreach (OBMEREX_AssetManager.BundleRequest request in m_bundleTable.Values)
        {
            request.Unload();
        }
        m_bundleTable.Clear();

        // 管理データの掃除
        if (m_managementInfoRequest != null)
        {
            // An in-flight management-info download is disposed so that its result cannot be
            // parsed after the reset.
            m_managementInfoRequest.Dispose();
            m_managementInfoRequest = null;
        }
        // With the info gone, load calls must wait until IsReady is true again after the new
        // setup.
        m_managementInfo = null;

        // エラーフラグの除去
        m_isError = false;

        // 不要なアセットの除去
        Resources.UnloadUnusedAssets();

        // 自身の再セットアップ
        this.StartStateSetup();
    }

    /// <summary>
    /// アセット取得準備完了か
    /// </summary>
    public bool IsReady()
    {
        // True only after the management info has been parsed; the load methods read
        // m_managementInfo, which is set only in this state.
        return (m_state == OBMEREX_AssetManager.State.Active);
    }

    /// <summary>
    /// アセットの読み込み
    /// </summary>
    public OBMEREX_AssetRequest LoadAsset(string a_assetId, Type a_assetType)
    {
        // Passes a null callback; AddCallback ignores it, but the reference is still counted.
        return this.LoadAsset(a_assetId, a_assetType, (OBMEREX_AssetManager.AssetRequestCallback)null);
    }

    /// <summary>
    /// アセットの読み込み
    /// </summary>
    public OBMEREX_AssetRequest LoadAsset(string a_assetId, Type a_assetType, OBMEREX_AssetManager.AssetRequestCallback a_callback)
    {
        OBMEREX_AssetManagementInfo.AssetInfo assetInfo;
        // An id missing from the management info returns null, and nothing is queued for it.
        if (m_managementInfo.assetTable.TryGetValue(a_assetId, out assetInfo) == false)
        {
            return null;
        }

        OBMEREX_AssetManager.AssetRequest assetRequest = null;
        // An existing entry is reused, so duplicate loads share one request and add references
        // instead of loading twice.
        if (m_assetTable.TryGetValue(a_assetId, out assetRequest) == false)
        {
            OBMEREX_AssetManager.BundleRequest bundleRequest = null;
            // Adds one bundle reference for this asset; the AssetRequest gives it back when its
            // load completes.
            bundleRequest = this.LoadBundle(assetInfo.bundleName, false);
            if (bundleRequest == null)
            {
                return null;
            }

            // The new request is added to both the table, for lookups and reuse, and the queue,
            // which is processed in order each frame.
            assetRequest = new OBMEREX_AssetManager.AssetRequest(a_assetId, a_assetType, assetInfo, bundleRequest);
            m_assetTable.Add(a_assetId, assetRequest);
            m_assetLoadQueue.Enqueue(assetRequest);
        }

        // Registered before the reference is added; for a request that is already complete the
        // callback runs here, synchronously.
        assetRequest.AddCallback(a_callback);
        // Each successful call must later be matched by UnloadRequest, or the asset stays loaded.
        assetRequest.AddReference();

        return assetRequest;
    }

    /// <summary>
    /// アセットインスタンスの取得
    /// </summary>
    public OBMEREX_AssetRequest GetAssetRequest(string a_assetId)
    {
        OBMEREX_AssetManager.AssetRequest request = null;
        if (m_assetTable.TryGetValue(a_assetId, out request))
        {
            return request;
        }

        return null;
    }

    /// <summary>
    /// シーンの読み込み
    /// </summary>
    public OBMEREX_SceneRequest LoadScene(string a_sceneName)
    {
        return this.LoadScene(a_sceneName, (OBMEREX_AssetManager.SceneRequestCallback)null);
    }

    /// <summary>
    /// シーンの読み込み
    /// </summary>
    public OBMEREX_SceneRequest LoadScene(string a_sceneName, OBMEREX_AssetManager.SceneRequestCallback a_callback)
    {
        return _LoadScene(a_sceneName, false, a_callback);
    }

    /// <summary>
    /// シーンの追加読み込み
    /// </summary>
    public OBMEREX_SceneRequest LoadSceneAdditive(string a_sceneName)
    {
        return this.LoadSceneAdditive(a_sceneName, (OBMEREX_AssetManager.SceneRequestCallback)null);
    }

    /// <summary>
    /// シーンの追加読み込み
    /// </summary>
    public OBMEREX_SceneRequest LoadSceneAdditive(string a_sceneName, OBMEREX_AssetManager.SceneRequestCallback a_callback)
    {
        return _LoadScene(a_sceneName, true, a_callback);
    }

    /// <summary>
    /// シーンの読み込み
    /// </summary>
    private OBMEREX_SceneRequest _LoadScene(string a_sceneName, bool isAdditive, OBMEREX_AssetManager.SceneRequestCallback a_callback)
    {
        // A scene name already present in the table returns the existing request, and the new
        // callback and additive flag are not used.
        OBMEREX_AssetManager.SceneRequest sceneRequest = null;
        if (m_sceneTable.TryGetValue(a_sceneName, out sceneRequest) == false)
        {
            OBMEREX_AssetManager.BundleRequest bundleRequest = null;
            OBMEREX_AssetManagementInfo.SceneInfo sceneInfo;
            // Scenes not listed in the management info get no bundle request and load directly by
            // name.
            if (m_managementInfo.sceneTable.TryGetValue(a_sceneName, out sceneInfo))
            {
                bundleRequest = this.LoadBundle(sceneInfo.bundleName, false);
            }

            // Scene requests have no reference count; UpdateSceneRequest removes them from the
            // table once they finish.
            sceneRequest = new OBMEREX_AssetManager.SceneRequest(a_sceneName, sceneInfo, isAdditive, bundleRequest, a_callback);
            m_sceneTable.Add(a_sceneName, sceneRequest);
            m_sceneLoadQueue.Enqueue(sceneRequest);
        }

        return sceneRequest;
    }

    /// <summary>
    /// アセットバンドルの読み込み
    /// </summary>
    private OBMEREX_AssetManager.BundleRequest LoadBundle(string a_bundleName, bool a_ignoreRequiredBundle)
    {
        // The lookup result is not checked, so a bundle missing from the table leaves bundleInfo
        // at its default value.
        OBMEREX_AssetManagementInfo.BundleInfo bundleInfo;
        m_managementInfo.bundleTable.TryGetValue(a_bundleName, out bundleInfo);


        OBMEREX_AssetManager.BundleRequest bundleRequest = null;

        // Bundles are shared by name: each call adds a reference, but only the first one builds a
        // request and queues it.
        if (m_bundleTable.TryGetValue(a_bundleName, out bundleRequest) == false)
        {
            OBMEREX_AssetManager.BundleRequest requiredRequest = null;

            // The dependency is requested first, recursively, so it enters the queue ahead of this
            // bundle and its download finishes before this one is processed.
            if (a_ignoreRequiredBundle == false && string.IsNullOrEmpty(bundleInfo.requiredBundleName) == false)
            {
                requiredRequest = this.LoadBundle(bundleInfo.requiredBundleName, false);
                if (requiredRequest == null)
                {
                    return null;
                }
            }

            //アセットバンドルのアドレス組み立て
            string url = CreateBundleURL(a_bundleName);
            
            //バージョン
            bundleInfo.version = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(INGAME_ASSETBUNDLE_DIR, a_bundleName);


            // The version used for the download comes from AssetBundleDataManager and is written
            // into bundleInfo just before this constructor copies it.
            bundleRequest = new OBMEREX_AssetManager.BundleRequest(a_bundleName, url, bundleInfo, requiredRequest);
            m_bundleTable.Add(a_bundleName, bundleRequest);
            m_bundleLoadQueue.Enqueue(bundleRequest);
        }

        // Counts the caller's use; a bundle with zero references that has finished loading is
        // unloaded by UpdateBundleRequest.
        bundleRequest.AddReference();

        return bundleRequest;
    }

    /// <summary>
    /// インストールを行うアセットバンドルの数を取得
    /// </summary>
    public int CountInstallBundle(string a_tag)
    {
        int updateBundleCount = 0;

        // Counts the same bundles that InstallBundle would download: those matching the tag whose
        // version is not yet in Unity's cache.
        this.EnumUpdateBundle(a_tag, delegate(string a_bundleName)
        {
            updateBundleCount++;
        });

        return updateBundleCount;
    }

    /// <summary>
    /// アセットバンドルのインストール
    /// </summary>
    public void InstallBundle(string a_tag)
    {
        // Each bundle is requested without its dependency and released at once. Its reference
        // count is then zero, so once the download completes it is unloaded on the next frame
        // while the data stays in Unity's cache.
        this.EnumUpdateBundle(a_tag, delegate(string a_bundleName)
        {
            // Dependencies are not followed here, because EnumUpdateBundle already visits every
            // bundle in the table that passes the tag and cache checks.
            OBMEREX_AssetManager.BundleRequest request = this.LoadBundle(a_bundleName, true);
            request.UnloadRequest();
        });
    }

    /// <summary>
    /// アセットバンドルの読み込み数を取得
    /// </summary>
    public int GetLoadingBundleCount()
    {
        // Pending bundle requests still in the queue, including the one at its head.
        return m_bundleLoadQueue.Count;
    }

    /// <summary>
    /// 現在読み込み中のアセットバンドルの進捗を取得
    /// </summary>
    public float GetCurrentLoadingBundleProgress()
    {
        if (m_bundleLoadQueue.Count > 0)
        {
            // Reports only the head of the queue, which is the one request being processed.
            return (m_bundleLoadQueue.Peek().GetProgress());
        }

        return 0.0f;
    }

    /// <summary>
    /// アセットの読み込み数を取得
    /// </summary>
    public int GetLoadingAssetCount()
    {
        return m_assetLoadQueue.Count;
    }

    /// <summary>
    /// アセットが読み込み中かを取得
    /// </summary>
    public bool IsAssetLoading()
    {
        return (this.GetLoadingAssetCount() > 0);
    }

    /// <summary>
    /// 現在読み込み中のアセットの進捗を取得
    /// </summary>
    public float GetCurrentLoadingAssetProgress()
    {
        if (m_assetLoadQueue.Count > 0)
        {
            return m_assetLoadQueue.Peek().GetProgress();
        }

        return 0.0f;
    }
        
    //------------------------------------------------------------------------
    // プライベート関数
    //------------------------------------------------------------------------
    /// <summary>
    /// 更新が必要なアセットバンドルの列挙
    /// </summary>
    private delegate void EnumUpdateBundleCallback(string a_bundleName);
    /// <summary>
    /// Visits each bundle in the management info that matches the tag and whose version is not yet
    /// cached, and passes its name to the callback.
    /// </summary>
    private void EnumUpdateBundle(string a_tag, EnumUpdateBundleCallback a_callback)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, OBMEREX_AssetManagementInfo.BundleInfo> pair in m_managementInfo.bundleTable)
        {
            string bundleName = pair.Key;
            string bundleTag = pair.Value.tag;
            int bundleVersion = pair.Value.version;

            // An empty or null tag matches every bundle; otherwise the bundle's tag must equal it
            // exactly.
            if (string.IsNullOrEmpty(a_tag) == false && bundleTag != a_tag)
            {
                continue;   // タグに差異があった場合はダウンロードの必要ない
            }

            // The cache is keyed by URL and version, so this must build the same URL that
            // LoadBundle downloads from.
            string url = this.CreateBundleURL(bundleName);
            // The version checked is the one stored in the management-info entry.
            if (this.IsBundleVersionCached(url, bundleVersion))
            {
                continue;   // すでにキャッシュされていた場合はアップデート不要
            }

            a_callback(bundleName);
        }
    }

    /// <summary>
    /// Unity標準のキャッシュシステムから該当バージョンが取得できるか
    /// </summary>
    private bool IsBundleVersionCached(string a_url, int a_version)
    {
        // Caching and downloading require Caching.ready, which UpdateStateSetup waits for before
        // entering Active.
        if (Caching.IsVersionCached(a_url, a_version))
        {
            // Marking the entry as used refreshes its last-used time in Unity's cache.
            Caching.MarkAsUsed(a_url, a_version);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // Once any queue has hit an error, all processing stops, and in the shown code only
        // ReSetup clears the flag.
        if (m_isError)
        {
            return;
        }

        // Init does nothing; Setup polls the management-info download and Active runs the three
        // queues.
        switch (m_state)
        {
            case State.Setup:
            {
                this.UpdateStateSetup();
                break;
            }
            case State.Active:
            {
                this.UpdateStateActive();
                break;
            }
        }
    }
      
    //------------------------------------------------------------------------
    // セットアップ遷移関数
    //------------------------------------------------------------------------
    /// <summary>
    /// [開始処理]セットアップ
    /// </summary>
    private void StartStateSetup()
    {
        // 各辞書・キューの初期化
        m_bundleTable = new Dictionary<string, OBMEREX_AssetManager.BundleRequest>();
        // New collections replace the old ones, so requests held only by the previous tables are
        // no longer processed or unloaded by the manager.
        m_bundleLoadQueue = new Queue<OBMEREX_AssetManager.BundleRequest>();
        m_assetTable = new Dictionary<string, OBMEREX_AssetManager.AssetRequest>();
        m_assetLoadQueue = new Queue<OBMEREX_AssetManager.AssetRequest>();
        m_sceneTable = new Dictionary<string, OBMEREX_AssetManager.SceneRequest>();
        m_sceneLoadQueue = new Queue<OBMEREX_AssetManager.SceneRequest>();
        // Scratch list shared by the three update methods; each one clears it before use.
        m_unloadNameList = new List<string>();

        // アセット管理情報の取得
        if(m_managementInfoRequest != null)
        {
            m_managementInfoRequest.Dispose();
        }
        // The management info is itself an asset bundle, stored under the same directory as the
        // other bundles and versioned through AssetBundleDataManager.
        string url = GetRequestUrl(INGAME_ASSETBUNDLE_DIR, ManagementInfoFileName);
        int version = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(INGAME_ASSETBUNDLE_DIR, ManagementInfoFileName);
        // An earlier request was disposed just above, so only one management-info download is
        // alive at a time.
        m_managementInfoRequest = WWW.LoadFromCacheOrDownload(url, version);

        m_state = State.Setup;
    }

    /// <summary>
    /// [更新処理]セットアップ
    /// </summary>
    private void UpdateStateSetup()
    {
        // On an error the download is issued again and this frame ends; it repeats every frame for
        // as long as errors come back.
        if (!string.IsNullOrEmpty(m_managementInfoRequest.error))
        {
            string url = GetRequestUrl(INGAME_ASSETBUNDLE_DIR, ManagementInfoFileName);
            int version = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(INGAME_ASSETBUNDLE_DIR, ManagementInfoFileName);
            m_managementInfoRequest = WWW.LoadFromCacheOrDownload(url, version);


            return;
        }

        // Parsing waits for both the download and Unity's cache system to be ready.
        bool isInfoLoad = m_managementInfoRequest.isDone;
        bool isCacheReady = Caching.ready;
        if (isInfoLoad == false || isCacheReady == false)
        {
            return;
        }


        // アセット管理情報の展開
        m_managementInfo = new OBMEREX_AssetManagementInfo();
        // The management bundle holds a TextAsset with the same name as the file, and its raw
        // bytes are parsed by OBMEREX_AssetManagementInfo.Read.
        AssetBundle assetBundle = m_managementInfoRequest.assetBundle;
        TextAsset textAsset = assetBundle.Load(OBMEREX_AssetManager.ManagementInfoFileName, typeof(TextAsset)) as TextAsset;

        byte[] binary = textAsset.bytes;
        m_managementInfo.Read(binary);

        // Once parsed, the bundle and its WWW are released; only the parsed tables are kept.
        assetBundle.Unload(false);
        m_managementInfoRequest.Dispose();
        m_managementInfoRequest = null;


        // 稼動準備完了状態へ移行
        this.StartStateActive();
    }

    /// <summary>
    /// [開始処理]稼動中
    /// </summary>
    private void StartStateActive()
    {
        m_state = State.Active;
    }

    /// <summary>
    /// [更新処理]稼動中
    /// </summary>
    private void UpdateStateActive()
    {
        // Bundles are updated first, so an asset or scene whose bundle completes this frame can
        // start its load in the same frame.
        this.UpdateBundleRequest();
        this.UpdateAssetRequest();
        this.UpdateSceneRequest();
    }

    /// <summary>
    /// アセットバンドルリクエストの更新
    /// </summary>
    private void UpdateBundleRequest()
    {
        // 未完了のものを処理する
        while (m_bundleLoadQueue.Count > 0)
        {
            // Only the head request is updated; those behind it wait, so bundles download one
            // after another in request order.
            OBMEREX_AssetManager.BundleRequest request = m_bundleLoadQueue.Peek();
            
            request.Update();

            // An error on the head sets the halt flag and leaves the request in the queue.
            if (request.IsError())
            {
                m_isError = true;
                break;
            }

            // An unfinished head blocks the rest of the queue until a later frame.
            if (request.IsDone() == false)
            {
                break;
            }

            // A finished head is removed and the loop goes on with the next request in the same
            // frame.
            m_bundleLoadQueue.Dequeue();
        }


        // 不必要なものを破棄する
        m_unloadNameList.Clear();

        // Bundles that are finished and no longer referenced are unloaded; their names are
        // collected first because a dictionary cannot be changed while it is being enumerated.
        foreach (System.Collections.Generic.KeyValuePair<string, OBMEREX_AssetManager.BundleRequest> pair in m_bundleTable)
        {
            OBMEREX_AssetManager.BundleRequest request = pair.Value;

            // Requiring IsDone keeps a bundle whose download is still in flight, such as one from
            // InstallBundle, until it completes.
            if (request.IsUnused() && request.IsDone())
            {
                request.Unload();

                m_unloadNameList.Add(pair.Key);
            }
        }

        // Removing the name means a later LoadBundle for it creates a fresh request.
        foreach (string bundleName in m_unloadNameList)
        {
            m_bundleTable.Remove(bundleName);
        }
    }

    /// <summary>
    /// アセットリクエストの更新
    /// </summary>
    private void UpdateAssetRequest()
    {
        // 未完了のものを処理する
        while (m_assetLoadQueue.Count > 0)
        {
            // Assets load one at a time in request order, just like bundles.
            AssetRequest request = m_assetLoadQueue.Peek();

            request.Update();

            if (request.IsError())
            {
                m_isError = true;
                break;
            }

            if (request.IsDone() == false)
            {
                break;
            }

            m_assetLoadQueue.Dequeue();
        }


        // 不必要なものを破棄する
        m_unloadNameList.Clear();

        foreach (System.Collections.Generic.KeyValuePair<string, AssetRequest> pair in m_assetTable)
        {
            AssetRequest request = pair.Value;

            // Assets with zero references are unloaded only after completing, so a load that is
            // released early still runs to the end before it is dropped.
            if (request.IsUnused() && request.IsDone())
            {
                request.Unload();

                m_unloadNameList.Add(pair.Key);
            }
        }

        // The costly engine-wide cleanup runs only on frames where at least one asset was removed.
        if (m_unloadNameList.Count > 0)
        {
            foreach (string assetId in m_unloadNameList)
            {
                m_assetTable.Remove(assetId);
            }

            // Frees objects that nothing references any more, including those just dropped by
            // AssetRequest.Unload.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// シーンリクエストの更新
    /// </summary>
    private void UpdateSceneRequest()
    {
        // Here the scratch list collects the names of scenes that finished loading this frame.
        m_unloadNameList.Clear();

        // 未完了のものを処理する
        while (m_sceneLoadQueue.Count > 0)
        {
            SceneRequest request = m_sceneLoadQueue.Peek();

            request.Update();

            if (request.IsError())
            {
                m_isError = true;
                break;
            }

            if (request.IsDone() == false)
            {
                break;
            }

            m_sceneLoadQueue.Dequeue();

            // Finished scenes are removed from the table, so loading the same name again creates a
            // new request.
            m_unloadNameList.Add(request.GetSceneName());
        }

        if (m_unloadNameList.Count > 0)
        {
            foreach (string sceneName in m_unloadNameList)
            {
                m_sceneTable.Remove(sceneName);
            }
        }
    }

    /// <summary>
    /// アクセス用URLを作成する
    /// </summary>
    private string CreateURL(string a_url)
    {
        // Prepends the base URL from Setup; both branches build the same string.
        string url = string.Empty;
        if (m_loadFromNetwork == true)
        {
            url = m_baseURL + a_url;
        }
        else
        {
            url = m_baseURL + a_url;
        }

        return url;
    }

    /// <summary>
    /// Bundle URLs are built the same way as the management-info URL, with the bundle name as the
    /// file name.
    /// </summary>
    private string CreateBundleURL(string a_bundleName)
    {
        return GetRequestUrl(INGAME_ASSETBUNDLE_DIR, a_bundleName);
    }

    /// <summary>
    /// 開発支援用の管理情報の表示
    /// </summary>
    protected override void OnDebugGUI()
    {
        // Lays out three columns, for bundles, assets and scenes, each listing its table entries
        // through ToString.
        GUILayout.BeginHorizontal();


        GUILayout.BeginVertical();
        GUILayout.Box("Bundle");

        foreach (BundleRequest request in m_bundleTable.Values)
        {
            GUILayout.Box(request.ToString());
        }

        GUILayout.EndVertical();


        GUILayout.BeginVertical();
        GUILayout.Box("Asset");

        foreach (AssetRequest request in m_assetTable.Values)
        {
            GUILayout.Box(request.ToString());
        }

        GUILayout.EndVertical();


        GUILayout.BeginVertical();
        GUILayout.Box("Scene");

        foreach (SceneRequest request in m_sceneTable.Values)
        {
            GUILayout.Box(request.ToString());
        }

        GUILayout.EndVertical();


        GUILayout.EndHorizontal();
    }

    //------------------------------------------------------------------------
    // 一時対応
    //------------------------------------------------------------------------
    /// <summary>
    /// アセットの読み込み
    /// </summary>
    public OBMEREX_AssetRequest LoadAsset(string a_assetId, Type a_assetType, bool a_isWithoutExtension)
    {
        // Optionally strips the extension before the lookup.
        string fileName = GetFileNameWithoutExtension(a_assetId, a_isWithoutExtension);
        return this.LoadAsset(fileName, a_assetType, (OBMEREX_AssetManager.AssetRequestCallback)null);
    }

    /// <summary>
    /// アセットの読み込み（アセットバンドル指定）
    /// ※この関数を使用するアセットはInfoManagementファイルに登録されていない前提で使用する事！
    /// </summary>
    public OBMEREX_AssetRequest LoadAssetAppointBundle(string a_assetId, Type a_assetType, string a_bundleName)
    {
        // Same as LoadAsset, except that a non-empty bundle name skips the management-info lookup.
        return this.LoadAssetAppointBundle(a_assetId, a_assetType, (OBMEREX_AssetManager.AssetRequestCallback)null, a_bundleName);
    }

    /// <summary>
    /// アセットの読み込み（アセットバンドル指定）
    /// ※この関数を使用するアセットはInfoManagementファイルに登録されていない前提で使用する事！
    /// </summary>
    public OBMEREX_AssetRequest LoadAssetAppointBundle(string a_assetId, Type a_assetType, string a_bundleName, bool a_isWithoutExtension)
    {
        string fileName = GetFileNameWithoutExtension(a_assetId, a_isWithoutExtension);
        return this.LoadAssetAppointBundle(fileName, a_assetType, (OBMEREX_AssetManager.AssetRequestCallback)null, a_bundleName);
    }

    /// <summary>
    /// アセットの読み込み
    /// ※この関数を使用するアセットはInfoManagementファイルに登録されていない前提で使用する事！
    /// </summary>
    public OBMEREX_AssetRequest LoadAssetAppointBundle(string a_assetId, Type a_assetType, OBMEREX_AssetManager.AssetRequestCallback a_callback,
        string a_bundleName)
    {
        OBMEREX_AssetManagementInfo.AssetInfo assetInfo = null;
        // An empty bundle name falls back to the normal lookup, which returns null for unknown
        // ids.
        if (string.IsNullOrEmpty(a_bundleName))
        {
            if (m_managementInfo.assetTable.TryGetValue(a_assetId, out assetInfo) == false)
            {
                return null;
            }
        }
        else
        {
            // A non-empty bundle name gives a synthetic entry with that bundle and an empty path,
            // so assets missing from the management info can still be loaded.
            assetInfo = new OBMEREX_AssetManagementInfo.AssetInfo();
            assetInfo.bundleName = a_bundleName;
            assetInfo.path = string.Empty;
        }

        OBMEREX_AssetManager.AssetRequest assetRequest = null;
        // An id already in the table reuses its existing request, even if it was loaded from a
        // different bundle.
        if (m_assetTable.TryGetValue(a_assetId, out assetRequest) == false)
        {
            OBMEREX_AssetManager.BundleRequest bundleRequest = null;
            bundleRequest = this.LoadBundle(assetInfo.bundleName, false);
            if (bundleRequest == null)
            {
                return null;
            }

            assetRequest = new OBMEREX_AssetManager.AssetRequest(a_assetId, a_assetType, assetInfo, bundleRequest);
            m_assetTable.Add(a_assetId, assetRequest);
            m_assetLoadQueue.Enqueue(assetRequest);
        }

        assetRequest.AddCallback(a_callback);
        assetRequest.AddReference();

        return assetRequest;
    }

    /// <summary>
    /// アセットインスタンスの取得
    /// </summary>
    public OBMEREX_AssetRequest GetAssetRequest(string a_assetId, bool a_isWithoutExtension)
    {
        // The same extension handling as the LoadAsset overload, so the ids match the ones that
        // overload stored.
        string fileName = GetFileNameWithoutExtension(a_assetId, a_isWithoutExtension);
        return this.GetAssetRequest(fileName);
    }

    /// <summary>
    /// Path.GetFileNameWithoutExtension also drops any directory part: "ui/icon.png" becomes
    /// "icon".
    /// </summary>
    private string GetFileNameWithoutExtension(string a_assetId, bool a_isWithoutExtension)
    {
        if (a_isWithoutExtension)
        {
            return System.IO.Path.GetFileNameWithoutExtension(a_assetId);
        }
        else
        {
            return a_assetId;
        }
    }
}
