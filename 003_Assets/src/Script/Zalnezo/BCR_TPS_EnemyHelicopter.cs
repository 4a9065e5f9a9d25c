/*
 * A path-following helicopter enemy driven by a state machine. Setup moves it from Init to
 * Prepare, and Prepare switches to a hidden Idle once every weapon reports ready. Activate turns
 * it on in Active state, and death or Exit returns it to Idle for reuse. Each Active frame it bobs
 * around a destination pose that the path-node callbacks write, and it turns toward the player
 * while stopped. It banks according to its movement, spins the rotors, and cycles Wait and Attack
 * steps using a weighted weapon choice from the current AI attack pattern. Damage is reduced by
 * impact and reported to the manager; PreExit stops weapons and rotor audio and unregisters the
 * target.
 */
using UnityEngine;

public class BCR_TPS_EnemyHelicopter : BCR_TPS_Enemy, BCR_TPS_PathNode.TargetHandler
{
	/// <summary>
	/// Indexed by the weapon index that the AI attack pattern returns.
	/// </summary>
	public BCR_TPS_VehicleWeapon[]	m_weaponList;
	public Transform		m_lockOnLocator;
	public Transform		m_lifeGaugeLocator;
	public Transform		m_mainRotor;
	public Transform		m_tailRotor;
	public float			m_rotorSpeed;
	public string			m_rotorAudioId;

	private BCR_List_TPS_Enemy		m_enemyParam;
	private BCR_TPS_EnemyAI			m_enemyAI;
	private State					m_state;
	private int						m_life;
	private Vector3					m_lastDamagePoint;
	private BCR_TPS_Manager			m_manager;
	private BCR_TPS_Target			m_attackTarget;
	private BCR_TPS_UILife			m_lifeGauge;
	private BCR_TPS_PathNode.Player		m_pathPlayer;
	/// <summary>
	/// Together these form the destination pose, written by the path callbacks; each Active frame
	/// the transform is set from them.
	/// </summary>
	private Quaternion				m_currentRoll;
	private Quaternion				m_destinationRoll;
	private Quaternion				m_destinationRotation;
	private Vector3					m_destinationPosition;
	private AttackStep			m_attackStep;
	private int					m_activeWeaponIdx;
	private float				m_attackIntervalTimer;
	private int					m_attackPatternIdx;
	private AudioObject			m_rotorAudioObject;

	/// <summary>
	/// The hover bob repeats every 4 seconds with a height of plus or minus 0.5: at time 1.0, 1.0 /
	/// 4 = 0.25 and sin(π/2) = 1, which raises it by 0.5.
	/// </summary>
	private const float	HoveringCycle		= 4.0f;
	private const float	HoveringAmplitude	= 0.5f;

	private enum AttackStep
	{
		Wait,
		Attack,
	}

	private enum State
	{
		Init,
		Prepare,
		Idle,
		Active,
		Dead,
	}

	// PathNode.TargetHandlerインターフェース
	void	BCR_TPS_PathNode.TargetHandler.OnMoveRelay() {}

	private void Awake()
	{
		m_state = State.Init;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		float dt = BCR_TPS_Time.GetDeltaTime();

		// Init waits for Setup, while Idle and Dead run no per-frame logic.
		switch (m_state) {
		case State.Init:
			break;
		case State.Prepare:
			UpdateStatePrepare(dt);
			break;
		case State.Idle:
			break;
		case State.Active:
			UpdateStateActive(dt);
			break;
		case State.Dead:
			break;
		}
	}

