/**
 *	ゲーム外ADVに関するシナリオ再生クラス
 **/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using Utage;

/// <summary>
/// Plays ADV scenarios with the Utage AdvEngine from a menu of buttons, each starting a scenario by
/// label. It also starts a scenario automatically when the mission core already names a script to
/// resume. When a scenario ends, the mission's in-game state decides whether to reopen the menu or
/// set a scene-change flag, which Update carries out after the fade-out.
/// </summary>
public class ScenarioPlayer : MonoBehaviour
{
    #region 定数
    //! テストメニューへ戻る文言
    private static readonly string MENU_STR_RETURN = "【テストメニューへ戻る】";
    #endregion


    private AdvEngine advEngine = null;

    /// <summary>
    /// Set once Update has started a resumed scenario, so it is not started again on later frames.
    /// </summary>
    private bool isPlayScenario = false;

    /// <summary>
    /// Scene-change requests. All but the menu flag are set at the end of CoPlayScenario, the menu
    /// flag by the return button. Update acts on them after the fade-out and clears the one it
    /// used.
    /// </summary>
    private bool isChangeSceneAdv = false;
    private bool isChangeSceneBattle = false;
    private bool isChangeSceneResult = false;
    private bool isChangeSceneGameMenu = false;
    private bool isChangeSceneMenu = false;

    /// <summary>
    /// Hidden while a scenario plays and shown again when the mission state is End.
    /// </summary>
    private GameObject uiMenuRoot = null;
    private GameObject advRoot = null;
    private GameObject scrollViewContents = null;

    private ScenarioUI scenarioUi = null;

    /// <summary>
    /// Last skip and auto states seen by SetButtonState, so the buttons are recolored only when one
    /// changes.
    /// </summary>
    private bool prevSkip = false;
    private bool prevAuto = false; 

    // メニューのボタン
    [SerializeField]
    private GameObject buttonPrefab = null;
    /// <summary>
    /// Scenario labels, one menu button for each.
    /// </summary>
    [SerializeField]
    private List<string> labelList;

    // パラメータ設定
    [SerializeField]
    private AdvParamSetting param;


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // The loading indicator starts hidden at zero. The audio listener enabled here is turned
        // off again only when leaving for battle.
        BCR_MainSystem.Setup();
        PSY_UILoading.SetProgress(0);
        PSY_UILoading.SetActive(false);

