/*
 * Drives an enemy tank that follows path nodes, fires its weapons on a timed attack pattern, and
 * derives body tilt and engine sound from how it actually moved each frame. Setup puts it in
 * Prepare. Update then waits until every weapon reports ready, hides it and leaves it Idle until
 * Activate brings it back with full life, registers it as a target and starts looping move and
 * idle sounds. While Active, Update advances the path player, whose OnMoveStart, OnMove and
 * OnMoveEnd callbacks place the transform, and runs the wait/attack cycle. LateUpdate measures the
 * frame's motion. A kill in Damage, or Exit, calls PreExit to stop weapons and sounds and
 * unregister the target before going Idle.
 */
using UnityEngine;

public class BCR_TPS_EnemyTank : BCR_TPS_Enemy, BCR_TPS_PathNode.TargetHandler {
	/// <summary>
	/// Init is set by Awake and Prepare by Setup. Idle means hidden or finished, awaiting Activate.
	/// Active means in play. IsDead treats both Idle and Dead as dead.
	/// </summary>
	private enum State
	{
		Init = 0,
		Prepare,
		Idle,
		Active,
		Dead,
	};

	/// <summary>
	/// Phases of one path leg in UpdateMove: Start waits for the turn tween, Accel ramps the speed
	/// up, Decel brakes near the end, and End waits for the final turn before movement stops.
	/// </summary>
	private enum MoveStep
	{
		Start = 0,
		Accel,
		Decel,
		End,
	};

	private enum AttackStep
	{
		Wait = 0,
		Attack,
	};

	/// <summary>
	/// Target each tilt axis eases toward: Flat goes back to zero, Positive goes to +max and
	/// Negative to -max. LateUpdate chooses it and UpdateBodyPitchRoll applies it.
	/// </summary>
	private enum BodyRotationState
	{
		Flat = 0,
		Positive,
		Negative,
	};

	/// <summary>
	/// Multiplied by real delta time to give the per-frame Lerp fraction in ControlMoveAudio; at 60
	/// fps 4/60 ≈ 0.067, so volume closes about 7% of the gap each frame.
	/// </summary>
	private const float VolumeChangeSpeed = 4.0f;
	private const float PitchChangeSpeed = 4.0f;
	/// <summary>
	/// Fixed impact dealt to whatever the tank collides with, independent of its speed.
	/// </summary>
	private const int TankCollisionImpact = 100;

	private float m_moveSpeed;
	/// <summary>
	/// Negative rate added to m_moveSpeed each second during Decel; fixed when Decel begins.
	/// </summary>
	private float m_decelMoveSpeed;

	public BCR_TPS_VehicleWeapon[] m_weaponArray;
	public Transform m_lockOnLocator;
	public Transform m_lifeGaugeLocator;
	public BCR_TPS_TankCaterpillar m_caterpillerL;
	public BCR_TPS_TankCaterpillar m_caterpillerR;
	public string m_tankMoveAudioId;
	public string m_tankIdleAudioId;
	public string m_tankAccelAudioId;

	private AudioObject	m_tankMoveAudioObject;
	/// <summary>
	/// Volume read right after Play, used as the full-scale level that ControlMoveAudio fades
	/// toward.
	/// </summary>
	private float m_tankMoveAudioBaseVolume;
	private AudioObject m_tankIdleAudioObject;
	private float m_tankIdleAudioBaseVolume;

	private State m_state;
	private BCR_List_TPS_Enemy m_enemyParam;
	private BCR_TPS_EnemyAI m_enemyAI;
	private int m_life;
	private MoveStep m_moveStep;
	private AttackStep m_attackStep;
	private BCR_TPS_PathNode.Player	m_pathPlayer;
	private float m_attackIntervalTimer;

	private BCR_TPS_Manager m_manager;
	private BCR_TPS_Tween m_rootTween;

	private BCR_TPS_Target m_attackTarget;
	private int m_activeWeaponIndex;
	/// <summary>
	/// Index into m_enemyAI.attackPatternList; reset to 0 by Activate and otherwise changed only
	/// through SetAttackPattern's range check.
	/// </summary>
	private int m_attackPatternIdx;
	private Vector3 m_lastDamagePoint;

	private bool m_isMoving;

	private BCR_TPS_UILife m_lifeGauge;

	public Transform m_body;
	public float m_bodyPitchMaxAngle = 1.5f;
	public float m_bodyRollMaxAngle = 1.5f;
	private BodyRotationState m_bodyPitchState;
	private float m_bodyPitchAngle;
	private BodyRotationState m_bodyRollState;
	private float m_bodyRollAngle;

