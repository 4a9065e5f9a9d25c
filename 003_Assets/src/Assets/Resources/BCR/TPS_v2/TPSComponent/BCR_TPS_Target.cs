/*
 * Abstract base for anything hits can land on. On Start it walks the child hierarchy and attaches
 * a BCR_TPS_TargetCollider pointing back to itself to each enabled collider below it. It stops at
 * children that are targets themselves and skips the BD_SwingObject layer. The public damage and
 * overlap methods pack or filter their arguments and forward to virtual DuelTarget hooks that
 * subclasses override; the defaults do nothing or report no hit. Explosion damage is limited to
 * once per ExplosionDamageIgnoreTime for each root target.
 */
using UnityEngine;

// 当たり判定を受けれる対象.
[AddComponentMenu("BCR/TPS/TPS_Target")]
public abstract class BCR_TPS_Target : MonoBehaviour
{
	//-------------------------------------------------------------------------------
	// 属性.
	public enum Attribute
	{
		/// <summary>
		/// Bit flags. The aliases below reuse existing bits, so HumanEnemy, Vehicle and Air equal
		/// Enemy and cannot be told apart by a mask.
		/// </summary>
		None			= 0,
		Player			= 1 << 0,
		Enemy			= 1 << 1,
		Background		= 1 << 2,
		Props			= 1 << 3,
		Collider		= 1 << 4,
		Lockable		= 1 << 5,

		// 別名.
		HumanEnemy			= Enemy,
		Vehicle				= Enemy,
		Air					= Enemy,
		AutoLockOn			= Lockable,
		ContinuousTarget	= Lockable,
		Cover				= Props,
	}

	//-------------------------------------------------------------------------------
	public enum DamageAttribute
	{
		None				= 0,
		IgnoreMovementEvasion	= (1 << 0),		// 機械的な動きによる回避を無視する.
		PlayerAttack		= (1 << 1),
	}

	//-------------------------------------------------------------------------------
	private const float				ExplosionDamageIgnoreTime	= 1.0f;

	//-------------------------------------------------------------------------------
	public abstract BCR_TPS_Target.Attribute GetAttribute( );

	//-------------------------------------------------------------------------------
	protected BCR_TPS_Target( )
	{
		// 爆発無効処理用.
		m_lastExplosionDamageTime	= 0.0f;
	}

	//-------------------------------------------------------------------------------
	protected virtual void Start( )
	{
		// 全てのコライダーを持つ子を再帰的に登録する.
		foreach ( Transform children in transform )
		{
			// The walk starts at the children, so the root's own collider is not wrapped.
			TraverseCollider( children );
		}
	}

	//-------------------------------------------------------------------------------
	protected virtual void Update( )
	{
	}

	//-------------------------------------------------------------------------------
	private void TraverseCollider( Transform a_transform )
	{
		// A nested target ends the descent; its subtree is left to that target's own Start.
		BCR_TPS_Target				target	= a_transform.GetComponent<BCR_TPS_Target>( );
		if ( target != null )				{	return;	}


		// A collider is wrapped only if it is enabled at Start and not on the BD_SwingObject
		// layer. Colliders enabled later are not picked up.
		if ( a_transform.collider != null && a_transform.collider.enabled && a_transform.gameObject.layer != LayerMask.NameToLayer("BD_SwingObject"))
		{
			BCR_TPS_TargetCollider		targetCollider	= a_transform.gameObject.AddComponent<BCR_TPS_TargetCollider>( );
			targetCollider.SetRootTarget( this );
		}

		foreach ( Transform children in a_transform )
		{
			TraverseCollider( children );
		}
	}

	//-------------------------------------------------------------------------------
	public virtual BCR_TPS_Target GetRootTarget( )
	{
		return this;
	}

	//-------------------------------------------------------------------------------
	public virtual bool CanLockOn( )
	{
		return false;
	}

	//-------------------------------------------------------------------------------
	public virtual Vector3 GetLockOnPosition( )
	{
		return transform.position;
	}

	//-------------------------------------------------------------------------------
	public virtual Transform GetLockOnLocator( )
	{
		// デフォルトのロックオンはルートであるオブジェクトの座標.
		// 把持用位置に仮で設定
		return transform;
	}

	public struct GunshotDamageInfo
	{
		public int					damage;
		public int					impact;
		public Ray					ray;
		public RaycastHit			hitInfo;
		public Vector3				shootPoint;
		public DamageAttribute		attr;
	}