	public void Damage(int a_damage, int a_impact, Vector3 a_hitPoint, int a_killBonus)
	{
		// Hits outside Active are ignored, including further hits after death has moved the state
		// to Idle.
		if(m_state != State.Active) {
			return;
		}

		int realDamage = CalcVehicleDamage(a_damage, a_impact);
		m_lastDamagePoint = a_hitPoint;

		// The last argument tells the manager whether the vehicle reduction lowered the damage.
		m_manager.ReportEnemyDamage(realDamage, a_hitPoint, (realDamage < a_damage));

		m_life -= realDamage;
		// On death the life is clamped to 0, the kill is reported with the AI's boss flag, and an
		// explosion spawns at the lock-on point. The helicopter then stops and goes to Idle, which
		// IsDead treats as dead; unlike Exit, it stays visible.
		if(m_life <= 0) {
			m_life = 0;
			m_manager.ReportEnemyKill(this, 0, a_killBonus, m_enemyAI.isBoss);
			m_manager.Explode(0, m_lockOnLocator.position, 0.1f, 0.1f, 0, 0, 0, 0, DamageAttribute.None);
			PreExit();
			m_state = State.Idle;
		}
	}

	private void PreExit()
	{
		// Shared by death and Exit. The audio object is cleared, so a second call skips the audio
		// teardown.
		var count = m_weaponList.Length;
		for(int i = 0; i < count; ++i) {
			m_weaponList[i].Stop();
		}

		if (m_rotorAudioObject != null)
		{
			BCR_TPS_Audio.Instance.RemoveLoopSE(m_rotorAudioObject);
			m_rotorAudioObject.Stop();
			m_rotorAudioObject = null;
		}


		m_manager.RemoveTarget(this);
	}

	public override void Setup(BCR_List_TPS_Enemy a_enemyParam)
	{
		m_manager = BCR_TPS_Manager.Instance;

		m_enemyParam = a_enemyParam;

		// The AI definition is looked up by the parameter record's AI key.
		m_enemyAI = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSEnemyAI(a_enemyParam.AI);

		// The path player reports movement back through this object's TargetHandler callbacks.
		m_pathPlayer = new BCR_TPS_PathNode.Player(this, null);

		m_state = State.Prepare;
	}

	public override void Activate(string a_enemyName, BCR_TPS_PathNode a_node)
	{
		// Only Idle or Dead helicopters can be activated; a call during Prepare is ignored until
		// the weapons are ready.
		if(m_state != State.Idle && m_state != State.Dead) {
			return;
		}

		base.Activate(a_enemyName, a_node);

		gameObject.SetActive(true);

		m_manager.EntryTarget(this);
		m_attackTarget = m_manager.GetPlayer();

		// Life is refilled from the record on each activation, so a reused helicopter starts at
		// full life.
		m_life = m_enemyParam.life;

		m_pathPlayer.SetCurrentNode(a_node);

		// The first shot waits a random interval, and the attack pattern resets to index 0.
		m_attackIntervalTimer = CalcAttackIntervalTime();
		m_attackPatternIdx = 0;

		// The rotor loop is registered with the audio system and removed again in PreExit.
		m_rotorAudioObject = BCR_TPS_Audio.Instance.Play(m_rotorAudioId, transform);
		BCR_TPS_Audio.Instance.EntryLoopSE(m_rotorAudioObject);

		m_state = State.Active;
	}

	public override void Exit()
	{
		PreExit();

		gameObject.SetActive(false);
		// 再利用できるのはIdleとDeadだけ
		m_state = State.Idle;
	}
	
	private void UpdateStatePrepare(float a_dt)
	{
		// Stays in Prepare while any weapon is not ready; with no weapons it goes to Idle on the
		// first frame.
		var count = m_weaponList.Length;
		for(int i = 0; i < count; ++i) {
			var weapon = m_weaponList[i];
			if(!weapon.IsReady()) {
				return;
			}
		}

		gameObject.SetActive(false);
		m_state = State.Idle;
	}

