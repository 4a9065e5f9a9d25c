using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// TPSの兵士.
/// </summary>
[AddComponentMenu("BCR/TPS/TPS_Soldier")]
public class BCR_TPS_Soldier : MonoBehaviour
{
	// 体の部位の指定値. (0が銃)
	public enum HandType
	{
		gun		= 0,
		nuckle	= 1,
		Knife	= 2,
		pool	= 3,
		drone	= 4,
	}

	// 走りのアニメーション時の移動スピード.
	private const float RunSpeedToRunAnimationSpeed = 1f / 7f;


	//########
	// 初期化時のアニメーションタイプ
	public enum InitializedAnimation
	{
		Crouch,	// しゃがみアニメーション.
		Stand,	// 直立アニメーション.
		Aim,	// 直立構えアニメーション.
	}

	
	/// <summary>
	/// 武器のインデックス.
	/// </summary>
	private enum WeaponIndex
	{
		Main	= 0,	// メイン武器.
		Sub,			// サブ武器.
	}

	/// <summary>
	/// 行動の状態.
	/// </summary>
	private enum State
	{
		Init	= 0,	// 初期化.
		Setup,			// セットアップ.
		Ready,			// セットアップ完了(Update禁止).
	}
	
	/// <summary>
	/// 行動の種類.
	/// </summary>
	private enum Action
	{
		Init		= 0,	// 初期化
		Crouch,				// しゃがみ.
		Run,				// 走り.
		TurnBack,			// 振り向き.
		Aim,				// 直立構え.
		RunningAim,			// 走り構え.
		RoundShoot,			// 旋回射撃.
		
		CrouchingStagger,	// しゃがみのけぞり.
		StandingStagger,	// 直立のけぞり.
		RunningStagger,		// 走りのけぞり.
		
		Tumble,				// 転倒.
		
		CrouchingWeaponChange,	// しゃがみ武器交換.
		StandingWeaponChange,	// 直立武器交換.
		RunningWeaponChange,	// 走り武器交換.
		
		Stand,				// 直立.
		
		Ladder,				// 梯子登り.
		
		Dead,				// 死亡.

		ResultPose,	//リザルト.

		Dying,				// 死にかけ.
		RunDying,			// 死にかけ走り.
		
		CrouchingReload,		// しゃがみリロード.
		StandingReload,			// 直立リロード.
		RunningReload,			// 走りリロード.
		
		Revive,					// HP回復
		
		Blow,					// 吹き飛び

		Max,
	}

	/// <summary>
	/// 姿勢.
	/// </summary>
	private enum Posture
	{
		Undefined	= 0,	// 未定義.
		Crouch,				// しゃがみ.
		Run,				// 走り.
		Aim,				// 直立構え.
		Stand,				// 直立.
		Tumble,				// 転倒.
		Blow,				// 吹き飛び.
	}
	
	/// <summary>
	/// 行動の種類ごとの属性.
	/// </summary>
	private class ActionAttribute
	{
		public BCR_TPS_Soldier.Posture	posture;			// 姿勢.
		public bool						canWeaponChange;	// 武器交換可能か.
		public bool						isWeaponChange;		// 武器交換中か.
		public bool						isHighPosture;		// 高い姿勢か.

		public ActionAttribute( BCR_TPS_Soldier.Posture a_posture, bool a_canWeaponChange, bool a_isWeaponChange, bool a_isHighPosture )
		{
			this.posture			= a_posture;
			this.canWeaponChange	= a_canWeaponChange;
			this.isWeaponChange		= a_isWeaponChange;
			this.isHighPosture		= a_isHighPosture;
		}
	}

