/*
 * Extends BCR_TPS_Weapon with data for a weapon a soldier carries: hold type, fire flags, hanger
 * slot, shoulder pose and icon. Setup configures the base weapon and starts it with physics off.
 * The weapon then moves between an equip locator and a shoulder locator. The form methods snap or
 * play the shoulder clip and show or hide the shoulder node and laser sight. EnablePhysics
 * releases the weapon as a free physics object.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <summary>
/// ͤõ
/// </summary>
//------------------------------------------------------------------------------
[AddComponentMenu("BCR/TPS/TPS_SoldierWeapon")]
public class BCR_TPS_SoldierWeapon : BCR_TPS_Weapon
{
	public BCR_TPS_WeaponHoldType holdType;
	/// <summary>
	/// Name of a clip on weaponAnimation. The form methods treat its first frame as the equip pose
	/// and its last frame as the shoulder pose.
	/// </summary>
	public string shoulderAnimationName;
	public bool moveShoot;
	public bool scope;
	public bool autoShoot;// ܥ󲡤äƤ֤ʤС֤

	public BCR_TPS_SoldierWeaponHangerType hangerType;

	/// <summary>
	/// Local position and Euler angles in degrees, applied by AttachShoulderLocator.
	/// </summary>
	public Vector3 shoulderOffset;
	public Vector3 shoulderRotate;

	/// <summary>
	/// Shown in the equip forms, hidden in the shoulder form and when physics is enabled.
	/// </summary>
	public GameObject invisibleNodeOnShoulder;	// 侩ǤǤ륪ե
	public string dropAudioId;

	public Texture2D weaponIcon;

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	private enum State
	{
		Init,
		Active
	}

	/// <summary>
	/// Cached in Setup. The physics methods use these directly, so Setup must run before either
	/// one.
	/// </summary>
	private Collider m_collider;// Collider̵
	private Rigidbody m_rigidbody;

	private bool m_shoulderAnimationEnable;

	//------------------------------------------------------

	public void Setup(BCR_List_Weapon a_param, bool a_forPlayer)
	{
		// Always true, so the second argument reduces to "muzzleFlashPrefab is present and this is
		// not a scoped weapon for the player", and the fourth to "cartridgePrefab is present and
		// a_forPlayer".
		bool a_hasMuzzleParam = true;

		Setup(new BCR_TPS_Weapon.Param(a_param), (a_hasMuzzleParam && muzzleFlashPrefab != null && !(a_forPlayer && scope)),
		(a_forPlayer), (cartridgePrefab != null && a_forPlayer == a_hasMuzzleParam), (a_forPlayer));
		// CartridgeForPlayerξߤΤ
		m_collider = collider;
		m_rigidbody = rigidbody;

		// Starts out held: the collider is off and the body is kinematic, so it follows its
		// parent.
		DisablePhysics();

		// 侩Υ˥᡼Ͽ
		if (weaponAnimation != null)
		{
			// The shoulder clip is used only when both weaponAnimation and a non-empty name exist;
			// otherwise the form methods skip the clip.
			m_shoulderAnimationEnable = !string.IsNullOrEmpty(shoulderAnimationName);
		}
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public Texture2D GetWeaponIcon()
	{
		return weaponIcon;
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public BCR_TPS_WeaponHoldType GetWeaponHoldType()
	{
		return holdType;
	}
	//--------------------------------------------------------------------------
	public bool IsShootOnButtonHold()
	{
		// Returns the autoShoot inspector flag unchanged.
		return autoShoot;
	}
	public bool HasScope()
	{
		return scope;
	}
	public bool CanMoveShoot()
	{
		return moveShoot;
	}
	//--------------------------------------------------------------------------
	public bool IsHangerBack()
	{
		return hangerType == BCR_TPS_SoldierWeaponHangerType.Back;
	}
	//--------------------------------------------------------------------------
	public bool IsHangerWaist()
	{
		return hangerType == BCR_TPS_SoldierWeaponHangerType.Waist;
	}
	//--------------------------------------------------------------------------
	public Vector3 GetShoulderOffset()
	{
		return shoulderOffset;
	}
	//--------------------------------------------------------------------------
	public Quaternion GetShoulderRotate()
	{
		// Builds the rotation from Euler angles in degrees, in Unity's Z, X, Y order.
		return Quaternion.Euler(shoulderRotate.x, shoulderRotate.y, shoulderRotate.z);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ʪåɾˤ
	/// </summary>
	//--------------------------------------------------------------------------
	public void EnablePhysics(Vector3 a_forcePosition, float a_force, float a_radius)
	{
		// Collider
		m_collider.enabled = true;

		// Rigidbody
		m_rigidbody.isKinematic = false;
		m_rigidbody.useGravity = true;
		// Velocity is zeroed so only the impulse below moves the weapon. No impulse is applied
		// when the force is 0 or less; the upwards modifier is 0.
		m_rigidbody.velocity = Vector3.zero;
		if (a_force > 0.0f)
		{
			m_rigidbody.AddExplosionForce(a_force, a_forcePosition, a_radius, 0.0f, ForceMode.Impulse);
		}

		// ǤϻȤʤΤ
		if (m_muzzleFlash != null)
		{
			// A dropped weapon hides its muzzle flash, shoulder node and laser sight.
			m_muzzleFlash.gameObject.SetActive(false);
		}

		// 侩Ȥꤹե֥å
		// ưӰֻħעfhThinkĹΰ֤äƤʤ
		if (invisibleNodeOnShoulder != null)
		{
			invisibleNodeOnShoulder.gameObject.SetActive(false);
		}

		// ťåȥ
		if (m_laserSight != null)
		{
			m_laserSight.gameObject.SetActive(false);
		}
	}
	//--------------------------------------------------------------------------
	public void DisablePhysics()
	{
		// Collider
		m_collider.enabled = false;

		// Rigidbody
		m_rigidbody.isKinematic = true;
		// Kinematic with gravity off, so the weapon follows its parent transform again.
		m_rigidbody.useGravity = false;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ʴ֤Ͽ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	AttachEquipLocator( Transform a_attachLocator )
	{
		// Equip׵ΰ֤
		m_transform.parent			= a_attachLocator;
		// Zero offset and rotation snap the weapon exactly onto the locator.
		m_transform.localPosition	= Vector3.zero;
		m_transform.localRotation	= Quaternion.identity;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 侩Ѥ˾֤ѹ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	ChangeEquipForm()
	{
		// 侩ξξ֤β
		if ( m_shoulderAnimationEnable )
		{
			weaponAnimation.Play( shoulderAnimationName );
			AnimationState	lState	= weaponAnimation[ shoulderAnimationName ];
			// Plays the shoulder clip backwards from its last frame, animating from the shoulder
			// pose to the equip pose over the clip's length. SetEquipForm reaches the same pose
			// instantly.
			lState.normalizedTime	= 1.0f;
			lState.speed			= -1.0f;
		}

		// 侩Ȥꤹե֥å
		// ưӰֻħעfhThinkĹΰ֤äƤʤ
		if ( invisibleNodeOnShoulder != null )
		{
			invisibleNodeOnShoulder.SetActive( true );
		}

		// ťåȥ
		if ( m_laserSight != null )
		{
			m_laserSight.gameObject.SetActive( true );
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// Ѥ˾֤ѹ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	SetEquipForm()
	{
		// 侩ξξ֤β
		if ( m_shoulderAnimationEnable )
		{
			weaponAnimation.Play( shoulderAnimationName );
			weaponAnimation[ shoulderAnimationName ].normalizedTime	= 0.0f;
			// Sample applies frame 0 at once and Stop halts playback, leaving the equip pose
			// frozen.
			weaponAnimation.Sample();
			weaponAnimation.Stop();
		}

		// 侩Ȥꤹե֥å
		// ưӰֻħעfhThinkĹΰ֤äƤʤ
		if ( invisibleNodeOnShoulder != null )
		{
			invisibleNodeOnShoulder.SetActive( true );
		}

		// ťåȥ
		if ( m_laserSight != null )
		{
			m_laserSight.gameObject.SetActive( true );
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 侩Ѥ˴ղͿ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	AttachShoulderLocator( Transform a_attachLocator )
	{
		// Equip׵ΰ֤
		m_transform.parent			= a_attachLocator;
		m_transform.localPosition	= GetShoulderOffset();
		m_transform.localRotation	= GetShoulderRotate();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 侩Ѥ˾֤ѹ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	SetShoulderForm()
	{
		// 侩ξξ֤β
		if ( m_shoulderAnimationEnable )
		{
			weaponAnimation.Play( shoulderAnimationName );
			weaponAnimation[ shoulderAnimationName ].normalizedTime	= 1.0f;
			// Same as SetEquipForm, but frozen at the last frame, the shoulder pose.
			weaponAnimation.Sample();
			weaponAnimation.Stop();
		}

		// 侩Ȥꤹե֥å
		// ưӰֻħעfhThinkĹΰ֤äƤʤ
		if ( invisibleNodeOnShoulder != null )
		{
			// The shoulder node and laser sight stay hidden while the weapon is shouldered.
			invisibleNodeOnShoulder.SetActive( false );
		}

		// ťåȥ
		if ( m_laserSight != null )
		{
			m_laserSight.gameObject.SetActive( false );
		}
	}

	//--------------------------------------------------------------------------
	// Awake
	protected override void Awake()
	{
		// Awake, Start and Update only forward to the base weapon.
		base.Awake();
	}
	//--------------------------------------------------------------------------
	// Start
	protected override void Start()
	{
		base.Start();
	}
	//--------------------------------------------------------------------------
	// Update
	protected override void Update()
	{
		base.Update();
	}

	//--------------------------------------------------------------------------
}
