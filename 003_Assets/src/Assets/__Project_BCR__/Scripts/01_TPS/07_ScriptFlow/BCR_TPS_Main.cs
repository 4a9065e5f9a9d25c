/*
 * Runs one TPS battle, from setup to the scene change that leaves it, as a state machine held in
 * m_state and advanced once per frame. Start either sets the game up from stored stage info or
 * falls into a debug entrance that OnGUI draws. Update waits out the fade-in, ticks the manager
 * and steps through Setup, GameStartDelay and Active. From Active, coroutines send item-use or
 * result requests through apiProcess and keep the state in network states, which hold back scene
 * changes. Ending sets one of three scene flags, and Update then waits for the fade-out, tears
 * down and loads the ADV, result or TPS scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//============================================================
//
//  TPS メインシステム
//
//============================================================
public class BCR_TPS_Main : MonoBehaviour
{
	//============================================================
    //  状態定義
	//============================================================
    enum State
    {
        /// <summary>
        /// Update dispatches only Setup, GameStartDelay, Active, ResultReport, TutorialReport,
        /// CardOpenPerformanceSetup and ConnectNetWorkEnd, so the other states change only through
        /// coroutines, OnGUI or direct assignments.
        /// </summary>
        Init,
        Setup,
        GameStartDelay,
        Active,

        /// <summary>
        /// While m_state is one of these three network states, Update skips the scene-change block,
        /// even when a scene flag is already set.
        /// </summary>
        ConnectNetWork,
        ConnectNetWorkEnd,
        UseItemConnectNetWork,

        ResultReport,
        TutorialReport,
        CardOpenPerformanceSetup,
        CardOpenPerformance,
        PreGameEnd,
        GameEnd,
        Error,

        /// <summary>
        /// These two states are entered only from Start when no stage info is stored, and OnGUI
        /// draws a different debug screen for each.
        /// </summary>
        DebugEntrance,
        DebugEntrance_PreloadedStage,
    }

    /// <summary>
    /// SetDebugEquipWeapon picks the entry at m_debugPlayerAssetIndex and prefixes it with
    /// "BD_PLAYER_", so index 0 gives "BD_PLAYER_BJ01".
    /// </summary>
    static string[] PlayerAssetNameArray =
    {
        "BJ01",
        "IRINA01",
        "KHAKI_GAS",
        "KHAKI_GAS_RPG",
        "KHAKI_HEL",
        "KHAKI_HEL_RPG",
        "KHAKI_HG",
        "KHAKI_HG_RPG",
        "KHAKI_MASK",
        "KHAKI_MASK_RPG",
        "RUBLEV01",
        "SOVI_GAS",
        "SOVI_GAS_RPG",
        "SOVI_HEL",
        "SOVI_HEL_RPG",
        "SOVI_HG",
        "SOVI_HG_RPG",
        "SOVI_MASK",
        "SOVI_MASK_RPG",
        "TALIBAN01",
        "TALIBAN01_RPG",
        "TALIBAN02",
        "TALIBAN02_RPG",

        "SPETZ_BERET",
        "SPETZ_GAS",
        "SPETZ_HEL",
        "SPETZ_HG",
        "SPETZ_FS",
        "SPETZ_FAT",
        "SPETZ_BERET_RPG",
        "SPETZ_GAS_RPG",
        "SPETZ_HEL_RPG",
        "SPETZ_HG_RPG",
        "SPETZ_FS_RPG",
        "SPETZ_FAT_RPG",

        "SHADOW_BERET",
        "SHADOW_GAS",
        "SHADOW_HEL",
        "SHADOW_HG",
        "SHADOW_FS",
        "SHADOW_FAT",
        "SHADOW_BERET_RPG",
        "SHADOW_GAS_RPG",
        "SHADOW_HEL_RPG",
        "SHADOW_HG_RPG",
        "SHADOW_FS_RPG",
        "SHADOW_FAT_RPG",

        "ALPHA_BERET",
        "ALPHA_GAS",
        "ALPHA_HEL",
        "ALPHA_HG",
        "ALPHA_FS",
        "ALPHA_FAT",
        "ALPHA_BERET_RPG",
        "ALPHA_GAS_RPG",
        "ALPHA_HEL_RPG",
        "ALPHA_HG_RPG",
        "ALPHA_FS_RPG",
        "ALPHA_FAT_RPG",
    };

    /// <summary>
    /// One row of WeaponTable, pairing a weapon ID with a category number and an asset name.
    /// </summary>
    class WeaponData
    {
        public WeaponData(int a_weaponId, int a_categoryId, string a_weaponName)
        {
            weaponId = a_weaponId;
            categoryId = a_categoryId;
            weaponName = a_weaponName;
        }

        public int weaponId;
        public int categoryId;
        public string weaponName;
    }

    /// <summary>
    /// SetDebugEquipWeapon reads this table by array position, not by weaponId, and passes on the
    /// weaponId it finds there. The first 54 rows run 1, 6, 11 and so on in steps of 5, so position
    /// i holds ID 1 + 5·i, while the rows after them have no such pattern.
    /// </summary>
    static WeaponData[] WeaponTable =
    {
        new WeaponData(  1,  0,  "HG_TT33"),
        new WeaponData(  6,  0,  "HG_PM"),
        new WeaponData( 11,  0,  "HG_PB6P9"),
        new WeaponData( 16,  0,  "HG_M19"),
        new WeaponData( 21,  0,  "HG_M1911A1"),
        new WeaponData( 26,  0,  "HG_M1911A1_custom0"),
        new WeaponData( 31,  0,  "HG_MK22Mod0"),
        new WeaponData( 36,  0,  "HG_Mk22_Mod0_custom0"),
        new WeaponData( 41,  0,  "HG_Python"),
        new WeaponData( 46,  0,  "HG_Cz75"),
        new WeaponData( 51,  0,  "HG_M9"),
        new WeaponData( 56,  0,  "HG_M9_custom0"),
        new WeaponData( 61,  0,  "HG_M9_custom1"),
        new WeaponData( 66,  0,  "HG_9mm"),
        new WeaponData( 71,  0,  "HG_P38"),
        new WeaponData( 76,  1,  "SMG_Vz61"),
        new WeaponData( 81,  1,  "SMG_Vz61_custom0"),
        new WeaponData( 86,  1,  "SMG_UZI"),
        new WeaponData( 91,  1,  "SMG_M10"),
        new WeaponData( 96,  1,  "SMG_MP5A1"),
        new WeaponData(101,  1,  "SMG_MP5K"),
        new WeaponData(106,  1,  "SMG_PM63"),
        new WeaponData(111,  1,  "SMG_MPL"),
        new WeaponData(116,  1,  "SMG_SpectreM4"),
        new WeaponData(121,  1,  "SMG_9mmSMG"),
        new WeaponData(126,  2,  "MG_M60"),
        new WeaponData(131,  2,  "MG_PKM"),
        new WeaponData(136,  2,  "MG_RPK"),
        new WeaponData(141,  2,  "MG_MG3"),
        new WeaponData(146,  2,  "MG_HK21"),
        new WeaponData(151,  2,  "MG_XM207"),
        new WeaponData(156,  3,  "AR_AK47"),
        new WeaponData(161,  3,  "AR_M16A2"),
        new WeaponData(166,  3,  "AR_M16A2_custom0"),
        new WeaponData(171,  3,  "AR_M14"),
        new WeaponData(176,  3,  "AR_XM177E2"),
        new WeaponData(181,  3,  "AR_XM177E2_custom0"),
        new WeaponData(186,  3,  "AR_FAL"),
        new WeaponData(191,  3,  "AR_AUG"),
        new WeaponData(196,  3,  "AR_G11"),
        new WeaponData(201,  3,  "AR_AKM"),
        new WeaponData(206,  3,  "AR_Galil"),
        new WeaponData(211,  4,  "SG_M37so"),
        new WeaponData(216,  4,  "SG_M870"),
        new WeaponData(221,  4,  "SG_M500"),
        new WeaponData(226,  4,  "SG_SPAS1"),
        new WeaponData(231,  4,  "SR_M1891"),
        new WeaponData(236,  5,  "SR_SVD"),
        new WeaponData(241,  5,  "SR_M21"),
        new WeaponData(246,  5,  "SR_M700"),
        new WeaponData(251,  5,  "SR_WA2000"),
        new WeaponData(256,  5,  "SR_PSG1"),
        new WeaponData(261,  6,  "RL_RPG2"),
        new WeaponData(266,  6,  "RL_RPG7"),
        new WeaponData(276,  6,  "RL_M202"),
        new WeaponData(301,  6,  "RL_6G30"),
        new WeaponData(286,  7,  "G_FragGrenade"),

        new WeaponData(1006, 7,  "ATG_PTRS1941"),
        new WeaponData(291,  7,  "NightVision"),
        new WeaponData(1011, 7,  "AR_AK74"),
        new WeaponData(1016, 7,  "Gasmask"),
        new WeaponData(1017, 7,  "Headset"),
        new WeaponData(1018, 7,  "Sunglasses"),
    };

	//============================================================
	//  メンバ変数
	//============================================================
	private BCR_TPS_Manager m_manager; // シーン管理クラス
    private BCR_TPS_System m_system;
    /// <summary>
    /// The class starts in Init, but Start replaces it before the first Update runs.
    /// </summary>
    private State m_state = State.Init;

    /// <summary>
    /// Both network coroutines share this object and read its isError and isGiveUp right after each
    /// Process call to decide whether to move on.
    /// </summary>
    private ApiProcess apiProcess = new ApiProcess();
    /// <summary>
    /// Set to 0.25 seconds on entering GameStartDelay and counted down with real delta time.
    /// </summary>
    private float m_gameStartDelayTimer = 0.0f;

    // シーン遷移
    private bool isChangeSceneAdv = false;
    /// <summary>
    /// Once any of the three flags is set, Update performs the matching scene change as soon as no
    /// fade-out is running and the state is not a network state. Each flag is cleared just before
    /// its scene is loaded.
    /// </summary>
    private bool isChangeSceneResult = false;
    private bool isChangeSceneTps = false;

    /// <summary>
    /// These are positions in WeaponTable, not weapon IDs. Positions 33, 53 and 47 give IDs 166,
    /// 266 and 236.
    /// </summary>
    private int[] m_debugEquipWeapon = new int[]{
        33,
        53,
        47,
    };

    /// <summary>
    /// Holds the ClearType that ChangeScene reads, which is also the evaluation used to look up the
    /// result conversation.
    /// </summary>
    int evaluation = 0;

    ////////////////////////////////////////////////////////////////////////
    int m_debugPlayerAssetIndex = 0;
    // デバッグメソッド
    private bool m_isDebugEquipWeapon = false;
    /// <summary>
    /// Passed as the second argument to SetupGame and SetupGame_PreloadScene on the debug paths,
    /// while the normal path passes 0.
    /// </summary>
    private int m_startScriptIndex = 0;
    private Vector2 m_scrollPosition = Vector2.zero;
    /// <summary>
    /// Used to turn mouse motion inside OnGUI into m_mouseDelta for drag scrolling.
    /// </summary>
    private Vector3 m_mousePrevPosition = Vector2.zero;
    private Vector3 m_mouseDelta = Vector2.zero;
    /// <summary>
    /// Set on any mouse motion while the button is held, and reset on the next press. It stops a
    /// list button from firing when the press was a scroll drag.
    /// </summary>
    private bool m_isDragged = false;
    /// <summary>
    /// Set once a battle has been auto-started from OnGUI, after which OnGUI returns at once.
    /// </summary>
    private bool m_isPlayMission = false;

    // Awake
    void Awake()
    {
        // The manager is created here, before any other method reads m_manager. OnDestroy releases
        // it with Exit.
        BCR_TPS_Manager.Initialize();
        m_manager = BCR_TPS_Manager.Instance;

        PSY_UILoading.SetProgress(0.0f);
        PSY_UILoading.SetActive(false);

        // The object survives scene loads, so Update destroys it explicitly after it starts a
        // scene change.
        DontDestroyOnLoad(gameObject);
    }

    //  OnDestroy
    void OnDestroy()
    {
        m_manager = null;
        BCR_TPS_Manager.Exit();
    }

    //  Start
    void Start()
    {
        // 初期状態
        m_state = State.Setup;
       
        // With stage info already stored, setup starts at once. Otherwise the state waits in a
        // debug entrance until OnGUI starts a stage.
        if (BCR_TPS_Database.IsStageInfoEnable())
        {  
            StartStateSetup();
        }
        else
        {
            // デバッグ起動
            if (m_manager.GetStage() != null)
            {
                m_state = State.DebugEntrance_PreloadedStage;
            }
            else
            {
                m_state = State.DebugEntrance;
            }
        }

		// This call and the parameterless SetupGame below run on every path, after the state has
		// been chosen.
		ScreenColliderManager.SetIndicator(false, "ResultLoading", 0);

        m_manager.SetupGame();
        Singleton<ScreenFader>.Instance.FadeIn(2.0f);
    }

    //  Update
    void Update()
    {
        // ここでPSYのフェイドインが行われるらしい
        if (Singleton<ScreenFader>.Instance.IsFadeIn())
        {
            // Nothing advances, including the manager, until the fade-in has finished.
            return;
        }

		// The manager is ticked before the state dispatch, so the IsReady, IsGameClear and similar
		// checks below see this frame's results.
		m_manager.Update();

        switch (m_state)
        {
            case State.Setup:               UpdateStateSetup();             break;
            case State.GameStartDelay:      UpdateStateGameStartDelay();    break;
            case State.Active:              UpdateStateActive();            break;
            case State.ResultReport:        UpdateResultReport();           break;
            case State.TutorialReport:        UpdateTutorialReport();           break;
            case State.CardOpenPerformanceSetup: UpdateCardOpenPerformanceSetup();  break;
            case State.ConnectNetWorkEnd: UpdateConnectEnd();  break;
        }

        // Scene changes wait while a network request is in flight or has just ended.
        // UpdateConnectEnd moves ConnectNetWorkEnd on to PreGameEnd, which lets the block run.
        if(m_state != State.ConnectNetWork 
        && m_state != State.UseItemConnectNetWork
        && m_state != State.ConnectNetWorkEnd) {

            if( isChangeSceneAdv || isChangeSceneResult || isChangeSceneTps){
                // ChangeScene starts a two-second fade-out, so this waits until it finishes before
                // tearing down. On paths that set a flag without fading, the check passes at once.
                if(!Singleton<ScreenFader>.Instance.IsFadeOut()){
                    m_state = State.GameEnd;

                    // ポップアップの生成先であるBCR_PopupFactoryは
                    // AdvのMainで使っているので、Destoryしない
                    // BCR_MainSystemはInstantiate使っていないので、シーン変わっても問題ない
                    BCR_PopupFactory popupFactory = FindObjectOfType(typeof(BCR_PopupFactory)) as BCR_PopupFactory;
                    BCR_MainSystem mainSystem = FindObjectOfType(typeof(BCR_MainSystem)) as BCR_MainSystem;
                    if(popupFactory != null)
                    {
                        Destroy(popupFactory.gameObject);
                    }
                    if(mainSystem != null)
                    {
                        Destroy(mainSystem.gameObject);
                    }

                    // Stage info is cleared before any of the three transitions, including the TPS
                    // reload.
                    BCR_TPS_Database.ClearStageInfo();
                    if (isChangeSceneAdv) {
                        // The in-game state is advanced before ADV and result scenes, but not
                        // before the direct TPS reload below.
                        Singleton<MissionDataManager>.Instance.Core.NextInGameState ();
                        isChangeSceneAdv = false;
                        PSY_SingletonMono<PSY_SceneManager>.instance.ChangeScene(PSY_SceneManager.SCENE_ADV, true);
                    } else if (isChangeSceneResult) {
                        Singleton<MissionDataManager>.Instance.Core.NextInGameState ();
                        isChangeSceneResult = false;
                        PSY_SingletonMono<PSY_SceneManager>.instance.ChangeScene( PSY_SceneManager.SCENE_RESULT, true );
                    } else if (isChangeSceneTps) {
                        isChangeSceneTps = false;
                        // 直接シーン遷移
                        Application.LoadLevel("TPS");
                    }

                    // Destroying this object also runs OnDestroy, which calls
                    // BCR_TPS_Manager.Exit.
                    Destroy(gameObject);
                }
            }
        }
    }

	/// <summary>
	/// 敵の配置テーブルを返す。仕様が不明なのでとりあえず1つだけ出ることにする。
	/// </summary>
	Dictionary<string, int> GetEnemyEntryTable()
	{
		// For each spawn post, draws one enemy ID, weighting each assignment row by its ratio. The
		// first loop sums the ratios per postName. The second loop rolls a number in [0, sum) for
		// each post and walks that post's rows, subtracting ratios until the roll falls inside
		// one. Example: post "A" with rows ratio 3 (enemy 10) and ratio 1 (enemy 20) sums to 4;
		// rolls 0 to 2 pick enemy 10, and roll 3 becomes 0 after subtracting 3, which picks enemy
		// 20.
		int missionId = BCR_TPS_Database.GetMissionId();
		List<BCR_List_TPS_EnemyAssign> Enemys = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSEnemyAssign(missionId);

		//まず外部データから一時テーブルを作る
		Dictionary<string, int> TempTable  = new Dictionary<string, int>();
		foreach(BCR_List_TPS_EnemyAssign Enemy in Enemys)
		{
			// Rows that share a postName are merged here, so each post appears once as a key and
			// the Add into outputTable below cannot see a duplicate key.
			if(!TempTable.ContainsKey(Enemy.postName)){
				TempTable.Add(Enemy.postName,Enemy.ratio);
			}
			else{
				TempTable[Enemy.postName] += Enemy.ratio;
			}
		}

		//出口ごとに抽選して実際の出現情報テーブルを作成
		Dictionary<string, int> outputTable = new Dictionary<string, int>();
		foreach(KeyValuePair<string, int> temp in TempTable){

			List<BCR_List_TPS_EnemyAssign> temp2 = new List<BCR_List_TPS_EnemyAssign>();
			foreach(BCR_List_TPS_EnemyAssign Enemy in Enemys)
			{
				//現在の出口に属していたら登録
				if(Enemy.postName == temp.Key)
				{
					temp2.Add(Enemy);
				}
			}

			// The integer overload of Random.Range excludes the upper bound, so rnd ranges from 0
			// to the summed ratio minus 1.
			int rnd = Random.Range(0, temp.Value);

			foreach(BCR_List_TPS_EnemyAssign temp3 in temp2)
			{
				// The walk ends at the first row that takes the roll. If every ratio for a post is
				// 0, no row matches and the post is left out of the table.
				if(rnd < temp3.ratio)
				{
					outputTable.Add(temp3.postName, temp3.enemyId);
					break;
				}
				rnd -= temp3.ratio;
			}
		}

		return outputTable;
	}

	/// <summary>
	/// セットアップ状態開始
	/// </summary>
    private void StartStateSetup()
    {
        m_state = State.Setup;

		// The enemy table is drawn fresh on every setup, so each run can place different enemies.
		Dictionary<string, int> enemyTable = GetEnemyEntryTable();
        m_manager.SetupGame(enemyTable, 0);
    }

	/// <summary>
	/// セットアップ状態実行
	/// </summary>
    private void UpdateStateSetup()
    {
        // The loading bar is updated only when it is showing, and Awake hid it.
        if (PSY_UILoading.IsActive())
        {
            float progress = m_manager.GetSetupProgress();
            PSY_UILoading.SetProgress(progress);
        }

        // Setup stays in this state, polled each frame, until the manager reports that it is
        // ready.
        if (!m_manager.IsReady())
        {
            return;
        }

        EndStateSetup();
    }

	/// <summary>
	/// セットアップ状態終了
	/// </summary>
    private void EndStateSetup()
    {
        StartStateGameStartDelay();
    }

	/// <summary>
	/// ゲーム開始ディレイ状態開始
	/// </summary>
    private void StartStateGameStartDelay()
    {
        m_state = State.GameStartDelay;
        // The delay is a quarter of a second, read from the real delta time reported by
        // BCR_TPS_Time.
        m_gameStartDelayTimer = 0.25f;
    }

	/// <summary>
	/// ゲーム開始ディレイ状態実行
	/// </summary>
    private void UpdateStateGameStartDelay()
    {
		m_gameStartDelayTimer -= BCR_TPS_Time.GetRealDeltaTime();
		// Example: at about 60 frames per second, this returns for roughly 15 frames before the
		// game starts.
		if (m_gameStartDelayTimer > 0.0f)
		{
			return;
		}

        // The state becomes Active and StartGame runs before the support-message coroutine starts.
        EndStateGameStartDelay();

		// ミッション開始サポートメッセージ（マップ決定、ターゲットポイント決定）
		StartCoroutine(m_manager.StartOpenSupportMessage());
    }

	/// <summary>
	/// ゲーム開始ディレイ状態終了
	/// </summary>
    private void EndStateGameStartDelay()
    {
        StartStateActive();
    }

	/// <summary>
	/// アクティブ状態開始
	/// </summary>
    private void StartStateActive()
    {
        m_state = State.Active;
        // StartGame runs once per setup, on entering Active.
        m_manager.StartGame();
    }

	/// <summary>
	/// アクティブ状態実行
	/// </summary>
    private void UpdateStateActive()
    {
        // The checks run in order, so item use takes priority over clear, and clear over game
        // over. Each coroutine sets m_state synchronously before its first yield, so the state has
        // left Active before the next frame and the coroutine starts only once.
        if (m_manager.IsItemUse())
        {
            // アイテム使用通信
            StartCoroutine(UseItemConnectingCheck());
        }
        else if (m_manager.IsGameClearNetwork())
        {
            // ゲームクリア通信
            StartCoroutine(ResultConnectingCheck());
        }
        else if (m_manager.IsGameOverNetwork())
        {
            // A battle ID of BATTLE_ID_NONE counts as a demo stage below, the same test
            // ChangeScene uses, and sends the game back into TPS.
            int battleid = Singleton<MissionDataManager>.Instance.Core.BattleId;

            // 泣記者を捕まえた時の処理
            if (Singleton<MissionDataManager>.Instance.Core.KaranomoriCriminalDiscovery)
            {
                battleid = Singleton<MissionDataManager>.Instance.Core.KaranomoriBattleId;
            }

            if (m_manager.IsRetire())
            {
                // ゲームオーバー（リタイア：リタイア通信）
                StartCoroutine(ResultConnectingCheck());
            }
            else
            {
                // The scene flags below are set in the same frame, but the coroutine has already
                // moved m_state into ConnectNetWork. The transition therefore waits until the
                // request ends and the state reaches PreGameEnd.
                StartCoroutine(ResultConnectingCheck());
            }

			if (battleid != MissionCoreManager.BATTLE_ID_NONE)
			{
				if (m_manager.IsRetire())
				{
					// A retire always goes to the result scene, without checking for a result
					// conversation.
					isChangeSceneResult = true;
				}
				else
				{
					// This path looks up the conversation with a fixed evaluation argument of 1,
					// whereas ChangeScene passes the mission's ClearType.
					string success_adv_id = Singleton<MissionDataManager>.Instance.Adv.GetResultAdvId(Singleton<MissionDataManager>.Instance.Core.PlayedMissionId, 1).ToString();

					if (success_adv_id != "0" && Singleton<MissionDataManager>.Instance.Core.InGameStateValue == MissionCoreManager.InGameState.Battle)
					{
						Singleton<MissionDataManager>.Instance.Core.SetAdvId(string.Empty, success_adv_id);
						isChangeSceneAdv = true;
					}
					else
					{
						isChangeSceneResult = true;
					}
				}
			}
			else
			{
				isChangeSceneTps = true;
			}
        }
    }

    /// <summary>
    /// 結果通信的なもの
    /// </summary>
    /// <returns></returns>
    private IEnumerator ResultConnectingCheck()
    {
        // Setting the state before the first yield keeps UpdateStateActive from starting this
        // coroutine again next frame.
        m_state = State.ConnectNetWork;
        // 送信用の値セット
        ResultSend result = new ResultSend();
        // ほとんどこの情報は使われてないんだがＴＰＳ側で必要になる可能性を考慮して用意しておく

        // プレイヤーの情報
        result.life = m_manager.GetPlayer().GetLife();

        // 残り時間
        result.remain_time = (int)BCR_TPS_Manager.Instance.GetLimitTime();

        // TPSゲームの結果から判定
        // 課題クリア判定
        if (m_manager.IsGameClearNetwork())
        {
            // ゲームクリア
            result.status = 1;
        }
        else
        {
            // Life is checked before bullets, so a player with no life and no bullets gets status
            // 2, not 3. Status 4 covers a non-clear with life left and bullets left.
            if (result.life == 0)
            {
                result.status = 2;   // プレイヤーのライフが残っていない
            }
            else if (m_manager.IsOutOfBullet())
            {
                result.status = 3;    // 弾ナシ。弾をスタートアイテムと見なし、弾切れで終了し課題失敗。

            }
            else
            {
                // リタイア
                result.status = 4;
            }
        }

        result.zone = Singleton<MissionDataManager>.Instance.Core.BattleZoneId;
        result.battery = m_manager.GetPlayerBattery();
        // The mission data's evaluation step receives the result by ref, so it can fill or change
        // fields before the result is sent.
        Singleton<MissionDataManager>.Instance.Core.CheckInstanceResultEvaluationCount().ReferResultSend(ref result);
        
        // チュートリアル中のLife消費情報を削除
        // 他のデータとは異なり、キー毎に削除する
        if (Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.OLD_RESULT) &&
            Singleton<TutorialDataManager>.Instance.IsNeedTutorial(TutorialType.FIRST_RESULT))
        {
            Singleton<MissionDataManager>.Instance.Core.DeleteTutorialFirstMissionData();
        }
        
        // 途中で武器合成した場合にｻｰﾊﾞに着信する前に司令室に戻れるので初期値の武器状況を送る
        // 上記の状態で司令室でアイテムのステータス保存処理に入ると異常になるのので通信終了後、ステータス保存処理前にStartupに送っているステータスをローカルに反映する
        Singleton<ItemDataManager>.Instance.SetSnapShotItem();

        if (m_manager.IsRetire())
        {
            // リタイア
            Singleton<CommunicationManager>.Instance.Send.IngameRetireProcess(result);
            // The coroutine waits here until apiProcess.Process has finished the request.
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.INGAME_RETIRE_PROCESS));
        }
        else
        {
            // ゲーム終了
            Singleton<CommunicationManager>.Instance.Send.IngameResultProcess(result);
            yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.INGAME_RESULT_PROCESS));
        }

        // 通信エラー以外か、諦めて動く時
        if (!apiProcess.isError || apiProcess.isGiveUp)
        {
            // クリア通信
            if (m_manager.IsGameClearNetwork())
            {
                // With networking disabled, ReportResult goes straight on to GameEnd, which sets a
                // scene flag and starts the fade-out.
                ReportResult(); // リザルト送信
            }

            m_manager.DemoEnd();

            // UpdateConnectEnd moves the state on to PreGameEnd once the manager reports a clear
            // or a game over, which lets Update's scene-change block run.
            m_state = State.ConnectNetWorkEnd;

        }
    }

    /// <summary>
    /// アイテムを使用したときの通信
    /// </summary>
    /// <returns></returns>
    private IEnumerator UseItemConnectingCheck()
    {
        // Set before the first yield so UpdateStateActive does not send a second request while
        // this one is in flight.
        m_state = State.UseItemConnectNetWork;

        // アイテム使用
        Singleton<CommunicationManager>.Instance.Send.ItemUseProcess(1003, 1, null, null);
        yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.ITEM_USE_PROCESS));

        // 通信エラー以外か、諦めて動く時
        if (!apiProcess.isError || apiProcess.isGiveUp)
        {
            // ゲーム続行
            m_manager.NetworkEnd(apiProcess.isGiveUp);
            m_state = State.Active;
        }
    }

    /// <summary>
    /// リザルト要求送信
    /// </summary>
    private void ReportResult()
    {
        // ResultReport is only a waiting state. Its Update handler moves on to the same
        // StartCardOpenPerformanceSetup on the next frame.
        if (!BCR_TPS_Manager.Instance.IsNetworkDisable())
        {
            m_state = State.ResultReport;
        }
        else
        {
            StartCardOpenPerformanceSetup();
        }
    }

    /// <summary>
    /// リザルト要求通信待ち
    /// </summary>
    private void UpdateResultReport()
    {
        StartCardOpenPerformanceSetup();
    }

    /// <summary>
    /// TPS：チュートリアル通知送信
    /// </summary>
    private void ReportTutorial()
    {
        // The next Update calls UpdateTutorialReport, which ends the game.
        m_state = State.TutorialReport;
    }

    /// <summary>
    /// TPS：チュートリアル通知通信待ち
    /// </summary>
    private void UpdateTutorialReport()
    {
        StartCardOpenPerformanceSetup();
    }

    /// <summary>
    /// カード演出開始セットアップ
    /// </summary>
    private void StartCardOpenPerformanceSetup()
    {
        // This goes straight to GameEnd, without passing through the card-opening states.
        GameEnd();
    }

    /// <summary>
    /// カード演出開始セットアップ
    /// </summary>
    private void UpdateCardOpenPerformanceSetup()
    {
        StartCardOpenPerformance();
    }

    /// <summary>
    /// カード演出開始
    /// </summary>
    private void StartCardOpenPerformance()
    {
        // Update has no case for CardOpenPerformance, so this state holds until something else
        // changes m_state.
        m_state = State.CardOpenPerformance;
    }

    private void OnCardOpenPerformanceFinished()
    {
        GameEnd();
    }

    /// <summary>
    /// ゲーム終了
    /// </summary>
    private void GameEnd()
    {
        // Rewards are cleared before the scene change is set up.
        BCR_TPS_Database.ClearReward();

        m_state = State.GameEnd;

        // ChangeScene only sets a flag and starts the fade-out. Update does the actual scene load
        // once the fade has finished.
        ChangeScene();
    }

    /// <summary>
    /// シーン遷移
    /// </summary>
    private void ChangeScene()
    {
        bool isDemoStage = Singleton<MissionDataManager>.Instance.Core.BattleId == MissionCoreManager.BATTLE_ID_NONE; // いづれブレイクポイントフラグで行う（マップIDで判断しない）

        // 通常ステージ時
        if (!isDemoStage)
        {
            // ClearType is used directly as the evaluation ID when looking up the result
            // conversation.
            evaluation = JudgeMissionEvaluation();

            // 評価段階に対応した会話IDを取得
            int advevaluationId = evaluation;
            string success_adv_id = Singleton<MissionDataManager>.Instance.Adv.GetResultAdvId(Singleton<MissionDataManager>.Instance.Core.PlayedMissionId, advevaluationId).ToString();

            //If this stage has a result conversation and the game has finished running till the end, go to result conversation.
            //If this stage does not have a result conversation or the game has terminated in a battle midway,
            //go to the field
            if (success_adv_id != "0" && Singleton<MissionDataManager>.Instance.Core.InGameStateValue == MissionCoreManager.InGameState.Battle)
            {
                // ミッションのリザルト用会話をセット
                Singleton<MissionDataManager>.Instance.Core.SetAdvId(string.Empty, success_adv_id);
                // ミッション成功アドベンチャーにシーン変更
                isChangeSceneAdv = true;
            }
            else
            {
                isChangeSceneResult = true;
            }
        }
        // デモステージ時
        else
        {
            isChangeSceneTps = true;
        }

        // シーン切り替え開始時フェードアウト
        Singleton<ScreenFader>.Instance.FadeOut(Color.black, 2.0f);
    }

    private int JudgeMissionEvaluation()
    {
        return Singleton<MissionDataManager>.Instance.ResultData.ClearType;
    }

    // デバッグ
    void OnGUI()
    {
        if (m_isPlayMission)
        {
            return;
        }

        // Stage lists come from BCR_ParamManager, so nothing is drawn until it has initialized.
        if (!OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsInitialized)
        {
            return;
        }

        // とりあえず、プレイしているバトルからTPSの戦闘に入る。
        int battleId = Singleton<MissionDataManager>.Instance.Core.GetCurrentBattleId();
        // When the mission data already has a current battle, OnGUI skips the menu and starts that
        // battle. The lookup below returns true on every path, so any battle ID other than
        // BATTLE_ID_NONE starts at once.
        if (battleId != MissionCoreManager.BATTLE_ID_NONE)
        {
            int areaId = -1;
            int missionNumber = -1;
            if (getBCRBattleStageInfoIdFromPSYBattleId(battleId, out areaId, out missionNumber))
            {
                BCR_TPS_Database.SetStageInfo(areaId, missionNumber);
                SetDebugEquipWeapon();
                StartDebug();
                // Set only on this auto-start path, so the guard at the top stops later OnGUI
                // calls from starting again. Stages picked from the list do not set it.
                m_isPlayMission = true;
                OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsSetStageInfo = true;
                return;
            }
        }

        // ドラッグ判定
        if (Input.GetMouseButtonDown(0))
        {
            // The press resets the drag state, and each held frame then adds the cursor motion
            // since the previous call.
            m_mousePrevPosition = Input.mousePosition;
            m_mouseDelta = Vector2.zero;
            m_isDragged = false;
        }
        else if (Input.GetMouseButton(0))
        {
            m_mouseDelta = Input.mousePosition - m_mousePrevPosition;
            if (m_mouseDelta.sqrMagnitude > 0.0f) m_isDragged = true;
            m_mousePrevPosition = Input.mousePosition;
        }
        
        switch (m_state)
        {
            case State.DebugEntrance:
            {
                // The scroll offset follows the vertical mouse motion in addition to the scroll
                // view's own handling.
                m_scrollPosition.y += m_mouseDelta.y;

                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();

                m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Width(288));

                var tpsMissions = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSMission();
                for (int i = 0; i < tpsMissions.Count; ++i)
                {
                    string name =
                          tpsMissions[i].AreaID.ToString()
                        + " - "
                        + tpsMissions[i].MissionNumber.ToString()
                        + " : "
                        + tpsMissions[i].Name_Key;

                    // A click counts only if the mouse has not moved since the press, so dragging
                    // the list does not pick a stage.
                    if (GUILayout.Button(name, GUILayout.Width(256), GUILayout.Height(64)) && m_isDragged == false)
                    {
                        BCR_TPS_Database.SetStageInfo(tpsMissions[i].AreaID, tpsMissions[i].MissionNumber);
                        SetDebugEquipWeapon();
                        StartDebug();
                        OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsSetStageInfo = true;
                        // Leaves the loop after the first chosen stage. The scroll view and layout
                        // groups are still closed after it, so the Begin and End calls stay
                        // paired.
                        break;
                    }
                }

                GUILayout.EndScrollView();

                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            break;

            case State.DebugEntrance_PreloadedStage:
            {
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                    
                if (GUILayout.Button("Start", GUILayout.Width(192), GUILayout.Height(64)))
                {
                    SetDebugEquipWeapon();
                    // Uses the preloaded-stage setup instead of StartDebug and does not set stage
                    // info first.
                    StartDebug_PreloadScene();
                }

                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            break;
        }
    }

    private bool getBCRBattleStageInfoIdFromPSYBattleId(int battleId, out int areaId, out int missionNumber)
    {
        var tpsMissions = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSMission();
        bool hitBattleId = false;
        areaId = -1;
        missionNumber = -1;
        // Returns the area ID and mission number of the first TPS mission whose id equals
        // battleId.
        foreach (var m in tpsMissions) {
            if (m.id == battleId) {
                areaId = m.AreaID;
                missionNumber = m.MissionNumber;
                hitBattleId = true;
                break;
            }
        }

        // BattleIdがＮＰＣの時はＤＢから当たり判定が返ってこないので
        // 呼ばれているシーン「アンカラ決戦」とは関係のないステージで初期化する
        if (hitBattleId) {
            return true;
        } else {

            // When no mission matches, the values are first taken from the list entry at index 1,
            // which needs at least two entries to avoid an index exception. They are then
            // overwritten with area 9000 and mission 3.
            int debugMission = 1;
            areaId = tpsMissions[debugMission].AreaID;
            missionNumber = tpsMissions[debugMission].MissionNumber;

            // 新マップ追加用
            areaId = 9000;
            missionNumber = 3;
            
            // Both branches return true, so callers always get a success result.
            return true;
        }
    }

    private void SetDebugEquipWeapon()
    {
        // m_isDebugEquipWeapon starts false, so by default the three positions in
        // m_debugEquipWeapon pick weapon IDs 166, 266 and 236. When it is true, every weapon ID
        // that BCR_ParamManager lists is equipped.
        if (!m_isDebugEquipWeapon)
        {
            var equipWeapon = new System.Collections.Generic.List<int>();
            for (int i = 0; i < m_debugEquipWeapon.Length; ++i)
            {
                equipWeapon.Add( WeaponTable[m_debugEquipWeapon[i]].weaponId );
            }

            BCR_TPS_Database.SetEquipWeapon(equipWeapon);
        }
        else
        {
            // 武器を全部入れる
            System.Collections.Generic.List<int> equipWeapon = new System.Collections.Generic.List<int>();

            var weapons = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetWeapon();
            foreach (var weapon in weapons)
            {
                equipWeapon.Add(weapon.id);
            }

            BCR_TPS_Database.SetEquipWeapon(equipWeapon);
        }
        // The player asset is set on both branches, from the name at m_debugPlayerAssetIndex.
        BCR_TPS_Database.SetPlayerAssetId("BD_PLAYER_" + PlayerAssetNameArray[m_debugPlayerAssetIndex]);
	}

    private void StartDebug()
    {
        // Sets the state directly instead of calling StartStateSetup, so the debug start index can
        // be passed through.
        m_state = State.Setup;

        var enemyTable = GetEnemyEntryTable();
        m_manager.SetupGame(enemyTable, m_startScriptIndex);
    }

    private void StartDebug_PreloadScene()
    {
        m_state = State.Setup;

        var enemyTable = GetEnemyEntryTable();
        m_manager.SetupGame_PreloadScene(enemyTable, m_startScriptIndex);
    }
    private void UpdateConnectEnd() {
        // The state stays in ConnectNetWorkEnd, which still holds back scene changes, until the
        // manager reports a clear or a game over.
        if(m_manager.IsGameClear() || m_manager.IsGameOver()) {
            m_state = State.PreGameEnd;
        }
    }
}