	private void UpdateStateActive(float a_dt)
	{
		// Pausing freezes hovering, turning, rotors and the attack timer.
		if(IsPause()) {
			return;
		}

		float time = BCR_TPS_Time.GetTime() / HoveringCycle;
		Vector3 position = m_destinationPosition;
		position.y += HoveringAmplitude * Mathf.Sin(2.0f * Mathf.PI * time);
		transform.position = position;

		if(m_pathPlayer.IsMoving()) {
			m_pathPlayer.Update(m_enemyAI.moveSpeed * a_dt);
		} else {
			// Turns only around the vertical axis, because the height difference is zeroed, and
			// eases toward the target at rate 2 × dt.
			var front = m_attackTarget.transform.position - transform.position;
			front.y = 0.0f;
			const float RotationSpeed = 2.0f;
			m_destinationRotation = Quaternion.Slerp(m_destinationRotation, Quaternion.LookRotation(front), RotationSpeed * a_dt);
		}

		const float MoveSpeed = 2.0f;
		// The bank eases toward the roll that OnMove computed. Applying the roll after the heading
		// tilts the body about its own movement axis.
		m_currentRoll = Quaternion.Slerp(m_currentRoll, m_destinationRoll, MoveSpeed * BCR_TPS_Time.GetDeltaTime());
		// なればクォータニオンは乗算．ちな右辺から適用．
		transform.rotation = m_currentRoll * m_destinationRotation;

		// Both rotors spin about the world vertical axis at the same rate.
		m_mainRotor.transform.Rotate(0.0f, m_rotorSpeed * a_dt, 0.0f, Space.World);
		m_tailRotor.transform.Rotate(0.0f, m_rotorSpeed * a_dt, 0.0f, Space.World);

		UpdateAttack(a_dt);
	}

	private void UpdateAttackWait(float a_dt)
	{
		// A disabled pattern (one with no elements) holds the timer, so no attack starts.
		if(!m_enemyAI.attackPatternList[m_attackPatternIdx].IsEnable()) {
			return;
		}

		m_attackIntervalTimer -= a_dt;
		if(m_attackIntervalTimer > 0.0f) {
			return;
		}

		// The selected index is used directly in m_weaponList, so pattern weapon indices must fit
		// that array.
		m_activeWeaponIdx = m_enemyAI.attackPatternList[m_attackPatternIdx].SelectWeapon();
		Attack(m_activeWeaponIdx);
	}

	private void UpdateAttack(float a_dt)
	{
		switch(m_attackStep) {
		case AttackStep.Wait:
			UpdateAttackWait(a_dt);
			break;
		case AttackStep.Attack:
			// The next interval is drawn only after the current weapon reports that it has
			// finished.
			if(m_weaponList[m_activeWeaponIdx].IsEnd()) {
				m_attackIntervalTimer = CalcAttackIntervalTime();
				m_attackStep = AttackStep.Wait;
			}
			break;
		}
	}

	private float CalcAttackIntervalTime()
	{
		return Random.Range(m_enemyAI.attackIntervalSecMin, m_enemyAI.attackIntervalSecMax);
	}

	public override bool IsBoss()
	{
		return m_enemyAI.isBoss;
	}

	public override bool IsReady()
	{
		return true;
	}

	public override bool IsActive()
	{
		return m_state == State.Active;
	}
	
	public override bool IsDead()
	{
		if(m_state == State.Idle) {
			return true;
		}
		if(m_state == State.Dead) {
			return true;
		}

		return false;
	}

	public override bool IsDeadPause()
	{
		if(m_state == State.Dead) {
			return true;
		}

		return false;
	}
	
	protected override void OnPause(bool a_isPause)	
	{
	}

	public override void Attack(int a_weaponId)
	{
		// AI code can also call this directly; it fires immediately and switches to the Attack
		// step.
		m_activeWeaponIdx = a_weaponId;
		m_weaponList[m_activeWeaponIdx].Shoot(m_attackTarget);
		m_attackStep = AttackStep.Attack;
	}

	public override void MoveForward()
	{
		m_pathPlayer.MoveForward();
	}

	public override Attribute GetAttribute()
	{
		return Attribute.Air | Attribute.Vehicle;
	}