        if (Singleton<SoundManager>.Instance != null)
        {
            Singleton<SoundManager>.Instance.EnableAudioListener(true);
        }
    }
    /// <summary>
    /// 初期処理
    /// </summary>
    void Start()
    {
        // Each reference is looked up only if it is not already assigned.
        if (uiMenuRoot == null)
        {
            uiMenuRoot = GameObject.Find("MenuRoot");
        }

        // 新統合バージョンのADVはContentの要素
        if (scrollViewContents == null)
        {
            scrollViewContents = GameObject.Find("ScrollViewContents");
        }

        if (advEngine == null)
        {
            advRoot = GameObject.Find("AdvRoot");
            // Takes the first AdvEngine under AdvRoot, including inactive ones; indexing [0]
            // throws if there is none.
            advEngine = advRoot.GetComponentsInChildren<AdvEngine>(true)[0];
        }

        if (advEngine != null)
        {
            advEngine.ClearScenarioUI();
        }
        

        if (scenarioUi == null)
        {
            GameObject uiObj = GameObject.Find("UIRoot/AreaInfo").gameObject;
            // The ScenarioUI is added to the AreaInfo object and kept hidden until SetParamToNgui
            // shows it for a scenario.
            scenarioUi = uiObj.AddComponent<ScenarioUI>();
            scenarioUi.Initialize();
            scenarioUi.gameObject.SetActive(false);
        }

        ScreenColliderManager.SetIndicator(false, "ResultLoading", 0.0f);

        // Needs scrollViewContents, found above, and buttonPrefab.
        SetupLabelList();


        // ミッション再開の場合
        string scriptId = Singleton<MissionDataManager>.Instance.Core.GetCurrentAdvScriptId();
        // A non-empty script id means a mission is resuming into an ADV. The menu stays hidden and
        // Update starts the scenario; otherwise the screen fades in instantly over the menu.
        if (!scriptId.IsNullOrEmpty())
        {
            // メニュー非アクティブ化
            uiMenuRoot.SetActive( false );
        }
        else
        {
            Singleton<ScreenFader>.Instance.FadeIn(Color.black, 0.0f);
        }

    }

    /// <summary>
    /// 毎フレームの更新
    /// </summary>
    void Update()
    {
        // 再生開始していない場合
        if (!isPlayScenario)
        {
            // Polled on every frame until a script id appears.
            string scriptId = Singleton<MissionDataManager>.Instance.Core.GetCurrentAdvScriptId();
            // データ再開の場合
            if (!scriptId.IsNullOrEmpty())
            {
                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.0f);
                // The coroutine is started by name, so this string must match CoPlayScenario,
                // which takes the script id as its single argument.
                StartCoroutine("CoPlayScenario", scriptId);
                isPlayScenario = true;
            }
        }

        // Keeps the skip and auto button colors in step with engine config changes from any
        // source.
        SetButtonState();

        // シーン遷移が必要な場合
        if (isChangeSceneAdv || isChangeSceneBattle || isChangeSceneGameMenu || isChangeSceneResult || isChangeSceneMenu)
        {
            // Scene changes wait until the fader no longer reports fading out, such as the
            // two-second fade started by the return button or at the end of CoPlayScenario.
            if (!Singleton<ScreenFader>.Instance.IsFadeOut())
            {
                // メニューに戻る場合
                if (isChangeSceneMenu)
                {
                    // Returning to the menu does not advance the mission state.
                    PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_MENU, true);
                    isChangeSceneMenu = false;
                }
                else
                {
                    // The mission state is advanced before the next scene loads, for every flag
                    // except the menu one.
                    Singleton<MissionDataManager>.Instance.Core.NextInGameState();

                    // 次のシナリオがAdvと判定されている場合
                    if (isChangeSceneAdv)
                    {
                        PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_ADV, true);
                        isChangeSceneAdv = false;
                    }
                    else if (isChangeSceneBattle)
                    {
                        PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_3DBATTLE, true);
                        isChangeSceneBattle = false;

                        if (Singleton<SoundManager>.Instance != null)
                        {
                            // Undoes the listener enabled in Awake when leaving for the battle
                            // scene.
                            Singleton<SoundManager>.Instance.EnableAudioListener(false);
                        }
                    }                    
                    else if (isChangeSceneGameMenu)
                    {
                        // Tells the game menu it is being entered from in-game results.
                        Singleton<GlobalDataManager>.Instance.returnMenuType = RETURN_MENU_TYPE.RESULT_IN_GAME;
                        PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_GAME_MENU, true);
                        isChangeSceneGameMenu = false;
                    }
                    else if (isChangeSceneResult)
                    {
                        PSY_SceneManager.instance.ChangeScene(PSY_SceneManager.SCENE_RESULT, true);
                        isChangeSceneResult = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// シナリオエンジンのパラメータを設定
    /// </summary>
    void SetParamToAdvEngine()
    {
        // Each serialized parameter is copied into the engine first, so the mission values below
        // overwrite any entries with the same key.
        AdvParamSetting paramAdv = advEngine.Param;

        foreach (string key in param.Keys)
        {
            AdvParamSettingData paramData = param.GetValue(key);
            paramAdv.TrySetParameter(key, paramData.Parameter);
        }

        // 終了状態の場合
        if (Singleton<MissionDataManager>.Instance.Core.InGameStateValue == MissionCoreManager.InGameState.End)
        {
            // When the mission has ended, only the serialized parameters are applied.
            return;
        }

        // 項目を設定
        string supporterName = PSY_CommonUtility.GetCharacterNameKanji(Singleton<MissionDataManager>.Instance.Core.SupportCharacterId);
        int areaStress = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaStressLevel;
        // The stored value is divided by ten: 125 becomes 12.5.
        float crimeCoef = Singleton<PlayerDataManager>.Instance.Player.CrimeCoef / 10.0f;
        string areaId = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaId;        
        string areaName = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaName;
        string missionName = Singleton<MissionDataManager>.Instance.Core.ScenarioMissionName;
        string scenarioLabel = Singleton<MissionDataManager>.Instance.Core.GetCurrentAdvScriptId();

        // Each mission value is written only when CheckSetParameter returns true for that key and
        // value.
        if(paramAdv.CheckSetParameter("PlayerName",Singleton<PlayerDataManager>.Instance.Player.Name))
            paramAdv.TrySetParameter("PlayerName", Singleton<PlayerDataManager>.Instance.Player.Name);
        if (paramAdv.CheckSetParameter("SupportCharacterName", supporterName))
            paramAdv.TrySetParameter("SupportCharacterName", supporterName);
        if (paramAdv.CheckSetParameter("PlayerCrimeCoefficient", crimeCoef))
            paramAdv.TrySetParameter("PlayerCrimeCoefficient", crimeCoef);
        if (paramAdv.CheckSetParameter("AreaStressLevel", areaStress))
            paramAdv.TrySetParameter("AreaStressLevel", areaStress);
        if (paramAdv.CheckSetParameter("AreaId", areaId))
            paramAdv.TrySetParameter("AreaId", areaId);
        if (paramAdv.CheckSetParameter("AreaName", areaName))
            paramAdv.TrySetParameter("AreaName", areaName);
        if (paramAdv.CheckSetParameter("MissionName", missionName))
            paramAdv.TrySetParameter("MissionName", missionName);
        if (paramAdv.CheckSetParameter("ScenarioId", scenarioLabel))
            paramAdv.TrySetParameter("ScenarioId", scenarioLabel);
    }

    /// <summary>
    /// NGUIへの情報の設定
    /// </summary>
    void SetParamToNgui()
    {
        if (scenarioUi == null)
        {
            return;
        }

        // Shows the area panel and fills it from the same mission-core fields used for the engine
        // parameters.
        scenarioUi.gameObject.SetActive(true);

        string areaId = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaId;
        string areaName = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaName;
        string missionName = Singleton<MissionDataManager>.Instance.Core.ScenarioMissionName;
        scenarioUi.UpdateAreaInfo(areaId, areaName, missionName);

        int areaStress = Singleton<MissionDataManager>.Instance.Core.ScenarioAreaStressLevel;
        scenarioUi.UpdateStressLevel(areaStress);
    }

    /// <summary>
    /// ボタンリストの作成
    /// </summary>
    void SetupLabelList()
    {
        // newLabels is the same list object as labelList, so the return entry is added to
        // labelList itself and counted in elementNum below.
        List<string> newLabels = labelList;
        newLabels.Add(MENU_STR_RETURN);

        Transform parentObj = scrollViewContents.transform;
        foreach (string label in newLabels)
        {
            GameObject obj = Instantiate(buttonPrefab) as GameObject;

            Button button = obj.GetComponent<Button>();
            Text[] labels = button.GetComponentsInChildren<Text>(true);
            foreach (Text l in labels)
            {
                l.text = label;
            }
            // labels is declared inside the loop, so each listener captures its own button's texts
            // and passes the first one.
            button.onClick.AddListener(() => { OnButtonClick(labels[0]); });
            obj.transform.SetParent(parentObj);
            obj.transform.localScale = Vector3.one;

        }
        RectTransform viewportRectTransform = (RectTransform)parentObj;
        VerticalLayoutGroup layout = scrollViewContents.GetComponent<VerticalLayoutGroup>();

        int elementNum = labelList.Count;
        Vector2 buttonSize = buttonPrefab.GetComponent<RectTransform>().rect.size;
        if (elementNum > 0)
        {
            // Content height is the number of entries times the button height, plus spacing
            // between them. Four entries of height 60 with spacing 10 give 4*60 + 3*10 = 270.
            float viewportContentHeight = buttonSize.y * elementNum + layout.spacing * (elementNum - 1);
            // The width is taken from the content's parent transform.
            float viewportContentWidth = ((RectTransform)parentObj.parent.transform).rect.size.x;
            viewportRectTransform.sizeDelta = new Vector2(viewportContentWidth, viewportContentHeight);

        }
        layout.CalculateLayoutInputVertical();    

    }

    void ShowEngineParam()
    {
        AdvParamSetting paramAdv = advEngine.Param;
        foreach (string key in paramAdv.Keys)
        {
            AdvParamSettingData paramData = paramAdv.GetValue(key);
        }
    }

    /// <summary>
    /// ボタン押下時の処理
    /// </summary>
    /// <param name="label"></param>
    public void OnButtonClick(Text label)
    {
        // Clicks are ignored while assets are loading or while input is not allowed yet.
        if (OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.IsAssetLoading())
        {
            return;
        }

        // 入力許容チェック
        if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput())
        {
            return;
        }

        if (label.text.Length > 0)
        {
            // テストメニューへ戻る用ボタンの場合
            if (label.text == MENU_STR_RETURN)
            {
                isChangeSceneMenu = true;
                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 2.0f);
            }
            else
            {
                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.0f);
                StartCoroutine("CoPlayScenario", label.text);
            }
                
        }
    }

    /// <summary>
    /// 指定されたラベルから開始する
    /// </summary>
    /// <param name="label"></param>
    /// <returns></returns>
    public IEnumerator CoPlayScenario(string label)
    {
        // メニューの非アクティブ化
        uiMenuRoot.SetActive(false);

        // Fades straight back in after the caller's instant fade-out, with the loading indicator
        // shown next.
        Singleton<ScreenFader>.Instance.FadeIn(0.0f);

        PSY_UILoading.SetActive( true );
        // シナリオデータが読み込まれるのを待つ
        while (OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.IsAssetLoading())
        {
            // Waits one frame at a time while assets load.
            yield return 0;
        }

        // IsLoadEndScenarioLabel fills this with the label to actually play, which can differ from
        // the requested one when the scenario is replaced.
        string prevLabel = string.Empty;
        // シナリオが特定条件で差し替えられている場合
        while (!advEngine.DataManager.IsLoadEndScenarioLabel(label, out prevLabel))
        {
            yield return 0;
        }


        // From here on the replacement label is used.
        label = prevLabel;

        // 値を設定
        SetParamToAdvEngine();
        SetParamToNgui();

        // 再生
        ShowEngineParam();
        // Skip and auto are cleared before the jump, so a new scenario never starts in either
        // mode; the button colors are then redrawn to match.
        ResetConfig();
        advEngine.JumpScenario(label);

        // 表示の更新
        SetSkipButtonColor();
        SetAutoButtonColor();

        // Polls each frame until the engine reports that the scenario has finished.
        while (!advEngine.IsEndScenario)
        {
            yield return null;
        }

        // 終了
        ResetConfig();
        // Hides the area panel shown by SetParamToNgui.
        scenarioUi.gameObject.SetActive(false);

        // 終了状態に合わせて遷移
        MissionCoreManager.InGameState state = Singleton<MissionDataManager>.Instance.Core.InGameStateValue;

        // Routes on the mission state at the end of the scenario. End fades in over two seconds
        // and reopens the menu; other states may set one scene-change flag and then fade out.
        switch (state)
        {
            case MissionCoreManager.InGameState.End:
                Singleton<ScreenFader>.Instance.FadeIn(Color.black, 2.0f);
                // メニューのアクティブ化
                uiMenuRoot.SetActive(true);
                ShowEngineParam();
                break;

            default:
                // PreBattleAdv leads to battle, and PostBattleAdv and KaranomoriAdv3 to the result
                // scene. KaranomoriAdv1 leads to the pre-battle ADV when its script id is set,
                // otherwise to battle. KaranomoriAdv2 leads to battle if
                // KaranomoriCriminalDiscovery is set, otherwise to the game menu.
                if (state == MissionCoreManager.InGameState.PreBattleAdv) // 戦闘前回ADV終了後
                {
                    // 戦闘シーンへ遷移
                    isChangeSceneBattle = true;
                }
                else if (state == MissionCoreManager.InGameState.KaranomoriAdv1) //カラノモリ前回ADV 終了後
                {
                    // 戦闘前ADVがある場合
                    if (!Singleton<MissionDataManager>.Instance.Core.PreBattleAdvScriptId.IsNullOrEmpty())
                    {
                        // ADVへ遷移
                        isChangeSceneAdv = true;
                    }
                    // 戦闘前ADVがない場合
                    else
                    {
                        // 戦闘シーンへ遷移
                        isChangeSceneBattle = true;
                    }
                }
                else if (state == MissionCoreManager.InGameState.PostBattleAdv) // 戦闘後ADV終了後
                {
                    // リザルトシーンへ遷移
                    isChangeSceneResult = true;
                }
                else if (state == MissionCoreManager.InGameState.KaranomoriAdv2) //カラノモリ後回ADV終了後
                {
                    // 犯人発見を確認
                    if (Singleton<MissionDataManager>.Instance.Core.KaranomoriCriminalDiscovery)
                    {
                        // バトルシーンへ遷移
                        isChangeSceneBattle = true;
                    }
                    // 未発見
                    else
                    {
                        // ゲームメイン画面へ遷移
                        isChangeSceneGameMenu = true;
                    }
                }
                else if (state == MissionCoreManager.InGameState.KaranomoriAdv3) //カラノモリ帰投ADV後
                {
                    //リザルトへ
                    isChangeSceneResult = true;
                }
                // This fade-out runs even when no flag was set, in which case Update changes no
                // scene.
                Singleton<ScreenFader>.Instance.FadeOut(Color.black, 2.0f);
                break;
        }
    }

    /// <summary>
    /// 表示を戻す
    /// </summary>
    void ResetConfig()
    {
        // Settings change only through toggles here, so each one is toggled only while it is on.
        if (advEngine.Config.IsSkip)
        {
            advEngine.Config.ToggleSkip();
        }
        if (advEngine.Config.IsAutoBrPage)
        {
            advEngine.Config.ToggleAuto();
        }

        // Stored so the next SetButtonState sees no change; callers redraw the colors themselves.
        prevSkip = advEngine.Config.IsSkip;
        prevAuto = advEngine.Config.IsAutoBrPage;

        // ミュート状態を反映
        ScenarioSound.GetInstance().SetMuteState();
    }

    /// <summary>
    /// Switches the engine UI to the backlog view.
    /// </summary>
    public void OnTapBackLog()
    {
        // 入力許容チェック
        if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput())
        {
            return;
        }
        // Taps are ignored while the loading indicator is up or any fade is running, so scenario
        // controls cannot act during transitions.
        if (PSY_UILoading.IsActive() || !Singleton<ScreenFader>.Instance.IsFadeNone())
        {
            return;
        }
        advEngine.UiManager.Status = AdvUiManager.UiStatus.Backlog;
        
    }
    /// <summary>
    /// オート切り替え
    /// </summary>
    public void OnTapNextPage()
    {
        // 入力許容チェック
        if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput())
        {
            return;
        }
        if (PSY_UILoading.IsActive() || !Singleton<ScreenFader>.Instance.IsFadeNone())
        {
            return;
        }
        ScenarioSound.GetInstance().PlayOK();    
        // Skip is turned off first so auto and skip are never on together; SetButtonState picks up
        // the color changes next frame.
        if (advEngine.Config.IsSkip)
        {
            advEngine.Config.ToggleSkip();
        }
        advEngine.Config.ToggleAuto();
    }
    /// <summary>
    /// スキップ
    /// </summary>
    public void OnTapSkip()
    {
        // 入力許容チェック
        if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput())
        {
            return;
        }
        if (PSY_UILoading.IsActive() || !Singleton<ScreenFader>.Instance.IsFadeNone())
        {
            return;
        }
        ScenarioSound.GetInstance().PlayOK();            
        // Mirrors OnTapNextPage: auto is turned off before skip is toggled.
        if (advEngine.Config.IsAutoBrPage)
        {
            advEngine.Config.ToggleAuto();
        }
        advEngine.Config.ToggleSkip();
    }


    /// <summary>
    /// ボタンの色の更新
    /// </summary>
    void SetButtonState()
    {
        // Compares with the last seen values and redraws a button color only on a change.
        bool skip = advEngine.Config.IsSkip;
        if (skip != prevSkip)
        {
            SetSkipButtonColor();
            prevSkip = skip;
        }
        bool auto = advEngine.Config.IsAutoBrPage;
        if (auto != prevAuto)
        {
            SetAutoButtonColor();
            prevAuto = auto;
        }
    }
    
    /// <summary>
    /// スキップボタンの色改変
    /// </summary>
    void SetSkipButtonColor()
    {

        // The button is looked up under the engine's command root on each call. The first Image
        // found, including inactive ones, is tinted green while skip is on and a fixed other color
        // while it is off.
        Transform trans = advRoot.transform.Find("AdvEngine/Command/CommandRoot/SkipButton");
        GameObject obj = trans.gameObject;
        Image image = obj.GetComponentsInChildren<Image>(true)[0];

        // スキップがアクティブならば、
        image.color = (advEngine.Config.IsSkip) ? Color.green : new Color(1.0f / 255.0f, 225.0f / 255.0f, 255.0f / 255.0f , 1.0f);
    }
    /// <summary>
    /// 自動ボタンの色改変
    /// </summary>
    void SetAutoButtonColor()
    {        
        // Same lookup and tint as SetSkipButtonColor, driven by the auto setting.
        Transform trans = advRoot.transform.Find("AdvEngine/Command/CommandRoot/NextButton");
        GameObject obj = trans.gameObject;
        Image image = obj.GetComponentsInChildren<Image>(true)[0];        
        
        // オートがアクティブならば、
        image.color = (advEngine.Config.IsAutoBrPage) ? Color.green : new Color(1.0f / 255.0f, 225.0f / 255.0f, 255.0f / 255.0f, 1.0f);
    }
}
