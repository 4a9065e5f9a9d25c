/*
 * Breakable prop or cover that swaps through a sequence of damage-stage models and throws loose
 * physics debris as its life falls. Awake builds every stage model, debris set, particle and fire
 * source up front and hides them. Start registers the object with the TPS manager and makes it
 * Active. The three OnDamage entry points all funnel into Damage, which lowers life, advances the
 * stage and applies impulses. Initialize restores the whole object, debris included, for reuse.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_Cover")]
public class BCR_TPS_Cover : BCR_TPS_Target
{
	public enum Category : int
	{
		Big = 0,
		
		Small,
		
		Cover,
		
		Glass,
		
		Explosive,
		
		Building,
		
		Light,
		
		SilverSkull,
		
		GoldSkull,
		
		Max
	};
	
	/// <summary>
	/// Called from Damage after one hit advances at least one stage, with the number of stages
	/// still left and the hit position.
	/// </summary>
	public delegate void BreakDelegate(int a_remainBreakLevel, Vector3 a_hitPoint);

	public enum BreakForceType
	{
		Default = 0,
		Collision,
		Explosion
	}
	
	[System.Serializable]
	public class BreakLevel {
		public GameObject baseAsset;
		
		public GameObject partsAsset;
		
		public float lifeRate;
	};
	
	public int m_score;
	
	public string m_nameId;
	
	public Category m_category;

	// Normal.
	public GameObject m_normalObject;

	public ParticleSystem m_breakParticleAsset;

	public BreakLevel[] m_breakLevelArray;
	
	public string m_damageCueId;
	
	public string m_breakCueId;
	
	/// <summary>
	/// Also the denominator of the life ratio compared against each stage's lifeRate.
	/// </summary>
	public int m_life = 0;
	
	/// <summary>
	/// A hit whose impact is below this value does no damage, though physics force is still
	/// applied.
	/// </summary>
	public int m_resistance = 0;
	
	public bool m_isLockable = false;
	
	public Vector3 m_aimPivotOffset = Vector3.zero;
	
	public bool m_isKeepCollider = false;

	/// <summary>
	/// Returned from the gunshot handler to its caller.
	/// </summary>
	public bool m_isPenetration = false;
	
	public bool m_isExplosion = false;
	
	public int m_explosionType = 0;
	
	public int m_explosionLifeDamageMin = 0;
	
	public int m_explosionLifeDamageMax = 100;

	public int m_explosionEnduranceDamageMin = 0;
	
	public int m_explosionEnduranceDamageMax = 100;

	public float m_explosionDuration = 0.25f;

	public float m_explosionRadius = 3.0f;

	public BCR_TPS_FireSource m_fireSourceAsset = null;
	
	public int m_fireSourceMin = 1;
	
	public int m_fireSourceMax = 1;
	
	public Vector3 m_fireSourceCenter = Vector3.zero;
	
	public float m_fireSourceRadius = 1.0f;	
	
	public float m_fireSourceEmissionPower = 5.0f;
	
	/// <summary>
	/// Default lets each damage handler pick its own type: Collision for gunshots and collisions,
	/// Explosion for blasts.
	/// </summary>
	public BCR_TPS_Cover.BreakForceType m_breakForceType = BCR_TPS_Cover.BreakForceType.Explosion;
	
	public float m_breakForceCollision = 10.0f;
	
	public float m_breakForceCollisionRadius = 1.0f;
	
	public float m_breakForceExplosion = 20.0f;

	/// <summary>
	/// Init until Start runs; Active while the object can be damaged or locked on; Break once life
	/// reaches zero without m_isKeepCollider.
	/// </summary>
	private enum State
	{
		Init = 0,
		Active,
		Break
	};

	/// <summary>
	/// Model shown for a break level and its effect locator.
	/// </summary>
	private class BaseObject
	{
		public GameObject model;
		
		public Transform effectLocator = null;
	};
	
	private BreakDelegate m_breakDelegate = null;
	
	/// <summary>
	/// A debris piece with both a collider and a rigidbody, plus the local pose that Initialize
	/// restores.
	/// </summary>
	private class BreakPartsSubset
	{
		public Vector3 initPosition;
		
		public Quaternion initRotation;
		
		public Rigidbody rigidbody;
		
		public Collider collider;
	};
	
	/// <summary>
	/// Contains all breakage zone
	/// </summary>
	private class BreakParts
	{
		public GameObject root = null;
		
		public LinkedList<BreakPartsSubset> subsetList;

		public LinkedList<Renderer> rendererList;
	};

	private BCR_TPS_Manager m_manager;

	// Self-referential transform,rigidbody.
	private Transform m_transform;
	
	private Rigidbody m_rigidbody;
	
	/// <summary>
	/// Index 0 holds the intact model and index i+1 holds the model for stage i, so this array is
	/// one longer than m_breakLevelArray.
	/// </summary>
	private BaseObject[] m_baseArray;
	
	/// <summary>
	/// Entry i is the debris released when moving from stage i to stage i+1. It is null when that
	/// stage has no partsAsset.
	/// </summary>
	private BreakParts[] m_partsArray;
	
	private ParticleSystem m_breakParticle = null;

	private State m_state = State.Init;
	
	private int m_currentLife;
	
	/// <summary>
	/// Number of stages passed so far, from 0 up to m_breakLevelArray.Length.
	/// </summary>
	private int m_breakLevel;
	
	private BCR_TPS_FireSource[] m_fireSourceArray;
	
	/// <summary>
	/// Awake.
	/// </summary> 
	void Awake()
	{
		m_state = State.Init;
		
		m_transform = transform;
		
		m_rigidbody = rigidbody;
		
		// Colliders on the intact model and on each stage model get a BCR_TPS_TargetCollider that
		// names this cover as its root target.
		if (m_normalObject != null && m_normalObject != gameObject && m_normalObject.collider != null) {			
			BCR_TPS_TargetCollider targetCollider = m_normalObject.AddComponent<BCR_TPS_TargetCollider>();						
			targetCollider.SetRootTarget(this);
		}		
		
		m_baseArray = new BaseObject[m_breakLevelArray.Length + 1];
		
		m_partsArray = new BreakParts[m_breakLevelArray.Length];
		
		// Normal.
		m_baseArray[0] = new BaseObject();
		
		m_baseArray[0].model = m_normalObject;
		
		m_baseArray[0].effectLocator = null;
		
		for (int i = 0; i < m_breakLevelArray.Length; i++) {		
			BreakLevel breakLevel = m_breakLevelArray[i];		
			GameObject end = null;
			
			Transform endEffectLocator = null;
			
			// End.
			if (breakLevel.baseAsset != null) {
				// Every stage model is instantiated now under this transform and then hidden, so
				// breaking only toggles visibility.
				end = UnityEngine.Object.Instantiate(breakLevel.baseAsset) as GameObject;
				
				end.transform.SetParentKeepLocalTransform(m_transform);
				
				if (end.collider != null) {
					BCR_TPS_TargetCollider targetCollider = end.AddComponent<BCR_TPS_TargetCollider>();
					
					targetCollider.SetRootTarget(this);										
				}
				
				// Particles use the child "loc_EF" as their position when it exists. Otherwise
				// they use the hit point.
				endEffectLocator = end.transform.Find("loc_EF");			
				
				end.SetActive(false);
			}
			
			m_baseArray[i + 1] = new BaseObject();
			
			m_baseArray[i + 1].model = end;
			
			m_baseArray[i + 1].effectLocator = endEffectLocator;
			
			BreakParts parts = null;
			
			if (breakLevel.partsAsset != null) {
				parts = new BreakParts();
				
				parts.root = UnityEngine.Object.Instantiate(breakLevel.partsAsset) as GameObject;
				
				parts.subsetList = new LinkedList<BreakPartsSubset>();

				parts.rendererList = new LinkedList<Renderer>();
				
				parts.root.transform.SetParentKeepLocalTransform(m_transform);
				
				// Walks the whole debris hierarchy before it is hidden, recording rigidbodies,
				// colliders, renderers and the starting poses.
				CollectBreakPartsSubset(parts, parts.root.transform);
				
				parts.root.SetActive(false);
			}
			
			m_partsArray[i] = parts;
		}
		
		if (m_breakParticleAsset != null) {
			m_breakParticle = (UnityEngine.Object.Instantiate(m_breakParticleAsset.gameObject) as GameObject).GetComponent<ParticleSystem>();
			
			m_breakParticle.transform.SetParentKeepLocalTransform(m_transform);
			
			m_breakParticle.playOnAwake = false;
			
			m_breakParticle.gameObject.SetActive(false);
		}
		
		if (m_isExplosion) {
			// Integer Random.Range leaves out the maximum. Min 1 and max 3 give 1 or 2 sources,
			// and equal bounds give that value.
			int fireSourceNum = Random.Range(m_fireSourceMin, m_fireSourceMax);
			
			if (fireSourceNum > 0) {
				m_fireSourceArray = new BCR_TPS_FireSource[fireSourceNum];
				
				for (int i = 0; i < m_fireSourceArray.Length; ++i) {
					m_fireSourceArray[i] = (Object.Instantiate(m_fireSourceAsset.gameObject) as GameObject).GetComponent<BCR_TPS_FireSource>();
					
					m_fireSourceArray[i].transform.SetParentKeepLocalTransform(m_transform);
					
					// Each source sits at a random point on a sphere of m_fireSourceRadius around
					// m_fireSourceCenter, in local space.
					Vector3 position = m_fireSourceCenter + m_fireSourceRadius * Random.onUnitSphere;
					
					m_fireSourceArray[i].transform.localPosition = position;
					
					m_fireSourceArray[i].gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Start.
	/// </summary> 
	protected override void Start()
	{
		// With no manager the component disables itself and stays in Init. Damage and Initialize
		// both depend on m_manager.
		m_manager = BCR_TPS_Manager.Instance;
		
		if (m_manager == null) {
			enabled = false;
			
			return;
		}
		
		m_manager.EntryBreakableObject(this);
		
		m_currentLife = m_life;
		
		m_state = State.Active;
	}
	
	/// <summary>
	/// 更新.
	/// </summary> 
	protected override void Update()
	{
	}
	
	public override BCR_TPS_Target.Attribute GetAttribute()
	{
		if (m_isLockable) {
			// Lockable covers report both Cover and ContinuousTarget. All others count as Props.
			return (Attribute.Cover | Attribute.ContinuousTarget);
		}
		
		return Attribute.Props;
	}
	
	public override bool CanLockOn()
	{
		return (m_state == State.Active);
	}
	
	public override Vector3 GetLockOnPosition()
	{
		return m_transform.position + m_aimPivotOffset;
	}
	
	/// <summary>
	/// オブジェクドとの判定成立時のダメージ処理1
	/// </summary>
	/// <param name="a_info">Gunshot damage info.</param>
	public override bool OnDamageGunshotDuelTarget(BCR_TPS_Target.GunshotDamageInfo a_info)
	{
		BCR_TPS_Cover.BreakForceType breakForceType = m_breakForceType;

		if (m_breakForceType == BCR_TPS_Cover.BreakForceType.Default) {
			breakForceType = BCR_TPS_Cover.BreakForceType.Collision;
		}
		
		// A gunshot removes life equal to its impact.
		int lifeDamage = a_info.impact;
		
		Damage(lifeDamage, a_info.impact, a_info.attr, breakForceType, a_info.hitInfo.point, m_breakForceCollision, a_info.ray.direction, m_breakForceCollisionRadius);

		BCR_TPS_Audio.Instance.Play(m_damageCueId, a_info.hitInfo.point);
		
		return m_isPenetration;
	}
	
	/// <summary>
	/// オブジェクドとの判定成立時のダメージ処理2
	/// </summary>
	public override void OnDamageExplosionDuelTarget(int a_damage, int a_impact, Vector3 a_position, float a_radius, DamageAttribute a_damageAttr)
	{
		BCR_TPS_Cover.BreakForceType breakForceType = m_breakForceType;

		if (m_breakForceType == BCR_TPS_Cover.BreakForceType.Default) {
			breakForceType = BCR_TPS_Cover.BreakForceType.Explosion;
		}

		// The direction points from the blast to this object. AddForce uses it only when the type
		// resolves to Collision.
		Vector3 forceDir = (transform.position - a_position).normalized;
		
		Damage(a_impact, a_impact, a_damageAttr, breakForceType, a_position, m_breakForceExplosion, forceDir, a_radius);
	}		
	
	/// <summary>
	/// オブジェクドとの判定成立時のダメージ処理3
	/// </summary>
	public override void OnDamageCollisionDuelTarget(int a_impact, Collision a_collision, DamageAttribute a_damageAttr)
	{
		BCR_TPS_Cover.BreakForceType breakForceType = m_breakForceType;

		if (m_breakForceType == BCR_TPS_Cover.BreakForceType.Default) {
			breakForceType = BCR_TPS_Cover.BreakForceType.Collision;
		}

		// A collision that passes the resistance check removes the full m_life, so it goes
		// straight through every stage.
		int lifeDamage = m_life;
		
		Damage(lifeDamage, a_impact, a_damageAttr, breakForceType, a_collision.contacts[0].point, m_breakForceCollision, a_collision.relativeVelocity.normalized, m_breakForceCollisionRadius);
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="BCR_TPS_Cover"/> is active.
	/// </summary>
	/// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
	public bool IsActive()
	{
		return (m_state == State.Active);
	}
	
	/// <summary>
	/// カバーの初期化
	/// </summary>
	public void Initialize()
	{
		// Before Start has run there is nothing to reset.
		if (m_state == State.Init) {
			return;
		}
		
		// Re-registers with the manager, since Damage removes the object from it on destruction.
		m_manager.EntryBreakableObject(this);
		
		collider.enabled = true;
		
		m_baseArray[0].model.SetActive(true);
		
		for (int i = 1; i < m_baseArray.Length; i++) {		
			if (m_baseArray[i].model == null) {
				continue;
			}
			
			m_baseArray[i].model.SetActive(false);
		}
		
		for (int i = 0; i < m_partsArray.Length; i++) {
			BreakParts parts = m_partsArray[i];
			
			if (parts == null) {
				continue;
			}
			
			// Debris was detached from this transform when released. This re-attaches it and snaps
			// its root back to the local origin.
			parts.root.transform.parent = m_transform;
			
			parts.root.transform.localPosition = Vector3.zero;
			
			parts.root.transform.localRotation = Quaternion.identity;
			
			foreach (BreakPartsSubset subset in parts.subsetList) {
				subset.rigidbody.transform.localPosition = subset.initPosition;
				
				subset.rigidbody.transform.localRotation = subset.initRotation;
				
				// Matches the gravity-free state set in CollectBreakPartsSubset, so the debris
				// stays put until the next break.
				subset.rigidbody.useGravity = false;
				
				subset.rigidbody.velocity = Vector3.zero;
			}

			foreach (Renderer renderer in parts.rendererList) {
				renderer.enabled = true;
			}
			
			parts.root.SetActive(false);
		}
		
		if (m_isExplosion && m_fireSourceArray != null) {
			for (int i = 0; i < m_fireSourceArray.Length; ++i) {
				m_fireSourceArray[i].Initialize();
				
				Vector3 position = m_fireSourceCenter + m_fireSourceRadius * Random.onUnitSphere;
				
				m_fireSourceArray[i].transform.localPosition = position;
			}
		}
		
		m_currentLife = m_life;
		
		m_breakLevel = 0;
		
		m_state = State.Active;
	}
	
	/// <summary>
	/// カバー破損パーツを表示しないよう設定する。
	/// </summary>
	public void ClearBreakParts(Plane[] a_cullingPlanes)
	{
		// Only stages already passed have visible debris. Renderers outside the planes are turned
		// off and stay off until Initialize.
		for (int i = 0; i < m_breakLevel; ++i) {			
			if (m_partsArray[i] == null) {
				continue;
			}
        	
			foreach (Renderer renderer in m_partsArray[i].rendererList) {				
				if (renderer == null || !renderer.enabled) {
					continue;
				}
				
				renderer.enabled = GeometryUtility.TestPlanesAABB(a_cullingPlanes, renderer.bounds);
			}
		}		
	}
	
	/// <summary>
	/// Performs a break.
	/// </summary>
	private void Damage(int a_lifeDamage, int a_impact, DamageAttribute a_damageAttr, BreakForceType a_breakForceType, Vector3 a_forcePosition, float a_force, Vector3 a_forceDir, float a_forceRadius)
	{
		// The impulse on this object's own rigidbody is applied before the life checks, so it
		// still gets pushed when broken or resisted.
		if (m_rigidbody != null) {
			AddForce(m_rigidbody, a_breakForceType, a_forcePosition, a_force, a_forceDir, a_forceRadius);
		}
		
		if (m_currentLife <= 0) {
			return;
		}
		
		if (a_impact < m_resistance) {
			return;
		}
		
		// Example: with m_life 100 and stage lifeRates 0.5 and 0.0, a 60-point hit leaves 40. The
		// ratio 0.4 is at or below 0.5, so stage 0 breaks. It is above 0.0, so the loop stops at
		// stage 1.
		m_currentLife -= a_lifeDamage;
		
		if (m_currentLife <= 0) {
			m_currentLife = 0;
			
			// Score is reported only when the damage attribute carries PlayerAttack.
			if ((a_damageAttr & DamageAttribute.PlayerAttack) != 0) {
				m_manager.ReportPropsDestruction(this, m_score);
			}
			
			// With m_isKeepCollider set, life stays at 0 and the state stays Active. Later hits
			// then only push the object.
			if (!m_isKeepCollider) {
				collider.enabled = false;
				
				if (m_isExplosion) {
					Explode(a_damageAttr);			
				}
				
				m_manager.RemoveBreakableObject(this);
				
				m_state = State.Break;
			}
		}
		
		int oldBreakLevel = m_breakLevel;
		
		float lifeRate = (float)m_currentLife / (float)m_life;
		
		// One hit can pass several stages. Each one plays the break cue, releases its debris,
		// swaps the model and restarts the particle.
		while (m_breakLevel < m_breakLevelArray.Length) {
			if (lifeRate > m_breakLevelArray[m_breakLevel].lifeRate) {
				break;
			}
			
			BCR_TPS_Audio.Instance.Play(m_breakCueId, a_forcePosition);
			
			BreakParts parts = m_partsArray[m_breakLevel];
			
			if (parts != null) {
				parts.root.SetActive(true);
				
				// Unparenting leaves the debris in world space, so it no longer follows this
				// object.
				parts.root.transform.parent = null;
				
				LinkedListNode<BreakPartsSubset> node = parts.subsetList.First;
				
				while (node != null) {
					// Runs before gravity and force are applied, so debris pieces do not push
					// against each other or the cover's own collider.
					IgnoreBreakPartsCollision(node.Value, parts);
					
					node.Value.rigidbody.useGravity = true;
					
					AddForce(node.Value.rigidbody, a_breakForceType, a_forcePosition, a_force, a_forceDir, a_forceRadius);
					
					node = node.Next;
				}   
			}
			
			if (m_baseArray[m_breakLevel].model != null) {
				m_baseArray[m_breakLevel].model.SetActive(false);				
			}
			
			m_breakLevel++;
			
			if (m_baseArray[m_breakLevel].model != null) {
				m_baseArray[m_breakLevel].model.SetActive(true);				
			}
			
			if (m_breakParticle != null) {
				m_breakParticle.gameObject.SetActive(true);
				
				if (m_baseArray[m_breakLevel].effectLocator != null) {
					m_breakParticle.transform.position = m_baseArray[m_breakLevel].effectLocator.position;
				} else {
					m_breakParticle.transform.position = a_forcePosition;				
				}
				
				// Advances the restarted particle system by a small time step before Play.
				m_breakParticle.Simulate(0.005f);
				
				m_breakParticle.Play();
			}
		}
		
		if (m_breakLevel > oldBreakLevel) {
			if (m_breakDelegate != null) {
				// Example: with 3 stages and m_breakLevel now 1, the delegate receives 2.
				int remainBreakLevel = m_breakLevelArray.Length - m_breakLevel;
				
				m_breakDelegate(remainBreakLevel, a_forcePosition);
			}
		}
	}

	/// <summary>
	/// カバー破壊部分のコリジョンが被らないよう設定する。
	/// </summary>	
	private void IgnoreBreakPartsCollision(BreakPartsSubset a_target, BreakParts a_breakParts)
	{		
		// The cover's own collider is skipped once Damage has disabled it.
		if (collider != null && collider.enabled) {
			Physics.IgnoreCollision(a_target.collider, collider);
		}

		LinkedListNode<BreakPartsSubset> node = a_breakParts.subsetList.First;

		while (node != null) {
			if (a_target == node.Value) {
				node = node.Next;
				
				continue;
			}
			
			Physics.IgnoreCollision(a_target.collider, node.Value.collider);

			node = node.Next;
		}   
	}

	private void AddForce(Rigidbody a_rigidbody, BreakForceType a_breakForceType, Vector3 a_forcePosition, float a_force, Vector3 a_forceDir, float a_forceRadius)
	{
		if (a_breakForceType == BreakForceType.Collision) {
			// A directional impulse at the hit point.
			a_rigidbody.AddForceAtPosition(a_forceDir * a_force, a_forcePosition, ForceMode.Impulse);			
		} else {
			// A radial impulse that fades over a_forceRadius, with no upward modifier.
			a_rigidbody.AddExplosionForce(a_force, a_forcePosition, a_forceRadius, 0.0f, ForceMode.Impulse);
		}
	}
		
	private void Explode(DamageAttribute a_damageAttr)
	{		
		// The manager applies the blast. Afterwards each fire source placed in Awake is activated
		// at this object's position.
		m_manager.Explode(m_explosionType, m_transform.position, 
							m_explosionDuration, m_explosionRadius, 
							m_explosionLifeDamageMin, m_explosionLifeDamageMax,
							m_explosionEnduranceDamageMin, m_explosionEnduranceDamageMax, a_damageAttr);
		
		if (m_fireSourceArray != null) {
			for (int i = 0; i < m_fireSourceArray.Length; ++i) {
				m_fireSourceArray[i].Activate(m_fireSourceEmissionPower, m_transform.position, m_explosionRadius);
			}
		}
	}
	
	/// <summary>
	/// カバー破壊用の当たり判定を登録する。
	/// </summary>
	private void CollectBreakPartsSubset(BreakParts a_parts, Transform a_trans)
	{
		// Recursive. A node becomes a debris piece only if it has both a collider and a rigidbody,
		// and gravity stays off until the piece is released.
		Collider collider = a_trans.GetComponent<Collider>();
				
		Rigidbody rigidbody = a_trans.GetComponent<Rigidbody>();
		
		if (collider != null && rigidbody != null) {
			rigidbody.useGravity = false;
			
			var subset = new BreakPartsSubset();
			
			subset.initPosition = a_trans.localPosition;
			
			subset.initRotation = a_trans.localRotation;
			
			subset.collider = collider;
			
			subset.rigidbody = rigidbody;
			
			a_parts.subsetList.AddLast(subset);			
		}

		Renderer renderer = a_trans.GetComponent<Renderer>();

		if (renderer != null) {
			a_parts.rendererList.AddLast(renderer);
		}

		// Descends through every child, so nested pieces and renderers are collected too.
		foreach (Transform child in a_trans) {
			CollectBreakPartsSubset(a_parts, child);
		}
	}
	
	/// <summary>
	/// Sets the break delegate.
	/// </summary>
	/// <param name="a_delegate">A_delegate.</param>
	public void SetBreakDelegate(BreakDelegate a_delegate)
	{
		m_breakDelegate = a_delegate;
	}
}