	public override bool CanLockOn()
	{
		return m_state == State.Active;
	}

	public override Vector3 GetLockOnPosition()
	{
		return m_lockOnLocator.position;
	}

	public override Vector3 GetLastDamagePoint()
	{
		return m_lastDamagePoint;
	}

	public override void SetAttackPattern(int a_attackPatternIdx)
	{
		// Out-of-range indices are ignored and the current pattern is kept.
		if (0 <= a_attackPatternIdx && a_attackPatternIdx < m_enemyAI.attackPatternList.Count) {
			m_attackPatternIdx = a_attackPatternIdx;
		}
	}

	public override int GetMaxLife()
	{
		return m_enemyParam.life;
	}

	public override int GetLife()
	{
		return m_life;
	}

	public override bool OnDamageGunshotDuelTarget(GunshotDamageInfo a_info)
	{
		// ライフにダメージ
		Damage(a_info.damage, a_info.impact, a_info.hitInfo.point, 0);
		// Gunshot damage lands at the ray's hit point with no kill bonus.
		return false;
	}

	public override void OnDamageExplosionDuelTarget(int a_damage, int a_impact,Vector3 a_position, float a_radius, DamageAttribute a_damageAttr)
	{
		// The explosion's position and radius are not used; the damage is recorded at the lock-on
		// locator.
		Damage(a_damage, a_impact, m_lockOnLocator.position, 0);
	}

	public void OnNodeSet(Transform a_attachNode, Vector3 a_position, Quaternion a_rotation)
	{
		// Reparents to the node's attach transform and resets the bank to level.
		transform.parent = a_attachNode;
		m_destinationPosition = a_position;
		m_destinationRotation = a_rotation;
		m_destinationRoll = Quaternion.identity;
	}

	public void OnMoveStart(Vector3 a_position, Quaternion a_rotation)
	{
		m_destinationPosition = a_position;
		m_destinationRotation = a_rotation;
		m_destinationRoll = Quaternion.identity;
	}

	public void OnMove(Vector3 a_position, Quaternion a_rotation)
	{
		// The bank comes from horizontal travel since the last destination. The roll is up to -20
		// degrees about the axis perpendicular to the motion, scaled by the step compared with a
		// full-speed step. With moveSpeed 7 and dt 1/60 a full step is about 0.117, so a step of
		// 0.058 gives -10 degrees.
		var move = a_position - m_destinationPosition;
		move.y = 0.0f;
		float speed = move.magnitude;
		if(speed > 0.0f) {
			move /= speed;
			var axis = Vector3.Cross(move, Vector3.up);
			float dt = BCR_TPS_Time.GetDeltaTime();
			float maxRoll = -20.0f;
			float roll = maxRoll * Mathf.Clamp01(speed / (m_enemyAI.moveSpeed * dt));
			m_destinationRoll = Quaternion.AngleAxis(roll, axis);
		} else {
			m_destinationRoll = Quaternion.identity;
		}

		m_destinationRotation = a_rotation;
		m_destinationPosition = a_position;
	}

	public void OnMoveEnd(Vector3 a_position, Quaternion a_rotation)
	{
		m_destinationRotation = a_rotation;
		// Arriving clears the bank target so the helicopter eases back to level.
		m_destinationRoll = Quaternion.identity;
		m_destinationPosition = a_position;
	}

	/// <summary>
	/// The ladder callbacks do nothing for this flying enemy.
	/// </summary>
	public void OnLadderMoveStart(Vector3 a_position, Quaternion a_rotation)
	{
	}

	public void OnLadderSection(BCR_TPS_PathNode.Player.LadderMoveState a_state)
	{
	}

	public void OnLadderSectionMove(Vector3 a_position, float a_progress)
	{
	}

	public void OnLadderMoveEnd(Vector3 a_position, Quaternion a_rotation)
	{
	}
}