	/// <summary>
	/// Previous frame's position, direction and speed, compared in LateUpdate with the current
	/// frame to choose pitch and roll states.
	/// </summary>
	private Vector3 m_lastPosition;
	private Vector3 m_lastMoveDirection;
	private float m_lastSpeed;
	/// <summary>
	/// Last clamped audio factor; a rise of more than 0.5 since the previous frame plays the
	/// acceleration sound.
	/// </summary>
	private float m_prevAudioFactor;

	void BCR_TPS_PathNode.TargetHandler.OnMoveRelay()
	{
	}

	/// <summary>
	/// Caches the manager and the AI parameters selected by the param's AI entry, creates the path
	/// player with this tank as handler, and adds the tween used for turning. Leaves the state in
	/// Prepare, so Update waits for the weapons.
	/// </summary>
	public override void Setup(BCR_List_TPS_Enemy a_enemyParam){
		m_manager = BCR_TPS_Manager.Instance;
		m_enemyParam = a_enemyParam;
		m_enemyAI = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSEnemyAI(m_enemyParam.AI);

		m_pathPlayer = new BCR_TPS_PathNode.Player(this, null);
		m_rootTween = gameObject.AddComponent<BCR_TPS_Tween>();

		m_state = State.Prepare;
	}

	private void Initialize()
	{
		m_attackIntervalTimer = 0.0f;
	}

	public void SetPathNode(BCR_TPS_PathNode a_node)
	{
		m_pathPlayer.SetCurrentNode(a_node);
	}

	/// <summary>
	/// Only an Idle or Dead tank is activated; calls in any other state, including Prepare, are
	/// ignored. Life is restored, the player becomes the target and the first attack delay is
	/// drawn.
	/// </summary>
	public override void Activate(string a_enemyName, BCR_TPS_PathNode a_node)
	{
		if (m_state != State.Idle && m_state != State.Dead) {
			return;
		}

		base.Activate(a_enemyName, a_node);
		gameObject.SetActive(true);
		m_manager.EntryTarget(this);
		m_life = m_enemyParam.life;
		m_attackTarget = m_manager.GetPlayer();
		SetPathNode(a_node);
		m_attackPatternIdx = 0;
		m_activeWeaponIndex = 0;
		m_attackIntervalTimer = CalcAttackIntervalTime();
		m_attackStep = AttackStep.Wait;
		m_state = State.Active;

		// A null result leaves that sound channel out; ControlMoveAudio and PreExit both check for
		// null.
		m_tankMoveAudioObject = BCR_TPS_Audio.Instance.Play(m_tankMoveAudioId, transform);
		if (m_tankMoveAudioObject != null) {
			BCR_TPS_Audio.Instance.EntryLoopSE(m_tankMoveAudioObject);
			m_tankMoveAudioBaseVolume = m_tankMoveAudioObject.volume;
		}

		m_tankIdleAudioObject = BCR_TPS_Audio.Instance.Play(m_tankIdleAudioId, transform);
		if (m_tankIdleAudioObject != null) {
			BCR_TPS_Audio.Instance.EntryLoopSE(m_tankIdleAudioObject);
			m_tankIdleAudioBaseVolume = m_tankIdleAudioObject.volume;
		}

		// A factor of 0 starts the fade toward the idle sound only.
		ControlMoveAudio(0.0f);
	}

	/// <summary>
	/// Unlike a kill in Damage, this also hides the GameObject.
	/// </summary>
	public override void Exit()
	{
		PreExit();

		gameObject.SetActive(false);
		m_state = State.Idle;
	}

	public override bool IsBoss()
	{
		return m_enemyAI.isBoss;
	}

	public override bool IsReady()
	{
		if (m_state == State.Init) {
			return false;
		}

		if (m_state == State.Prepare) {
			return false;
		}

		return true;
	}

	public override bool IsActive()
	{
		return (m_state == State.Active);
	}

	/// <summary>
	/// Idle counts as dead, so a tank that is waiting for activation, was killed, or has exited
	/// reports true.
	/// </summary>
	public override bool IsDead()
	{
		if (m_state == State.Idle) {
			return true;
		}

		if (m_state == State.Dead) {
			return true;
		}

		return false;
	}

	public override bool IsDeadPause()
	{
		if (m_state == State.Dead) {
			return true;
		}

		return false;
	}

	protected override void OnPause(bool a_isPause)
	{
	}

