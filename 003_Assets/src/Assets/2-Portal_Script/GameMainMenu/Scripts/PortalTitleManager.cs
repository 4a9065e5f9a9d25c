/*
 * Runs the title scene as a state machine that Update advances once per frame, with the field seq
 * as the top-level state. Server calls run in coroutines through the shared apiProcess, and they
 * set completion flags that Update polls. Initialize starts the attention screen, which may go
 * through a portal update before reaching the title screen. A start button then records the target
 * scene and runs a version check. A user whose id is still "init" then goes through the transfer
 * or registration pages before the scene fades out and loads. UI callbacks from buttons and text
 * inputs only set sub-states or call ChangeSeq, and ChangeSeq resets each state's flags and timers
 * on entry.
 */
using GameMenu;
using System.Collections;
using UnityEngine;

/// <summary>
/// ポータル用タイトル管理
/// </summary>
public class PortalTitleManager : Singleton<PortalTitleManager>
{
    /// <summary>
    /// Top-level state read by Update. The default NONE has no case in Update, so nothing happens
    /// until Initialize calls ChangeSeq(ATTENTION). CHANGE_PAGE_TO_1 and CHANGE_PAGE_TO_2 idle
    /// while the slide plays, and ChangePageEndCallback moves on from them.
    /// </summary>
    private enum SEQ
    {
        NONE,       // 無し
        ATTENTION,  // 注意画面
        TITLE,      // 初期画面
        CHECK,      // バージョンチェック
        CONVERT,    // 引き継ぎ
        CREATE,     // 新規登録
        GO_HOME,
        FADEOUT,
        CHANGE_PAGE_TO_1,
        CHANGE_PAGE_TO_2,
        CHANGE_PAGE_TO_3,
        PORTAL_UPDATE,
        END,
    }

    // チェック状態
    private enum CHECKSTATE
    {
        NONE,           // 無し
        /// <summary>
        /// Queued by the start buttons. Check starts _VersionCheck for this value, and the
        /// coroutine leaves it at once.
        /// </summary>
        VERSION_CHECK,  // バージョンチェック
        USER_INFO_CHECK,// ユーザー状態取得
    }

    // 引き継ぎ状態
    private enum CONVERTSTATE
    { 
        INIT,       // 初期化
        OPEN,       // 開く
        /// <summary>
        /// Set by ChangePage when the registration page slides in. Convert has no case for it, so
        /// the transfer flow idles until ChangeSeq(CONVERT) resets it to INIT.
        /// </summary>
        WAIT,       // 待機状態
        CONVERT,    // 引き継ぎ処理
        CONVERTING, // 引き継ぎ処理中
    }

    // 新規登録状態
    private enum CREATESTATE
    {
        INIT,       // 初期化
        OPEN,       // 開く
        WAIT,       // 待機状態
        CREATE,     // 新規登録処理実行
        CREATING,   // 新規登録中
    }
    /// <summary>
    /// INIT means the update request must be (re)sent, and UPDATE means a request is running or has
    /// finished.
    /// </summary>
    private enum PORTALUPDATESTATE
    {
        INIT,       // 初期化
        UPDATE,
    }
    public UIInput ConvertIdInput;
    public UIInput ConvertPassInput;
    public UIInput NameInput;
    public UIInput NameRomanInput;
    public GameObject AttentionRoot;
    public GameObject TitleRoot;
    public GameObject AccountPage1;
    public GameObject AccountPage2;
    public GameObject AccountRoot;
    public GameObject AccountBg;
    /// <summary>
    /// Tween whose From and To values ChangePage rewrites before every slide.
    /// </summary>
    public SpriteTweenPosition ChangePageAnime;
    public GameObject pagePrefabs;
    public GameObject optionPrefabs;
    public GameObject titleButtonGroup;
    public GameObject SexArrow;
    /// <summary>
    /// Local x positions that SelectSexCallback moves the arrow to, one for each selection.
    /// </summary>
    public float arrowPosMale;
    public float arrowPosFemale;
    public UISprite GameStartButton;
    public UILabel bundleVersionLabel;
    /// <summary>
    /// Cast to int and sent with the registration request, so NONE is 0, MALE is 1 and FEMALE is 2.
    /// NONE blocks the Entry action in CreateCallback.
    /// </summary>
    private enum SEX
    {
        NONE,
        MALE,
        FEMALE,
    }
    private bool isSaveCleared;
    public GameObject[] DebugButtons;
    public UIInput inputResVer;
    public UIInput inputBundleVer;
    public UIInput inputAppVer;

    /// <summary>
    /// Chooses which labels _SetButtonMesasge writes. NONE and OK leave the dialog's own labels
    /// untouched.
    /// </summary>
    private enum ButtonType
    {
        NONE,
        OK,
        RETRY,
        GIVEUP,
        RETRY_GIVEUP,
        CUSTOM,
        CUSTOM2,
    }

    private Evac_PopupWindowGeneral window;
    private PortalTitleManager.SEQ seq;
    private PortalTitleManager.CHECKSTATE checkState;
    private PortalTitleManager.CONVERTSTATE convertState;
    private PortalTitleManager.CREATESTATE createState;
    private PortalTitleManager.PORTALUPDATESTATE portalUpdateState;
    /// <summary>
    /// Seconds left on the attention screen. ChangeSeq(ATTENTION) sets it to 7, and Update
    /// subtracts deltaTime on each frame after any fade has ended.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// Set by PushAttention and consumed on the next ATTENTION frame. A tap ends the countdown
    /// early and uses a 0.1 s fade instead of 1.0 s.
    /// </summary>
    private bool isTapAttention;

