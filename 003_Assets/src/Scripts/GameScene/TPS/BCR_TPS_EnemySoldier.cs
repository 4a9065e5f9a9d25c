/*
 * Runs one enemy soldier in the third-person shooting scene as a per-frame state machine. Setup
 * copies master data into the enemy and AI parameters, spawns the soldier model and a path player,
 * and Update waits for the model to load, then hides the object until Activate brings it into
 * play. While active, UpdateActive dispatches on m_action to a Start/Update pair per action. Each
 * Update counts down a time returned by a soldier animation call before moving to the next action.
 * The path player calls back through the TargetHandler methods to place, turn and animate the
 * soldier along nodes and ladders. Gunshot, explosion, collision and accessory-break hits all end
 * in Damage, which lowers life and either staggers the soldier or plays a death and reports the
 * kill to the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements the path node target handler, so the path player decides this enemy's position,
/// facing and ladder animations. Pause, scan state, hit rate and crime coefficient come from the
/// BCR_TPS_Enemy base.
/// </summary>
public class BCR_TPS_EnemySoldier : BCR_TPS_Enemy, BCR_TPS_PathNode.TargetHandler
{
	/// <summary>
	/// Top-level behaviour; UpdateActive runs the Update method that matches the current value each
	/// frame. Idle means not in play: IsDead counts it as dead, IsActive as inactive, and CanLockOn
	/// rejects it.
	/// </summary>
	enum Action
	{
		Idle,
		Stay,
		WeaponChange,
		Move,
		Ladder,
		ActionInterval,
		Attack,
		MoveAttack,
		Damage,
		Death,
		Melee,
		Blow
	};

	/// <summary>
	/// Choices drawn by SelectAction. The values index m_actionSelectionRatio and Max sizes that
	/// array, so any new choice must come before Max.
	/// </summary>
	enum ActionSelection
	{
		Attack,
		ChainAttack,
		Move,
		MoveAttack,
		Max
	}

	/// <summary>
	/// Stage of an attack run by UpdateAttack; None marks that no attack stage is pending.
	/// </summary>
	enum AttackState
	{
		None,
		Prepare,
		Aim,
		Shoot,
		Throw,
		Recoil
	}

	/// <summary>
	/// Phases of the knock-back after a melee hit, advanced in this order by UpdateActionBlow.
	/// OnMoveEnd moves Blow to Down when the backward path move finishes.
	/// </summary>
	public enum BlowAction
	{
		Blow,
		Down,
		Crouch,
		GetUp
	};

	/// <summary>
	/// Death presentation requested from Damage. A kill during a ladder move overrides it with
	/// Ragdoll. Normal, Ragdoll, and a FallToRagdoll or RunToRagdoll request on a soldier that
	/// cannot use its ragdoll all take the last branch in Damage, which plays a death chosen by the
	/// player's gun type.
	/// </summary>
	public enum DeadAction
	{
		Normal,
		Collapse,
		Ragdoll,
		FallToRagdoll,
		RunToRagdoll
	};

	/// <summary>
	/// Whether a melee strike animation is running. StartMeleeAttack sets Attack, and
	/// UpdateActionMelee returns to Idle when m_AttackTime runs out.
	/// </summary>
	enum MeleeState
	{
		Idle,
		Attack
	}

	/// <summary>
	/// Lifecycle: Init until Setup is called, Setup until the soldier model reports ready, then
	/// Active. Only Active runs the action machine.
	/// </summary>
	enum State
	{
		Init,
		Setup,
		Active
	};

	// なんか高い銃で消したらかわいそうだから少し遅延時間入れる
	private const float ThrowDelay = 0.3f;
	/// <summary>
	/// Damage compares this with the current crime coefficient divided by 10. A raw value of 3050
	/// gives 305, which is above 300 and picks the dead_svmanager sound; 3000 gives exactly 300 and
	/// picks dead_enforcer.
	/// </summary>
	private static readonly int USE_ELIMINATOR_CRIMECOEFFICIENT  = 300;			//顕在クリミナルコーシェンとがこれ以上のときはイレイサー使用可能
	private static readonly int USE_PARALYZER_CRIMECOEFFICIENT   = 200;			//顕在クリミナルコーシェンとがこれ以上のときはパラライザー使用可能
    private static readonly int USE_DECOMPOSER_CRIMECOEFFICIENT  = 0;			//顕在クリミナルコーシェンとがこれ以上のときはデコンポーザー使用可能

    /// <summary>
    /// Instantiated once in Setup; its BCR_TPS_Soldier component becomes m_soldier.
    /// </summary>
    public GameObject soldierPrefab = null;
    /// <summary>
    /// Passed to the soldier's Setup. Activate counts each accessory carrying a BCR_TPS_Cover
    /// component as breakable.
    /// </summary>
    public List<string> accessoryIdList = null;

    // MEMBER
    BCR_TPS_Soldier m_soldier;
    BCR_List_TPS_Enemy m_enemyParam;
    /// <summary>
    /// Fetched in Setup by the enemy's AI name. When an AI master record exists, Setup overwrites
    /// the interval, gauge speed and ratio fields on the object that GetTPSEnemyAI returned.
    /// </summary>
    public BCR_TPS_EnemyAI m_enemyAI = null;
    BCR_TPS_Manager m_manager;
    /// <summary>
    /// Hit points, refilled from the enemy parameters on Activate. Damage clamps them to 0 on a
    /// kill. MeleeDamage resets them to half the maximum instead of letting them run out.
    /// </summary>
    int m_life;
    /// <summary>
    /// Impact gives a full stagger only when this is zero or below, and then restores it to 100.
    /// Above zero, a hit only plays a light reaction.
    /// </summary>
    int m_endurance;
    State m_state;
    Action m_action;
    ActionSelection m_next_action;
    /// <summary>
    /// Weight for each ActionSelection, rebuilt on every SelectAction call. A zero weight means
    /// that choice cannot be drawn.
    /// </summary>
    int[] m_actionSelectionRatio = new int[(int)ActionSelection.Max];
    /// <summary>
    /// True while crouched in Stay. UpdateActionDamage copies it into m_hasHideRequest, so a
    /// soldier who was hidden when staggered crouches again.
    /// </summary>
    bool m_isHide;
    /// <summary>
    /// Makes the next StartActionStay crouch whatever hideRate rolls. It starts from isHideOnStart
    /// on Activate and is cleared once used.
    /// </summary>
    bool m_hasHideRequest;
    /// <summary>
    /// Shared countdown for the animation time returned by the current soldier call. Stay,
    /// WeaponChange, Damage, Death, Blow and the attack Prepare stage all reuse it, so starting a
    /// new action replaces any wait still running.
    /// </summary>
    float m_motionWaitTimer;
    /// <summary>
    /// Time returned by m_soldier.Run(). UpdateMove does not advance along the path until it runs
    /// out, so the run start animation plays first.
    /// </summary>
    float m_moveDelayTimer;
    /// <summary>
    /// Random wait before the chosen action runs, drawn between the AI's minimum and maximum
    /// interval seconds.
    /// </summary>
    float m_attackWaitTimer;
    AttackState m_attackState = AttackState.Prepare;
    /// <summary>
    /// Delay before shooting, taken from the AI's attackDelay in StartAttack and counted down by
    /// the Aim stage.
    /// </summary>
    float m_attackDelayTimer;
    /// <summary>
    /// Time until the attack ends. Each fired shot sets it to the shoot animation time, and a
    /// soldier standing still adds stiffeningAfterAttack after the last shot.
    /// </summary>
    float m_recoilWaitTimer;
    float m_throwDelayTimer;
    /// <summary>
    /// Seconds since death; drives the slowdown before a delayed ragdoll switch.
    /// </summary>
    float m_deathTimer;
    /// <summary>
    /// Wait, taken from the player's gun type, before the death animation starts. While it is
    /// positive, UpdateActionDeath does nothing else.
    /// </summary>
    float m_deathDelayTimer;
    /// <summary>
    /// Animation variant handed to m_soldier.Dead when m_deathDelayTimer runs out: 1 for the
    /// eliminator, 0 for paralyzer and decomposer.
    /// </summary>
    int m_deathDelayType;
    /// <summary>
    /// Shots left in this attack, set to burst size times attack count. It drops by one for each
    /// shot that ShootAt reports as fired and is clamped at zero.
    /// </summary>
    int m_burstCnt;
    /// <summary>
    /// Time from death until the ragdoll takes over for falling or running deaths. Zero means no
    /// switch is pending, and SwitchRagdoll sets it back to zero.
    /// </summary>
    float m_ragdollDelayTime;
    /// <summary>
    /// Set when an attack starts, so that the next Stay goes through a weapon change before
    /// shooting again.
    /// </summary>
    bool m_isWeaponChangeEnable;
    /// <summary>
    /// True between OnLadderMoveStart and OnLadderMoveEnd.
    /// </summary>
    bool m_isIgnoreImpact;
    /// <summary>
    /// Number of cover accessories whose break callback Activate registered.
    /// </summary>
    int m_breakableAccessoryNum;
    /// <summary>
    /// Accessories broken down to their last level. When this equals a non-zero
    /// m_breakableAccessoryNum at the kill, Damage adds the BreakShot bonus.
    /// </summary>
    int m_breakAccessoryCount;
    /// <summary>
    /// True from StartActionMelee until a blow or EndActionMelee. While it is set, StartActionStay
    /// goes back into melee and the scan timer stops.
    /// </summary>
    bool m_MeleeMode = false;

    /// <summary>
    /// The player taken from the manager on Activate. It is used for aiming, for facing at the end
    /// of a move and for the height test on back hits.
    /// </summary>
    BCR_TPS_Player m_attackTarget;
    /// <summary>
    /// Moves the soldier along path nodes and calls back into the TargetHandler methods above.
    /// </summary>
    BCR_TPS_PathNode.Player m_pathPlayer;

    /// <summary>
    /// Interpolation state shared by TurnTo and UpdateTurn.
    /// </summary>
    Quaternion m_toRotation;
    Quaternion m_fromRotation;
    float m_rotationTime;
    float m_rotationElapsedTime;
    /// <summary>
    /// Last point hit, returned by GetLastDamagePoint. Activate sets it to the lock-on point.
    /// </summary>
    Vector3 m_lastDamagePoint;

    BCR_TPS_UILife m_lifeGauge;
    /// <summary>
    /// Warning effect created by the manager in Setup. It plays at the muzzle on an aimed shot and
    /// is cleared on death or Exit.
    /// </summary>
    BCR_TPS_UIAttackSign m_attackSign;

    MeleeState m_MeleeState;
    /// <summary>
    /// Remaining time of the melee strike animation.
    /// </summary>
    float m_AttackTime;

    /// <summary>
    /// Together with the two fields below: the blow phase, the extra down time of a critical blow,
    /// and whether the blow is critical. While a critical blow runs, getTakeHitRate returns 100.
    /// </summary>
    BlowAction m_blowAction = BlowAction.Blow;
    float m_downTime = 0;
    bool m_bCritical = false;

    /// <summary>
    /// Stops a boss from restarting the boss music when it is activated again.
    /// </summary>
    bool m_bgmChangeFlag;
	/// <summary>
	/// Attackable flag from the previous CheckTapVisible call, so the tap target opens or closes
	/// only when the flag changes.
	/// </summary>
	bool m_oldAttackable = false;

    /// <summary>
    /// Attaches the enemy under the node's transform. Position goes on this object and rotation on
    /// the soldier child, so the model turns while the parent's rotation stays as it is.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnNodeSet(Transform a_attachNode, Vector3 a_position, Quaternion a_rotation)
    {
        this.transform.parent = a_attachNode;
        this.transform.position = a_position;
        m_soldier.transform.rotation = a_rotation;
    }

    /// <summary>
    /// Ends any crouch and starts the run. The run start time becomes the move delay that
    /// UpdateMove waits out.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnMoveStart(Vector3 a_position, Quaternion a_rotation)
    {
        m_isHide = false;
        m_moveDelayTimer = m_soldier.Run();
        UpdatePositionAndDirection(a_position);
    }

    void BCR_TPS_PathNode.TargetHandler.OnMove(Vector3 a_position, Quaternion a_rotation)
    {
        UpdatePositionAndDirection(a_position);
    }

    /// <summary>
    /// Recomputes whether the enemy can be shot each time it passes a relay point on the path.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnMoveRelay()
    {
		CheckTapVisible();
    }

    /// <summary>
    /// End of a path move. A dead soldier switches to its ragdoll here, and a knocked-back soldier
    /// moves on to the Down phase instead of standing.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnMoveEnd(Vector3 a_position, Quaternion a_rotation)
    {
		CheckTapVisible();
        if (m_action == Action.Death)
        {
            SwitchRagdoll(Vector3.zero);
            return;
        }
        else if (m_action == Action.Blow)
        {
			m_blowAction = BlowAction.Down;
            return;
        }
        
        // 最終位置と向いている方向を再設定する
        transform.position = a_position;
        // The height difference is zeroed so the soldier turns toward the player without tilting.
        Vector3 v = m_attackTarget.transform.position - transform.position;
        v.y = 0;
        m_soldier.transform.rotation = Quaternion.LookRotation(v);

        // A melee node starts a paired melee: the player is told first, then this soldier enters
        // Melee. Any other node ends in Stay, where the next action gets chosen.
        if ( m_pathPlayer.GetCurrentNode().m_meleeMode && m_attackTarget != null )
        {
            if (!IsDead() && !m_attackTarget.IsDead())
            {
                m_attackTarget.StartMeleeAttack(this);
                StartActionMelee();
            }
        }
        else
        {
            StartActionStay();
        }
    }

    /// <summary>
    /// Action.Ladder is handled by the same move update as walking; impacts are flagged as ignored
    /// until the ladder ends.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnLadderMoveStart(Vector3 a_position, Quaternion a_rotation)
    {
        UpdatePositionAndDirection(a_position);
        m_soldier.transform.rotation = a_rotation;
        m_isIgnoreImpact = true;
        m_action = Action.Ladder;
    }

    /// <summary>
    /// Maps each ladder section to a climbing animation. UpStart shares the up loop and DownStart
    /// shares the first entry animation. A state not listed here plays nothing.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnLadderSection(BCR_TPS_PathNode.Player.LadderMoveState a_state)
    {
        switch (a_state)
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
    /// The section progress keeps the climbing animation in step with the position.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnLadderSectionMove(Vector3 a_position, float a_progress)
    {
        transform.position = a_position;
        m_soldier.SyncLadderMove(a_progress);
    }

    /// <summary>
    /// Leaving the ladder returns to Move and restarts the run animation. Unlike OnMoveStart, the
    /// run time is not stored as a move delay.
    /// </summary>
    void BCR_TPS_PathNode.TargetHandler.OnLadderMoveEnd(Vector3 a_position, Quaternion a_rotation)
    {
        m_action = Action.Move;
        m_isIgnoreImpact = false;
        transform.position = a_position;
        m_soldier.Run();
    }

    /// <summary>
    /// Starts in Init and Idle, so nothing updates before Setup and IsDead reports true.
    /// </summary>
    void Awake()
    {
        m_state = State.Init;
        m_action = Action.Idle;
        m_MeleeMode = false;

        m_bgmChangeFlag = false;
    }

	protected override void Start()
	{
		base.Start();
	}
	/// <summary>
	/// In Setup, waits for the soldier model to be ready, adds the AI's extra animations, then
	/// hides the object. It stays hidden while Active until Activate shows it.
	/// </summary>
	protected override void Update()
    {
        switch (m_state)
        {
        case State.Init:
            break;
        case State.Setup:
            if (m_soldier.IsReady())
            {
                for( int i = 0; i < m_enemyAI.extraAnimationList.Count; ++i )
                {
                    m_soldier.AddAnimation(m_enemyAI.extraAnimationList[i]);
                }
                gameObject.SetActive(false);
                m_state = State.Active;
            }
            break;
        case State.Active:
            UpdateActive();
            break;
        }
    }

    /// <summary>
    /// Lets the soldier do its late-frame work each frame, except while paused.
    /// </summary>
    void LateUpdate()
    {
        float dt = BCR_TPS_Time.GetDeltaTime();

        if (!IsPause())
        {
            m_soldier.OnLateUpdate(dt);
        }
    }

    /// <summary>
    /// While the player is in a melee exchange, only a death in progress moves on. Every other
    /// action, the scan timer and the soldier update wait.
    /// </summary>
    void UpdateActive()
    {
        if (IsPause())
        {
            return;
        }

        float dt = BCR_TPS_Time.GetDeltaTime();

        if (m_attackTarget.IsMelee())
        {
            if (m_action == Action.Death)
            {
                UpdateActionDeath(dt);
            }
            return;
        }

        // The aim point follows the player's lock-on position every frame, so shots and throws use
        // where the player is now.
        Vector3 pos = m_attackTarget.GetLockOnPosition();
        m_soldier.SetAimPoint(pos);

        switch (m_action)
        {
        case Action.Move:
        case Action.Ladder:
            UpdateActionMove(dt);
            break;
        case Action.Stay:
            UpdateActionStay(dt);
            break;
        case Action.WeaponChange:
            UpdateActionWeaponChange(dt);
            break;
        case Action.ActionInterval:
            UpdateActionActionInterval(dt);
            break;
        case Action.Attack:
            UpdateActionAttack(dt);
            break;
        case Action.MoveAttack:
            UpdateActionMoveAttack(dt);
            break;
        case Action.Damage:
            UpdateActionDamage(dt);
            break;
        case Action.Death:
            UpdateActionDeath(dt);
            break;
        case Action.Melee:
            UpdateActionMelee(dt);
            break;
        case Action.Blow:
            UpdateActionBlow(dt);
            break;
        }

        // The scan timer runs only outside melee.
        if ( !m_MeleeMode )
        {
            updateScanTime();
        }

        m_soldier.OnUpdate(dt);
    }

    /// <summary>
    /// Runs only from Init, so a second call does nothing. When a mission enemy master record
    /// exists, it overwrites the list parameters.
    /// </summary>
    public override void Setup(BCR_List_TPS_Enemy a_enemyParam)
    {
        if (m_state != State.Init)
        {
            return;
        }

        m_manager = BCR_TPS_Manager.Instance;

        m_enemyParam = a_enemyParam;

        MissionEnemyMaster mission_enemy_master = Singleton<MasterDataManager>.Instance.GetMissionEnemyMaster(m_enemyParam.enemyId);
        if (mission_enemy_master != null)
        {
            m_enemyParam.attack = mission_enemy_master.attack;
            m_enemyParam.character = mission_enemy_master.character_type;
            m_enemyParam.decomposerFlag = mission_enemy_master.threat;
            m_enemyParam.defense = mission_enemy_master.defense;
            m_enemyParam.dodge = mission_enemy_master.evade;
            m_enemyParam.hit = mission_enemy_master.hit;
            m_enemyParam.initCrimeCoefficient = mission_enemy_master.crime_coef_def;
            m_enemyParam.maxCrimeCoefficient = mission_enemy_master.crime_coef_upper_limit;
            m_enemyParam.minCrimeCoefficient = mission_enemy_master.crime_coef_lower_limit;
            m_enemyParam.negotiation = mission_enemy_master.negotiation_max;
            m_enemyParam.sprit = mission_enemy_master.mental;
            m_enemyParam.unitName = mission_enemy_master.name_ja;
        }




        // The AI master is looked up by the AI's own name. Its intervals are milliseconds and are
        // divided by 1000, so 1500 becomes 1.5 seconds.
        m_enemyAI = BCR_ParamManager.Instance.GetTPSEnemyAI(m_enemyParam.AI);

        EnemyAiMaster enemy_ai_master = Singleton<MasterDataManager>.Instance.GetEnemyAiMaster(m_enemyAI.enemyAIName);
        if (enemy_ai_master != null)
        {
            m_enemyAI.attackIntervalSecMin = enemy_ai_master.move_interval_min/1000.0f;
            m_enemyAI.attackIntervalSecMax = enemy_ai_master.move_interval_max/1000.0f;
            m_enemyAI.attackTimeGaugeSpeed = enemy_ai_master.shoot_speed;
            m_enemyAI.attackRatio = enemy_ai_master.attack_freq;
            m_enemyAI.moveRatio = enemy_ai_master.move_freq;
        }



        // The soldier becomes a child that keeps its local transform, so the offsets set in the
        // prefab survive the parenting.
        m_soldier = ((GameObject)Instantiate(soldierPrefab)).GetComponent<BCR_TPS_Soldier>();
        m_soldier.transform.SetParentKeepLocalTransform(transform);

        m_pathPlayer = new BCR_TPS_PathNode.Player(this);
        m_pathPlayer.SetGravityEnable(true);

        // The main weapon is index 0. The sub weapon is added as index 1 only when its id is
        // positive.
        List<int> weaponIdList = new List<int>();
        weaponIdList.Add(m_enemyParam.mainWeaponId);
        if (m_enemyParam.subWeaponId > 0)
        {
            weaponIdList.Add(m_enemyParam.subWeaponId);
        }
        m_soldier.Setup(weaponIdList, accessoryIdList, false);
        m_soldier.SetVisibleHand(BCR_TPS_Soldier.HandType.gun);

        m_attackSign = m_manager.CreateAttackSign();
        m_attackSign.gameObject.SetActive(false);

        // The Setup state hands control to Update, which waits for the model to load.
        m_state = State.Setup;

        SetupPSY(m_enemyParam);
    }

    void UpdateStateIdle()
    {
    }

    /// <summary>
    /// Chooses between crouching and aiming. A pending hide request crouches; otherwise a roll of 0
    /// to 99 below hideRate crouches, so a hideRate of 30 crouches 30 times in 100. In melee mode
    /// it goes back into melee instead, unless the soldier is dead.
    /// </summary>
    void StartActionStay()
    {
        if (!m_MeleeMode) {
            m_soldier.EndMelee();

            if (m_hasHideRequest || UnityEngine.Random.Range(0, 100) < m_enemyAI.hideRate)
            {
                m_motionWaitTimer = m_soldier.Crouch();
                m_hasHideRequest = false;
                m_isHide = true;
            }
            else
            {
                m_motionWaitTimer = m_soldier.Aim(false);
                m_isHide = false;
            }
            m_action = Action.Stay;
        }
        else {
            if (IsDead() == false)
            {
                StartActionMelee();
            }
        }
    }

    /// <summary>
    /// After the stance animation, either changes weapon (once after each attack) or reloads if
    /// needed. When the weapon can shoot, it starts the action interval; when it cannot, the
    /// soldier stays and checks again next frame.
    /// </summary>
    void UpdateActionStay(float a_dt)
    {
        if (IsPause())
        {
            return;
        }
        
        m_motionWaitTimer -= a_dt;
        if (m_motionWaitTimer > 0)
        {
            return;
        }

        if (m_isWeaponChangeEnable)
        {
            m_isWeaponChangeEnable = false;
            StartActionWeaponChange();
        }
        else
        {
            {
                BCR_TPS_SoldierWeapon weapon = m_soldier.GetEquipWeapon();
                if (weapon.IsReloadNecessary())
                {
                    weapon.Reload();
                    m_soldier.Reload();
                }
                if (weapon.CanShoot())
                {
                    StartActionInterval();
                }
            }
        }
    }

    /// <summary>
    /// Picks a weapon from the first attack pattern. If that weapon is already equipped, the timer
    /// keeps its expired value and the change ends next frame. With no patterns, the action stays
    /// Stay and the next update goes on to shoot.
    /// </summary>
    void StartActionWeaponChange()
    {
        if (0 < m_enemyAI.attackPatternList.Count)
        {
            int weaponIndex = m_enemyAI.attackPatternList[0].SelectWeapon();
            if (m_soldier.GetEquipWeaponIndex() != weaponIndex)
            {
                m_motionWaitTimer = m_soldier.ChangeWeapon(weaponIndex);
            }
            m_action = Action.WeaponChange;
        }
    }

    /// <summary>
    /// Returns to Stay after the change animation, which rolls crouch or aim again.
    /// </summary>
    void UpdateActionWeaponChange(float a_dt)
    {
        m_motionWaitTimer -= a_dt;
        if (m_motionWaitTimer > 0)
        {
            return;
        }

        StartActionStay();
    }

    /// <summary>
    /// Draws the wait and the next action together. SelectAction reads the node's attackable flag
    /// as it is before this CheckTapVisible call.
    /// </summary>
    void StartActionInterval()
    {
        m_attackWaitTimer = UnityEngine.Random.Range(m_enemyAI.attackIntervalSecMin, m_enemyAI.attackIntervalSecMax);
        m_action = Action.ActionInterval;
        m_next_action = SelectAction();
		CheckTapVisible();
    }

    /// <summary>
    /// Holds while the touch limiter reports a specific limit id other than -1. The attack choices
    /// do not shoot here: they start the manager's time gauge for this enemy, and MoveAttack also
    /// starts moving.
    /// </summary>
    void UpdateActionActionInterval(float a_dt)
    {
        if (IsPause())
        {
            return;
        }

        m_attackWaitTimer -= a_dt;
        if (m_attackWaitTimer > 0)
        {
            return;
        }

        if (TouchLimitManager.Instance.GetCurrentSpecifiedTouchLimitId() != -1)
        {
            return;
        }

        switch (m_next_action)
        {
            case ActionSelection.Move:
            {
                BCR_TPS_PathNode.MoveDirection dir = ChoiceMoveDirection();
                StartActionMove(dir);
            }
            break;
            case ActionSelection.MoveAttack:
                {
                    m_manager.StartTimeGauge(this);
                    BCR_TPS_PathNode.MoveDirection dir = ChoiceMoveDirection();
                    StartActionMoveAttack(dir);
                }
                break;
            case ActionSelection.ChainAttack:
                {
                    m_manager.StartTimeGauge(this);
                }
                break;
            default:
                m_manager.StartTimeGauge(this);
                break;
        }
    }

    /// <summary>
    /// Falls back to Stay when the path player cannot start a move in that direction.
    /// </summary>
    void StartActionMove(BCR_TPS_PathNode.MoveDirection a_moveDirection)
    {
        if (m_pathPlayer.MoveStart(a_moveDirection, 0.0f))
        {
            m_action = Action.Move;
        }
        else
        {
            StartActionStay();
        }
    }

    void UpdateActionMove(float a_dt)
    {
        if (IsPause())
        {
            return;
        }

        UpdateMove(m_enemyAI.moveSpeed, a_dt);
    }

    /// <summary>
    /// Public entry to shooting; a_attackCount multiplies the weapon's burst size. Falls back to
    /// Stay when no weapon is equipped.
    /// </summary>
    public void StartActionAttack(int a_attackCount)
    {
        if (StartAttack(m_enemyAI.attackDelay, a_attackCount))
        {
            m_isHide = false;
            m_action = Action.Attack;
        }
        else
        {
            StartActionStay();
        }
    }

    void UpdateActionAttack(float a_dt)
    {
        if (IsPause())
        {
            return;
        }

        UpdateAttack(a_dt);
    }

    void StartActionMoveAttack(BCR_TPS_PathNode.MoveDirection a_moveDirection)
    {
        if (m_pathPlayer.MoveStart(a_moveDirection, 0.0f))
        {
            m_action = Action.MoveAttack;
        }
        else
        {
            StartActionStay();
        }
    }

    /// <summary>
    /// Moves at the AI speed scaled by attackMoveSpeedRate, so 4 and 0.5 give 2, while the attack
    /// stages run in the same frame.
    /// </summary>
    void UpdateActionMoveAttack(float a_dt)
    {
        if (IsPause())
        {
            return;
        }

        float speed = m_enemyAI.moveSpeed * m_enemyAI.attackMoveSpeedRate;
        UpdateMove(speed, a_dt);
        UpdateAttack(a_dt);
    }

    /// <summary>
    /// The stagger animation time becomes the wait before UpdateActionDamage can decide what comes
    /// next.
    /// </summary>
    void StartActionDamage(Vector3 a_hitPoint)
    {
        m_motionWaitTimer = m_soldier.Stagger(a_hitPoint);
        m_action = Action.Damage;
    }

    /// <summary>
    /// The path keeps advancing at full move speed during the stagger. Afterwards the soldier runs
    /// on if a move is unfinished, or returns to Stay and crouches again if it was hidden.
    /// </summary>
    void UpdateActionDamage(float a_dt)
    {
        m_pathPlayer.Update(m_enemyAI.moveSpeed * a_dt);

        m_motionWaitTimer -= a_dt;
        if (m_motionWaitTimer > 0)
        {
            return;
        }

        if (m_pathPlayer.IsMoving())
        {
            m_pathPlayer.Pause(false);
            m_soldier.Run();
            m_action = Action.Move;
        }
        else
        {
            m_hasHideRequest = m_isHide;
            StartActionStay();
        }
    }

    /// <summary>
    /// Three stages. First, the gun-type delay runs out and the death animation starts. Next, for
    /// falling or running deaths, the path move slows linearly to zero and the ragdoll takes over
    /// at m_ragdollDelayTime: with a delay of 1.0, at 0.25 seconds the speed is 75% of moveSpeed.
    /// Last, the object is deactivated when the animation wait ends.
    /// </summary>
    void UpdateActionDeath(float a_dt)
    {
        if (m_deathDelayTimer > 0.0f)
        {
            m_deathDelayTimer -= a_dt;
            if (m_deathDelayTimer > 0.0f)
            {
                return;
            }
            // Returning here means the animation wait set by Dead starts counting next frame.
            m_deathDelayTimer = 0.0f;
            m_motionWaitTimer = m_soldier.Dead(m_deathDelayType);
            return;
        }

        m_deathTimer += a_dt;
        if (m_ragdollDelayTime > 0.0f)
        {
            if (m_deathTimer < m_ragdollDelayTime)
            {
                float speed = Mathf.Lerp(m_enemyAI.moveSpeed, 0.0f, m_deathTimer / m_ragdollDelayTime);
                m_pathPlayer.Update(speed * a_dt);
            }
            else
            {
                SwitchRagdoll(Vector3.zero);
            }
        }

        m_motionWaitTimer -= a_dt;
        if (m_motionWaitTimer <= 0)
        {
            // Idle and an inactive object mark the enemy as gone for IsDead and IsActive.
            m_action = Action.Idle;

            m_soldier.Deactivate();
            gameObject.SetActive(false);
        }
    }

    public void ChangeGunStay() { m_soldier.ChangeGunStay(); }

    /// <summary>
    /// Weighted random choice. Move and MoveAttack count only when a left, right or forward move
    /// exists, and MoveAttack also needs a weapon that can shoot while moving. Attack and
    /// ChainAttack count only on an attackable node. Example: Attack 60, ChainAttack 10, Move 30
    /// and MoveAttack 0 give a roll of 0 to 99: 0-59 Attack, 60-69 ChainAttack, 70-99 Move.
    /// </summary>
    ActionSelection SelectAction()
    {
        for (int i = 0; i < (int)ActionSelection.Max; ++i)
        {
            m_actionSelectionRatio[i] = 0;
        }
        int actionSumRatio = 0;

        // 移動をチェック
        if (m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Left) ||
            m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Right) ||
            m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Forward))
        {
            // 移動可能
            m_actionSelectionRatio[(int)ActionSelection.Move] = m_enemyAI.moveRatio;
            actionSumRatio += m_actionSelectionRatio[(int)ActionSelection.Move];

            if (m_soldier.GetEquipWeapon().CanMoveShoot())
            {
                // 移動攻撃可能
                m_actionSelectionRatio[(int)ActionSelection.MoveAttack] = m_enemyAI.moveAttackRatio;
                actionSumRatio += m_actionSelectionRatio[(int)ActionSelection.MoveAttack];
            }
        }

        if (m_pathPlayer.GetCurrentNode().m_attackable)
        {
            // 攻撃可能
            m_actionSelectionRatio[(int)ActionSelection.ChainAttack] = m_enemyAI.chainAttackRatio;
            actionSumRatio += m_actionSelectionRatio[(int)ActionSelection.ChainAttack];

            m_actionSelectionRatio[(int)ActionSelection.Attack] = m_enemyAI.attackRatio;
            actionSumRatio += m_actionSelectionRatio[(int)ActionSelection.Attack];
        }

        // When every weight is zero, Range(0, 0) returns 0, no weight is above it, and the
        // fallback below decides.
        int selection = UnityEngine.Random.Range(0, actionSumRatio);
        for (int i = 0; i < m_actionSelectionRatio.Length; ++i)
        {
            if (selection < m_actionSelectionRatio[i])
            {
                return (ActionSelection)i;
            }
            else
            {
                selection -= m_actionSelectionRatio[i];
            }
        }

        // The fallback prefers Attack on an attackable node, otherwise Move.
        if (m_pathPlayer.GetCurrentNode().m_attackable)
        {
            return ActionSelection.Attack;
        }

        return ActionSelection.Move;
    }

    /// <summary>
    /// Prefers a sideways move and picks left or right evenly when both are open. Forward is used
    /// only when neither side is open, and Left is the default when no direction is open.
    /// </summary>
    BCR_TPS_PathNode.MoveDirection ChoiceMoveDirection()
    {
        if (m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Left) && m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Right))
        {
            // 左右に移動できる
            return UnityEngine.Random.Range(0, 2) == 0 ? BCR_TPS_PathNode.MoveDirection.Right : BCR_TPS_PathNode.MoveDirection.Left;
        }
        if (m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Right))
        {
            // 右に移動できる
            return BCR_TPS_PathNode.MoveDirection.Right;
        }
        if (m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Left))
        {
            // 左に移動できる
            return BCR_TPS_PathNode.MoveDirection.Left;
        }
        if (m_pathPlayer.CanMoveDirection(BCR_TPS_PathNode.MoveDirection.Forward))
        {
            // 前に移動できる
            return BCR_TPS_PathNode.MoveDirection.Forward;
        }
        return BCR_TPS_PathNode.MoveDirection.Left;
    }

    /// <summary>
    /// Speed times frame time is the distance handed to the path player, so 5 and 0.02 give 0.1.
    /// Nothing moves until the run start delay is over.
    /// </summary>
    void UpdateMove(float a_speed, float a_dt)
    {
        m_moveDelayTimer -= a_dt;
        if (m_moveDelayTimer > 0)
        {
            return;
        }

        m_pathPlayer.Update(a_speed * a_dt);
    }

    /// <summary>
    /// A weapon that cannot shoot on the move pauses the path and aims standing; any other weapon
    /// aims while running. Sets the shot count and delay, and the stage goes straight to Shoot.
    /// </summary>
    bool StartAttack(float a_attackDelayTime, int a_attackCount)
    {
        BCR_TPS_SoldierWeapon equipWeapon = m_soldier.GetEquipWeapon();
        if (equipWeapon == null)
        {
            return false;
        }

        if (!equipWeapon.CanMoveShoot())
        {
            m_pathPlayer.Pause(true);
            m_motionWaitTimer = m_soldier.Aim(false);
        }
        else
        {
            m_motionWaitTimer = m_soldier.Aim(true);
        }

        // A 3-round burst with an attack count of 2 gives 6 shots.
        m_burstCnt = equipWeapon.GetBurstNum() * a_attackCount;
        m_attackDelayTimer = a_attackDelayTime;
        m_isWeaponChangeEnable = true;
        m_attackState = AttackState.Shoot;

        return true;
    }

    /// <summary>
    /// The stages are checked one after another in a single call, so a stage that finishes hands
    /// over to the next within the same frame.
    /// </summary>
    void UpdateAttack(float a_dt)
    {
        if (m_attackState == AttackState.Prepare)
        {
            UpdateAttack_Prepare(a_dt);
        }
        if (m_attackState == AttackState.Aim)
        {
            UpdateAttack_Aim(a_dt);
        }
        if (m_attackState == AttackState.Shoot)
        {
            UpdateAttack_Shoot(a_dt);
        }
        else if (m_attackState == AttackState.Throw)
        {
            UpdateAttack_Throw(a_dt);
        }
        if (m_attackState == AttackState.Recoil)
        {
            UpdateAttack_Recoil(a_dt);
        }
    }

    /// <summary>
    /// After the aim animation, rolls 0 to 99 against attackMissRate. On a miss, the lock-on point
    /// is offset by one unit; otherwise the attack sign plays at the muzzle.
    /// </summary>
    void UpdateAttack_Prepare(float a_dt)
    {
        m_motionWaitTimer -= a_dt;
        if (m_motionWaitTimer > 0)
        {
            return;
        }

        BCR_TPS_SoldierWeapon equipWeapon = m_soldier.GetEquipWeapon();
        Vector3 targetPosition = Vector3.zero;
        if (UnityEngine.Random.Range(0, 100) < m_enemyAI.attackMissRate)
        {
            targetPosition = m_attackTarget.GetLockOnPosition();

            Vector3 muzzlePos = equipWeapon.GetMuzzleLocator().position;

            // ブレ座標の算出
            Vector3 blurPos = new Vector3();
            // A random angle on a unit circle. LookRotation turns that circle so it lies across
            // the line from the muzzle to the target.
            float angle = UnityEngine.Random.value * 2 * Mathf.PI;
            blurPos.x = Mathf.Cos(angle) * 1.0f;
            blurPos.y = Mathf.Sin(angle) * 1.0f;
            blurPos.z = 0;

            // ブレ量に応じてターゲット座標がブレる
            targetPosition = targetPosition + Quaternion.LookRotation(targetPosition - muzzlePos) * blurPos;
        }
        else
        {
            targetPosition = m_attackTarget.GetLockOnPosition();
            Transform muzzle = equipWeapon.GetMuzzleLocator();
            m_attackSign.Play(muzzle);
        }

        m_attackState = AttackState.Aim;
    }

    /// <summary>
    /// Waits out the attack delay, clears the recoil wait and moves to Shoot.
    /// </summary>
    void UpdateAttack_Aim(float a_dt)
    {
        m_attackDelayTimer -= a_dt;
        if (m_attackDelayTimer > 0)
        {
            return;
        }

        BCR_TPS_SoldierWeapon equipWeapon = m_soldier.GetEquipWeapon();
        m_recoilWaitTimer = 0;

        m_attackState = AttackState.Shoot;
    }

    /// <summary>
    /// Fires at the player's lock-on locator and the current aim point each frame while shots
    /// remain. Only a non-null result from ShootAt counts as a shot, and only then does the recoil
    /// wait get the shoot animation time.
    /// </summary>
    void UpdateAttack_Shoot(float a_dt)
    {
        BCR_TPS_SoldierWeapon equipWeapon = m_soldier.GetEquipWeapon();

        Vector3 targetPosition = m_soldier.GetAimPoint();
        Transform targetLocator = m_attackTarget != null ? m_attackTarget.GetLockOnLocator() : null;

        if (equipWeapon.ShootAt(targetLocator, targetPosition, BCR_TPS_Target.DamageAttribute.None, BCR_TPS_Target.Attribute.Enemy) != null)
        {
            m_burstCnt--;
            if (m_burstCnt < 0)
            {
                m_burstCnt = 0;
            }

            m_recoilWaitTimer = m_soldier.Shoot(true);
        }

        // A soldier standing still adds stiffeningAfterAttack to the recoil wait; a moving one
        // resumes running sooner.
        if (IsEndShoot(equipWeapon))
        {
            // 射撃が終わったので戻る
            if (!m_pathPlayer.IsMoving())
            {
                m_recoilWaitTimer += m_enemyAI.stiffeningAfterAttack;
            }
            m_attackState = AttackState.Recoil;
        }
    }

    /// <summary>
    /// After the throw delay, throws from the soldier's rotated throw point toward the aim point.
    /// The velocity is solved from the weapon's range. The recoil wait keeps counting down during
    /// the delay.
    /// </summary>
    void UpdateAttack_Throw(float a_dt)
    {
        m_recoilWaitTimer -= a_dt;
        m_throwDelayTimer -= a_dt;
        if (m_throwDelayTimer > 0)
        {
            return;
        }

        BCR_TPS_SoldierWeapon equipWeapon = m_soldier.GetEquipWeapon();

        Vector3 from = m_soldier.transform.position + (m_soldier.transform.rotation * BCR_TPS_Grenade.ThrowPointOffset);
        Vector3 to = m_soldier.GetAimPoint();

        Vector3 velocity;
        float lifeTime;
        BCR_TPS_Grenade.CalcThrowVelocityAndTime(from, to, equipWeapon.GetRange(), out velocity, out lifeTime);

        equipWeapon.Throw(from, velocity, BCR_TPS_Target.DamageAttribute.None);
        m_attackState = AttackState.Recoil;
    }

    /// <summary>
    /// When the recoil wait ends, clears the attack. The soldier runs on along an unfinished path,
    /// or returns to Stay.
    /// </summary>
    public void UpdateAttack_Recoil(float a_dt)
    {
        m_recoilWaitTimer -= a_dt;
        if (m_recoilWaitTimer > 0)
        {
            return;
        }
        m_recoilWaitTimer = 0;

        m_attackState = AttackState.None;
        if (m_pathPlayer.IsMoving())
        {
            m_pathPlayer.Pause(false);
            m_soldier.Run();
            m_action = Action.Move;
        }
        else
        {
            StartActionStay();
        }
    }

    /// <summary>
    /// The attack ends once the burst count reaches zero.
    /// </summary>
    bool IsEndShoot(BCR_TPS_SoldierWeapon a_equipWeapon)
    {
        if (m_burstCnt <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used when a pause interrupts a moving attack.
    /// </summary>
    void CancelAttack()
    {
        m_attackState = AttackState.None;
    }

    /// <summary>
    /// Marks the enemy as a human enemy that the player locks onto automatically.
    /// </summary>
    public override BCR_TPS_Target.Attribute GetAttribute()
    {
        return BCR_TPS_Target.Attribute.HumanEnemy | BCR_TPS_Target.Attribute.AutoLockOn;
    }

    /// <summary>
    /// Idle and dying soldiers, and ones the camera ray does not reach, cannot be locked on. A
    /// target that was paused as it hid still counts. Otherwise a pause blocks lock-on, except
    /// during negotiation.
    /// </summary>
    public override bool CanLockOn()
    {
        if (m_action == Action.Idle)
        {
            return false;
        }
        if (m_action == Action.Death)
        {
            return false;
        }

        if ( !CanAttackPlayer(false, false))
        {
            return false;
        }

        // 例外：敵が裏に隠れた瞬間は引き金を引いたことにする処理
        // ただしもうターゲット通常状態で現れてしまっている
        if (IsTargetOnPause())
        {
            return true;
        }

        if (IsPause() && !m_manager.IsNegotiation())
        {
            return false;
        }
        return true;
    }

    public override Vector3 GetLockOnPosition()
    {
        return m_soldier.GetLockOnLocator().position;
    }

    public override Transform GetLockOnLocator()
    {
        return m_soldier.GetLockOnLocator();
    }

    /// <summary>
    /// Checked by the gunshot, explosion, collision and accessory-break handlers: the enemy must
    /// not be paused, must be in play, on an attackable node and visible, and must pass the hit
    /// roll. The roll draws 0 to 99 and fails only above the rate, so a rate of 70 lets 71 values
    /// in 100 through.
    /// </summary>
    bool IsEffectiveDamage()
    {
        if (IsPause())
        {
            return false;
        }

        if (m_action == Action.Idle)
        {
            return false;
        }

        if (m_action == Action.Death)
        {
            return false;
        }

        if ( !m_pathPlayer.GetCurrentNode().m_attackable )
        {
            return false;
        }

        if ( !CanAttackPlayer(false, false))
        {
            return false;
        }

        int chance = getTakeHitRate();
        int r = UnityEngine.Random.Range(0, 100);
        if (r > chance)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true when the shot does not take effect, after showing the miss message, and false
    /// when damage was applied.
    /// </summary>
    public override bool OnDamageGunshotDuelTarget(BCR_TPS_Target.GunshotDamageInfo a_info)
    {
        if (!IsEffectiveDamage())
        {
            m_manager.OpenShotMissMessage();

            return true;
        }

        DeadAction deadAction;
        Vector3 force = Vector3.zero;
        // This is the dot of the soldier's facing with the shot direction. Below -0.5, the two are
        // more than 120 degrees apart.
        float v = Vector3.Dot(m_soldier.transform.forward, a_info.ray.direction);
        if (v < -0.5f)
        {
            // 背中側
            float dy = transform.position.y - m_attackTarget.transform.position.y;
            // A high-posture soldier at least 2 units above the player falls into a ragdoll,
            // pushed along this object's forward at strength 100.
            if (m_soldier.IsHighPosture() && dy >= 2.0f)
            {
                deadAction = DeadAction.FallToRagdoll;
                force = transform.forward * 100;
            }
            else
            {
                deadAction = DeadAction.Normal;
            }
        }
        else
        {
            // 胸側
            deadAction = DeadAction.Collapse;
        }

        int killBonus = 0;
        bool isInstantDeath = false;
        // A shot that travels more than 100 units from the shoot point to the hit point sets the
        // LongShot bonus bit.
        if ((a_info.hitInfo.point - a_info.shootPoint).magnitude > 100)
        {
            killBonus |= 1 << (int)BCR_TPS_KillBonus.LongShot;
        }
        Damage(a_info.damage, a_info.impact, a_info.hitInfo.point, isInstantDeath, killBonus, deadAction, force);

        return false;
    }

    /// <summary>
    /// Ignored unless the explosion carries the PlayerAttack flag. The force pushes from the blast
    /// centre through the lock-on point at strength 200, and the hit requests a Ragdoll death.
    /// </summary>
    public override void OnDamageExplosionDuelTarget(int a_damage, int a_impact, Vector3 a_position, float a_radius, BCR_TPS_Target.DamageAttribute a_damageAttr)
    {
        if (!IsEffectiveDamage())
        {
            return;
        }

        if ((a_damageAttr & BCR_TPS_Target.DamageAttribute.PlayerAttack) == 0)
        {
            return;
        }

        int killBonus = 1 << (int)(BCR_TPS_KillBonus.Explosion);
        Vector3 eyePosition = m_soldier.GetLockOnLocator().position;
        Vector3 force = (eyePosition - a_position).normalized * 200.0f;
        Damage(a_damage, a_impact, eyePosition, false, killBonus, DeadAction.Ragdoll, force);
    }

    /// <summary>
    /// An effective collision deals 1 damage with impact 100 and the DangerOverhead bonus, at the
    /// first contact point. The collision's relative velocity becomes the death force.
    /// </summary>
    public override void OnDamageCollisionDuelTarget(int a_impact, Collision a_collision, BCR_TPS_Target.DamageAttribute a_damageAttr)
    {
        if (!IsEffectiveDamage())
        {
            return;
        }

        bool isInstantDeath = false;
        int damage = 1;
        int killBonus = 1 << (int)(BCR_TPS_KillBonus.DangerOverhead);
        Damage(damage, 100, a_collision.contacts[0].point, isInstantDeath, killBonus, DeadAction.Ragdoll, a_collision.relativeVelocity);
    }

    /// <summary>
    /// Puts the enemy into play at a path node. It refills life and endurance, takes the player as
    /// target, starts a forward move and hooks break callbacks on cover accessories. A boss starts
    /// the boss music at most once per object.
    /// </summary>
    public override void Activate(string a_enemyName, BCR_TPS_PathNode a_node)
    {
        base.Activate(a_enemyName, a_node);

        gameObject.SetActive(true);
        m_soldier.gameObject.SetActive(true);
        m_manager.EntryTarget(this);
        m_life = m_enemyParam.life;
        m_endurance = 100;
        m_isHide = false;
        m_hasHideRequest = m_enemyAI.isHideOnStart;

        m_attackTarget = m_manager.GetPlayer();

        m_lastDamagePoint = GetLockOnPosition();

        m_pathPlayer.SetCurrentNode(a_node);

        m_soldier.Initialize(0, BCR_TPS_Soldier.InitializedAnimation.Aim);
        // The forward move starts before the run speed is set, so both apply from the first
        // update.
        StartActionMove(BCR_TPS_PathNode.MoveDirection.Forward);
        m_soldier.SetRunSpeed(m_enemyAI.moveSpeed);

        // 付属物のブレイク通知を受け取る
        for (int i = 0, e = m_soldier.GetAccessoryNum(); i < e; ++i)
        {
            GameObject accessory = m_soldier.GetAccessory(i);
            BCR_TPS_Cover cover = accessory.GetComponent<BCR_TPS_Cover>();
            if (cover != null)
            {
                cover.SetBreakDelegate(OnBreakAccessory);
                ++m_breakableAccessoryNum;
            }
        }

		if( (m_enemyAI.isBoss)&&( m_bgmChangeFlag == false ) )
		{
			BCR_TPS_Audio.Instance.PlayBGM( BattleSoundDefine.Bgm.fileName[3] );
			m_bgmChangeFlag = true;
		}

    }

    /// <summary>
    /// Removes the enemy from play without any death handling; Idle makes IsDead report true.
    /// </summary>
    public override void Exit()
    {
        m_attackSign.Clear();
        m_manager.RemoveTarget(this);
        m_soldier.Deactivate();
        gameObject.SetActive(false);

        m_action = Action.Idle;
    }

    /// <summary>
    /// Each break notice is a fixed impact of 100 at the hit point. It counts as a full break only
    /// when no break level remains.
    /// </summary>
    void OnBreakAccessory(int a_remainBreakLevel, Vector3 a_hitPoint)
    {
        if (!IsEffectiveDamage())
        {
            return;
        }

        const int BreakImpact = 100;
        Impact(BreakImpact, a_hitPoint);

        // 全ての耐久力を０にして初めてブレイク認定する
        if (a_remainBreakLevel == 0)
        {
            ++m_breakAccessoryCount;
        }
    }

    public override bool IsBoss()
    {
        return m_enemyAI.isBoss;
    }

    /// <summary>
    /// Does not start a death here. When life would reach zero or below, or on a red hit, life
    /// becomes half the maximum (100 gives 50) and the blow is critical.
    /// </summary>
    public void MeleeDamage(int a_Damage, bool a_RedHit, Vector3 a_HitPoint, Vector3 a_Force)
    {
        m_life -= a_Damage;

        if (m_life <= 0)
        {
            a_RedHit = true;
        }

        if (a_RedHit)
        {
            m_life = GetMaxLife() / 2;
        }

        StartActionBlow(a_RedHit);
    }
    /// <summary>
    /// Shared damage path for gunshot, explosion and collision hits. It reports the damage and
    /// lowers life, or zeroes it for instant death. On a kill it picks a sound by decomposer flag
    /// or crime coefficient, adds bonuses, reports the kill, drops the weapon and starts the chosen
    /// death. A soldier who survives takes an impact instead.
    /// </summary>
    public void Damage(int a_damage, int a_impact, Vector3 a_hitPoint, bool a_isInstantDeath, int a_killBonus, DeadAction a_deadAction, Vector3 a_force)
    {
        m_lastDamagePoint = a_hitPoint;

        m_manager.ReportEnemyDamage(a_damage, a_hitPoint, false);

        if (a_isInstantDeath)
        {
            m_life = 0;
        }
        else
        {
            m_life -= a_damage;
        }

        m_manager.OpenHitMessage();

        if (m_life <= 0)
        {
            m_life = 0;

            if (m_enemyParam.decomposerFlag == 1)
            {
                BCR_TPS_Audio.Instance.Play(BattleSoundDefine.Se.fileName[(int)BattleSoundDefine.SeIndex.dead_decomposer], this.transform.position);
            }
            else
            {
                float tCrimeCoefficient = (float) getCurrentCrimeCoefficent() / 10.0f;

                if (tCrimeCoefficient > USE_ELIMINATOR_CRIMECOEFFICIENT)
                {
                    BCR_TPS_Audio.Instance.Play(BattleSoundDefine.Se.fileName[(int)BattleSoundDefine.SeIndex.dead_svmanager], this.transform.position);
                }
                else
                {
                    BCR_TPS_Audio.Instance.Play(BattleSoundDefine.Se.fileName[(int)BattleSoundDefine.SeIndex.dead_enforcer], this.transform.position);
                }
            }

            // A kill on a ladder forces a ragdoll and adds the FallOff bonus.
            if (m_pathPlayer.IsLadderMoving())
            {
                a_deadAction = DeadAction.Ragdoll;
                a_killBonus |= 1 << (int)BCR_TPS_KillBonus.FallOff;
            }
            // BreakShot needs at least one breakable accessory, with all of them broken before the
            // kill.
            if (m_breakableAccessoryNum > 0 && m_breakableAccessoryNum == m_breakAccessoryCount)
            {
                a_killBonus |= 1 << (int)BCR_TPS_KillBonus.BreakShot;
            }
            m_manager.ReportEnemyKill(this, 0, a_killBonus, m_enemyAI.isBoss);

            m_soldier.DropWeapon(5.0f, 0.5f);
            // Falling and running deaths fix the wait before deactivation at 3 seconds. The
            // ragdoll switch comes later, from UpdateActionDeath.
            if (a_deadAction == DeadAction.FallToRagdoll && m_soldier.IsRagdollUsable())
            {
                m_ragdollDelayTime = m_soldier.DeadFall();
                m_motionWaitTimer = 3.0f;
            }
            else if (a_deadAction == DeadAction.RunToRagdoll && m_soldier.IsRagdollUsable())
            {
                m_ragdollDelayTime = m_soldier.DeadRun();
                m_motionWaitTimer = 3.0f;
            }
            else if (a_deadAction == DeadAction.Collapse)
            {
                m_motionWaitTimer = m_soldier.DeadCollapse();
            }
            else
            {
                // Any other death takes a delay from the player's current gun. A positive delay
                // defers the Dead animation to UpdateActionDeath with the stored variant; a zero
                // delay plays it now.
                BCR_TPS_PlayerHand.DominatorType gunType = m_manager.GetPlayerHand().GetGunType();
                m_deathDelayTimer = BCR_TPS_PlayerHand.GetDelayTime(gunType);

                switch (gunType)
                {
                    case BCR_TPS_PlayerHand.DominatorType.paralyzer:
                        if( m_deathDelayTimer > 0.0f )
                        {
                            m_deathDelayType = 0;
                        }
                        else
                        {
                            m_motionWaitTimer = m_soldier.Dead(0);
                        }
                        break;
                    case BCR_TPS_PlayerHand.DominatorType.eliminator:
                        if ( m_deathDelayTimer > 0.0f )
                        {
                            m_deathDelayType = 1;
                        }
                        else
                        {
                            m_motionWaitTimer = m_soldier.Dead(1);
                        }
                        break;
                    case BCR_TPS_PlayerHand.DominatorType.decomposer:
                        if (m_deathDelayTimer > 0.0f) {
                            m_deathDelayType = 0;
                        } else { 
                            m_motionWaitTimer = m_soldier.Dead(0);
                        }
                        break;
                }
            }
            // Resetting m_deathTimer restarts the slowdown that UpdateActionDeath applies before a
            // ragdoll switch.
            m_action = Action.Death;
            m_deathTimer = 0.0f;

            m_attackSign.Clear();
            m_manager.RemoveTarget(this);
        }
        else
        {
            Impact(a_impact, a_hitPoint);
        }

    }

    /// <summary>
    /// Endurance at zero or below gives a full stagger and refills to 100. Above zero, only a hit
    /// reaction plays at the point.
    /// </summary>
    void Impact(int a_impact, Vector3 a_hitPoint)
    {
        if (m_endurance <= 0)
        {
            m_endurance = 100;
            StartActionDamage(a_hitPoint);
        }
        else
        {
            m_soldier.Damage(a_hitPoint);
        }
    }

    /// <summary>
    /// Clearing the delay stops UpdateActionDeath from switching to the ragdoll a second time.
    /// </summary>
    void SwitchRagdoll(Vector3 a_force)
    {
        m_soldier.EnableRagdoll(a_force);
        m_ragdollDelayTime = 0.0f;
    }

    public override bool IsReady()
    {
        return m_state == State.Active;
    }

    public override bool IsActive()
    {
        if (m_state == State.Active)
        {
            return m_action != Action.Idle;
        }
        return false;
    }

    /// <summary>
    /// Counts as dead until Active, while Idle (before Activate or after Exit), and while dying.
    /// </summary>
    public override bool IsDead()
    {
        if (m_state != State.Active)
        {
            return true;
        }
        if (m_action == Action.Idle)
        {
            return true;
        }
        if (m_action == Action.Death)
        {
            return true;
        }
        return false;
    }

    public override bool IsDeadPause()
    {
        return m_action == Action.Death;
    }

    // 座標とポジションのセットを整理
    void UpdatePositionAndDirection(Vector3 a_position)
    {
        // Faces the horizontal travel direction. A zero step or a blow keeps the current facing,
        // so a blow moves the soldier backward without turning it around.
        Vector3 v = (a_position - transform.position);
        v.y = 0;
        v.Normalize();
        if (v != Vector3.zero && m_action != Action.Blow)
        {
            m_soldier.transform.rotation = Quaternion.LookRotation(v, Vector3.up);
        }
        transform.position = a_position;
    }

    /// <summary>
    /// Starts a timed turn from the current facing. UpdateTurn returns true while the turn runs:
    /// with 0.5 seconds, after 0.25 seconds it is halfway. A time of zero or less snaps straight to
    /// the target.
    /// </summary>
    void TurnTo(Quaternion a_toRotation, float a_rotationTime)
    {
        m_fromRotation = m_soldier.transform.rotation;
        m_toRotation = a_toRotation;
        m_rotationTime = a_rotationTime;
        m_rotationElapsedTime = 0;
    }

    bool UpdateTurn(float a_dt)
    {
        m_rotationElapsedTime += a_dt;
        float lerp = m_rotationTime > 0 ? (m_rotationElapsedTime / m_rotationTime) : 1.0f;
        if (lerp < 1.0f)
        {
            m_soldier.transform.rotation = Quaternion.Lerp(m_fromRotation, m_toRotation, lerp);
            return true;
        }
        m_soldier.transform.rotation = m_toRotation;
        return false;
    }

    public bool IsLockOn()
    {
        return m_action == Action.Attack || m_action == Action.MoveAttack;
    }

    public override Vector3 GetLastDamagePoint()
    {
        return m_lastDamagePoint;
    }

    /// <summary>
    /// Affects only a soldier moving along the path. Pausing makes it stop and aim and drops a
    /// moving attack; resuming restarts the run as a plain Move.
    /// </summary>
    protected override void OnPause(bool a_isPause)
    {
        // 動いている時だけ処理
        if (!m_pathPlayer.IsMoving())
        {
            return;
        }

        if (a_isPause)
        {
            m_soldier.Aim(false);
            if (m_action == Action.MoveAttack)
            {
                CancelAttack();
            }
        }
        else
        {
            m_soldier.Run();
            m_action = Action.Move;
        }
    }

    public override void Attack(int a_weaponId)
    {
    }

    public override int GetMaxLife()
    {
        return m_enemyParam.life;
    }

    public override int GetLife()
    {
        return m_life;
    }

    public override void PlayAnimation(string a_animName)
    {
        m_soldier.PlayAnimation(a_animName);
    }

    public override BCR_TPS_Player getAttackTarget()
    {
        return m_attackTarget;
    }

    /// <summary>
    /// Casts a horizontal ray from the camera toward this enemy at camera height, up to 100 units,
    /// and asks the manager's raycast about this enemy. bPath and bUseBigCollier are passed
    /// straight through.
    /// </summary>
    public bool CanAttackPlayer( bool bPath = true, bool bUseBigCollier = false )
    {
		const float CanAttackDistance = 100.0f;
        BCR_TPS_Player attackTarget = getAttackTarget();
        if (attackTarget == null)
        {
            return false;
        }

        Vector3 cameraPosition = new Vector3();
        Vector3 target = new Vector3();
        Vector3 normal = new Vector3();

        //カメラの位置を取得
        cameraPosition = BCR_TPS_Camera.GetWorldCamera().transform.position;

        //カメラと敵を結ぶベクトルを生成
        target = this.transform.position;
        target.y = cameraPosition.y;
        normal = target - cameraPosition;
        normal.Normalize();

        //ベクトルの方向に対するレイを生成
        Ray ray = new Ray(cameraPosition, normal);

        //レイで当たり判定
        if (m_manager.Raycast(ray, CanAttackDistance, this, bPath, bUseBigCollier ) == true)
        {
            return true;
        }


        return false;
    }

	/// <summary>
	/// Recomputes the node's attackable flag: visible with the larger collider, and not a melee
	/// node. When the flag turns true for an enemy that is neither scanned nor scanning, it opens
	/// the time gauge, with the gauge speed divided by 1000, and the tap target. When the flag
	/// turns false, the tap target closes.
	/// </summary>
	public void CheckTapVisible()
	{
		m_pathPlayer.GetCurrentNode().m_attackable = ( CanAttackPlayer( true, true ) && !m_pathPlayer.GetCurrentNode().m_meleeMode );

		if( m_pathPlayer.GetCurrentNode().m_attackable == true )
		{// 攻撃可能
			if( ( m_pathPlayer.GetCurrentNode().m_meleeMode == false )&&
				( isScaned() == false )&&
				( isStartScan() == false )&&
				( m_oldAttackable != m_pathPlayer.GetCurrentNode().m_attackable )
			)
			{
				m_manager.SetTimeGauge( this, m_enemyAI.attackTimeGaugeSpeed/1000.0f, 2.0f );

				m_manager.SetTapTarget(this);
				BCR_TPS_Manager.Instance.DispTapTarget(this);
			}
		}
		else
		{// 攻撃不可
			if( m_oldAttackable != m_pathPlayer.GetCurrentNode().m_attackable )
			{
				BCR_TPS_Manager.Instance.CloseTapTarget(this);
			}
		}

		m_oldAttackable = m_pathPlayer.GetCurrentNode().m_attackable;
	}

    /// <summary>
    /// Melee mode makes StartActionStay lead back here, and UpdateActive skips the scan timer.
    /// </summary>
    void StartActionMelee()
    {
        if ( IsDead() )
        {
            return;
        }

        m_action = Action.Melee;
        m_soldier.Melee();
        m_MeleeMode = true;
        m_MeleeState = MeleeState.Idle;
    }

    void EndActionMelee()
    {
        StartActionStay();
        m_soldier.EndMelee();
        m_MeleeMode = false;
    }

    /// <summary>
    /// Starts the strike animation and the weapon's melee, then returns a rate by hold type: 0.32
    /// for Knife, 0.20 for Pole, and 0.13 for Knukle and any other type. A dead soldier returns 0.
    /// </summary>
    public float StartMeleeAttack()
    {
        if (IsDead())
        {
            return 0.0f;
        }

        m_AttackTime = m_soldier.StartMeleeAttackAnim();
        m_MeleeState = MeleeState.Attack;

        BCR_TPS_SoldierWeapon weapon = m_soldier.GetEquipWeapon();

        weapon.Melee();

        float rate=0.0f;

        switch ( getWeaponHoldType() )
        {
            case BCR_TPS_WeaponHoldType.Knukle:
            default:
                rate = 0.13f;
                break;

            case BCR_TPS_WeaponHoldType.Knife:
                rate = 0.32f;
                break;

            case BCR_TPS_WeaponHoldType.Pole:
                rate = 0.20f;
                break;
        }
        return rate;
    }

    /// <summary>
    /// Once the strike animation time runs out, the soldier returns to the standing motion and
    /// waits for the next strike.
    /// </summary>
    void UpdateActionMelee(float dt)
    {
        switch (m_MeleeState)
        {
            case MeleeState.Idle:
                break;

            case MeleeState.Attack:
                m_AttackTime -= dt;
                if (m_AttackTime < 0.0f)
                {
                    m_MeleeState = MeleeState.Idle;
                    m_soldier.StartStandMotion();
                }
                break;

        }
    }
    public override BCR_List_TPS_Enemy getEnemyParam()
    {
        return m_enemyParam;
    }

    /// <summary>
    /// Knocks the soldier back along the path; if no backward move can start, nothing happens. A
    /// critical blow adds the manager's critical down time to the crouch phase. A scanned enemy
    /// sends its crime coefficient, divided by 10, and its hit rate to the manager.
    /// </summary>
    void StartActionBlow( bool bCritical )
    {
        if (m_pathPlayer.MoveStart(BCR_TPS_PathNode.MoveDirection.Back, 0.0f))
        {
            if (bCritical)
            {
                m_downTime = m_manager.getCriticalDownTime();
            }
            else
            {
                m_downTime = 0;
            }
            m_bCritical = bCritical;

            m_action = Action.Blow;
            m_blowAction = BlowAction.Blow;
            m_MeleeMode = false;
            m_motionWaitTimer = m_soldier.Blow();

            if (isScaned())
            {
                float tCrimeCoefficient = (float)getCurrentCrimeCoefficent() / 10.0f;
                m_manager.SetEnemyCrimeCoefficient(this, tCrimeCoefficient);
                m_manager.SetEnemyAccuracy( this, getTakeHitRate() );
            }
        }
    }

    /// <summary>
    /// In Blow, the soldier moves backward at speed 10 until OnMoveEnd sets Down. Down, Crouch and
    /// GetUp each wait for their animation, and then the soldier moves forward again. Example:
    /// progressBlow(0) returning 1.2 with a down time of 2 keeps it crouched for 3.2 seconds.
    /// </summary>
    void UpdateActionBlow(float dt)
    {
        switch (m_blowAction)
        {
            case BlowAction.Blow:
                UpdateMove(10.0f, dt);
                m_motionWaitTimer -= dt;

                break;

            case BlowAction.Down:
                m_motionWaitTimer -= dt;
                if (m_motionWaitTimer < 0)
                {
                    m_motionWaitTimer = m_soldier.progressBlow(0) + m_downTime;
                    m_blowAction = BlowAction.Crouch;
                }
                break;

            case BlowAction.Crouch:
                m_motionWaitTimer -= dt;
                if (m_motionWaitTimer <= 0)
                {
                    m_motionWaitTimer = m_soldier.progressBlow(1);
                    m_blowAction = BlowAction.GetUp;
                }
                break;

            case BlowAction.GetUp:
                m_motionWaitTimer -= dt;
                if (m_motionWaitTimer <= 0)
                {
                    m_pathPlayer.MoveStart(BCR_TPS_PathNode.MoveDirection.Forward, 0.0f);
                    m_action = Action.Move;
                    m_bCritical = false;
                }

                // From 0.5 seconds before GetUp ends, a scanned enemy refreshes its crime
                // coefficient and hit rate with the manager every frame.
                if( ( (m_motionWaitTimer-0.5f) <= 0 )&&( isScaned() ) )
                {
                    float tCrimeCoefficient = (float)getCurrentCrimeCoefficent() / 10.0f;
                    m_manager.SetEnemyCrimeCoefficient(this, tCrimeCoefficient);
                    m_manager.SetEnemyAccuracy(this, getTakeHitRate());
                }
                break;
        }
    }

    /// <summary>
    /// A critical blow in progress is guaranteed to hit; otherwise the base class's rate applies.
    /// </summary>
    public override int getTakeHitRate()
    {
        if (  ( m_action == Action.Blow ) && m_bCritical )
        {
            return 100;
        }
        else
        {
            return m_takeHitRate;
        }
    }

    /// <summary>
    /// Falls back to HandGun when there is no weapon at the equipped index.
    /// </summary>
    public BCR_TPS_WeaponHoldType getWeaponHoldType()
    {
        BCR_TPS_SoldierWeapon weapon = m_soldier.GetWeapon( m_soldier.GetEquipWeaponIndex() );
        if (weapon != null)
        {
            return weapon.GetWeaponHoldType();
        }
        return BCR_TPS_WeaponHoldType.HandGun;
    }

    public override BCR_TPS_Manager getManager()
    {
        return m_manager;
    }

    /// <summary>
    /// The flag CheckTapVisible last wrote to the current node.
    /// </summary>
    public override bool IsAttackable()
    {
        return m_pathPlayer.GetCurrentNode().m_attackable;
    }
}
