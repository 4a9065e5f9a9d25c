/*
 * Drives the game's main menu scene: loading data and sound, resuming interrupted purchases, then
 * letting the player slide between five primary pages and a stack of secondary pages. Initialize
 * runs once from Start and must finish before the page arrays and root transforms are usable,
 * since it fills them. Primary pages sit side by side 660 units apart under one root, and
 * secondary pages stack under another root; both roots are moved with SpringPosition, and the
 * finish callbacks tidy up after each slide. The tagged screen collider "GameMenuStartSpring" is
 * switched on for each slide and off in those callbacks, blocking input while pages move.
 */
using System.Collections;
using System.Collections.Generic;
using GameMenu;
using UnityEngine;

public class GameMenuManager : Singleton<GameMenuManager>
{
    /// <summary>
    /// Horizontal spacing between adjacent pages; the same 660 appears as a literal throughout the
    /// layout and slide code below.
    /// </summary>
    public const float PAGE_INTERVAL = 660f;

    private const float kPageStartPosY = 0f;

    private const float kSpringPositionStrength = 20f;

    private enum MENUSTAGE
    {
        PRIMARY,
        SECONDARY,
        MAX
    }

    public UIRoot myUIRoot;

    public UICamera inputCamera;

    public GameObject primaryRoot;

    public GameObject secondaryRoot;

    public GameMenuFooterManager footerManager;

    public GameObject[] primaryPageRoot;

    [SerializeField]
    private UIPanel pagePanel;

    [SerializeField]
    private GameMenuMainBG mainBG;

    [SerializeField]
    private GameObject gachaGetPrefab;

    [SerializeField]
    private GameObject screenColliderPrefab;

    /// <summary>
    /// One slot per primary page, indexed by the MENUPRIMARYPAGE value cast to int; filled in
    /// Initialize, and a slot stays null when its root in primaryPageRoot is null.
    /// </summary>
    private GameMenuPrimaryPage[] primaryPageList = new GameMenuPrimaryPage[5];

    /// <summary>
    /// Widgets added to each primary page at startup; their alpha is how the menu shows (1) or
    /// hides (0) a whole page.
    /// </summary>
    private UIWidget[] primaryWidgetList = new UIWidget[5];

    private MENUPRIMARYPAGE nowPrimaryPage;

    /// <summary>
    /// Depth of the secondary page stack: 0 while on a primary page, 1 for the first secondary
    /// page, and so on. The slide targets are computed from it.
    /// </summary>
    private int nowSecondaryPage;

    private GameMenuManager.MENUSTAGE nowStage;

    /// <summary>
    /// GameObjects of the stacked secondary pages, kept in the same order as attachSecondary so
    /// both lists can be trimmed together.
    /// </summary>
    private LinkedList<GameObject> secondaryList = new LinkedList<GameObject>();

    private LinkedList<GameMenuSecondaryPage> attachSecondary = new LinkedList<GameMenuSecondaryPage>();

    private GameMenuCommonPhotoGet photoGet;

    private Transform primaryRootTransform;

    private Transform secondaryRootTransform;

    /// <summary>
    /// Y position used to park hidden primary pages out of view; Initialize lowers it by 168 on
    /// tall screens, giving -1018 from the default -850.
    /// </summary>
    public float PRIMARY_OUT = -850f;

    public GameObject normalDialogAnchor;

    /// <summary>
    /// Shared by every server call in this class; isError and errorCode are read from it right
    /// after a call finishes.
    /// </summary>
    private ApiProcess apiProcess = new ApiProcess();

    public MENUPRIMARYPAGE nowPrimary
    {
        get
        {
            return nowPrimaryPage;
        }
    }

    public GameMenuCommonPhotoGet photoGetAnimation
    {
        get
        {
            return photoGet;
        }
    }

