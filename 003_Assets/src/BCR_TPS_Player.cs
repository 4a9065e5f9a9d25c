/*
 * Drives the player character in a path-based third-person shooter: it moves along path nodes,
 * climbs ladders, aims and locks onto enemies, fires a hand weapon, fights in melee, and takes
 * damage, dies and revives. Setup creates the soldier model, the path walker and the sound helper,
 * and it must run before Update has any effect. Update waits for the soldier to be ready and then,
 * each frame, runs the handler for the current Action. The path walker reports progress back
 * through the TargetHandler callbacks. Input calls such as Shooting, AdjustSight and MoveRight
 * only set flags or start moves, and the next frame's update acts on them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤー.
/// </summary>
public class BCR_TPS_Player : BCR_TPS_Target
	, BCR_TPS_PathNode.TargetHandler
{
	/// <summary>
	/// Snaps the player onto a path node: it parents the player to the node's transform, places it
	/// at the given position and gives the soldier model the node's rotation.
	/// </summary>
	void BCR_TPS_PathNode.TargetHandler.OnNodeSet( Transform a_attachNode, Vector3 a_position, Quaternion a_rotation )
	{
		transform.parent = a_attachNode;
		transform.position = a_position;
		m_soldier.transform.rotation = a_rotation;
	}
	
	/// <summary>
	/// Starts a walk along the path. Any attack is dropped without resuming movement, speed goes
	/// back to the base value, and the delay returned by the run animation is stored so that
	/// UpdateMove holds the player still until that delay has passed.
	/// </summary>
	void BCR_TPS_PathNode.TargetHandler.OnMoveStart( Vector3 a_position, Quaternion a_rotation )
	{
		CancelAttack( false );
		SetAction( Action.Move );
		
		ResetMoveSpeed();
		
		m_moveDelayTimer = m_soldier.Run();
		
		UpdatePositionAndDirection( a_position );
	}
	
	/// <summary>
	/// Called each step while the path walker moves the player. The rotation it receives is not
	/// used, because facing comes from the direction of travel in UpdatePositionAndDirection.
	/// </summary>
	void BCR_TPS_PathNode.TargetHandler.OnMove( Vector3 a_position, Quaternion a_rotation )
	{
		UpdatePositionAndDirection( a_position );
	}

	void BCR_TPS_PathNode.TargetHandler.OnMoveEnd( Vector3 a_position, Quaternion a_rotation )
	{
		// Cleared on every arrival, including the Dying case below, so a forced move never
		// outlives the path segment.
		m_isForcedMove = false;
		
		// A dying player keeps its death pose, so position, rotation and the arrival report are
		// all skipped.
		if( m_action == Action.Dying )
		{
			return;
		}
		
		transform.position = a_position;
		m_soldier.transform.rotation = a_rotation;
	
		// A player who was shooting while moving keeps shooting in place. If recoil time is still
		// left, the shoot pose is replayed; otherwise the aim pose is used. Either way the action
		// becomes Attack, so UpdateAttack keeps running.
		if( m_action == Action.MoveAttack )
		{
			if( m_recoilWaitTimer > 0.0f )
			{
				m_soldier.Shoot( false );
			}
			else
			{
				m_soldier.Aim( false );
			}
			SetAction( Action.Attack );
		}
		else
		{
			Stay();
		}
		
		// Tells the manager which node was reached; this happens for every arrival except while
		// dying.
		m_manager.ReportPlayerArrivesNode( m_pathPlayer.GetCurrentNode() );
	}

	/// <summary>
	/// Starts a ladder segment. The soldier first faces along the travel direction and is then
	/// given the ladder rotation directly, and the action becomes Ladder so that only path updates
	/// run.
	/// </summary>
	void BCR_TPS_PathNode.TargetHandler.OnLadderMoveStart( Vector3 a_position, Quaternion a_rotation )
	{
		UpdatePositionAndDirection( a_position );
		
		m_soldier.transform.rotation = a_rotation;
		
		SetAction( Action.Ladder );
	}

	void BCR_TPS_PathNode.TargetHandler.OnLadderSection( BCR_TPS_PathNode.Player.LadderMoveState a_state )
	{
		// Maps each ladder phase to a soldier animation. UpStart shares the climb loop animation,
		// and DownStart shares the first descend-in animation.
		switch( a_state )
		{
		case BCR_TPS_PathNode.Player.LadderMoveState.UpStart:
		case BCR_TPS_PathNode.Player.LadderMoveState.UpLoop:
			m_soldier.ClimbLadderLoop();
			break;
		case BCR_TPS_PathNode.Player.LadderMoveState.UpOut1:
			m_soldier.ClimbLadderOut1();
			break;
		case BCR_TPS_PathNode.Player.LadderMoveState.UpOut2:
			m_soldier.ClimbLadderOut2();
			break;
		case BCR_TPS_PathNode.Player.LadderMoveState.DownStart:
		case BCR_TPS_PathNode.Player.LadderMoveState.DownIn1:
			m_soldier.DownLadderIn1();
			break;
		case BCR_TPS_PathNode.Player.LadderMoveState.DownIn2:
			m_soldier.DownLadderIn2();
			break;
		case BCR_TPS_PathNode.Player.LadderMoveState.DownLoop:
			m_soldier.DownLadderLoop();
			break;
		}
	}

	/// <summary>
	/// Sets the position exactly, with no slerp, and passes progress to the soldier so the climb
	/// animation stays in step with the motion.
	/// </summary>
	void BCR_TPS_PathNode.TargetHandler.OnLadderSectionMove( Vector3 a_position, float a_progress )
	{
		transform.position = a_position;

		m_soldier.SyncLadderMove( a_progress );
	}

	void BCR_TPS_PathNode.TargetHandler.OnLadderMoveEnd( Vector3 a_position, Quaternion a_rotation )
	{
		// Leaving the ladder goes straight back to Move with the run animation. The speed and the
		// move delay are not reset here.
		SetAction( Action.Move );
		
		transform.position = a_position;
		m_soldier.Run();
	}

	void BCR_TPS_PathNode.TargetHandler.OnMoveRelay()
	{
	}

	//--------------------------------------
	public int getBodyCoefficient()
	{
		return m_bodyCoefficient;
	}
	
	public int getInteligenceCoefficient()
	{
		return m_inteligenceCoefficient;
	}
	
	public int getMentalCoefficient()
	{
		return m_mentalCoefficient;
	}
	
	public void setBulletProofVest( bool bSet )
	{
		m_bulletProofVest = bSet;
	}
	
	public bool isBulletProofVest()
	{
		return m_bulletProofVest;
	}
	
	/// <summary>
	/// Damage an enemy deals to the player. A bulletproof vest picks the half-damage mode, and the
	/// body coefficient is taken into account in the calculation.
	/// </summary>
	public int getEnemyAttackPower( BCR_TPS_EnemySoldier a_Enemy )
	{
		BCR_List_TPS_Enemy enemyParam = a_Enemy.getEnemyParam();
		PSY_FPS_BattleCoefCalc.eBulletproofVest bulletProofVest = isBulletProofVest()?PSY_FPS_BattleCoefCalc.eBulletproofVest.eBullet_Half:PSY_FPS_BattleCoefCalc.eBulletproofVest.eBullet_None;
		return PSY_FPS_BattleCoefCalc.CalcEnemyAttackDamage( bulletProofVest, enemyParam.attack, m_bodyCoefficient );
	}
	
	public int getPlayerAttackPower( BCR_TPS_EnemySoldier a_Enemy )
	{
		BCR_List_TPS_Enemy enemyParam = a_Enemy.getEnemyParam();
		return PSY_FPS_BattleCoefCalc.CalcPlayerCloseAttackDamage( m_bodyCoefficient, enemyParam.defense );
	}
	
	public bool IsMelee()
	{
		return (m_action == Action.Melee);
	}
	
	/// <summary>
	/// True in any attack step other than None, including Prepare and Recoil.
	/// </summary>
	public bool IsAttack()
	{
		return(m_attackStep != AttackStep.None);
	}

	//---近接開始
	private void setPauseAllEnemy( bool bpause, BCR_TPS_Enemy ignoreEnemy )
	{
		// Pauses or resumes every target that has the Enemy attribute and a BCR_TPS_Enemy
		// component, except ignoreEnemy. Null entries in the manager's list are skipped.
		LinkedList<BCR_TPS_Target> targetList = m_manager.GetTargetList();
		foreach( BCR_TPS_Target target in targetList )
		{
			if( target == null || !target.IsIncludeAttribute( BCR_TPS_Target.Attribute.Enemy ) )
			{
				continue;
			}
			
			BCR_TPS_Enemy enemy = target.GetComponent<BCR_TPS_Enemy>();
			if( enemy != null )
			{
				if( enemy != ignoreEnemy )
				{
					enemy.Pause( bpause );
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a melee exchange with one enemy. Nothing happens if either side is already dead or
	/// dying. Every other enemy is paused so that only this one acts. The hand is lowered, and the
	/// melee state machine starts from Idle with its timer cleared.
	/// </summary>
	public void StartMeleeAttack( BCR_TPS_EnemySoldier in_enemy )
	{
		if( in_enemy.IsDead() )
		{
			return;
		}
		if( IsDead() )
		{
			return;
		}
		
		setPauseAllEnemy( true, in_enemy );
		
		m_meleeTarget = in_enemy;
		m_manager.StartFighting( in_enemy );

		// 手を降ろす
		BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
		hand.HandDown();

		SetAction( Action.Melee );
		m_meleeState = MeleeState.Idle;
		m_meleeTimer = 0.0f;
		
		m_attackStep = AttackStep.None;
	}
	
	public void EndMeleeAttack( bool in_ui = false )
	{
		// The melee target is passed as the ignored enemy so the resume below leaves it alone,
		// since StartMeleeAttack never paused it.
		BCR_TPS_EnemySoldier enemy = ( m_meleeTarget != null ) ? m_meleeTarget.GetComponent<BCR_TPS_EnemySoldier>() : null;
		
		setPauseAllEnemy( false, enemy );
		
		SetAction( Action.Stay );
		
		// Only callers that need the fighting UI closed pass true. The success path in
		// TapMeleeAttackUI passes false, and takeDamagebyEnemyMelee closes the UI itself.
		if( in_ui )
		{
			m_manager.EndFighting();
		}

		// 手を戻す
		BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
		hand.HandUp();
	}

	/// <summary>
	/// Handles a failed melee input. The state moves to Damage, the fighting UI closes, and the
	/// enemy's counterattack starts; its returned duration becomes the wait before damage is
	/// applied in UpdateActionMelee.
	/// </summary>
	private void takeDamagebyEnemyMelee()
	{
		BCR_TPS_EnemySoldier enemy = m_meleeTarget.GetComponent<BCR_TPS_EnemySoldier>();
		if( enemy != null )
		{
			m_meleeState = MeleeState.Damage;
			m_manager.EndFighting();
			m_reStartMeleeTimer = enemy.StartMeleeAttack();
			m_meleeTimer = 0.0f;
		}

	}

	/// <summary>
	/// Resolves a melee button press. A YELLOW or RED gauge result hits the enemy, and RED is
	/// passed as the critical flag and plays the critical sound. Any other result lets the enemy
	/// counter. The hit direction is the unit vector from player to enemy scaled to length 1000.
	/// </summary>
	public void TapMeleeAttackUI( UIBattleFighting.eButton i_Button, BlowGaugeOther.eGaugeType type )
	{
		BCR_TPS_EnemySoldier enemy = m_meleeTarget.GetComponent<BCR_TPS_EnemySoldier>();

		if( type == BlowGaugeOther.eGaugeType.YELLOW || type == BlowGaugeOther.eGaugeType.RED )
		{
			// 成功
			Vector3 dir = enemy.transform.position - transform.position;
			dir.Normalize();
			dir *= 1000.0f;
			enemy.MeleeDamage( getPlayerAttackPower( enemy ), type==BlowGaugeOther.eGaugeType.RED, enemy.GetLockOnPosition(), dir );
			m_manager.SetFightingEnemyHP( enemy );

			EndMeleeAttack();
			BCR_TPS_Manager.Instance.OpenSupportMessage( PSY_SupportMessage.MessageState.FIGHTING_GET_DOWN );
			if( type == BlowGaugeOther.eGaugeType.RED )
			{
				BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[ (int)BattleSoundDefine.Id.Se.SE_MELEE_SUCCESS_CRITICAL ] );
			}
			else
			{
				BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[ (int)BattleSoundDefine.Id.Se.SE_MELEE_SUCCESS ] );
			}
		}
		else
		{
			// 反撃された
			takeDamagebyEnemyMelee();
		}
	}

	/// <summary>
	/// Runs the melee state machine each frame while the action is Melee. If the target is gone or
	/// dead, melee ends and the fighting UI closes. In Damage the counter lands after
	/// m_reStartMeleeTimer seconds; if the player survives, Damaged waits 1 second and then
	/// StartMeleeAttack runs again. For example, a counter that lasts 0.8 s applies damage on the
	/// first frame after 0.8 s and restarts melee about 1 s after that.
	/// </summary>
	private void  UpdateActionMelee( float dt )
	{
		if( m_meleeTarget == null )
		{
			// 強制中断
			EndMeleeAttack( true );
			return;
		}
		
		BCR_TPS_EnemySoldier enemy = m_meleeTarget.GetComponent<BCR_TPS_EnemySoldier>();
		if( enemy.IsDead() )
		{
			EndMeleeAttack( true );
			return;
		}
		
		switch( m_meleeState )
		{
		case MeleeState.Idle:	// 見てるだけ
			break;
		case MeleeState.Damage:
			m_meleeTimer += dt;
			if( m_meleeTimer > m_reStartMeleeTimer )
			{
				// The direction points from the enemy toward the player, which is the direction
				// the hit pushes the player.
				Vector3 dir = transform.position - enemy.transform.position;
				dir.Normalize();
				Damage( getEnemyAttackPower( enemy ), 0, enemy.getWeaponHoldType(), enemy.transform.position, dir );
				int _seNo = -1;
				switch( enemy.getWeaponHoldType() )
				{
				// The knuckle and pole weapons share the knuckle hit sound; any other hold type
				// plays no sound.
				case BCR_TPS_WeaponHoldType.Knukle:	_seNo = (int)BattleSoundDefine.Id.Se.SE_GET_HIT_BY_KNUCKLE;		break;	
				case BCR_TPS_WeaponHoldType.Knife:	_seNo = (int)BattleSoundDefine.Id.Se.SE_GET_HIT_BY_KNIFE;		break;	
				case BCR_TPS_WeaponHoldType.Pole:	_seNo = (int)BattleSoundDefine.Id.Se.SE_GET_HIT_BY_KNUCKLE;		break;
				default:
					break;
				}
				
				if( _seNo != -1 )
				{
					BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[ _seNo ] );
				}
				
				// ダメージ
				if( ! IsDead() )
				{
					m_reStartMeleeTimer = 1.0f;
					m_meleeState = MeleeState.Damaged;
				}
				else
				{
					// 負け
					setPauseAllEnemy( false, null );
				}

			}
			// If the player died, Damage has already switched the action to Dying, so this method
			// stops being called.
			break;
		case MeleeState.Damaged:
			m_meleeTimer += dt;
			if( m_meleeTimer > m_reStartMeleeTimer )
			{
				// もう一回攻撃
				StartMeleeAttack( enemy );
			}
			break;
			
		}
	}
	
	//--------------------------------------
	public static bool IsDebugInvincible
	{
		get;
		set;
	}
	
	/// <summary>
	/// Delay in seconds between a Damage(int) hit and the paralyzer hit sound that Update plays.
	/// </summary>
	private static readonly float m_gunSoundTiming = 0.1f;
	
	private static readonly float m_shootRange = 1000.0f;
	/// <summary>
	/// Top-level player state; UpdateActive dispatches on it each frame, and IsEffectiveDamage uses
	/// it to ignore hits in some states.
	/// </summary>
	private enum Action
	{
		Stay,			// 停止中
		Move,			// 移動中
		MoveTurn,		// 移動中の反転中
		Ladder,			// 梯子移動中
		Attack,			// 攻撃開始待機中
		MoveAttack,		// 移動しながら攻撃
		Damage,			// ダメージ音
		Dying,			// 瀕死
		Revive,			// 復帰
		ResultPose,		// リザルト演出
		Dead,			// 死亡
		Melee,			// 近接
	}
	
	/// <summary>
	/// Sub-steps of a shot. UpdateAttack advances them in order, and several steps can pass in one
	/// frame.
	/// </summary>
	private enum AttackStep
	{
		None,			// 無動作
		Prepare,		// 構え中
		Aim,			// 構え完了
		Shoot,			// 射撃中
		Recoil,			// 硬直
	}
	
	/// <summary>
	/// How the aim point is chosen. Auto and Scan aim at the lock-on target; SemiAuto and Manual
	/// only drop a target that is no longer valid. SemiAuto falls back to Auto once shooting stops.
	/// </summary>
	private enum AimMode
	{
		Auto,			// 自動
		SemiAuto,		// entaライン補正
		Manual,			// 手動
		Scan,
	}

	private enum MeleeState
	{
		Idle,		// ただ見てるだけ
		Attack,		// 攻撃中
		Damage,		// 攻撃喰らって待機
		Damaged,	// ダメージ
	}
	
	private enum ReviveStep
	{
		ToCrouch,		// しゃがみ状態までのアニメーション
		TurnCrouch,		// しゃがんでから向きを変える
	}
	
	private enum State
	{
		Init,			// 初期化
		Setup,			// 生成
		Active,			// 稼働中
	}
	
	//--------------------------------------
	private AttackStep		m_attackStep;

	private ReviveStep		m_reviveStep;

	public GameObject soldierPrefab;

	private BCR_TPS_Soldier	m_soldier;
	
	private State			m_state;
	
	private Action			m_action;
	
	private BCR_TPS_Manager m_manager;
	
	
	private BCR_TPS_PlayerCamera	m_playerCamera;
	

	private BCR_TPS_PathNode.Player	m_pathPlayer;

	private BCR_TPS_UISight	m_sight;

	/// <summary>
	/// Current lock-on target. SetLockOnTarget replaces it with the target's root target; it is
	/// null when nothing is locked.
	/// </summary>
	private BCR_TPS_Target	m_lockOnTarget;
	
	private AimMode			m_aimMode;
	
	/// <summary>
	/// Turned off by SetLowVisibility in darkness without night vision, which stops
	/// SerachClosestLockOnTarget from finding anything.
	/// </summary>
	private bool			m_canAutoLockOn;

	private Vector2			m_sightBasePos;
	
	/// <summary>
	/// Sight adjustment in UI units: the adjust rate multiplied by the UI render width.
	/// </summary>
	private Vector2			m_sightOffset;
	
	private float			m_baseMoveSpeed;
	
	private float			m_moveSpeed;
	
	private float			m_moveSpeedChangeFrom;
	
	private float			m_moveSpeedChangeTo;
	
	/// <summary>
	/// Progress of the speed tween from 0 to 1. A value of 1 means no tween is running, which
	/// ResetMoveSpeed sets.
	/// </summary>
	private float			m_moveSpeedChangeTimer;
	
	private BCR_TPS_Tween.Interpolation		m_moveSpeedChangeInterpolation;
	
	private float			m_moveSpeedChangeSpeed;
	
	/// <summary>
	/// Seconds left before path movement starts after the run animation begins. UpdateMove counts
	/// it down and carries any overshoot into the first moving frame.
	/// </summary>
	private float			m_moveDelayTimer;
	
	private float			m_damageWaitTimer;
	
	private float			m_reviveDelayTimer;
	
	/// <summary>
	/// Set by Shooting or AdjustSight and cleared at the end of every UpdateActive, so input has to
	/// be sent every frame for the shot to continue.
	/// </summary>
	private bool			m_isShootButtonHold;
	
	/// <summary>
	/// Recoil time left after a shot. UpdateAttack_Recoil counts it down, and OnMoveEnd uses it to
	/// choose the shoot or aim pose.
	/// </summary>
	private float			m_recoilWaitTimer;
	
	/// <summary>
	/// Seconds returned by the soldier's aim animation. The Prepare step waits for this to run out.
	/// </summary>
	private float			m_shootPrepareTimer;
	
	private int				m_life;
	
	private int				m_maxLife;
	
	/// <summary>
	/// Stagger meter from 0 to 100. It refills at 10/3 per second in UpdateActive, and the impact
	/// of each Damage call is subtracted from it; reaching 0 triggers the Damage action.
	/// </summary>
	private float			m_endurance;
	
	private bool			m_hasNightVision;
	
	private bool			m_isInvincible;
	
	private Vector3			m_throwStartPoint;
	
	private Vector3			m_throwVelocity;
	
	/// <summary>
	/// Personal parameters. Setup reads them from player data and replaces a value of 0 with 30.
	/// </summary>
	private int				m_bodyCoefficient		= 1;
	private int				m_inteligenceCoefficient		= 1;
	private int 			m_mentalCoefficient		= 1;
	private bool			m_bulletProofVest;
	
	//-----------------------------------
	// 拳銃専用
	private bool			m_gunDamageFlag;		// 拳銃ダメージ再生フラグ
	private float			m_gunTimer;				// 拳銃ダメージの再生タイミング

	//-----------------------------------
	// 近接専用
	private MeleeState		m_meleeState;
	/// <summary>
	/// Wait in seconds before the next melee phase: the enemy's counter duration in Damage, and 1
	/// second in Damaged.
	/// </summary>
	private float			m_reStartMeleeTimer;
	private float			m_meleeTimer;
	private BCR_TPS_Target	m_meleeTarget;
	
	//-----------------------------------
	// 射撃時の効果音専用
	private			SoundDominator			m_gunSound;
	/// <summary>
	/// Hand weapon type applied in updateGunType. It is reset to paralyzer when setup completes and
	/// by ResetHand.
	/// </summary>
	private BCR_TPS_PlayerHand.DominatorType m_nowGuntype;
	/// <summary>
	/// Counts calls to SetLockOnTarget that leave no target while no camera animation plays. Once
	/// the count has reached 2, each further such call asks the manager for the search decoration.
	/// </summary>
	private int				m_count;

	//-----------------
	public BCR_TPS_Player()
	{
	}
	
	//----------------------------------------------------
	private bool m_isForcedMove;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		m_lockOnTarget = null;

		m_isShootButtonHold = false;
		
		m_state	= State.Init;

		SetAction( Action.Stay );
		
		// Base run speed in units per second. ResetMoveSpeed copies it into m_moveSpeed, so it has
		// to be set before that call.
		m_baseMoveSpeed = 7.0f;
		
		ResetMoveSpeed();
		
		m_moveDelayTimer = 0.0f;
		
		m_damageWaitTimer = 0.0f;
		
		m_reviveDelayTimer = 0.0f;

		m_bulletProofVest = false;

		// 拳銃専用
		m_gunDamageFlag = false;
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update()
	{
		//----------------
		// 初期化中
		switch( m_state )
		{
		case State.Init:
			break;
			
		// 生成開始
		case State.Setup:
			// Setup puts the state at Setup, and the soldier is only initialized once its model
			// reports ready. Until then the player does nothing each frame.
			if( m_soldier.IsReady() )
			{
				m_soldier.Initialize( 0, BCR_TPS_Soldier.InitializedAnimation.Stand );
				m_soldier.SetRunSpeed( m_baseMoveSpeed );
				
				m_manager.SetScopeEnable( false );
				m_manager.SetNightVisionEnable( m_hasNightVision );
				
				// From here IsReady returns true and UpdateActive runs every frame.
				m_state = State.Active;

				// 手を挙げておく
				m_manager.GetPlayerHand().HandUp();

				// 武道を戻しておく
				//	戻さないと前の武器種別の先行入力が残ってしまうので
				m_nowGuntype = BCR_TPS_PlayerHand.DominatorType.paralyzer;
				BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
			}
			break;
			
		// 稼働中
		case State.Active:
			UpdateActive();
			break;
		}
		
		//----------------
		// 共通処理
		
		//---------------------------
		// 拳銃専用
		if( m_gunDamageFlag == true )
		{
			// The check runs before the timer is advanced, so the sound plays on the first frame
			// where more than 0.1 s has already built up, and it plays only once per hit.
			if( m_gunTimer > m_gunSoundTiming )
			{
				// Se 再生
				BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[ (int)BattleSoundDefine.Id.Se.SE_DAMAGE_PARALIZER_LITTLE ] );
				m_gunDamageFlag = false;
			}
			m_gunTimer += Time.deltaTime;
		}
	}
	
	private void SetAction( Action a_nextAction )
	{
		m_action = a_nextAction;
	}
	
	/// <summary>
	/// Drops the current attack. MoveAttack goes back to Move, and when a_isResumeMove is true it
	/// also unpauses a paused path and restarts the run. Attack goes back to Stay. Other actions
	/// keep their state, but the attack step is still cleared.
	/// </summary>
	private void CancelAttack( bool a_isResumeMove )
	{
		m_attackStep = AttackStep.None;
		
		switch( m_action )
		{
		case Action.MoveAttack:
			if( a_isResumeMove && m_pathPlayer.IsPause() )
			{
				m_pathPlayer.Pause( false );
				m_soldier.Run();
			}
			SetAction( Action.Move );
			break;
		case Action.Attack:
			SetAction( Action.Stay );
			break;
		}
	}

	/// <summary>
	/// Per-frame logic once active. It uses the game's own delta time, updates the soldier and aim,
	/// refills endurance, and runs the current action's handler. The shoot flag is cleared last, so
	/// Shooting or AdjustSight calls made before the next update are seen exactly once.
	/// </summary>
	private void UpdateActive()
	{
		float dt = BCR_TPS_Time.GetDeltaTime();
		
		m_soldier.OnUpdate( dt );
		
		UpdateAim();
		
		// Refills 10/3 points per second, so endurance goes from 0 to the cap of 100 in 30
		// seconds.
		m_endurance += 10.0f*dt/3.0f;
		if( m_endurance > 100.0f )
		{
			m_endurance = 100.0f;
		}
		
		switch( m_action )
		{
		case Action.Stay:
			UpdateActionStay();
			break;
		case Action.Move:
			UpdateActionMove( dt );
			break;
		case Action.MoveTurn:
			UpdateActionMoveTurn( dt );
			break;
		case Action.Ladder:
			UpdateActionLadder( dt );
			break;
		case Action.Attack:
			UpdateActionAttack( dt );
			break;
		case Action.MoveAttack:
			UpdateActionMoveAttack( dt );
			break;
		case Action.Damage:
			UpdateActionDamage( dt );
			break;
		case Action.Dying:
			UpdateActionDying( dt );
			break;
		case Action.Revive:
			UpdateActionRevive( dt );
			break;
		case Action.ResultPose:
			break;
		case Action.Dead:
			break;
		case Action.Melee:
			UpdateActionMelee( dt );
			break;
		}
		
		// Keeps the camera's crouch framing in line with the soldier's posture, whatever the
		// action is.
		if( m_playerCamera != null )
		{
			m_playerCamera.SetPlayerCrouch( m_soldier.IsLowPosture() );
		}
		
		m_isShootButtonHold = false;
	}

	private void LateUpdate()
	{
	}
	
	/// <summary>
	/// Holding fire while standing starts an aim that does not move, and the attack step becomes
	/// Prepare through StartAttack.
	/// </summary>
	private void UpdateActionStay()
	{
		if( StartAttack() )
		{
			m_shootPrepareTimer = m_soldier.Aim( false );
			
			SetAction( Action.Attack );
		}
	}
	
	private void UpdateActionMove( float a_dt )
	{
		if( StartAttack() )
		{
			// Weapons that can shoot while moving aim on the move. Other weapons pause the path,
			// so the player stops where it is to shoot.
			if( m_soldier.GetEquipWeapon().CanMoveShoot() )
			{
				m_shootPrepareTimer = m_soldier.Aim( true );
			}
			else
			{
				m_shootPrepareTimer = m_soldier.Aim( false );
				
				m_pathPlayer.Pause( true );
			}
			
			SetAction( Action.MoveAttack );
		}
		
		UpdateMove( a_dt );
	}
	
	/// <summary>
	/// While the slowdown tween set by TurnBack is still running, the player keeps moving slowly.
	/// Once it ends, the path is reversed and speed eases back to base over 0.25 s.
	/// </summary>
	private void UpdateActionMoveTurn( float a_dt )
	{
		if( ! UpdateMoveSpeedChange( a_dt ) )
		{
			m_soldier.Run();
			m_pathPlayer.Reverse();
			ChangeMoveSpeed( m_baseMoveSpeed, 0.25f, BCR_TPS_Tween.Interpolation.EaseIn2 );
			SetAction( Action.Move );
		}
		
		m_pathPlayer.Update( m_moveSpeed*a_dt );
	}

	private void UpdateActionLadder( float a_dt )
	{
		m_pathPlayer.Update( m_moveSpeed*a_dt );
	}

	private void UpdateActionAttack( float a_dt )
	{
		UpdateAttack( a_dt );
	}
	
	private void UpdateActionMoveAttack( float a_dt )
	{
		UpdateMove( a_dt );
		UpdateAttack( a_dt );
	}
	
	/// <summary>
	/// A stagger lets the current move continue while the wait runs down. When it ends, the player
	/// resumes running if a move was in progress, or stands at the node otherwise.
	/// </summary>
	private void UpdateActionDamage( float a_dt )
	{
		UpdateMove( a_dt );
		
		m_damageWaitTimer -= a_dt;
		if( m_damageWaitTimer <= 0.0f )
		{
			if( m_pathPlayer.IsMoving() )
			{
				m_pathPlayer.Pause( false );

				m_soldier.Run();
				
				SetAction( Action.Move );
			}
			else
			{
				Stay();
			}
		}
	}
	
	/// <summary>
	/// While dying, the speed keeps easing toward 0 through the tween set by Damage, and the path
	/// keeps moving at that falling speed.
	/// </summary>
	private void UpdateActionDying( float a_dt )
	{
		UpdateMoveSpeedChange( a_dt );
		
		m_pathPlayer.Update( m_moveSpeed*a_dt );
	}
	
	/// <summary>
	/// Revive runs in two steps. ToCrouch waits for the revive animation, and then either resumes
	/// an interrupted move or crouches on the current node and turns to face it. TurnCrouch waits
	/// for that turn to end and then goes to Stay.
	/// </summary>
	private void UpdateActionRevive( float a_dt )
	{
		switch( m_reviveStep )
		{
		case ReviveStep.ToCrouch:
			m_reviveDelayTimer -= a_dt;
			if( m_reviveDelayTimer > 0.0f )
			{
				break;
			}
			
			if( m_pathPlayer.IsMoving() )
			{
				m_pathPlayer.Pause( false );
				m_moveDelayTimer = m_soldier.Run();
				ResetMoveSpeed();
				SetAction( Action.Move );
			}
			else
			{
				BCR_TPS_PathNode node = m_pathPlayer.GetCurrentNode();
				
				// A dot product above 0.75 means the soldier already faces within about 41 degrees
				// of the node's forward direction, so a plain crouch is used; otherwise the
				// crouch-turn animation plays.
				float dot = Vector3.Dot( m_soldier.transform.forward, node.transform.forward );
				if( dot > 0.75f )
				{
					m_soldier.Crouch();
				}
				else
				{
					m_soldier.CrouchToCrouch();
				}
				
				transform.position = m_pathPlayer.CalcApplyGravityPosition( node.transform.position );
				
				m_soldier.GetTween().TurnToSpeed( node.transform.rotation, 360.0f, BCR_TPS_Tween.Interpolation.EaseInOut2 );
				
				m_reviveStep = ReviveStep.TurnCrouch;
			}
			break;
		case ReviveStep.TurnCrouch:
			if( m_soldier.GetTween().IsEnd() )
			{
				SetAction( Action.Stay );
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns true and starts the Prepare step only when the shoot button was held this frame. The
	/// recoil timer is cleared so that no earlier recoil carries over.
	/// </summary>
	private bool StartAttack()
	{
		if( ! m_isShootButtonHold )
		{
			return false;
		}
		
		m_attackStep = AttackStep.Prepare;
		m_recoilWaitTimer = 0.0f;
		return true;
	}
	
	/// <summary>
	/// Nothing is aimed without a player camera. The weapon type is refreshed every frame after
	/// aiming, using whatever target remains locked.
	/// </summary>
	private void UpdateAim()
	{
		if( m_playerCamera == null )
		{
			return;
		}
		
		switch( m_aimMode )
		{
		case AimMode.Auto:
			UpdateAimAuto();
			break;
		case AimMode.SemiAuto:
			UpdateAimManual();
			// SemiAuto lasts only as long as the player keeps adjusting or attacking, and then
			// hands aiming back to Auto.
			if( ! m_isShootButtonHold && m_attackStep == AttackStep.None )
			{
				m_aimMode = AimMode.Auto;
			}
			break;
		case AimMode.Manual:
			UpdateAimManual();
			break;
		case AimMode.Scan:
			UpdateAimAuto();
			break;
		}

		updateGunType();
	}
	
	/// <summary>
	/// Applies the weapon type to the hand for the locked target. A scanned target sets the type
	/// from its current crime coefficient; otherwise the last type is kept. Any value outside the
	/// three listed types falls back to paralyzer.
	/// </summary>
	private void updateGunType()
	{
		BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
		if( m_lockOnTarget != null )
		{
			BCR_TPS_Enemy enemy = m_lockOnTarget.GetComponent<BCR_TPS_Enemy>();
			
			if( enemy.isScaned() )
			{
				// 撃なし
				m_gunSound.ScanAfterPlaySe();
				m_nowGuntype = hand.getDominatorType( enemy.getCurrentCrimeCoefficent() );
			}
			switch( m_nowGuntype )
			{
			case BCR_TPS_PlayerHand.DominatorType.paralyzer:	hand.ChangeWeapon( BCR_TPS_PlayerHand.DominatorType.paralyzer );		break;
			case BCR_TPS_PlayerHand.DominatorType.eliminator:	hand.ChangeWeapon( BCR_TPS_PlayerHand.DominatorType.eliminator );		break;
			case BCR_TPS_PlayerHand.DominatorType.decomposer:	hand.ChangeWeapon( BCR_TPS_PlayerHand.DominatorType.decomposer );		break;
			default:											hand.ChangeWeapon( BCR_TPS_PlayerHand.DominatorType.paralyzer );		break;
			}
		}
	}
	
	private bool CanAutoLockOn()
	{
		return true;
	}
	
	/// <summary>
	/// Drops a target that can no longer be locked and, if none is locked, picks the scanned
	/// on-screen enemy whose UI position is nearest to the given marker point. It then aims at that
	/// target's lock-on point, or at the soldier's own aim point when no target is found.
	/// </summary>
	private void UpdateAimAuto()
	{
		if( m_lockOnTarget != null && !IsTargetLockOnEnable( m_lockOnTarget ) )
		{
			// ロックオン不可になったので解除する
			SetLockOnTarget( null );
		}
		
		if( m_lockOnTarget == null )
		{
			SetLockOnTarget( SerachClosestLockOnTarget( m_playerCamera.transform.position ) );
		}

		Vector3 aimPoint = m_soldier.GetAimPoint();
		if( m_lockOnTarget != null )
		{
			aimPoint = m_lockOnTarget.GetLockOnPosition();
		}

		m_manager.SetAimPoint( aimPoint );
		m_soldier.SetAimPoint( aimPoint );
	}
	
	private void UpdateAimManual()
	{
		if( m_lockOnTarget != null && !IsTargetLockOnEnable( m_lockOnTarget ) )
		{
			// ロックオン不可になったので解除する
			SetLockOnTarget( null );
		}

		if( m_lockOnTarget != null )
		{
			Vector3 targetPoint = m_lockOnTarget.GetLockOnPosition();
		}
	}
	
	//--------------------------------------
	private bool IsEffectiveSight( Collider a_collider, float a_distance )
	{
		// Accepts only colliders whose GameObject has a BCR_TPS_Target with the Enemy attribute.
		// The distance is not used.
		BCR_TPS_Target target = a_collider.GetComponent<BCR_TPS_Target>();
		if( target == null )
		{
			return false;
		}
		
		return target.IsIncludeAttribute( BCR_TPS_Target.Attribute.Enemy );
	}
	
	/// <summary>
	/// A target stays lockable only if it allows lock-on, its enemy can be attacked, and its
	/// lock-on point projects inside the camera rect in front of the camera; a viewport z of 0 or
	/// less means the point is behind the camera.
	/// </summary>
	private bool IsTargetLockOnEnable( BCR_TPS_Target a_target )
	{
		if( ! a_target.CanLockOn() )
		{
			return false;
		}
		
		BCR_TPS_Enemy enemy = a_target.GetComponent<BCR_TPS_Enemy>();
		if( ! enemy.IsAttackable() )
		{
			return false;
		}

		Vector3 targetPoint = m_lockOnTarget.GetLockOnPosition();
		targetPoint = m_playerCamera.camera.WorldToViewportPoint( targetPoint );
		if( ! m_playerCamera.camera.rect.Contains( targetPoint ) || targetPoint.z <= 0.0f )
		{
			// 射線外
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Candidates are lockable enemies that are already scanned, when a BCR_TPS_Enemy component is
	/// present, and visible to the player camera. Each viewport point is moved into UI camera world
	/// space before the distance is measured. The function returns null when auto lock-on is off or
	/// no candidate qualifies.
	/// </summary>
	private BCR_TPS_Target SerachClosestLockOnTarget( Vector3 a_markerPos )
	{
		BCR_TPS_Target resultTarget = null;
		
		if( m_canAutoLockOn )
		{
			float shortest = float.MaxValue;
			LinkedList<BCR_TPS_Target> targetList = m_manager.GetTargetList();
			foreach( BCR_TPS_Target target in targetList )
			{
				if( ! target.IsIncludeAttribute( BCR_TPS_Target.Attribute.Enemy ) )
				{
					continue;
				}
				
				if( ! target.CanLockOn() )
				{
					continue;
				}

				BCR_TPS_Enemy enemy = target.GetComponent<BCR_TPS_Enemy>();
				if( enemy != null )
				{
					if( !enemy.isScaned() )
					{
						continue;
					}
				}

				Vector3 targetPoint = m_playerCamera.camera.WorldToViewportPoint( target.GetLockOnPosition() );
				if( ! m_playerCamera.camera.rect.Contains( targetPoint ) || targetPoint.z <= 0.0f )
				{
					// 射線外
					continue;
				}
				targetPoint = BCR_TPS_Camera.GetUICamera().ViewportToWorldPoint( targetPoint );
				
				float dist = (targetPoint - a_markerPos).magnitude;
				if( dist < shortest )
				{
					shortest = dist;
					resultTarget = target;
				}
			}
		}
		
		return resultTarget;
	}
	
	/// <summary>
	/// Uses world distance from the player. It returns the nearest visible target farther than
	/// a_minDistance, or the nearest visible target overall when none is farther. For example, with
	/// targets at 3, 8 and 12 and a_minDistance 5, it returns the one at 8; with a_minDistance 20,
	/// it returns the one at 3.
	/// </summary>
	private BCR_TPS_Target SerachNextLockOnTarget( float a_minDistance )
	{
		float shortest = float.MaxValue;
		BCR_TPS_Target shortestTarget = null;
		
		float farthest = float.MaxValue;
		BCR_TPS_Target farthestTarget = null;
		
		LinkedList<BCR_TPS_Target> targetList = m_manager.GetTargetList();
		foreach( BCR_TPS_Target target in targetList )
		{
			if( ! target.IsIncludeAttribute( BCR_TPS_Target.Attribute.Enemy ) )
			{
				continue;
			}
			
			if( ! target.CanLockOn() )
			{
				continue;
			}

			Vector3 targetPoint = m_playerCamera.camera.WorldToViewportPoint( target.GetLockOnPosition() );
			if( ! m_playerCamera.camera.rect.Contains( targetPoint ) || targetPoint.z <= 0.0f )
			{
				// 射線外
				continue;
			}

			float dist = (target.transform.position - transform.position).magnitude;
			if( dist <= shortest )
			{
				shortest = dist;
				shortestTarget = target;
			}
			
			if( dist <= a_minDistance )
			{
				continue;
			}
			
			if( dist <= farthest )
			{
				farthest = dist;
				farthestTarget = target;
			}
		}
		
		// 近距離のターゲット発見
		if( farthestTarget != null )
		{
			return farthestTarget;
		}
		
		return shortestTarget;
	}
	
	private Vector3 ClipLockOnMakerPosition( Vector3 a_markerPos )
	{
		// Keeps a lock-on marker inside the UI render rect by clamping x and y separately; z
		// passes through unchanged.
		Rect uiRare = BCR_TPS_Camera.GetUIRenderRect();
		a_markerPos.x = Mathf.Clamp( a_markerPos.x, uiRare.xMin, uiRare.xMax );
		a_markerPos.y = Mathf.Clamp( a_markerPos.y, uiRare.yMin, uiRare.yMax );
		return a_markerPos;
	}
	
	private bool CalcLockOnMarkerAimPoint( Vector3 a_markerPos, out RaycastHit a_hitInfo )
	{
		// Turns a UI-space marker position into a player-camera ray by going through viewport
		// coordinates.
		Ray ray = m_playerCamera.camera.ViewportPointToRay( BCR_TPS_Camera.GetUICamera().WorldToViewportPoint( a_markerPos ) );
		return RaycastFromPlayerCamera( ray, out a_hitInfo );
	}
	
	private bool CalcScreenCenterAimPoint( out RaycastHit a_hitInfo )
	{
		Ray ray = m_playerCamera.camera.ViewportPointToRay( new Vector3( 0.5f, 0.5f, 0.0f ) );
		return RaycastFromPlayerCamera( ray, out a_hitInfo );
	}
	
	private bool CalcTouchAimPoint( Vector2 a_touchPoint, out RaycastHit a_hitInfo )
	{
		Ray ray = m_playerCamera.camera.ScreenPointToRay( a_touchPoint );
		return RaycastFromPlayerCamera( ray, out a_hitInfo );
	}
	
	/// <summary>
	/// Moves the ray origin forward by the camera-to-player distance plus 2 units, so nothing
	/// nearer than that can be hit. With the player 5 units from the camera, the ray starts 7 units
	/// out. Only layers the camera renders are tested.
	/// </summary>
	private bool RaycastFromPlayerCamera( Ray a_ray, out RaycastHit a_hitInfo )
	{
		float distance = (transform.position - m_playerCamera.transform.position).magnitude + 2.0f;
		a_ray.origin += a_ray.direction * distance;
		
		return Physics.Raycast( a_ray, out a_hitInfo, float.MaxValue, m_playerCamera.camera.cullingMask );
	}

	/// <summary>
	///	生成.
	/// </summary>
	/// <param name="a_maxLife">最大HP.</param>
	public void Setup( int a_maxLife )
	{
		// Must be called once before Update has any effect. It registers with the manager, creates
		// the soldier from the prefab under this transform, creates the path walker tied to the
		// player camera, and fills life and endurance. The model stays hidden and the state stays
		// Setup until the soldier reports ready.
		m_manager = BCR_TPS_Manager.Instance;
		m_manager.EntryPlayer( this );
		
		m_soldier = (Instantiate( soldierPrefab ) as GameObject).GetComponent<BCR_TPS_Soldier>();
		m_soldier.transform.SetParentKeepLocalTransform( transform );
		m_playerCamera = BCR_TPS_Camera.GetPlayerCamera();
		m_pathPlayer = new BCR_TPS_PathNode.Player( this, m_playerCamera );
		m_pathPlayer.SetGravityEnable( true );
		m_gunSound = new SoundDominator();
		
		m_maxLife = a_maxLife;
		m_life = a_maxLife;
		m_endurance = 100.0f;
		m_aimMode = AimMode.Manual;
		m_canAutoLockOn = true;
		
		m_soldier.Setup( null, null, true );
		
		m_state = State.Setup;

		m_soldier.SetModelActivate( false );
		
		// パーソナルパラメータ
		m_bodyCoefficient = Singleton<PlayerDataManager>.Instance.Player.BodyCoef;
		m_inteligenceCoefficient = Singleton<PlayerDataManager>.Instance.Player.IntelliCoef;
		m_mentalCoefficient = Singleton<PlayerDataManager>.Instance.Player.MentalCoef;
		
		// A coefficient of 0 from player data is replaced with 30, so the damage formulas never
		// receive 0.
		m_bodyCoefficient = ( m_bodyCoefficient == 0 )?30:m_bodyCoefficient;
		m_inteligenceCoefficient = ( m_inteligenceCoefficient == 0 )?30:m_inteligenceCoefficient;
		m_mentalCoefficient = ( m_mentalCoefficient == 0 )?30:m_mentalCoefficient;
		
		enabled = true;
	}
	
	/// <summary>
	///	生成が完了したかどうか.
	/// </summary>
	/// <returns>生成が完了したらtrue.</returns>
	public bool IsReady()
	{
		return m_state == State.Active;
	}

	/// <summary>
	/// 現在のLifeを得る.
	/// </summary>
	/// <returns>現在のLife.</returns>
	public int GetLife()
	{
		return m_life;
	}
	
	/// <summary>
	/// ダメージを食らっていない状態かどうか.
	/// </summary>
	/// <returns>ダメージを食らっていないならtrue.</returns>
	public bool IsNoDamage()
	{
		// True only while life is exactly at maximum.
		return m_life == m_maxLife;
	}
	
	/// <summary>
	///	無敵にするか.
	/// </summary>
	/// <param name="a_invincible">無敵にするならtrue.</param>
	public void SetInvincible( bool a_invincible )
	{
		m_isInvincible = a_invincible;
	}

	/// <summary>
	/// 無敵かどうか.
	/// </summary>
	/// <returns>無敵ならtrue.</returns>
	public bool IsInvincible()
	{
		return m_isInvincible;
	}
	

	/// <summary>
	/// Reports the player's place among the stay points of the current zone as a point count and a
	/// fractional position. When the walker is moving but not horizontally, it returns false and
	/// the placeholder values 1 and 0. At a stay node with 2 stay points to the left and 3 to the
	/// right, it gives position 2 of 6; between nodes the node itself is not counted, and move
	/// progress is added or subtracted by direction.
	/// </summary>
	public bool GetZoneLocation( out int a_pointNum, out float a_currentPoint )
	{
		if( m_pathPlayer.IsMoving() && ! m_pathPlayer.IsHorizontalMove() )
		{
			a_pointNum = 1;
			a_currentPoint = 0.0f;
			return false;
		}
		
		BCR_TPS_PathNode node = m_pathPlayer.GetCurrentNode();
		int currentCount = node.CountStayPoint( BCR_TPS_PathNode.MoveDirection.Left );
		int destCount = node.CountStayPoint( BCR_TPS_PathNode.MoveDirection.Right );
		
		if( node.m_nodeType == BCR_TPS_PathNode.NodeType.Stay )
		{
			a_currentPoint = (float)currentCount;
			a_pointNum = currentCount + destCount + 1;
		}
		else
		{
			if( m_pathPlayer.IsPositiveMove() )
			{
				a_currentPoint = (float)(currentCount - 1);
			}
			else
			{
				a_currentPoint = (float)currentCount;
			}
			a_pointNum = currentCount + destCount;
		}
		
		if( m_pathPlayer.IsMoving() )
		{
			float totalRate = m_pathPlayer.GetTotalMoveRate();
			
			if( m_pathPlayer.IsPositiveMove() )
			{
				a_currentPoint += totalRate;
			}
			else
			{
				a_currentPoint -= totalRate;
			}
		}

		return true;
	}
	
	/// <summary>
	/// 暗闇の中にいるかどうか.
	/// </summary>
	/// <param name="a_isEnable">暗闇ならtrue.</param>
	/// 
	public void SetLowVisibility( bool a_isEnable )
	{
		// Auto lock-on is switched off only in darkness without night vision, and any other call
		// switches it back on.
		if( a_isEnable && !m_hasNightVision )
		{
			m_canAutoLockOn = false;
		}
		else
		{
			m_canAutoLockOn = true;
		}
	}

	
	public override Attribute GetAttribute()
	{
		return Attribute.Player;
	}
	
	public override Vector3 GetLockOnPosition()
	{
		return m_soldier.GetLockOnLocator().position;
	}
	
	public override Transform GetLockOnLocator()
	{
		return m_soldier.GetLockOnLocator();
	}

	
	//--------------------------------------
	private bool IsEffectiveDamage()
	{
		// Hits are ignored while invincible and during ladder, stagger, dying, revive, result and
		// dead actions. Melee, movement and attack can all be hit.
		if( m_isInvincible )
		{
			return false;
		}
		
		switch( m_action )
		{
		case Action.Ladder:
		case Action.Damage:
		case Action.Dying:
		case Action.Revive:
		case Action.ResultPose:
		case Action.Dead:
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true when the hit was ignored and false when it was applied. The hit is always
	/// treated as a handgun hit coming from the shooter's position.
	/// </summary>
	public override bool OnDamageGunshotDuelTarget( GunshotDamageInfo a_info )
	{
		if( ! IsEffectiveDamage() )
		{
			return true;
		}
		
		Damage( a_info.damage, a_info.impact, BCR_TPS_WeaponHoldType.HandGun, a_info.shootPoint, a_info.ray.direction );
		
		return false;
	}
	
	//--------------------------------------
	public override void OnDamageExplosionDuelTarget( int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_damageAttr )
	{
		// The push direction runs from the explosion center to the soldier's lock-on point, and
		// the hit is labeled as a handgun hit. The radius and attribute are not used here.
		if( ! IsEffectiveDamage() )
		{
			return;
		}
		
		Vector3 lockPoint = m_soldier.GetLockOnLocator().position;
		Vector3 step = (lockPoint - a_position).normalized;

		Damage( a_damage, a_impact, BCR_TPS_WeaponHoldType.HandGun, a_position, step );
	}

	/// <summary>
	/// Advances the player along the path unless it is paused. When the start delay runs out
	/// partway through a frame, only the leftover time is used: a delay of 0.03 s with a frame of
	/// 0.1 s leaves -0.07, so the first step moves for 0.07 s.
	/// </summary>
	private void UpdateMove( float a_dt )
	{
		if( m_pathPlayer.IsPause() )
		{
			return;
		}
		
		if( m_moveDelayTimer > 0.0f )
		{
			m_moveDelayTimer -= a_dt;
			if( m_moveDelayTimer > 0.0f )
			{
				return;
			}
			
			a_dt += m_moveDelayTimer;
		}
		
		UpdateMoveSpeedChange( a_dt );
		m_pathPlayer.Update( m_moveSpeed*a_dt );
	}
	
	/// <summary>
	/// The steps are checked one after another in the same call, so one frame can go from Prepare
	/// through Aim and Shoot. Releasing the button during Shoot reaches Recoil, and with a zero
	/// recoil timer that ends at once.
	/// </summary>
	private void UpdateAttack( float a_dt )
	{
		if( m_attackStep == AttackStep.Prepare )
		{
			UpdateAttack_Prepare( a_dt );
		}
		
		if( m_attackStep == AttackStep.Aim )
		{
			UpdateAttack_Aim( a_dt );
		}
		
		if( m_attackStep == AttackStep.Shoot )
		{
			UpdateAttack_Shoot( a_dt );
		}
		
		if( m_attackStep == AttackStep.Recoil )
		{
			UpdateAttack_Recoil( a_dt );
		}
	}
	
	private void UpdateAttack_Prepare( float a_dt )
	{
		m_shootPrepareTimer -= a_dt;
		if( m_shootPrepareTimer > 0.0f )
		{
			return;
		}
		
		// The weapon does not aim while the hand is still switching weapons, even after the
		// prepare timer has run out.
		if( m_manager.GetPlayerHand().IsChangeWeapon() )
		{
			return;
		}

		m_attackStep = AttackStep.Aim;
	}
	
	private void UpdateAttack_Aim( float a_dt )
	{
		m_recoilWaitTimer = 0.0f;
		m_attackStep = AttackStep.Shoot;
	}
	
	private void UpdateAttack_Shoot( float a_dt )
	{
		BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
		
		Vector3 aimPoint = m_soldier.GetAimPoint();
		Transform lockOnTransform = (m_lockOnTarget != null ? m_lockOnTarget.GetLockOnLocator() : null);
		// Fires every frame the Shoot step runs, aiming at the locked target's locator when there
		// is one and otherwise at the soldier's aim point.
		hand.Shoot( lockOnTransform, aimPoint );
		
		//--------------------------
		// 射撃終了判定
		if( IsEndShoot() )
		{
			// 射撃終了
			m_attackStep = AttackStep.Recoil;
		}
	}
	
	/// <summary>
	/// When recoil ends, the player returns to running if the walker still has a move (unpausing
	/// it), or to a standing aim otherwise.
	/// </summary>
	public void UpdateAttack_Recoil( float a_dt )
	{
		m_recoilWaitTimer -= a_dt;
		if( m_recoilWaitTimer > 0.0f )
		{
			return;
		}
		
		m_recoilWaitTimer = 0.0f;
		m_attackStep = AttackStep.None;
		
		if( m_pathPlayer.IsMoving() )
		{
			m_pathPlayer.Pause( false );
			m_soldier.Run();
			SetAction( Action.Move );
		}
		else
		{
			m_soldier.Aim( false );
			SetAction( Action.Stay );
		}
	}
	
	private bool IsEndShoot()
	{
		if( ! m_isShootButtonHold )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Starts a speed tween from the current speed to a_changeSpeed over a_changeTime seconds. A
	/// time of 0.25 gives a rate of 4 per second, so a 0.1 s frame moves progress by 0.4.
	/// </summary>
	public void ChangeMoveSpeed( float a_changeSpeed, float a_changeTime, BCR_TPS_Tween.Interpolation a_inter )
	{
		m_moveSpeedChangeFrom = m_moveSpeed;
		m_moveSpeedChangeTo = a_changeSpeed;
		m_moveSpeedChangeSpeed = 1.0f / a_changeTime;
		m_moveSpeedChangeTimer = 0.0f;
		m_moveSpeedChangeInterpolation = a_inter;
	}
	
	public void ResetMoveSpeed()
	{
		m_moveSpeed = m_baseMoveSpeed;
		m_moveSpeedChangeFrom = 0.0f;
		m_moveSpeedChangeTo = 0.0f;
		m_moveSpeedChangeSpeed = 0.0f;
		m_moveSpeedChangeTimer = 1.0f;
		m_moveSpeedChangeInterpolation = BCR_TPS_Tween.Interpolation.Liner;
	}
	
	/// <summary>
	/// Returns true while a tween is running, including the frame that finishes it, and false once
	/// progress is at 1. UpdateActionMoveTurn relies on this to detect the end of a turn.
	/// </summary>
	public bool UpdateMoveSpeedChange( float a_dt )
	{
		if( m_moveSpeedChangeTimer < 1.0f )
		{
			m_moveSpeedChangeTimer += m_moveSpeedChangeSpeed * a_dt;
			if( m_moveSpeedChangeTimer >= 1.0f )
			{
				m_moveSpeedChangeTimer = 1.0f;
			}
			m_moveSpeed = BCR_TPS_Tween.Interpolate( m_moveSpeedChangeFrom, m_moveSpeedChangeTo, m_moveSpeedChangeTimer, m_moveSpeedChangeInterpolation );
			return true;
		}
		return false;
	}
	
	//--------------------------------------
	public void SetNode( BCR_TPS_PathNode a_node )
	{
		m_pathPlayer.SetCurrentNode( a_node );
	}
	
	/// <summary>
	/// Only a standing or standing-attack player can be sent forward. The move is marked as forced
	/// until the next arrival, and the walker's result is returned.
	/// </summary>
	public bool MoveForward()
	{
		switch( m_action )
		{
		case Action.Stay:
		case Action.Attack:
			m_isForcedMove = true;
			return m_pathPlayer.MoveForward();
		}
		return false;
	}
	
	public void MoveBack()
	{
		switch( m_action )
		{
		case Action.Stay:
		case Action.Attack:
			m_isForcedMove = true;
			m_pathPlayer.MoveBack();
			break;
		}
	}
	
	/// <summary>
	/// When standing, this starts a move to the right. While already moving left, it turns back;
	/// moving right already does nothing.
	/// </summary>
	public void MoveRight()
	{
		switch( m_action )
		{
		case Action.Stay:
		case Action.Attack:
			m_pathPlayer.MoveRight();
			break;
		case Action.Move:
		case Action.MoveAttack:
			if( m_pathPlayer.GetLastMoveDirection() == BCR_TPS_PathNode.MoveDirection.Left )
			{
				TurnBack();
			}
			break;
		}
	}
	
	public void MoveLeft()
	{
		switch( m_action )
		{
		case Action.Stay:
		case Action.Attack:
			m_pathPlayer.MoveLeft();
			break;
		case Action.Move:
		case Action.MoveAttack:
			if( m_pathPlayer.GetLastMoveDirection() == BCR_TPS_PathNode.MoveDirection.Right )
			{
				TurnBack();
			}
			break;
		}
	}
	
	/// <summary>
	/// Drops the attack while resuming any paused move, then slows to 5% of the current speed over
	/// 0.25 s as the soldier turns. UpdateActionMoveTurn completes the reversal.
	/// </summary>
	private void TurnBack()
	{
		CancelAttack( true );
		
		SetAction( Action.MoveTurn );
		ChangeMoveSpeed( m_moveSpeed*0.05f, 0.25f, BCR_TPS_Tween.Interpolation.EaseIn2 );
		m_soldier.TurnBack();
	}
	
	//--------------------------------------
	public void Shooting()
	{
		m_isShootButtonHold = true;
	}
	
	/// <summary>
	/// Counts as holding fire. The first adjustment from Auto saves the sight position and switches
	/// to SemiAuto. An adjust rate of (0.1, 0) with a UI width of 1000 gives an offset of (100, 0).
	/// </summary>
	public void AdjustSight( Vector2 a_adjustRate )
	{
		m_isShootButtonHold = true;
		
		if( m_aimMode == AimMode.Auto )
		{
			m_sightBasePos = m_sight.transform.localPosition;
			m_aimMode = AimMode.SemiAuto;
		}
		
		m_sightOffset = a_adjustRate * BCR_TPS_Camera.GetUIRenderRect().width;
	}
	
	//----------------------------------------------------
	public void Stay()
	{
		// After the action is set to Stay, a node with cover makes the soldier crouch, and any
		// other node, or no node, makes it aim.
		SetAction( Action.Stay );
		
		BCR_TPS_PathNode node = m_pathPlayer.GetCurrentNode();
		if( node != null && node.IsCoverEnable() )
		{
			Hide();
		}
		else
		{
			Aim();
		}
	}
	
	public void Hide()
	{
		if( m_action != Action.Stay )
		{
			return;
		}
		
		CancelAttack( false );
		m_soldier.Crouch();
	}
	
	public void Aim()
	{
		if( m_action != Action.Stay )
		{
			return;
		}
		
		m_soldier.Aim(false);
	}
	
	public bool IsStay()
	{
		return(m_action == Action.Stay);
	}

	public bool IsDying()
	{
		return m_action == Action.Dying;
	}
	
	/// <summary>
	/// Dying counts as dead, so melee and other checks treat a dying player as out of play.
	/// </summary>
	public bool IsDead()
	{
		return m_action == Action.Dead || IsDying();
	}
	
	public Vector3 GetGrenadePoint()
	{
		// Aims a grenade at the node being moved toward, or at the current node when no move is in
		// progress.
		BCR_TPS_PathNode destNode = m_pathPlayer.GetDestinationNode();
		if( destNode != null )
		{
			return destNode.transform.position;
		}
		
		BCR_TPS_PathNode currentNode = m_pathPlayer.GetCurrentNode();
		return currentNode.transform.position;
	}

	//---------------------------------------
	public void GameClear()
	{
		CancelAttack( false );
		m_manager.SetNightVisionEnable( false );
	}

	//----------------------------------------
	public void ResultPoseIn()
	{
		m_soldier.transform.localRotation = Quaternion.identity;
		m_soldier.ResultPoseIn();
		
		SetAction( Action.ResultPose );
	}
	
	public float ResultPoseGood()
	{
		SetAction( Action.ResultPose );
		return m_soldier.ResultPoseGood();
	}
	
	public float ResultPoseNormal()
	{
		SetAction( Action.ResultPose );
		return m_soldier.ResultPoseNormal();
	}
	
	public float ResultPoseBad()
	{
		SetAction( Action.ResultPose );
		return m_soldier.ResultPoseBad();
	}

	//----------------------------------------
	public void Revive()
	{
		// 体力回復
		m_life = m_maxLife;
		// Restores full life before the revive animation starts. The revive animation's length
		// becomes the wait in the ToCrouch step.
		m_manager.SetLife( m_life, m_maxLife );
		
		float interval = m_soldier.PlayerRevive();
		m_reviveDelayTimer = interval;
		m_reviveStep = ReviveStep.ToCrouch;
		
		SetAction( Action.Revive );
	}
	
	public bool IsReviving()
	{
		return m_action == Action.Revive;
	}
	
	//----------------------------------------
	public void Dead()
	{
		m_soldier.PlayerDead();
		
		SetAction( Action.Dead );
	}
	
	//----------------------------------------------------
	public void SightTarget( BCR_TPS_Target a_target )
	{
		// A null target is ignored. A new target is locked and the aim mode becomes Scan, which
		// aims at the target the same way Auto does.
		if( a_target == null )
		{
			return;
		}
		
		if( a_target != m_lockOnTarget )
		{
			SetLockOnTarget( a_target );
			m_aimMode = AimMode.Scan;
		}
	}
	
	/// <summary>
	/// Aims at whatever the touch ray hits past the player, clears any lock and switches to Manual.
	/// It returns false and changes nothing when the ray hits nothing.
	/// </summary>
	public bool SightAt( Vector2 a_touchPoint )
	{
		RaycastHit hit;
		if( ! CalcTouchAimPoint( a_touchPoint, out hit ) )
		{
			return false;
		}

		m_manager.SetAimPoint( hit.point );
		m_soldier.SetAimPoint( hit.point );
		
		m_sightBasePos = (Vector2)BCR_TPS_Camera.WorldToUIPoint( hit.point );
		m_sightOffset = Vector2.zero;
		
		SetLockOnTarget( null );
		m_aimMode = AimMode.Manual;
		
		return true;
	}

	/// <summary>
	/// Changes the lock-on target and updates the manager's scan, decoration and weapon-lock
	/// display. It does nothing during melee, and it returns early for an enemy that cannot be
	/// attacked. An unscanned enemy starts a scan, while a scanned enemy or a non-enemy target is
	/// locked directly. The weapon is unlocked only for a scanned enemy; for example, a crime
	/// coefficient of 120 is passed as 12.
	/// </summary>
	private void SetLockOnTarget( BCR_TPS_Target a_target )
	{
		if( m_action == Action.Melee )
		{
			return;
		}
		if( a_target != null )
		{
			a_target = a_target.GetRootTarget();
		}
		
		// This also runs when both the current target and the new one are null, so each call with
		// no target clears scans again.
		if( m_lockOnTarget == null || m_lockOnTarget != a_target )
		{
			if( a_target != null )
			{
				BCR_TPS_Enemy enemy = a_target.GetComponent<BCR_TPS_Enemy>();

				BCR_TPS_EnemySoldier enemy2 = a_target.GetComponent<BCR_TPS_EnemySoldier>();
				if( enemy2 != null )
				{
					enemy2.CheckTapVisible();	// カメラに映ったらタップされているかを更新しておく
				}

				if( enemy != null )
				{
					if( !enemy.IsAttackable() )
					{
						return;
					}

					if( !enemy.isScaned() )
					{
						//---------------
						// スキャン対象
						CheckScanedLockedEnemy( m_lockOnTarget );
						enemy.setStartScan();
						m_lockOnTarget = enemy;
						m_manager.StartScan( enemy );
					}
					else
					{
						//---------------
						// スキャン済み
						CheckScanedLockedEnemy( m_lockOnTarget );
						m_lockOnTarget = a_target;
						m_manager.StartScan( null );	// スキャン中を消す
					}

					if( enemy != null )
					{
						m_gunSound.PlaySe( m_nowGuntype, m_lockOnTarget, enemy.isScaned() );
					}
				}
				else
				{
					CheckScanedLockedEnemy( m_lockOnTarget );
					m_lockOnTarget = a_target;
					m_manager.StartScan( null );	// スキャン中を消す
				}
			}
			else
			{
				CheckScanedLockedEnemy( m_lockOnTarget );
				m_lockOnTarget = a_target;
				m_manager.StartScan( null );	// スキャン中を消す
			}
		}
		
		bool unlocked = true;
		float crimeCoeff = 0.0f;
		if( m_lockOnTarget != null )
		{
			BCR_TPS_Enemy enemy = m_lockOnTarget.GetComponent<BCR_TPS_Enemy>();
			if( enemy != null)
			{
				if( enemy.isScaned() )
				{
					unlocked = false;
					crimeCoeff = enemy.getCurrentCrimeCoefficent() * 0.1f;
				}
			}
			if( m_lockOnTarget != a_target )
			{
				m_manager.SetDecorationAnalyze();
			}
			m_count = 0;
		}
		else
		{
			if( m_playerCamera.IsPlayingCameraAnim() )
			{
			}
			else
			{
				// Counts only the first two empty calls. From the third call on, each empty call
				// requests the search decoration, until a target resets the count.
				if( m_count <= 1 )
				{
					m_count++;
				}
				else
				{
					m_manager.SetDecorationSearch();
				}
			}
		}
		
		if( unlocked )
		{
			m_manager.LockDominator();
		}
		else
		{
			m_manager.UnlockDominator( crimeCoeff );
		}
	}
	
	/// <summary>
	/// Stops the scan of every enemy that is not yet scanned and shows the tap marker again on
	/// those that can be attacked, so that only the newly chosen target is scanned.
	/// </summary>
	private void CheckScanedLockedEnemy( BCR_TPS_Target i_Target )
	{
		LinkedList<BCR_TPS_Target> targetList = m_manager.GetTargetList();
		foreach( BCR_TPS_Target target in targetList )
		{
			if( target == null || !target.IsIncludeAttribute( BCR_TPS_Target.Attribute.Enemy ) )
			{
				continue;
			}
			
			BCR_TPS_Enemy enemy = target.GetComponent<BCR_TPS_Enemy>();
			if( enemy != null )
			{
				if( !enemy.isScaned() )
				{
					enemy.stopScan();
					if( enemy.IsAttackable() )
					{
						m_manager.DispTapTarget( enemy );
					}
				}
			}
		}
	}
	
	public void AutoAim()
	{
	}
	
	public bool IsAutoAim()
	{
		return m_aimMode != AimMode.Manual;
	}

	//--------------------------------------
	private void UpdatePositionAndDirection( Vector3 a_position )
	{
		// Facing follows the horizontal direction of travel. With zero horizontal movement the
		// rotation is left as it is, because LookRotation needs a direction that is not zero.
		Vector3 direction = a_position - transform.position;
		direction.y = 0.0f;
		direction.Normalize();
		if( direction != Vector3.zero )
		{
			// Turns a fraction of the way each frame using Unity's frame time rather than the
			// game's own time. At 60 fps the fraction is about 0.24 per frame.
			m_soldier.transform.rotation = Quaternion.Slerp( m_soldier.transform.rotation, Quaternion.LookRotation( direction, Vector3.up ), 14.285714f * Time.deltaTime );
		}
		transform.position = a_position;
	}
	

	//--------------------------------------
	public void Damage
	(
		int					a_damage,
		int					a_impact,
		BCR_TPS_WeaponHoldType gunType,
		Vector3				a_attackPoint,
		Vector3				a_attackDir
	)
	{
		// Full hit handling. Life is reduced and kept at 0 or above, and it never goes below 1 in
		// the tutorial or when debug invincibility is on. Impact is subtracted from endurance.
		// Reaching 0 life starts dying, with speed easing to 0 over the dying animation; endurance
		// at 0 or below refills to 100 and staggers the player; any other hit plays the light hit
		// reaction.
		if( m_isInvincible )
		{
			return;
		}
		
		m_manager.ReportPlayerDamage( a_damage, gunType );
		//---------
		m_life -= a_damage;
		if( m_life <= 0 )
		{
			if( m_manager.IsTutorial() )
			{
				// 負けにしない
				m_life = 1;
			}
			else
			{
				if( IsDebugInvincible ) {
					m_life = 1;
				} else {
					m_life = 0;
				}
			}
		}
		m_manager.UpdateLife( m_life, m_maxLife );

		m_endurance -= a_impact;
		

		//-------------------
		if( m_life <= 0 )
		{
			// The time scale is set back to normal so the dying sequence plays at full speed.
			BCR_TPS_Time.SetTimeScale( 1.0f );
			
			m_endurance = 0.0f;
			CancelAttack( false );
			float interval = m_soldier.PlayerDying();
			
			ChangeMoveSpeed( 0.0f, interval, BCR_TPS_Tween.Interpolation.EaseOut2 );
			SetAction( Action.Dying );
		}
		else if( m_endurance <= 0.0f )
		{
			m_endurance = 100.0f;
			CancelAttack( false );
			SetAction( Action.Damage );
		}
		else
		{
			m_soldier.Damage( transform.position );
		}
		
		m_playerCamera.PlayCameraAnim_Damage();
	}

	/// <summary>
	/// Light gunshot damage. It checks only invincibility, not the action state, and leaves
	/// endurance alone. It can still start dying, and it arms the delayed paralyzer hit sound that
	/// Update plays after 0.1 s.
	/// </summary>
	public void Damage( int a_damage )
	{
		if( m_isInvincible )
		{
			return;
		}
		
		m_manager.ReportPlayerDamage( a_damage, BCR_TPS_WeaponHoldType.HandGun );
		//---------
		m_life -= a_damage;
		if( m_life <= 0 )
		{
			if( m_manager.IsTutorial() )
			{
				// 負けにしない
				m_life = 1;
			}
			else
			{
				if( IsDebugInvincible ) {
					m_life = 1;
				} else {
					m_life = 0;
				}
			}
		}
		m_manager.UpdateLife( m_life, m_maxLife );
		BCR_TPS_Manager.Instance.OpenSupportMessage( PSY_SupportMessage.MessageState.DAMAGE_ENEMY_SHOT );
		//-------------------
		if( m_life <= 0 )
		{
			BCR_TPS_Time.SetTimeScale( 1.0f );
			
			CancelAttack( false );
			float interval = m_soldier.PlayerDying();
			
			ChangeMoveSpeed( 0.0f, interval, BCR_TPS_Tween.Interpolation.EaseOut2 );
			SetAction( Action.Dying );
		}
		
		m_playerCamera.PlayCameraAnim_Damage();

		// 拳銃専用
		m_gunDamageFlag = true;
		m_gunTimer = 0.0f;
	}

	
	//--------------------------------------
	public bool CanWeaponChange()
	{
		return m_soldier.CanWeaponChange();
	}
	
	//---
	public int	ChangeWeapon( int a_nextEquipWeaponIndex )
	{
		return 0;
	}
	
	//---
	public void ReloadWeapon()
	{
		// A reload drops any attack but lets a paused move continue. The soldier animation and the
		// weapon's own reload both run.
		CancelAttack( true );
		
		m_soldier.Reload();
		m_soldier.GetEquipWeapon().Reload();
	}
	
	
	//---
	public bool IsAttainWeaponMaster( out int a_weaponType )
	{
		a_weaponType = (int)WeaponTable.Type.Handgun;
		return false;
	}
	
	public BCR_TPS_Enemy getLockOnTarget()
	{
		if( m_lockOnTarget != null )
		{
			return m_lockOnTarget.GetComponent<BCR_TPS_Enemy>();
		}
		return null;
	}
	
	/// <summary>
	/// True only when the locked target is an enemy whose scan is complete.
	/// </summary>
	public bool IsLockOnTargetIsScaned()
	{
		BCR_TPS_Enemy enemy = getLockOnTarget();
		if( enemy != null )
		{
			if( enemy.isScaned() )
			{
				return true;
			}
		}
		return false;
	}
	
	public Quaternion GetPlayerRotation()
	{
		return m_soldier.transform.rotation;
	}
	
	public void AddAnimation( List<AnimationClip> a_clips )
	{
		for( int i=0; i<a_clips.Count; i++ )
		{
			AddAnimation( a_clips[i] );
		}
	}
	
	public void AddAnimation( AnimationClip a_clip )
	{
		m_soldier.AddAnimation( a_clip );
	}
	
	public void PlayAnimation( string a_animName )
	{
		m_soldier.PlayAnimation( a_animName );
	}

	// 効果音制御用API＿ここから
	public void PlayDominatorStartVoice()
	{
		m_gunSound.StartPlaySe();
	}

	public void ChangeDominatorVoice( int a_prevCrime, int a_nowCrime )
	{
		m_gunSound.ChangePlaySe( a_prevCrime, a_nowCrime );
	}
	
	/// <summary>
	/// Sets the hand back to the paralyzer type, the same default that Update applies when setup
	/// completes.
	/// </summary>
	public void ResetHand()
	{
		m_nowGuntype = BCR_TPS_PlayerHand.DominatorType.paralyzer;
		BCR_TPS_PlayerHand hand = m_manager.GetPlayerHand();
		hand.ChangeWeapon( m_nowGuntype );
	}
}
