/*
 * A pooled homing missile that Shoot launches and Update moves through a three-state machine. In
 * Active it raycasts ahead by the frame's travel distance, and on a hit it stops the flight sound,
 * explodes at the hit point, hides the model and ends the trail. After m_delay seconds it also
 * steers toward a jittered target point that is resampled at intervals. In Trail it waits for the
 * trail object to go inactive, then deactivates itself and returns to Idle.
 */
using UnityEngine;
using OBMEREX;

[AddComponentMenu("BCR/TPS/TPS_Missle")]
public class BCR_TPS_Missile : BCR_TPS_Ammo
{
	[SerializeField]
	private GameObject missilePrefab;
	[SerializeField]
	private BCR_TPS_Trail trailPrefab;
	[SerializeField]
	private string flyingAudioId;

	public float m_speed;			// 弾の移動速度
	public float m_homingPerf;		// 弾のホーミング性能
	public float m_delay;			// 発射から誘導を始めるまでの遅滞時間
	public float m_targetPositionUpdateIntarval;	// ターゲットの位置情報をどれだけのインターバルで更新するか
	public float m_dispersion;		// ターゲット位置の分散
	public float m_convergenceTime;	// 発射から更に収束時間到達でターゲットの位置ズレがない事となる

	enum State
	{
		Idle,
		Active,
		Trail
	}
	private BCR_TPS_Manager m_manager;
	private State m_state;
	private float m_timer;
	private Vector3 m_moveDir;		// 移動方向
	private Transform m_target;		// ターゲット
	private Vector3 m_targetPosition;	// ターゲットの位置
	private float m_targetPositionUpdateWait;	// ターゲットの位置を更新するまで待つ時間

	private int m_explosionType;
	private int m_explosionDamageMin;
	private int m_explosionDamageMax;
	private int m_explosionImpactMin;
	private int m_explosionImpactMax;
	private float m_explosionDuration;
	private float m_explosionRadius;
	private BCR_TPS_Target.Attribute m_excludeAttr;
	private BCR_TPS_Target.DamageAttribute m_damageAttr;

	private GameObject m_missile;
	private BCR_TPS_Trail m_trail;
	private AudioObject m_audioObject;

	// Use this for initialization
	void Awake () {
		// The model and trail are created once as children here and then reused by every Shoot.
		if(missilePrefab != null)
		{
			m_missile = Instantiate(missilePrefab) as GameObject;
			m_missile.transform.SetParentKeepLocalTransform(transform);
		}
		
		if(trailPrefab != null)
		{
			m_trail = (Instantiate(trailPrefab.gameObject) as GameObject).GetComponent<BCR_TPS_Trail>();
			if(m_trail != null)
			{
				m_trail.transform.SetParentKeepLocalTransform(transform);
			}
		}

		m_state = State.Idle;
	}
	
	void Start () {
		m_manager = BCR_TPS_Manager.Instance;
	}