	/// <summary>
	/// Out-of-range ids change nothing. On success the Attack step holds until this weapon's IsEnd,
	/// then a new interval is drawn.
	/// </summary>
	public override void Attack(int a_weaponId)
	{
		if (a_weaponId < 0 || m_weaponArray.Length <= a_weaponId) {
			return;
		}

		m_activeWeaponIndex = a_weaponId;
		m_weaponArray[m_activeWeaponIndex].Shoot(m_attackTarget);
		m_attackStep = AttackStep.Attack;
	}

	/// <summary>
	/// Starts a new leg: aims are reset, the tank turns to face the next path direction at speed
	/// 15, and speed restarts from 0. Travel begins only once that turn ends (MoveStep.Start).
	/// </summary>
	public override void MoveForward()
	{
		for (int i = 0; i < m_weaponArray.Length; i++) {
			m_weaponArray[i].ResetAim();
		}

		Vector3 dir = m_pathPlayer.GetNextMoveVector();
		m_rootTween.TurnToSpeed(Quaternion.LookRotation(dir), 15.0f, BCR_TPS_Tween.Interpolation.EaseInOut2, Space.World);

		m_moveSpeed = 0.0f;
		m_moveStep = MoveStep.Start;
		m_isMoving = true;
	}

	void Awake () {
		m_state = State.Init;
	}

	protected override void Start () {
		base.Start();
	}

	protected override void Update () {
		float deltaTime = BCR_TPS_Time.GetDeltaTime();

		switch (m_state) {
		case State.Prepare:
			UpdateStatePrepare(deltaTime);
			break;
		case State.Active:
			UpdateStateActive(deltaTime);
			break;
		default:
			break;
		}

		// Runs in every state, so a tilt in progress keeps easing back even when the tank is not
		// Active.
		UpdateBodyPitchRoll();
	}

	private void UpdateBodyPitchRoll()
	{
		m_bodyPitchAngle = UpdateBodyRotation(m_bodyPitchAngle, m_bodyPitchState, m_bodyPitchMaxAngle);
		m_bodyRollAngle = UpdateBodyRotation(m_bodyRollAngle, m_bodyRollState, m_bodyRollMaxAngle);

		// Pitch goes on the body's local X and roll on its Z, leaving the root's heading to the
		// path and tween.
		m_body.transform.localRotation = Quaternion.Euler(m_bodyPitchAngle, 0.0f, m_bodyRollAngle);
	}

	/// <summary>
	/// Moves the angle toward its target at a_maxAngle degrees per second and clamps it so it never
	/// overshoots. For example, with a maximum of 1.5 it takes one second to go from 0 to 1.5 under
	/// Positive. Flat steps toward 0 and stops exactly there.
	/// </summary>
	private float UpdateBodyRotation(float a_angle, BodyRotationState a_state, float a_maxAngle)
	{
		switch (a_state) {
		case BodyRotationState.Flat:
			if (a_angle > 0.0f) {
				a_angle -= a_maxAngle * BCR_TPS_Time.GetDeltaTime();
				if (a_angle < 0.0f) {
					a_angle = 0.0f;
				}
			}
			else if (a_angle < 0.0f) {
				a_angle += a_maxAngle * BCR_TPS_Time.GetDeltaTime();
				if (a_angle > 0.0f) {
					a_angle = 0.0f;
				}
			}
			break;
		case BodyRotationState.Positive:
			a_angle += a_maxAngle * BCR_TPS_Time.GetDeltaTime();
			if (a_angle > a_maxAngle) {
				a_angle = a_maxAngle;
			}
			break;
		case BodyRotationState.Negative:
			a_angle -= a_maxAngle * BCR_TPS_Time.GetDeltaTime();
			if (a_angle < -a_maxAngle) {
				a_angle = -a_maxAngle;
			}
			break;
		}

		return a_angle;
	}

