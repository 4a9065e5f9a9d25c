/*
 * Plays the game-clear cutscene as a small state machine that advances each time its owner calls
 * Update. Setup must run first, because it fetches the manager and creates the camera pivot that
 * later phases reuse. Start, or DebugStart when there is no enemy, slows time to 0.2 and tweens
 * the world camera toward a point short of the target, then enters EnemyFocus. When that tween
 * ends, the screen is captured and a 0.5-second break follows. StartPlayerFocus then restores
 * time, places the player and orbits the camera around them, and IsEnd turns true once the bonus
 * notice and the orbit are done.
 */
using UnityEngine;

public class BCR_TPS_GameClearDemo {
	// Constants
	private const float CameraEnemyFocusTime		= 2.0f;		//!< カメラが敵にフォーカスを合わせる時間
	private const float CameraRotationTime		= 3.0f;		//!< カメラがプレイヤーの周りを回転する時間
	private const float ScreenBreakDelayTime		= 0.5f;		//!< スクリーン割り開始から、プレイヤーにフォーカスを合わせるまでの時間
	/// <summary>
	/// The pivot starts at this 45-degree yaw relative to the player, then turns to
	/// CameraToRotation over CameraRotationTime, which swings the camera around the player.
	/// </summary>
	private static readonly Quaternion CameraFromRotation	= Quaternion.Euler( 0.0f, 45.0f, 0.0f );//!< カメラの参照姿勢
	private static readonly Quaternion CameraToRotation	= Quaternion.Euler( 0.0f, 0.0f, 0.0f );//!< カメラの参照姿勢


	// Types
	private enum State {
		EnemyFocus,
		ScreenCapture,
		ScreenBreak,
		PlayerFocus,
		End,
	}


	// Variables
	//	State
	private State				m_state;
	/// <summary>
	/// Seconds since the last SetState, summed in Update from BCR_TPS_Time.GetRealDeltaTime. Only
	/// the ScreenBreak state reads it.
	/// </summary>
	private float				m_stateTimer;

	private BCR_TPS_Manager		m_manager;			//!< ゲームマネージャ
	private Camera				m_camera;			//!< カメラ
	private GameObject			m_cameraPivot;		//!< カメラのピボット
	private BCR_TPS_Player		m_player;			//!< ゲーム終了時のプレイヤー
	private BCR_TPS_Enemy		m_enemy;			//!< ゲーム終了させた敵
	private Transform			m_playerGameClearLocator;//!< ゲーム終了画面のプレイヤーの配置ロケータ
	private BCR_TPS_Tween		m_cameraTween;		//!< カメラのトゥイーン
	private BCR_TPS_Tween		m_cameraPivotTween;	//!< カメラピボットのトゥイーン
	private BCR_TPS_MissionPlayEvaluation m_missionPlayEvaluation;//!< ミッションプレイ評価

	/// <summary>
	/// Must run before Start or DebugStart, since they use m_manager. The pivot is created once
	/// here under a_parent and is reparented onto the player in StartPlayerFocus.
	/// </summary>
	public void Setup( Transform a_parent ) {
		m_manager = BCR_TPS_Manager.Instance;

		m_cameraPivot			= new GameObject( "DemoCameraPivot" );
		m_cameraPivot.transform.parent = a_parent;
		m_cameraPivotTween		= m_cameraPivot.AddComponent< BCR_TPS_Tween >();
	}