	private static readonly BCR_TPS_Soldier.ActionAttribute[] ActionAttributeTable =
	{
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Undefined,	false,	false,	true ),	// Init.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	true,	false,	false ),	// Crouch.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		true,	false,	true ),		// Run.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		false,	false,	true ),		// TurnBack.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Aim,		true,	false,	true ),		// Aim.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		true,	false,	true ),		// RunningAim.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Aim,		false,	false,	true ),		// RoundShoot.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	false,	false,	false ),	// CrouchingStagger.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Aim,		false,	false,	true ),		// StandingStagger.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		false,	false,	true ),		// RunningStagger.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Tumble,	false,	false,	false ),	// Tumble.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	true,	true,	false ),	// CrouchingWeaponChange.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Aim,		true,	true,	true ),		// StandingWeaponChange.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		true,	true,	true ),		// RunningWeaponChange.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Stand,		true,	false,	true ),		// Stand.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Undefined,	false,	false,	true ),		// Ladder.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Tumble,	false,	false,	false ),	// Dead.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Undefined,	false,	false,	true ),		// ResultPose.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	false,	false,	false ),	// Dying.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	false,	false,	false ),	// RunDying.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	true,	false,	false ),	// CrouchingReload.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Aim,		true,	false,	true ),		// StandingReload.
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Run,		true,	false,	true ),		// RunningReload.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Crouch,	false,	false,	false ),	// Revive.
		
		new BCR_TPS_Soldier.ActionAttribute( BCR_TPS_Soldier.Posture.Blow,	false,	false,	false ),	// Blow.
	};

	//########
	
	// 接続位置.
	public Transform			m_weaponLocator;			// 武器.
	public Transform			m_upperRoot;				// 上半身(複製先)
	public Transform			m_spine;					// WepLock計算用
	public Transform			m_headLocator;
	public Transform			m_lockOnLocator;			// ロックオン用の注目位置.
	
	// 武器接続位置.
	public Transform			m_weaponHangerBack;			// 背中.
	public Transform			m_weaponHangerWaist;		// 腰.
	
	// 当たり判定.
	public Collider				m_bodyCollider;				// 胴体の当たり判定.
	public Collider				m_headCollider;				// 頭の当たり判定.
	
	//########
	// アニメーションID.
	public string				m_animationAssetId;			// アニメーションのアセットリストID.

	public string				m_stepAudioId;				// 歩きSE.
	public string				m_ladderStepAudioId;		// はしご歩きSE.
	public string				m_standupAudioId;			// スタンドアップSE.
	public string				m_crouchAudioId;			// しゃがみSE.
	public string				m_damageAudioId;
	public string				m_deadAudioId;				// 死亡SE.
	public string				m_tumble1AudioId;			// 倒れ1SE.
	public string				m_tumble2AudioId;			// 倒れ2SE.
	public string				m_tumble3AudioId;			// 倒れ3SE.
	
	public string				m_turnBackAudioId;			// 振り向きSE.
	public string				m_weaponChangeAudioId;		// 武器交換SE.

	// 死亡時に有効化するRagdollの部位のコライダーのリスト.
	public List<Collider>		m_ragdollCollider;
	
	//########
	// 状態.
	private State				m_state;				// 状態.
	private Action				m_action;				// 行動.
	private bool				m_isReady;				// セットアップ済みか.
	private bool				m_isPlayer;				// プレイヤーか.
	
	//########
	// 構え位置.
	private Vector3				m_aimPoint = Vector3.zero;
	
	//########
	// アニメーション.
	private OBMEREX_AssetRequest			m_animationAssetRequest;	// アニメーション・アセットリクエスト.
	private BCR_TPS_SoldierAnimation	m_animation;				// アニメーション.
	
	//########
	// 武器.
	private int							m_equipWeaponIndex = -1;		// 装備している武器のインデックス.
	private BCR_List_Weapon[]			m_weaponParamList;				// 武器のパラメータ.
	private OBMEREX_AssetRequest[]			m_weaponAssetRequestList;		// 武器アセットリクエスト.
	private BCR_TPS_SoldierWeapon[]		m_weaponList;					// 武器.
	private float						m_weaponChangeAnimationTime;	// 構え交換のアニメーション時間.
	
	//########
	// リロード.
	private float						m_reloadAnimationTime;			// リロードのアニメーション時間.
	
	//########
	// 走り構え.
	private BCR_TPS_SoldierAnimationType	m_lastRunningShootAnimId;		// 最後に再生したアニメーションのID.
	
	//########
	// Null.
	private Transform							m_weaponHangerNull;		// 体から完全に切り離す用.
	
	//########
	// アクセサリー.
	private OBMEREX_AssetRequest[]					m_accessoryAssetRequestList;	// アクセサリ・アセットリクエスト.
	private BCR_TPS_Accessory[]					m_accessoryList;				// アクセサリ.
	
	//########
	// 動き.
	private BCR_TPS_Tween				m_tween;

	//########
	// 梯子.
	private AnimationState				m_ladderMoveAnimState;
	private float						m_ladderMoveAnimNormalizedTime;
	private bool						m_isLadderMoveAnimReverse;
	
	//########
	
	// 初期化.
	private void Awake()
	{
		// 武器置場のダミー.
		m_weaponHangerNull = new GameObject( "WeaponHangerNull" ).transform;
		m_weaponHangerNull.SetParentKeepLocalTransform( this.transform );
		m_weaponHangerNull.gameObject.SetActive( false );

		if( m_weaponHangerBack == null ){
			m_weaponHangerBack = m_weaponHangerNull;
		}
		if( m_weaponHangerWaist == null ){
			m_weaponHangerWaist = m_weaponHangerNull;
		}
		
		// 動き.
		m_tween = this.gameObject.AddComponent<BCR_TPS_Tween>();
		
		DisableRagdoll();

		m_isReady	= false;
		m_state		= State.Init;
		m_action	= Action.Init;
	}


	// 初期化.
	void	Start()
	{
	}
	
	// 更新.
	void	Update()
	{
		if( m_state == State.Setup ){
			// 兵士のセットアップ中.
			this.UpdateSetup();
		}
	}
	
	// 兵士のセットアップ中.
	private void	UpdateSetup()
	{
		// アニメーションのロード完了まで待つ.
		if( m_animationAssetRequest.IsDone() == false ){
			return;
		}
		
		// プレイヤーか.
		if( m_isPlayer == false ){
			// AIの兵士.
			
			// 武器のロード完了まで待つ.
			for( int i=0; i<m_weaponList.Length; ++i ){
				if( m_weaponAssetRequestList[i].IsDone() == false ){
					return;
				}
			}
			
			// アクセサリのロード完了まで待つ.
			for( int i=0; i<m_accessoryAssetRequestList.Length; ++i ){
				if( m_accessoryAssetRequestList[i].IsDone() == false ){
					return;
				}
			}
		}
		
		//########
		// アニメーションセットアップ.
		m_animation = this.gameObject.AddComponent<BCR_TPS_SoldierAnimation>();
		BCR_TPS_SoldierAnimationParam animationParam = m_animationAssetRequest.GetAsset() as BCR_TPS_SoldierAnimationParam;
		if( animationParam != null ){
			m_animation.Setup( this, animationParam );
		}
		// アセットを破棄.
		m_animationAssetRequest.UnloadRequest();
		m_animationAssetRequest = null;
		
		// プレイヤーか.
		if( m_isPlayer == false ){
			// AIの兵士.
			
			//########
			// 武器セットアップ.
			{
				for( int i=0; i<m_weaponList.Length; ++i ){
					// 武器生成.
					m_weaponList[i] = ((GameObject)UnityEngine.Object.Instantiate( m_weaponAssetRequestList[i].GetAsset() )).GetComponent<BCR_TPS_SoldierWeapon>();
					
					// 武器セットアップ.
					m_weaponList[i].Setup( m_weaponParamList[i], m_isPlayer );
					
					// 体から切り離す.
					m_weaponList[i].transform.SetParentKeepLocalTransform( m_weaponHangerNull );
					
					// アセットを破棄.
					m_weaponAssetRequestList[i].UnloadRequest();
					m_weaponAssetRequestList[i] = null;
				}
			}
			
			//########
			// アクセサリセットアップ.
			{
				m_accessoryList = new BCR_TPS_Accessory[m_accessoryAssetRequestList.Length];
				for( int i=0; i<m_accessoryList.Length; ++i ){
					m_accessoryList[i] = ((GameObject)UnityEngine.Object.Instantiate( m_accessoryAssetRequestList[i].GetAsset() )).GetComponent<BCR_TPS_Accessory>();
					m_accessoryList[i].transform.parent = this.transform;
					m_accessoryAssetRequestList[i].UnloadRequest();
					m_accessoryAssetRequestList[i] = null;
				}
			}
		}
		
		// セットアップ完了.
		m_isReady	= true;
		m_state		= State.Ready;
	}

	// アクセサリのリセット.
	private void	ResetAccessory( Transform a_root )
	{
		if( m_isPlayer == false ){
			// AIの兵士.
			
			// 装着.
			this.AttachAccessory( a_root );

			// カバーの初期化.
			for( int i=0; i<m_accessoryList.Length; ++i ){
				BCR_TPS_Cover cover = m_accessoryList[i].GetComponent<BCR_TPS_Cover>();
				if( cover != null ){
					cover.Initialize();
				}
			}
		}
	}

	// アクセサリ装着.
	public void		AttachAccessory( Transform a_root  )
	{
		if( m_isPlayer == false ){
			// AIの兵士.
			for( int i=0; i<m_accessoryList.Length; ++i ){
				// 装着.
				BCR_TPS_Accessory tpsAccessory = m_accessoryList[i];
			    tpsAccessory.Attach( a_root  );
			}
		}
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="a_weaponIdLIst">武器配列.</param>
	/// <param name="a_accessoryIdList">装飾配列.</param>
	/// <param name="a_isPlayer">プレイヤー.</param>
	public void		Setup
	(
		List<int>	a_weaponIdLIst,
		List<string>	a_accessoryIdList,
		bool		a_isPlayer
	)
	{
		// 二重に初期化するのを防止.
		if( m_state != State.Init ){
			return;
		}
		
		//########
		// アニメーションのロード開始.
		m_animationAssetRequest = OBMEREX_AssetManager.Instance.LoadAsset( m_animationAssetId, typeof(BCR_TPS_SoldierAnimationParam) );
		
		if( a_isPlayer == false ){
			// AIの兵士.
			
			//########
			// 武器をロード開始.
			{
				m_weaponParamList			= new BCR_List_Weapon[a_weaponIdLIst.Count];
				m_weaponAssetRequestList	= new OBMEREX_AssetRequest[a_weaponIdLIst.Count];
				m_weaponList				= new BCR_TPS_SoldierWeapon[a_weaponIdLIst.Count];
				for( int i=0; i<a_weaponIdLIst.Count; ++i ){
					m_weaponParamList[i] = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetWeapon( a_weaponIdLIst[i] );
					m_weaponAssetRequestList[i] = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset( "TPS_Weapon_" + m_weaponParamList[i].asset_id, typeof(GameObject) );
#if UNITY_EDITOR
					if( m_weaponAssetRequestList[i] == null ){
						Debug.LogError( "MainGameTPS  Asset not found Weapon No=" + m_weaponParamList[i].weapon_id + "(" + m_weaponParamList[i].asset_id + ")" );
					}
#endif
				}
			}
			
			//########
			// アクセサリをロード開始.
			{
				m_accessoryAssetRequestList = new OBMEREX_AssetRequest[a_accessoryIdList.Count];
				for( int i=0; i<a_accessoryIdList.Count; ++i ){
					m_accessoryAssetRequestList[i] = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset( "TPS_ACC_" + a_accessoryIdList[i], typeof(GameObject) );
				}
			}
		}
		
		// プレイヤーか.
		m_isPlayer = a_isPlayer;
		
		// アセットのロード状態へ.
		m_state = State.Setup;
	}

	/// <summary>
	/// アニメーション追加.
	/// </summary>
	public void		AddAnimation( AnimationClip a_clip )
	{
		if( a_clip == null ){
			return;
		}
		
		if( this.IsReady() == false ){
			return;
		}
		
		m_animation.AddAnimation( a_clip );
	}


	/// <summary>
	/// アニメーション再生.
	/// </summary>
	public void		PlayAnimation( string a_animName )
	{
		m_animation.PlayAnimation( a_animName );
	}


	/// <summary>
	/// セットアップ完了しているか.
	/// </summary>
	/// <returns>セットアップ完了していればtrue.</returns>
	public bool		IsReady()
	{
		return m_isReady;
	}

	/// <summary>
	/// ゲームに入る直前の初期化.
	/// </summary>
	/// <param name="a_weaponIdx">装備している武器のインデックス.</param>
	/// <param name="a_initializedAnimation">初期化時のアニメーション.</param>
	public void		Initialize( int a_weaponIdx, InitializedAnimation a_initializedAnimation )
	{
		// 非アクティブのままだとRagdollがStartできないので、ここで遅延アクティベートを解除する.
		DisableRagdoll();
		
		// 装備インデックスを適当な状態に変更.
		m_equipWeaponIndex = -1;
		
		// 走り構え.
		m_lastRunningShootAnimId = BCR_TPS_SoldierAnimationType.Crouch;
		
		// 指定武器の装備.
		this.SetWeapon( a_weaponIdx );

		// アクセサリのリセット.
		this.ResetAccessory( this.transform );
		
		// 再生アニメーションの指定.
		switch( a_initializedAnimation ){
		case InitializedAnimation.Crouch:
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Crouch );
			m_action = Action.Crouch;
			break;
		case InitializedAnimation.Stand:
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand );
			m_action = Action.Stand;
			break;
		case InitializedAnimation.Aim:
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Aim );
			m_action = Action.Aim;
			break;
		}
	}

	/// <summary>
	/// 非アクティブ化.
	/// </summary>
	public void		Deactivate()
	{
		if( m_isPlayer == false ){
			// 敵兵士.
			
			// 武器の切り離し.
			for( int i=0; i<m_weaponList.Length; ++i ){
				m_weaponList[i].transform.parent = m_weaponHangerNull;
			}
			
			// アクセサリの切り離し.
			for( int i=0; i<m_accessoryList.Length; ++i ){
				m_accessoryList[i].transform.parent = this.transform;
			}
		}
		
		this.gameObject.SetActive( false );
	}

	//####
	// 更新.
	public void		OnUpdate( float a_dt )
	{
		switch( m_action ){
		case Action.CrouchingWeaponChange:
			// しゃがみ武器交換中.
			this.OnUpdateCrouchingWeaponChange();
			break;
			
		case Action.StandingWeaponChange:
			// 直立武器交換中.
			this.OnUpdateStandingWeaponChange();
			break;
			
		case Action.RunningWeaponChange:
			// 走り武器交換中.
			this.OnUpdateRunningWeaponChange();
			break;
			
		case Action.CrouchingReload:
			// しゃがみリロード中.
			this.OnUpdateCrouchingReload();
			break;
			
		case Action.StandingReload:
			// 直立リロード中.
			this.OnUpdateStandingReload();
			break;
			
		case Action.RunningReload:
			// 走りリロード中.
			this.OnUpdateRunningReload();
			break;
		case Action.Blow://吹き飛び中
			this.OnUpdateBlow();
			break;
		}
	}
	
	// しゃがみ武器交換中の更新.
	private void	OnUpdateCrouchingWeaponChange()
	{
		m_weaponChangeAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_weaponChangeAnimationTime > 0 ){
			return;
		}
		this.Crouch();
	}

	// 直立武器交換中の更新.
	private void	OnUpdateStandingWeaponChange()
	{
		m_weaponChangeAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_weaponChangeAnimationTime > 0 ){
			return;
		}
		this.Aim( false );
	}

	// 走り武器交換中の更新.
	private void	OnUpdateRunningWeaponChange()
	{
		m_weaponChangeAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_weaponChangeAnimationTime > 0 ){
			return;
		}
		this.Run();
	}

	// しゃがみリロード中の更新.
	private void	OnUpdateCrouchingReload()
	{
		m_reloadAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_reloadAnimationTime > 0 ){
			return;
		}
		this.Crouch();
	}

	// 直立リロード中の更新.
	private void	OnUpdateStandingReload()
	{
		m_reloadAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_reloadAnimationTime > 0 ){
			return;
		}
		this.Aim( false );
	}

	// 走りリロード中の更新.
	private void	OnUpdateRunningReload()
	{
		m_reloadAnimationTime -= BCR_TPS_Time.GetDeltaTime();
		if( m_reloadAnimationTime > 0 ){
			return;
		}
		this.Run();
	}

	// 縦構えアニメーション再生中か.
	private bool	CanVerticalAiming()
	{
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.Aim ) ){
			return true;
		}
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.Attack ) ){
			return true;
		}
		return false;
	}

	// 走り状態の縦構えアニメーション可能か.
	private bool	CanRunAiming()
	{
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.RunAim ) ){
			return true;
		}
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.RunAimL ) ){
			return true;
		}
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.RunAimR ) ){
			return true;
		}
		if( m_animation.IsPlayingUpper( BCR_TPS_SoldierAnimationType.RunAttack ) ){
			return true;
		}
		return false;
	}
	
	// 構え補正回転の計算.
	private Quaternion	CalcAimAdjustRotation( Transform a_target, Vector3 a_handPosition, Vector3 a_handDirection, bool a_isHorizontal )
	{
		Vector3 targetPosition = a_target.position;
		Vector3 aimPoint = m_aimPoint;

		// 左右方向か.
		if( a_isHorizontal ){
			targetPosition.y	= 0;
			aimPoint.y			= 0;
			a_handPosition.y	= 0;
			a_handDirection.y	= 0;
		}
		
		Vector3 a = aimPoint - targetPosition;
		
		Vector3 handPosition	= a_handPosition + a_handDirection * (aimPoint - a_handPosition).magnitude;
		Vector3 c				= handPosition - targetPosition;
		
		return Quaternion.FromToRotation( c, a );
	}

	// 更新.
	public void		OnLateUpdate( float a_dt )
	{
		switch( m_action ){
		case Action.Aim:
			break;
			
		case Action.RunningAim:
			// 走りながら構え中.
			if( this.CanRunAiming() ){
				// Lower補正変数.
				// 腰の向きから照準を見た方向.
				Vector3 targetTransformForward = this.transform.forward;
				targetTransformForward.y = 0;
				targetTransformForward.Normalize();
				
				// 腰から照準へのベクトル.
				Vector3 targetToAimPoint = m_aimPoint - this.transform.position;
				targetToAimPoint.y = 0;
				targetToAimPoint.Normalize();
				
				// 照準の方向が腰の左右どちらの方向にあるかを計算.
				float dot	= Vector3.Dot( targetTransformForward, targetToAimPoint );
				float angle	= Mathf.Acos( dot ) * Mathf.Rad2Deg;
				Vector3 cross	= Vector3.Cross( targetTransformForward, targetToAimPoint ).normalized;
				BCR_TPS_SoldierAnimationType aimAnimationType = BCR_TPS_SoldierAnimationType.Crouch;
				if( angle > 70.0f ){
					aimAnimationType = cross.y>0?BCR_TPS_SoldierAnimationType.RunAimR:BCR_TPS_SoldierAnimationType.RunAimL;
				} else {
					aimAnimationType = BCR_TPS_SoldierAnimationType.RunAim;
				}
				
				if( aimAnimationType != m_lastRunningShootAnimId ){
					m_animation.CrossFadeAnimation( m_lastRunningShootAnimId, aimAnimationType, 0.1f );
					m_lastRunningShootAnimId = aimAnimationType;
				}
			}
			break;
		}
	}
	
	// しゃがみ.
	public float	Crouch()
	{
		float time = 0;
		if( m_action == Action.Crouch ){
			return time;
		}
		
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		switch( m_action ){
		case Action.StandingReload:
			// 直立リロード中から.
			time = m_animation.CrossFadeAnimation(
					BCR_TPS_SoldierAnimationType.StandReload,
					BCR_TPS_SoldierAnimationType.CrouchReload,
					0.2f
				);
			m_action = Action.CrouchingReload;
			break;

		case Action.RunningReload:
			// 走りリロード中から.
			time = m_animation.CrossFadeAnimation(
					BCR_TPS_SoldierAnimationType.RunReload,
					BCR_TPS_SoldierAnimationType.CrouchReload,
					0.2f
				);
			m_action = Action.CrouchingReload;
			break;
			
		default:
			// しゃがみモーションへ移行.
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Crouch, 0.2f );
			time = 0.2f;
			m_action = Action.Crouch;
			break;
		}
		
		return time;
	}
	
	// しゃがみからしゃがみへのモーション.
	public float	CrouchToCrouch()
	{
		// ドラム缶とのインタラクト用.
		// モーション再生.
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.CrouchToCrouch );
		// しゃがみに戻して維持.
		m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Crouch );
		return time;
	}

	// 直立.
	public void		Stand()
	{
		if( m_action == Action.Stand ){
			return;
		}
		
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			// しゃがみ
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand );
			break;
			
		case Posture.Aim:
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand );
			break;
			
		default:
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand );
			break;
		}
		m_action = Action.Stand;
	}

	// 見守り.
	public void		Watch()
	{
		// 待機アニメーションから始めてリセット.
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand );
		m_animation.SeekAnimation( BCR_TPS_SoldierAnimationType.Stand, UnityEngine.Random.value );

		// 直立.
		m_action = Action.Stand;
	}

	// 走り.
	public float	Run()
	{
		if( m_action == Action.Run ){
			return 0;
		}
		
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		float time = 0;
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			// しゃがむ.
			if( m_action == Action.CrouchingReload ){
				// しゃがみリロード中から.
				m_animation.CrossFadeAnimation(
					BCR_TPS_SoldierAnimationType.CrouchReload,
					BCR_TPS_SoldierAnimationType.RunReload,
					0.2f
				);
				m_action = Action.RunningReload;
			} else {
				// しゃがみ武器交換中から.
				m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Run, 0.2f );	// 武器変更の打ち切り.
				m_action = Action.Run;
			}
			break;
			
		case Posture.Tumble:
			time += m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownToRun1 );
			m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Run, 0.2f );
			m_action = Action.Run;
			break;
			
		case Posture.Aim:
		case Posture.Stand:
			if( m_action == Action.StandingReload ){
				// 直立リロード中から.
				m_animation.CrossFadeAnimation(
					BCR_TPS_SoldierAnimationType.StandReload,
					BCR_TPS_SoldierAnimationType.RunReload,
					0.2f
				);
				m_action = Action.RunningReload;
			} else {
				// 直立中から.
				m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Run, 0.2f );
				m_action = Action.Run;
			}
			break;

		default:
			// 待機中やしゃがみ中.
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Run, 0.2f );
			m_action = Action.Run;
			break;
		}
		
		return time;
	}
	
	// 振り向き.
	public void		TurnBack()
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.TurnBack );
		m_action = Action.TurnBack;
	}

	// 停止状態で構える.
	public float StayingAim()
	{
		return this.Aim( false );
	}
	
	// 走り状態で構える.
	public float RunningAim()
	{
		return this.Aim( true );
	}

	// 構え.
	public float Aim( bool a_isMoving )
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		float time = 0;
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			// しゃがむ.
			if( m_action == Action.CrouchingReload ){
				// しゃがみリロード中から.
				time = m_animation.CrossFadeAnimation(
						BCR_TPS_SoldierAnimationType.CrouchReload,
						BCR_TPS_SoldierAnimationType.StandReload,
						0.2f
					);
				m_action = Action.StandingReload;
			} else {
				// しゃがみ中から.
				m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Aim,0.2f );
				time = 0.2f;
				m_action = Action.Aim;
			}
			break;
			
		case Posture.Aim:
			// 直立構え
			float blendTime = 0.2f;
			if(m_weaponChangeAnimationTime > 0 || m_reloadAnimationTime > 0){
				blendTime = 0.0f;
			}
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Aim,blendTime );
			m_action = Action.Aim;
			break;
			
		case Posture.Stand:
			// 直立.
			m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Aim ,0.2f);
			time = 0.2f;
			m_action = Action.Aim;
			break;
			
		case Posture.Run:
			if( a_isMoving == false ){
				// 停止状態で構える.
				if( m_action == Action.RunningReload ){
					// 走りリロード中から.
					m_animation.CrossFadeAnimation(
						BCR_TPS_SoldierAnimationType.RunReload,
						BCR_TPS_SoldierAnimationType.StandReload,
						0.2f
					);
					m_action = Action.StandingReload;
				} else {
					// 走りから
					m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Aim,0.2f );
					time = 0.2f;
					m_action = Action.Aim;
				}
			} else {
				// 走っている時に構える.
				m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.RunAim );
				m_lastRunningShootAnimId = BCR_TPS_SoldierAnimationType.RunAim;
				m_action = Action.RunningAim;
			}
			break;
			
		case Posture.Tumble:
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownToCrouch );
			
			time += 0.2f;
			m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Aim, 0.2f );

			m_action = Action.Aim;
			break;
			
		default:
			m_action = Action.Aim;
			break;
		}

		return time;
	}

	// 射撃.
	public float	Shoot( bool a_isMove )
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		float time = 0;
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Aim:
			// 直立で撃つ.
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Attack, true, false );
			m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Aim );
			break;
			
		case Posture.Run:
			if( a_isMove == false ){
				// 停止状態で撃つ.
				if( m_action == Action.RunningAim ){
					// 構え済みから.
					m_animation.CrossFadeUpperAnimation(
						BCR_TPS_SoldierAnimationType.RunAttack,
						BCR_TPS_SoldierAnimationType.Attack,
						0.0f
					);
					m_animation.PlayUpperAnimationQueued( BCR_TPS_SoldierAnimationType.Aim );
					m_animation.PlayLowerAnimation( BCR_TPS_SoldierAnimationType.Aim, false );	// 止める.
				} else {
					// 待機中から.
					m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Attack, true, false );
					m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Aim );
				}
				m_action = Action.Aim;
			} else {
				// 走りながら撃つ.
				// 左右方向を意識
				if( m_action == Action.RunningAim ){
					// 構え済みから.
					time = m_animation.PlayUpperAnimation( BCR_TPS_SoldierAnimationType.RunAttack, true );
				} else {
					// まだ狙っていない走りから
					m_animation.PlayLowerAnimation( BCR_TPS_SoldierAnimationType.RunAttack, false );
					m_lastRunningShootAnimId = BCR_TPS_SoldierAnimationType.RunAim;
					time = m_animation.PlayUpperAnimation( BCR_TPS_SoldierAnimationType.RunAttack, true );

					m_action = Action.RunningAim;
				}
				
				m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.RunAim );
			}
			break;

		default:
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Attack );
			m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.RunAim );
			m_action = Action.Aim;
			break;
		}

		return time;
	}

	// ダメージ.
	public void		Damage( Vector3 a_damagePoint )
	{
	}
	
	// のけぞる.
	public float	Stagger( Vector3 a_damagePoint )
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		float time = 0;
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			// しゃがみ姿勢.
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DamageCrouch );
			m_action = Action.CrouchingStagger;
			break;
			
		case Posture.Aim:
		case Posture.Stand:
			// 直立姿勢.
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DamageAim );
			m_action = Action.StandingStagger;
			break;
			
		case Posture.Run:
			if( m_action == Action.RunningAim ){
				// 撃ちながら撃たれたとき.
				m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DamageRun );
				m_action = Action.RunningStagger;
			} else {
				// 走ってる時.
				time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DamageRun );
				m_action = Action.RunningStagger;
			}
			break;
		}

		return time;
	}
	
	// 倒れる.
	public float	Tumble()
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		float time = 0.2f;
		
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownLoop, 0.2f );
		m_action = Action.Tumble;

		return time;
	}

	// 死亡SE.
	public void		PlayDeadSE()
	{
	}

	// 死亡.
	public float	Dead( int a_pattern )
	{
		m_animation.Stop();
		
		float time = 0.0f;
		
		if( a_pattern == 0 ){
			if( UnityEngine.Random.Range( 0, 2 ) == 0 ){
				time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Dead );
			}else{
				time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DeadExtra );
			}
		}else{
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Dead2 );
		}
		this.SetVisibleHand( BCR_TPS_Soldier.HandType.Knife );
		this.PlayDeadSE();
		
		m_action = Action.Dead;
		
		return time;
	}

	// 死亡のけぞり.
	public float	DeadCollapse()
	{
		m_animation.Stop();
		
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DeadCollapse );
		this.PlayDeadSE();
		m_action = Action.Dead;
		
		return time;
	}
	
	// 死亡転倒.
	public float	DeadFall()
	{
		m_animation.Stop();
		
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DeadFall );
		this.PlayDeadSE();
		m_action = Action.Dead;
		
		return time;
	}
	
	// 走りながら死亡.
	public float	DeadRun()
	{
		m_animation.Stop();
		
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.DeadRun );
		this.PlayDeadSE();
		m_action = Action.Dead;
		
		return time;
	}

	// 死にかけ開始.
	public float	PlayerDying()
	{
		float time = 0;
		
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.CrouchToContinue );
			m_action = Action.Dying;
			break;
			
		case Posture.Run:
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.RunToContinue );
			m_action = Action.RunDying;
			break;
			
		case Posture.Aim:
		case Posture.Stand:
		default:
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.AimToContinue );
			m_action = Action.Dying;
			break;
		}
		
		return time;
	}

	// 死にかけから通常状態へ復帰.
	public float	PlayerRevive()
	{
		float time = 0;
		
		if( m_action == Action.RunDying ){
			m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Crouch, 0.2f );
			time = 0.2f;
		} else {
			time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ContinueToCrouch );
		}
		m_action = Action.Revive;
		
		return time;
	}

	// 死にかけから死ぬ.
	public float	PlayerDead()
	{
		m_action = Action.Dead;
		return m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ContinueToDead );
	}

	// 武器落とす.
	public void		DropWeapon( float a_force, float a_radius )
	{
		BCR_TPS_SoldierWeapon weapon = this.GetEquipWeapon();
		weapon.transform.parent = null;
		
		Vector3 position = weapon.transform.position;
		position.x += UnityEngine.Random.Range( -0.1f, 0.1f );
		position.y += UnityEngine.Random.Range( -0.1f, 0.1f );

		weapon.EnablePhysics( position, a_force, a_radius );
	}

	// リロード.
	public void		Reload()
	{
		// 武器交換の中断.
		this.CancelWeaponChange();
		
		BCR_TPS_SoldierAnimationType animationType;
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			animationType = BCR_TPS_SoldierAnimationType.CrouchReload;
			m_action = Action.CrouchingReload;
			break;
			
		case Posture.Run:
			animationType = BCR_TPS_SoldierAnimationType.RunReload;
			m_action = Action.RunningReload;
			break;

		case Posture.Aim:
		case Posture.Stand:
		default:
			animationType = BCR_TPS_SoldierAnimationType.StandReload;
			m_action = Action.StandingReload;
			break;
		}
		
		m_animation.PlayAnimation( animationType, 0.2f );
		m_reloadAnimationTime = m_animation.GetUpperAnimationLegnth( animationType );
	}
	
	//####
	
	// 梯子のぼり.
	public void			ClimbLadderLoop()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.ClimbLadderLoop, false );
	}

	// 梯子のぼりきる.
	public void			ClimbLadderOut1()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.ClimbLadderOut1, false );
	}

	// 梯子のぼりきる.
	public void			ClimbLadderOut2()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.ClimbLadderOut2, false );
	}

	// 梯子下りる.
	public void			DownLadderIn1()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.DownLadderIn1, false );
	}

	// 梯子下りる.
	public void			DownLadderIn2()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.ClimbLadderOut1, true );
	}

	// 梯子下りる.
	public void			DownLadderLoop()
	{
		this.PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType.ClimbLadderLoop, true );
	}
	
	// 梯子移動アニメーション再生と待機.
	private void			PlayLadderMoveAnimation( BCR_TPS_SoldierAnimationType a_animType, bool a_isReverse )
	{
		m_ladderMoveAnimNormalizedTime = 0;
		m_animation.PlayAnimation( a_animType );
		m_ladderMoveAnimState = m_animation.GetLowerAnimationState( a_animType );
		m_ladderMoveAnimState.speed = 0;
		m_ladderMoveAnimState.normalizedTime = 0;
		m_isLadderMoveAnimReverse = a_isReverse;
		if( m_isLadderMoveAnimReverse ){
			m_ladderMoveAnimState.normalizedTime = 1;
		} else {
			m_ladderMoveAnimState.normalizedTime = 0;
		}
		m_action = Action.Ladder;
	}
	
	// はしご登りの同期.
	public void			SyncLadderMove( float a_animNormalizedTime )
	{
		
		if( m_ladderMoveAnimState == null ){
			return;
		}
		
		float speed = 0;
		float deltaTime = BCR_TPS_Time.GetDeltaTime();
		if( deltaTime > 0 ){
			speed = m_ladderMoveAnimState.length * ( a_animNormalizedTime - m_ladderMoveAnimNormalizedTime ) / deltaTime;
		}
		if( m_isLadderMoveAnimReverse ){
			m_ladderMoveAnimState.speed = -speed;
		} else {
			m_ladderMoveAnimState.speed = speed;
		}
		
		m_ladderMoveAnimNormalizedTime = a_animNormalizedTime;
	}

	//###
	
	/// <summary>
	/// 現在装備している武器のインデックスを取得.
	/// </summary>
	/// <returns>現在装備している武器のインデックス.</returns>
	public int		GetEquipWeaponIndex()
	{
		return m_equipWeaponIndex;
	}

	/// <summary>
	/// 現在装備している武器を取得.
	/// </summary>
	/// <returns>武器.</returns>
	public BCR_TPS_SoldierWeapon	GetEquipWeapon()
	{
		return this.GetWeapon( m_equipWeaponIndex );
	}

	/// <summary>
	/// 武器装備.
	/// </summary>
	public void		SetWeapon( int a_nextWeaponIndex )
	{
		// 指定したインデックスは有効か.
		if( this.IsValidWeaponIndex( a_nextWeaponIndex ) == false ){
			return;
		}
		
		// 同じ武器か.
		if( m_equipWeaponIndex == a_nextWeaponIndex ){
			return;
		}

		// インデックスを代入.
		m_equipWeaponIndex = a_nextWeaponIndex;
		
		// 武器を持つ.
		this._SetWeapon();
	}
	
	/// <summary>
	/// 武器取得.
	/// </summary>
	public BCR_TPS_SoldierWeapon	GetWeapon( int a_weaponIndex )
	{
		if( m_isPlayer == false ){
			if( this.IsValidWeaponIndex( a_weaponIndex ) ){
				return m_weaponList[a_weaponIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// 武器一覧を取得.
	/// </summary>
	public BCR_TPS_SoldierWeapon[]	GetWeaponList()
	{
		return m_weaponList;
	}

	/// <summary>
	/// 武器のインデックスとして指定したインデックスが有効かを調べる.
	/// </summary>
	public bool		IsValidWeaponIndex( int a_weaponIdx )
	{
		if( m_isPlayer == true ){
			return false;
		}
		return 0 <= a_weaponIdx && a_weaponIdx < m_weaponList.Length;
	}

	//####
	
	/// <summary>
	/// アクセサリを取得.
	/// </summary>
	public GameObject	GetAccessory( int a_accessoryIndex )
	{
		return m_accessoryList[a_accessoryIndex].gameObject;
	}


	/// <summary>
	/// アクセサリの個数を取得.
	/// </summary>
	public int		GetAccessoryNum()
	{
		return m_accessoryList.Length;
	}

	//####
	
	// 武器交換の中断.
	private void	CancelWeaponChange()
	{
		switch( m_action ){
		case Action.CrouchingWeaponChange:
		case Action.StandingWeaponChange:
		case Action.RunningWeaponChange:
			// 武器交換中中断.
			this._SetWeapon();
			break;
		}
	}


	/// <summary>
	/// 武器交換.
	/// </summary>
	/// <returns>次の動作への時間.</returns>
	/// <param name="a_weaponIdx">装備する武器.</param>
	public float	ChangeWeapon( int a_weaponIdx )
	{
		// 指定したインデックスは有効か.
		if( this.IsValidWeaponIndex( a_weaponIdx ) == false ){
			return 0;
		}

		// 同じ武器か.
		if( m_equipWeaponIndex == a_weaponIdx ){
			return 0;
		}

		// 武器交換の中断.
		this.CancelWeaponChange();

		//########
		// いま装備している武器はアタッチ置場へ移動.
		{
			BCR_TPS_SoldierWeapon weapon = this.GetEquipWeapon();
			weapon.transform.parent = m_weaponHangerNull;
		}
		
		//########
		// 武器交換用のアニメーション指定.
		m_equipWeaponIndex = a_weaponIdx;
		BCR_TPS_WeaponHoldType weaponHoldType = m_weaponList[m_equipWeaponIndex].GetWeaponHoldType();
		m_animation.SetUpperSubset( weaponHoldType );
		BCR_TPS_SoldierAnimationType changeAnimationType;
		Posture posture = this.GetPosture( m_action );
		switch( posture ){
		case Posture.Crouch:
			changeAnimationType = BCR_TPS_SoldierAnimationType.WeaponChangeCrouch;
			m_action = Action.CrouchingWeaponChange;
			break;
			
		case Posture.Aim:
		case Posture.Stand:
			changeAnimationType = BCR_TPS_SoldierAnimationType.WeaponChangeStand;
			m_action = Action.StandingWeaponChange;
			break;
			
		case Posture.Run:
			changeAnimationType = BCR_TPS_SoldierAnimationType.WeaponChangeRun;
			m_action = Action.RunningWeaponChange;
			break;
			
		default:
			return 0;
		}

		// 指定したインデックスが最初に装備する武器になる.
		m_weaponChangeAnimationTime = m_animation.PlayAnimation( changeAnimationType, true, true );

		// 次の行動移行が可能になるまでの時間.
		return m_weaponChangeAnimationTime;
	}

	// 武器を持つ.
	private void		_SetWeapon()
	{
		// 武器装着.
		this._ChangeWeapon( false );
		
		// アニメーションの武器サブセット設定.
		BCR_TPS_WeaponHoldType weaponHoldType = m_weaponList[m_equipWeaponIndex].GetWeaponHoldType();
		m_animation.SetUpperSubset( weaponHoldType );
	}

	// 武器交換.
	private void		_ChangeWeapon( bool a_isWeaponAnimationEnble )
	{
		// 体から武器を切り離す.
		for( int i=0; i<m_weaponList.Length; ++i ){
			m_weaponList[i].transform.parent = null;
		}
		
		// 武器装着.
		for( int i=0; i<m_weaponList.Length; ++i ){
			int idx = ( m_equipWeaponIndex + i ) % m_weaponList.Length;
			BCR_TPS_SoldierWeapon weapon = m_weaponList[idx];
			
			if( i == 0 ){
				// 手に持つ武器.
				weapon.AttachEquipLocator( m_weaponLocator );
				if( a_isWeaponAnimationEnble ){
					weapon.ChangeEquipForm();
				} else {
					weapon.SetEquipForm();
				}
			} else {
				// 関節に装着する武器.
				Transform hanger = m_weaponHangerNull;
				if( weapon.IsHangerBack() ){
					if( m_weaponHangerBack.childCount == 0 ){
						hanger = m_weaponHangerBack;
					}
				} else if( weapon.IsHangerWaist() ){
					if( m_weaponHangerWaist.childCount == 0 ){
						hanger = m_weaponHangerWaist;
					}
				}
				weapon.AttachShoulderLocator( hanger );
				weapon.SetShoulderForm();
			}
			
			// 物理演算を無効化する.
			weapon.DisablePhysics();
		}
	}

	/// <summary>
	/// 武器交換可能か.
	/// </summary>
	public bool		CanWeaponChange()
	{
		return ActionAttributeTable[(int)m_action].canWeaponChange;
	}

	/// <summary>
	/// 構え位置を設定.
	/// </summary>
	public void		SetAimPoint( Vector3 a_aimPoint )
	{
		m_aimPoint = a_aimPoint;
	}

	/// <summary>
	/// 構え位置を取得.
	/// </summary>
	public Vector3		GetAimPoint()
	{
		return m_aimPoint;
	}

	/// <summary>
	/// 高い姿勢か.
	/// </summary>
	public bool		IsHighPosture()
	{
		return ActionAttributeTable[(int)m_action].isHighPosture;
	}

	/// <summary>
	/// 低い姿勢か.
	/// </summary>
	public bool		IsLowPosture()
	{
		return !ActionAttributeTable[(int)m_action].isHighPosture;
	}

	//####

	/// <summary>
	/// リザルトポーズに移行する.
	/// </summary>
	public void		ResultPoseIn()
	{
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ResultStay, true, true );
		m_action = Action.ResultPose;
	}
	
	/// <summary>
	/// リザルトポーズ再生（勝利）.
	/// </summary>
	public float	ResultPoseGood()
	{
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ResultGoodIn, true, true );
		time += m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.ResultGoodLoop );
		m_action = Action.ResultPose;
		return time;
	}
	
	/// <summary>
	/// リザルトポーズ再生（通常）.
	/// </summary>
	public float	ResultPoseNormal()
	{
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ResultNormalIn, true, true );
		time += m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.ResultNormalLoop );
		m_action = Action.ResultPose;
		return time;
	}

	/// <summary>
	/// リザルトポーズ再生（撤退）.
	/// </summary>
	public float	ResultPoseBad()
	{
		float time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.ResultBadIn, true, true );
		time += m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.ResultBadLoop );
		m_action = Action.ResultPose;
		return time;
	}

	// 頭の位置.
	public Transform	GetHeadLocator()
	{
		return m_headLocator;
	}

	// ロックオン修正位置.
	public Transform	GetLockOnLocator()
	{
		return m_lockOnLocator;
	}
	
	// 胴体コライダー.
	public Collider		GetBodyCollider()
	{
		return m_bodyCollider;
	}
	
	// 頭コライダー.
	public Collider		GetHeadCollider()
	{
		return m_headCollider;
	}
	
	/// <summary>
	/// 低姿勢撃ち非対応状態か.
	/// </summary>
	public bool		IsLowAngle()
	{
		switch( m_action ){
		case Action.CrouchingStagger:
		case Action.Tumble:
		case Action.CrouchingWeaponChange:
		case Action.Crouch:
		case Action.Dead:
		case Action.CrouchingReload:
			return true;
		default:
			break;
		}
		return false;
	}
	
	// アニメーションに応じて姿勢情報を取得する.
	private Posture		GetPosture( Action a_action )
	{
		return ActionAttributeTable[(int)a_action].posture;
	}

	// 動きを取得.
	public BCR_TPS_Tween		GetTween()
	{
		return m_tween;
	}

	// 走りの動きの速さを指定.
	public void			SetRunSpeed( float a_speed )
	{
		a_speed *= RunSpeedToRunAnimationSpeed;
		for( BCR_TPS_SoldierAnimationSubsetType subsetType = BCR_TPS_SoldierAnimationSubsetType.UpperHG;
			subsetType < BCR_TPS_SoldierAnimationSubsetType.UpperNone;
			++subsetType
		){
			m_animation.SetAnimationSpeed( subsetType, BCR_TPS_SoldierAnimationType.RunAim,		a_speed );
			m_animation.SetAnimationSpeed( subsetType, BCR_TPS_SoldierAnimationType.RunAimL,	a_speed );
			m_animation.SetAnimationSpeed( subsetType, BCR_TPS_SoldierAnimationType.RunAimR,	a_speed );
		}
		
		// 上半身と下半身があるアニメーション.
		m_animation.SetAnimationSpeed( BCR_TPS_SoldierAnimationSubsetType.Lower, BCR_TPS_SoldierAnimationType.DamageRun,		a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_SoldierAnimationSubsetType.Lower, BCR_TPS_SoldierAnimationType.RunAttack,		a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_SoldierAnimationSubsetType.Lower, BCR_TPS_SoldierAnimationType.WeaponChangeRun,	a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_SoldierAnimationSubsetType.Lower, BCR_TPS_SoldierAnimationType.RunReload,		a_speed );
	}

	//####
	
	// アニメーションイベント(足音).
	private void OnStep()
	{
		if( m_action == Action.Ladder ){
		} else if( this.GetPosture( m_action ) == Posture.Run ){
		}
	}

	// アニメーションイベント.
	private void OnChangeWeapon()
	{
		this._ChangeWeapon( true );
	}

	// アニメーションイベント.
	private void OnDropWeapon()
	{
		this.DropWeapon( 0, 0 );
	}
	
	// アニメーションイベント.
	private void OnDown( int a_value )
	{
	}

	//####
	
	// Ragdoll有効化.
	public void		EnableRagdoll( Vector3 a_force )
	{
		if( m_bodyCollider != null ){
			m_bodyCollider.enabled = false;
		}
		if( m_headCollider != null ){
			m_headCollider.enabled = false;
		}
		if( m_ragdollCollider != null ){
			// アニメーションの更新停止.
			m_animation.Stop();
			
			for( int i=0; i<m_ragdollCollider.Count; ++i ){
				m_ragdollCollider[i].enabled = true;
				m_ragdollCollider[i].rigidbody.isKinematic	= false;
				m_ragdollCollider[i].rigidbody.velocity		= Vector3.zero;
			}
			
			this.transform.Find( "Root_chara/Navel" ).rigidbody.AddForce( a_force, ForceMode.Impulse );
		}
	}
	
	// Ragdoll無効化.
	public void		DisableRagdoll()
	{
		if( m_bodyCollider != null ){
			m_bodyCollider.enabled = true;
		}
		if( m_headCollider != null ){
			m_headCollider.enabled = true;
		}
		if( m_ragdollCollider != null ){
			for( int i=0; i<m_ragdollCollider.Count; ++i ){
				m_ragdollCollider[i].enabled = false;
				m_ragdollCollider[i].rigidbody.isKinematic = true;
			}
		}
	}
	
	// Ragdoll有効か.
	public bool		IsRagdollUsable()
	{
		return m_ragdollCollider != null;
	}

	//####
	
	/// <summary>
	/// モデルの有効化・無効化.
	/// </summary>
	public void		SetModelActivate( bool a_flag )
	{
		this.transform.Find( "Root_chara/Poly" ).gameObject.SetActive( a_flag );
	}

	//####
	
	/// <summary>
	/// 銃の表示/非表示.
	/// </summary>
	public void SetVisibleWeapon( bool in_flag )
	{		
		Transform gun_transform = this.transform.Find(
			"Root_chara/Navel/spine/spine1/rightShoulder" +
			"/rightArm/rightForeArm/rightHand" +
			"/rightHand_Null/WEA_R" );
		
		if( gun_transform == null ) {
			
			return;
		}
		
		GameObject gun_object = gun_transform.gameObject;
				
		if( gun_object != null ) {
			gun_object.SetActiveRecursively( in_flag );
		}
	}

	/// <summary>
	/// 腕の表示/非表示.
	/// </summary>
	public void SetVisibleHand( HandType visibleHandNo )
	{		
		// 表示するハンドオブジェクトのインデックス.
		int showIndex = (int)visibleHandNo;
		
		List<GameObject> hands = new List<GameObject>();
		
		if(this.transform.Find( "Root_chara/Poly/hand_04" ) == null){
			return;
		}
		
		hands.Add( this.transform.Find( "Root_chara/Poly/hand_04" ).gameObject );//drone	
		hands.Add( this.transform.Find( "Root_chara/Poly/hand_03" ).gameObject );
		hands.Add( this.transform.Find( "Root_chara/Poly/hand_01" ).gameObject );//素手
		hands.Add( this.transform.Find( "Root_chara/Poly/hand_02" ).gameObject );//ナイフ
		
		// まず腕すべて非表示.
		foreach( GameObject hand in hands ) {
			hand.SetActiveRecursively( false );
		}
		
		// 指定番号の腕を表示.
		hands[ showIndex ].SetActiveRecursively( true );
	}

	/// <summary>
	/// 近接攻撃をつかまれた
	/// </summary>
	public float Melee()
	{
		float time = 0;

		if( m_action == Action.Crouch ){
			return time;			
		}
		
		// 武器交換の中断.
		this.CancelWeaponChange();

		//素手かナイフを持たせる.
		this.SetWeapon( (int)BCR_TPS_Soldier.HandType.nuckle );
		int iKind = (int)m_weaponList[m_equipWeaponIndex].GetWeaponHoldType();//0:gun 1:nuckle 2:knife	
		
		//素手のときだけ武器を非表示にする.
		if(iKind == 1)
		{
			//素手のとき
			this.SetVisibleWeapon(false);//武器を見えなくする
		}else{
			//素手じゃないとき
			this.SetVisibleWeapon(true);//武器を見えるようにする
		}
		
		//使用する武器の手が表示されるように指定する.
		this.SetVisibleHand((BCR_TPS_Soldier.HandType)iKind);
		
		//直立モーションへ移行.
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand, 0.0f );
		time = 0.2f;
		m_action = Action.Crouch;
		
		return time;
	}
	
	//反撃時の演出終了
	public float EndMelee()
	{
		//直立モーションへ移行.
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand, 0.0f );
		float time = 0.2f;
		m_action = Action.Crouch;
		return time;
	}
	
	/// <summary>
	/// 近接攻撃反撃時の演出終了後の武器復元処理
	/// </summary>
	public float ChangeGunStay()
	{
	   //最初に銃以外を持っていたら元に戻す
	   //近接攻撃の演出はしゃがみ状態でしか行われないので待機モーションに復元するだけでよい
	   float time = 0.0f;
	   int iKind = (int)m_weaponList[m_equipWeaponIndex].GetWeaponHoldType();//0:gun 1:nuckle 2:knife	
	   
	   if(iKind == 0 || iKind == 4){//既にドローンか銃を持っている場合
			return time;	
	   }
		
		// 武器交換の中断.
		this.CancelWeaponChange();
	   //本来の武器を持たせる.
	   this.SetWeapon( (int)BCR_TPS_Soldier.HandType.gun );//再生時はいつも銃のはず	   
		
		if(iKind == 1){//素手を持っていた場合
			//武器を表示する.
			this.SetVisibleWeapon(true);
		}
		
	   //武器に合わせた手にする.
	   int iHandType = (int)m_weaponList[m_equipWeaponIndex].GetWeaponHoldType();//0:gun 1:nuckle 2:knife 3:pool 4:drone
	   this.SetVisibleHand((BCR_TPS_Soldier.HandType)iHandType);
	   
	   //直立モーションへ移行.
		m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Stand, 0.0f );
		time = 0.2f;
		m_action = Action.Stand;
		return time;
	}
	
	/// <summary>
	/// 近接攻撃反撃時の演出 反撃に映る動作まで
	/// </summary>
	public float StartMeleeAttackAnim(){
		
		return m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.Attack );
		
	}
	
	/// <summary>
	/// 近接ブロー反撃時の演出 
	/// </summary>
	public float Blow()
	{		
		m_action = Action.Blow;
		return m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownLoop );
	}
	
	/// <summary>
	/// ブローのある状態遷移を再生する
	/// <param name="pattern">0:しゃがみから銃を構えた状態、1:立ち状態から銃を構えいる状態</param>
	/// </summary>
	public float progressBlow(int pattern){
		float time = 0.0f;
		switch(pattern){
			case 0:
				time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownToCrouch );//しゃがみ→構え
				break;
			case 1:
				time = m_animation.PlayAnimation( BCR_TPS_SoldierAnimationType.KnockdownToRun1 );//起立→構え
				break;
		}
		return time;
	}
	
	/// <summary>
	/// 近接ブロー反撃時の演出 立ち状態に戦移行するモーションを登録する	
	/// </summary>
	public float StartStandMotion()
	{		
		return m_animation.PlayAnimationQueued( BCR_TPS_SoldierAnimationType.Stand );
	}

	/// <summary>
	/// 近接で吹き飛び演出中のアップデート
	/// </summary>
	public void OnUpdateBlow(){
		
	}

}