    /// <summary>
    /// Shared by the version check, portal update, transfer and registration coroutines. Each one
    /// reads isError right after its own Process call returns.
    /// </summary>
    ApiProcess apiProcess = new ApiProcess();

    // ダイアログ
    public GameObject normalDialogAnchor;
    public GameObject errorDialogAnchor;
    /// <summary>
    /// Starts as NONE and is changed only by SelectSexCallback. Registration requires it to be set,
    /// and it also picks the theme after success.
    /// </summary>
    private SEX selectSexNo;

    public GameMenuEvacUtility.SERVER_TYPE serverType = GameMenuEvacUtility.SERVER_TYPE.STG;

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 起動
    /// </summary>
    //---------------------------------------------------------------------------------
    private void Awake()
    {
        // Caps the frame rate at 30, compiles all shaders up front, and gives asynchronous loading
        // high thread priority for the rest of the run.
        Application.targetFrameRate = 30;
        Shader.WarmupAllShaders();
        Application.backgroundLoadingPriority = ThreadPriority.High;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 画面開始時処理
    /// </summary>
    //---------------------------------------------------------------------------------
    private void Start()
    {
        // Save data is initialised before anything else reads it. The screen is then snapped to
        // black with a zero-length fade so that Initialize can fade in after one frame. Every
        // debug button is hidden, the title BGM is loaded and played, and the screen collider is
        // turned off.
        Singleton<PlayerDataManager>.Instance.SaveDataManagerInit();
        Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.0f);
        StartCoroutine(Initialize());
        foreach (GameObject button in DebugButtons)
        {
            button.SetActive(false);
        }
        Singleton<SoundManager>.Instance.loader.LoadTitleSound();
        Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[0]);
        ScreenColliderManager.SetCollider(false);
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 更新
    /// </summary>
    //---------------------------------------------------------------------------------
    void Update()
    {
        // The per-frame step uses deltaTime, so the attention countdown follows scaled game time.
        float dTime = Time.deltaTime;
        switch (seq)
        {
            // Waits for any running fade before showing the notice and counting down. When the
            // countdown passes zero or the player taps, it starts a fade-out. It then goes to
            // PORTAL_UPDATE if CheckIsUpdate asks for it, otherwise to TITLE.
            case SEQ.ATTENTION:
                if (Singleton<ScreenFader>.Instance.IsActive())
                {
                    return;
                }
                AttentionRoot.SetActive(true);
                seq = SEQ.ATTENTION;
                waitTime -= dTime;
                if (waitTime < 0.0f || isTapAttention)
                {
                    if (isTapAttention)
                    {
                        Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.1f);
                    }
                    else
                    {
                        Singleton<ScreenFader>.Instance.FadeOut(Color.black, 1.0f);
                    }
                    isTapAttention = false;
                    waitTime = 0;
                    if (CheckIsUpdate() == true)
                    {
                        ChangeSeq(PortalTitleManager.SEQ.PORTAL_UPDATE);
                    }
                    else
                    {
                        ChangeSeq(PortalTitleManager.SEQ.TITLE);
                    }
                }
                break;

            case SEQ.PORTAL_UPDATE:
                PortalUpdate();
                break;

            case SEQ.TITLE:
                // 何もしない
                break;

            case SEQ.CHECK:
                Check();
                break;

            case SEQ.CONVERT:
                Convert();
                break;

            case SEQ.CREATE:
                Create();
                break;

            // The start button chose the target scene. Any value other than "PortalMenu" is
            // replaced by the result of StartCheck before the 0.5 s fade-out begins.
            case SEQ.GO_HOME:
                if (Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal != "PortalMenu")
                {
                    Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal = Singleton<GlobalDataManager>.Instance.StartCheck();
                }

                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.5f);
                seq = SEQ.FADEOUT;
                break;