	//-------------------------------------------------------------------------------
	public virtual bool OnDamageGunshotDuelTarget(GunshotDamageInfo a_info)
	{
		return false;
	}
	/// <summary>
	/// Returns the hook's result; the base hook reports false.
	/// </summary>
	public bool DamageGunshot( int a_damage, int a_impact, Ray a_ray, RaycastHit a_hitInfo, Vector3 a_shootPoint, DamageAttribute a_attr)
	{
		GunshotDamageInfo info;
		info.damage = a_damage;
		info.impact = a_impact;
		info.ray = a_ray;
		info.hitInfo = a_hitInfo;
		info.shootPoint = a_shootPoint;
		info.attr = a_attr;

		return OnDamageGunshotDuelTarget(info);
	}

	//-------------------------------------------------------------------------------
	public bool OverlapSphere( Vector3 a_position, float a_radius, out float a_distance, Attribute a_typeMask )
	{
		a_distance	= 0.0f;

		// 他に属性ID.
		if ( !IsIncludeAttribute( a_typeMask ) )
		{
			// The sphere test runs only when this target shares no bit with the mask, so the mask
			// excludes targets. A mask of Enemy on an Enemy target returns false with a distance
			// of 0.
			return OverlapSphere( a_position, a_radius, out a_distance );
		}

		return false;
	}

	//-------------------------------------------------------------------------------
	public bool OverlapSphere( Vector3 a_position, float a_radius, out float a_distance )
	{
		return OnOverlapSphereDuelTarget( a_position, a_radius, out a_distance );
	}

	//-------------------------------------------------------------------------------
	public virtual bool OnOverlapSphereDuelTarget( Vector3 a_position, float a_radius, out float a_distance )
	{
		// Measures against this object's own collider bounds, an axis-aligned box, so the distance
		// is to the box, not the exact shape. A point inside the bounds gives 0, and the test is
		// strictly distance < radius.
		a_distance			= 0.0f;

		Collider		col	= collider;
		if ( col == null )				{	return false;	}

		// 一番近い点.
		Vector3	closePos	= col.ClosestPointOnBounds( a_position );
		float	distance	= ( closePos - a_position ).magnitude;
		if ( distance >= a_radius )
		{
			return false;
		}

		a_distance				= distance;
		return true;
	}

	//-------------------------------------------------------------------------------
	public void DamageExplosion( int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_damageAttr )
	{
		// The timestamp lives on the root target, so every collider under one root shares a single
		// cooldown.
		BCR_TPS_Target				target		= GetRootTarget( );
		if ( target == null )						{	return;	}

		float		curTime	= BCR_TPS_Time.GetTime( );
		// A hit at time 2.0 blocks explosions until 3.0; a hit at exactly 3.0 passes because the
		// check is strict. Since the stored time starts at 0, explosions are also ignored while
		// GetTime() returns below 1.0.
		if ( curTime < target.m_lastExplosionDamageTime + ExplosionDamageIgnoreTime )
		{
			return;
		}

		// The hook runs on this object, while the cooldown time is stored on the root.
		OnDamageExplosionDuelTarget( a_damage, a_impact, a_position, a_radius, a_damageAttr );
		target.m_lastExplosionDamageTime	= curTime;
	}

	//-------------------------------------------------------------------------------
	public virtual void OnDamageExplosionDuelTarget( int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_damageAttr )
	{
	}

	//-------------------------------------------------------------------------------
	void OnCollisionEnter( Collision a_collision )
	{
		// Reacts only when the other collider's own object carries a BCR_TPS_Target component.
		BCR_TPS_Target				target		= a_collision.collider.GetComponent<BCR_TPS_Target>( );
		if ( target != null )
		{
			OnCollisionEnterDuelTarget( this, target, a_collision );
		}
	}
	
	//-------------------------------------------------------------------------------
	public virtual void OnCollisionEnterDuelTarget( BCR_TPS_Target a_self, BCR_TPS_Target a_target, Collision a_collision )
	{
	}
	
	//-------------------------------------------------------------------------------
	public void DamageCollisionEnter( int a_impact, Collision a_collision, DamageAttribute a_damagAttr )
	{
		OnDamageCollisionDuelTarget( a_impact, a_collision, a_damagAttr );
	}
	
	//-------------------------------------------------------------------------------
	public virtual void OnDamageCollisionDuelTarget( int a_impact, Collision a_collision, DamageAttribute a_damagAttr )
	{
	}
	
	//-------------------------------------------------------------------------------
	public bool IsIncludeAttribute( Attribute a_attr )
	{
		// True when the two share any bit, so a None mask always gives false.
		Attribute		attr	= GetAttribute( );
		return ( ( a_attr & attr ) != 0 );
	}

	//-------------------------------------------------------------------------------
	private float					m_lastExplosionDamageTime;	// 爆発(スプラッシュ)ダメージ最終時間.
}
