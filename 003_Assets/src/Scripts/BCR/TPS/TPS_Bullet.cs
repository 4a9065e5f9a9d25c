/*
 * Moves a fired bullet model and optional trail in straight steps, raycasting each step through
 * BCR_TPS_Manager to find what it hits. Shoot copies the shot arguments, then places and activates
 * the object. Update then advances it by speed times game delta time until it stops on a target or
 * reaches its range. Once the bullet is off and its trail object has gone inactive, the whole
 * GameObject is deactivated until the next Shoot.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Bullet")]
public class BCR_TPS_Bullet : BCR_TPS_Ammo {
    [SerializeField] private GameObject		bulletPrefab;
    [SerializeField] private BCR_TPS_Trail	trailPrefab;
	
	private bool m_isActive;
	private bool m_isBulletActive;

	private BCR_TPS_Manager m_manager;
	
	private GameObject	m_bullet;
	private BCR_TPS_Trail m_trail;


	private Vector3				m_moveStartPos;
	private Vector3				m_moveDir;
	private float				m_moveSpeed;
	private float				m_moveDistance;
	private float				m_range;
	private int					m_damage;
	private int					m_impact;
	private BCR_TPS_Target.Attribute    m_excludeAttr;
    private BCR_TPS_Target.DamageAttribute    m_damageAttr;
	private float				m_timer;

	private int					m_minDamage;
	private int					m_minImpact;

	private int					m_explosionType;
	private float				m_explosionDuration;
	private float				m_explosionRadius;

	public BCR_TPS_Bullet()
	{
	}
	/// <summary>
	/// The model and trail are instantiated once, as children keeping their local transforms; the
	/// object stays idle until Shoot.
	/// </summary>
	void Awake () {
		if (bulletPrefab != null)
		{
            m_bullet = Instantiate(bulletPrefab) as GameObject;
            m_bullet.transform.SetParentKeepLocalTransform(transform);
		}
		
        if (trailPrefab != null)
        {
            m_trail = (Instantiate(trailPrefab.gameObject) as GameObject).GetComponent<BCR_TPS_Trail>();
            if (m_trail != null)
            {
                m_trail.transform.SetParentKeepLocalTransform(transform);
            }
        }
		m_isActive = false;
		m_isBulletActive = false;
	}
	
	void Start () {
		m_manager = BCR_TPS_Manager.Instance;
		if (m_manager == null) {
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_isActive == false) {
			return;
		}
	
		float deltaTime = BCR_TPS_Time.GetDeltaTime();
		m_timer += deltaTime;
		float moveDistance = m_moveSpeed * deltaTime;
		// A zero step, such as while the game delta time is 0, returns early, so the deactivation
		// check below also waits.
		if (moveDistance <= 0.0f) {
			return;
		}

		UpdateBullet(moveDistance);

		// The trail can outlast the bullet; the object deactivates only when both are gone.
		if (m_isBulletActive == false &&
		     IsTrailActive() == false)
		{
			m_isActive = false;	
			gameObject.SetActive(false);
		}
	}


	private void SetBulletActive(bool a_active)
	{
		if (m_bullet != null)
		{
			m_bullet.SetActive(a_active);
		}
		m_isBulletActive = a_active;

		if (m_trail != null)
		{
			// Shoot begins the trail together with the bullet, and stopping the bullet ends it.
			if (a_active == true)
			{
				m_trail.Begin();
			}
			else
			{
				m_trail.End();
			}
		}
	}

	private void UpdateBullet(float a_moveDistance) {
		if (m_isBulletActive == false) {
			return;
		}

		// Each step casts from the current position along the shot direction for exactly the step
		// length, e.g. speed 300 at 0.02 s gives 6 units.
		Ray ray = new Ray(transform.position, m_moveDir);

		BCR_TPS_Manager.RaycastResult ret;

        if (m_manager.Raycast(ray, a_moveDistance, m_excludeAttr, BCR_TPS_Manager.TargetFilter.Exclude, out ret)) {
            m_moveDistance += (ret.hitInfo.point - transform.position).magnitude;
            transform.position = ret.hitInfo.point;
			
			m_manager.BulletMark(ret.hitInfo);
			// A true result lets the bullet pass through: it moves 0.1 past the hit point, so the
			// next ray starts beyond that surface. False stops the bullet there.
			if (ret.target.DamageGunshot(m_damage, m_impact, ray, ret.hitInfo, m_moveStartPos, m_damageAttr)) {
				m_moveDistance += 0.1f;
				transform.position += m_moveDir * 0.1f;
			} else {
				SetBulletActive(false);
			}
		} else {
			m_moveDistance += a_moveDistance;
			transform.position += m_moveDir * a_moveDistance;
		}

		// The distance includes hit segments and the 0.1 nudges, so with range 100 and 6-unit
		// steps the bullet stops after about 17 steps.
		if (m_moveDistance >= m_range) {
			SetBulletActive(false);
		}
	}

	private bool IsTrailActive() {
		if (m_trail != null) {
			return m_trail.gameObject.activeSelf;
		}
		return false;
	}


	public override bool Shoot(ShootArgs a_args)
	{
		m_moveStartPos = a_args.shootPos;
		m_moveDir = a_args.shootDir;
		m_moveSpeed = a_args.speed;
		m_timer = 0f;
		m_moveDistance = 0f;
		
		m_damage = a_args.damage;
		m_impact = a_args.impact;
		m_range = a_args.range;
		m_minDamage = a_args.impactMin;
		m_minImpact = a_args.impactMin;

		m_explosionType = a_args.explosionType;
		m_explosionDuration = a_args.explosionDuration;
		m_explosionRadius = a_args.explosionRadius;

		m_excludeAttr = a_args.excludeAttr;
		m_damageAttr = a_args.damageAttr;

		transform.position = a_args.shootPos;
		// Facing the shot direction points the model and trail along the path.
		transform.rotation = Quaternion.LookRotation(a_args.shootDir);

		SetBulletActive(true);

		m_isActive = true;
		gameObject.SetActive(true);
		// Always reports success.
		return true;
	}

	public override BCR_TPS_WeaponAmmoType GetAmmoType()
	{
		return BCR_TPS_WeaponAmmoType.Bullet;
	}

	public override GameObject GetAmmoModel()
	{
		return bulletPrefab;
	}
}