            // Setting END before LoadLevel means later frames do nothing, so the scene load is
            // requested once. The BGM, SE and voice are stopped and the title sound is released
            // only when the target is PortalMenu.
            case SEQ.FADEOUT:
                if (Singleton<ScreenFader>.Instance.IsActive())
                {
                    return;
                }
                if (seq == SEQ.END)
                {
                    return;
                }
                seq = SEQ.END;
                if (Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal == "PortalMenu")
                {
                    if (Singleton<SoundManager>.Instance != null)
                    {
                        Singleton<SoundManager>.Instance.StopBGM(Evac_SoundDefine.CHANNEL.BGM_MAX);
                        Singleton<SoundManager>.Instance.StopSE(Evac_SoundDefine.CHANNEL.BGM_MAX);
                        Singleton<SoundManager>.Instance.StopVOICE(Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);
                        Singleton<SoundManager>.Instance.loader.ReleaseTitleSound();
                    }
                }
                Application.LoadLevel(Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal);
                break;
            case SEQ.CHANGE_PAGE_TO_1:
            case SEQ.CHANGE_PAGE_TO_2:
                // アニメーション待ちのため、何もしない
                break;
            case SEQ.END:
                break;
        }
    }

    /// <summary>
    /// Returns true only for a registered user, meaning the id is not "init", whose install
    /// password, migrate id or migrate password is still "init". For example, id "u1" with
    /// MIGRATE_PW "init" gives true. A user whose id is "init" always gives false.
    /// </summary>
    private bool CheckIsUpdate()
    {
        if (Singleton<PlayerDataManager>.Instance.GetUserId() != "init")
        {
            // 端末内のパスが初期値だったら再アップデート
            if (Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.INSTALL_PW) as string == "init" ||
                   Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MIGRATE_ID) as string == "init" ||
                   Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MIGRATE_PW) as string == "init")
            {
                return true;
            }
        }
        return false;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 各種設定
    /// </summary>
    //---------------------------------------------------------------------------------
    IEnumerator Initialize()
    {
        // Yields one frame so the instant black from Start is in place before the fade-in begins.
        // It then registers the dialog anchors that later OpenDialog calls use.
        yield return null;

        Singleton<ScreenFader>.Instance.FadeIn(0.5f);
        Singleton<GlobalDataManager>.Instance.SetDialogObject(normalDialogAnchor, errorDialogAnchor);

        //Load前のServerType
        GameMenuEvacUtility.SERVER_TYPE nowServerType;
        // The stored connection option is read as an int. A stored NONE falls back to STG.
        nowServerType = (GameMenuEvacUtility.SERVER_TYPE)(int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.CONNECT_OPTION_TYPE);
        if (nowServerType == GameMenuEvacUtility.SERVER_TYPE.NONE)
        {
            nowServerType = GameMenuEvacUtility.SERVER_TYPE.STG;
        }
        SetGlobalData(nowServerType);
        ConnectOptionManager.LoadSettingData();

        // Entering ATTENTION is what starts Update's state machine. The version labels are filled
        // in afterwards, and quitting is enabled last.
        ChangeSeq(SEQ.ATTENTION);
        SetDisplayVer();
        bundleVersionLabel.text = "Ver " + GlobalDataManager.GetBundleVersion();

        Singleton<GlobalDataManager>.Instance.enableQuitOperation = true;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// サーバー情報の設定
    /// </summary>
    /// <param name="serverType"> サーバー番号 </param>
    //---------------------------------------------------------------------------------
    private static void SetGlobalData(GameMenuEvacUtility.SERVER_TYPE serverType)
    {
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// サーバー状態チェック
    /// </summary>
    //---------------------------------------------------------------------------------
    void Check()
    {
        // Runs for every frame spent in CHECK. With checkState NONE, which follows a failed
        // version check, it does nothing.
        switch (checkState)
        {
            case CHECKSTATE.VERSION_CHECK:
                StartCoroutine(_VersionCheck());
                // Hides the temporary indicator that PushStartCoroutine showed when the button was
                // pressed.
                ScreenColliderManager.SetIndicator(false, "PortalTitleTempIndicator", 0.4f);
                break;

            case CHECKSTATE.USER_INFO_CHECK:
                _UserInfoCheck();
                break;
        }
    }

    //-------------------------------------------------------------------------
	/// <summary>
	/// バージョンチェック通信
	/// </summary>
	/// <returns></returns>
	//-------------------------------------------------------------------------
	private bool IsChcekEnd = false;
	/// <summary>
	/// "init" is the stored value for a missing id or password, so it is sent as an empty string.
	/// checkState moves to USER_INFO_CHECK before the first yield, which stops Check from starting
	/// this coroutine again on the next frame. On error, checkState becomes NONE and IsChcekEnd
	/// stays false.
	/// </summary>
	IEnumerator _VersionCheck()
    {
        ScreenColliderManager.SetCollider(true, "TitleCollider");
        string id = Singleton<PlayerDataManager>.Instance.GetUserId();
        if (id == "init")
        {
            id = string.Empty;
        }
        string pass = Singleton<PlayerDataManager>.Instance.GetUserPw();
        if (pass == "init")
        {
            pass = string.Empty;
        }
        checkState = CHECKSTATE.USER_INFO_CHECK;
        Singleton<CommunicationManager>.Instance.Send.CheckProcess(id, pass);
        yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.CHECK_PROCESS, errorDialogAnchor));
        if (apiProcess.isError)
        {
            checkState = CHECKSTATE.NONE;
            yield break;
        }
        IsChcekEnd = true;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// ユーザー状態取得通信
    /// </summary>
    //---------------------------------------------------------------------------------
    private void _UserInfoCheck()
    {
        // Polled on each frame until the check has succeeded. A user id still "init" afterwards
        // leads to the transfer page, and any other id goes straight to GO_HOME.
        if (!IsChcekEnd) { return; }

        if (Singleton<PlayerDataManager>.Instance.GetUserId() == "init")
        {
            ChangeSeq(SEQ.CONVERT);
        }
        else
        {
            ChangeSeq(SEQ.GO_HOME);
        }
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 注意画面をタップしたら開始する
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushAttention()
    {
        // Only sets the flag. Update acts on it on the next ATTENTION frame once no fade is
        // active.
        isTapAttention = true;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// ポータルスタートボタンを押したとき
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushPortalStart()
    {
        // Unlike PushGameStart, this has no TITLE guard. After the delay in PushStartCoroutine, it
        // targets PortalMenu and enters CHECK with a version check queued.
        StartCoroutine(PushStartCoroutine(delegate ()
        {
            Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal = "PortalMenu";
            ChangeSeq(SEQ.CHECK);
            checkState = CHECKSTATE.VERSION_CHECK;
        }));
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// セーブデータクリアボタンを押したとき
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushSaveClear()
    {
        // Clears both the player save data and the stored connection options.
        Singleton<PlayerDataManager>.Instance.SaveDataDelete();
        isSaveCleared = true;
        ConnectOptionManager.SaveDataClear();
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// ゲームスタートボタンを押したとき
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushGameStart()
    {
        // Ignored unless seq is TITLE. Otherwise it works like PushPortalStart but targets the
        // GameMenu scene.
        if (seq != SEQ.TITLE)
        {
            return;
        }
        StartCoroutine(PushStartCoroutine(delegate ()
        {
            Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal = "GameMenu";
            ChangeSeq(SEQ.CHECK);
            checkState = CHECKSTATE.VERSION_CHECK;
        }));
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// ポップアップにコールバック処理を登録
    /// </summary>
    //---------------------------------------------------------------------------------
    void PopupCloseCallback(Evac_PopupWindow window)
    {
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 開始ボタンが押された時の生成処理
    /// </summary>
    /// <returns> IEnumerator </returns>
    //---------------------------------------------------------------------------------
    public IEnumerator PushStartCoroutine(System.Action func)
    {
        // Shows the temporary indicator and waits 0.1 s of scaled time before running func. The
        // scene target and the state change are therefore applied only after the delay.
        ScreenColliderManager.SetIndicator(false, "PortalTitleTempIndicator", 0.4f);
        // OnPress無効化漏れ対策
        yield return new WaitForSeconds(0.1f); //3F
        func();
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// PortalPagePopUp
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushMenuPopup()
    {
        // Opens the page popup from the prefab assigned in pagePrefabs.
        Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(
        pagePrefabs, null, null);
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// キャッシュのみクリア
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushCacheClear()
    {
        // Resets the stored resource version to 0 and empties Unity's downloaded asset cache. It
        // then reloads the stored value into the label, so the label reads "ResVer0".
        Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MAS_RESVER, 0);
        //Apple対策　キャッシュ全削除
        Caching.CleanCache();
        inputResVer.label.text = "ResVer" + (int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAS_RESVER);
    }

    /// <summary>
    /// Set only by _PortalUpdating after a successful request and polled by PortalUpdate in the
    /// UPDATE state.
    /// </summary>
    private bool IsUpdateEnd = false;
    /// <summary>
    /// INIT starts _PortalUpdating, which switches to UPDATE before yielding, so the request is
    /// sent once per INIT. After an error the coroutine sets INIT again, so the next frame resends
    /// the request. On success, the collider that the coroutine enabled is turned off and the title
    /// screen shows.
    /// </summary>
    private void PortalUpdate()
    {
        switch (portalUpdateState)
        {
            case PORTALUPDATESTATE.INIT:
                StartCoroutine(_PortalUpdating());
                break;

            case PORTALUPDATESTATE.UPDATE:
                if (!IsUpdateEnd) { break; }
                ScreenColliderManager.SetCollider(false, "TitleCollider");
                ChangeSeq(PortalTitleManager.SEQ.TITLE);
                break;
        }
    }

    IEnumerator _PortalUpdating()
    {
        portalUpdateState = PORTALUPDATESTATE.UPDATE;
        Singleton<CommunicationManager>.Instance.Send.UpdateProcess();
        yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.UPDATE_PROCESS, errorDialogAnchor));
        if(apiProcess.isError)
        {
            portalUpdateState = PORTALUPDATESTATE.INIT;
            yield break;
        }
        ScreenColliderManager.SetCollider(true, "TitleCollider");
        IsUpdateEnd = true;
    }

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 接続オプションのPopUpを点灯して初期化するボタンを押したとき
    /// </summary>
    //---------------------------------------------------------------------------------
    public void PushConnectOption()
    {
        // Opens the connection option popup from optionPrefabs.
        Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(
        optionPrefabs, null, null);
    }

    //-------------------------------------------------------------------------
	/// <summary>
	/// 引継ぎ
	/// </summary>
	//-------------------------------------------------------------------------
	private void Convert()
    {
        // Sub-state machine for account transfer. It is entered through ChangeSeq(CONVERT), which
        // resets it to INIT. INIT waits until IsDialogOpen reports 0.3 s of real time since that
        // reset.
        switch (convertState)
        {
            // 初期化
            case CONVERTSTATE.INIT:
                if (IsDialogOpen())
                {
                    convertState = CONVERTSTATE.OPEN;
                }
                break;

            // 開く
            case CONVERTSTATE.OPEN:
                // OPEN re-applies the account layout on every frame. It stays in OPEN until
                // ConvertCallback accepts the input and sets CONVERT.
                ScreenColliderManager.SetCollider(false, "TitleCollider");
                AccountRoot.SetActive(true);
                TitleRoot.SetActive(false);
                titleButtonGroup.SetActive(false);
                break;

            // 引き継ぎ必要データ入力、ボタン入力待ち
            case CONVERTSTATE.CONVERT:
                // _Converting sets CONVERTING before its first yield, so each CONVERT starts
                // exactly one request.
                StartCoroutine(_Converting());
                break;

            // 引き継ぎ中
            case CONVERTSTATE.CONVERTING:
                {
                    // Waits for _Converting to succeed. On failure, ConvertErrorCallback resets
                    // the flow instead.
                    if (!IsConvertEnd) { break; }
                    ChangeSeq(SEQ.GO_HOME);
                }
                break;
        }
    }
    /// <summary>
    /// Also restarts the shared DialogOpenWaitTime, so the 0.3 s delay counts from entering the
    /// state.
    /// </summary>
    private void _ResetConvertFlag()
    {
        convertState = CONVERTSTATE.INIT;
        IsConvertEnd = false;
        DialogOpenWaitTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// "convert" validates the fields and starts the transfer. "create" slides to the registration
    /// page, and "convertSeq" slides back to the transfer page. Any other value does nothing.
    /// </summary>
    public void ConvertCallback(string param)
    {
        // 引継ぎ
        if (param.Equals("convert"))
        {
            // Both id and password must be non-empty. Null and empty values show the same message,
            // and convertState stays as it was.
            bool error = false;
            if (ConvertIdInput.value == null)
            {
                error = true;
            }
            else if (ConvertIdInput.value == string.Empty)
            {
                error = true;
            }
            else if (ConvertPassInput.value == null)
            {
                error = true;
            }
            else if (ConvertPassInput.value == string.Empty)
            {
                error = true;
            }
            if (error)
            {
                DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(1);
                dialog.SetNativeDialogMode();
                dialog.mainMessage.text = "正しく入力してください";
            }
            else
            {
                convertState = CONVERTSTATE.CONVERT;
            }
        }
        // 新規登録
        else if (param.Equals("create"))
        {
            ChangeSeq(SEQ.CHANGE_PAGE_TO_2);
        }
        else if (param.Equals("convertSeq"))
        {
            ChangeSeq(SEQ.CHANGE_PAGE_TO_1);
        }
    }

    private bool IsConvertEnd = false;
    /// <summary>
    /// A new GUID is generated for each attempt. It is saved to GUID only after the transfer
    /// succeeds, together with enabling the title collider. On error, the coroutine ends without
    /// setting IsConvertEnd.
    /// </summary>
    private IEnumerator _Converting()
    {
        convertState = CONVERTSTATE.CONVERTING;
        string uuid = Singleton<GlobalDataManager>.Instance.GenerateGuid();
        Singleton<CommunicationManager>.Instance.Send.ConvertProcess(ConvertIdInput.value, ConvertPassInput.value, uuid);
        yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.CONVERT_PROCESS, errorDialogAnchor, ConvertErrorCallback));
        if (apiProcess.isError) { yield break; }
        ScreenColliderManager.SetCollider(true, "TitleCollider");
        Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.GUID, uuid);
        IsConvertEnd = true;
    }

    /// <summary>
    /// Re-entering CONVERT through ChangeSeq resets convertState to INIT and clears IsConvertEnd,
    /// so the page waits for new input. The error number is not used.
    /// </summary>
    private IEnumerator ConvertErrorCallback(int no)
    {
        ChangeSeq(SEQ.CONVERT);
        yield break;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 新規登録
    /// </summary>
    //-------------------------------------------------------------------------
    private void Create()
    {
        // Follows the same pattern as Convert, but OPEN does nothing because ChangePage already
        // made the page visible. It stays in OPEN until CreateCallback accepts Entry.
        switch (createState)
        {
            // 初期化
            case CREATESTATE.INIT:
                if (IsDialogOpen())
                {
                    createState = CREATESTATE.OPEN;
                }
                break;

            // 開く
            case CREATESTATE.OPEN:
                break;

            // 新規登録必要データ入力、ボタン入力待ち
            case CREATESTATE.CREATE:
                StartCoroutine(_Creating());
                break;

            // 新規登録中
            case CREATESTATE.CREATING:
                {
                    if (!IsCreateEnd) { break; }
                    ChangeSeq(SEQ.GO_HOME);
                }
                break;
        }
    }
    /// <summary>
    /// Restarts the 0.3 s delay shared with the transfer flow and clears the completion flag.
    /// </summary>
    private void _ResetCreateFlag()
    {
        createState = CREATESTATE.INIT;
        IsCreateEnd = false;
        DialogOpenWaitTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Entry checks the fields in order and shows only the first failing message: nickname empty,
    /// nickname over 9 UTF-16 characters, roman name empty, roman name over 9, no sex chosen. For
    /// example, nickname "テスト" with an empty roman name stops at the roman check, and the sex check
    /// is not reached.
    /// </summary>
    public void CreateCallback(string param = null)
    {
        // 登録
        if (param == "Entry")
        {
            string message = null;
            if (NameInput.value == null)
            {
                message = "住人登録名(ニックネーム)を\n入力してください";
            }
            else if (NameInput.value == string.Empty)
            {
                message = "住人登録名(ニックネーム)を\n入力してください";
            }
            else if (NameInput.value.Length > 9)
            {
                message = "住人登録名\n(ニックネーム、英数字)は\n9文字以内で入力してください";
            }
            else if (NameRomanInput.value == null)
            {
                message = "住人登録名(英数字)を\n入力してください";
            }
            else if (NameRomanInput.value == string.Empty)
            {
                message = "住人登録名(英数字)を\n入力してください";
            }
            else if (NameRomanInput.value.Length > 9)
            {
                message = "住人登録名\n(ニックネーム、英数字)は\n9文字以内で入力してください";
            }
            else if (selectSexNo == SEX.NONE)
            {
                message = "初期ホロを選択してください";
            }
            if (message != null)
            {
                DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(1);
                dialog.SetNativeDialogMode();
                dialog.mainMessage.text = message;
                return;
            }

            createState = CREATESTATE.CREATE;
        }
        else if (param == "Back")
        {
            // Back and Kiyaku are both ignored while a registration request is queued or running,
            // that is in CREATE or CREATING.
            switch (createState)
            {
                case CREATESTATE.CREATE:break;
                case CREATESTATE.CREATING:break;
                default:
                    ChangeSeq(SEQ.CHANGE_PAGE_TO_3);
                    break;
            }
        }
        else if(param == "Kiyaku")
        {
            switch (createState)
            {
                case CREATESTATE.CREATE: break;
                case CREATESTATE.CREATING: break;
                default:
                    // 規約画面を開く
                    string url = GameMenuManager.GetWebViewURL("ButtonToPolicy");
                    // Fixed webview rectangle of 640×1060 at (24, -10) for the policy page.
                    Rect rect = new Rect(24, -10, 640, 1060);
                    Singleton<GlobalDataManager>.Instance.OpenDialogWithCustomHTML(DialogWebView.WEBTYPE.POPUP, url, rect);
                    break;
            }
        }
    }

    private bool IsCreateEnd = false;
    /// <summary>
    /// On success, the GUID is saved and the theme follows the chosen sex: MALE gives ThemeId 1 and
    /// any other value gives 2. NONE cannot get here because Entry rejects it.
    /// </summary>
    private IEnumerator _Creating()
    {
        createState = CREATESTATE.CREATING;
        string uuid = Singleton<GlobalDataManager>.Instance.GenerateGuid();
        Singleton<CommunicationManager>.Instance.Send.InitializeProcess(NameInput.value, NameRomanInput.value, (int)selectSexNo, uuid);
        yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.INITIALIZE_PROCESS, errorDialogAnchor, CreateErrorCallback));
        if (apiProcess.isError) { yield break; }
        ScreenColliderManager.SetCollider(true, "TitleCollider");
        Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.GUID, uuid);

        if (selectSexNo == SEX.MALE)
        {
            Singleton<PlayerDataManager>.Instance.ThemeId = 1;
        }
        else
        {
            Singleton<PlayerDataManager>.Instance.ThemeId = 2;
        }
        IsCreateEnd = true;
    }

    /// <summary>
    /// Re-entering CREATE resets createState to INIT and clears IsCreateEnd, so the player can
    /// submit again. The error number is ignored.
    /// </summary>
    private IEnumerator CreateErrorCallback(int no)
    {
        ChangeSeq(SEQ.CREATE);
        yield break;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// シーケンス切り替え
    /// </summary>
    /// <param name="seq"></param>
    //-------------------------------------------------------------------------
    private void ChangeSeq(SEQ seq)
    {
        // Assigns seq before the switch, so ChangePage, which reads seq, sees the new page state.
        // Update writes FADEOUT and END directly and so bypasses these entry actions.
        this.seq = seq;

        switch (seq)
        {
            // 引き継ぎ
            case SEQ.CONVERT:
                _ResetConvertFlag();
                break;

            // 新規登録
            case SEQ.CREATE:
                _ResetCreateFlag();
                break;

            // 画面移動
            case SEQ.CHANGE_PAGE_TO_1:
            case SEQ.CHANGE_PAGE_TO_2:
            case SEQ.CHANGE_PAGE_TO_3:
                ChangePage();
                break;

            // 注意
            case SEQ.ATTENTION:
                // Shows only the notice. The 7 s countdown and the tap flag start fresh on each
                // entry.
                AttentionRoot.SetActive(true);
                TitleRoot.SetActive(false);
                titleButtonGroup.SetActive(false);
                AccountPage1.SetActive(false);
                AccountPage2.SetActive(false);
                waitTime = 7f;
                isTapAttention = false;
                this.seq = SEQ.ATTENTION;
                Singleton<ScreenFader>.Instance.FadeIn(0.5f);
                break;

            case SEQ.PORTAL_UPDATE:
                Singleton<ScreenFader>.Instance.FadeIn(0.5f);
                AttentionRoot.SetActive(false);
                break;

            // 初期画面
            case SEQ.TITLE:
                Singleton<ScreenFader>.Instance.FadeIn(1.0f);
                AttentionRoot.SetActive(false);
                TitleRoot.SetActive(true);
                titleButtonGroup.SetActive(true);
                AccountPage1.SetActive(false);
                AccountPage2.SetActive(false);

                break;
            case SEQ.CHECK:
                break;
        }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// ダイアログを開く
    /// </summary>
    //-------------------------------------------------------------------------
    private void _OpenDialog(string message, int buttonNum, ButtonType buttonType, DialogManager.DialogEventCallback dialogCallback, string buttonName = null, string buttonName2 = null)
    {
        // Opens a dialog under normalDialogAnchor using that anchor's layer. It sets the labels
        // from buttonType and stores dialogCallback as the dialog's end callback. buttonName2 is
        // read only by CUSTOM2.
        DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(normalDialogAnchor.transform, normalDialogAnchor.layer, buttonNum);
        dialog.SetNativeDialogMode();
        _SetButtonMesasge(dialog, buttonType, buttonName, buttonName2);
        dialog.mainMessage.text = message;
        dialog.endCallback = dialogCallback;
    }
    private void _SetButtonMesasge(DialogManager dialog, ButtonType type, string buttonMessage, string buttonMessage2)
    {
        // Index 0 is the first button and index 1 the second. Only RETRY_GIVEUP and CUSTOM2 write
        // index 1.
        switch (type)
        {
            case ButtonType.RETRY:
                dialog.SetButtonMessage("リトライ", 0);
                break;
            case ButtonType.GIVEUP:
                dialog.SetButtonMessage("閉じる", 0);
                break;
            case ButtonType.RETRY_GIVEUP:
                dialog.SetButtonMessage("リトライ", 0);
                dialog.SetButtonMessage("閉じる", 1);
                break;
            case ButtonType.CUSTOM:
                dialog.SetButtonMessage(buttonMessage, 0);
                break;
            case ButtonType.CUSTOM2:
                dialog.SetButtonMessage(buttonMessage, 0);
                dialog.SetButtonMessage(buttonMessage2, 1);
                break;
        }
    }

    /// <summary>
    /// OnClickだけでなく、OnPressされた時間などが影響する場合だけこちら
    /// </summary>
    /// <returns></returns>
	private bool IsDialogOpen()
    {
        // True once more than 0.3 s of real time, which ignores timeScale, has passed since
        // DialogOpenWaitTime. For example, a reset at 12.0 gives false at 12.2 and true at 12.31.
        if (DialogOpenWaitTime + 0.3f < Time.realtimeSinceStartup)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shared start time for the transfer and registration delays. Both reset methods write it.
    /// </summary>
    private float DialogOpenWaitTime = 0.0f;

    //---------------------------------------------------------------------------------
    /// <summary>
    /// 性別選択コールバック
    /// </summary>
    //---------------------------------------------------------------------------------
    private void SelectSexCallback(string param = null)
    {
        // Shows the arrow on first use and moves only its local x to arrowPosMale or
        // arrowPosFemale. Any other param leaves both the selection and the arrow position
        // unchanged.
        if (!SexArrow.activeSelf) { SexArrow.gameObject.SetActive(true); }
        Vector3 vec = SexArrow.gameObject.transform.localPosition;
        if (param == "Male")
        {
            selectSexNo = SEX.MALE;
            vec = new Vector3(arrowPosMale, vec.y, vec.z);
        }
        else if (param == "Female")
        {
            selectSexNo = SEX.FEMALE;
            vec = new Vector3(arrowPosFemale, vec.y, vec.z);
        }
        SexArrow.gameObject.transform.localPosition = vec;
    }

    /// <summary>
    /// CHANGE_PAGE_TO_1 and CHANGE_PAGE_TO_2 tween from 0 to -640 with the background placed at
    /// 640, and show one account page. CHANGE_PAGE_TO_3 tweens back from -640 to 0.
    /// CHANGE_PAGE_TO_2 also parks convertState at WAIT so the transfer sub-state stops acting
    /// during registration.
    /// </summary>
    private void ChangePage()
    {
        switch (seq)
        {
            case SEQ.CHANGE_PAGE_TO_1:
                ChangePageAnime.From = new Vector3(0, 0, 0);
                ChangePageAnime.To = new Vector3(-640, 0, 0);
                AccountBg.transform.localPosition = new Vector3(640, 0, 0);
                AccountPage1.SetActive(true);
                AccountPage2.SetActive(false);
                break;
            case SEQ.CHANGE_PAGE_TO_2:
                ChangePageAnime.From = new Vector3(0, 0, 0);
                ChangePageAnime.To = new Vector3(-640, 0, 0);
                AccountBg.transform.localPosition = new Vector3(640, 0, 0);
                AccountPage1.SetActive(false);
                AccountPage2.SetActive(true);
                convertState = CONVERTSTATE.WAIT;
                break;
            case SEQ.CHANGE_PAGE_TO_3:
                ChangePageAnime.From = new Vector3(-640, 0, 0);
                ChangePageAnime.To = new Vector3(0, 0, 0);
                AccountBg.transform.localPosition = new Vector3(0, 0, 0);
                break;
        }
        ChangePageAnime.enabled = true;
        ChangePageAnime.Play();
    }

    /// <summary>
    /// Enters CONVERT after the slide to page 1 and CREATE after the slide to page 2. After
    /// CHANGE_PAGE_TO_3, seq is left as it is.
    /// </summary>
    private void ChangePageEndCallback()
    {
        switch (seq)
        {
            case SEQ.CHANGE_PAGE_TO_1:
                ChangeSeq(SEQ.CONVERT);
                break;
            case SEQ.CHANGE_PAGE_TO_2:
                ChangeSeq(SEQ.CREATE);
                break;
        }
    }

    /// <summary>
    /// Each debug version input is optional, and a null one is skipped.
    /// </summary>
    public void SetDisplayVer()
    {
        if (inputResVer != null)
        {
            inputResVer.label.text = "ResVer" + (int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAS_RESVER);
        }
        if(inputBundleVer!=null)
        {
            inputBundleVer.label.text = "Ver" + GlobalDataManager.GetBundleVersion();
        }
        if(inputAppVer!=null)
        {
            inputAppVer.label.text = "AppVer" + ConnectOptionManager.GetAppVer();
        }
    }
    public void SaveResVer()
    {
    }
    public void PushTutorialReset()
    {
    }

    public void PushTutorialEnd()
    {

    }

    /// <summary>
    /// Moves focus from the id field to the password field, and from the nickname field to the
    /// roman name field. Any other field, including the second field of each pair, just loses
    /// focus.
    /// </summary>
    public void NextFocus(UIInput obj)
    {
        if (obj == ConvertIdInput)
        {
            ConvertPassInput.isSelected = true;
        }
        else if (obj == NameInput)
        {
            NameRomanInput.isSelected = true;
        }
        else
        {
            obj.RemoveFocus();
        }
    }

    /// <summary>
    /// Cuts the text to its first 9 UTF-16 characters, the same limit that CreateCallback checks.
    /// For example, "abcdefghijk" becomes "abcdefghi".
    /// </summary>
    public void EndInput(UIInput obj)
    {
        string text = obj.value;
        if (text != null && text.Length > 9)
        {
            obj.value = text.Substring(0, 9);
        }
    }

    /// <summary>
    /// Filters in two passes. First, backslashes are trimmed from both ends; if that changed
    /// anything, the popup names the last character of the original text, so "ab\" becomes "ab" and
    /// the popup shows "\". Otherwise ModifyEmoji filters the text and a general warning appears if
    /// anything was removed. A backslash in the middle survives both passes because it is ASCII.
    /// </summary>
    public void ChangeInput(UIInput obj)
    {
        string textVal = obj.value;
        if (textVal != null)
        {
            obj.value = textVal.Trim('\\');//念のため
            if (textVal != obj.value)
            {
                obj.RemoveFocus();
                Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
                GameMenuPopupWindowWarning popupTitle = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab("GameMenu/Prefabs/Popup/GameMenuPopupWindowWarning", null, null) as GameMenuPopupWindowWarning;
                popupTitle.message.text = "文字「" + textVal.Substring(textVal.Length - 1) + "」は使用できません。";
                popupTitle.SetCanselButtonLabel("OK");

            }
            else
            {
                obj.value = ModifyEmoji(textVal);
                if (textVal != obj.value)
                {
                    obj.RemoveFocus();
                    Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
                    GameMenuPopupWindowWarning popupTitle = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab("GameMenu/Prefabs/Popup/GameMenuPopupWindowWarning", null, null) as GameMenuPopupWindowWarning;
                    popupTitle.message.text = "使用できない文字が入力されました。";
                    popupTitle.SetCanselButtonLabel("OK");

                }
            }
        }
    }

    /// <summary> 文字置き換え </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public string ModifyEmoji(string text)
    {
        // 外部から入力に来た場合は, nullが入力されることがあるので注意
        if (text == null)
        {
            // Input from outside can be null, and both null and empty input give an empty string.
            return string.Empty;
        }

        if (0 >= text.Length)
        {
            return string.Empty;
        }

        // Rebuilds the text from only the text elements that pass the filter, keeping their
        // original order.
        var result = "";

        // StringInfo splits the text into text elements, so a base character and its combining
        // marks are kept or dropped as one unit.
        var enumerator = new System.Globalization.StringInfo(text);
        var byteMatchArray = System.Text.Encoding.Unicode.GetBytes(text);
        var idx = 0;
        var num = enumerator.LengthInTextElements;
        while (idx < num)
        {
            var element = enumerator.SubstringByTextElements(idx, 1);
            // The bytes are UTF-16 little-endian. Bytes 0–1 give the element's first code unit and
            // bytes 2–3 give the second code unit when there is one.
            var bytes = System.Text.Encoding.Unicode.GetBytes(element);
            int lblOfCode = 0;
            int unicode_num = 0;
            if (bytes.Length >= 2)
            {
                unicode_num |= bytes[0];
                unicode_num |= bytes[1] << 8;
            }
            if (bytes.Length >= 4)
            {
                lblOfCode |= bytes[2];
                lblOfCode |= bytes[3] << 8;
            }
            //絵文字対応
            if (48 <= unicode_num && unicode_num <= 57)
            {
                // A digit 0–9 followed by U+20E3 forms a keycap emoji and is dropped whole. For
                // example, "1" plus U+20E3 yields nothing, while a plain "1" is kept as ASCII.
                if (lblOfCode == 8419)//0x20E3はテンキーの*        // ０-９
                {
                    idx++;
                    continue;
                }
            }
            // Only the first code unit is tested. A character stored as a surrogate pair starts
            // with a unit in D800–DBFF, which lies in no listed range, so it is removed. For
            // example, "A😀" returns "A".
            if (
                (0x0000 <= unicode_num && unicode_num <= 0x007F) ||//ASCII       unicode(0000-007F)
                (0x391 <= unicode_num && unicode_num <= 0x3c9) ||//ギリシャ         unicode(0391-03C9)
                (0x0410 <= unicode_num && unicode_num <= 0x044F) ||//キリル
                (0x3001 <= unicode_num && unicode_num <= 0x3039) ||//CJKの記号及び句読点
                (0x3040 <= unicode_num && unicode_num <= 0x30FF) ||//ひらがな・カタカナ
                (0xFF00 <= unicode_num && unicode_num <= 0xFFEF) ||//半角・全角形
                (0x31F0 <= unicode_num && unicode_num <= 0x31FF) ||//カタカナ拡張
                (0x3400 <= unicode_num && unicode_num <= 0x9FFF) ||//CJK統合漢字
                (0xF900 <= unicode_num && unicode_num <= 0xFAFF) ||//CJK互換漢字
                (0x1B000 <= unicode_num && unicode_num <= 0x1B0FF) ||//仮名補助
                (0x20000 <= unicode_num && unicode_num <= 0x2FA1F)   //CJK統合漢字拡張
                )
            {
                // Appends the whole element, so か followed by a combining dakuten stays intact
                // because only か is tested.
                result += element;
            }
            idx++;
        }
        return result;

    }
}