    /// <summary>
    /// Caps the frame rate at 30 and disables quitting until Initialize finishes; the screen
    /// collider prefab is only created when no ScreenColliderManager exists yet.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 30;
        AssetBundleManagerCS.AssetBundleManager.activeIndicator = false;
        Singleton<GlobalDataManager>.Instance.enableQuitOperation = false;
        if (Singleton<ScreenColliderManager>.Instance == null)
        {
            Object.Instantiate(screenColliderPrefab);
        }
        if (Singleton<SoundManager>.Instance != null)
        {
            Singleton<SoundManager>.Instance.EnableAudioListener(true);
        }
    }

    /// <summary>
    /// Stops the sound channels and releases the out-game BGM that Initialize loaded.
    /// </summary>
    private void OnDestroy()
    {
        if (Singleton<SoundManager>.Instance != null)
        {
            Singleton<SoundManager>.Instance.StopBGM(Evac_SoundDefine.CHANNEL.BGM_MAX);
            Singleton<SoundManager>.Instance.StopSE(Evac_SoundDefine.CHANNEL.BGM_MAX);
            Singleton<SoundManager>.Instance.StopVOICE(Evac_SoundDefine.CHANNEL.BGM_INTRO_LOOP);
            Singleton<SoundManager>.Instance.loader.ReleaseOutGameBgm();
        }
    }

    public void Start()
    {
        if (Singleton<CommunicationManager>.Instance != null)
        {
            Singleton<CommunicationManager>.Instance.SetGameMode(true);
            Singleton<CommunicationManager>.Instance.IsPortalRoot = false;
        }
        // Startup runs as a coroutine so it can wait on data loading and server calls across
        // frames.
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Set by PaymentResumePopupCallback; Initialize polls it to wait for the player to close the
    /// purchase-resume popup.
    /// </summary>
    private bool isPaymentResumePopupCallbackEnd;

    /// <summary>
    /// Passed to apiProcess.Process for the payment resume calls; it only raises the flag that
    /// Initialize is polling.
    /// </summary>
    public IEnumerator PaymentResumePopupCallback(int buttonNo)
    {
        isPaymentResumePopupCallbackEnd = true;
        yield break;
    }
    
    /// <summary>
    /// Loads data and sound, syncs with the server, resumes any pending purchase, lays out the
    /// primary pages, handles the first-run tutorial branch and plays the entrance for the chosen
    /// start page. Quitting is enabled again only at the end, or just before jumping into a game
    /// scene.
    /// </summary>
    private IEnumerator Initialize()
    {
        Singleton<GlobalDataManager>.Instance.medalData = Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataMedal>();
        ScreenColliderManager.SetCollider(false, "TitleCollider");
        Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GameMenuInitialize", true, 0.4f);
        mainBG.Iniitalize(footerManager);
        footerManager.Initialize();
        GameObject obj = Object.Instantiate(gachaGetPrefab) as GameObject;
        photoGet = obj.GetComponent<GameMenuCommonPhotoGet>();
        photoGet.Initialize(Camera.main, 10, null);
        photoGet.goActive = false;
        // The indicator tagged "GameMenuInitialize" stays on until the server steps are done.
        Singleton<ScreenFader>.Instance.FadeIn(0f);
        yield return null;
        // The return type is read before loading, and the switch at the end uses this copy to pick
        // the entrance.
        RETURN_MENU_TYPE returnMenu = Singleton<GlobalDataManager>.Instance.returnMenuType;
        Singleton<AssetBundleDataManager>.Instance.LoadAssetbundleData();
        yield return StartCoroutine(Singleton<MasterDataManager>.Instance.LoadMasterData());
        yield return StartCoroutine(Singleton<SoundManager>.Instance.loader.LoadOutGameBgm());
        Singleton<SoundManager>.Instance.loader.LoadOutGameSe();
        // The menu BGM only starts when none is already playing; coming back from an in-game
        // result uses the BGM at index 4 instead of index 0.
        if (!Singleton<SoundManager>.Instance.IsPlayingBGM(Evac_SoundDefine.CHANNEL.BGM_MAX))
        {
            if (Singleton<GlobalDataManager>.Instance.returnMenuType == RETURN_MENU_TYPE.RESULT_IN_GAME)
            {
                Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[4]);
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[0]);
            }
        }
        // The boot call is skipped when returning from an in-game result.
        if (Singleton<GlobalDataManager>.Instance.returnMenuType != RETURN_MENU_TYPE.RESULT_IN_GAME)
        {
            Singleton<CommunicationManager>.Instance.Send.UserBootProcess();
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.USER_BOOT_PROCESS, null));
        }
        if (!Singleton<TutorialDataManager>.Instance.isSameServerAndLocal)
        {
            Singleton<CommunicationManager>.Instance.Send.TutorialSetProcess(Singleton<TutorialDataManager>.Instance.TutorialData);
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.TUTORIAL_SET_PROCESS, null));
        }
        // A purchase interrupted mid-way is resumed first; otherwise a receipt still waiting to be
        // sent is resubmitted. Both paths fetch the shop list before their resume call.
        if (Singleton<PaymentControlManager>.Instance.saveData.isPurchaseNow)
        {
            Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = true;
            Singleton<PaymentControlManager>.Instance.isResumeMode = true;
            Singleton<CommunicationManager>.Instance.Send.ShopListProcess();
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.SHOP_LIST_PROCESS, null));
            isPaymentResumePopupCallbackEnd = false;
            Singleton<CommunicationManager>.Instance.Send.Payment_ShopResumePurchaseProcess();
            
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS, PaymentResumePopupCallback));
            // Only on error code 5430 does the popup callback get awaited; on any other outcome
            // startup continues at once.
            if (apiProcess.isError && apiProcess.errorCode == 5430)
            {
                while (!isPaymentResumePopupCallbackEnd)
                {
                    yield return null;
                }
            }
        }
        else if (Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow)
        {
            Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = true;
            Singleton<PaymentControlManager>.Instance.isResumeMode = true;
            Singleton<CommunicationManager>.Instance.Send.ShopListProcess();
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.SHOP_LIST_PROCESS, null));
            isPaymentResumePopupCallbackEnd = false;
            Singleton<CommunicationManager>.Instance.Send.ShopPurchaseProcess();
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS, PaymentResumePopupCallback));
            if (apiProcess.isError && apiProcess.errorCode == 5430)
            {
                while (!isPaymentResumePopupCallbackEnd)
                {
                    yield return null;
                }
            }
        }
        // The payment resume flags are cleared whether or not a resume ran.
        Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = false;
        Singleton<PaymentControlManager>.Instance.isResumeMode = false;
        Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GameMenuInitialize", false, 0.4f);
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuInitialize", true);
        bool enableTallVer = GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL;
        primaryRootTransform = primaryRoot.transform;
        secondaryRootTransform = secondaryRoot.transform;
        Singleton<GlobalDataManager>.Instance.SetDialogObject(normalDialogAnchor);
        if (enableTallVer)
        {
            // Hidden pages must sit further down on tall screens to stay out of view.
            PRIMARY_OUT -= 168f;
        }
        // Page i is placed at x = 660 * i, so page 2 sits at 1320. Each page gets an invisible
        // UIWidget and one frame is yielded per page to spread the setup cost.
        for (int i = 0; i < 5; i++)
        {
            if (primaryPageRoot[i] == null)
            {
                continue;
            }
            primaryPageRoot[i].SetActive(true);
            primaryPageList[i] = primaryPageRoot[i].GetComponent<GameMenuPrimaryPage>();
            primaryPageList[i].Initialize();
            primaryPageList[i].cachedTransform.localPosition = new Vector3(660f * i, 0f, 0f);
            primaryWidgetList[i] = primaryPageList[i].cachedGameObject.AddComponent<UIWidget>();
            primaryWidgetList[i].hideFlags = HideFlags.HideInInspector;
            primaryWidgetList[i].alpha = 0f;
            yield return null;
        }
        // The secondary root waits at x = 660, one page to the right, until a secondary page
        // slides in.
        primaryRootTransform.localPosition = new Vector3(0f, 0f, 0f);
        secondaryRootTransform.localPosition = new Vector3(660f, 0f, 0f);
        footerManager.RefreshMenuFooterDisplayRepeating(1f, 1f);
        GameMenuTutorialManager.Initialize();
        if (!Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_MENU))
        {
            // A player past the menu tutorial but still needing both result tutorials either goes
            // straight back into the stored first mission or has the tutorial data reset and the
            // FIRST_MENU flag added.
            if (Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_RESULT) && Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.OLD_RESULT))
            {
                if (Singleton<MissionDataManager>.Instance.Core.LoadTutorialFirstMissionData())
                {
                    Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuInitialize", true);
                    Singleton<CommunicationManager>.Instance.Send.MissionListProcess();
                    yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.MISSION_LIST_PROCESS, null));
                    Singleton<MissionDataManager>.Instance.Core.NextInGameState();
                    Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.3f);
                    yield return new WaitForSeconds(0.3f);
                    // The mission state picks the scene: "TPS" for Battle, otherwise "ADV". The
                    // coroutine ends here, so no menu entrance plays.
                    Application.LoadLevel(Singleton<MissionDataManager>.Instance.Core.InGameStateValue == MissionCoreManager.InGameState.Battle ? "TPS" : "ADV");
                    Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuInitialize", false);
                    Singleton<GlobalDataManager>.Instance.enableQuitOperation = true;
                    yield break;
                }
                yield return StartCoroutine(Singleton<TutorialDataManager>.Instance.ResetTutorialData());
                Singleton<TutorialDataManager>.Instance.AddTutorialFlag(TutorialType.FIRST_MENU);
            }
            else
            {
                Singleton<MissionDataManager>.Instance.Core.DeleteTutorialFirstMissionData();
            }
        }
        // During the menu tutorial, input is blocked for the first 3.5 seconds.
        if (Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_MENU))
        {
            StartCoroutine(TutorialColliderProcess());
        }
        // Slot 0 is treated as the main page; the as-cast yields null if that page is another
        // type.
        GameMenuMainPageManager mainPage = primaryPageList[0] as GameMenuMainPageManager;
        StagePhoto eventStagePhoto = Singleton<PhotoDataManager>.Instance.GetStagePhotoDataFromEventType();
        if (eventStagePhoto != null && eventStagePhoto.Type == 2)
        {
            footerManager.UpdateNotice(4, "EVENT", false);
        }
        // After an in-game result the menu opens directly on the MISSION page with static effects
        // behind a black fade. Otherwise the background and footer animate in first, then the main
        // page and the medal effect, each awaited in turn.
        switch (returnMenu)
        {
            case RETURN_MENU_TYPE.RESULT_IN_GAME:
                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0f);
                mainBG.PlayStatic();
                InitializePrimary(MENUPRIMARYPAGE.MISSION, true, true);
                mainPage.PlayEntranceStatic();
                yield return null;
                Singleton<ScreenFader>.Instance.FadeIn(0.5f);
                break;
            default:
                mainBG.PlayDynamic();
                while (mainBG.isPlaying || footerManager.isMoving)
                {
                    yield return null;
                }
                // Without the tutorial the main page plays its entrance; with it the footer is
                // force-set and no entrance plays.
                if (!Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_MENU))
                {
                    InitializePrimary(MENUPRIMARYPAGE.MAIN);
                    mainPage.PlayEntranceDynamic();
                }
                else
                {
                    InitializePrimary(MENUPRIMARYPAGE.MAIN, true);
                }
                mainBG.Seek(MENUPRIMARYPAGE.MAIN, false);
                while (mainPage.isPlayingEntrance)
                {
                    yield return null;
                }
                medalEffect.StartEffect();
                while (!medalEffect.isComplete)
                {
                    yield return null;
                }
                // The info web view opens automatically only once the menu tutorial is no longer
                // needed.
                if (!Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_MENU))
                {
                    WebViewDialogTransition("ButtonToINFO");
                }
                break;
        }
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuInitialize", false);
        GameMenuTutorialManager.StartTutorial(TutorialType.FIRST_MENU);
        Singleton<GlobalDataManager>.Instance.enableQuitOperation = true;
    }

    public GameMenuMedalEffect medalEffect;

    /// <summary>
    /// Shows a screen collider for 3.5 seconds, then removes it.
    /// </summary>
    private IEnumerator TutorialColliderProcess()
    {
        ScreenColliderManager.SetCollider(true, "GameMenuManagerFirstTutorialCollider");
        yield return new WaitForSeconds(3.5f);
        ScreenColliderManager.SetCollider(false, "GameMenuManagerFirstTutorialCollider");
    }

    /// <summary>
    /// Turns on the "GameMenuStartSpring" collider and springs the root to the target with strength
    /// 20; the callback passed in runs when the spring settles. The momentum, force and fast
    /// arguments are not used.
    /// </summary>
    private void StartSpring(GameObject root, Vector3 target, Vector2 momentum, SpringPosition.OnFinished callback, bool force = false, bool fast = false)
    {
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", true);
        SpringPosition springPosition = SpringPosition.Begin(root, target, 20f);
        springPosition.onFinished = callback;
    }

    /// <summary>
    /// Slides to another primary page. The target page is first placed one page width to the side
    /// of what is on screen, then the root springs the opposite way so it lands at x 0. Example:
    /// root at -1320 showing page 2, going to page 4: page 4 is set to local x 660 - (-1320) =
    /// 1980, and the root springs to -660 + (-1320) = -1980. MAX means the current page.
    /// </summary>
    private void GoToPrimary(MENUPRIMARYPAGE primaryPage)
    {
        if (primaryPage == MENUPRIMARYPAGE.MAX)
        {
            primaryPage = nowPrimaryPage;
        }
        if (nowStage == GameMenuManager.MENUSTAGE.PRIMARY)
        {
            primaryPageList[(int)nowPrimaryPage].TurnOff();
            Vector3 vector = new Vector3(660f, 0f, 0f);
            // Moving to a lower index places the page on the left and springs the root rightwards
            // instead.
            if (primaryPage < nowPrimaryPage)
            {
                vector.x *= -1f;
            }
            primaryPageList[(int)primaryPage].cachedTransform.localPosition = vector - primaryRootTransform.localPosition;
            primaryWidgetList[(int)primaryPage].alpha = 1f;
            vector.x *= -1f;
            StartSpring(primaryRoot, vector + primaryRootTransform.localPosition, Vector2.zero, OnStartedPrimary);
            primaryPageList[(int)primaryPage].TurnOn();
            footerManager.PressFooter(primaryPage, false, false);
        }
        else if (nowStage == GameMenuManager.MENUSTAGE.SECONDARY)
        {
            footerManager.PressFooter(primaryPage, false, false);
            Vector3 target = new Vector3(660f, 0f, 0f);
            StartSpring(secondaryRoot, target, Vector2.zero, OnFinishedSecondary, true);
            GameMenuSecondaryPage gameMenuSecondaryPage = attachSecondary.Last.Value;
            gameMenuSecondaryPage.TurnOff();
            primaryPageList[(int)primaryPage].cachedTransform.localPosition = new Vector3(-660f, 0f, 0f) - primaryRootTransform.localPosition;
            primaryWidgetList[(int)primaryPage].alpha = 1f;
            target = new Vector3(660f, 0f, 0f) + primaryRootTransform.localPosition;
            StartSpring(primaryRoot, target, Vector2.zero, OnStartedPrimary, true);
            primaryPageList[(int)primaryPage].TurnOn();
            footerManager.PressFooter(primaryPage, false, false);
        }
        // The BGM changes only when entering or leaving MISSION. nowPrimaryPage still holds the
        // old page here, so this check must come before it is updated.
        if (primaryPage == MENUPRIMARYPAGE.MISSION)
        {
            Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[4]);
        }
        else if (nowPrimaryPage == MENUPRIMARYPAGE.MISSION)
        {
            Singleton<SoundManager>.Instance.PlayBGM(Evac_SoundDefine.Bgm.fileName[0]);
        }
        nowPrimaryPage = primaryPage;
        nowStage = GameMenuManager.MENUSTAGE.PRIMARY;
        mainBG.Seek(nowPrimaryPage, false);
    }

    /// <summary>
    /// Returns from the secondary stack to the current primary page, using the same two slides as
    /// GoToPrimary's secondary branch but without footer or BGM changes. It does nothing while
    /// already on a primary page.
    /// </summary>
    private void BackToPrimary()
    {
        if (nowStage == GameMenuManager.MENUSTAGE.PRIMARY)
        {
            return;
        }
        if (nowStage == GameMenuManager.MENUSTAGE.SECONDARY)
        {
            Vector3 target = new Vector3(660f, 0f, 0f);
            StartSpring(secondaryRoot, target, Vector2.zero, OnFinishedSecondary, true);
            GameMenuSecondaryPage gameMenuSecondaryPage = attachSecondary.Last.Value;
            gameMenuSecondaryPage.TurnOff();
            primaryPageList[(int)nowPrimaryPage].cachedTransform.localPosition = new Vector3(-660f, 0f, 0f) - primaryRootTransform.localPosition;
            primaryWidgetList[(int)nowPrimaryPage].alpha = 1f;
            target = new Vector3(660f, 0f, 0f) + primaryRootTransform.localPosition;
            StartSpring(primaryRoot, target, Vector2.zero, OnStartedPrimary, true);
            primaryPageList[(int)nowPrimaryPage].TurnOn();
        }
        nowStage = GameMenuManager.MENUSTAGE.PRIMARY;
    }

    /// <summary>
    /// Runs after the primary page has slid out: hides and parks it, then loads the secondary page
    /// in a coroutine.
    /// </summary>
    private void OnFinishedPrimary()
    {
        primaryWidgetList[(int)nowPrimaryPage].alpha = 0f;
        Vector3 localPosition = primaryPageList[(int)nowPrimaryPage].cachedTransform.localPosition;
        localPosition.y = PRIMARY_OUT;
        primaryPageList[(int)nowPrimaryPage].cachedTransform.localPosition = localPosition;
        StartCoroutine(OnFinishedPrimaryCoroutine());
    }

    /// <summary>
    /// Trims the oldest entries until the stack is no deeper than nowSecondaryPage, so with depth 1
    /// only the newly attached page remains. It then resets the secondary root to x 660,
    /// initializes that page, and springs the root to 0 to bring it in.
    /// </summary>
    private IEnumerator OnFinishedPrimaryCoroutine()
    {
        while (attachSecondary.Count > nowSecondaryPage)
        {
            attachSecondary.RemoveFirst();
            Object.Destroy(secondaryList.First.Value);
            secondaryList.RemoveFirst();
        }
        secondaryRootTransform.localPosition = new Vector3(660f, 0f, 0f);
        GameMenuSecondaryPage nextSecondary = attachSecondary.Last.Value;
        footerManager.PressFooter(nowPrimaryPage, false, false);
        yield return StartCoroutine(nextSecondary.Initialize());
        nextSecondary.TurnOn();
        nextSecondary.SetBackCallback(BackToPrimary);
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", false);
        Vector3 target = new Vector3(0f, 0f, 0f);
        StartSpring(secondaryRoot, target, Vector2.zero, OnStartedSecondary, true);
    }

    /// <summary>
    /// Runs once the secondary root has slid away: destroys every secondary page, resets the depth
    /// to 0 and tells the primary page it is active again.
    /// </summary>
    private void OnFinishedSecondary()
    {
        attachSecondary.Clear();
        foreach (GameObject item in secondaryList)
        {
            Object.Destroy(item);
        }
        secondaryList.Clear();
        nowSecondaryPage = 0;
        primaryPageList[(int)nowPrimaryPage].ActiveCallback();
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", false);
    }

    /// <summary>
    /// Runs when the primary slide finishes: activates the current page, then hides every other
    /// page by zeroing its alpha and moving it to PRIMARY_OUT.
    /// </summary>
    private void OnStartedPrimary()
    {
        primaryPageList[(int)nowPrimaryPage].ActiveCallback();
        for (int i = 0; i < 5; i++)
        {
            if (i == (int)nowPrimaryPage)
            {
                continue;
            }
            primaryWidgetList[i].alpha = 0f;
            Vector3 localPosition = primaryPageList[i].cachedTransform.localPosition;
            localPosition.y = PRIMARY_OUT;
            primaryPageList[i].cachedTransform.localPosition = localPosition;
        }
        pagePanel.RebuildAllDrawCalls();
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", false);
    }

    private void OnStartedSecondary()
    {
        if (attachSecondary.Last == null)
        {
            return;
        }
        attachSecondary.Last.Value.ActiveCallback();
        pagePanel.RebuildAllDrawCalls();
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", false);
    }

    /// <summary>
    /// Runs after sliding back one secondary page: destroys the GameObjects beyond the new depth.
    /// attachSecondary was already shortened in BackToPrevSecondary.
    /// </summary>
    private void OnStartedPrevSecondary()
    {
        int count = secondaryList.Count;
        if (count > 0)
        {
            while (secondaryList.Count > nowSecondaryPage)
            {
                Object.Destroy(secondaryList.Last.Value);
                secondaryList.RemoveLast();
            }
        }
        OnStartedSecondary();
        Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GameMenuStartSpring", false);
    }

    /// <summary>
    /// Pushes a deeper secondary page after it initializes. The page was placed at x = 660 * depth
    /// before the increment, so with depth going from 1 to 2 it sits at 660 and the root springs to
    /// -660 * (2 - 1) = -660, bringing it to 0.
    /// </summary>
    private IEnumerator AttachSecondaryCoroutine(GameMenuSecondaryPage nextSecondary, GameMenuSecondaryPage prevSecondary)
    {
        yield return StartCoroutine(nextSecondary.Initialize());
        prevSecondary.TurnOff();
        nextSecondary.TurnOn();
        nowSecondaryPage++;
        Vector3 target = new Vector3(-660f * (nowSecondaryPage - 1), 0f, 0f);
        StartSpring(secondaryRoot, target, Vector2.zero, OnStartedSecondary, true);
        nextSecondary.SetBackCallback(BackToPrevSecondary);
    }

    /// <summary>
    /// Pops one secondary page. Example: depth 2 drops to 1 and the root springs to -660 * 0 = 0,
    /// showing the first secondary page again. This needs at least two entries in attachSecondary,
    /// since Last.Previous is read.
    /// </summary>
    private void BackToPrevSecondary()
    {
        GameMenuSecondaryPage value = attachSecondary.Last.Value;
        GameMenuSecondaryPage value2 = attachSecondary.Last.Previous.Value;
        attachSecondary.RemoveLast();
        value.TurnOff();
        nowSecondaryPage--;
        Vector3 target = new Vector3(-660f * (nowSecondaryPage - 1), 0f, 0f);
        StartSpring(secondaryRoot, target, Vector2.zero, OnStartedPrevSecondary, true);
        value2.TurnOn();
    }

    /// <summary>
    /// Shows a primary page immediately with no slide. The root moves to x = -660 * index, so index
    /// 2 puts the root at -1320 and brings page 2 (at 1320) to 0. Also used by Initialize.
    /// </summary>
    public void InitializePrimary(MENUPRIMARYPAGE primaryPage, bool isForceSet = false, bool isForceBlink = false)
    {
        primaryRootTransform.localPosition = new Vector3(-660f * (int)primaryPage, 0f, 50f);
        primaryWidgetList[(int)primaryPage].alpha = 1f;
        primaryPageList[(int)primaryPage].TurnOn();
        footerManager.PressFooter(primaryPage, isForceSet, isForceBlink);
        nowPrimaryPage = primaryPage;
        nowStage = GameMenuManager.MENUSTAGE.PRIMARY;
    }

    /// <summary>
    /// Maps a footer button name to a page; any other name leaves MAX, which GoToPrimary resolves
    /// to the current page. num reaches 3 only for MissionButton pressed while on the primary MAIN
    /// page, and only then is the tutorial advanced.
    /// </summary>
    public void PressFooter(string buttonName)
    {
        int num = 0;
        MENUPRIMARYPAGE mENUPRIMARYPAGE = MENUPRIMARYPAGE.MAX;
        switch (buttonName)
        {
            case "MainButton":
                mENUPRIMARYPAGE = MENUPRIMARYPAGE.MAIN;
                break;
            case "ShopButton":
                mENUPRIMARYPAGE = MENUPRIMARYPAGE.SHOP;
                break;
            case "MissionButton":
                mENUPRIMARYPAGE = MENUPRIMARYPAGE.MISSION;
                num++;
                break;
            case "CharaButton":
                mENUPRIMARYPAGE = MENUPRIMARYPAGE.CHARA;
                break;
            case "PhotoButton":
                mENUPRIMARYPAGE = MENUPRIMARYPAGE.PHOTO;
                break;
        }
        if (nowStage == GameMenuManager.MENUSTAGE.PRIMARY)
        {
            num++;
            if (nowPrimaryPage == MENUPRIMARYPAGE.MAIN)
            {
                num++;
            }
        }
        // Pressing the footer button of the page already shown on a primary stage does nothing.
        if (nowStage != GameMenuManager.MENUSTAGE.PRIMARY || nowPrimaryPage != mENUPRIMARYPAGE)
        {
            GoToPrimary(mENUPRIMARYPAGE);
            Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
            if (num >= 3)
            {
                GameMenuTutorialManager.Next(true);
            }
        }
    }

    /// <summary>
    /// Creates a secondary page from the prefab and pushes it on the stack. It returns null while
    /// clickFlg is set, so callers must handle null. From a primary page the primary root slides
    /// out and OnFinishedPrimary brings the new page in; from a secondary page
    /// AttachSecondaryCoroutine slides to it.
    /// </summary>
    public GameObject AttachSecondary(Object pagePrefab, MENUPRIMARYPAGE primary = MENUPRIMARYPAGE.MAX, bool callSE = true)
    {
        if (Singleton<GlobalDataManager>.Instance.clickFlg)
        {
            return null;
        }
        Singleton<GlobalDataManager>.Instance.ContinuityTapPrevent(0.3f);
        GameObject gameObject = Object.Instantiate(pagePrefab) as GameObject;
        Transform transform = gameObject.transform;
        transform.parent = secondaryRootTransform;
        // Placed one page width beyond the current depth: at 0 for the first secondary page, since
        // the secondary root itself waits at 660.
        transform.localPosition = new Vector3(660f * nowSecondaryPage, 0f, 0f);
        transform.localScale = Vector3.one;
        GameMenuSecondaryPage gameMenuSecondaryPage = gameObject.GetComponent<GameMenuSecondaryPage>();
        // prevPage links the new page to the previous secondary page, or to the current primary
        // page when the stack is empty.
        if (attachSecondary.Count > 0)
        {
            gameMenuSecondaryPage.prevPage = attachSecondary.Last.Value;
        }
        else
        {
            gameMenuSecondaryPage.prevPage = primaryPageList[(int)nowPrimaryPage];
        }
        if (nowStage == GameMenuManager.MENUSTAGE.PRIMARY)
        {
            primaryPageList[(int)nowPrimaryPage].TurnOff();
            nowSecondaryPage++;
            Vector3 target = new Vector3(-660f, 0f, 0f) + primaryRootTransform.localPosition;
            StartSpring(primaryRoot, target, Vector2.zero, OnFinishedPrimary, true);
            gameMenuSecondaryPage.SetBackCallback(BackToPrimary);
        }
        else if (nowStage == GameMenuManager.MENUSTAGE.SECONDARY)
        {
            // attachSecondary.Last is read before the AddLast below, so it is still the previous
            // page.
            StartCoroutine(AttachSecondaryCoroutine(gameMenuSecondaryPage, attachSecondary.Last.Value));
            gameMenuSecondaryPage.SetBackCallback(BackToPrevSecondary);
        }
        footerManager.PressFooter(nowPrimaryPage, false, false);
        attachSecondary.AddLast(gameMenuSecondaryPage);
        secondaryList.AddLast(gameObject);
        nowStage = GameMenuManager.MENUSTAGE.SECONDARY;
        // A specific primary page can be passed so the footer state and background follow the page
        // that opened it; MAX keeps the current one.
        if (primary != MENUPRIMARYPAGE.MAX)
        {
            nowPrimaryPage = primary;
            mainBG.Seek(nowPrimaryPage, false);
        }
        return gameObject;
    }

    /// <summary>
    /// Builds the web view address for known button names from the server path constants; any other
    /// name is returned unchanged and used as the address itself.
    /// </summary>
    public static string GetWebViewURL(string name)
    {
        string text = string.Empty;
        switch (name)
        {
            case "ButtonToINFO":
                text = GlobalDataManager.GAME_SERVER_PATH + "resource/infoList";
                break;
            case "ButtonToHelp":
                text = GlobalDataManager.GAME_SERVER_PATH + "resource/helpList";
                break;
            case "ButtonToConvertVote":
                text = GlobalDataManager.GAME_SERVER_PATH + "resource/point/exchange";
                break;
            case "ButtonToPolicy":
                text = GlobalDataManager.SERVER_DOMAIN + "psychopass_portal/privacypolicy.php";
                break;
            case "ButtonToSettlement":
                text = GlobalDataManager.SERVER_DOMAIN + "psychopass_portal/law.php";
                break;
            default:
                return name;
        }
        return text;
    }

    /// <summary>
    /// With no network, a native dialog shows an error message instead of the web view. Otherwise
    /// the address comes from GetWebViewURL and opens as a popup in a fixed rectangle.
    /// </summary>
    public void WebViewDialogTransition(string name)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DialogManager dialogManager = Singleton<GlobalDataManager>.Instance.OpenDialog(GlobalDataManager.DIALOG_KIND.NORMAL);
            dialogManager.SetNativeDialogMode();
            dialogManager.mainMessage.text = "読み込みに失敗しました\nインターネットに接続して\n再度お試しください";
        }
        else
        {
            Rect rect = new Rect(-24f, 172f, 490f, 685f);
            string webViewURL = GetWebViewURL(name);
            Singleton<GlobalDataManager>.Instance.OpenDialogWithCustomHTML(DialogWebView.WEBTYPE.POPUP, webViewURL, rect, false);
        }
    }

    /// <summary>
    /// MAX means the current page. A slot left null at startup is skipped, and param is passed
    /// through to the page's Refresh.
    /// </summary>
    public void RefreshPrimaryPage(MENUPRIMARYPAGE primaryPage = MENUPRIMARYPAGE.MAX, int param = 0)
    {
        if (primaryPage == MENUPRIMARYPAGE.MAX)
        {
            primaryPage = nowPrimaryPage;
        }
        if (primaryPageList[(int)primaryPage] != null)
        {
            primaryPageList[(int)primaryPage].Refresh(param);
        }
    }
}
