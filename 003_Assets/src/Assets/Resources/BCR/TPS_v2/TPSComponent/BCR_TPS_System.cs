/*
 * Runtime hub for the TPS HUD and hit effects. Awake builds three pools of damage numbers (one per
 * dominator type), five weapon-hit overlay animations parented to the world camera, and a point
 * light for muzzle flashes. Start registers with the manager singleton, or disables the component
 * if there is none, and hides the UI and audio listener until they are switched on. UpdateControl,
 * driven from outside, hides finished overlays, offers the first touch to the UI, treats taps the
 * UI did not claim as sight targeting, and forwards UI control events to the manager. PopupDamage
 * either shows a pooled number at once or queues it for Update to release after a per-type delay.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_System")]
public class BCR_TPS_System : MonoBehaviour
{
	public const float				StainDepth					=-100.0f;	// しみの深度.
	public const float				AttackSignDepth				=  70.0f;	// 攻撃サイン用深度.
	public const float				GrenadeIconDepth			=  80.0f;	// グレネードアイコンの深度.
	public const float				KillBonusPoupDepth			=  90.0f;	// キルボーナスポップアップの深度.
	public const float				DamagePopupDepth			= 100.0f;	// ダメージポップアップの深度.
	public const float				LifeGaugeDepth				= 110.0f;	// 体力ゲージの深度.

	private const float				ManualAimChangeTime			= 0.5f;

	//-------------------------------------------------------------------------------
	[SerializeField] private PSYDamageEffect			m_damageParalyzerPrefab;
	[SerializeField] private PSYDamageEffect			m_damageEliminatorPrefab;
	[SerializeField] private PSYDamageEffect			m_damageDecomposerPrefab;

	//-------------------------------------------------------------------------------
	public class DelayDamageEffect
	{
		/// <summary>
		/// Seconds left before the number is shown. Update counts it down, shows the number when it
		/// reaches 0 and then removes the entry.
		/// </summary>
		public float						delayTime;
		public PSYDamageEffect				effect;
		public int							damage;
		public Vector3						position;
		public bool							attenuation;

		/// <summary>
		/// att defaults to false, matching a non-attenuated popup.
		/// </summary>
		public DelayDamageEffect( float time, PSYDamageEffect eff, int dmg, Vector3 pos, bool att = false )
		{
			delayTime = time;
			attenuation = att;
			effect = eff;
			damage = dmg;
			position = pos;
		}
	}

	/// <summary>
	/// Instance counts handed to each pool's Create in Awake.
	/// </summary>
	[SerializeField] private int	m_damageParalyzerPoolNum = 1;
	[SerializeField] private int	m_damageEliminatorPoolNum = 1;
	[SerializeField] private int	m_damageDecomposerPoolNum = 1;
	private BCR_TPS_ObjectPool<PSYDamageEffect> m_damageParalyserPool = new BCR_TPS_ObjectPool<PSYDamageEffect>();
	private BCR_TPS_ObjectPool<PSYDamageEffect> m_damageEliminatorPool = new BCR_TPS_ObjectPool<PSYDamageEffect>();
	private BCR_TPS_ObjectPool<PSYDamageEffect> m_damageDecomposerPool = new BCR_TPS_ObjectPool<PSYDamageEffect>();

	[SerializeField] private BCR_TPS_UI				m_ui;
	[SerializeField] private BCR_TPS_AudioListener	m_audioListener;

	/// <summary>
	/// Set when a touch the UI did not claim begins, and cleared when it ends or is canceled. A tap
	/// retargets the sight only if it both began and ended outside the UI.
	/// </summary>
	private bool					m_hasControl;
	private float					m_manualAimChangeTimer;
	private BCR_TPS_Manager			m_manager;

	private Light					m_muzzleFlashLight;

	/// <summary>
	/// Built at field initialization; Awake calls Setup on both demo objects before any getter can
	/// hand them out.
	/// </summary>
	private PSY_GameClearDemo GameClearDemo = new PSY_GameClearDemo();
	private PSY_GameOverDemo GameOverDemo = new PSY_GameOverDemo();

	//-------------------------------------------------------------------------------
	// for AttackSign
	[SerializeField] private BCR_TPS_UIAttackSign					m_attackSignAsset;
	[SerializeField] private GameObject								m_DamageGunEffectAsset;
	[SerializeField] private GameObject								m_DamageKnifeEffectAsset;
	[SerializeField] private GameObject								m_DamageBarEffectAsset;
	[SerializeField] private GameObject								m_DamagePunchEffectAsset;
	[SerializeField] private float m_ScanTime = 6.0f;
	public float getScanTime() {
		return m_ScanTime;
	}

	[SerializeField] private float m_CriticalDownTime = 5.6f;
	public float getCriticalDownTime() {
		return m_CriticalDownTime;
	}

	//-------------------------------------------------------------------------------
	private Transform						m_dynamicObjectRoot;
	/// <summary>
	/// Pending delayed damage numbers, filled by PopupDamage and drained by Update.
	/// </summary>
	private List<DelayDamageEffect>			m_listDelayDamageEffect = new List<DelayDamageEffect>();

	//-------------------------------------------------------------------------------
	public Transform GetDynamicObjectRoot()
	{
		return m_dynamicObjectRoot;
	}

	//-------------------------------------------------------------------------------
	public void StartGame( BCR_TPS_Player a_player )
	{
		// The player argument is ignored; this only shows the UI that Start hid.
		m_ui.SetActive( true );
	}

	public BCR_TPS_UI GetUI( )
	{
		return m_ui;
	}

	/// <summary>
	/// The listener is switched off in Start and OnDestroy. This method turns it back on and makes
	/// it follow the given position and rotation transforms.
	/// </summary>
	public void EnableAudioListener( Transform a_positionTarget, Transform a_rotationTarget )
	{
		m_audioListener.SetTarget( a_positionTarget, a_rotationTarget );
		m_audioListener.SetEnable( true );
	}

	//-------------------------------------------------------------------------------
	public BCR_TPS_UILife GetPlayerLifeGauge( )
	{
		return null;
	}

	//-------------------------------------------------------------------------------
	public BCR_TPS_UILife CreateLifeGauge( bool a_isBoss )
	{
		return null;
	}

	//-------------------------------------------------------------------------------
	public BCR_TPS_UIAttackSign CreateAttackSign( )
	{
		// Each call instantiates a new copy of the asset, so every caller gets its own sign
		// object.
		GameObject obj = Instantiate(m_attackSignAsset.gameObject) as GameObject;
		return obj.GetComponent<BCR_TPS_UIAttackSign>();
	}

	//-------------------------------------------------------------------------------
	private Animation[] m_DamageEffect = new Animation[5];
	/// <summary>
	/// m_DamageEffect holds one overlay per weapon hold type, indexed by
	/// (int)BCR_TPS_WeaponHoldType. The loops here are fixed at 5, so the Gun, Knife, Bar, Punch
	/// and Grenade values must fall in 0 to 4. Grenade gets a separate instance of the gun asset.
	/// </summary>
	private void SetupDamageEffect( )
	{
		m_DamageEffect[(int)BCR_TPS_WeaponHoldType.Gun]   = (Instantiate(m_DamageGunEffectAsset) as GameObject).GetComponent<Animation>();
		m_DamageEffect[(int)BCR_TPS_WeaponHoldType.Knife] = (Instantiate(m_DamageKnifeEffectAsset) as GameObject).GetComponent<Animation>();
		m_DamageEffect[(int)BCR_TPS_WeaponHoldType.Bar]	  = (Instantiate(m_DamageBarEffectAsset) as GameObject).GetComponent<Animation>();
		m_DamageEffect[(int)BCR_TPS_WeaponHoldType.Punch] = (Instantiate(m_DamagePunchEffectAsset) as GameObject).GetComponent<Animation>();
		m_DamageEffect[(int)BCR_TPS_WeaponHoldType.Grenade] = (Instantiate(m_DamageGunEffectAsset) as GameObject).GetComponent<Animation>();

		Camera camera = BCR_TPS_Camera.GetWorldCamera();

		for ( int i = 0; i < 5; i++ )
		{
			m_DamageEffect[i].transform.parent = camera.transform;
			OBMEREX_TransformExtensions.SetParentKeepLocalTransform( m_DamageEffect[i].transform, camera.transform );
			m_DamageEffect[i].gameObject.SetActive( false );

			// All five overlays take the gun asset's local position and rotation, so they share
			// one placement relative to the camera.
			m_DamageEffect[i].transform.localPosition = m_DamageGunEffectAsset.transform.localPosition;
			m_DamageEffect[i].transform.localEulerAngles = m_DamageGunEffectAsset.transform.localEulerAngles;
		}
	}

	//-------------------------------------------------------------------------------
	public void PopupDamageEffect( BCR_TPS_WeaponHoldType a_gunType )
	{
		// If any overlay is still showing, the request is dropped rather than queued, so at most
		// one overlay plays at a time.
		for ( int i = 0; i < 5; i++ )
		{
			if ( m_DamageEffect[i].gameObject.activeInHierarchy == true )
				return;
		}

		m_DamageEffect[(int)a_gunType].gameObject.SetActive( true );
		// Rewinding before Play restarts the clip from its first frame even when it was played
		// before.
		m_DamageEffect[(int)a_gunType].Rewind( );
		m_DamageEffect[(int)a_gunType].Play();
	}

	//-------------------------------------------------------------------------------
	public void UpdateDamageEffect( )
	{
		// Deactivates overlays whose animation has finished, which lifts the one-at-a-time gate in
		// PopupDamageEffect.
		for ( int i = 0; i < 5; i++ )
		{
			if ( m_DamageEffect[i].gameObject.activeInHierarchy == true && m_DamageEffect[i].isPlaying == false )
				m_DamageEffect[i].gameObject.SetActive( false );
		}
	}

	//-------------------------------------------------------------------------------
	public void UpdateControl( )
	{
		// Runs before the touch check so finished overlays are hidden even on frames with no
		// touch.
		UpdateDamageEffect( );

		BCR_TPS_Player				player		= m_manager.GetPlayer( );
		// Only the first touch is used; frames with no touch skip all input handling.
		if ( BCR_TPS_Input.GetTouchCount( ) <= 0 )				{	return;	}
		BCR_TPS_Input.Touch			touch		= BCR_TPS_Input.GetTouch( 0 );

		// 武器切り替えが可能か.
		m_ui.SetWeaponChangeEnable( player.CanWeaponChange( ) );

		BCR_TPS_UI.ControlEvent		controlEvnet;
		// When the UI consumes the touch, the phase handling is skipped, but controlEvnet is still
		// dispatched below.
		if ( !m_ui.Control( touch, out controlEvnet ) )
		{
			switch ( touch.phase )
			{
				case TouchPhase.Began:
				{
					m_hasControl			= true;
					m_manualAimChangeTimer	= 0.0f;
				}	break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
				{
				}	break;

				case TouchPhase.Ended:
				{
					// A touch that began on a UI element never armed m_hasControl, so lifting it
					// outside the UI does not retarget the sight.
					if ( m_hasControl )
					{
						m_manager.SightTargetPlayer( touch.position );

						m_hasControl = false;
					}
				}	break;

				case TouchPhase.Canceled:
				{
					if ( m_hasControl )
					{
						// A canceled touch disarms without targeting.
						m_hasControl = false;
					}
				}	break;
			}
		}

		// Events with no case here do nothing.
		switch ( controlEvnet )
		{
			case BCR_TPS_UI.ControlEvent.Scan:
			{
				// A scan event fires only when the player's current lock-on target has already
				// been scanned; with no target, or an unscanned one, nothing happens.
				BCR_TPS_Enemy				lockOnTarget	= player.getLockOnTarget( );
				if ( lockOnTarget != null )
				{
					if ( lockOnTarget.isScaned( ) )
					{
						m_manager.ShootingPlayer( );
					}
				}
			}	break;

			case BCR_TPS_UI.ControlEvent.Shooting:
			{
				m_manager.ShootingPlayer( );
			}	break;

			case BCR_TPS_UI.ControlEvent.Aiming:
			{
				Vector2			aimAdjustRate	= m_ui.GetAimAdjustRate( );
				m_manager.AdjustSightPlayer( aimAdjustRate );
			}	break;

			case BCR_TPS_UI.ControlEvent.WeaponChange:
			{
				m_manager.ChangeWeaponPlayer( );
			}	break;

			case BCR_TPS_UI.ControlEvent.Reload:
			{
				m_manager.ReloadWeaponPlayer( );
			}	break;

			case BCR_TPS_UI.ControlEvent.AutoAim:
			{
				m_manager.AutoAimPlayer( );
			}	break;

			case BCR_TPS_UI.ControlEvent.Pause:
			{
				m_manager.OpenPauseMenu( );
			}	break;
		}


	}

	private void UpdateEnemyArrow( )
	{
	}

	//-------------------------------------------------------------------------------
	public BCR_TPS_UISight GetSight()
	{
		return null;
	}

	public void	SetScopeEnable(bool a_isEnable) {}
	public void	SetNightVisionEnable(bool a_isEnable) {}
	public PSY_GameClearDemo	GetGameClearDemo(){return GameClearDemo;}

	public PSY_GameOverDemo		GetGameOverDemo(){return GameOverDemo;}
	
	/// <summary>
	/// One shared point light, a child of this object. It starts disabled at intensity 0 with a
	/// yellow tint.
	/// </summary>
	private void CreateMuzzleFlashLight( )
	{
		m_muzzleFlashLight		= new GameObject( "MuzzleFlashLight" ).AddComponent<Light>( );
		m_muzzleFlashLight.transform.parent		= this.transform;
		m_muzzleFlashLight.type					= LightType.Point;
		m_muzzleFlashLight.range				= 10.0f;
		m_muzzleFlashLight.intensity			= 0.0f;
		m_muzzleFlashLight.color				= new Color( 1.0f, 1.0f, 0.2f );
		m_muzzleFlashLight.enabled				= false;
	}
	
	private void UpdateMuzzleFlashLight( float a_dt )
	{
		// Intensity falls by dt / 0.05, which is 20 per second. From the 3.0 set in
		// MuzzleFlashLight it reaches 0 after about 0.15 s, and the light is then disabled.
		if ( !m_muzzleFlashLight.enabled )	{	return;	}
		
		// 消滅処理.
		m_muzzleFlashLight.intensity	-= a_dt / 0.05f;
		if ( m_muzzleFlashLight.intensity <= 0.0f )
		{
			m_muzzleFlashLight.enabled	= false;
		}
	}
	
	/// <summary>
	/// Each call moves the single light and resets it to full intensity, so rapid shots restart the
	/// fade instead of adding lights.
	/// </summary>
	public void MuzzleFlashLight( Vector3 a_point )
	{
		m_muzzleFlashLight.transform.position	= a_point;
		m_muzzleFlashLight.intensity			= 3.0f;
		m_muzzleFlashLight.enabled				= true;
	}
	
	//-------------------------------------------------------------------------------
	public void PopupDamage( int a_damage, Vector3 a_position, bool a_isAttenuation, BCR_TPS_PlayerHand.DominatorType a_type )
	{
		// The effect stays null for any dominator type not listed below, which makes
		// PopupDamage_Core do nothing.
		PSYDamageEffect effect = null;

		if ( a_type == BCR_TPS_PlayerHand.DominatorType.paralyzer )
		{
			// The pooled effect is taken now, even when it is shown later, so it stays held while
			// the entry waits in the queue.
			effect = m_damageParalyserPool.PopComponent();
		}
		else if ( a_type == BCR_TPS_PlayerHand.DominatorType.eliminator )
		{
			effect = m_damageEliminatorPool.PopComponent();
		}
		else if ( a_type == BCR_TPS_PlayerHand.DominatorType.decomposer )
		{
			effect = m_damageDecomposerPool.PopComponent();
		}

		float delayTime = BCR_TPS_PlayerHand.GetDelayTime( a_type );

		// A positive delay queues the popup. Zero or a negative delay shows it at once.
		if ( 0.0f < delayTime )
		{
			m_listDelayDamageEffect.Add( new DelayDamageEffect( delayTime, effect, a_damage, a_position, a_isAttenuation ) );
		}
		else
		{
			PopupDamage_Core( effect, a_damage, a_position, a_isAttenuation );
		}
	}

	public void PopupDamage_Core( PSYDamageEffect effect, int damage, Vector3 position, bool attenuation )
	{
		// A null effect is ignored, so unmatched types produce no popup.
		if ( effect == null )
			return;

		// The popup gets a zero 2D offset.
		Vector2 vect;
		vect.x = 0.0f; vect.y = 0.0f;
		effect.Popup( damage, position, vect, attenuation );
	}

	//-------------------------------------------------------------------------------
	public void Explode( int a_explosionType, Vector3 a_position, float a_explosionDuration, float a_explosionRadius, int a_damageMin, int a_damageMax, int a_impactMin, int a_impactMax, float a_playerDistance, BCR_TPS_Target.DamageAttribute a_damageAttr )
	{
	}

	public void PopupEnemyKillBonus( Vector3 a_popupPosition, int a_killBonus, BCR_TPS_UIBonusIcon.BonusType a_playBonus )
	{
	}

	//-------------------------------------------------------------------------------
	private void Awake( )
	{
		// プール処理.
		Transform		uiPopupRoot	= m_ui.GetPopupRoot();
		// The container for runtime-spawned objects is made a child of this object, keeping its
		// local transform.
		m_dynamicObjectRoot			= new GameObject("_DyamicObject").transform;
		OBMEREX_TransformExtensions.SetParentKeepLocalTransform( m_dynamicObjectRoot, transform );

		m_damageParalyserPool.Create(m_damageParalyzerPrefab.gameObject,m_damageParalyzerPoolNum);
		m_damageEliminatorPool.Create(m_damageEliminatorPrefab.gameObject,m_damageEliminatorPoolNum);
		m_damageDecomposerPool.Create(m_damageDecomposerPrefab.gameObject,m_damageDecomposerPoolNum);

		// Overlays and the flash light are built in Awake so they exist before UpdateControl,
		// PopupDamageEffect or MuzzleFlashLight can use them.
		SetupDamageEffect( );
		CreateMuzzleFlashLight( );

		// クリア&ゲームオーバー.
		GameClearDemo.Setup();
		GameOverDemo.Setup();
	}

	private void Start( )
	{
		// Without a manager the component disables itself, which stops Update, and nothing is
		// registered.
		m_manager		= BCR_TPS_Manager.Instance;
		if ( m_manager == null )
		{
			enabled		= false;
			return;
		}

		m_manager.EntrySystem( this );

		// Camera, listener and UI stay off until StartGame and EnableAudioListener switch them on.
		BCR_TPS_Camera.SetEnable( false );


		m_audioListener.SetEnable( false );

		m_ui.SetActive( false );
	
		// 報酬設定のセットアップ.
		List<BCR_TPS_Reward>		reward		= BCR_TPS_Database.GetRewardList( );

		// 報酬設定.
		m_ui.EntryReward( reward );

		// List 初期化
		m_listDelayDamageEffect.Clear( );
	}

	private void Update( )
	{
		if ( m_listDelayDamageEffect.Count > 0 )
		{
			float	deltaTime	= Time.deltaTime;

			// The loop changes only fields of entries, never the list itself. Removal waits until
			// after it, because changing a List during foreach throws. For example, an entry with
			// 0.3 s left at about 0.016 s per frame fires on roughly its nineteenth frame.
			foreach ( DelayDamageEffect _delayDamageEffect in m_listDelayDamageEffect )
			{
				if ( 0.0f < _delayDamageEffect.delayTime )
				{
					_delayDamageEffect.delayTime -= deltaTime;
					if ( 0.0f >= _delayDamageEffect.delayTime)
					{
						// Clamping to 0 marks the entry as shown so the RemoveAll below drops it
						// in the same frame.
						_delayDamageEffect.delayTime = 0.0f;
						PopupDamage_Core( _delayDamageEffect.effect, _delayDamageEffect.damage, _delayDamageEffect.position, _delayDamageEffect.attenuation );
					}
				}
			}

			m_listDelayDamageEffect.RemoveAll( tmp => tmp.delayTime <= 0.0f );
		}
	}
	
	//-------------------------------------------------------------------------------
	private void OnDestroy( )
	{
		// Switches the listener off when this object is destroyed.
		m_audioListener.SetEnable( false );
	}
}
