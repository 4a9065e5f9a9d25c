/*
 * Runs server API calls and the in-app purchase flow as per-frame state machines on a singleton
 * MonoBehaviour. Each Update advances the timers in wwwList and drops finished entries. It then
 * shows or hides the connection indicator (or a bare collider) from webapiNowInProgressNum and,
 * while GlobalDataManager.isConnecting is set, calls ProcessControl. ProcessControl picks one
 * *ProcessControl method by connection_process, and that method steps its entry in
 * progress_of_process from INI through sending and waiting (on webapi_status or on
 * PaymentControlManager) to FIN. At FIN the counter drops and connection_process returns to NONE.
 * WWWFormSetting builds the encrypted request with auth, version and transaction-id headers, and
 * RetryProcess re-enters a process after an error.
 */
using BlowFishCS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// ネットワーク通信を管理するマネージャークラス。
/// 
/// 主に以下の処理を行います。
/// ・API通信
/// ・API用のpostデータ作成
/// ・API通信結果のレスポンスを渡すインスタンスを作成
/// ・API通信結果のレスポンスから情報を取得し、他のマネージャーに渡す
/// ・ネットワーク通信中はインジケータ表示
/// ・上位マネージャーにネットワーク通信途中での中断とリトライ
/// </summary>
public class CommunicationManager : Singleton<CommunicationManager>
{    
    /// <summary>
    /// コネクションの状態を判定するフラグ
    /// 通信実行でインクリメント
    /// 通信完了でデクリメント
    /// </summary>
    public int webapiNowInProgressNum;
    public int wwwNowInProgressNum;
    /// <summary>
    /// Platform code kept for requests. Start sets it to 2, the Ua property exposes it, and
    /// GetDeviceInfoSerialize copies it into DeviceInfo.ua.
    /// </summary>
    private int ua;

    /// <summary>
    /// Seconds that webapiNowInProgressNum has stayed above zero, summed from Update's delta and
    /// reset to 0 on any frame where the counter is zero or below.
    /// </summary>
    private float wwwTime;
    /// <summary>
    /// Value of realtimeSinceStartup at the previous Update, so each delta is unscaled real time
    /// and keeps counting while Time.timeScale is 0.
    /// </summary>
    private float beforeTime;

    /// <summary>
    /// Per-API status indexed by (int)WEBAPI_TYPE and holding WEBAPI_STATUS values. Start allocates
    /// 29 entries, so every WEBAPI_TYPE used as an index here must cast below 29. The process
    /// controls wait for an entry to read CONNECT_END, then write 0 back so the same completion is
    /// not seen twice.
    /// </summary>
    public int[] webapi_status;
    /// <summary>
    /// When true, Update returns right after pruning wwwList, skipping indicator handling and
    /// ProcessControl for that frame.
    /// </summary>
    private bool isTutorialTitleConnecting = false;
    public SpriteTween openTween, closeTween;

    // 接続インジケータ表示中のフラグとカウント
    private bool isNowConnecting = false;
    /// <summary>
    /// Countdown that keeps the indicator up for at least connectingDispMinimumTime seconds after
    /// it appears, even if the request ends sooner.
    /// </summary>
    private float connectingDispTime = 0;
    // インジケータの表示時間の目安（短すぎると表示が安定しない
    private readonly float connectingDispMinimumTime = 0.3f;

    /// <summary>
    /// Background alpha passed to SetIndicator when the indicator is shown. Hiding always passes
    /// 0.4 whatever this holds.
    /// </summary>
    private float indicatorBgAlpha = 0.4f;

    // API接続処理と送信処理のコンポーネント
    public CommunicationApiConnect ApiConnect;
    /// <summary>
    /// Both components are created in Start, so the WebApi* methods (which start ApiConnect
    /// coroutines) and _SetWwwForm (which asks Send for a transaction id) depend on Start having
    /// run.
    /// </summary>
    public CommunicationSendProcess Send;

    // 現在実行中の通信プロセス
    public CONNECTION_PROCESS connection_process;

    /// <summary>
    /// Wait flag shared by all four payment state machines. False means the current step issues its
    /// action on this call; true means that step is waiting for a result or for the offline popup.
    /// One flag serves every payment process, so they rely on only one of them running at a time.
    /// </summary>
    [HideInInspector]
    public bool isPaymentProcessWait;

    // リクエストが送られたWWWクラスリストと最長実行可能時間
    private List<WWWWithTimeOut> wwwList = new List<WWWWithTimeOut>();
    /// <summary>
    /// Returns the live list itself. Entries added through it are aged and removed by Update once
    /// they report done, timed out or errored.
    /// </summary>
    public List<WWWWithTimeOut> WwwList
    {
        get { return wwwList; }
    }
    /// <summary>
    /// True while any API call is counted or while the indicator is still inside its minimum
    /// display time.
    /// </summary>
    public bool isDispConnecting
    {
        get { return (webapiNowInProgressNum > 0 || isNowConnecting); }
    }
    public bool IsGameMode { get; private set; }
    public GameObject popupWindowRoot;
    /// <summary>
    /// Also toggles popupWindowRoot, so that object must be assigned before this is called.
    /// </summary>
    public void SetGameMode(bool enable)
    {
        IsGameMode = enable;
        popupWindowRoot.SetActive(enable);
    }
    /// <summary>
    /// Chooses the screen blocker in Update: true uses a plain collider with nothing visible, false
    /// uses the indicator with its background.
    /// </summary>
    public bool IsPortalRoot { get; set; }
    /// <summary>
    /// Set by RetryProcess and read once by the next _SetWwwForm, which then resends the stored
    /// transaction id and clears it.
    /// </summary>
    public bool IsRetry { get; private set; }

    // インジケータの背景設定
    public void SetIndicatorBgAlpha(float alpha)
    {
        // Takes effect the next time Update shows the indicator; one already on screen keeps its
        // alpha.
        indicatorBgAlpha = alpha;
    }
    public void ResetIndicatorBgAlpha()
    {
        // Restores the same 0.4 that the field starts with.
        indicatorBgAlpha = 0.4f;
    }
    public void DebugLog_Summary(LOG_TYPE type, params object[] obj)
    {
    }

