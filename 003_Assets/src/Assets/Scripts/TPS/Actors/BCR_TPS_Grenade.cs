/*
 * A rigidbody projectile that, once launched by Shoot, burns down a fuse each frame and then asks
 * BCR_TPS_Manager to explode at its current position before switching itself off. Awake attaches
 * the visual model and turns on continuous collision detection. Shoot copies the launch position,
 * velocity and explosion settings from ShootArgs into fields, and Update later hands those fields
 * unchanged to Explode. The static CalcThrowVelocityAndTime works out a lob velocity and flight
 * time from a throw point to a drop point.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Grenade")]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class BCR_TPS_Grenade : BCR_TPS_Ammo
{
	public static readonly Vector3 ThrowPointOffset	= new Vector3(-0.23f, 1.76f, 0.56f);

	[SerializeField]
	private GameObject grenadePrefab;

	/// <summary>
	/// The fields from here to m_damageAttr are written only by Shoot and read only when the fuse
	/// runs out in Update.
	/// </summary>
	private int m_damageMin;	// 最小ダメージ
	private int m_damageMax;	// 最大ダメージ
	private int m_impactMin;	// 最小衝撃力
	private int m_impactMax;	// 最大衝撃力
	private int m_explosionType;	// 爆発タイプ
	private float m_explosionDuration;	// 爆発持続時間
	private float m_explosionRadius;	// 爆発半径
	/// <summary>
	/// Counts down while Active and is what GetIgnitionRemainTime reports, so after the explosion
	/// it holds a value a little below zero.
	/// </summary>
	private float m_ignitionDelay;	// 着火時間
	private BCR_TPS_Target.DamageAttribute m_damageAttr;	// ダメージ属性
	private State m_state;
	private Rigidbody m_rigidbody;

	private void Awake ()
	{
		// The prefab instance becomes a child so it moves with this rigidbody; GetAmmoModel
		// returns the prefab, not this instance.
		var genadeGO = Instantiate( grenadePrefab ) as GameObject;
		genadeGO.transform.SetParentKeepLocalTransform( this.transform );

		m_rigidbody = this.rigidbody;
		// Continuous dynamic detection keeps a fast throw from passing through thin colliders
		// between physics steps.
		m_rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

	}

	private void Start(){}

	private void Update () {

		switch ( m_state )
		{
		case State.Idle:
		{
			break;
		}
		case State.Active:
		{
			// With ignitionDelay 3.0 the explosion fires on the first frame where the summed
			// deltas pass 3.0.
			m_ignitionDelay -= BCR_TPS_Time.GetDeltaTime();
			if (m_ignitionDelay < 0.0f)
			{
				BCR_TPS_Manager.Instance.Explode(
					m_explosionType, this.transform.position,
					m_explosionDuration, m_explosionRadius,
					m_damageMin, m_damageMax, m_impactMin, m_impactMax, m_damageAttr
				);


				// Shoot reactivates the object, so the same instance can be thrown again.
				this.gameObject.SetActive( false );
				m_state = State.Idle;
			}
			break;
		}
		}
	}

	public override bool Shoot( ShootArgs a_args )
	{
		this.gameObject.SetActive(true);

		m_rigidbody.position = a_args.shootPos;
		m_rigidbody.velocity = a_args.shootDir * a_args.speed;

		m_ignitionDelay = a_args.ignitionDelay;
		m_explosionType = a_args.explosionType;
		m_explosionDuration = a_args.explosionDuration;
		m_explosionRadius = a_args.explosionRadius;
		m_damageMin		= a_args.damageMin;
		// ShootArgs.damage and ShootArgs.impact act as the upper bounds of the damage and impact
		// ranges.
		m_damageMax		= a_args.damage;
		m_impactMin		= a_args.impactMin;
		m_impactMax		= a_args.impact;
		m_damageAttr	= a_args.damageAttr;

		m_state = State.Active;
		return true;
	}

	public override BCR_TPS_WeaponAmmoType GetAmmoType()
	{
		return BCR_TPS_WeaponAmmoType.Grenade;
	}

	public override GameObject GetAmmoModel()
	{
		return grenadePrefab;
	}

	public float GetIgnitionRemainTime()
	{
		return m_ignitionDelay;
	}

	private void OnCollisionEnter( Collision a_collision ) {

		if( a_collision.relativeVelocity.magnitude > 2.0f )
		{
			float dot = Vector3.Dot( a_collision.contacts[0].normal, Vector3.up );
		}
	}


	/**
	 * 投げる弾速を算出する
	 */
	public static bool CalcThrowVelocityAndTime( Vector3 a_throwPoint, Vector3 a_dropPoint, float a_range, out Vector3 a_velocity, out float a_arrivalTime )
	{
		// Zeroing the outputs first means that a false return leaves zero velocity and zero time.
		a_velocity = Vector3.zero;
		a_arrivalTime = 0.0f;

		float g = Physics.gravity.magnitude;

		Vector3 aimPos = a_dropPoint - a_throwPoint;

		// 射程圏を超えている場合は射程までに丸める
		if( aimPos.magnitude > a_range )
		{
			// For example, a drop point 30 units away with range 20 is pulled back to 20 units in
			// the same direction.
			aimPos = aimPos.normalized * a_range;
		}

		// Yの変位と水平移動の距離から速さを求める
		Vector3 horizonDist = new Vector3( aimPos.x, 0f, aimPos.z );

		float heightDist = aimPos.y; // Targetの高さを基準に計算
		float horizonDistMagnitude = horizonDist.magnitude;

		float verticalSpeed = 0.0f;
		// The branch below gives d = g*(y + sqrt(x²+y²)), the squared minimum launch speed that
		// reaches the point. For x=10, y=0, g=9.81: d=98.1 and the speed is 9.905*1.2 = 11.886.
		// This value is the whole launch speed, not a vertical component.
		float a = -g * horizonDistMagnitude * horizonDistMagnitude;
		float b = heightDist;
		float c = Mathf.Sqrt( b * b + horizonDistMagnitude * horizonDistMagnitude );
		float d = a / (b + c);

		// 値が正になる方を使う
		if (d < 0.0f)
		{
			d = a / (b - c);

			// 新しく計算した方も負数だった場合は計算エラー
			if (d < 0.0f)
			{
				return false;
			}
			else
			{
				verticalSpeed = Mathf.Sqrt( d );
				verticalSpeed *= 1.2f; // 速さを調整
			}
		}
		else
		{
			verticalSpeed = Mathf.Sqrt( d );
			verticalSpeed *= 1.2f;
		}

		float vy = verticalSpeed;

		// tを求める
		float e = -g * horizonDistMagnitude * horizonDistMagnitude / (2.0f * vy * vy);
		float f = horizonDistMagnitude / e;
		float h = (e - heightDist) / e;

		float p = f * f * 0.25f - h;

		// 値が負の場合は計算エラー
		if( p < 0.0f )
		{
			return false;
		}
		float sqrt = Mathf.Sqrt( p );

		float t = Mathf.Atan( -f / 2f - sqrt );

		// This makes the horizontal part unit length; the y component it also divides is
		// overwritten just below.
		aimPos /= horizonDistMagnitude;

		float cosT = Mathf.Cos( t );
		float sinT = Mathf.Sin( t );
		float vMag = verticalSpeed;

		a_velocity = aimPos * ( cosT * vMag );
		a_velocity.y = sinT * vMag;

		// For the example: 10 / (11.886 * 0.927) ≈ 0.91 seconds.
		a_arrivalTime = horizonDistMagnitude / ( cosT * vMag ); // 到達時間は正規化前のベクトルのサイズを使用して算出する

		return true;
	}


	//-----------------------------------
	// internal enum.
	//-----------------------------------
	enum State : int
	{
		/// <summary>
		/// Update does nothing while Idle and runs the fuse only while Active.
		/// </summary>
		Idle = 0,
		Active,
	}

}