	void Update () {
		switch(m_state)
		{
		case State.Idle:
			break;
		case State.Active:
			{
				float dt = BCR_TPS_Time.GetDeltaTime();

				float len = dt * m_speed;
				// A zero or negative step, such as a zero delta time or zero speed, skips the
				// raycast, the move, the homing and the timer for this frame.
				if(len <= 0f)
					return;

				Ray ray = new Ray(transform.position, m_moveDir);
				BCR_TPS_Manager.RaycastResult result;
				// The ray is only as long as this frame's step, so anything within the coming move
				// is hit before the position advances.
				if(m_manager.Raycast(ray, len, m_excludeAttr, BCR_TPS_Manager.TargetFilter.Exclude, out result))
				{
					if(m_audioObject != null) m_audioObject.Stop();
					m_manager.Explode(m_explosionType, result.hitInfo.point, m_explosionDuration, m_explosionRadius, m_explosionDamageMin, m_explosionDamageMax, m_explosionImpactMin, m_explosionImpactMax, m_damageAttr);
					
					m_missile.gameObject.SetActive(false);	// ミサイルを非表示に
					if(m_trail != null) m_trail.End();		// トレイル終了
					m_state = State.Trail;					// トレイルを表示しつつ削除待ち状態に
					return;
				}

				Vector3 dp = (m_moveDir * len);
				Vector3 prePos = transform.position;
				transform.position += dp;
				// LookRotation needs a non-zero vector, so facing is only updated when the missile
				// actually moved.
				if(dp.sqrMagnitude > 0f)
				{
					transform.rotation = Quaternion.LookRotation(transform.position - prePos);
				}

				// 誘導の時間になっているか
				if(m_timer >= m_delay)
				{
					if(m_targetPositionUpdateWait > 0f)
					{
						m_targetPositionUpdateWait -= dt;
					}
					if(m_targetPositionUpdateWait <= 0f)
					{
						// For example, with m_delay 1, m_convergenceTime 2 and m_timer 2, progress
						// is 0.5 and af is 0.75, so the jitter radius is 75% of m_dispersion; once
						// progress reaches 1, af is 0 and the point is exact.
						float progress = (m_timer - m_delay) / m_convergenceTime;
						float af = 1f - Mathf.Pow(Mathf.Min(progress, 1f), 2);
						Vector3 disp = Random.insideUnitSphere * m_dispersion * af;
						m_targetPosition = m_target.transform.position + disp;
						m_targetPositionUpdateWait = m_targetPositionUpdateIntarval;
					}

					Vector3 vec = (m_targetPosition - transform.position).normalized;

					// 内積によって角度差を求める
					float dot = Vector3.Dot(m_moveDir, vec);
					// This maps dot 1 (aligned) to 0 and dot -1 (opposite) to 1.
					float ang = (dot - 1f) / -2f;
					float per = 0f;
					if(ang != 0f)
					{
						// Smaller angles give larger fractions; for example, homingPerf 0.5, dt
						// 0.02 and ang 0.1 give per 0.1, while ang 0.01 gives 1 and snaps straight
						// to the target.
						per = Mathf.Clamp(((m_homingPerf * BCR_TPS_Time.GetDeltaTime()) / ang), 0f, 1f);
					}
					m_moveDir = Vector3.Lerp(m_moveDir, vec, per);
				}

				m_timer += BCR_TPS_Time.GetDeltaTime();
			}
			break;
		case State.Trail:
			{
				// トレイルが終了していれば非表示にする
				if(m_trail == null || (!m_trail.gameObject.activeSelf))
				{
					gameObject.SetActive(false);
					m_state = State.Idle;
				}
			}
			break;
		}
	}

	public override bool Shoot(ShootArgs a_args)
	{
		// Without a target the shot is refused and nothing about the missile changes.
		if(a_args.target == null)
			return false;

		gameObject.SetActive(true);
		transform.position = a_args.shootPos;
		m_target = a_args.target;
		m_moveDir = a_args.shootDir;
		m_excludeAttr = a_args.excludeAttr;
		m_damageAttr = a_args.damageAttr;
		m_explosionType = a_args.explosionType;
		m_explosionDamageMin = a_args.damageMin;
		m_explosionDamageMax = a_args.damage;
		m_explosionImpactMin = a_args.impactMin;
		m_explosionImpactMax = a_args.impact;
		m_explosionDuration = a_args.explosionDuration;
		m_explosionRadius = a_args.explosionRadius;

		// Resetting the timer restarts both the homing delay and the dispersion convergence.
		m_timer = 0f;
		
		m_missile.gameObject.SetActive(true);
		if(m_trail != null) m_trail.Begin();

		// SE再生
		m_audioObject = BCR_TPS_Audio.Instance.Play(flyingAudioId, transform);

		m_state = State.Active;
		return true;
	}

	public override BCR_TPS_WeaponAmmoType GetAmmoType()
	{
		return BCR_TPS_WeaponAmmoType.Missile;
	}

	public override GameObject GetAmmoModel()
	{
		// This returns the prefab, not the instantiated child.
		return missilePrefab;
	}
}