    /// <summary>
    /// Wraps binsavedata, which starts as a new BinSaveData instead of null.
    /// </summary>
    public BinSaveData BinSavedata
    {
        get
        {
            return binsavedata;
        }
        set
        {
            binsavedata = value;
        }
    }
    BinSaveData binsavedata = new BinSaveData();
    /// <summary>
    /// The order matters: progress_of_process and webapi_status must exist before Update first
    /// calls ProcessControl, which indexes them. beforeTime is seeded last so the first delta spans
    /// one frame instead of the whole time since launch.
    /// </summary>
    void Start()
    {
        // Appends 36 INI entries; this runs once here, and a second call would append 36 more
        // instead of resetting.
        connection_processProgressInit();
        // Size 29 bounds every (int)WEBAPI_TYPE index used below.
        webapi_status = new int[29];
        ua = 2; //UA種別;IOS=2,Android=3
        ApiConnect = CommunicationApiConnect.AddComponentTo(gameObject, this);
        Send = CommunicationSendProcess.AddComponentTo(gameObject, this);
        beforeTime = Time.realtimeSinceStartup;
    }
    void Update()
    {
        // Real-time delta shared by wwwTime, the request timeouts and the indicator countdown.
        float delta = Time.realtimeSinceStartup - beforeTime;
        beforeTime = Time.realtimeSinceStartup;
        if (webapiNowInProgressNum > 0)
        {
            wwwTime += delta;
        }
        else
        {
            wwwTime = 0;
        }

        // Entries are collected first and removed afterwards, because removing inside the indexed
        // loop would skip the entry that shifts into the freed slot.
        List<WWWWithTimeOut> removeList = new List<WWWWithTimeOut>();
        for (int i = 0; i < wwwList.Count; i++)
        {
            // Time is added before the checks, so a request can reach its timeout on this very
            // frame and be removed with the others.
            wwwList[i].AddTime(delta);
            if (wwwList[i].isDone) removeList.Add(wwwList[i]);
            else if (wwwList[i].isTimeOut) removeList.Add(wwwList[i]);
            else if (wwwList[i].isError) removeList.Add(wwwList[i]);
        }
        foreach (WWWWithTimeOut www in removeList)
        {
            wwwList.Remove(www);
        }
        // チュートリアルタイトル時はこれ以降の処理はない
        if (isTutorialTitleConnecting)
            return;

        //ネットワーク接続状況管理
        if (webapiNowInProgressNum > 0)
        {
            //ローディング状態ならコリジョンのみ
            if (Singleton<GlobalDataManager>.Instance.isLoading)
            {
                // While a loading screen is up, the indicator is suppressed: the blocker is hidden
                // and isNowConnecting cleared, so the minimum-display countdown below does
                // nothing.
                if (IsPortalRoot)
                {
                    ScreenColliderManager.SetCollider(false, "CommunicationManager");
                }
                else
                {
                    ScreenColliderManager.SetIndicator(false, "CommunicationManager", 0.4f);
                }
                isNowConnecting = false;
            }
            else if (!Singleton<GlobalDataManager>.Instance.isConnecting)
            {
                // This branch runs only on the first frame a connection is seen, while
                // isConnecting is still false; isConnecting is set just below, so later frames
                // skip it and the indicator is not re-shown each frame.
                if (IsPortalRoot)
                {
                    ScreenColliderManager.SetCollider(true, "CommunicationManager");
                }
                else
                {
                    ScreenColliderManager.SetIndicator(true, "CommunicationManager", indicatorBgAlpha);
                }
                isNowConnecting = true;
                // Starts the minimum display. Example: a request that ends 0.1 s after the
                // indicator appears leaves 0.2 s on the countdown, so the indicator stays about
                // 0.2 s longer.
                connectingDispTime = connectingDispMinimumTime;
            }
            // Shared flag read by other managers and by the isNowConnecting and ProcessControl
            // checks that follow in this same frame.
            Singleton<GlobalDataManager>.Instance.isConnecting = true;
        }
        else
        {
            // Cleared as soon as the counter reaches zero, which lets the countdown below hide the
            // indicator.
            Singleton<GlobalDataManager>.Instance.isConnecting = false;
        }
        if (isNowConnecting)
        {
            // Counts down only while shown; the blocker is removed once the countdown passes zero
            // and no API call is still counted, whichever comes later.
            connectingDispTime -= delta;
            if (connectingDispTime < 0 && !Singleton<GlobalDataManager>.Instance.isConnecting)
            {
                if (IsPortalRoot)
                {
                    ScreenColliderManager.SetCollider(false, "CommunicationManager");
                }
                else
                {
                    ScreenColliderManager.SetIndicator(false, "CommunicationManager", 0.4f);
                }
                isNowConnecting = false;
            }
        }

        // WEBAPI増強に伴う送信処理
        if (Singleton<GlobalDataManager>.Instance.isConnecting)
        {
            // The process controls advance only on frames where a call is counted, so a finished
            // process stops being stepped once its FIN step lowers the counter to zero.
            ProcessControl();
        }
    }
    /// <summary>
    /// UnitySoFar版の未契約初回起動時のサービス認証API
    /// ゲスト製作アカウント作成
    /// </summary>
    public void WebApiGetUserBase()
    {
        // Account-creation call with an empty body. The empty body is also saved to SJSON, like
        // the data saved before other sends.
        DebugLog_Summary(LOG_TYPE.BYPASS, "WebApiUserBase");

        //エラー種別
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.GET_USERBASE, 2000);
        // With an empty request body, the body is fixed for this call and not taken from the
        // caller.
        var strSendData = string.Empty;
        DebugLog_Summary(LOG_TYPE.SENDJSON, strSendData);