	/// <summary>
	/// Runs after this frame's path update, so the measured motion includes it.
	/// </summary>
	private void LateUpdate()
	{
		if (m_state != State.Active) {
			return;
		}

		float dt = BCR_TPS_Time.GetDeltaTime();
		if (dt > 0.0f) {
			// Sum of both caterpillars' move values over twice the full-speed distance for this
			// frame, so 1 means full speed. Example: moveSpeed 5, dt 0.02, each caterpillar 0.05
			// gives 0.1 / 0.2 = 0.5.
			float diff = (m_caterpillerL.GetMoveValue() + m_caterpillerR.GetMoveValue()) / (m_enemyAI.moveSpeed * dt * 2.0f);
			ControlMoveAudio(diff);
		}

		if (dt > 0.0f) {
			Vector3 pos = transform.position;
			Vector3 dir = pos - m_lastPosition;
			float  speed = dir.magnitude / dt;
			// Speeding up selects Negative pitch, slowing down selects Positive, and an unchanged
			// speed levels out.
			if (speed > m_lastSpeed) {
				m_bodyPitchState = BodyRotationState.Negative;
			}
			else if (speed < m_lastSpeed) {
				m_bodyPitchState = BodyRotationState.Positive;
			}
			else {
				m_bodyPitchState = BodyRotationState.Flat;
			}

			dir.Normalize();
			float dot = Vector3.Dot(m_lastMoveDirection, dir);
			// Turn rate in degrees per second. Below 3 counts as straight and above 177 levels the
			// roll too. When standing still the direction is zero, the dot is 0 and acos gives
			// 90°, e.g. 90/0.02 = 4500, so the roll levels.
			float interval = Mathf.Acos(dot) * Mathf.Rad2Deg / dt;
			if (interval < 3.0f || 177.0f < interval) {
				m_bodyRollState = BodyRotationState.Flat;

			}
			else {
				// The sign of the cross product's Y tells which way the tank turned about the up
				// axis.
				Vector3 cross = Vector3.Cross(m_lastMoveDirection, dir);
				if (cross.y > 0.0f) {
					m_bodyRollState = BodyRotationState.Positive;
				}
				else {
					m_bodyRollState = BodyRotationState.Negative;
				}
			}

			// Updated only when dt > 0, so zero-time frames keep the previous reference.
			m_lastSpeed = speed;
			m_lastMoveDirection = dir;
			m_lastPosition = pos;
		}
	}

	/// <summary>
	/// Returns every frame until each weapon is ready, then hides the tank as Idle; an empty weapon
	/// array finishes on the first frame.
	/// </summary>
	private void UpdateStatePrepare(float a_dt)
	{
		for (int i = 0; i < m_weaponArray.Length; i++) {
			BCR_TPS_VehicleWeapon weapon = m_weaponArray[i];
			if (weapon.IsReady() == false) {
				return;
			}
		}
	
		gameObject.SetActive(false);
		m_state = State.Idle;
	}

	private void UpdateStateActive(float a_dt)
	{
		// While paused, neither movement nor the attack countdown advances.
		if (IsPause()) {
			return;
		}

		if (m_isMoving) {
			UpdateMove(a_dt);
		}

		UpdateAttack(a_dt);
	}

	private void UpdateMove(float a_dt)
	{
		// Path travel uses the speed from before this frame's step changes it.
		float move = m_moveSpeed * a_dt;
		m_pathPlayer.Update(move);

		switch (m_moveStep) {
		case MoveStep.Start:
			if (m_rootTween.IsEnd()) {
				m_pathPlayer.MoveForward();
				m_moveStep = MoveStep.Accel;
			}
			break;
		case MoveStep.Accel:
			// Braking starts once the remaining distance is under half the current speed value,
			// e.g. under 3 units at speed 6.
			float decelSpeed = m_moveSpeed * 0.5f;
			float remTotalDist = m_pathPlayer.GetRemainingTotalDistance();
			if (remTotalDist < decelSpeed) {
				// Works out to minus the current speed, so speed falls linearly and would reach
				// zero in about one second; at speed 6 the rate is -6 per second.
				m_decelMoveSpeed = 2.0f * (decelSpeed - m_moveSpeed) / 1.0f;
				m_moveStep = MoveStep.Decel;
			}
			else if (m_moveSpeed < m_enemyAI.moveSpeed) {
				// Accelerates at 10 per second squared up to the AI's moveSpeed, e.g. from 0 to 5
				// in half a second.
				float  accel = 10.0f * a_dt;
				m_moveSpeed =  Mathf.Min(m_moveSpeed + accel, m_enemyAI.moveSpeed);
			}
			break;
		case MoveStep.Decel:
			// Floored at 0.1 rather than 0 so the tank still covers the remaining distance;
			// OnMoveEnd is what zeroes speed and sets End.
			if (m_moveSpeed > 0.1f) {
				float decel = m_decelMoveSpeed * a_dt;
				m_moveSpeed = Mathf.Max(m_moveSpeed + decel, 0.1f);
			}
			break;
		case MoveStep.End:
			// Movement ends only after OnMoveEnd's final turn tween has finished.
			if (m_rootTween.IsEnd()) {
				m_isMoving = false;
			}
			break;
		}
	}

