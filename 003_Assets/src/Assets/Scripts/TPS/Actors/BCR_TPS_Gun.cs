/*
 * A weapon that loads its animation data asynchronously, then builds one ammo pool and one muzzle
 * flash for each gun type, and fires with the ammo of the current type. Setup starts the asset
 * request and moves from Init to Setup. Update then polls UpdateSetup until the load is done;
 * UpdateSetup creates the animation, the default ShootArgs, the pools and the flashes, and marks
 * the gun Ready. ShootAt aims from the world camera. _Shoot checks CanShoot (energy and cooldown),
 * launches the ammo, plays the flash and the sound, and then ConsumeBullet takes energy away and
 * restarts the cooldown that Update counts down. ChangeWeapon and IsChangeWeapon drive and query
 * the transition clips between types.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/BCR_TPS_Gun")]
public class BCR_TPS_Gun : MonoBehaviour
{
	public enum GunTypeAnimation
	{
		Gun1 = 0,
		Gun2,
		Gun3,
		Max
	}

	//-----------------------------------
	// class constant.
	//-----------------------------------
	public const float MaxEnergyPercentage = 100f;	// エネルギー最大値(%)
	/// <summary>
	/// Each of the three ammo pools is created with this many instances.
	/// </summary>
	private const int MaxammoPoolNum = 1;	// アンモプール数
	/// <summary>
	/// This is a cooldown length, not a rate: 2.0 allows one shot for each 2.0 of accumulated
	/// BCR_TPS_Time delta.
	/// </summary>
	public const float NextFireSpeed = 2.0f;		// 連射速度

	// 使用するガンの値によって変更
	private const float BulletSpeed = 250.0f;		// 弾速
	private const int BulletRange = 1000;			// 弾射程
	private const int BulletDamage = 1000;			// ダメージ

	//-----------------------------------
	// inspector field.
	//-----------------------------------
	public BCR_TPS_Ammo[] ammoPrefab = new BCR_TPS_Ammo[3];
	public GameObject[] muzzleFlashPrefab = new GameObject[3];
    public string m_animationAssetId;
    public Transform m_mazzleLocator;
    public string[] soundId = new string[3];
	/// <summary>
	/// The amount for each type that is subtracted from m_bulletEnergy per shot; energy starts at
	/// MaxEnergyPercentage.
	/// </summary>
	public int[] consumptionEnergy = new int[3];

	//-----------------------------------
	// work variable.
	//-----------------------------------
    private State m_state;
    private Action m_action;
	private bool m_isReady;

    private OBMEREX_AssetRequest	m_animationAssetRequest;

    private BCR_TPS_GunAnimation m_animation;

	/// <summary>
	/// Selects the pool, flash, sound, consumption amount and transition clips.
	/// </summary>
	private BCR_TPS_PlayerHand.DominatorType m_nowGunType;
    private BCR_TPS_Tween m_tween;
	private float m_nextShootWaitTimer;

	private BCR_TPS_ObjectPool<BCR_TPS_Ammo>[] m_ammoPool = new BCR_TPS_ObjectPool<BCR_TPS_Ammo>[3];
	private BCR_TPS_MuzzleFlash[] m_muzzleFlash = new BCR_TPS_MuzzleFlash[3];
	private float m_bulletEnergy;

	/// <summary>
	/// One instance is reused for every shot; any field that _Shoot doesn't rewrite keeps the
	/// default set in UpdateSetup.
	/// </summary>
	private BCR_TPS_Ammo.ShootArgs m_shootArgs;

    //-----------------------------------
	// public method.
	//-----------------------------------
	private void Awake()
	{
		m_tween = gameObject.AddComponent<BCR_TPS_Tween>();

		m_isReady = false;
		m_state = State.Init;
		m_action = Action.Init;
		m_nowGunType = BCR_TPS_PlayerHand.DominatorType.paralyzer;

	}

	private void Start()
	{
	}

	private void Update ()
	{
		if (m_state == State.Setup)
		{
			this.UpdateSetup();
		}
		else if (m_state == State.Ready)
		{
			if (m_nextShootWaitTimer > 0.0f)
			{
				m_nextShootWaitTimer -= BCR_TPS_Time.GetDeltaTime();
				// Clamping to zero lets the `> 0` test in CanShoot pass.
				if (m_nextShootWaitTimer <= 0.0f)
				{
					m_nextShootWaitTimer = 0.0f;
				}
			}
		}
	}

	private void UpdateSetup()
	{
		// Called every frame during Setup; it returns until the request has finished.
		if ( !m_animationAssetRequest.IsDone() )
		{
			return;
		}


		m_animation = gameObject.AddComponent<BCR_TPS_GunAnimation>();
		BCR_TPS_GunAnimationParam gunAnimationParam = m_animationAssetRequest.GetAsset() as BCR_TPS_GunAnimationParam;
		// If the asset is not a BCR_TPS_GunAnimationParam, the animation component exists but is
		// never set up. Its enum-based calls then return defaults.
		if( gunAnimationParam != null )
		{
			m_animation.Setup(this, gunAnimationParam );
		}

		// Once the gun is Ready, UpdateSetup stops running, so the request is released only once.
		m_animationAssetRequest.UnloadRequest();
		m_animationAssetRequest = null;

		m_isReady = true;

		m_state = State.Ready;
		m_nextShootWaitTimer = 0.0f;

		// Energy is full once setup completes.
		m_bulletEnergy = MaxEnergyPercentage;

		m_shootArgs = new BCR_TPS_Ammo.ShootArgs();

		m_shootArgs.target			= null;
		m_shootArgs.shootPos		= Vector3.zero;
		m_shootArgs.shootDir		= Vector3.forward;
		m_shootArgs.speed			= BulletSpeed;
		m_shootArgs.range			= BulletRange;


		m_shootArgs.damage			= BulletDamage;
		m_shootArgs.damageMin		= 0;
		m_shootArgs.impact			= 10;
		m_shootArgs.impactMin		= 0;
		m_shootArgs.ignitionDelay	= 0.0f;
		m_shootArgs.explosionType	= 0;
		m_shootArgs.explosionDuration	= 0;
		m_shootArgs.explosionRadius	= 0;


		// アモ・エフェクト用オブジェクトの生成
		for( int i=0; i<3; i++ )
		{
			// アモのプールを生成
			m_ammoPool[i] = new BCR_TPS_ObjectPool<BCR_TPS_Ammo>();
			// ammoPrefab[i] and muzzleFlashPrefab[i] must be assigned for indices 0 to 2. Pools
			// are parented under the manager's dynamic object root, not under the gun.
			m_ammoPool[i].Create( ammoPrefab[i].gameObject, MaxammoPoolNum, false );
			m_ammoPool[i].SetParent( BCR_TPS_Manager.Instance.GetDynamicObjectRoot() );


			// マズル部分のエフェクト
			m_muzzleFlash[i] = (Instantiate(muzzleFlashPrefab[i]) as GameObject).GetComponent<BCR_TPS_MuzzleFlash>();
			m_muzzleFlash[i].transform.SetParentKeepLocalTransform( BCR_TPS_Manager.Instance.GetDynamicObjectRoot() );
		}
	}

	public void Setup()
	{

		// Only the first call does anything; later calls are ignored.
		if (m_state != State.Init)
		{
			return;
		}

		m_animationAssetRequest = OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset( m_animationAssetId, typeof(BCR_TPS_GunAnimationParam) );
		m_state = State.Setup;
	}

    public void AddAnimation( AnimationClip a_clip )
    {
        if (a_clip == null)
        {
            return;
        }

        // m_animation exists only after UpdateSetup, so clips added earlier are dropped.
        if (!IsReady())
        {
            return;
        }

		m_animation.AddAnimation(a_clip);
    }


    public void PlayAnimation(string a_animName)
    {
        // Needs IsReady(), because m_animation is created in UpdateSetup.
        m_animation.PlayAnimation(a_animName);
    }

    public bool IsReady()
    {
        return m_isReady;
    }

	/**
	 * 入場演出で使用される初期アニメーション
	 */
	public void Initialize( BCR_TPS_PlayerHand.DominatorType a_initializedAnimation )
	{
		// Sets the type without a transition clip, so the next ChangeWeapon picks its clip from
		// this type.
		m_nowGunType = a_initializedAnimation;
	}



	public void Deactivate()
	{
		gameObject.SetActive( false );
	}

	public void OnUpdate( float a_dt )
	{
	}

	public void OnLateUpdate( float a_dt )
	{
	}

	public BCR_TPS_Tween GetTween()
	{
		return m_tween;
	}

	public void ChangeWeapon( BCR_TPS_PlayerHand.DominatorType a_guntypeAnimation )
	{
		// Switches on the old type. For example, paralyzer to decomposer plays Change_1t3.
		// Choosing the same type plays nothing, but the type is still stored.
		switch ( m_nowGunType )
		{
		case BCR_TPS_PlayerHand.DominatorType.paralyzer:
			if( a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.eliminator )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_1t2 );
			}
			else if(  a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.decomposer )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_1t3 );
			}
			break;
		case BCR_TPS_PlayerHand.DominatorType.eliminator:
			if( a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.paralyzer )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_2t1 );
			}
			else if(  a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.decomposer )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_2t3 );
			}
			break;
		case BCR_TPS_PlayerHand.DominatorType.decomposer:
			if( a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.paralyzer )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_3t1 );
			}
			else if(  a_guntypeAnimation == BCR_TPS_PlayerHand.DominatorType.eliminator )
			{
				m_animation.PlayAnimation( BCR_TPS_GunAnimationType.Change_3t2 );
			}
			break;
		}

		m_nowGunType = a_guntypeAnimation;
	}

	public bool IsChangeWeapon()
	{
		// True while a clip that ends in the current type is playing; for example, Change_2t1
		// after a switch to paralyzer. The non-short-circuit `|` checks both clips.
		switch ( m_nowGunType )
		{
		case BCR_TPS_PlayerHand.DominatorType.paralyzer:
			return (m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_2t1 ) | m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_3t1 ) );

		case BCR_TPS_PlayerHand.DominatorType.eliminator:
			return (m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_1t2 ) | m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_3t2 ) );

		case BCR_TPS_PlayerHand.DominatorType.decomposer:
			return (m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_2t3 ) | m_animation.IsPlaying( BCR_TPS_GunAnimationType.Change_1t3 ) );
		}
		return false;
	}

	public BCR_TPS_PlayerHand.DominatorType GetGunType()
	{
		return m_nowGunType;
	}

	public BCR_TPS_Ammo ShootAt( Transform a_target, Vector3 a_aimPoint )
	{
		Transform muzzleLocator = m_mazzleLocator;
		// The shot starts at the world camera and heads toward the aim point; the muzzle locator
		// is used only to place the flash.
		Vector3 aimBasePoint = BCR_TPS_Camera.GetWorldCamera().transform.position;
		Vector3 aimDir = (a_aimPoint - aimBasePoint).normalized;

		return _Shoot( a_target, aimBasePoint, aimDir, muzzleLocator );
	}

	//-----------------------------------
	// internal method.
	//-----------------------------------
	private BCR_TPS_Ammo _Shoot( Transform a_target, Vector3 a_shootPos, Vector3 a_shootDir, Transform a_muzzleLocator )
	{
		// A blocked shot returns null and changes no state.
		if( CanShoot() == false )
		{
			return null;
		}

		BCR_TPS_Ammo ammo = null;

		m_shootArgs.shootDir = a_shootDir;
		m_shootArgs.target = a_target;
		m_shootArgs.shootPos = a_shootPos;
		m_shootArgs.damage = BulletDamage;
		m_shootArgs.impact = 10;

		m_shootArgs.damageAttr = BCR_TPS_Target.DamageAttribute.PlayerAttack;
		m_shootArgs.excludeAttr = BCR_TPS_Target.Attribute.Player;

		// Every shot carries a 3.0 fuse, which grenade ammo counts down.
		m_shootArgs.ignitionDelay = 3.0f;

		ammo = m_ammoPool[(int)m_nowGunType].PopComponent();
		if( ammo.Shoot(m_shootArgs) == false )
		{
			return null;
		}

		if ( m_muzzleFlash != null )
		{
			m_muzzleFlash[(int)m_nowGunType].Play( a_muzzleLocator );
		}

		BCR_TPS_Audio.Instance.Play( soundId[(int)m_nowGunType], a_shootPos );

		// Energy and cooldown are charged only after a successful launch.
		ConsumeBullet();

		return ammo;
	}

	public void SetBulletEnergy( float a_energy )
	{
		m_bulletEnergy = a_energy;
	}

	public float GetBulletEnergy()
	{
		return m_bulletEnergy;
	}

	public bool IsOutOfBullet()
	{
		// 消費値が小に満たなければ弾切れ
		if( m_bulletEnergy < consumptionEnergy[1] && m_bulletEnergy < consumptionEnergy[2]  )
		{
			return true;
		}
		return false;
	}

	public bool CanShoot()
	{
		// エネルギーが足りなければ射撃不可
		if( IsOutOfBullet() )
		{
			return false;
		}

		// 連射速度判定
		if( m_nextShootWaitTimer > 0f )
		{
			return false;
		}
		return true;
	}


	private void ConsumeBullet()
	{
		// 現在のタイプのエネルギー消費を使用
		float consumption = consumptionEnergy[(int)m_nowGunType];
		SetBulletEnergy( GetBulletEnergy() - consumption );

		m_nextShootWaitTimer = NextFireSpeed;
	}

    //-----------------------------------
	// internal enum.
	//-----------------------------------
	private enum State : int
	{
		/// <summary>
		/// Moves one way only: Init, then Setup, then Ready.
		/// </summary>
		Init = 0,
		Setup,
		Ready,
	}

	private enum Action : int
	{
		Init = 0,
		Shoot,
		Max,
	}
}
