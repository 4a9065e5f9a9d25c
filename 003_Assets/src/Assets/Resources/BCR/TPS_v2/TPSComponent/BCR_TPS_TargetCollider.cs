/*
 * Target placed on a child collider that forwards every query and every damage or collision event
 * to the root target given to SetRootTarget, so hits on any child collider are handled by one
 * root. Start is overridden empty and does not call the base Start, leaving registration to the
 * root. Until a root is set, queries fall back to neutral answers: Attribute.None, no lock-on, its
 * own transform, and damage and collision calls are dropped.
 */
using UnityEngine;

// 当たり判定の対象の子のコライダー.
// 受けた当たり判定をルートの対象に渡す.
[AddComponentMenu("BCR/TPS/TPS_TargetCollider")]
public class BCR_TPS_TargetCollider : BCR_TPS_Target
{
	/// <summary>
	/// Null until SetRootTarget is called; every override checks it before forwarding.
	/// </summary>
	private BCR_TPS_Target			m_rootTarget;

	//-------------------------------------------------------------------------------
	public void SetRootTarget( BCR_TPS_Target a_rootTarget )
	{
		m_rootTarget	= a_rootTarget;
	}

	//-------------------------------------------------------------------------------
	protected override void Start( )
	{
		// 子のコライダーはルートの対象が登録する.
	}

	//-------------------------------------------------------------------------------
	public override BCR_TPS_Target.Attribute GetAttribute( )
	{
		return m_rootTarget != null ? m_rootTarget.GetAttribute( ) : Attribute.None;
	}

	//-------------------------------------------------------------------------------
	public override BCR_TPS_Target GetRootTarget( )
	{
		// Asks the root for its own root rather than returning it, so a chain of collider targets
		// resolves to the topmost target; with no root this object is its own root.
		return m_rootTarget != null ? m_rootTarget.GetRootTarget( ) : this;
	}

	//-------------------------------------------------------------------------------
	public override bool CanLockOn( )
	{
		return m_rootTarget != null && m_rootTarget.CanLockOn( );
	}

	//-------------------------------------------------------------------------------
	public override Vector3 GetLockOnPosition( )
	{
		return m_rootTarget != null ? m_rootTarget.GetLockOnPosition( ) : transform.position;
	}

	//-------------------------------------------------------------------------------
	public override Transform GetLockOnLocator( )
	{
		return m_rootTarget != null ? m_rootTarget.GetLockOnLocator( ) : transform;
	}

	//-------------------------------------------------------------------------------
	public override bool OnDamageGunshotDuelTarget( GunshotDamageInfo a_info )
	{
		// With no root the gunshot is dropped and false is returned; otherwise the root's result
		// is passed back.
		return m_rootTarget != null && m_rootTarget.OnDamageGunshotDuelTarget( a_info );
	}

	//-------------------------------------------------------------------------------
	public override void OnDamageExplosionDuelTarget( int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_damageAttr )
	{
		if ( m_rootTarget != null )
		{
			m_rootTarget.OnDamageExplosionDuelTarget( a_damage, a_impact, a_position, a_radius, a_damageAttr );
		}
	}

	//-------------------------------------------------------------------------------
	public override void OnCollisionEnterDuelTarget( BCR_TPS_Target a_self, BCR_TPS_Target a_target, Collision a_collision )
	{
		if ( m_rootTarget != null )
		{
			m_rootTarget.OnCollisionEnterDuelTarget( a_self, a_target, a_collision );
		}
	}

	//-------------------------------------------------------------------------------
	public override void OnDamageCollisionDuelTarget( int a_impact, Collision a_collision, DamageAttribute a_damagAttr )
	{
		if ( m_rootTarget != null )
		{
			m_rootTarget.OnDamageCollisionDuelTarget( a_impact, a_collision, a_damagAttr );
		}
	}
}