	private void UpdateAttack(float a_dt)
	{
		switch (m_attackStep) {
		case AttackStep.Wait:
			UpdateAttackWait(a_dt);
			break;
		case AttackStep.Attack:
			if (m_weaponArray[m_activeWeaponIndex].IsEnd()) {
				m_attackIntervalTimer = CalcAttackIntervalTime();
				m_attackStep = AttackStep.Wait;
			}
			break;
		}
	}

	private void UpdateAttackWait(float a_dt)
	{
		// A disabled pattern freezes the countdown without resetting it.
		if (m_enemyAI.attackPatternList[m_attackPatternIdx].IsEnable() == false) {
			return;
		}

		m_attackIntervalTimer -= a_dt;
		if (m_attackIntervalTimer > 0.0f) {
			return;
		}

		// attack
		m_activeWeaponIndex = m_enemyAI.attackPatternList[m_attackPatternIdx].SelectWeapon();
		// If the chosen index is outside m_weaponArray, Attack does nothing and the step stays
		// Wait, so the expired timer retries the selection next frame.
		Attack(m_activeWeaponIndex);
	}

	private float CalcAttackIntervalTime()
	{
		// The float overload returns a value within both bounds, inclusive.
		return Random.Range(m_enemyAI.attackIntervalSecMin, m_enemyAI.attackIntervalSecMax);
	}

	/// <summary>
	/// Heading comes from the step between the old and new position; a zero step keeps the current
	/// rotation instead of passing a zero vector to LookRotation.
	/// </summary>
	private void UpdatePositionAndDirection(Vector3 a_pos)
	{
		Vector3 dir = a_pos - transform.position;
		dir.Normalize();
		if (dir != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(dir);
		}
		transform.position = a_pos;
	}

	/// <summary>
	/// Scales the factor so that 0.3 or more counts as full motion; e.g. 0.15 becomes 0.5, aiming
	/// move and idle volumes both at half their base. Move pitch runs from -4 at rest to +3 at full
	/// before TransformPitch. Volumes and pitch are eased with Lerp on real delta time rather than
	/// set.
	/// </summary>
	private void ControlMoveAudio(float a_audioFactor)
	{
		a_audioFactor = Mathf.Clamp(a_audioFactor / 0.3f, 0.0f, 1.0f);
		float icleFactor = 1.0f - a_audioFactor;
		float factor = VolumeChangeSpeed * BCR_TPS_Time.GetRealDeltaTime();

		if (m_tankMoveAudioObject != null) {
			float volume = m_tankMoveAudioBaseVolume * a_audioFactor;
			m_tankMoveAudioObject.volume = Mathf.Lerp(m_tankMoveAudioObject.volume, volume, factor);

			float pitch = -4.0f + a_audioFactor * 7.0f;
			m_tankMoveAudioObject.audio.pitch = Mathf.Lerp(m_tankMoveAudioObject.audio.pitch, AudioObject.TransformPitch(pitch), PitchChangeSpeed * BCR_TPS_Time.GetRealDeltaTime());
		}

		if (m_tankIdleAudioObject != null) {
			float volume = m_tankIdleAudioBaseVolume * icleFactor;
			m_tankIdleAudioObject.volume = Mathf.Lerp(m_tankIdleAudioObject.volume, volume, factor);
		}

		// A rise of more than 0.5 in one frame, such as 0.2 to 0.8, plays a one-shot acceleration
		// sound at the tank's position.
		if (a_audioFactor - m_prevAudioFactor > 0.5f) {
			BCR_TPS_Audio.Instance.Play(m_tankAccelAudioId, transform.position);
		}

		m_prevAudioFactor = a_audioFactor;
	}

	// TargetInterface
	public override BCR_TPS_Target.Attribute	GetAttribute(){
		return BCR_TPS_Target.Attribute.Enemy | BCR_TPS_Target.Attribute.Vehicle;
	}

	/// <summary>
	/// Lock-on is possible only while Active.
	/// </summary>
	public override bool	CanLockOn(){
		return (m_state == State.Active);
	}

	public override Vector3	GetLockOnPosition(){
		return m_lockOnLocator.position;
	}

	public override Transform GetLockOnLocator(){
		return m_lockOnLocator;
	}

	public override Vector3 GetLastDamagePoint()
	{
		return m_lastDamagePoint;
	}

