/*
 * Runs one offline shooting session as a state machine. Initialize creates the single instance and
 * fills a table that maps each State to an update delegate. Each call to Update advances input,
 * bullet time, the fire-audio position and the countdown, then calls the delegate for the current
 * state. SetupGame starts a chain of loading states in which each Start method issues requests,
 * each Update method polls them and each End method starts the next state, ending in Ready.
 * StartGame then enters Playable, which branches to the clear, game-over, out-of-ammo, item,
 * negotiation, pause and continue states. Other components register themselves here and call the
 * report and UI pass-through methods, which share the registered objects, the enemy pools and the
 * score, combo and timer fields.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BCR_TPS_Manager
{
	//=========================================================================
	// static.
	//=========================================================================
	public static BCR_TPS_Manager s_instance = null;
	
	/// <summary>
	/// The instance is created and initialized only on the first call; later calls keep it.
	/// BCR_MainSystem.Setup still runs on every call.
	/// </summary>
	public static void Initialize()
	{
		if( s_instance == null ){
			s_instance = new BCR_TPS_Manager();
			s_instance._Initialize();
		}
		// BCR_MainSystemをアタッチしていない場合は自分で実装する.
		BCR_MainSystem.Setup();
	}
	
	/// <summary>
	/// Does nothing when no instance exists. Otherwise it releases the fire-audio references
	/// through _Exit and drops the instance, so a later Initialize builds a fresh one with a new
	/// state table and empty lists.
	/// </summary>
	public static void Exit()
	{
		if( s_instance == null )
			return;
		s_instance._Exit();
		s_instance = null;
	}

	public static BCR_TPS_Manager Instance
	{
		get {
			return s_instance;
		}
	}

	// 以下、TPSゲーム移植に伴った暫定仕様

	// ネットワークがありゲームか
	// TPSではオフライン専用
	public bool IsNetworkDisable()
	{
		// Always true, so callers treat this mode as offline only.
		return true;
	}

	// ラジアルブラー効果を有効にするか
	// TPSスクリーン制作仕様より
	public bool IsRadialBlurEnable()
	{
		return true ;
	}

	// ジャイロ逆転フラグ
	public bool IsSwipeReverse()
	{
		// 操作方法が通常と パンと銃の向きが連動している
		// スワイプ方向が逆
		// 「反転」
		// 反転するが連動していない

		return false; // 通常
	}

	// ゲーム継続コスト(所持しているゴールドと比較して、1以上を返すこと)
	public int GetGameContinueCost() 
	{
		// Returns PLAYERMAXHP (100), which meets the rule of at least 1; against GetUserGold's
		// fixed 1000 it is always affordable.
		return PLAYERMAXHP;
	}
	
	// ユーザが持っているエネルギー数
	public int GetUserGold()
	{
		return 1000;
	}
	
#region	privateメソッド
	
	//-------------------------------------------------------------------------
	// <summary>
	// 初期化。
	// </summary>
	//-------------------------------------------------------------------------
	private void _Initialize()
	{
		// The table is indexed by (int)State and sized by State.Max, so every state below Max
		// needs a delegate assigned below; Update calls the entry without a null check.
		m_stateUpdateFuncTable = new StateUpdateFunc[(int)State.Max];

		m_state = State.Init;
		m_back_state = State.Init;
		m_nextState = State.Init;
		// Init, Ready, GameStartDemo, GameClear, GameOver, OutofAmmo and WindowPopup get empty
		// delegates: these states sit idle until an outside call or another method changes the
		// state.
		m_stateUpdateFuncTable[(int)State.Init]				= delegate (){};
		m_stateUpdateFuncTable[(int)State.Prepare]			= UpdateStatePrepare;
		m_stateUpdateFuncTable[(int)State.ParamListLoad]	= UpdateStateParamListLoad;
		m_stateUpdateFuncTable[(int)State.WaitSetup]		= UpdateStateWaitSetup;
		m_stateUpdateFuncTable[(int)State.BGLoad]			= UpdateStateBGLoad;
		m_stateUpdateFuncTable[(int)State.SystemLoad]		= UpdateStateSystemLoad;
		m_stateUpdateFuncTable[(int)State.FirstDomiVoiceLoad]	= UpdateStateFirstSoundLoad;
		m_stateUpdateFuncTable[(int)State.SoundLoad]		= UpdateStateSoundLoad;
		m_stateUpdateFuncTable[(int)State.StageLoad]		= UpdateStateStageLoad;
		m_stateUpdateFuncTable[(int)State.AssetLoad]		= UpdateStateAssetLoad;
		m_stateUpdateFuncTable[(int)State.AssetSetup]		= UpdateStateAssetSetup;
		m_stateUpdateFuncTable[(int)State.Ready]			= delegate (){};
		m_stateUpdateFuncTable[(int)State.GameStartDemo]	= delegate (){};
		m_stateUpdateFuncTable[(int)State.Playable]			= UpdateStatePlayable;
		m_stateUpdateFuncTable[(int)State.GameClearDemo]	= UpdateStateGameClearDemo;
		m_stateUpdateFuncTable[(int)State.GameClear]		= delegate (){};
		m_stateUpdateFuncTable[(int)State.GameOverDemoDelay]	= UpdateStateGameOverDemoDelay;
		m_stateUpdateFuncTable[(int)State.GameOverDemo]		= UpdateStateGameOverDemo;
		m_stateUpdateFuncTable[(int)State.GameOver]			= delegate (){};
		m_stateUpdateFuncTable[(int)State.OutofAmmoDemoDelay] = UpdateStateOutofAmmoDemoDelay;
		m_stateUpdateFuncTable[(int)State.OutofAmmoDemo]	= UpdateStateOutofAmmoDemo;
		m_stateUpdateFuncTable[(int)State.UseEnergy]		= UpdateStateUseEnergy;
		m_stateUpdateFuncTable[(int)State.BuyEnergy]		= UpdateStateBuyEnergy;
		m_stateUpdateFuncTable[(int)State.UseCheck]			= UpdateStateUseCheck;
		m_stateUpdateFuncTable[(int)State.UseResult]		= UpdateStateUseResult;
		m_stateUpdateFuncTable[(int)State.OutofAmmo]		= delegate (){};
		m_stateUpdateFuncTable[(int)State.Negotiation]		= UpdateStateNegotiation;
		m_stateUpdateFuncTable[(int)State.GameContinue]		= UpdateStateGameContinue;
		m_stateUpdateFuncTable[(int)State.WindowPopup]		= delegate (){};
		m_stateUpdateFuncTable[(int)State.Pause]			= UpdateStatePause;
		m_stateUpdateFuncTable[(int)State.Delay]			= UpdateStateDelay;
		m_stateUpdateFuncTable[(int)State.NetworkWait]		= UpdateStateNetworkWait;

		BCR_TPS_Input.Initialize();
		
		m_targetList.Clear();
		m_breakableList.Clear();
	}
	
	//-------------------------------------------------------------------------
	// <summary>
	// 終了。
	// </summary>
	//-------------------------------------------------------------------------
	private void _Exit()
	{
		// Only the fire-audio list and object are released here; everything else is dropped along
		// with the instance when Exit clears s_instance.
		CleanupFireAudioSource();
	}
	
#endregion
	
	//-------------------------------------------------------------------------
	// <summary>
	// 更新。
	// </summary>
	//-------------------------------------------------------------------------
	public void Update()
	{
		// Order matters. Bullet-time expiry and the countdown are handled before the state
		// delegate runs, so an IsTimeOver check in Playable sees this frame's remaining time.
		BCR_TPS_Input.Update();
		UpdateBulletTime();
		UpdateFireAudioSourcePosition();
		
		UpdateLimitTime();
		
		// Dispatches to the current state's delegate; the table exists only after Initialize, so
		// Update must not be called before it.
		m_stateUpdateFuncTable[(int)m_state]();
	}
	
	/// <summary>
	/// Every transition goes through here so that GetStateTime measures from the moment of entry.
	/// It leaves m_back_state and m_nextState untouched.
	/// </summary>
	private void SetState( State a_state )
	{
		m_state = a_state;
		m_stateStartTime = BCR_TPS_Time.GetTime();
	}
	
	/// <summary>
	/// Elapsed time in the current state on the BCR_TPS_Time clock. For example, entered at 12.0
	/// and now 14.5 gives 2.5, which the 2-second delay states compare against.
	/// </summary>
	private float GetStateTime()
	{
		return BCR_TPS_Time.GetTime() - m_stateStartTime;
	}
	
	/// <summary>
	/// Restarts the mission clock, refills the countdown to the database limit and lets it run. It
	/// is called at the end of the start demo and again by StartOpenSupportMessage after its wait,
	/// which resets the countdown a second time.
	/// </summary>
	private void SetMissionTime()
	{
		m_missionStartTime = BCR_TPS_Time.GetTime();;
		m_limitTime = BCR_TPS_Database.GetTimeLimit();
		m_isPauseLimitTimer = false;
	}
	
	private float GetMissionTime()
	{
		return BCR_TPS_Time.GetTime() - m_missionStartTime;
	}
	
	/// <summary>
	/// Counts down by the frame delta while not paused and clamps to 0..limit, with the upper bound
	/// truncated to int. A limit of 90.5 caps at 90. With 0.3 left and a 0.5 delta the result is 0,
	/// not -0.2.
	/// </summary>
	private void UpdateLimitTime()
	{
		if( m_isPauseLimitTimer )
			return;
		
		m_limitTime = UnityEngine.Mathf.Clamp(m_limitTime - BCR_TPS_Time.GetDeltaTime(), 0, (int)BCR_TPS_Database.GetTimeLimit());
	}
	
	/// <summary>
	/// True once the countdown has hit 0. Playable and OutofAmmoDemoDelay poll this to enter the
	/// game-over path.
	/// </summary>
	private bool IsTimeOver()
	{
		return m_limitTime <= 0.0f ? true : false;
	}

	/// <summary>
	/// Lets outside code freeze or resume the countdown. The manager also sets the flag itself on
	/// game over, out of ammo and clear, and clears it on continue.
	/// </summary>
	public void SetPauseLimitTime( bool i_Pause )
	{
		m_isPauseLimitTimer = i_Pause;
	}

	public float GetLimitTime()
	{
		return m_limitTime;
	}
	
	/// <summary>
	/// Needs EntrySystem first; m_system has no null check here.
	/// </summary>
	public UnityEngine.Transform GetDynamicObjectRoot()
	{
		return m_system.GetDynamicObjectRoot();
	}
	
	/// <summary>
	/// Must be called before loading reaches AssetSetup and before StartGame, because those use
	/// m_system and m_ui without null checks.
	/// </summary>
	public void EntrySystem( BCR_TPS_System a_system )
	{
		m_system = a_system;

		m_ui = a_system.GetUI();
	}
	
	public BCR_TPS_UI GetUI()
	{
		return m_ui;
	}
	
	/// <summary>
	/// Needed before AssetSetup finishes, since that step starts the stage script and reads the
	/// stage's enemy list, entry node and zone count.
	/// </summary>
	public void EntryStage( BCR_TPS_Stage a_stage )
	{
		m_stage = a_stage;
	}
	
	public BCR_TPS_Stage GetStage()
	{
		return m_stage;
	}

	/// <summary>
	/// SetState is called first so the delay is timed from now. UpdateStateDelay then moves to
	/// a_state once a_delay has passed; ExitGame uses this to reach GameOver after the fade.
	/// </summary>
	private void SetStateDelay(State a_state, float a_delay)
	{
		SetState(State.Delay);
		m_nextState = a_state;
		m_stateDelayTime = a_delay;	
	}
	
	/// <summary>
	/// Return false from the callback to stop the enumeration early.
	/// </summary>
	public delegate bool EnemyEnumerateFunc( BCR_TPS_Enemy a_enemy );
	
	/// <summary>
	/// Visits every pooled instance of every enemy ID, active or not, in dictionary order, and
	/// stops at the first callback that returns false. m_enemyTable exists only after
	/// StartStateAssetLoad.
	/// </summary>
	public void EnumerateEnemy( EnemyEnumerateFunc a_func )
	{
		foreach( Enemy enemy in m_enemyTable.Values ){
			for( int i = 0; i < enemy.pool.Count; i++ ){
				BCR_TPS_Enemy enemyObj = enemy.pool.GetComponent(i);
				if( a_func(enemyObj) == false )
					return;
			}
		}
	}
    
	
	/// <summary>
	/// One record per enemy ID: the parameter row, the model load request, and the pool of
	/// instances built from that model. The request is released once the pool has been filled in
	/// asset setup.
	/// </summary>
	class Enemy {
		public BCR_List_TPS_Enemy					param;
		public OBMEREX_AssetRequest						request;
		public BCR_TPS_ObjectPool<BCR_TPS_Enemy>	pool;
	}

#region メソッド_プレイヤー状態制御


	/// <summary>
	/// Ignored while movement is disabled through SetPlayerMoveEnable; MoveRightPlayer follows the
	/// same rule.
	/// </summary>
	public void MoveLeftPlayer()
	{
		if( m_isPlayerMoveEnable )
		{
			m_player.MoveLeft();
		}
	}
	
	public void MoveRightPlayer()
	{
		if( m_isPlayerMoveEnable )
		{
			m_player.MoveRight();
		}
	}
	
	public void HidePlayer()
	{
		m_player.Hide();
	}

	public void AimPlayer()
	{
		m_player.Aim();
	}

	// ターゲットをタッチったかを調べる
	public bool SightAtPlayer( UnityEngine.Vector2 a_touchPosition )
	{
		// A touch inside an area restricted by TouchLimitManager counts as no hit. When no
		// TouchLimitManager exists, every touch is passed to the player.
		if( TouchLimitManager.Instance != null ){
			if( TouchLimitManager.Instance.IsTouchLimited( a_touchPosition ) ){
				return false;
			}
		}

		return m_player.SightAt( a_touchPosition );
	}
	
	// スライド入力が無いゲームのターゲット入力
	public void SightTargetPlayer( UnityEngine.Vector2 a_touchPosition )
	{
		if( TouchLimitManager.Instance != null ){
			if( TouchLimitManager.Instance.IsTouchLimited( a_touchPosition ) ){
				return;
			}
		}
		
		// カメラが見ている方向にrayを発射
		UnityEngine.Ray ray = BCR_TPS_Camera.GetWorldCamera().ScreenPointToRay(a_touchPosition);

		RaycastResult result;
		float dst = 100.0f;
		// Takes the nearest hit within 100 units whose target has the Lockable attribute. If
		// nothing qualifies, the player's sight target stays as it was.
		if (Raycast(ray,
		            dst, // rayの射程距離
		            BCR_TPS_Target.Attribute.Lockable,
		            BCR_TPS_Manager.TargetFilter.Include,
		            out result) == true)
		{
			// ヒット
			m_player.SightTarget(result.target);
		}
	}

	// オートサイティングのためのターゲット検索
	public void SightAutoTargetPlayer(bool a_isResearch	)
	{
		// Without a_isResearch, an existing lock-on target ends the call before any search.
		BCR_TPS_Target lockOnTarget = m_player.getLockOnTarget( );

		if( !a_isResearch && lockOnTarget != null )
			return;

		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Start();

		// サーチ
		List<BCR_TPS_Target> clist = new List<BCR_TPS_Target>();
		int findidx = -1;
		// Collects active enemies that are not in dead-pause, leaving out the current lock-on
		// target.
		foreach( Enemy enemy in m_enemyTable.Values ){
			for( int i = 0; i < enemy.pool.Count; i++ ){
				BCR_TPS_Enemy enemyObj = enemy.pool.GetComponent(i);
				if (enemyObj.IsActive() == false) {
					continue;
				}
				if (enemyObj.IsDeadPause() == true) {
					continue;
				}
				if( enemyObj == lockOnTarget ) {
					findidx = clist.Count;
					continue;
				}
				clist.Add( enemyObj );
			}
		}
		
		if( clist.Count > 0 ){
			// 近い順にソート
			clist.Sort(
						delegate ( BCR_TPS_Target a , BCR_TPS_Target b )
						{
							// The comparer scales the distance difference to thousandths. Enemies
							// 3.2 and 5.0 units away give -1800, so the nearer one sorts first;
							// differences under 0.001 units compare as equal.
							float distmark = UnityEngine.Vector3.Distance(m_player.gameObject.transform.localPosition , a.gameObject.transform.localPosition ) - UnityEngine.Vector3.Distance(m_player.gameObject.transform.localPosition , b.gameObject.transform.localPosition );
							return (int)(distmark*1000);
						}
					);
		}
	}
	
	// 射撃
	public void ShootingPlayer()
	{
		// Gated by SetPlayerAttackEnable, and AdjustSightPlayer uses the same flag.
		if( m_isPlayerAttackEnable )
		{
			m_player.Shooting();
		}
	}
	
	// 微調整
	public void AdjustSightPlayer( UnityEngine.Vector2 a_vec )
	{
		if( m_isPlayerAttackEnable )
		{
			m_player.AdjustSight( a_vec );
		}
	}

	// 武器交換
	public void ChangeWeaponPlayer()
	{
	}
	
	// 銃弾リロード(アイテム投げ)
	public void ReloadWeaponPlayer()
	{
	}
	
	// 照準自動解除
	public void AutoAimPlayer()
	{
		m_player.AutoAim();
	}

#endregion	// メソッド_プレイヤー状態制御

	/// <summary>
	/// Stores the enemy table and start script index, then begins loading at Prepare. The table
	/// maps stage enemy names to enemy IDs and must be set before AssetLoad builds one pool per
	/// distinct ID.
	/// </summary>
	public void SetupGame( Dictionary<string, int> a_enemyEntryTable, int a_startScriptIndex )
	{
		m_enemyEntryTable = a_enemyEntryTable;
		m_startScriptIndex = a_startScriptIndex;
		StartStatePrepare();
	}
	
	
	/// <summary>
	/// Starts loading with whatever enemy table and script index were set earlier, for example by
	/// SetupGameEnemy.
	/// </summary>
	public void SetupGame( )
	{
		StartStatePrepare();
	}
	
	public void SetupGameEnemy( Dictionary<string, int> a_enemyEntryTable, int a_startScriptIndex )
	{
		m_enemyEntryTable = a_enemyEntryTable;
		m_startScriptIndex = a_startScriptIndex;
	}
	
	/// <summary>
	/// Jumps straight to AssetLoad, bypassing the param list, scene and sound loading states of the
	/// full chain.
	/// </summary>
	public void SetupGame_PreloadScene( Dictionary<string, int> a_enemyEntryTable, int a_startScriptIndex )
	{
		m_enemyEntryTable = a_enemyEntryTable;
		m_startScriptIndex = a_startScriptIndex;
		StartStateAssetLoad();
	}
	
	/// <summary>
	/// Maps loading onto 0..1 in seven equal steps: each load state adds its step index to its own
	/// 0..1 progress, then the sum is divided by 7. StageLoad at 50% gives (4 + 0.5) / 7, about
	/// 0.64. Ready gives 1, and any state outside the listed ones gives 0.
	/// </summary>
	public float GetSetupProgress()
	{
		float loadcnt = 0;
		
		switch( m_state ){
		case State.BGLoad:
			loadcnt += 0 + m_bgSceneRequest.GetProgress();
			break;
		case State.SystemLoad:
			loadcnt += 1 + m_systemSceneRequest.GetProgress();
			break;
		case State.FirstDomiVoiceLoad:
			loadcnt += 2 + m_domivoice1.GetProgress();
			break;
		case State.SoundLoad:
			loadcnt += 3 + CalcSectionAssetLoadProgress();
			break;
		case State.StageLoad:
			loadcnt += 4 + m_stageSceneRequest.GetProgress();
			break;
		case State.AssetLoad:
			loadcnt += 5 + CalcSectionAssetLoadProgress();
			break;
		case State.AssetSetup:
			loadcnt += 6 + CalcSectionAssetLoadProgress();
			break;
		case State.Ready:
			loadcnt += 7;
			break;
		default:
			break;
		}
		
		return loadcnt / 7;
	}
	
	/// <summary>
	/// Counts finished loads plus the fraction of the one in flight. With 10 counted, 3 still
	/// loading and the current one at 0.4, the result is (10 - 3 + 0.4) / 10 = 0.74. When nothing
	/// was counted it returns 0 and does not divide.
	/// </summary>
	private float CalcSectionAssetLoadProgress()
	{
		float loadprog = 0;
		if( m_sectionAssetRequestNum > 0 )
		{
			int remain = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetLoadingAssetCount();
			float prog = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetCurrentLoadingAssetProgress();
			loadprog = (float)(m_sectionAssetRequestNum - remain + prog) / (float)m_sectionAssetRequestNum;
		}
		return loadprog;
	}
	
	public bool IsReady()
	{
		return m_state == State.Ready;
	}
	
	/// <summary>
	/// Called once IsReady is true. It clears any retire from a previous run and runs the start
	/// demo, which reaches Playable within this same call.
	/// </summary>
	public void StartGame()
	{
		m_ui.SetMenuButtonCollider( true );
		m_isRetire = false;

		StartStateGameStartDemo();
	}
	
	private void StartStatePrepare()
	{
		SetState(State.Prepare);
	}
	
	/// <summary>
	/// Nothing is requested until the asset manager reports ready.
	/// </summary>
	private void UpdateStatePrepare()
	{
		if( !OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.IsReady() ){
			return;
		}
		EndStatePrepare();
	}
	
	private void EndStatePrepare()
	{
		StartStateParamListLoad();
	}
	
	//
	// パラメータリストのロード
	//
	private void StartStateParamListLoad()
	{
		// UpdateStateParamListLoad polls this request and hands the loaded list to
		// BCR_ParamManager; WaitSetup then waits for that manager's IsFinish.
		m_paramListRequest = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset("BCR_ParamList", typeof(BCR_ParamList));
		SetState(State.ParamListLoad);
	}

	private void UpdateStateParamListLoad()
	{
		if( !m_paramListRequest.IsDone() ){
			return;
		}

		BCR_ParamList paramlist = m_paramListRequest.GetAsset() as BCR_ParamList;
		OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.SetParamList( paramlist );
		EndStateParamListLoad();
	}

	private void EndStateParamListLoad()
	{
		StartStateWaitSetup();
	}
	
	//
	// パラメータリストのセットアップ待ち

	private void StartStateWaitSetup()
	{
		SetState(State.WaitSetup);
	}

	private void UpdateStateWaitSetup()
	{
		// Later states read sound rows and enemy parameters from BCR_ParamManager, so they wait
		// until it has finished processing the list.
		if( !OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsFinish ){
			return;
		}
		EndStateWaitSetup();
	}

	private void EndStateWaitSetup()
	{
		StartStateBGLoad();
	}
	

	//
	// 背景のロード
	//
	private void StartStateBGLoad()
	{
		SetState(State.BGLoad);
		string assetId = BCR_TPS_Database.GetBGSceneName();
		// The background scene is a plain scene load; the system and stage scenes that follow are
		// loaded additively on top of it.
		m_bgSceneRequest = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadScene(assetId);
	}
	
	private void UpdateStateBGLoad()
	{
		if( !m_bgSceneRequest.IsDone() ){
			return;
		}
		
		EndStateBGLoad();
	}
	
	private void EndStateBGLoad()
	{
		StartSystemLoad();
	}
	
	//
	// システムアセットのロード
	//
	private void StartSystemLoad()
	{
		SetState(State.SystemLoad);
		m_systemSceneRequest = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadSceneAdditive("TPSSystem");
	}
	
	private void UpdateStateSystemLoad()
	{
		if( !m_systemSceneRequest.IsDone() ){
			return;
		}
		
		// Scene settings are applied only after the system scene has loaded. m_enviroment is used
		// without a null check, so EntryEnviroment must have run by now.
		m_enviroment.ApplySceneSettings();
		EndSystemLoad();
	}
	
	private void EndSystemLoad()
	{
		StartStateFirstSoundLoad();
	}

	//
	// 最初の戦闘系メッセージのロード
	//
	private void StartStateFirstSoundLoad()
	{
		// Only the first voice clip loads here. Once done it is registered and played right away,
		// and SoundLoad skips it.
		SetState(State.FirstDomiVoiceLoad);

		//ボイスのロード
		m_domivoice1 = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset(BattleSoundDefine.Voice.fileName[0], typeof(UnityEngine.AudioClip));
	}

	private void UpdateStateFirstSoundLoad()
	{
		if( !m_domivoice1.IsDone() ){
			return;
		}
		
		// The clip is registered with the sound-data row found under the voice's file name.
		BCR_TPS_Audio.Instance.AddAudioClip(OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetSoundData(BattleSoundDefine.Voice.fileName[0]), m_domivoice1.GetAsset() as UnityEngine.AudioClip);
		BCR_TPS_Audio.Instance.Play(BattleSoundDefine.Voice.fileName[0]);

		EndStateFirstSoundLoad();
	}

	private void EndStateFirstSoundLoad()
	{
		StartStateSoundLoad();
	}

	//
	// サウンドアセットのロード(最初の戦闘系メッセージ以外)
	//
	private void StartStateSoundLoad()
	{
		SetState(State.SoundLoad);

		int i = 0;

		// The array is sized to the sound-data count. The first voice is skipped and the BGM
		// request goes in the slot after the rest: with 5 rows, one being that voice, rows fill
		// slots 0..3 and the BGM takes slot 4.
		m_soundRequest = new OBMEREX_AssetRequest[OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetSoundData().Count];
		foreach( BCR_List_PSY_Sound elem in OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetSoundData() ){
			if( elem.audio_id == BattleSoundDefine.Voice.fileName[0] ){
				continue;
			}

			m_soundRequest[i] = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset(elem.audio_id, typeof(UnityEngine.AudioClip));

			i++;
		}
		
		m_soundRequest[i] = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset(BCR_TPS_Database.GetBGMName(), typeof(UnityEngine.AudioClip));
	}
	
	private void UpdateStateSoundLoad()
	{
		int i = 0;
		// No clip is registered until every request in the array is done.
		for( i = 0 ; i < OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetSoundData().Count ; i++ ){
			if( !m_soundRequest[i].IsDone() ){
				return;
			}
		}

		// The second pass repeats the same skip so that index i matches the request made for each
		// row; the order of GetSoundData must not change between the two states.
		i = 0;
		foreach( BCR_List_PSY_Sound elem in OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetSoundData() ){
			if( elem.audio_id == BattleSoundDefine.Voice.fileName[0] ){
				continue;
			}

			BCR_TPS_Audio.Instance.AddAudioClip(elem, m_soundRequest[i].GetAsset() as UnityEngine.AudioClip);

			i++;
		}
		
		// The BGM has no sound-data row, so one is built here with the BGM category, loop and
		// volume defaults. Its clip is registered under the BGM name that StartStateGameStartDemo
		// plays.
		BCR_List_PSY_Sound bgm = new BCR_List_PSY_Sound();
		bgm.audio_id	= BCR_TPS_Database.GetBGMName();
		bgm.category	= BattleSoundDefine.Type.Name[0];
		bgm.loop		= BattleSoundDefine.Bgm.BGM_LOOP;
		bgm.volume		= BattleSoundDefine.Bgm.BGM_VOLUME;
		BCR_TPS_Audio.Instance.AddAudioClip(bgm, m_soundRequest[i].GetAsset() as UnityEngine.AudioClip);
		EndStateSoundLoad();
	}
	
	private void EndStateSoundLoad()
	{
		StartStateStageLoad();
	}
	
	//
	// ステージアセットのロード
	//
	private void StartStateStageLoad()
	{
		SetState(State.StageLoad);

		string assetId = BCR_TPS_Database.GetStageSceneName();
		m_stageSceneRequest = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadSceneAdditive(assetId);
	}

	private void UpdateStateStageLoad()
	{
		if( !m_stageSceneRequest.IsDone() ){
			return;
		}
		
		EndStateStageLoad();
	}
	
	private void EndStateStageLoad()
	{
		StartStateAssetLoad();
	}

	//
	// 残りアセットのロード
	//
	private void StartStateAssetLoad()
	{
		// The player, enemy and hand model loads are issued without keeping the player and hand
		// requests. AssetSetup fetches those again by asset ID, and this state only waits for the
		// manager to finish loading.
		SetState(State.AssetLoad);
		
		// 自機モデルのロード
		{
			string playerAssetId = BCR_TPS_Database.GetPlayerAssetId();
			OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset(playerAssetId, typeof(UnityEngine.GameObject));
		}
		
		// 敵モデルのロード
		m_enemyTable = new Dictionary<int,Enemy>();
		// The table is rebuilt on every entry. Several names can share one enemy ID, and only the
		// first name creates a record, so a single pool serves all names of that ID.
		foreach( KeyValuePair<string,int> entry in m_enemyEntryTable ){
			int enemyId = entry.Value;
			if( m_enemyTable.ContainsKey(enemyId) ){
				continue;
			}
			Enemy enemy = new Enemy();

			enemy.param = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSEnemy(entry.Value);
			// The model's asset ID is built from the parameter row's modelId.
			enemy.request = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset("BD_ENEMY_"+enemy.param.modelId, typeof(UnityEngine.GameObject));
			enemy.pool = new BCR_TPS_ObjectPool<BCR_TPS_Enemy>();
			
			m_enemyTable.Add( enemyId, enemy );
		}

		{
			string handAssetId = BCR_TPS_Database.GetPlayerHandAssetId();
			OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset(handAssetId, typeof(UnityEngine.GameObject));
		}
		
		// Records how many loads are in flight so that CalcSectionAssetLoadProgress can report
		// this step.
		m_sectionAssetRequestNum = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetLoadingAssetCount();
	}
	
	private void UpdateStateAssetLoad()
	{
		// Waits until the asset manager has no loads pending at all, not just the ones issued
		// here.
		if( OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.IsAssetLoading() ){
			return;
		}
		EndStateAssetLoad();
	}

	private void EndStateAssetLoad()
	{
		StartStateAssetSetup();
	}

	//
	// アセットのセットアップ
	//
	private void StartStateAssetSetup()
	{
		SetState(State.AssetSetup);
		
		// プレイヤー用の手のアセット
		string handAssetId = BCR_TPS_Database.GetPlayerHandAssetId();
		OBMEREX_AssetRequest handAssetReq = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetAssetRequest(handAssetId); 
		UnityEngine.GameObject handModel = handAssetReq.GetAsset() as UnityEngine.GameObject;
		// The hand and the player are instantiated, and their requests released. Neither object is
		// kept here. m_hand and m_player are filled only through EntryPlayerHand and EntryPlayer,
		// which UpdateStateAssetSetup relies on.
		BCR_TPS_PlayerHand hand = (UnityEngine.Object.Instantiate(handModel) as UnityEngine.GameObject).GetComponent<BCR_TPS_PlayerHand>();
		handAssetReq.UnloadRequest();
		hand.Setup();
		
		// プレイヤー用の自機アセット
		string playerAssetId = BCR_TPS_Database.GetPlayerAssetId();
		OBMEREX_AssetRequest playerAssetReq = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetAssetRequest(playerAssetId); 
		UnityEngine.GameObject playerModel = playerAssetReq.GetAsset() as UnityEngine.GameObject;
		BCR_TPS_Player player = (UnityEngine.Object.Instantiate(playerModel) as UnityEngine.GameObject).GetComponent<BCR_TPS_Player>();
		playerAssetReq.UnloadRequest();

		// The player starts with PLAYERMAXHP, 100.
		player.Setup( PLAYERMAXHP );
		
		// 敵用のプール
		float enemyOffsetY = 1000f; // 敵のプールオフセット
		float enemyStrideX = 200f;	// プールするインスタンスをずらす
		float enemyStrideZ = 200f;

		int enemyX = 0;
		int enemyZ = 0;

		OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.SetupTPSEnemyAI();
		

		foreach( KeyValuePair< int, Enemy > entry in m_enemyTable ){
			BCR_List_TPS_Enemy				param = entry.Value.param;
			BCR_TPS_ObjectPool<BCR_TPS_Enemy>	pool = entry.Value.pool;
			OBMEREX_AssetRequest				request = entry.Value.request;
			UnityEngine.GameObject			asset = request.GetAsset() as UnityEngine.GameObject;

			// The delegate builds each pooled instance: it places the instance at the next grid
			// slot, advances the column, and sets the instance up with this ID's parameters. The
			// third instance built for the second ID (enemyX 2, enemyZ 1) lands at (400, 1000,
			// 200).
			pool.Create(
			            delegate(UnityEngine.Object a_asset) {
				            UnityEngine.Vector3 pos = new UnityEngine.Vector3( 0 + enemyStrideX * enemyX , enemyOffsetY , 0 + enemyStrideZ * enemyZ );

							enemyX++;
							
							UnityEngine.Object instance = UnityEngine.Object.Instantiate(a_asset , pos , UnityEngine.Quaternion.identity);
							BCR_TPS_Enemy enemyComponent = (instance as UnityEngine.GameObject).GetComponent<BCR_TPS_Enemy>();
							enemyComponent.Setup(param);
							
							return instance;
				            }
				            ,
				            asset
				            ,
				            5
				            );
			pool.SetParent(m_system.GetDynamicObjectRoot());
			
			// Moves to the next row and restarts the column for the next enemy ID.
			enemyZ ++;
			enemyX = 0;
			
			// The model request is released once the pool holds its instances.
			request.UnloadRequest();
		}
		
		// Recounts pending loads so that progress during AssetSetup is measured over the loads
		// started here.
		m_sectionAssetRequestNum = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.GetLoadingAssetCount();
	}
	
	/// <summary>
	/// Nothing happens until the player, the hand and every pooled enemy report ready. Then the
	/// stage script starts and the session is wired up in a single frame.
	/// </summary>
	private void UpdateStateAssetSetup()
	{
		if (m_player.IsReady() == false) {
			return;
		}
		
		if (m_hand.IsReady() == false) {
			return;
		}
		
		foreach( Enemy enemy in m_enemyTable.Values ){
			BCR_TPS_ObjectPool<BCR_TPS_Enemy> pool = enemy.pool;
			for (int i = 0; i < pool.Count; i++) {
				BCR_TPS_Enemy enemyCom = pool.GetComponent(i);
				if (enemyCom.IsReady() == false) {
					return;
				}
			}
		}
		
		// The game clock is initialized only once all objects are ready, before the stage script
		// and mission timers use it.
		BCR_TPS_Time.Initialize();

		m_stage.StartScript(m_startScriptIndex);

		// 敵数のカウント
		List<string> enemyNameList = m_stage.GetEnemyNameList();
		// Stage enemy names are counted by the concrete type of their pool's first instance; names
		// missing from the entry table or without a pool are skipped. Only the count that is
		// neither tank nor helicopter becomes m_enemyNum, the number of kills needed to clear. Two
		// soldiers and a tank give 2.
		int tank_num = 0;
		int helicopter_num = 0;
		int other_num = 0;
		for (int i = 0; i < enemyNameList.Count; i++) {
			int enemyId;
			if (m_enemyEntryTable.TryGetValue(enemyNameList[i], out enemyId) == false) {
				continue;
			}
			Enemy e;
			if (m_enemyTable.TryGetValue(enemyId, out e) == false) {
				continue;
			}
			
			// Instance 0 stands for the whole pool, so each pool must hold at least one instance.
			System.Type typ = e.pool.GetComponent(0).GetType();
			if (typ == typeof(BCR_TPS_EnemyTank)) {
				tank_num++;
			} else if (typ == typeof(BCR_TPS_EnemyHelicopter)) {
				helicopter_num++;
			} else {
				other_num++;
			}
		}
		
		// The audio listener is tied to the player and the player camera before play begins.
		m_system.EnableAudioListener(m_player.transform, BCR_TPS_Camera.GetPlayerCamera().transform);

		m_player.AddAnimation(m_stage.GetPlayerExtraAnimationList());
		
		// 自機の登場地点に移動
		BCR_TPS_PathNode entryPoint = m_stage.GetPlayerEntryPoint();
		// The player is moved to the stage's entry node before the UI is set up with it.
		m_player.SetNode(entryPoint);
		
		m_ui.Setup(m_player);
		m_ui.SetEnemyNum(other_num);
		m_enemyNum = other_num;
		
		m_ui.SetMapInfo(m_stage.GetZoneMoveCount());
		
		// 暗視フィルター
		bool isLowVisible = BCR_TPS_Database.IsLowVisiblityStage();
		m_player.SetLowVisibility( isLowVisible );
		
				

		// If building messages from data fails, debug messages are used so that GetMessage still
		// has content.
		m_supportMessage = new PSY_SupportMessage();
		if( m_supportMessage.CreateMessage() == false )
		{
			m_supportMessage.CreateDebugMessage();
		}

		
		// Creates a fresh, empty fire-source list, which AddFireAudioSource needs.
		SetupFireAudioSource();

		// 0. ゲーム本体情報
		m_score = 0;
		m_comboCount = 0;
		m_comboAcceptEndTime = 0.0f;

		m_multiKillCount = 0;
		m_noticedMultiKillCount = 0;
		m_multiKillEndTime = 0.0f;
		
		EndStateAssetSetup();
	}
	
	private void EndStateAssetSetup()
	{
		SetState(State.Ready);
	}


#region 描画に直接関係する状態

	// ゲームスタートデモ
	private void StartStateGameStartDemo()
	{
		// No demo is waited for here. After the BGM and the system's game start, the method ends
		// at once and enters Playable.
		SetState( State.GameStartDemo );

		BCR_TPS_Camera.SetUICameraEnable(true);
		
		
		PSY_UILoading.SetActive(false);
		BCR_TPS_Camera.SetEnable(true);
		
		BCR_TPS_Audio.Instance.PlayBGM( BCR_TPS_Database.GetBGMName() );

		m_system.StartGame(m_player);

		EndStateGameStartDemo();
	}
	
	private void EndStateGameStartDemo()
	{
		// ミッションスタートまでに時間をロスったとしてもミッション時間を初期化しない
		// そこから計測が始まる
		SetMissionTime();
		
		m_ui.SetDeadFlag( false );
		
		// The upper battle UI starts from the full limit that SetMissionTime just set.
		m_ui.GetUIBattleUpper().SetTimeLabel( BCR_TPS_Manager.Instance.GetLimitTime() );
	
		// While this flag is false, IsStopTimer reports true; StartOpenSupportMessage or
		// WaitTimeFlag sets it again.
		animationWaiteTimeFlag = false;
		StartStatePlayable();
	}
	/// <summary>
	/// A Unity coroutine, so a MonoBehaviour has to start it. After 4.5 seconds it lets IsStopTimer
	/// return false, restarts the mission clock and countdown, and shows the mission-start message.
	/// </summary>
	public System.Collections.IEnumerator StartOpenSupportMessage()
	{
		yield return new UnityEngine.WaitForSeconds(4.5f); // 始まる前に喋りだすのでデモ後まで待つ

		animationWaiteTimeFlag = true;
		SetMissionTime();
		OpenSupportMessage( PSY_SupportMessage.MessageState.MISSION_START );
	}

	// 操作可能ステート
	public void StartStatePlayable()
	{
		// Public so that other code can return control to the player, for example after a camera
		// demo or tutorial.
		SetState( State.Playable );
	}

	/// <summary>
	/// Returns to the state saved when the pause menu opened; the state timer restarts.
	/// </summary>
	public void StartStateNotPlayable()
	{
		SetState( m_back_state );
	}

	/// <summary>
	/// End conditions are checked in priority order: death, then time-out, then no bullets. Even
	/// when the state changes here, the rest of this frame still runs the stage script and, outside
	/// camera demos, the controls, combo timer, zone guide and auto-aim display.
	/// </summary>
	private void UpdateStatePlayable()
	{
		if( m_player.IsDying() ){
			StartStateGameOverDemoDelay();
		} else if( IsTimeOver() ){
			StartStateGameOverDemoDelay();
		} else if( m_hand.IsOutOfBullet() ){
			StartStateOutofAmmoDemoDelay();
		}
		
		m_stage.UpdateScript();
		
		if( m_isDemoEnable == false ) {
			m_system.UpdateControl( );
			
			UpdateComboSystem();
			
			int zoneIndex;
			float distance;
			if( m_player.GetZoneLocation(out zoneIndex, out distance) ){
				m_ui.UpdateZoneGuide( zoneIndex, distance );
			}
			
			m_ui.SetAutoAim( m_player.IsAutoAim() );
		}
	}
	
	// クリアーデモ
	private void StartStateGameClearDemo( BCR_TPS_Enemy a_targetEnemy )
	{
		PSY_GameClearDemo g = m_system.GetGameClearDemo();
		g.Start();
		
		SetState( State.GameClearDemo );
	}
	
	/// <summary>
	/// Steps the clear demo once per frame. When it ends, the session becomes GameClear and the
	/// target list is emptied.
	/// </summary>
	private void UpdateStateGameClearDemo()
	{
		PSY_GameClearDemo d = m_system.GetGameClearDemo();
		d.Update();
		if (d.IsEnd() == false) {
			return;
		}

		SetState( State.GameClear );
		m_targetList.Clear();
	}
	
	// ゲームコンテニュー状態
	private void StartStateGameContinue()
	{
		// The gun is recharged on entry. UpdateStateGameContinue then waits for the player to
		// finish reviving.
		SetState(State.GameContinue);
		m_hand.EnergizeGun();
	}
	
	private void UpdateStateGameContinue()
	{
		// コンテニュー中は操作不能
		if (m_player.IsReviving()) {
			return;
		}
		
		// Enemies resume, the UI and menu button return and the countdown restarts before control
		// goes back to Playable.
		PauseEnemy(false , null , false );
		
		m_ui.SetActive(true);
		m_ui.SetMenuButtonCollider( true );
		
		m_isPauseLimitTimer = false;

		StartStatePlayable();
	}
	
	// 一時停止状態
	private void StartStatePause()
	{
		// The current state is saved first so that ClosePauseMenu can return to it.
		m_back_state = m_state;
		SetState(State.Pause);
		PauseGame(true);
	}

	private void UpdateStatePause()
	{
		// 一時停止中は操作不能
	}

	// ゲームオーバー状態
	// ゲームオーバー要因
	// - 自機HP低下
	// - 残り時間0
	// - リタイア
	private void StartStateGameOverDemoDelay()
	{
		// The menu is locked, the countdown frozen and every active enemy paused before the wait.
		// The demo itself starts from UpdateStateGameOverDemoDelay.
		m_ui.SetMenuButtonCollider( false );

		m_isPauseLimitTimer = true;

		SetState( State.GameOverDemoDelay );
		
		PauseEnemy(true , null , false );
	}
	
	private void UpdateStateGameOverDemoDelay()
	{
		// リタイア(ポーズ画面でリタイアボタン)はすぐに実行
		// 自機HP低下と銃弾切れはディレイを挿入
		if( IsRetire() != true ){
			// Death, time-out and refused items wait GameOverDemoStartDelayTime (2 seconds) in
			// this state; a retire skips the wait.
			if( GetStateTime() < GameOverDemoStartDelayTime ){
				return;
			}
		}
		
		EndStateGameOverDemoDelay();
	}
	
	private void EndStateGameOverDemoDelay()
	{
		StartStateGameOverDemo();
	}

	private void StartStateGameOverDemo()
	{
		// Starts the game-over demo, resumes the clock and looping sounds, and plays the player's
		// death before entering GameOverDemo.
		PSY_GameOverDemo g = m_system.GetGameOverDemo();
		g.Start();

		// TPSでは特別ポーズにしない
		PauseGame(false);
		
		m_player.Dead();
		
		SetState(State.GameOverDemo);
	}
	
	private void UpdateStateGameOverDemo()
	{
		PSY_GameOverDemo d = m_system.GetGameOverDemo();
		d.Update();
		if (d.IsEnd() == false) {
			return;
		}
		
		// ExitGame fades out audio over 3 seconds and reaches GameOver through the Delay state.
		ExitGame();
	}

	// 銃弾切れ
	private void StartStateOutofAmmoDemoDelay()
	{
		// Locks the menu and freezes the countdown as game over does, but enemies keep running
		// during the 2-second wait.
		m_ui.SetMenuButtonCollider( false );

		m_isPauseLimitTimer = true;

		SetState( State.OutofAmmoDemoDelay );
	}

	private void UpdateStateOutofAmmoDemoDelay()
	{
		// Death or time-out during the wait still win over the ammo prompt.
		if( m_player.IsDying() ){
			StartStateGameOverDemoDelay();
		} else if( IsTimeOver() ){
			StartStateGameOverDemoDelay();
		} else if( GetStateTime() < OutofAmmoDemoStartDelayTime ){
			return;
		} else {
			EndStateOutofAmmoDemoDelay();
		}
	}

	private void EndStateOutofAmmoDemoDelay()
	{
		StartStateOutofAmmoDemo();
	}
	
	/// <summary>
	/// Pauses enemies and the clock and saves the current item counts. The count of item 1003 then
	/// decides: with none, the buy window opens and the state is BuyEnergy; otherwise the supply
	/// window opens and the state is OutofAmmoDemo.
	/// </summary>
	private void StartStateOutofAmmoDemo()
	{
		//　敵を止める
		PauseEnemy( true, null, true );
		//  自機を止める
		PauseGame( true );
		
		// このタイミングで所持数を保存しておく
		Singleton<GlobalDataManager>.Instance.SetBefforUserNum();
		
		// 所持していなければ購入する項目に
		if( Singleton<ItemDataManager>.Instance.GetUserItemNum( 1003, null ) <= 0 )
		{
			// 購入項目
			m_ui.OpenBuyGunEnergyWindow();
			SetState(State.BuyEnergy);
		}
		else
		{
			// 使っちゃう
			m_ui.OpenSupplyGunEnergyWindow();
			SetState(State.OutofAmmoDemo);
		}
	}
	
	private void UpdateStateOutofAmmoDemo()
	{
		// Acts once the supply window has closed. A yes waits for the network and then goes to
		// UseEnergy; any other answer resumes the clock and heads to game over.
		if( !m_ui.IsOpenSupplyGunEnergyWindow() )
		{
			if( m_ui.SelectItemButton == UIBattleItemUsePopup.eButton.USE_CHECK_YES )
			{
				SetStateNetworkWait( State.UseEnergy, eWindowType.Done1 );
			}
			else
			{
				PauseGame(false);
				StartStateGameOverDemoDelay();
			}
		}
	}
	
	// エネルギー使用結果
	private void UpdateStateUseEnergy()
	{
		//　ウィンドウ開いている間は処理しない
		if( !m_ui.IsOpenUseItemDone1Window() )
		{
			// Runs once the done window opened by UpdateStateNetworkWait has closed. The gun is
			// recharged through GameContinue, and the UI shows the new item count and a full
			// battery.
			PauseGame(false);
			StartStateGameContinue();

			// ゲージを満タン付近まで回復させる
			m_ui.SetSubDominatorNum( Singleton<ItemDataManager>.Instance.GetUserItemNum( 1003, null ) );
			m_ui.FullBattery();
		}
	}
	
	// エネルギー購入判定
	private void UpdateStateBuyEnergy()
	{
		// After the buy window closes, a purchase shows the updated count, opens the supply window
		// and returns to OutofAmmoDemo; otherwise the game heads to game over.
		if( !m_ui.IsOpenBuyGunEnergyWindow() )
		{
			// 強制アイテム使用
			if( m_ui.SelectBuyItemButton() )
			{
				m_ui.SetSubDominatorNum( Singleton<ItemDataManager>.Instance.GetUserItemNum( 1003, null ) );

				m_ui.OpenSupplyGunEnergyWindow();
				SetState(State.OutofAmmoDemo);
			}
			else
			{
				PauseGame(false);
				StartStateGameOverDemoDelay();
			}
		}
	}

	
	// アイテム使用確認判定
	private void UpdateStateUseCheck()
	{
		// Handles the voluntary-use path started by StartStateUseSubItem. A yes waits for the
		// network and then UseResult; a no resumes into GameContinue through SetState, which does
		// not recharge the gun, and does not end the game.
		if( !m_ui.IsOpenSupplyGunEnergyWindow2() )
		{
			if( m_ui.SelectItemButton == UIBattleItemUsePopup.eButton.USE_YES )
			{
				SetStateNetworkWait( State.UseResult, eWindowType.Done2 );
			}
			else
			{
				PauseGame(false);
				SetState( State.GameContinue );
			}
		}
	}
	
	// アイテム使用結果
	private void UpdateStateUseResult()
	{
		//　ウィンドウ開いている間は処理しない
		if( !m_ui.IsOpenUseItemDone2Window() )
		{
			// Same as UpdateStateUseEnergy, but it waits on the second done window used by the
			// voluntary path.
			PauseGame(false);
			StartStateGameContinue();

			// ゲージを満タン付近まで回復させる
			m_ui.SetSubDominatorNum( Singleton<ItemDataManager>.Instance.GetUserItemNum( 1003, null ) );
			m_ui.FullBattery();
		}
	}
	
	
	// 交渉
	public void StartStateNegotiation()
	{
		// Allowed only from Playable with a living player. With no bullets it takes the
		// out-of-ammo path instead; without a living lock-on target, nothing happens.
		if( m_state != State.Playable ){
			// 操作、攻撃できない状態では何もできない
			return;
		}
		
		if( m_player.IsDead() ){
			return;
		}
	
		if( m_hand.IsOutOfBullet() ){
			StartStateOutofAmmoDemoDelay();
			return;
		}

 		if( m_player.getLockOnTarget() != null && !m_player.getLockOnTarget().IsDead() )
		{
			PauseEnemy(true , null , false );
			m_ui.OpenNegotiationWindow();
			SetState( State.Negotiation );
			
			// In battle 10010202, the tutorial with index 6 also starts, with a delay of 60.
			if( Singleton<MissionDataManager>.Instance.Core.BattleId == 10010202 )
			{
				StartBattleTutorial(6, 60);
			}
		}
	}
	
	/// <summary>
	/// When the negotiation window closes, enemies resume and the state moves to GameContinue
	/// through SetState, so the gun is not recharged. In the tutorial battle, IsBattleTutorialEnd
	/// records the flag and unpauses the clock on every frame it reports the tutorial finished.
	/// </summary>
	private void UpdateStateNegotiation() {
		if( !m_ui.IsOpenNegotiationWindow() )
		{
			PauseEnemy(false, null , false );
			SetState( State.GameContinue );
		}
		if( IsBattleTutorialEnd() && Singleton<MissionDataManager>.Instance.Core.BattleId == 10010202 )
		{
			PauseGame( false );
		}
	}
	
	public bool IsNegotiation() {
		return m_state == State.Negotiation;
	}
	
	
	// 遅延ステート
	private void UpdateStateDelay()
	{
		// Moves to m_nextState once m_stateDelayTime has passed since entering Delay; SetState
		// then restarts the state timer.
		if( GetStateTime() >= m_stateDelayTime ){
			SetState (m_nextState);	
		}	
	}

#endregion	// 描画に直接関係する状態

	//----------------------------------
	// 停止系
	//----------------------------------
#region メソッド_停止

	// ゲーム終了。
	public void ExitGame()
	{
		// Audio fades over GameExitFadeOutTime, and GameOver is entered only after the same 3
		// seconds, so IsGameOver turns true when the fade completes.
		AudioController.StopAll(GameExitFadeOutTime);

		SetStateDelay(State.GameOver, GameExitFadeOutTime);
		
		m_ui.SetDeadFlag( true );
		
		m_targetList.Clear();
	}
	
	// ポップアップウィンドウを開く
	public delegate void PopupWindowCallback();

	public void PopupWindow( string a_titleText, string a_buttonText , PopupWindowCallback a_callback, UnityEngine.GameObject a_contents )
	{
		m_popupWindowOkCallback = a_callback;
	}

	public void PopupWindow( string a_titleText, string a_okButtonText, PopupWindowCallback a_okCallback, string a_cancelButtonText, PopupWindowCallback a_cancelCallback, UnityEngine.GameObject a_contents )
	{
		m_popupWindowOkCallback = a_okCallback;
		m_popupWindowCancelCallback = a_cancelCallback;
	}
	
	/// <summary>
	/// True in every state except WindowPopup.
	/// </summary>
	public bool IsCloseWindow()
	{
		return m_state != State.WindowPopup;
	}
	
	private void OnDestroy() {
	}

	/// <summary>
	/// Pauses or resumes every active enemy that is not in dead-pause, skipping a_ignoreTarget
	/// (null skips none). a_isTarget is passed to each enemy's Pause.
	/// </summary>
	private void PauseEnemy( bool a_isPause , BCR_TPS_Enemy a_ignoreTarget , bool a_isTarget = false )
	{
		foreach( Enemy enemy in m_enemyTable.Values ){
			for( int i = 0; i < enemy.pool.Count; i++ ){
				BCR_TPS_Enemy enemyObj = enemy.pool.GetComponent(i);

				if( enemyObj.IsActive() == false ){
					continue;
				}
				
				if( enemyObj.IsDeadPause() == true ){
					continue;
				}
				
				if( enemyObj == a_ignoreTarget ){
					continue;
				}

				enemyObj.Pause(a_isPause, a_isTarget);
			}
		}
	}
	
	// ゲーム全体をポーズする(オーディオ用)
	public void PauseGame( bool a_isPause )
	{
		// Pauses or resumes looping sound effects and passes the flag to BCR_TPS_Time.Pose.
		// Enemies are not affected; PauseEnemy handles them separately.
		if( a_isPause ){
			BCR_TPS_Audio.Instance.PauseLoopSEAll();
		} else{
			BCR_TPS_Audio.Instance.UnpauseLoopSEAll();
		}
		
		BCR_TPS_Time.Pose(a_isPause);
	}
	
	// ポーズメニューを表示(ユーザーに対してのウィンドウはポップアップしない)
	public void OpenPauseMenu()
	{
		StartStatePause();
	}
	
	public void ClosePauseMenu()
	{
		// Resumes the clock and returns to Playable or to the saved state. The state timer
		// restarts either way, so a delay state paused 1.5 seconds in waits its full 2 seconds
		// again.
		PauseGame(false);

		if (m_back_state == State.Playable) {
			StartStatePlayable();
		} else {
			StartStateNotPlayable();
		}
	}
	
	
	
	// リタイアします
	public void Retire()
	{
		// The retire flag makes the game-over delay skip its wait. The clock is resumed but
		// enemies are stopped before the game-over path starts.
		m_isRetire=true;
		PauseGame(false);
		PauseEnemy(true , null , false );	// TPSでの通常ポーズ状態は存在しない
		StartStateGameOverDemoDelay();
		
		m_ui.SetDeadFlag( true );
	}
	
	public bool IsRetire()
	{
		return m_isRetire;
	}
#endregion	// メソッド_停止

#region メソッド_状態取得
	
	// ゲームクリアしたか
	public bool IsGameClear()
	{
		return m_state == State.GameClear;
	}
	// ゲームクリア演出中か
	public bool IsGameClearNetwork()
	{
		PSY_GameClearDemo d = m_system.GetGameClearDemo();
		// The clear demo is fetched before the state is checked, so a registered system is needed
		// even outside the demo.
		return m_state == State.GameClearDemo && d.IsNetwork();
	}

	// ゲームオーバーか
	public bool IsGameOver()
	{
		return m_state == State.GameOver;
	}
	
	// ゲームオーバー演出中か
	public bool IsGameOverNetwork()
	{
		PSY_GameOverDemo d = m_system.GetGameOverDemo();
		return m_state == State.GameOverDemo && d.IsNetwork();
	}

	

#endregion	// メソッド_状態取得

#region	生成消滅_プレイヤー/ステージ/敵

	/// <summary>
	/// Returns the first active instance with that name across all pools, or null.
	/// </summary>
	public BCR_TPS_Enemy FindActiveEnemyByName( string a_enemyName )
	{
		foreach( KeyValuePair< int , Enemy > pair in m_enemyTable ){
			for( int i = 0; i < pair.Value.pool.Count; i++ ){
				BCR_TPS_Enemy enemy = pair.Value.pool.GetComponent(i);
				
				if( enemy.IsActive() == false ){
					continue;
				}
				
				if( enemy.GetEnemyName() == a_enemyName ){
					return enemy;
				}
			}
		}
		
		return null;
	}
	
	// 指定したIDの敵が生成されているか かつ その全てが死んでいるか調べる
	public bool IsEnemyDead( string a_enemyName )
	{
		// Counts inactive instances too. It returns true when no instance with this name is alive,
		// including when the name has no instances at all.
		foreach( KeyValuePair< int , Enemy > pair in m_enemyTable ){
			for( int i = 0; i < pair.Value.pool.Count; i++ ){
				BCR_TPS_Enemy enemy = pair.Value.pool.GetComponent(i);
				
				if( enemy.GetEnemyName() != a_enemyName ){
					continue;
				}
				
				if( enemy.IsDead() == false ){
					return false;
				}
			}
		}
		
		return true;
	}
	
	// 生成可能かどうか(将来的に配置数を絞り込む場合使用)
	public void PopEnemy( string a_enemyName, BCR_TPS_PathNode a_entryPoint )
	{
		// Unknown names, or IDs without a pool, are ignored. Otherwise an instance is taken from
		// that ID's pool and activated at the entry node under this name.
		int enemyId;
		if( m_enemyEntryTable.TryGetValue(a_enemyName, out enemyId) == false ){
			return;
		}
		Enemy e;
		if( m_enemyTable.TryGetValue(enemyId, out e) == false ){
			return;
		}
		
		// スポーン
		BCR_TPS_Enemy enemyCom = e.pool.PopComponent();
		enemyCom.Activate(a_enemyName , a_entryPoint);
	}
	
	// 敵を存在しない状態へ
	public void ExitEnemyAll()
	{
		foreach( Enemy enemy in m_enemyTable.Values ){
			for( int i = 0; i < enemy.pool.Count; i++ ){
				enemy.pool.GetComponent(i).Exit();
			}
		}
	}
	
	
	
	// プレイヤーが生成されたとき呼ぶ コンポーネント登録
	public void EntryPlayer( BCR_TPS_Player a_player )
	{
		// The player is also added to the target list, so raycasts can find it; RemovePlayer
		// undoes both steps.
		m_player = a_player;
		
		EntryTarget(a_player);
	}
	
	public void EntryPlayerHand( BCR_TPS_PlayerHand a_player)
	{
		m_hand = a_player;
	}
	
	public BCR_TPS_PlayerHand GetPlayerHand()
	{
		return m_hand;
	}
	
	public void RemovePlayer()
	{
		RemoveTarget( m_player );
		m_player = null;
	}
	
	public BCR_TPS_Player GetPlayer()
	{
		return m_player;
	}

	public int GetPlayerBattery()
	{
		// Returns 0 when no UI is registered yet.
		if( m_ui == null ){
			return 0;
		}
		return m_ui.GetBattery();
	}

#endregion	// 生成消滅_プレイヤー/ステージ/敵

#region	イベント

	public void EntryBreakableObject( BCR_TPS_Cover a_object )
	{
		// Each cover is added to the breakable list at most once and is also registered as a
		// target; RemoveBreakableObject removes it from the target list only.
		if( m_breakableList.Find(a_object) == null ){
			m_breakableList.AddLast(a_object);
		}
		
		EntryTarget(a_object);
	}
	
	public void RemoveBreakableObject( BCR_TPS_Target a_target )
	{
		RemoveTarget( a_target );
	}

// ターゲット登録周りはここから

	public void EntryTarget( BCR_TPS_Target a_target )
	{
		// Duplicates are skipped by a linear Find, so each registration costs time proportional to
		// the list length.
		if( m_targetList.Find(a_target) == null ){
			m_targetList.AddLast(a_target);
		}

	}
	
	public void RemoveTarget( BCR_TPS_Target a_target )
	{
		m_targetList.Remove(a_target);
	}
	
	public LinkedList<BCR_TPS_Target> GetTargetList()
	{
		return m_targetList;
	}
	
	// 敵数0(ゲームクリア)になったとき呼ぶ
	private void GameClear( BCR_TPS_Enemy a_targetEnemy )
	{
		// Reached from ReportEnemyKill when the remaining enemy count drops to zero.
		StartStateGameClearDemo( a_targetEnemy );
	}

	// ゲーム終了前のオマケ
	private void ApplyGameClearBonus()
	{
	}
	
#endregion

#region 爆発関連

	// 爆発させる
	public void Explode( int a_explosionType, UnityEngine.Vector3 a_position, float a_explosionDuration, float a_explosionRadius, int a_damageMin, int a_damageMax, int a_impactMin, int a_impactMax, BCR_TPS_Target.DamageAttribute a_damageAttr )
	{
		// Forwards to the system along with the distance from the player to the blast centre. A
		// blast at (3, 0, 4) with the player at the origin passes 5.
		m_system.Explode(a_explosionType, a_position, a_explosionDuration, a_explosionRadius, a_damageMin, a_damageMax, a_impactMin, a_impactMax, (a_position - m_player.transform.position).magnitude, a_damageAttr );
	}
	
	// マズルフラッシュによるライティング
	public void MuzzleFlashLight( UnityEngine.Vector3 a_point )
	{
		m_system.MuzzleFlashLight( a_point );
	}

#endregion

#region メソッド_熱源フィルタ(サーモフィルタ)

	/// <summary>
	/// Must run before the system scene finishes loading, because that step applies this
	/// environment's scene settings.
	/// </summary>
	public void EntryEnviroment( BCR_TPS_Environment a_enviroment )
	{
		m_enviroment = a_enviroment;
		m_bulletMarkManager	= a_enviroment.GetBulletMarkManager();
	}

	public void BulletMark( UnityEngine.RaycastHit a_hitInfo )
	{
		// No marks are made until an environment with a mark manager is registered.
		if( m_bulletMarkManager == null ){
			return;
		}
		m_bulletMarkManager.Mark( a_hitInfo );
	}

#endregion

#region メソッド_レイキャスト/着弾地点や射線判定
	
	//-------------------------------------------------------------------------
	// レイキャストフィルタのテスト結果構造体。
	//-------------------------------------------------------------------------
	public struct RaycastResult {
		public 	BCR_TPS_Target.Attribute		targetType;
		public	BCR_TPS_Target					target;
		public UnityEngine.RaycastHit			hitInfo;
	}

	// レイキャスト拡張(BCR_TPS_Target.Attribute)
	public bool Raycast( UnityEngine.Ray a_ray, float a_distance, BCR_TPS_Target.Attribute a_attribute, TargetFilter a_targetFilter, out RaycastResult a_result )
	{
		// Casts against the Default layer only and keeps the nearest hit whose collider has a
		// BCR_TPS_Target that passes the filter. Include keeps targets with a_attribute, Exclude
		// keeps those without it. Returns whether a target was found, with its hit stored in
		// a_result.
		a_result = new RaycastResult();
		a_result.target = null;

		float dst = a_distance;
		
		// レイヤー選択
		int maskLayerBits = 1 << UnityEngine.LayerMask.NameToLayer("Default");	
		UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(a_ray, a_distance, maskLayerBits);	
		// ターゲットスキャン
		foreach( UnityEngine.RaycastHit hit in hits ){
			BCR_TPS_Target t = hit.collider.GetComponent<BCR_TPS_Target>();
			if( t == null ){
				continue;
			}

			// ターゲットタイプフィルタ
			if( a_attribute == BCR_TPS_Target.Attribute.Enemy ){
				// A request for the Enemy attribute skips every hit, so such a call returns false.
				continue;
			}
			
			// 射撃に関するフィルタ
			if( a_targetFilter == TargetFilter.Include ){
				if( t.IsIncludeAttribute(a_attribute) == false ){
					continue;
				}
			}
			 else if( a_targetFilter == TargetFilter.Exclude ){
				if( t.IsIncludeAttribute(a_attribute) == true ){
					continue;
				}
			}
			// 遠くならスキップ
			if( hit.distance < dst ){
				dst = hit.distance;
				a_result.hitInfo = hit;
				a_result.target = t;
			}
		}

		return a_result.target != null;
	}

	// レイキャスト拡張(1体の敵以外のコライダーとの衝突判定)
	public bool Raycast( UnityEngine.Ray a_ray, float a_distance, BCR_TPS_EnemySoldier enemy, bool bPath = true , bool bUseBigCollider = true )
	{
		// Tests whether the ray reaches one soldier first, skipping targets with the Player
		// attribute. With bPath false, every other hit counts, and the result is true only if the
		// nearest belongs to the soldier. With bPath true, hits on other targets are ignored and
		// only plain colliders or the soldier's own colliders count; a nearer plain collider
		// leaves target null, so the result is false.
		float dst = a_distance;
		BCR_TPS_Target target = null;
		
		// レイヤー選択
		int maskLayerBits = bUseBigCollider ?
					1 << UnityEngine.LayerMask.NameToLayer("BulletColider") | 1 << UnityEngine.LayerMask.NameToLayer("Default") :
					1 << UnityEngine.LayerMask.NameToLayer("Default") ;
		// With bUseBigCollider, the BulletColider layer is cast as well as Default.
		UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(a_ray, a_distance, maskLayerBits);	

		// ターゲットスキャン
		foreach( UnityEngine.RaycastHit hit in hits ){
			// プレイヤーに当たったらスキップ
			BCR_TPS_Target t = hit.collider.GetComponent<BCR_TPS_Target>();
			if( t != null && t.IsIncludeAttribute(BCR_TPS_Target.Attribute.Player) ){
				continue;
			}
			
			// 判定敵キャラ以外にコライダーが当たったとき、遠くならスキップ
			if( !bPath || t== null || enemy == t.GetRootTarget().GetComponent<BCR_TPS_EnemySoldier>())
			{
				if( dst > hit.distance ){
					dst = hit.distance;
					target = t;
				}
			}
		}

		if (bPath) {
			if (target != null) {	// 何かに当たって向こうが見えない
				return true;
			}
		} else {
			if (target != null && target.GetRootTarget().GetComponent<BCR_TPS_EnemySoldier>() == enemy) {
				return true;
			}
		}
		return false;
	}
	
	// 指定座標地面の高度計測
	// ほぼ無限に座標下方に向けてレイを発射、異常に遠い位置を返却してしまうのを防ぐため発見した中から一番高い地面のY座標を返却 
	public float MeasureGroundHeight( UnityEngine.Vector3 a_basePoint )
	{
		// Casts straight down from a_basePoint against every registered background target that is
		// ground and has a non-trigger collider, and returns the highest hit Y. Hits at 2.0 and
		// 5.5 return 5.5; no hit at all returns 0.
		UnityEngine.Ray ray = new UnityEngine.Ray( a_basePoint , UnityEngine.Vector3.down );
		UnityEngine.RaycastHit hit;

		float groundY = 0.0f;
		int foundCount = 0;
		
		foreach( BCR_TPS_Target t in m_targetList ){
			if( t.IsIncludeAttribute(BCR_TPS_Target.Attribute.Background) == false ){
				continue;
			}
			
			BCR_TPS_Background bg = t.GetRootTarget() as BCR_TPS_Background;
			if( bg == null ){
				continue;
			}
			
			if( bg.IsGround() == false ){
				continue;
			}
			
			UnityEngine.Collider col = t.collider;
			if( col == null ){
				continue;
			}
			if( col.isTrigger == true ){
				continue;
			}
			
			if( col.Raycast( ray , out hit , float.MaxValue ) == false ){
				continue;
			}
			
			// 一番高い地面まで取得する
			if( foundCount != 0 ){
				// After the first hit, a lower point is skipped; an equal or higher one replaces
				// groundY.
				if( hit.point.y >= groundY == false ){
					continue;
				}
			}
			groundY = hit.point.y;
			foundCount ++;
		}
		
		return groundY;
	}

#endregion

	/// <summary>
	/// Sweeps a sphere along the ray on the UI layer. It keeps the nearest hit whose target is not
	/// reported by IsIncludeAttribute(a_mask), so the mask excludes here.
	/// </summary>
	public bool SphereCast( UnityEngine.Ray a_ray, float a_radius, float a_distance, BCR_TPS_Target.Attribute a_mask, out RaycastResult a_result )
	{
		a_result = new RaycastResult();
		a_result.target = null;

		// レイヤー選択
		UnityEngine.RaycastHit[] hits = UnityEngine.Physics.SphereCastAll(a_ray, a_radius, a_distance, 1 << UnityEngine.LayerMask.NameToLayer("UI"));
		// ターゲットスキャン
		foreach( UnityEngine.RaycastHit hit in hits ){
			BCR_TPS_Target t = hit.collider.GetComponent<BCR_TPS_Target>();
			
			if( t == null || t.IsIncludeAttribute(a_mask) == true ){
				continue;
			}
			
			// 遠くならスキップ
			if( a_result.target == null || hit.distance < a_result.hitInfo.distance ){
				a_result.hitInfo = hit;
				a_result.target = t;
			}
		}

		return a_result.target != null;
	}

#region スコアボーナス(コンボアタック)

	// スコア取得
	public int GetScore()
	{
		return m_score;
	}

	// 3コンボに1回ボーナスが発生、 +10%ずつ増加
	public int ApplyComboBonus( int a_score , int a_comboCount )
	{
		// Integer division makes the rate step every 10 combos: 9 gives 1.0, 10 gives 1.1 and 25
		// gives 1.2, so 500 points at 25 combos become 600.
		float rate = 1f + (a_comboCount / 10) * 0.1f;
		return (int)( a_score * rate );
	}

	
	/// <summary>
	/// Returns a_score unchanged and leaves m_score alone; the one-argument overload is the one
	/// that adds.
	/// </summary>
	public int AddScore( int a_score, int a_killBonus )
	{
		return a_score;
	}

	// 加点
	public void AddScore( int a_score )
	{
		// Adds to the running total and refreshes the UI display.
		m_score += a_score;

		// UI
		m_ui.SetScore(m_score, false);
	}

	// 敵を倒したときのボーナス計算とコンボの発動をセットアップ
	public void ReportEnemyKill( BCR_TPS_Enemy a_enemy , int a_score , int a_killBonus, bool a_isBoss )
	{
		// The kill is counted for the result evaluation by gun type and boss flag. A gun type
		// outside the three cases records count type 0.
		int rslt_enemy_type = 0;
		switch( GetPlayerHand().GetGunType() )
		{
			case BCR_TPS_PlayerHand.DominatorType.paralyzer:
				if( a_isBoss ) rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_PARALYZER_BOSS;
				else           rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_PARALYZER;
				break;
			case BCR_TPS_PlayerHand.DominatorType.eliminator:
				if( a_isBoss ) rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_ELIMINATOR_BOSS;
				else           rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_ELIMINATOR;
				break;
			case BCR_TPS_PlayerHand.DominatorType.decomposer:
				if( a_isBoss ) rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_DECOMPOSER_BOSS;
				else           rslt_enemy_type = (int)PSY_ResultEvaluationCount.CountType.HIT_DECOMPOSER;
				break;
		}
		Singleton<MissionDataManager>.Instance.Core.CheckInstanceResultEvaluationCount().AddCount( (PSY_ResultEvaluationCount.CountType)rslt_enemy_type , 1 );

		// A kill after the window closes opens a new window of MultiKillAcceptTime (1 second) and
		// resets the counts. Kills at 10.0, 10.4 and 10.8 give counts 1, 2 and 3, a double then a
		// triple; a kill at 11.2 starts over at 1.
		if( BCR_TPS_Time.GetTime() > m_multiKillEndTime )
		{
			m_multiKillCount = 0;
			m_noticedMultiKillCount = 0;
			m_multiKillEndTime = BCR_TPS_Time.GetTime() + MultiKillAcceptTime;
		}
		m_multiKillCount ++;
		BCR_TPS_UIBonusIcon.BonusType bonusType = BCR_TPS_UIBonusIcon.BonusType.None;
		
		// Each new count is announced once. 2 sets bit 10 of the kill bonus, 3 sets bit 11, and 4
		// or more sets bit 12; a single kill adds no bit.
		if( m_multiKillCount > m_noticedMultiKillCount )
		{
			if( m_multiKillCount >= 4 )
			{
				bonusType = BCR_TPS_UIBonusIcon.BonusType.MultiKill;
				a_killBonus |= ( 1 << 12 );
			}
			else if( m_multiKillCount >= 3 )
			{
				bonusType = BCR_TPS_UIBonusIcon.BonusType.TripleKill;
				a_killBonus |= ( 1 << 11 );
			}
			else if( m_multiKillCount >= 2 )
			{
				bonusType = BCR_TPS_UIBonusIcon.BonusType.DoubleKill;
				a_killBonus |= ( 1 << 10 );
			}
			m_noticedMultiKillCount = m_multiKillCount;
		}
		
		// ボーナス表示位置
		UnityEngine.Vector3 target = a_enemy.GetLockOnPosition() + new UnityEngine.Vector3(0f,1f,0f);
		m_system.PopupEnemyKillBonus(target , a_killBonus , bonusType);

		// Each reported kill lowers the count taken from the stage's enemies that are neither tank
		// nor helicopter. At zero, the menu is locked, the clear demo starts and the countdown
		// freezes.
		m_enemyNum --;
		if( m_enemyNum <= 0 )
		{
			m_ui.SetMenuButtonCollider( false );
			
			// 敵数0はゲームクリア
			GameClear(a_enemy);
			m_isPauseLimitTimer = true;
		}
	}
		
	public void ReportPropsDestruction( BCR_TPS_Cover a_props, int a_score )
	{
	}
	
	// コンボカウント加算
	private void AddCombo()
	{
	}
	
	/// <summary>
	/// While a window is open (end time not 0), the UI gets the remaining share of
	/// ComboAcceptDuration: 4 of 10 seconds left shows 0.4. On expiry, the combo count and the UI
	/// are reset.
	/// </summary>
	private void UpdateComboSystem()
	{
		if( m_comboAcceptEndTime == 0.0f ){
			return;
		}
		
		if( BCR_TPS_Time.GetTime() < m_comboAcceptEndTime ){
			m_ui.SetComboEffectiveTime((m_comboAcceptEndTime - BCR_TPS_Time.GetTime()) / ComboAcceptDuration );
		} else {
			m_comboAcceptEndTime = 0.0f;
			m_comboCount = 0;
			m_ui.ResetCombo();
		}
	}

#endregion

#region スコアボーナス(被弾)

	// コンボペナルティ(被ダメ)
	public void ReportPlayerDamage( int a_damage , BCR_TPS_WeaponHoldType gunType )
	{
		// Damage cuts 2 seconds off the combo window. With no window open, the end time becomes
		// -2, which UpdateComboSystem treats as expired and resets to 0 on its next run in
		// Playable.
		m_comboAcceptEndTime -= ComboEffectivePenaltyTime;	
		
		// 警告表示
		m_system.PopupDamageEffect(gunType);
	}

	// 敵の画面表示
	public void ReportEnemyDamage( int a_damage, UnityEngine.Vector3 a_position , bool a_isAttenuation )
	{
		m_system.PopupDamage(a_damage , a_position , a_isAttenuation , m_hand.GetGunType() );
	}

#endregion



	// 特別な表現
#region バレットタイム

	// 銃のリロードのを強調するアクション
	public void PlayReloadUIAction() 
	{
		m_ui.FlickReloadPanel();
	}
	
	// バレットタイム
	public void BulletTime( float a_duration )
	{
		// Game time slows to a tenth. The end is scheduled on the real-time clock, so the slowdown
		// lasts a_duration real seconds; a second call restarts the window.
		BCR_TPS_Time.SetTimeScale(0.1f);
		m_bulletTimeEndTime = BCR_TPS_Time.GetRealTime() + a_duration;
	}

	private void UpdateBulletTime()
	{
		// A value of 0 means no bullet time is active. Once real time passes the end, the scale
		// returns to 1 and the marker is cleared.
		if( m_bulletTimeEndTime == 0.0f ){
			return;
		}
		if( BCR_TPS_Time.GetRealTime() < m_bulletTimeEndTime ){
			return;
		}
		m_bulletTimeEndTime = 0.0f;
		BCR_TPS_Time.SetTimeScale(1.0f);
	}
	
#endregion

#region メソッド_レーザー発射音

	private void SetupFireAudioSource()
	{
		m_fireSourceList = new LinkedList<BCR_TPS_FireSource>();
		m_fireAudioObject = null;
	}

	private void CleanupFireAudioSource()
	{
		m_fireSourceList = null;
		m_fireAudioObject = null;
	}

	public void StopFireAudioSource()
	{
		if( m_fireAudioObject != null ){
			m_fireAudioObject.Stop ();
			m_fireAudioObject = null;
		}
	}

	private void UpdateFireAudioSourcePosition()
	{
		// Moves the shared fire audio object to the registered fire source nearest the player. On
		// equal distances, the later source in the list wins because of <=.
		if( m_fireAudioObject == null ){
			return;
		}

		LinkedListNode<BCR_TPS_FireSource> node = m_fireSourceList.First;
		if( node == null ){
			return;
		}
		// 近い銃声を前にもってくる
		UnityEngine.Vector3 playerPosition = m_player.transform.position;
		UnityEngine.Vector3 fireSourcePosition = node.Value.transform.position;
		float minDist = (node.Value.transform.position - playerPosition).magnitude;
		node = node.Next;
		while( node != null ){
			float dist = (node.Value.transform.position - playerPosition).magnitude;
			if( dist <= minDist ){
				minDist = dist;
				fireSourcePosition = node.Value.transform.position;
			}
			node = node.Next;
		}
		m_fireAudioObject.transform.position = fireSourcePosition;
	}
	
	public void AddFireAudioSource( BCR_TPS_FireSource a_fireSource )
	{
		// Fire sources are accepted only during Playable, so none are heard in other states.
		if( m_state != State.Playable ){	// ゲーム中以外は無音
			return;
		}
		
		m_fireSourceList.AddLast( a_fireSource );
	}

	public void RemoveFireAudioSource( BCR_TPS_FireSource a_fireSource )
	{
		m_fireSourceList.Remove( a_fireSource );
	}

#endregion

#region メソッド_ライフ(HP)表示

	public BCR_TPS_UILife GetPlayerLifeGauge()
	{
		return m_system.GetPlayerLifeGauge();
	}
	
	public BCR_TPS_UILife CreateLifeGauge( bool a_isBoss  )
	{
		return m_system.CreateLifeGauge( a_isBoss );
	}


	public BCR_TPS_UIAttackSign CreateAttackSign()
	{
		return m_system.CreateAttackSign();
	}

#endregion	// メソッド_ライフ(HP)表示

	public bool IsTutorial()
	{
		return false;
	}


#region メソッド_ガンキックからのくず壊れ

	// 魔が弾を撃ち終わったら余分なくずを巻き戻して整える
	public void ClearBreakParts()
	{
		// The world camera's frustum planes are computed once and handed to every registered cover
		// for clearing its break parts.
		UnityEngine.Camera cam = BCR_TPS_Camera.GetWorldCamera();
		UnityEngine.Plane[] planes = UnityEngine.GeometryUtility.CalculateFrustumPlanes(cam);
		
		foreach( BCR_TPS_Cover cover in m_breakableList ){
			cover.ClearBreakParts(planes);
		}
	}

#endregion

#region メソッド_スコープ関連

	public BCR_TPS_UISight GetSight()
	{
		return m_system.GetSight();
	}
	// スコープを有効にする
	public void SetScopeEnable( bool a_isEnable )
	{
		m_system.SetScopeEnable( a_isEnable );
	}

#endregion

#region メソッド_暗視フィルター

	public void SetNightVisionEnable( bool a_isEnable )
	{
		m_system.SetNightVisionEnable( a_isEnable );
	}

#endregion

#region リザルト評価

	/// <summary>
	/// Walks the rewards in order up to the first score above a_score, counting each passed reward
	/// as a normal or rare pack. The share passed sets the rating: over 75% Good, under 25% Bad,
	/// otherwise Normal. Rewards at 100, 200, 300 and 400 with a score of 250 pass 2, a ratio of
	/// 0.5, giving Normal. An empty list gives Normal with no packs.
	/// </summary>
	public void GetMissionPlayResult( int a_score, out BCR_TPS_MissionPlayEvaluation a_evaluation, out int a_normalCardPackCount, out int a_rareCardPackCount ) {
		a_evaluation = BCR_TPS_MissionPlayEvaluation.Normal;
		a_normalCardPackCount = 0;
		a_rareCardPackCount = 0;
		List<BCR_TPS_Reward> rewards = BCR_TPS_Database.GetRewardList();
		if (rewards.Count > 0) {
			// 達したスコアより高くない報酬値の数;
			int i;
			for (i = 0; i < rewards.Count; i++) {
				if (a_score < rewards[i].score) {
					break;
				}
				if (rewards[i].rare == 0) {
					a_normalCardPackCount++;
				} else {
					a_rareCardPackCount++;
				}
			}
			float ratio = (float)i / rewards.Count;
			if (ratio > 0.75f) {
				a_evaluation = BCR_TPS_MissionPlayEvaluation.Good;
			} else if (ratio < 0.25f) {
				a_evaluation = BCR_TPS_MissionPlayEvaluation.Bad;
			}
		}
	}
	

#endregion

	/// <summary>
	/// Gates ShootingPlayer and AdjustSightPlayer.
	/// </summary>
	public void SetPlayerAttackEnable( bool a_isEnable )
	{
		m_isPlayerAttackEnable = a_isEnable;
	}
	
	public void SetPlayerMoveEnable( bool a_isEnable )
	{
		m_isPlayerMoveEnable = a_isEnable;
	}
	
	// ゲームクリアボーナスの告知
	public void NoticeGameClearBonus()
	{
		ApplyGameClearBonus();
	}
	
	/// <summary>
	/// Both the fixed score and the finished bonus notice are required.
	/// </summary>
	public bool IsGameClearBonusNoticeEnd()
	{
		if( m_ui.IsScoreFixed() == false ){
			return false;
		}

		if( m_ui.IsPlayBonusNoticeEnd() == false ){
			return false;
		}
		
		return true;
	}

#region	カメラ演出
	
	/// <summary>
	/// Hides the UI and pauses enemies. While set, UpdateStatePlayable still runs the stage script
	/// but skips controls, combo, zone guide and auto-aim. EndDemo reverses all three steps.
	/// </summary>
	public void StartDemo()
	{
		m_isDemoEnable = true;

		m_ui.SetActive( false );
		PauseEnemy(true , null , false );
	}
	
	public void EndDemo()
	{
		m_isDemoEnable = false;

		m_ui.SetActive( true );
		PauseEnemy(false , null , false );
	}

	public void SwitchCamera( UnityEngine.Camera a_camera, float a_interpolationTime )
	{
		BCR_TPS_Camera.SwitchCamera(a_camera, a_interpolationTime);
	}
#endregion

	// ターゲットイベントリスナ登録
	public delegate bool PlayerMoveEndCallback( BCR_TPS_PathNode a_node );	// trueで登録消去
	
	/// <summary>
	/// A callback stays registered until it returns true for an arrival.
	/// </summary>
	public void AddPlayerArrivesNodeCallback( PlayerMoveEndCallback a_callback )
	{
		m_playerArrivesNodeCallbackList.AddLast( a_callback );
	}

	public void ReportPlayerArrivesNode( BCR_TPS_PathNode a_pathNode )
	{
		// The next node is saved before each callback runs, so the current one can be removed
		// without breaking the walk.
		LinkedListNode<PlayerMoveEndCallback> node = m_playerArrivesNodeCallbackList.First; 
		while( node != null ){
			LinkedListNode<PlayerMoveEndCallback> next = node.Next;
			if( node.Value( a_pathNode ) == true ){
				m_playerArrivesNodeCallbackList.Remove(node);
			}
			node = next;
		}
	}
	
	public delegate bool EnemyMoveEndCallback( BCR_TPS_PathNode a_node );	// trueで登録消去

	public void AddEnemyArrivesNodeCallback( EnemyMoveEndCallback a_callback )
	{
		m_enemyArrivesNodeCallbackList.AddLast( a_callback );
	}

	public void ReportEnemyArrivesNode( BCR_TPS_PathNode a_pathNode )
	{
		// Same walk as for the player, over the enemy callback list.
		LinkedListNode<EnemyMoveEndCallback> node = m_enemyArrivesNodeCallbackList.First; 
		while( node != null ){
			LinkedListNode<EnemyMoveEndCallback> next = node.Next;
			if( node.Value( a_pathNode ) == true ){
				m_enemyArrivesNodeCallbackList.Remove(node);
			}
			node = next;
		}
	}

	public void StartScan( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.StartScan( i_Enemy );
	}

	public void ChangeTarget( BCR_TPS_Enemy i_Enemy )
	{
	}
	public void DispTapTarget( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.DispTapTarget( i_Enemy );
	}
	public void CloseTapTarget( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.CloseTapTarget( i_Enemy );
	}

	public void SetTapTarget( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.SetTapTarget( i_Enemy );
	}

	public void SetTimeGauge( BCR_TPS_Enemy i_Enemy , float i_gaugeTime , float i_reloadTime)
	{
		m_ui.SetTimeGauge( i_Enemy, i_gaugeTime, i_reloadTime );
	}

	public void StartTimeGauge( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.StartTimeGauge( i_Enemy );
	}
	public void ResetTimeGauge( BCR_TPS_Enemy i_Enemy )
	{
		m_ui.ResetTimeGauge( i_Enemy );
	}

	public void SetEnemyCrimeCoefficient( BCR_TPS_Enemy i_Enemy ,  float i_Crime)
	{
		m_ui.SetEnemyCrimeCoefficient( i_Enemy, i_Crime );
	}

	public void SetEnemyAccuracy( BCR_TPS_Enemy i_Enemy ,  float i_Accuracy )
	{
		m_ui.SetEnemyAccuracy( i_Enemy, i_Accuracy );
	}

	/// <summary>
	/// Sends life to the UI as a 0..1 share, so 25 of 100 gives 0.25. A zero maximum is ignored to
	/// avoid dividing by zero.
	/// </summary>
	public void SetLife( int i_Life, int i_MaxLife )
	{
		if (i_MaxLife == 0) {
			return;
		}
		float f = (float)i_Life / (float)i_MaxLife;
		m_ui.SetPlayerLife( f );
	}

	public void UpdateLife( int i_Life, int i_MaxLife )
	{
		SetLife( i_Life, i_MaxLife );
	}

	public void LockDominator()
	{
		m_ui.LockDominator();
	}
	
	public void UnlockDominator( float i_Crime )
	{
		m_ui.UnlockDominator(i_Crime);
	}

	public void SetDecorationAnalyze()
	{
		m_ui.SetDecoration(UIBattlePlayer.eDecoration.ANALYZE);
	}

	public void SetDecorationSearch()
	{
		m_ui.SetDecoration(UIBattlePlayer.eDecoration.SEARCH);
	}

	public void ShootDominator( UIBattlePlayer.eDominator i_Dominator )
	{
		m_ui.ShootDominator( i_Dominator );
	}

	public void OpenSupportMessage( PSY_SupportMessage.MessageState state )
	{
		// The support character ID is turned into an index. GetMessage may change that index and
		// the result flag, and it returns the text plus an int that is passed on to the UI.
		int character = PSY_CommonUtility.SafeCharacterIdToIndex( Singleton<MissionDataManager>.Instance.Core.SupportCharacterId );
		int text		= 0;
		bool result	= false;
		string tex = m_supportMessage.GetMessage( state , out text , ref character , ref result );
		m_ui.OpenSupportMessage( tex , text , result , character );
	}

	public void OpenSupportMessage( PSY_SupportMessage.MessageState state , float i_DispTime )
	{
		int character = PSY_CommonUtility.SafeCharacterIdToIndex( Singleton<MissionDataManager>.Instance.Core.SupportCharacterId );
		int text		= 0;
		bool result	= false;
		string tex = m_supportMessage.GetMessage( state , out text , ref character , ref result );
		m_ui.OpenSupportMessage( tex , text , i_DispTime , result , character );
	}

	public void CloseSupportMessage()
	{
		m_ui.CloseSupportMessage();
	}

	public void OpenHitMessage()
	{
		// Picks the hit message for the current gun type; any other type shows nothing.
		switch( GetPlayerHand().GetGunType() )
		{
			case BCR_TPS_PlayerHand.DominatorType.paralyzer:
				OpenSupportMessage( PSY_SupportMessage.MessageState.SHOT_HIT_PRR );
				break;
			case BCR_TPS_PlayerHand.DominatorType.eliminator:
				OpenSupportMessage( PSY_SupportMessage.MessageState.SHOT_HIT_ELM );
				break;
			case BCR_TPS_PlayerHand.DominatorType.decomposer:
				OpenSupportMessage( PSY_SupportMessage.MessageState.SHOT_HIT_DCP );
				break;
		}
	}

	public void OpenShotMissMessage()
	{
		m_ui.OpenShotMissMessage();
	}


	/// <summary>
	/// True if any stop condition holds: no enemies left, player dead, game over, retired, or the
	/// start wait flag not yet set.
	/// </summary>
	public bool IsStopTimer()
	{
		if( m_enemyNum <= 0 )
			return true;

		if( m_player.IsDead() == true )
			return true;

		if( IsGameOver() == true )
			return true;

		if( IsRetire() == true )
			return true;

		if( animationWaiteTimeFlag == false )
			return true;

		return false;
	}
	
	public bool CanShoot()
	{
		if( m_hand.CanShoot() == false){
			return false;
		}
		
		if( m_player.IsAttack() == true){
			return false;
		}
		
		return true;
	}
	
	public static void DebugGameClear( BCR_TPS_MissionPlayEvaluation a_missionPlayEvaluation )
	{
	}

	public void SetAimPoint(UnityEngine.Vector3 a_aimPoint)
	{
		if (m_hand != null) {
			m_hand.SetAimPoint(a_aimPoint);
		}
	}

	// アイテム使用
	public void StartStateUseSubItem()
	{
		//　敵を止める
		PauseEnemy( true, null, true );
		//  自機を止める
		PauseGame( true );
		
		// 使っちゃう
		m_ui.OpenSupplyGunEnergyWindow2();
		// Voluntary use of the gun energy item. Enemies and the clock are paused, the second
		// supply window opens, and UpdateStateUseCheck handles the answer.
		SetState(State.UseCheck);
	}
	
	public void StartFighting( BCR_TPS_EnemySoldier in_enemy)
	{
		m_ui.StartFighting( in_enemy );
	}
	public void SetFightingEnemyHP( BCR_TPS_EnemySoldier in_enemy)
	{
		m_ui.SetFightingEnemyHP( in_enemy );
	}
	public void EndFighting()
	{
		m_ui.EndFighting();
	}
	
	public void SetNextMap() {
		m_ui.SetNextMap();
	}
	
	public float getScanTime()
	{
		return m_system.getScanTime();
	}
	
	public float getCriticalDownTime()
	{
		return m_system.getCriticalDownTime();
	}

	/// <summary>
	/// True only while waiting for the network after an item choice.
	/// </summary>
	public bool IsItemUse() {
		return m_state == State.NetworkWait;
	}

	/// <summary>
	/// UpdateStateNetworkWait acts on this at its next run; a_giveup_flag chooses the fallback
	/// branch.
	/// </summary>
	public void NetworkEnd( bool a_giveup_flag )
	{
		m_NetworkEndFlag = true;
		m_GiveupFlag = a_giveup_flag;
	}

	/// <summary>
	/// Clears the end flag so that an earlier NetworkEnd cannot release this wait. m_nextState and
	/// the window type decide where to go afterwards.
	/// </summary>
	private void SetStateNetworkWait( State a_state, eWindowType a_window_type ){
		SetState( State.NetworkWait );
		m_nextState = a_state;
		m_window_type = a_window_type;
		m_NetworkEndFlag = false;
	}

	/// <summary>
	/// On Done1, the out-of-ammo path, giving up leads to game over. On Done2, voluntary use,
	/// giving up returns to GameContinue without recharging. Otherwise the matching done window
	/// opens, and m_nextState waits for it to close.
	/// </summary>
	private void UpdateStateNetworkWait() {
		if( !m_NetworkEndFlag ){
			return;
		}
		
		if( m_window_type == eWindowType.Done1 )
		{
			if( m_GiveupFlag )
			{
				PauseGame(false);
				StartStateGameOverDemoDelay();
				return;
			}
			
			m_ui.OpenUseItemDone1Window();
		}
		else
		{
			if( m_GiveupFlag )
			{
				PauseGame(false);
				SetState( State.GameContinue );
				return;
			}
			
			m_ui.OpenUseItemDone2Window();
		}

		SetState( m_nextState );
	}
	
	/// <summary>
	/// True if any instance with this name, active or not, is scanned and has a crime coefficient
	/// at or above triggerValue.
	/// </summary>
	public bool IsScanedEnemy( string in_enemyName, int triggerValue )
	{
		foreach( KeyValuePair< int , Enemy > pair in m_enemyTable ){
			for( int i = 0; i < pair.Value.pool.Count; i++ ){
				BCR_TPS_Enemy enemyObj = pair.Value.pool.GetComponent(i);
				
				if( enemyObj.GetEnemyName() == in_enemyName && 
					enemyObj.isScaned() && enemyObj.getCurrentCrimeCoefficent() >= triggerValue ){
					return true;
				}
			}
		}
		
		return false;
	}
	/// <summary>
	/// Checks every pooled instance, including ones that were never activated.
	/// </summary>
	public bool IsAllEnemyDead()
	{
		foreach( KeyValuePair< int , Enemy > pair in m_enemyTable ){
			for( int i = 0; i < pair.Value.pool.Count; i++ ){
				BCR_TPS_Enemy enemyObj = pair.Value.pool.GetComponent(i);
				
				if( !enemyObj.IsDead() )
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public bool IsOutOfBullet()
	{
		return m_hand.IsOutOfBullet();
	}

#region シーンマスク
	
	public void SceneMaskFadeOut( float FadeTime )
	{
		m_ui.SceneMaskFadeOut( FadeTime );
	}

	public void SceneMaskFadeIn( float FadeTime )
	{
		m_ui.SceneMaskFadeIn( FadeTime );
	}
	
	public bool IsSceneMaskFade()
	{
		return m_ui.IsSceneMaskFade();
	}

#endregion

	//ユニティちゃんデモ用調整_xy用
	public void ResetPlayerHand()
	{
		m_player.ResetHand();
	}

	//ユニティちゃんデモ用調整_xy用
	public void GameOverUI()
	{
		m_ui.GameOverUI();
	}
	/// <summary>
	/// デモの通信を辞める
	/// </summary>
	public void DemoEnd()
	{
		// Ends network use in both the clear and the game-over demo, whichever is running.
		PSY_GameClearDemo d = m_system.GetGameClearDemo();
		d.NetworkEnd();
		PSY_GameOverDemo p = m_system.GetGameOverDemo();
		p.NetworkEnd();
	}
		
	// ターゲットリストへ参加したら、このリストに追加
	private LinkedList<BCR_TPS_Target>	m_targetList = new LinkedList<BCR_TPS_Target>();
	
	// 壊れるオブジェクト管理リスト。ガンキック実行後にクリアする。カバー有効性切り替え時の再スキャン高速化のため。
	private LinkedList<BCR_TPS_Cover>	m_breakableList = new LinkedList<BCR_TPS_Cover>();

	/// <summary>
	/// Starts true, so the countdown does not run until SetMissionTime clears it.
	/// </summary>
	private bool						m_isPauseLimitTimer = true;
	
	/// <summary>
	/// Read by the shooting, sight-adjust and movement methods; both start enabled.
	/// </summary>
	private bool						m_isPlayerAttackEnable = true;
	private bool						m_isPlayerMoveEnable = true;

	// ナビゲーション
	private LinkedList<PlayerMoveEndCallback>	m_playerArrivesNodeCallbackList = new LinkedList<PlayerMoveEndCallback>();
	/// <summary>
	/// Filled by AddEnemyArrivesNodeCallback and drained as callbacks return true.
	/// </summary>
	private LinkedList<EnemyMoveEndCallback>	m_enemyArrivesNodeCallbackList = new LinkedList<EnemyMoveEndCallback>();

	/// <summary>
	/// The tutorial type is BATTLE_FIGHT1 offset by index; if that tutorial is no longer needed,
	/// nothing happens. With delay 0, the clock pauses at once. Otherwise the UI is given the
	/// delay. Either way, touch limit object 0 is activated.
	/// </summary>
	public void StartBattleTutorial(int index, int delay = 0)
	{
		//牽制チュートリアルのみ
		TutorialType tutorialIndex = (TutorialType)TutorialType.BATTLE_FIGHT1 + index;
		if( Singleton<TutorialDataManager>.Instance.IsNeedTutorial( tutorialIndex ) == false )
		{
			return;
		}
		m_ui.StartBattleTutorial( (BCR_TPS_UI.BattleTutoId)index, delay );

		if( delay == 0 )
		{
			PauseGame(true);
		}
		TouchLimitManager.Instance.SetActiveSpecifiedTouchLimitObject(0);
	}

	/// <summary>
	/// This is not a pure query. Whenever the UI reports the tutorial finished, it records the
	/// tutorial flag and unpauses the clock on each call.
	/// </summary>
	public bool IsBattleTutorialEnd()
	{
		if( m_ui.IsTutorialEnd() )
		{
			TutorialType tutorialIndex =  TutorialType.BATTLE_FIGHT1 + m_ui.TutorialIndex;
			
			Singleton<TutorialDataManager>.Instance.AddTutorialFlag( tutorialIndex );
			
			PauseGame(false);
			
			return true;
		}
		
		return false;
	}
	

	/// <summary>
	/// Damage is taken only in Playable and during the out-of-ammo delay.
	/// </summary>
	public bool IsTakeDamage()
	{
		if( m_state == State.Playable || m_state == State.OutofAmmoDemoDelay )
		return true;
	
		return false;
	}

#region 定数補完
		
	/// <summary>
	/// Used both for the player's starting HP and as the continue cost.
	/// </summary>
	private const int PLAYERMAXHP = 100;
		
	/// <summary>
	/// Length of the window in which kills count toward a double, triple or multi kill.
	/// </summary>
	private const float MultiKillAcceptTime = 1.0f;
		
	/// <summary>
	/// The audio fade length and the wait before GameOver share this value, so they end together.
	/// </summary>
	private const float GameExitFadeOutTime = 3.0f;
	private const float GameOverDemoStartDelayTime = 2.0f;
	private const float OutofAmmoDemoStartDelayTime = 2.0f;	
	// ゲームクリア時のボーナス告知
	private const float GameClearBonusNoticeDelayInterval	= 0.5f;
	private const float GameClearBonusNoticeDisplayTime		= 3.0f;

	/// <summary>
	/// Both the combo window length and the divisor for the UI's remaining-time share.
	/// </summary>
	private const float ComboAcceptDuration = 10.0f;	// テストで10秒にしておいた。本来は1
	private const float ComboEffectivePenaltyTime = 2.0f;
#endregion
	
		
#region 状態FSM

	public enum TargetFilter
	{
		Include,		// 含める
		Exclude,		// 含めない
	}
	/// <summary>
	/// The order matters: values index m_stateUpdateFuncTable, and Max sizes it. A new state needs
	/// an entry before Max and a delegate in _Initialize.
	/// </summary>
	private enum State {
		Init = 0,					// 初期化
		Prepare,
		ParamListLoad,
		WaitSetup,
		BGLoad,						// 背景ロード
		SystemLoad,					// システム系ロード(ヒット正エフェクトなど)
		FirstDomiVoiceLoad,			// 初回だけの戦闘系音声のロード
		SoundLoad,					// 戦闘系音声ロード
		StageLoad,					// ステージロード
		AssetLoad,					// アセットロード
		AssetSetup,					// アセットセットアップ
		Ready,						// スタートボタン待ち
		GameStartDemo,				// ゲームスタートデモ
		Playable,					// プレイヤー操作可
		GameClearDemo,				// ゲームクリアデモ
		GameClear,					// ゲームクリア
		GameOverDemoDelay,			// ゲームオーバーデモオーダー
		GameOverDemo,				// ゲームオーバーデモ
		GameOver,					// ゲームオーバー
		OutofAmmoDemoDelay,			// エネルギー切れオーダー
		OutofAmmoDemo,				// エネルギー切れデモ
		UseEnergy,					// エネルギー消費
		BuyEnergy,					// エネルギー購入
		UseCheck,					// エネルギー使用確認
		UseResult,					// エネルギー使用結果
		OutofAmmo,					// エネルギー切れ
		Negotiation,				// 交渉
		GameContinue,				// コンテニュー
		WindowPopup,				// ダイアログポップアップ開始
		Pause,						// ポーズ
		Delay,						// ディレイ
		NetworkWait,				// 通信待ち
		Max,
	};
	
	
	private delegate void StateUpdateFunc();

	// 各状態で呼ぶ関数テーブル
	private StateUpdateFunc[]		m_stateUpdateFuncTable;

	private State					m_state;
	/// <summary>
	/// Set only when the pause menu opens; ClosePauseMenu returns here when it was not Playable.
	/// </summary>
	private State					m_back_state;
	private float					m_stateStartTime;
	
	private float					m_missionStartTime;
	
	/// <summary>
	/// Destination shared by the Delay and NetworkWait states.
	/// </summary>
	private State					m_nextState;

#endregion
	
	// アセットリクエスト
	private OBMEREX_SceneRequest		m_bgSceneRequest;
	private OBMEREX_SceneRequest		m_systemSceneRequest;
	private OBMEREX_SceneRequest		m_resultSceneRequest;
	private OBMEREX_SceneRequest		m_stageSceneRequest;
	
	private OBMEREX_AssetRequest		m_domivoice1;
	private OBMEREX_AssetRequest[]		m_soundRequest;
	private OBMEREX_AssetRequest		m_paramListRequest;

	private BCR_TPS_System						m_system;
	private BCR_TPS_UI							m_ui;

	private BCR_TPS_Stage						m_stage;
	private BCR_TPS_Player						m_player;
	private BCR_TPS_PlayerHand					m_hand;
	/// <summary>
	/// Maps stage enemy names to enemy IDs, and several names may share one ID.
	/// </summary>
	private Dictionary<string,int>				m_enemyEntryTable;		// 出現する敵ID
	/// <summary>
	/// One record per distinct enemy ID, created in StartStateAssetLoad; the enemy methods need it
	/// to exist.
	/// </summary>
	private Dictionary<int,Enemy>				m_enemyTable;
	private int									m_startScriptIndex = 0;
	
	private PSY_SupportMessage					m_supportMessage;
	
	/// <summary>
	/// Loads counted at the start of AssetLoad and AssetSetup, the denominator for section
	/// progress.
	/// </summary>
	private int									m_sectionAssetRequestNum;
	private float								m_stateDelayTime;
	private int									m_score;
	
	private int									m_multiKillCount;
	private int									m_noticedMultiKillCount;
	private float								m_multiKillEndTime;
	
	private bool								m_isRetire=false;
	
	/// <summary>
	/// Seconds left on the countdown, kept within 0 and the database limit.
	/// </summary>
	private float								m_limitTime;

	/// <summary>
	/// Kills still needed to clear; at zero or below, the clear demo starts and IsStopTimer reports
	/// true.
	/// </summary>
	private int									m_enemyNum;
	private PopupWindowCallback					m_popupWindowOkCallback;
	private PopupWindowCallback					m_popupWindowCancelCallback;
	
#region リスナーと音周り
	/// <summary>
	/// False from the start demo until one of the two coroutines sets it; IsStopTimer reports true
	/// meanwhile.
	/// </summary>
	private bool			animationWaiteTimeFlag = false;
	
	/// <summary>
	/// Coroutine that sets the flag after time seconds, without restarting the mission clock as
	/// StartOpenSupportMessage does.
	/// </summary>
	public System.Collections.IEnumerator WaitTimeFlag(float time)
	{
		yield return new UnityEngine.WaitForSeconds(time);
		
		animationWaiteTimeFlag = true;
	}
#endregion


	// 透過フィルタ(停止コマンド)
	private BCR_TPS_Environment					m_enviroment;
	private BCR_TPS_BulletMarkManager			m_bulletMarkManager;

	// スコア
	private int									m_comboCount;
	/// <summary>
	/// 0 means no combo window is open; a negative value counts as expired.
	/// </summary>
	private float								m_comboAcceptEndTime;
	
	// バレットタイム
	private float								m_bulletTimeEndTime;

	// 足音SE再生に最も近いオブジェクトから再生する
	private LinkedList<BCR_TPS_FireSource>		m_fireSourceList;
	private AudioObject							m_fireAudioObject;

	private bool								m_isDemoEnable;

	// 通信待ち状態の追加
	// ここから
	bool									m_NetworkEndFlag;
	bool									m_GiveupFlag;
	eWindowType								m_window_type;
	/// <summary>
	/// Done1 marks the out-of-ammo path and Done2 the voluntary item use; the value picks which
	/// done window UpdateStateNetworkWait opens and what giving up leads to.
	/// </summary>
	enum eWindowType
	{
		None,
		Done1,
		Done2,
	}
	// ここまで

}