	/// <summary>
	/// Every transition goes through here, so each state measures its time from zero.
	/// </summary>
	private void SetState( State a_state ) {
		m_state = a_state;
		m_stateTimer = 0.0f;
	}


	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="a_enemy">ゲーム終了させた敵</param>
	/// <param name="a_playerGameClearLocator">プレイヤーの配置ロケータ</param>
	/// <param name="a_missionPlayEvaluation">ミッションプレイ評価</param>
	public void Start( BCR_TPS_Enemy a_enemy, Transform a_playerGameClearLocator, BCR_TPS_MissionPlayEvaluation a_missionPlayEvaluation ) {
		//	カメラ配置
		BCR_TPS_Camera.StartDemoMode();
		m_camera = BCR_TPS_Camera.GetWorldCamera();
		
		m_player = m_manager.GetPlayer();
		m_enemy = a_enemy;
		m_playerGameClearLocator = a_playerGameClearLocator;
		m_missionPlayEvaluation = a_missionPlayEvaluation;

		//	プレイヤークリア姿勢
		m_player.GameClear();

		//	ターゲットに対してカメラを移動、回転させる
		Vector3 to = m_enemy.GetLastDamagePoint();
		Vector3 cameraPosition = m_camera.transform.position;
		// Pulls the target 3 units back toward the camera along the camera-to-target line, so the
		// camera stops short of the hit point. A target 10 units away leaves the camera 7 units
		// from where it started.
		Vector3 d = to - cameraPosition;
		to -= d.normalized*3;
		
		// A new tween component is added to the camera on every call. It is timed with
		// BCR_TPS_Time.GetRealDeltaTime rather than its default delta.
		m_cameraTween = m_camera.gameObject.AddComponent< BCR_TPS_Tween >();
		m_cameraTween.SetDeltaTimeFunc( BCR_TPS_Time.GetRealDeltaTime );
		m_cameraTween.MoveToTime(
			to,
			CameraEnemyFocusTime,
			BCR_TPS_Tween.Interpolation.EaseIn2,
			Space.World
		);
		m_cameraTween.TurnToTime(
			Quaternion.LookRotation( d ),
			CameraEnemyFocusTime,
			BCR_TPS_Tween.Interpolation.EaseIn2,
			Space.World
		);

		//	スローモーションさせる
		BCR_TPS_Time.SetTimeScale( 0.2f );

		// Update stays in EnemyFocus until this camera tween reports IsEnd.
		SetState( State.EnemyFocus );
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="a_playerGameClearLocator">プレイヤーの配置ロケータ</param>
	/// <param name="a_missionPlayEvaluation">ミッションプレイ評価</param>
	public void DebugStart( Transform a_playerGameClearLocator, BCR_TPS_MissionPlayEvaluation a_missionPlayEvaluation ) {
		//	カメラ配置
		BCR_TPS_Camera.StartDemoMode();
		m_camera = BCR_TPS_Camera.GetWorldCamera();
		
		m_player = m_manager.GetPlayer();

		// No enemy is used here. The target below is 10 units ahead of the camera, so after the
		// 3-unit pullback the camera moves 7 units straight forward and keeps its facing.
		m_enemy = null;
		m_playerGameClearLocator = a_playerGameClearLocator;
		m_missionPlayEvaluation = a_missionPlayEvaluation;

		//	プレイヤークリア姿勢
		m_player.GameClear();

		//	ターゲットに対してカメラを移動、回転させる
		Vector3 to = m_camera.transform.position + m_camera.transform.forward * 10.0f;
		Vector3 cameraPosition = m_camera.transform.position;
		Vector3 d = to - cameraPosition;
		to -= d.normalized*3;
		
		m_cameraTween = m_camera.gameObject.AddComponent< BCR_TPS_Tween >();
		m_cameraTween.SetDeltaTimeFunc( BCR_TPS_Time.GetRealDeltaTime );
		m_cameraTween.MoveToTime(
			to,
			CameraEnemyFocusTime,
			BCR_TPS_Tween.Interpolation.EaseIn2,
			Space.World
		);
		m_cameraTween.TurnToTime(
			Quaternion.LookRotation( d ),
			CameraEnemyFocusTime,
			BCR_TPS_Tween.Interpolation.EaseIn2,
			Space.World
		);

		//	スローモーションさせる
		BCR_TPS_Time.SetTimeScale( 0.2f );

		SetState( State.EnemyFocus );
	}

	public void Update() {
		// The timer grows before dispatch, so a state's first update already includes one frame of
		// time.
		m_stateTimer += BCR_TPS_Time.GetRealDeltaTime();
		switch( m_state ) {
		case State.EnemyFocus:
			UpdateEnemyFocus();
			break;
		case State.ScreenCapture:
			UpdateScreenCapture();
			break;
		case State.ScreenBreak:
			UpdateScreenBreak();
			break;
		case State.PlayerFocus:
			UpdatePlayerFocus();
			break;
		case State.End:
			//	何もしない
			break;
		}
	}

	private void UpdateEnemyFocus() {
		if( m_cameraTween.IsEnd() ) {
			StartScreenCapture();
		}
	}

	/// <summary>
	/// The capture happens once, when the camera arrives. ScreenCapture then moves to ScreenBreak
	/// on the very next Update.
	/// </summary>
	private void StartScreenCapture() {
		//	スクリーンを取得しておく
		BCR_TPS_Camera.CaptureScreen();

		SetState( State.ScreenCapture );
	}

	private void UpdateScreenCapture() {
		StartScreenBreak();
	}

	private void StartScreenBreak() {
		SetState( State.ScreenBreak );
	}

	private void UpdateScreenBreak() {
		// ScreenBreakDelayTime is counted from entry into ScreenBreak, not from the capture.
		if( m_stateTimer >= ScreenBreakDelayTime ) {
			StartPlayerFocus();
		}
	}

	/// <summary>
	/// Restores the time scale to 1, cancels enemy actions and starts the bonus notice, then poses
	/// and places the player. Only after that does it attach the camera to the pivot.
	/// </summary>
	public void StartPlayerFocus() {
		//	通常の時間
		BCR_TPS_Time.SetTimeScale( 1.0f );

		//	アクションキャンセル
		m_manager.ExitEnemyAll();

		//	ボーナス通知
		m_manager.NoticeGameClearBonus();

		//	プレイヤー結果姿勢
		m_player.ResultPoseIn();

		//	ゲーム終了時のロケータ位置に持ってくる
		if( m_playerGameClearLocator != null ) {
			m_player.transform.position = m_playerGameClearLocator.position;
			m_player.transform.rotation = m_playerGameClearLocator.rotation;
		}

		SetState( State.PlayerFocus );

		//	プレイヤーの方を見るようにする
		m_cameraPivot.transform.parent = m_player.transform;
		m_cameraPivot.transform.localPosition = Vector3.zero;
		m_cameraPivot.transform.localRotation = CameraFromRotation;
		m_cameraPivotTween.TurnToTime( CameraToRotation, CameraRotationTime, BCR_TPS_Tween.Interpolation.EaseInOut2, Space.Self );

		m_camera.transform.parent = m_cameraPivot.transform;

		const float LookDistance = 4.0f;	//!< 見る距離
		const float LookHeight   = 1.5f;	//!< 見る高さ
		const float LookDegree   = 7.5f;	//!< 見下げ角度
		// Places the camera 4 units along the pivot's local +Z and 1.5 units up. It is yawed 180
		// degrees to face back at the player and pitched 7.5 degrees down.
		m_camera.transform.localPosition = new Vector3( 0.0f, LookHeight, LookDistance );
		m_camera.transform.localRotation = Quaternion.Euler( LookDegree, 180.0f, 0.0f );

		// Called once at once, so if the notice and the rotation are already finished, the phase
		// ends this same frame. Otherwise Update keeps calling it.
		UpdatePlayerFocus();
	}

	/// <summary>
	/// プレイヤーを注目するよフェーズをアップデート
	/// </summary>
	public void UpdatePlayerFocus() {
		//	ボーナスの通知が終わるのを待つ
		if( !m_manager.IsGameClearBonusNoticeEnd() ) {
			return;
		}
		//	回転が終わるのを待つ
		if( !m_cameraPivotTween.IsEnd() ) {
			return;
		}

		//	終了
		Vector3 playerFocusPos = m_cameraPivot.transform.position + (m_cameraPivot.transform.right * -0.4f);
		m_cameraPivotTween.MoveToTime(
			playerFocusPos,
			2.0f,
			BCR_TPS_Tween.Interpolation.EaseOut2,
			Space.World
		);

		SetState( State.End );
	}

	/// <summary>
	/// Callers poll this after Update to learn when the cutscene is finished.
	/// </summary>
	public bool IsEnd() {
		return (m_state == State.End);
	}
}