        //送ったデータを書き込んどく
        Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SJSON, strSendData);
        StartCoroutine(ApiConnect.GetUserBaseConnect(strSendData));
    }

    /// <summary>
    /// 年齢確認状況を送信する
    /// </summary>
    public void WebApiAgeVerification(string sendData)
    {
        DebugLog_Summary(LOG_TYPE.BYPASS, "WebApiAgeVerification");
        //エラー種別
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.AGE_VERIFICATION, 2000);
        DebugLog_Summary(LOG_TYPE.SENDJSON, sendData);
        // The body comes from the caller. AgeVerificationProcessControl passes whatever SJSON
        // holds.
        StartCoroutine(ApiConnect.AgeVerificationConnect(sendData));
    }

    /// <summary>
    /// バージョンチェックを行い、取得したリソースのバージョンを返す
    /// </summary>
    public void WebApiCheck(string sendData)
    {
        //エラー種別
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.CHECK, 2000);

        // Like every WebApi* method, this first sets the error entry for its type to 2000 and then
        // starts the ApiConnect coroutine. Codes from 2000 to 2999 are the range in which the
        // process controls keep running.
        StartCoroutine(ApiConnect.CheckConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar版引き継ぎコード発行API
    /// </summary>
    public void WebApiConvert(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.CONVERT, 2000);
        // Same pattern: error entry to 2000, then the coroutine with the caller's body.
        StartCoroutine(ApiConnect.ConvertConnect(sendData));
    }

    /// <summary>
    /// ユーザー情報初期化
    /// </summary>
    public void WebApiInitialize(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.INITIALIZE, 2000);
        // Body comes from the caller; the process control reads it from SJSON.
        StartCoroutine(ApiConnect.InitializeConnect(sendData));
    }

    /// <summary>
    /// 利用規約・個人情報保護方針の更新・閲覧
    /// </summary>
    public void WebApiUpdate()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.UPDATE, 2000);
        // Takes no body, so UpdateProcessControl drives it through the no-argument
        // _ProcessControlBase.
        StartCoroutine(ApiConnect.UpdateConnect());
    }

    /// <summary>
    /// UnitySoFar版引き継ぎインポートAPI
    /// </summary>
    public void WebApiUserMigrate(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.USER_MIGRATE, 2000);
        StartCoroutine(ApiConnect.UserMigrateConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar版ユーザー情報取得API
    /// </summary>
    public void WebApiUserBoot(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.USER_BOOT, 2000);
        StartCoroutine(ApiConnect.UserBootConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar版アイテム使用API
    /// </summary>
    public void WebApiItemUse(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.ITEM_USE, 2000);
        // Body comes from SJSON when driven by ItemUseProcessControl.
        StartCoroutine(ApiConnect.ItemUseConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar版プレゼント受け取りAPI
    /// </summary>
    public void WebApiPresentReceive(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.PRESENT_RECEIVE, 2000);
        // Body comes from SJSON when driven by PresentReceiveProcessControl.
        StartCoroutine(ApiConnect.PresentReceiveConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar版シリアル入力API
    /// </summary>
    public void WebApiSerialInput(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SERIAL_INPUT, 2000);
        // Body comes from SJSON when driven by SerialInputProcessControl.
        StartCoroutine(ApiConnect.SerialInputConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar有効実績一覧取得API
    /// </summary>
    public void WebApiAchievementList(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.ACHIEVEMENT_LIST, 2000);
        // Body comes from SJSON when driven by AchievementListProcessControl.
        StartCoroutine(ApiConnect.AchievementListConnect(sendData));
    }

    /// <summary>
    /// UnitySoFarショップ商品一覧取得API
    /// </summary>
    public void WebApiShopList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_LIST, 2000);
        // Body-less call used both by ShopListProcessControl and by the SHOP_LIST_PROCESS step of
        // Payment_ShopListProcessControl.
        StartCoroutine(ApiConnect.ShopListConnect());
    }

    /// <summary>
    /// UnitySoFarショップ商品購入API
    /// </summary>
    public void WebApiShopPurchase(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE, 2000);
        // Used by all three payment flows to post the receipt JSON from MakeSendReceipt. Its
        // completion is seen through webapi_status[SHOP_PURCHASE].
        StartCoroutine(ApiConnect.ShopPurchaseConnect(sendData));
    }

    /// <summary>
    ///  UnitySoFarミッション日次月次可変取得API
    /// </summary>
    public void WebApiMissionList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.MISSION_LIST, 2000);
        // Body-less; driven by MissionListProcessControl.
        StartCoroutine(ApiConnect.MissionListConnect());
    }

    /// <summary>
    /// UnitySoFarバトル開始
    /// </summary>
    public void WebApiIngameStart(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.INGAME_START, 2000);
        // Body comes from SJSON when driven by IngameStartProcessControl.
        StartCoroutine(ApiConnect.IngameStartConnect(sendData));
    }

    /// <summary>
    /// UnitySoFarバトル終了完了
    /// </summary>
    public void WebApiIngameResult(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.INGAME_RESULT, 2000);
        // Body comes from SJSON when driven by IngameResultProcessControl.
        StartCoroutine(ApiConnect.IngameResultConnect(sendData));
    }

    /// <summary>
    /// UnitySoFarキャラクター一覧取得API
    /// </summary>
    public void WebApiCharacterList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.CHARACTER_LIST, 2000);
        // Body-less; driven by CharacterListProcessControl under the CHARACTER_LIST process value.
        StartCoroutine(ApiConnect.CharacterListConnect());
    }

    /// <summary>
    /// UnitySoFarガチャ一覧取得API
    /// </summary>
    public void WebApiGachaList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.GACHA_LIST, 2000);
        // Body-less; driven by GachaListProcessControl.
        StartCoroutine(ApiConnect.GachaListConnect());
    }

    /// <summary>
    /// UnitySoFar単発ガチャ実行API
    /// </summary>
    public void WebApiGachaPhotoExe(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.GACHA_PHOTO_EXE, 2000);
        // Body comes from SJSON when driven by GachaPhotoExeProcessControl.
        StartCoroutine(ApiConnect.GachaPhotoExeConnect(sendData));
    }

    /// <summary>
    /// UnitySoFarユーザーチュートリアル状態を設定API
    /// </summary>
    public void WebApiTutorialSet(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.TUTORIAL_SET, 2000);
        // Body comes from SJSON when driven by TutorialSetProcessControl.
        StartCoroutine(ApiConnect.TutorialSetConnect(sendData));
    }

    /// <summary>
    /// UnitySoFar個人プレゼント受け取り可能一覧
    /// </summary>
    public void WebApiPresentList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.PRESENT_LIST, 2000);
        // Body-less; driven by PresentListProcessControl.
        StartCoroutine(ApiConnect.PresentListConnect());
    }
    /// <summary>
    ///  UnitySoFarアイテム一覧取得API
    /// </summary>
    public void WebApiItemList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.ITEM_LIST, 2000);
        // Body-less; driven by ItemListProcessControl.
        StartCoroutine(ApiConnect.ItemListConnect());
    }

    /// <summary>
    /// UnitySoFarリソースバージョン取得API
    /// </summary>
    public void WebApiResourceVersion()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.RESOURCE_VERSION, 2000);
        // Body-less; driven by ResourceVersionProcessControl.
        StartCoroutine(ApiConnect.ResourceVersionConnect());
    }

    /// <summary>
    /// UnitySoFarバトル撤退時の動き
    /// </summary>
    public void WebApiIngameRetire(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.INGAME_RETIRE, 2000);
        // Body comes from SJSON when driven by IngameRetireProcessControl.
        StartCoroutine(ApiConnect.IngameRetireConnect(sendData));
    }

    /// <summary>
    /// UnitySoFarストレスケアAPI
    /// </summary>
    public void WebApiExStressCare(string sendData)
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.EX_STRESS_CARE, 2000);
        // Body comes from SJSON when driven by ExStressCareProcessControl.
        StartCoroutine(ApiConnect.ExStressCareConnect(sendData));
    }

    /// <summary>
    /// Starts the asset bundle list coroutine with no body. AssetBundleListProcessControl drives it
    /// through the no-argument _ProcessControlBase.
    /// </summary>
    public void WebApiAssetBundleList()
    {
        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.ASSET_BUNDLE_LIST, 2000);
        StartCoroutine(ApiConnect.AssetBundleListConnect());
    }


    /// <summary>
    /// WWWFormに持たせる情報をセットする関数
    /// 送るパラメータはParameters.csを参照してください
    /// </summary>
    /// <returns>WWWとWWWFormを送る用のArrayList</returns>
    public ArrayList WWWFormSetting(string url, string baggage, bool basicAuthFlag = true, bool addHeaderFlag = true, bool addUnitFlag = true)
    {
        // Both branches encrypt the payload into field c; the first also adds an Authorization
        // header, then _SetWwwForm adds the rest. The returned ArrayList holds three items in this
        // order: [0] the WWWForm, [1] the Dictionary<string,string> headers, [2] the byte[] form
        // body. Callers read them by position and cast.
        WWWForm wwwForm = new WWWForm();

        // WWWFormWWWのリストを返却用に作成（接続関数を高速化させるため
        ArrayList wwwFormInfo = new ArrayList();

        // API接続時に使う共通ヘッダを取得する
        Dictionary<string, string> headers = new Dictionary<string, string>();
        // WWWForm.headers is enumerated as a non-generic collection of DictionaryEntry, so it is
        // copied into a typed dictionary that later steps can overwrite key by key.
        foreach (System.Collections.DictionaryEntry kvp in wwwForm.headers)
        {
            headers[kvp.Key.ToString()] = kvp.Value.ToString();
        }

        //     ベーシック認証時の暗号形式(鍵はiosとandroidで同一)
        string keyString = "BLOWFISH_KEY_PLACEHOLDER";

        // The auth branch reads the stored install password and user id; the other branch sends
        // the same encrypted field with no Authorization header.
        if (basicAuthFlag)
        {
            //		ベーシック認証に使うinstall_pwとuser_id取得
            string password = (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.INSTALL_PW);
            // Both values are cast straight to string, so the saved columns must hold strings, or
            // this cast throws.
            string userId = (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.USER_ID);

            DebugLog_Summary(LOG_TYPE.BYPASS_AND_TITLE, "WWWFORM pw", password);
            DebugLog_Summary(LOG_TYPE.BYPASS_AND_TITLE, "WWWFORM uid", userId);

            //ベーシック認証時のヘッダー作成
            string basicHeader = userId + ":" + password;

            //暗号化
            BlowFishCS.BlowFish bfc = new BlowFishCS.BlowFish(keyString);
            //バイナリに変換してからBase64Encodeする
            var text = Encode64String(baggage);
            // The payload is first UTF-8 and then Base64 encoded, so the cipher always gets ASCII
            // text. The string Encrypt_CBC returns is what the server receives.
            string encryCipther = bfc.Encrypt_CBC(text);

            // The whole request body is this single field, named c.
            wwwForm.AddField("c", encryCipther);

            //ベーシック認証のヘッダー追加
            headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(basicHeader));

            // Authorization was set just before this call to Basic plus the Base64 of
            // userId:password in ASCII; e.g. id 123 with password abc encodes the text 123:abc.
            // Characters outside ASCII become '?' before encoding.
            _SetWwwForm(wwwForm, wwwFormInfo, addHeaderFlag, headers);

        }
        //ログイン認証情報を使わないアクセス
        else
        {

            //暗号化
            BlowFishCS.BlowFish bfc = new BlowFishCS.BlowFish(keyString);
            //バイナリに変換してからBase64Encodeする
            var text = Encode64String(baggage);
            // Same key and same UTF-8, Base64, CBC steps as the auth branch, so the server decodes
            // both kinds of request the same way.
            string encryCipther = bfc.Encrypt_CBC(text);

            wwwForm.AddField("c", encryCipther);

            DebugLog_Summary(LOG_TYPE.BYPASS, "no basic auth connection...");
            // No Authorization header is set; _SetWwwForm still adds the version and
            // transaction-id headers.
            _SetWwwForm(wwwForm, wwwFormInfo, addHeaderFlag, headers);
        }

        // Always three entries, since both branches end in _SetWwwForm.
        return wwwFormInfo;
    }

    /// <summary>
    /// WWWFormに情報をセットし、ArrayListに格納します。
    /// チュートリアル接続以外、必要箇所での共通処理
    /// </summary>
    /// <param name="wwwForm">WWWForm</param>
    /// <param name="wwwFormInfo">wwwFormInfo</param>
    private void _SetWwwForm(WWWForm wwwForm, ArrayList wwwFormInfo, bool addHeaderFlg, Dictionary<string, string> headers)
    {
        // Fills in the headers shared by all requests, then appends form, headers and body to
        // wwwFormInfo in that fixed order.
        string appVer = GlobalDataManager.APP_VER.ToString();


        // The app version header is always sent.
        headers["x-psycho-appver"] = appVer;


        //「x-psycho-rscver」ヘッダーの送信を引数「addHeaderFlg」で制御。未送信時はサーバ側でリソースバージョンチェックの排除可
        if (addHeaderFlg)
        {
            //マスターの中身のバージョンを取得し、「x-psycho-rscver」ヘッダで送信
            var masterVer = Singleton<PlayerDataManager>.Instance.GetMas_ResVer().ToString();

            // The resource version header is optional; when addHeaderFlg is false it is left out,
            // and no other header takes its place.
            DebugLog_Summary(LOG_TYPE.WWW_FORM_VERCHEK, appVer, masterVer);

            // Master resource version from PlayerDataManager, sent as text.
            headers["x-psycho-rscver"] = masterVer;
        }
        else
        {
            DebugLog_Summary(LOG_TYPE.BYPASS, "no header connection...");
        }

        // A retry reuses the id saved by the previous send, so both attempts carry the same
        // api-transaction-id.
        if (IsRetry)
        {
            // エラーリトライの場合サーバに交換用の値を送る
            headers["api-transaction-id"] = Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.API_TRANSACTION_ID).ToString();
        }
        else
        {
            // A fresh id is saved right away so that, if this request fails, RetryProcess and the
            // next call here can resend it.
            string transactionId = Send.GetTransactionId();
            headers["api-transaction-id"] = transactionId;
            Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.API_TRANSACTION_ID, transactionId);
        }
        // Cleared after one use, so only the first request after RetryProcess reuses the saved id.
        IsRetry = false;
        // Read after field c was added, so the body includes the encrypted payload.
        byte[] bFormData = wwwForm.data;


        // Index 0 form, 1 headers, 2 body; callers depend on this order.
        wwwFormInfo.Add(wwwForm);
        wwwFormInfo.Add(headers);
        wwwFormInfo.Add(bFormData);
    }

    /// <summary>
    /// Base64にエンコードするためのメソッドを追加しました。
    /// </summary>
    /// <param name="tempText"></param>
    /// <returns></returns>
    public string Encode64String(string tempText)
    {
        // UTF-8 then Base64: "abc" becomes "YWJj", and an empty string stays empty.
        Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(tempText);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// debug用
    /// Base64をデコードするためのメソッドを追加しました。
    /// </summary>
    /// <param name="encodedText"></param>
    /// <returns></returns>
    public string Decode64String(string encodedText)
    {
        // Reverse of Encode64String; Convert.FromBase64String throws FormatException on text that
        // is not valid Base64.
        Byte[] bytes = System.Convert.FromBase64String(encodedText);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Builds the receipt JSON for the purchase API by string concatenation. It returns the marker
    /// "data_nothing" when the saved receipt or signature is not active, and the payment flows
    /// check for that marker. Example output for sell_id 10:
    /// {"sell_id":10,"receipt":"&lt;Base64&gt;","signature":"&lt;as saved&gt;","ua":2}.
    /// </summary>
    private string MakeSendReceipt()
    {
        //productId からリスト内の sell_id を調べる
        int sell_id = Singleton<ShopDataManager>.Instance.GetSellIdFromProductId(Singleton<PaymentControlManager>.Instance.saveData.productId);
        // The sell_id lookup above runs before this check, so it runs even when no usable receipt
        // exists.
        if (!Singleton<PaymentControlManager>.Instance.saveData.IsActiveReceipt())
            return "data_nothing";
        string receipt = Singleton<PaymentControlManager>.Instance.saveData.receipt;
        // Only the receipt is Base64 encoded; the signature is inserted as saved, without
        // escaping.
        receipt = Encode64String(receipt);
        if (!Singleton<PaymentControlManager>.Instance.saveData.IsActiveSignature())
            return "data_nothing";
        string signature = Singleton<PaymentControlManager>.Instance.saveData.signature;
        // The ua value sent here is a fixed local 2, separate from the Ua field.
        int ua = 2;

        string igSendData = "{\"sell_id\":" + sell_id + ",\"receipt\":\"" + receipt + "\",\"signature\":\"" + signature + "\",\"ua\":" + ua + "}";
        DebugLog_Summary(LOG_TYPE.PRINT_BYPASS_AND_TITLE, "send data", igSendData);

        return igSendData;
    }

    /// <summary>
    /// connection_processProgressInit
    /// webapi増強に伴うprocess状態の初期化処理
    /// </summary>
    private void connection_processProgressInit()
    {
        // One entry per CONNECTION_PROCESS value, indexed by its cast. Every process used here
        // must cast below 36.
        var num_connection_process = 36;
        for (int i = 0; i < num_connection_process; i++)
        {
            progress_of_process.Add(CONNECTION_PROCESS.INI);
        }
    }

    /// <summary>
    /// Progress of each process, indexed by that process's own enum value and holding another
    /// CONNECTION_PROCESS as its current step. Example: entry (int)CHECK_PROCESS moves INI, then
    /// CHECK_PROCESS while in flight, then FIN.
    /// </summary>
    public List<CONNECTION_PROCESS> progress_of_process = new List<CONNECTION_PROCESS>();
    /// <summary>
    /// webapi増強に伴う送信処理
    /// プロセスによる送信制御
    /// </summary>
    public void ProcessControl()
    {
        // Checked again because ProcessControl is public and can be called outside Update.
        if (Singleton<GlobalDataManager>.Instance.isConnecting)
        {
            switch (connection_process)
            {
                // NONE means no process is active, which is the state every FIN step returns to.
                case CONNECTION_PROCESS.NONE:
                    break;
                case CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS:
                    AgeVerificationProcessControl();
                    break;
                case CONNECTION_PROCESS.CHECK_PROCESS:
                    CheckProcessControl();
                    break;
                case CONNECTION_PROCESS.CONVERT_PROCESS:
                    ConvertProcessControl();
                    break;
                case CONNECTION_PROCESS.INITIALIZE_PROCESS:
                    InitializeProcessControl();
                    break;
                case CONNECTION_PROCESS.UPDATE_PROCESS:
                    UpdateProcessControl();
                    break;
                case CONNECTION_PROCESS.USER_MIGRATE_PROCESS:
                    UserMigrateProcessControl();
                    break;
                case CONNECTION_PROCESS.USER_BOOT_PROCESS:
                    UserBootProcessControl();
                    break;
                case CONNECTION_PROCESS.ITEM_USE_PROCESS:
                    ItemUseProcessControl();
                    break;
                case CONNECTION_PROCESS.PRESENT_RECEIVE_PROCESS:
                    PresentReceiveProcessControl();
                    break;
                case CONNECTION_PROCESS.SERIAL_INPUT_PROCESS:
                    SerialInputProcessControl();
                    break;
                case CONNECTION_PROCESS.ACHIEVEMENT_LIST_PROCESS:
                    AchievementListProcessControl();
                    break;
                case CONNECTION_PROCESS.SHOP_LIST_PROCESS:
                    ShopListProcessControl();
                    break;
                case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
                    ShopPurchaseProcessControl();
                    break;
                case CONNECTION_PROCESS.MISSION_LIST_PROCESS:
                    MissionListProcessControl();
                    break;
                case CONNECTION_PROCESS.INGAME_START_PROCESS:
                    IngameStartProcessControl();
                    break;
                case CONNECTION_PROCESS.INGAME_RESULT_PROCESS:
                    IngameResultProcessControl();
                    break;
                case CONNECTION_PROCESS.CHARACTER_LIST:
                    CharacterListProcessControl();
                    break;
                case CONNECTION_PROCESS.GACHA_LIST_PROCESS:
                    GachaListProcessControl();
                    break;
                case CONNECTION_PROCESS.GACHA_PHOTO_EXE_PROCESS:
                    GachaPhotoExeProcessControl();
                    break;
                case CONNECTION_PROCESS.TUTORIAL_SET_PROCESS:
                    TutorialSetProcessControl();
                    break;
                case CONNECTION_PROCESS.PRESENT_LIST_PROCESS:
                    PresentListProcessControl();
                    break;
                case CONNECTION_PROCESS.ITEM_LIST_PROCESS:
                    ItemListProcessControl();
                    break;
                case CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS:
                    ResourceVersionProcessControl();
                    break;
                case CONNECTION_PROCESS.INGAME_RETIRE_PROCESS:
                    IngameRetireProcessControl();
                    break;
                case CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS:
                    ExStressCareProcessControl();
                    break;
                case CONNECTION_PROCESS.ASSET_BUNDLE_LIST_PROCESS:
                    AssetBundleListProcessControl();
                    break;
                // The payment processes are full state machines with several steps; most other
                // cases delegate to _ProcessControlBase.
                case CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS:
                    Payment_ShopPurchaseProcessControl();
                    break;
                case CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS:
                    Payment_ShopResumePurchaseProcessControl();
                    break;
                case CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS:
                    Payment_ShopListProcessControl();
                    break;
                // AGE_VERIFICATION and AGE_VERIFICATION_PROCESS run the same method, which always
                // uses the AGE_VERIFICATION_PROCESS progress entry.
                case CONNECTION_PROCESS.AGE_VERIFICATION:
                    AgeVerificationProcessControl();
                    break;
                // INI, FIN and values used only as steps do nothing here.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Last step reached by a payment state machine. RetryProcess restores it so a retried purchase
    /// resumes where it stopped.
    /// </summary>
    private CONNECTION_PROCESS prevRetryProcess = CONNECTION_PROCESS.INI;
    /// <summary>
    /// リトライ後に正常だったと判定された場合にインスタンスを初期化する
    /// </summary>
    public void ResetPurchasePrevRetryProcess()
    {
        // Back to INI, so a later payment retry restarts from the beginning unless a step records
        // a new value first.
        prevRetryProcess = CONNECTION_PROCESS.INI;
    }
    /// <summary>
    /// ポップアップ表示
    /// </summary>
    bool isPaymentBreakPopup = false;
    /// <summary>
    /// isPaymentBreakPopup stops the offline popup from reopening every frame; isPaymentRetry is
    /// set by the popup's button and lets the waiting step try again.
    /// </summary>
    bool isPaymentRetry = false;
    /// <summary>
    /// Opens a one-button warning window whose only button, labelled retry, reports through
    /// PopupPaymentBreakCallback.
    /// </summary>
    private void PopupPaymentBreakDisplay()
    {
        // Called with true here and with false in the callback once the window closes.
        ScreenColliderManager.SetCameraBackOneTime(true);
        Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
        var window = Singleton<Evac_PopupWindowCommunicationManager>.Instance.Open((int)Evac_PopupWindowManager.ButtonSizeType.ONE,
                                                                null, PopupPaymentBreakCallback) as Evac_PopupWindowGeneral;
        window.SetButtonLabel(0, "リトライ");
        window.SetTitleLabel("Warning", string.Empty);
        // Disables the background event, so the button is the only way to dismiss the window.
        window.EnableBgEvent(false);
        // The message shows the code followed by the text MessageDataManager has for it.
        int errorCode = 5428;
        window.SetMessageLabel(errorCode + " : " + Singleton<MessageDataManager>.Instance.GetErrorMessage(errorCode));
    }
    /// <summary>
    /// Only raises isPaymentRetry; the payment state machine sees it on its next call and re-runs
    /// the step that was waiting.
    /// </summary>
    private void PopupPaymentBreakCallback(Evac_PopupWindow window)
    {
        isPaymentRetry = true;
        ScreenColliderManager.SetCameraBackOneTime(false);
    }
    /// <summary>
    /// Values stored in webapi_status; the process controls write a literal 0 (NONE) after reading
    /// CONNECT_END.
    /// </summary>
    public enum WEBAPI_STATUS
    {
            NONE = 0,
            CONNECT_START = 1,
            CONNECT_END = 2,	
    }
    /// <summary>
    /// エラーコードを課金処理専用のエラーコードに変更
    /// </summary>
    public int GetChangeErrorCode(int errorCode)
    {
        // レシート実在チェックエラーが返ってきたとき
        if (errorCode == 5000)
        {
            //-- レシート実在チェックエラー連続返却が同じレシートで5回続いた場合は、5430エラーを返却する
            if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
            {
                // Counter of back-to-back 5000 replies for the receipt being sent, kept in the
                // saved payment data so it survives restarts.
                var illegalReceiptSendRetryNum = Singleton<PaymentControlManager>.Instance.saveData.illegalReceiptSendRetryNum;
                // Trace from 0: the first five 5000 replies raise the count to 5 and pass 5000
                // through; the sixth sees 5, resets everything and returns 5430.
                if (illegalReceiptSendRetryNum >= 5)
                {
                    Singleton<PaymentControlManager>.Instance.saveData.illegalReceiptSendRetryNum = 0;
                    Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow = false;
                    // The receipt and signature are overwritten with "reset" and isSendReceiptNow
                    // is cleared, so the next receipt send uses different data.
                    Singleton<PaymentControlManager>.Instance.saveData.receipt = "reset";
                    Singleton<PaymentControlManager>.Instance.saveData.signature = "reset";
                    errorCode = 5430;
                }
                else
                {
                    Singleton<PaymentControlManager>.Instance.saveData.illegalReceiptSendRetryNum = Singleton<PaymentControlManager>.Instance.saveData.illegalReceiptSendRetryNum + 1;
                }
                // Saved after every change so the count is not lost if the app stops.
                Singleton<PaymentControlManager>.Instance.Save();
            }
            //-- 
        }
        else if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
        {
            // レシート実在以外のエラーだった場合はカウントをリセット
            Singleton<PaymentControlManager>.Instance.saveData.illegalReceiptSendRetryNum = 0;
            // Any other code while a receipt is being sent breaks the run, so a later 5000 starts
            // counting from 0 again.
            Singleton<PaymentControlManager>.Instance.Save();
        }
        // Returned unchanged unless the sixth-5000 case replaced it.
        return errorCode;
    }

    /// <summary>
    /// ショップ商品購入(課金)
    /// </summary>
    public void Payment_ShopPurchaseProcessControl()
    {
        // Steps of the new-purchase flow, one per call: INI checks reachability and bundle id;
        // PAYMENT_SHOP_PURCHASE_PROCESS buys from the store; SHOP_PURCHASE_PROCESS posts the
        // receipt; PAYMENT_SHOP_CONSUME_PROCESS consumes the product; FIN ends. Each step runs its
        // action when isPaymentProcessWait is false, then waits with it true.
        var cp = CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS;
        // The code is looked up by connection_process, the active process, not by the step held in
        // progress.
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);

        // Any code outside 2000 to 2999 forces FIN before the switch, so in that same call the
        // counter drops and the process ends.
        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
        }

        switch (progress_of_process[(int)cp])
        {
            case CONNECTION_PROCESS.INI:
                if (!isPaymentProcessWait)
                {
                    // When offline, the flow waits with the popup flags cleared, so the next call
                    // opens the retry popup.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        isPaymentBreakPopup = false;
                        isPaymentRetry = false;
                        isPaymentProcessWait = true;
                    }
                    else
                    {

                        // A failed bundle check hands off to BundleError and ends the flow without
                        // a purchase.
                        if (!Singleton<PaymentControlManager>.Instance.CheckBundleId())
                        {
                            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                            Singleton<PaymentControlManager>.Instance.BundleError(PaymentControlManager.TYPE.PURCHASE);
                            break;
                        }
                        // Moves to the store purchase step with wait cleared, so the purchase
                        // starts on the next call.
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                        // Recorded so a retry resumes at the store purchase step.
                        prevRetryProcess = progress_of_process[(int)cp];
                    }
                }
                else if (!isPaymentBreakPopup)
                {
                    // Shown once per wait; later calls only watch isPaymentRetry.
                    PopupPaymentBreakDisplay();
                    isPaymentBreakPopup = true;
                }
                else if (isPaymentRetry)
                {
                    // After the retry button, the wait is cleared and INI checks reachability
                    // again on the next call.
                    isPaymentProcessWait = false;
                }
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    isPaymentBreakPopup = false;
                    isPaymentRetry = false;
                    // Starts the store purchase for the saved product id; the wait lasts until
                    // PaymentControlManager reports inactive.
                    Singleton<PaymentControlManager>.Instance.PurchaseProcess(Singleton<PaymentControlManager>.Instance.saveData.productId);
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    // If the purchase did not hit an unreachable network, the flow moves on to
                    // post the receipt.
                    if (!Singleton<PaymentControlManager>.Instance.IsNotReachableInPurchase())
                    {
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                    }
                    else if (!isPaymentBreakPopup)
                    {
                        PopupPaymentBreakDisplay();
                        isPaymentBreakPopup = true;
                    }
                    else if (isPaymentRetry)
                    {
                        // After an offline break and the retry button, the flow switches to
                        // resuming the purchase instead of buying again.
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                    }
                }
                // Written on every call in this step so RetryProcess resumes at the latest step.
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    isPaymentBreakPopup = false;
                    isPaymentRetry = false;
                    Singleton<PaymentControlManager>.Instance.ResumePurchaseProcess();
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    if (!Singleton<PaymentControlManager>.Instance.IsNotReachableInPurchase())
                    {
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                    }
                    else if (!isPaymentBreakPopup)
                    {
                        PopupPaymentBreakDisplay();
                        isPaymentBreakPopup = true;
                    }
                    else if (isPaymentRetry)
                    {
                        isPaymentProcessWait = false;
                    }
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    // Tells PaymentControlManager the receipt being sent belongs to a normal
                    // purchase.
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.PURCHASE;

                    var sendData = MakeSendReceipt();
                    // Without a usable receipt, error 5411 is recorded and the flow goes to FIN.
                    // It returns at once, so prevRetryProcess keeps its last value and FIN is
                    // handled on the next call.
                    if (sendData == "data_nothing")
                    {
                        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE, 5411);
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                        isPaymentProcessWait = false;
                        return;
                    }

                    // Saved to SJSON before sending, like other request bodies.
                    Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SJSON, sendData);
                    WebApiShopPurchase(sendData);

                    isPaymentProcessWait = true;
                }
                else if (webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] == (int)WEBAPI_STATUS.CONNECT_END)
                {
                    // Resets the status so the same completion is not read again.
                    webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] = 0;
                    // While isSendReceiptNow is still true, progress stays here with wait cleared,
                    // so the next call builds and posts the receipt again. The flow only moves to
                    // consume once that flag is false.
                    if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
                    {
                        //Send()でレスポンスのjsonにエラーが入っていなかったらisSendReceiptNowをfalseにします。
                        //プレイヤーデータのセーブは初回起動時のタイミングとapi通信が終わるタイミングとアプリケーション一時停止時のどこかになります。
                    }
                    else
                    {
                        // Receipt accepted; the product is consumed next.
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS;
                    }
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS:
                if (!isPaymentProcessWait)
                {
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.NONE;
                    // sendReceiptType was cleared first, so no receipt is marked as pending during
                    // consume.
                    Singleton<PaymentControlManager>.Instance.ConsumeProcess(Singleton<PaymentControlManager>.Instance.saveData.productId);
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    // Consume has finished once PaymentControlManager is inactive; the flow ends
                    // on the next call.
                    progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.FIN:
                // Releases the count that started this process and clears connection_process, so
                // ProcessControl does nothing more for it.
                webapiNowInProgressNum--;
                connection_process = CONNECTION_PROCESS.NONE;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 課金処理もう一度(課金)
    /// </summary>
    public void Payment_ShopResumePurchaseProcessControl()
    {
        // Same steps as Payment_ShopPurchaseProcessControl, except it starts at
        // ResumePurchaseProcess instead of a new purchase. After an offline break plus retry it
        // resumes again instead of switching flows, and it sends the receipt with type
        // RESUME_PURCHASE.
        var cp = CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS;
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);

        // Codes outside 2000 to 2999 end the flow at once, as in the purchase flow.
        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
        }

        switch (progress_of_process[(int)cp])
        {
            case CONNECTION_PROCESS.INI:
                if (!isPaymentProcessWait)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        isPaymentBreakPopup = false;
                        isPaymentRetry = false;
                        isPaymentProcessWait = true;
                    }
                    else
                    {
                        // A failed bundle check reports through BundleError with RESUME_PURCHASE
                        // and ends the flow.
                        if (!Singleton<PaymentControlManager>.Instance.CheckBundleId())
                        {
                            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                            Singleton<PaymentControlManager>.Instance.BundleError(PaymentControlManager.TYPE.RESUME_PURCHASE);
                            break;
                        }
                        // The step value equals the process value here; the entry is indexed by
                        // the same enum it holds.
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                        prevRetryProcess = progress_of_process[(int)cp];
                    }
                }
                else if (!isPaymentBreakPopup)
                {
                    PopupPaymentBreakDisplay();
                    isPaymentBreakPopup = true;
                }
                else if (isPaymentRetry)
                {
                    isPaymentProcessWait = false;
                }
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    isPaymentBreakPopup = false;
                    isPaymentRetry = false;
                    // Resumes the pending store transaction; the wait lasts until
                    // PaymentControlManager is inactive.
                    Singleton<PaymentControlManager>.Instance.ResumePurchaseProcess();
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    if (!Singleton<PaymentControlManager>.Instance.IsNotReachableInPurchase())
                    {
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS;
                        isPaymentProcessWait = false;
                    }
                    else if (!isPaymentBreakPopup)
                    {
                        PopupPaymentBreakDisplay();
                        isPaymentBreakPopup = true;
                    }
                    else if (isPaymentRetry)
                    {
                        // Clearing only the wait makes this same step call ResumePurchaseProcess
                        // again on the next call.
                        isPaymentProcessWait = false;
                    }
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    // Marks the pending receipt as coming from a resumed purchase.
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.RESUME_PURCHASE;

                    var sendData = MakeSendReceipt();
                    // Same 5411 exit as the purchase flow when no usable receipt or signature
                    // exists.
                    if (sendData == "data_nothing")
                    {
                        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE, 5411);
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                        isPaymentProcessWait = false;
                        return;
                    }

                    Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SJSON, sendData);
                    WebApiShopPurchase(sendData);
                    isPaymentProcessWait = true;
                }
                else if (webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] == (int)WEBAPI_STATUS.CONNECT_END)
                {
                    webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] = 0;
                    // A receipt still marked as sending is posted again on the next call.
                    if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
                    {
                        //Send()でレスポンスのjsonにエラーが入っていなかったらisSendReceiptNowをfalseにします。
                        //プレイヤーデータのセーブは初回起動時のタイミングとapi通信が終わるタイミングとアプリケーション一時停止時のどこかになります。
                    }
                    else
                    {
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS;
                    }
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS:
                if (!isPaymentProcessWait)
                {
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.NONE;
                    // Consumes the product once the server accepted the receipt.
                    Singleton<PaymentControlManager>.Instance.ConsumeProcess(Singleton<PaymentControlManager>.Instance.saveData.productId);
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.FIN:
                webapiNowInProgressNum--;
                connection_process = CONNECTION_PROCESS.NONE;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ストア商品一覧取得API(課金)
    /// </summary>
    public void Payment_ShopListProcessControl()
    {
        // Steps of the product list flow: INI checks reachability; SHOP_LIST_PROCESS gets the
        // server shop list; PAYMENT_SHOP_LIST_PROCESS gets the store product list; FIN ends. There
        // is no bundle check or receipt step.
        var cp = CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS;
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);

        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
        }

        switch (progress_of_process[(int)cp])
        {
            case CONNECTION_PROCESS.INI:
                if (!isPaymentProcessWait)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        isPaymentBreakPopup = false;
                        isPaymentRetry = false;
                        isPaymentProcessWait = true;
                    }
                    else
                    {
                        // Goes straight to the server list step once online.
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.SHOP_LIST_PROCESS;
                        prevRetryProcess = progress_of_process[(int)cp];
                        isPaymentProcessWait = false;
                    }
                }
                else if (!isPaymentBreakPopup)
                {
                    PopupPaymentBreakDisplay();
                    isPaymentBreakPopup = true;
                }
                else if (isPaymentRetry)
                {
                    isPaymentProcessWait = false;
                }
                break;
            case CONNECTION_PROCESS.SHOP_LIST_PROCESS:
                if (!isPaymentProcessWait)
                {
                    // The server list request goes through the same WebApiShopList used by
                    // ShopListProcessControl.
                    WebApiShopList();
                    isPaymentProcessWait = true;
                }
                else if (webapi_status[(int)WEBAPI_TYPE.SHOP_LIST] == (int)WEBAPI_STATUS.CONNECT_END)
                {
                    webapi_status[(int)WEBAPI_TYPE.SHOP_LIST] = 0;
                    // The server list is done; the next call asks the store for its products.
                    progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS;
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS:
                if (!isPaymentProcessWait)
                {
                    // Waits until PaymentControlManager is inactive, which marks the product list
                    // as done.
                    Singleton<PaymentControlManager>.Instance.GetProductListProcess();
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.FIN:
                webapiNowInProgressNum--;
                connection_process = CONNECTION_PROCESS.NONE;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The body is read from SJSON on every call, but _ProcessControlBase only sends it on the INI
    /// call.
    /// </summary>
    public void AgeVerificationProcessControl()
    {
        // Uses the AGE_VERIFICATION_PROCESS progress entry, whichever of the two age verification
        // values was dispatched.
        _ProcessControlBase(WebApiAgeVerification, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS, WEBAPI_TYPE.AGE_VERIFICATION);
    }

    public void CheckProcessControl()
    {
        // The body is whatever was last saved to SJSON, so the caller must save it before starting
        // this process.
        _ProcessControlBase(WebApiCheck, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.CHECK_PROCESS, WEBAPI_TYPE.CHECK);
    }

    public void ConvertProcessControl()
    {
        _ProcessControlBase(WebApiConvert, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.CONVERT_PROCESS, WEBAPI_TYPE.CONVERT);
    }

    public void InitializeProcessControl()
    {
        _ProcessControlBase(WebApiInitialize, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.INITIALIZE_PROCESS, WEBAPI_TYPE.INITIALIZE);
    }

    public void UpdateProcessControl()
    {
        // Uses the no-argument overload since WebApiUpdate takes no body.
        _ProcessControlBase(WebApiUpdate, CONNECTION_PROCESS.UPDATE_PROCESS, WEBAPI_TYPE.UPDATE);
    }

    public void UserMigrateProcessControl()
    {
        // The body again comes from SJSON, saved before the process starts.
        _ProcessControlBase(WebApiUserMigrate, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.USER_MIGRATE_PROCESS, WEBAPI_TYPE.USER_MIGRATE);
    }

    public void UserBootProcessControl()
    {
        // Same pattern as the other SJSON-driven processes.
        _ProcessControlBase(WebApiUserBoot, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.USER_BOOT_PROCESS, WEBAPI_TYPE.USER_BOOT);
    }

    public void ItemUseProcessControl()
    {
        _ProcessControlBase(WebApiItemUse, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.ITEM_USE_PROCESS, WEBAPI_TYPE.ITEM_USE);
    }

    public void PresentReceiveProcessControl()
    {
        _ProcessControlBase(WebApiPresentReceive, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.PRESENT_RECEIVE_PROCESS, WEBAPI_TYPE.PRESENT_RECEIVE);
    }

    public void SerialInputProcessControl()
    {
        _ProcessControlBase(WebApiSerialInput, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.SERIAL_INPUT_PROCESS, WEBAPI_TYPE.SERIAL_INPUT);
    }

    public void AchievementListProcessControl()
    {
        _ProcessControlBase(WebApiAchievementList, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.ACHIEVEMENT_LIST_PROCESS, WEBAPI_TYPE.ACHIEVEMENT_LIST);
    }

    public void ShopListProcessControl()
    {
        // Plain server call; the payment version of the shop list is
        // Payment_ShopListProcessControl.
        _ProcessControlBase(WebApiShopList, CONNECTION_PROCESS.SHOP_LIST_PROCESS, WEBAPI_TYPE.SHOP_LIST);
    }

    /// <summary>
    /// Posts a pending receipt and consumes it without a store purchase step first. INI waits until
    /// PaymentControlManager is inactive, then it runs the same receipt and consume steps as the
    /// purchase flow.
    /// </summary>
    public void ShopPurchaseProcessControl()
    {
        var cp = CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS;
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);

        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
        }

        switch (progress_of_process[(int)cp])
        {
            case CONNECTION_PROCESS.INI:
                if (!isPaymentProcessWait)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        isPaymentBreakPopup = false;
                        isPaymentRetry = false;
                        isPaymentProcessWait = true;
                    }
                    else
                    {
                        // While PaymentControlManager is still active, progress stays at INI with
                        // wait false, so the check repeats on every call.
                        if (!Singleton<PaymentControlManager>.Instance.IsActive())
                        {
                            progress_of_process[(int)cp] = CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS;
                            isPaymentProcessWait = false;
                        }
                        prevRetryProcess = progress_of_process[(int)cp];
                    }
                }
                else if (!isPaymentBreakPopup)
                {
                    PopupPaymentBreakDisplay();
                    isPaymentBreakPopup = true;
                }
                else if (isPaymentRetry)
                {
                    isPaymentProcessWait = false;
                }
                break;
            case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
                if (!isPaymentProcessWait)
                {
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.PURCHASE;

                    var sendData = MakeSendReceipt();
                    if (sendData == "data_nothing")
                    {
                        // No usable receipt records 5411 and ends the flow, as in the payment
                        // flows.
                        Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE, 5411);
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                        isPaymentProcessWait = false;
                        return;
                    }

                    Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SJSON, sendData);
                    WebApiShopPurchase(sendData);
                    isPaymentProcessWait = true;
                }
                else if (webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] == (int)WEBAPI_STATUS.CONNECT_END)
                {
                    webapi_status[(int)WEBAPI_TYPE.SHOP_PURCHASE] = 0;
                    // The receipt is resent on the next call while isSendReceiptNow is still true.
                    if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
                    {
                        //Send()でレスポンスのjsonにエラーが入っていなかったらisSendReceiptNowをfalseにします。
                        //プレイヤーデータのセーブは初回起動時のタイミングとapi通信が終わるタイミングとアプリケーション一時停止時のどこかになります。
                    }
                    else
                    {
                        progress_of_process[(int)cp] = CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS;
                    }
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS:
                if (!isPaymentProcessWait)
                {
                    Singleton<PaymentControlManager>.Instance.sendReceiptType = PaymentControlManager.TYPE.NONE;
                    // Consumes the saved product once the receipt send has finished.
                    Singleton<PaymentControlManager>.Instance.ConsumeProcess(Singleton<PaymentControlManager>.Instance.saveData.productId);
                    isPaymentProcessWait = true;
                }
                else if (!Singleton<PaymentControlManager>.Instance.IsActive())
                {
                    progress_of_process[(int)cp] = CONNECTION_PROCESS.FIN;
                    isPaymentProcessWait = false;
                }
                prevRetryProcess = progress_of_process[(int)cp];
                break;
            case CONNECTION_PROCESS.FIN:
                webapiNowInProgressNum--;
                connection_process = CONNECTION_PROCESS.NONE;
                break;
            default:
                break;
        }
    }

    public void MissionListProcessControl()
    {
        // Body-less call through the no-argument overload.
        _ProcessControlBase(WebApiMissionList, CONNECTION_PROCESS.MISSION_LIST_PROCESS, WEBAPI_TYPE.MISSION_LIST);
    }

    public void IngameStartProcessControl()
    {
        _ProcessControlBase(WebApiIngameStart, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.INGAME_START_PROCESS, WEBAPI_TYPE.INGAME_START);
    }

    public void IngameResultProcessControl()
    {
        _ProcessControlBase(WebApiIngameResult, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.INGAME_RESULT_PROCESS, WEBAPI_TYPE.INGAME_RESULT);
    }

    public void CharacterListProcessControl()
    {
        // The CHARACTER_LIST value serves as both process and in-flight step.
        _ProcessControlBase(WebApiCharacterList, CONNECTION_PROCESS.CHARACTER_LIST, WEBAPI_TYPE.CHARACTER_LIST);
    }

    public void GachaListProcessControl()
    {
        _ProcessControlBase(WebApiGachaList, CONNECTION_PROCESS.GACHA_LIST_PROCESS, WEBAPI_TYPE.GACHA_LIST);
    }

    public void GachaPhotoExeProcessControl()
    {
        _ProcessControlBase(WebApiGachaPhotoExe, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.GACHA_PHOTO_EXE_PROCESS, WEBAPI_TYPE.GACHA_PHOTO_EXE);
    }

    public void TutorialSetProcessControl()
    {
        _ProcessControlBase(WebApiTutorialSet, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.TUTORIAL_SET_PROCESS, WEBAPI_TYPE.TUTORIAL_SET);
    }

    public void PresentListProcessControl()
    {
        _ProcessControlBase(WebApiPresentList, CONNECTION_PROCESS.PRESENT_LIST_PROCESS, WEBAPI_TYPE.PRESENT_LIST);
    }

    public void ItemListProcessControl()
    {
        _ProcessControlBase(WebApiItemList, CONNECTION_PROCESS.ITEM_LIST_PROCESS, WEBAPI_TYPE.ITEM_LIST);
    }

    public void ResourceVersionProcessControl()
    {
        _ProcessControlBase(WebApiResourceVersion, CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS, WEBAPI_TYPE.RESOURCE_VERSION);
    }

    public void IngameRetireProcessControl()
    {
        _ProcessControlBase(WebApiIngameRetire, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.INGAME_RETIRE_PROCESS, WEBAPI_TYPE.INGAME_RETIRE);
    }

    public void ExStressCareProcessControl()
    {
        _ProcessControlBase(WebApiExStressCare, (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SJSON), CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS, WEBAPI_TYPE.EX_STRESS_CARE);
    }

    public void AssetBundleListProcessControl()
    {
        _ProcessControlBase(WebApiAssetBundleList, CONNECTION_PROCESS.ASSET_BUNDLE_LIST_PROCESS, WEBAPI_TYPE.ASSET_BUNDLE_LIST);
    }

    /// <summary>
    /// Runs one step per call. INI marks the entry as in flight and sends. Later calls wait for
    /// webapi_status to reach CONNECT_END, then reset it and mark FIN. The call after that releases
    /// the count and clears connection_process. A normal request therefore takes at least three
    /// calls from INI to NONE.
    /// </summary>
    public void _ProcessControlBase(Action action, CONNECTION_PROCESS cProcess, WEBAPI_TYPE apiType)
    {
        // Checked first on every call: any code outside 2000 to 2999 forces FIN, so the same call
        // releases the count and ends the process.
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);
        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cProcess] = CONNECTION_PROCESS.FIN;
        }
        if (progress_of_process[(int)cProcess] == CONNECTION_PROCESS.INI)
        {
            progress_of_process[(int)cProcess] = cProcess;
            // Progress is marked before the action runs, so the request is sent only once even if
            // the API finishes quickly.
            action();
        }
        else if (progress_of_process[(int)cProcess] == cProcess)
        {
            if (webapi_status[(int)apiType] == (int)WEBAPI_STATUS.CONNECT_END)
            {
                // Reset so a later run of the same API does not see a stale CONNECT_END.
                webapi_status[(int)apiType] = 0;
                progress_of_process[(int)cProcess] = CONNECTION_PROCESS.FIN;
            }
        }
        else if (progress_of_process[(int)cProcess] == CONNECTION_PROCESS.FIN)
        {
            // FIN stays in progress_of_process afterwards; RetryProcess is what sets a non-payment
            // entry back to INI here.
            webapiNowInProgressNum--;
            connection_process = CONNECTION_PROCESS.NONE;
        }
    }

    /// <summary>
    /// Same three-step flow as the other overload, but passes sendData to the action on the INI
    /// call. The caller evaluates sendData on every call, even though it is only used once.
    /// </summary>
    public void _ProcessControlBase(Action<string> action, string sendData, CONNECTION_PROCESS cProcess, WEBAPI_TYPE apiType)
    {
        int errorCode = Singleton<ErrorManager>.Instance.GetWebApiErrorType(connection_process);
        // An error outside 2000 to 2999 ends the process in this same call.
        if (2000 > errorCode || errorCode >= 3000)
        {
            progress_of_process[(int)cProcess] = CONNECTION_PROCESS.FIN;
        }
        if (progress_of_process[(int)cProcess] == CONNECTION_PROCESS.INI)
        {
            progress_of_process[(int)cProcess] = cProcess;
            // The body is sent once, on the call that leaves INI.
            action(sendData);
        }
        else if (progress_of_process[(int)cProcess] == cProcess)
        {
            if (webapi_status[(int)apiType] == (int)WEBAPI_STATUS.CONNECT_END)
            {
                webapi_status[(int)apiType] = 0;
                // The API has finished; the count is released on the next call.
                progress_of_process[(int)cProcess] = CONNECTION_PROCESS.FIN;
            }
        }
        else if (progress_of_process[(int)cProcess] == CONNECTION_PROCESS.FIN)
        {
            // Releases the count taken when the process started or was retried.
            webapiNowInProgressNum--;
            connection_process = CONNECTION_PROCESS.NONE;
        }
    }

    /// <summary>
    /// Re-enters a process after an error. The order is: block input briefly, count the call, mark
    /// the retry, clear every API status and the error codes, then set progress. Payment flows
    /// resume at prevRetryProcess and others restart from INI.
    /// </summary>
    public void RetryProcess(CONNECTION_PROCESS connect)
    {
        // Blocks taps for 30 frames so the retry is not triggered twice.
        StartCoroutine(RetryCollider());
        // The count makes Update set isConnecting again, which brings back the indicator and the
        // ProcessControl calls.
        webapiNowInProgressNum++;
        // The next request built by _SetWwwForm resends the saved transaction id instead of making
        // a new one.
        IsRetry = true;
        // Clears any stale CONNECT_END, which would otherwise end the retried process without a
        // new send.
        WebApiStatusInit();
        // Without this reset, the old error code outside 2000 to 2999 would send the process
        // straight to FIN.
        Singleton<ErrorManager>.Instance.ErrorCodeInit();
        connection_process = connect;
        switch (connection_process)
        {
            case CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS:
            case CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS:
            case CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS:
            case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
                // Payment flows resume at the step they last recorded, with wait cleared so that
                // step issues its action again.
                progress_of_process[(int)connect] = prevRetryProcess;
                isPaymentProcessWait = false;
                break;
            default:
                // Non-payment processes restart at INI and resend, using the body still saved in
                // SJSON.
                progress_of_process[(int)connect] = CONNECTION_PROCESS.INI;
                break;
        }
    }

    /// <summary>
    /// Holds the input-blocking collider under the key RetryCollider for 30 rendered frames, then
    /// removes it.
    /// </summary>
    IEnumerator RetryCollider()
    {
        ScreenColliderManager.SetCollider(true, "RetryCollider");
        for (int i = 0; i < 30; ++i)
        {
            yield return null;
        }
        ScreenColliderManager.SetCollider(false, "RetryCollider");
    }
    public void ApiProcessDialogSetCameraDelay()
    {
        StartCoroutine(ApiProcessDialogSetCameraDelayCoroutine());
    }
    /// <summary>
    /// Waits 30 frames, then makes the same SetCameraBackOneTime(true) call used when the payment
    /// popup opens.
    /// </summary>
    IEnumerator ApiProcessDialogSetCameraDelayCoroutine()
    {
        for (int i = 0; i < 30; ++i)
        {
            yield return null;
        }
        ScreenColliderManager.SetCameraBackOneTime(true);
    }

    /// <summary>
    /// Sets every entry to NONE, so no process sees a leftover CONNECT_END.
    /// </summary>
    public void WebApiStatusInit()
    {
        int WEBAPI_STATUS_NONE = (int)WEBAPI_STATUS.NONE;
        for (int i = 0; i < webapi_status.Length; i++)
        {
            webapi_status[i] = WEBAPI_STATUS_NONE;
        }
    }

    //継続プレイ情報インターフェース追加に伴うデバイス情報の送信-------S
    public string GetDeviceInfoSerialize()
    {
        // Result shape: {"device_info":<DeviceInfo serialized by SaveDataSerialize>}, with every
        // field held as text.
        var deviceInfo = new DeviceInfo();
        deviceInfo.deviceModel = SystemInfo.deviceModel;
        deviceInfo.deviceName = SystemInfo.deviceName;
        deviceInfo.deviceType = SystemInfo.deviceType.ToString();
        deviceInfo.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        deviceInfo.operatingSystem = SystemInfo.operatingSystem;
        deviceInfo.systemMemorySize = SystemInfo.systemMemorySize.ToString();
        // Takes the value from the Ua property, which Start set to 2.
        deviceInfo.ua = Ua.ToString();

        string baggageStr = "{\"device_info\":" + SaveDataSerialize.Serialize(deviceInfo) + "}";

        return baggageStr;
    }

    /// <summary>
    /// Same device fields as GetDeviceInfoSerialize but as a dictionary, and without ua.
    /// </summary>
    public Dictionary<string, string> GetDeviceInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("deviceModel", SystemInfo.deviceModel);
        dic.Add("deviceName", SystemInfo.deviceName);
        dic.Add("deviceType", SystemInfo.deviceType.ToString());
        dic.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
        dic.Add("operatingSystem", SystemInfo.operatingSystem);
        dic.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());

        return dic;
    }
    //継続プレイ情報インターフェース追加に伴うデバイス情報の送信-------E

    ///<summary>
    ///個別のパラメータの追加
    ///</summary>
    public string createParam(string appendKey, Dictionary<string, string> appendParamData, string sendData = null)
    {
        // Trace with appendKey device and {a:1,b:2}: the fragment is
        // "device":"{"a":"1","b":"2"}"}. With sendData null the result is { plus that fragment.
        // Otherwise the fragment replaces the last } of sendData after a comma: {"x":1} gives
        // {"x":1,"device":"{"a":"1","b":"2"}"}. Keys and values are inserted without escaping.
        StringBuilder appendParam = new StringBuilder();

        appendParam.Append("\"" + appendKey + "\":\"{");

        // One-based counter, so the comma is added after every entry except the last; an empty
        // dictionary gives "key":"{}"}.
        int i = 1;

        foreach (string key in appendParamData.Keys)
        {
            appendParam.Append("\"" + key + "\":\"" + appendParamData[key] + "\"");
            if (i != appendParamData.Count)
            {
                appendParam.Append(',');
            }
            i++;
        }

        appendParam.Append("}\"}");

        if (sendData == null)
        {
            return "{" + appendParam.ToString();
        }
        else
        {
            // Splices at the last }, keeping any text after it; sendData with no } is returned
            // unchanged.
            int lastBrace = sendData.LastIndexOf('}');
            if (lastBrace < 0)
            {
                return sendData;
            }
            return sendData.Substring(0, lastBrace) + "," + appendParam.ToString() + sendData.Substring(lastBrace + 1);
        }
    }


    /// <summary>
    /// webApiNowInProgressNumを初期化
    /// </summary>
    public void ResetWebApiNowInProgressNum()
    {
        // Forces the count to zero; Update then clears isConnecting on its next frame and
        // ProcessControl stops.
        webapiNowInProgressNum = 0;
    }

    /// <summary>
    /// 接頭辞・ユーザーID・日時から一意な文字列を作成
    /// </summary>
    public string GetUniqueString(string prefix = "t", string dateFormat = "yyyyMMddHHmmssfff")
    {
        // Local time with the default format gives 17 digits, from year to milliseconds, so two
        // calls within the same millisecond return the same string.
        string strDate = System.DateTime.Now.ToString(dateFormat);

        // Example shape: prefix t, then the user id, then the 17 timestamp digits.
        return prefix + Singleton<PlayerDataManager>.Instance.GetUserId() + strDate;
    }

    /// <summary>
    /// Read by GetDeviceInfoSerialize; MakeSendReceipt uses its own fixed 2 instead.
    /// </summary>
    public int Ua
    {
        get
        {
            return ua;
        }
        set
        {
            ua = value;
        }
    }
}