	public override void SetAttackPattern(int a_attackPatternIdx)
	{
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

	// Damage
	public override bool OnDamageGunshotDuelTarget(BCR_TPS_Target.GunshotDamageInfo a_info)
	{
		// Gunshots record the ray hit point, while explosions use the lock-on locator's position.
		Damage(a_info.damage, a_info.impact, a_info.hitInfo.point, 0);
		return false;
	}

	public override void OnDamageExplosionDuelTarget(int a_damage, int a_impact, Vector3 a_position, float a_radius, BCR_TPS_Target.DamageAttribute a_damageAttr)
	{
		Damage(a_damage, a_impact, m_lockOnLocator.position, 0);
	}

	public override void OnCollisionEnterDuelTarget(BCR_TPS_Target a_self, BCR_TPS_Target a_target, Collision a_collision)
	{
		a_target.DamageCollisionEnter(TankCollisionImpact, a_collision, BCR_TPS_Target.DamageAttribute.None);
	}

	/// <summary>
	/// Ignored unless Active, so hits after death do nothing. The manager is told the converted
	/// damage, with a flag set when it is less than the raw damage. At zero, life is clamped, the
	/// kill is reported, an explosion is spawned at the locator and PreExit shuts the tank down
	/// without hiding the GameObject.
	/// </summary>
	public void Damage(int a_damage, int a_impact, Vector3 a_hitPoint, int a_killBonus)
	{
		if (m_state != State.Active) {
			return;
		}

		int damage = CalcVehicleDamage(a_damage, a_impact);

		m_lastDamagePoint = a_hitPoint;
		m_manager.ReportEnemyDamage(damage, a_hitPoint, (damage < a_damage));

		m_life -= damage;
		if (m_life <= 0) {
			m_life = 0;
			m_manager.ReportEnemyKill(this, 0, a_killBonus, m_enemyAI.isBoss);
			m_manager.Explode(0, m_lockOnLocator.position, 0.1f, 0.1f, 0, 0, 0, 0, BCR_TPS_Target.DamageAttribute.None);
			PreExit();
			m_state = State.Idle;
		}
	}

	// PathPlayer.TargetHandler
	public void OnNodeSet(Transform a_attachNode, Vector3 a_position, Quaternion a_rotation)
	{
		// Parents the tank under the node's attach transform, places it there and resets both
		// caterpillars.
		transform.parent = a_attachNode;
		transform.position = a_position;
		transform.rotation = a_rotation;
		m_caterpillerL.Initialize();
		m_caterpillerR.Initialize();
	}

	public void OnMoveStart(Vector3 a_position, Quaternion a_rotation)
	{
		UpdatePositionAndDirection(a_position);
	}

	public void OnMove(Vector3 a_position, Quaternion a_rotation)
	{
		UpdatePositionAndDirection(a_position);
	}

	public void OnMoveEnd(Vector3 a_position, Quaternion a_rotation)
	{
		// Snaps to the final position, starts turning to the node's rotation and zeroes speed;
		// MoveStep.End then waits for that turn.
		UpdatePositionAndDirection(a_position);
		m_rootTween.TurnToSpeed(a_rotation, 15.0f, BCR_TPS_Tween.Interpolation.EaseInOut2, Space.World);

		m_moveSpeed = 0.0f;
		m_moveStep = MoveStep.End;
	}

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

	/// <summary>
	/// Stops the weapons, unparents and stops both loop sounds, and nulls them so ControlMoveAudio
	/// and any later PreExit skip them. It also removes the tank from the manager's targets.
	/// Activate creates fresh sound objects.
	/// </summary>
	private void PreExit()
	{
		for (int i = 0; i < m_weaponArray.Length; i++) {
			m_weaponArray[i].Stop();
		}

		for (int i = 0; i < m_weaponArray.Length; i++) {
			m_weaponArray[i].Stop();
		}

		if (m_tankMoveAudioObject != null) {
			BCR_TPS_Audio.Instance.RemoveLoopSE(m_tankMoveAudioObject);
			m_tankMoveAudioObject.transform.parent = null;
			m_tankMoveAudioObject.Stop();
			m_tankMoveAudioObject = null;
		}

		if (m_tankIdleAudioObject != null) {
			BCR_TPS_Audio.Instance.RemoveLoopSE(m_tankIdleAudioObject);
			m_tankIdleAudioObject.transform.parent = null;
			m_tankIdleAudioObject.Stop();
			m_tankIdleAudioObject = null;
		}

		m_manager.RemoveTarget(this);
	}
}
