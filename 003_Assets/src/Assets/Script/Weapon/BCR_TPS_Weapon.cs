/*
 * Fires pooled ammo objects from a set of muzzle locators and plays the muzzle flash, jet,
 * cartridge, animation and sound effects that go with each shot. Spread widens under rapid fire.
 * Setup must run first. It copies the parameters into one reusable ShootArgs, creates the effect
 * objects and the ammo pool, and sets the state to Active; until then Update does nothing. Shoot
 * and ShootAt fire through _Shoot, while Throw and ThrowAt launch ammo at a given velocity. Both
 * paths pass CanShoot, then call ConsumeBullet to start the firing-interval timer and
 * ChangeMuzzleLocator to advance the locator and jet indexes. Update counts the timers down, sizes
 * the laser sight to the first hit and emits a delayed cartridge when one is requested.
 */
using UnityEngine;
using System;

public class BCR_TPS_Weapon : MonoBehaviour
{
	/// <summary>
	/// Per-weapon tuning values; marked Serializable so Unity can store and edit them on the
	/// component.
	/// </summary>
	[Serializable]
	public class Param
	{
		// バースト数
		public int		burstNum;
		// 一射毎の弾丸の数
		public int		shotNum;
		// 射撃間隔
		public float	firingSpeed;
		// 弾速
		public float	bulletSpeed;
		// 射程
		public float	range;
		// 分散率(開始)
		public float	dispersionStart;
		// 分散率
		public float	dispersion;
		// ダメージ力
		public int		damage;
		// 破壊力
		public int		enduranceDamage;
		// 命中率
		public float	accuracy;
		// リロード時間
		public float	reloadTime;

		// 爆発ダメージ力(最小)
		public int		explosionDamageMin;
		// 爆発ダメージ力(最大)
		public int		explosionDamageMax;
		// 爆発破壊力(最小)
		public int		explosionEnduranceMin;
		// 爆発破壊力(最大)
		public int		explosionEnduranceMax;
		// 爆発持続時間
		public float	explosionDuration;
		// 爆発半径
		public float	explosionRadius;

		/// <summary>
		/// Leaves every field at its default of zero, for filling in by hand or by serialization.
		/// </summary>
		public Param()
		{
		}
	
		// コピーコンストラクタ
		public Param(BCR_List_Weapon a_src)
		{
			// Some source names differ: dispersion_start becomes dispersionStart, lifeDamage
			// becomes damage, and the min/max life and endurance values become the explosion
			// damage ranges.
			burstNum				= a_src.burstNum;
			shotNum					= a_src.shotNum;
			firingSpeed				= a_src.firingSpeed;
			bulletSpeed				= a_src.bulletSpeed;
			range					= a_src.range;
			dispersionStart			= a_src.dispersion_start;
			dispersion				= a_src.dispersion;
			damage					= a_src.lifeDamage;
			enduranceDamage			= a_src.enduranceDamage;
			accuracy				= a_src.accuracy;
			reloadTime				= a_src.reloadTime;
			explosionDamageMin		= a_src.minLifeDamage;
			explosionDamageMax		= a_src.maxLifeDamage;
			explosionEnduranceMin	= a_src.minEnduranceDamage;
			explosionEnduranceMax	= a_src.maxEnduranceDamage;
			explosionDuration		= a_src.explosionDuration;
			explosionRadius			= a_src.explosionRadius;
		}
	}

	/**
	 * 定数
	 */
	// Dispersion増加値
	private const float			DispersionRateIncrement = 0.2f;
	
	/**
	 * public
	 */
	// プレハブ作成時に設定が必要
	// 発砲時に再生するアニメーション
	public Animation            weaponAnimation;
	/// <summary>
	/// Clip to play on weaponAnimation; an empty name turns shot animation off in Setup.
	/// </summary>
	public string               shootAnimationName;
	// ランダム変更
	public bool					muzzleRandomize;
	// 弾丸発射ロケータ
	public Transform[]			muzzleLocatorList;
	/// <summary>
	/// Instantiated once in Setup, and only when the muzzle flash is enabled.
	/// </summary>
	public GameObject			muzzleFlashPrefab;
	// 弾丸を見せるか
	public bool					exposedBullet;
	// 出撃ジェット
	public GameObject			jetPrefab;
	// 出撃ジェットロケータ
	public Transform[]			jetLocatorList;
	// 薬莢
	public GameObject			cartridgePrefab;
	// 薬莢ロケータ
	public Transform			cartridgeLocator;
	// 薬莢生成デイレイ
	public float				cartridgeDelay;
	// レーザーサイト
	public GameObject			laserSightPrefab;
	// レーザーサイトロケータ
	public Transform			laserSightLocator;
	// 発射する弾丸
	public BCR_TPS_Ammo			ammoPrefab;
	// 爆発タイプ(他の弾丸?　BCR_TPS_ExplosionManagerを参照)
	public int					explosionType;
	// 発射する弾丸のプール数
	public int					ammoPoolNum;

	// 射撃音ファイル名
	public string				nearShotAudioId;
	/// <summary>
	/// Setup keeps either the near pair or the far pair of ids, depending on a_isNearAudio.
	/// </summary>
	public string				farShotAudioId;
	// リロード音ファイル名
	public string				nearReloadAudioId;
	public string				farReloadAudioId;

	/**
	 * その他
	 */
	// 自身のトランスフォーム
	protected Transform			m_transform;
	// マズルフラッシュ
	protected BCR_TPS_MuzzleFlash		m_muzzleFlash;
	// レーザーサイト
	protected LineRenderer		m_laserSight;
	// 武器パラメータ
	private Param				m_param;
	// マズルフラッシュライトの有効/無効
	private bool				m_isMuzzleFlashLightEnable;
	// 発砲アニメーションの有効/無効
	private bool				m_shootAnimationEnable;
	// リロード動作中の音ID
	private string				m_shotAudioId;
	private string				m_reloadAudioId;
	// 参照クラス
	private BCR_TPS_Manager		m_manager;
	// 状態
	private enum State			{ Init, Active };
	/// <summary>
	/// Starts at Init, and only Setup sets it to Active; IsReady and Update both check it.
	/// </summary>
	private State				m_weaponState = State.Init;
	// 射撃発砲のためのパラメータ
	private BCR_TPS_Ammo.ShootArgs	m_shootArgs;
	// 専用弾丸プール
	private BCR_TPS_ObjectPool<BCR_TPS_Ammo>		m_ammoPool;
	// 専用出撃ジェット
	private ParticleSystem[]	m_jetList;
	// 次の出撃ジェットの使用インデックス
	private int					m_nextJetIndex;
	// 専用薬莢
	private ParticleSystem		m_cartridge;
	// 薬莢の生成リクエスト
	private bool				m_isRequestCartridgeEffect;
	// 薬莢の生成デイレイ用タイマー
	private float				m_cartridgeEffectDelayTimer;
	// 露出用の弾丸
	private GameObject			m_exposedBullet;

	// 射撃した回数(リセットすると0に戻る)
	private int					m_shootCount;
	// 次の射撃まで呼吸をおくための値(次を撃てない間の値)
	private float				m_nextShootWaitTimer;
	// リロードまでに呼吸をおくための値(リロードしてない間の値)
	private float				m_reloadWaitTimer;
	// 次の発射先のロケーターのインデックス
	private int					m_nextMuzzleLocatorIndex;
	// 弾丸分散率
	private float				m_dispersionRate;
	// 最後に射撃した時間
	private float				m_lastShootTime;

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="a_param">武器パラメータ</param>
	/// <param name="a_isMuzzleFlashEnable">マズルフラッシュの有効/無効</param>
	/// <param name="a_isMuzzleFlashLightEnable">マズルフラッシュライトの有効/無効</param>
	/// <param name="a_isCartridgeEnable">薬莢の有効/無効</param>
	/// <param name="a_isNearAudio">近距離の音再生フラグ</param>
	/// <returns>セットアップ.</returns>
	protected void Setup(Param a_param, bool a_isMuzzleFlashEnable, bool a_isMuzzleFlashLightEnable,
                         bool a_isCartridgeEnable, bool a_isNearAudio)
	{
		// マネージャーの取得.
		m_manager = BCR_TPS_Manager.Instance;

		// パラメータセット
		m_param = a_param;
		
		// 薬莢生成リクエストリセット
		m_isRequestCartridgeEffect = false;
		// Clears any pending cartridge request, so a weapon that is set up again does not emit a
		// leftover case.
		m_cartridgeEffectDelayTimer = 0.0f;
		
		// 発射パラメータのセットアップ
		m_shootArgs = new BCR_TPS_Ammo.ShootArgs();
		// A single ShootArgs object is reused for every shot, and _Shoot and Throw overwrite
		// fields per shot, so most values set here are only starting defaults.
		m_shootArgs.target				= null;								// ロックオンターゲット
		m_shootArgs.shootPos			= Vector3.zero;						// 発射位置
		m_shootArgs.shootDir			= Vector3.forward;					// 発射方向
		m_shootArgs.speed				= m_param.bulletSpeed;				// 弾速
		m_shootArgs.range				= m_param.range;					// 射程
		m_shootArgs.damage				= m_param.damage;					// 与えるダメージ力
		m_shootArgs.damageMin			= 0;								// 分散ダメージ値(最小)
		m_shootArgs.impact				= m_param.enduranceDamage;			// 与える破壊力
		m_shootArgs.impactMin			= 0;								// 分散破壊値(最小)
		m_shootArgs.ignitionDelay		= 0.0f;								// 爆発までにかかる時間
		m_shootArgs.explosionType		= 0;								// 爆発エフェクトと爆発サイズのタイプ
		m_shootArgs.explosionDuration	= 0.0f;								// 爆発の持続時間
		m_shootArgs.explosionRadius		= 0.0f;								// 爆発範囲
		m_shootArgs.damageAttr			= BCR_TPS_Target.DamageAttribute.None;
		m_shootArgs.excludeAttr			= BCR_TPS_Target.Attribute.None;

		// マズルフラッシュのセットアップ
		if (a_isMuzzleFlashEnable)
		{
			// The flash is parented under the manager's dynamic object root rather than under the
			// weapon; Play receives the locator on each shot.
			m_muzzleFlash = ((GameObject)Instantiate(muzzleFlashPrefab)).GetComponent<BCR_TPS_MuzzleFlash>();
			m_muzzleFlash.transform.SetParentKeepLocalTransform(m_manager.GetDynamicObjectRoot());
		}
		// マズルフラッシュライトの保存
		m_isMuzzleFlashLightEnable = a_isMuzzleFlashLightEnable;
		
		// ジェットのセットアップ
		if (jetPrefab != null)
		{
			// One jet is created per jet locator; ChangeMuzzleLocator later picks which jet fires
			// by taking the locator index modulo this count.
			m_jetList = new ParticleSystem[jetLocatorList.Length];
			for (int i = 0; i < jetLocatorList.Length; i ++)
			{
				m_jetList[i] = ((GameObject)Instantiate(jetPrefab)).GetComponent<ParticleSystem>();
				m_jetList[i].transform.SetParentKeepLocalTransform(jetLocatorList[i]);
			}
		}

		// 薬莢のセットアップ
		if (a_isCartridgeEnable)
		{
			// Placed directly under cartridgeLocator with its local transform reset, so particles
			// emit from the locator itself.
			m_cartridge = ((GameObject)Instantiate(cartridgePrefab)).GetComponent<ParticleSystem>();
			m_cartridge.transform.parent			= cartridgeLocator;
			m_cartridge.transform.localPosition		= Vector3.zero;
			m_cartridge.transform.localRotation		= Quaternion.identity;
			m_cartridge.transform.localScale		= Vector3.one;
		}

		// レーザーサイトのセットアップ
		if (laserSightPrefab != null)
		{
			m_laserSight = ((GameObject)Instantiate(laserSightPrefab)).GetComponent<LineRenderer>();
			m_laserSight.transform.SetParentKeepLocalTransform(laserSightLocator);
		}

		// 弾丸プールのセットアップ
		m_ammoPool = new BCR_TPS_ObjectPool<BCR_TPS_Ammo>();
		// The pool object is always created, but it is filled with ammoPoolNum instances only when
		// ammoPrefab is set.
		if (ammoPrefab != null)
		{
			// 複数発射する弾丸のセットアップ
			m_ammoPool.Create(ammoPrefab.gameObject, ammoPoolNum, false);
			m_ammoPool.SetParent(m_manager.GetDynamicObjectRoot());
		}

		// 露出弾丸のセットアップ
		if (exposedBullet)
		{
			// A copy of the ammo model sits at the first muzzle locator; Update sets it active
			// again when the reload timer runs out.
			GameObject model = ammoPrefab.GetAmmoModel();
			m_exposedBullet = Instantiate(model) as GameObject;
			m_exposedBullet.transform.parent = muzzleLocatorList[0];
			m_exposedBullet.transform.localPosition = Vector3.zero;
			m_exposedBullet.transform.localRotation = Quaternion.identity;
		}
		
		// 発砲アニメーションのセットアップ
		if (weaponAnimation != null)
		{
			// Set to true only when both the Animation and a non-empty clip name exist; otherwise
			// it keeps its default of false.
			m_shootAnimationEnable = !string.IsNullOrEmpty(shootAnimationName);
		}

		// サウンドIDの保存
		if (a_isNearAudio)
		{
			m_shotAudioId		= nearShotAudioId;
			m_reloadAudioId		= nearReloadAudioId;
		}
		else
		{
			m_shotAudioId		= farShotAudioId;
			m_reloadAudioId		= farReloadAudioId;
		}

		// 射撃カウントのリセット
		m_shootCount = 0;

		// インデックスのリセット
		m_nextMuzzleLocatorIndex = 0;
		// Jet index 0 matches locator index 0, consistent with the modulo mapping used later.
		m_nextJetIndex = 0;
		
		// リロード待ちタイマーのリセット
		m_reloadWaitTimer = 0.0f;
		
		// 射撃までのタイマーのリセット
		m_nextShootWaitTimer = 0.0f;
		
		// アクティブ化
		m_weaponState = State.Active;
	}
	
	/// <summary>
	/// 射撃可能状態のチェック.
	/// </summary>
	/// <returns>射撃可能状態のチェック.</returns>
	public bool IsReady()
	{
		// True once Setup has run; the cooldown between shots is checked separately by CanShoot.
		return (m_weaponState == State.Active);
	}
	
	/// <summary>
	/// 分散率の取得
	/// </summary>
	/// <returns>分散率の取得.</returns>
	public float GetDispersion()
	{
		return m_param.dispersion;
	}
	
	/// <summary>
	/// Burst数の取得.
	/// </summary>
	/// <returns>Burst数の取得.</returns>
	public int GetBurstNum()
	{
		return Mathf.Min(m_param.burstNum, m_param.burstNum);
	}

	/// <summary>
	/// 射程距離の取得.
	/// </summary>
	/// <returns>射程距離の取得.</returns>
	public float GetRange()
	{
		return m_param.range;
	}
	
	/// <summary>
	/// 射撃.
	/// </summary>
	/// <param name="a_target">ターゲット</param>
	/// <param name="a_damageAttr">ダメージ属性</param>
	/// <param name="a_excludeAttr">除外属性</param>
	/// <returns>射撃.</returns>
	public BCR_TPS_Ammo Shoot(
		Transform a_target, BCR_TPS_Target.DamageAttribute a_damageAttr, BCR_TPS_Target.Attribute a_excludeAttr)
	{
		Transform loc = GetMuzzleLocator();
		// Fires from the current locator's position along its forward axis.
		return _Shoot(a_target, loc.position, loc.forward, loc, a_damageAttr, a_excludeAttr);
	}
	
	/// <summary>
	/// 射撃.(指定位置に射撃)
	/// </summary>
	/// <param name="a_target">ターゲット</param>
	/// <param name="a_aimPoint">発射の着弾点</param>
	/// <param name="a_damageAttr">ダメージ属性</param>
	/// <param name="a_excludeAttr">除外属性</param>
	/// <returns>射撃.(指定位置に射撃)</returns>
	public BCR_TPS_Ammo ShootAt(
		Transform a_target, Vector3 a_aimPoint, BCR_TPS_Target.DamageAttribute a_damageAttr,
		BCR_TPS_Target.Attribute a_excludeAttr)
	{
		Transform muzzleLocator = GetMuzzleLocator();
		Vector3 shootPos = muzzleLocator.position;
		// Aims from the muzzle toward the aim point; if the two points coincide, Unity's
		// normalized returns a zero vector.
		Vector3 shootDir = (a_aimPoint - shootPos).normalized;
		return _Shoot(a_target, shootPos, shootDir, muzzleLocator, a_damageAttr, a_excludeAttr);
	}
	
	/// <summary>
	/// 近接攻撃.
	/// </summary>
	/// <returns>近接攻撃.</returns>
	public void Melee()
	{
		// Only plays the flash and light at the current locator: no ammo is fired, no cooldown
		// starts and the locator does not change.
		Transform muzzleLocator = GetMuzzleLocator();

		// マズルフラッシュの再生
		if (m_muzzleFlash != null)
		{
			m_muzzleFlash.Play(muzzleLocator);
			if (m_isMuzzleFlashLightEnable)
			{
				m_manager.MuzzleFlashLight(muzzleLocator.position);
			}
		}
	}
	
	/// <summary>
	/// 射撃回数の取得.
	/// </summary>
	/// <returns>射撃回数.</returns>
	public int GetShootCount()
	{
		return m_shootCount;
	}
	
	/// <summary>
	/// 発射先ロケーターの変更.
	/// </summary>
	/// <returns>発射先ロケーターの変更.</returns>
	private void ChangeMuzzleLocator()
	{
		// 弾の発射先ロケーターが無い場合は何もしない
		if (muzzleLocatorList.Length == 0)
		{
			return;
		}
		
		// ランダムフラグによる分岐
		if (muzzleRandomize)
		{
			// The integer overload of Random.Range excludes its maximum, so the index stays within
			// 0 to Length-1.
			m_nextMuzzleLocatorIndex = UnityEngine.Random.Range(0, muzzleLocatorList.Length);
		}
		else
		{
			// Cycles in order; with 3 locators the sequence is 0, 1, 2, 0.
			m_nextMuzzleLocatorIndex ++;
			if (m_nextMuzzleLocatorIndex >= muzzleLocatorList.Length)
			{
				m_nextMuzzleLocatorIndex = 0;
			}
		}
		
		// ジェットのインデックス更新
		m_nextJetIndex = (m_jetList != null && m_jetList.Length > 0) ? m_nextMuzzleLocatorIndex % m_jetList.Length : 0;
	}

	/// <summary>
	/// 射撃.
	/// </summary>
	/// <param name="a_target">ターゲット</param>
	/// <param name="a_shootPos">射撃開始位置</param>
	/// <param name="a_shootDir">射撃方向</param>
	/// <param name="a_muzzleLocator">マズルロケーター</param>
	/// <param name="a_damageAttr">ダメージ属性</param>
	/// <param name="a_excludeAttr">除外属性</param>
	/// <returns>射撃.</returns>
	private BCR_TPS_Ammo _Shoot(
		Transform a_target, Vector3 a_shootPos, Vector3 a_shootDir, Transform a_muzzleLocator,
		BCR_TPS_Target.DamageAttribute a_damageAttr, BCR_TPS_Target.Attribute a_excludeAttr)
	{
		// 射撃準備が出来ていない場合は射撃が出来ない
		if (!CanShoot())
		{
			// Returns null while the firing-interval timer is running, without changing any state.
			return null;
		}

		// 弾丸を撃った時間に応じて分散率を調整
		const float interval = DispersionRateIncrement;				// 分散率増加間隔
		// The constant 0.2 serves both as the gap in seconds and as the rate step. For shots under
		// 0.2 s apart, the rate goes 0, 0.2, 0.4 and so on, capped at 1. With dispersionStart 1
		// and dispersion 5, spreads are 1, 1.8, 2.6, 3.4, 4.2, 5. A longer pause resets the spread
		// to the start value.
		float time = BCR_TPS_Time.GetTime();						// ゲームの経過時間
		if (time - m_lastShootTime > interval)
		{
			m_dispersionRate = 0.0f;								// 間隔を超えていた場合は分散率リセット
		}
		float dispersion = Mathf.Lerp(m_param.dispersionStart, m_param.dispersion, m_dispersionRate);
		m_dispersionRate = Mathf.Min(m_dispersionRate + interval, 1.0f);
		m_lastShootTime = time;
		
		// 発射個数分の射撃作成
		BCR_TPS_Ammo ammo = null;
		int shotNum = m_param.shotNum;
		for (int i = 0; i < shotNum; i ++)
		{
			// 射撃方向に誤差を与える
			float xAngle = UnityEngine.Random.Range(-dispersion, dispersion);
			float yAngle = UnityEngine.Random.Range(-dispersion, dispersion);
			m_shootArgs.shootDir = Quaternion.Euler(xAngle, yAngle, 0.0f) * a_shootDir;

			// ダメージ力と破壊力の計算
			CalcWeaponDamage(out m_shootArgs.damage, out m_shootArgs.impact);

			m_shootArgs.target					= a_target;			// ロックオンターゲット
			m_shootArgs.shootPos				= a_shootPos;		// 発射位置
			m_shootArgs.damageAttr				= a_damageAttr;		// ダメージ属性
			m_shootArgs.excludeAttr				= a_excludeAttr;	// 除外属性
			// A fixed 3 seconds, replacing the 0 set in Setup.
			m_shootArgs.ignitionDelay			= 3.0f;				// 爆発までにかかる時間

			// The returned ammo is the last pellet fired. If any pellet fails to launch, the
			// method returns null at once: earlier pellets stay in flight, but effects,
			// ConsumeBullet and the locator change are skipped.
			ammo = m_ammoPool.PopComponent();
			if (!ammo.Shoot(m_shootArgs))
			{
				return null;
			}
		}

		// マズルフラッシュの再生
		if (m_muzzleFlash != null)
		{
			m_muzzleFlash.Play(a_muzzleLocator);
			if (m_isMuzzleFlashLightEnable)
			{
				m_manager.MuzzleFlashLight(a_shootPos);
			}
		}

		// 薬きょうリクエストの準備
		if (m_cartridge != null)
		{
			m_isRequestCartridgeEffect = true;
			// Each shot restarts the delay, so shots fired closer together than cartridgeDelay
			// produce only one case.
			m_cartridgeEffectDelayTimer = cartridgeDelay;
		}

		// ジェットエフェクトの再生
		if (m_jetList != null && m_jetList[m_nextJetIndex] != null)
		{
			m_jetList[m_nextJetIndex].Simulate(0.005f);
			m_jetList[m_nextJetIndex].Play();
		}

		// 発砲アニメーションの再生
		if (m_shootAnimationEnable)
		{
			weaponAnimation.Play(shootAnimationName);
			// Resetting normalizedTime restarts the clip from its start even when it is already
			// playing, so each shot replays it fully.
			weaponAnimation[shootAnimationName].normalizedTime = 0.0f;
		}

		// 射撃音の再生.
		if(ammoPrefab.GetAmmoType()!=BCR_TPS_WeaponAmmoType.Missile){
				BCR_TPS_Audio.Instance.Play(m_shotAudioId, a_shootPos);
		}
		// 射撃後処理
		ConsumeBullet();
		
		// 弾の発射先ロケーターの変更.
		ChangeMuzzleLocator();

		return ammo;
	}
	
	/// <summary>
	/// 指定位置に指定速度で投擲.
	/// </summary>
	/// <param name="a_throwPoint">投擲位置</param>
	/// <param name="a_dropPoint">落下位置</param>
	/// <param name="a_damageAttr">ダメージ属性</param>
	/// <returns>投擲結果.</returns>
	public bool ThrowAt(Vector3 a_throwPoint, Vector3 a_dropPoint, BCR_TPS_Target.DamageAttribute a_damageAttr)
	{
		Vector3 throwVelocity;
		float time;
		// Solves the launch velocity using range as the limit. When the solver reports failure,
		// nothing is thrown and false is returned; the flight time is not used.
		if (BCR_TPS_Grenade.CalcThrowVelocityAndTime(a_throwPoint, a_dropPoint, m_param.range, out throwVelocity, out time))
		{
			return Throw(a_throwPoint, throwVelocity, a_damageAttr);
		}

		return false;
	}

	/// <summary>
	/// 投擲.
	/// </summary>
	/// <param name="a_throwPoint">投擲位置</param>
	/// <param name="a_throwVelocity">投擲速度</param>
	/// <param name="a_damageAttr">ダメージ属性</param>
	/// <returns>投擲結果.</returns>
	public bool Throw(Vector3 a_throwPoint, Vector3 a_throwVelocity, BCR_TPS_Target.DamageAttribute a_damageAttr)
	{
		// 射撃準備が出来ていない場合は射撃が出来ない
		if (!CanShoot())
		{
			return false;
		}
		
		// 射撃後処理
		ConsumeBullet();
		
		// 弾の発射先ロケーターの変更.
		ChangeMuzzleLocator();

		// パラメータの設定
		m_shootArgs.shootPos			= a_throwPoint;
		// Splits the velocity into speed and direction; for example, (3,4,0) gives speed 5 and
		// direction (0.6,0.8,0).
		m_shootArgs.speed				= a_throwVelocity.magnitude;
		m_shootArgs.shootDir			= a_throwVelocity / m_shootArgs.speed;
		m_shootArgs.ignitionDelay		= 3.0f;						// 爆発までにかかる時間
		m_shootArgs.damageAttr			= a_damageAttr;
		
		// 射撃
		BCR_TPS_Ammo ammo = m_ammoPool.PopComponent();
		// Throw returns true once CanShoot passes, whatever ammo.Shoot reports.
		ammo.Shoot(m_shootArgs); 	

		// 投擲音の再生
		BCR_TPS_Audio.Instance.Play(m_shotAudioId, m_transform.position);

		return true;
	}

	/// <summary>
	/// リロード指示.
	/// </summary>
	/// <returns>リロード指示</returns>
	public void Reload()
	{
	}
	
	/// <summary>
	/// リロードの指示が可能かチェック.
	/// </summary>
	/// <returns>リロードの指示可能フラグ</returns>
	public bool CanReload()
	{
		return false;
	}
	
	/// <summary>
	/// リロードが必要かどうかのチェック.
	/// </summary>
	/// <returns>リロード必要フラグ</returns>
	public bool IsReloadNecessary()
	{
		return false;
	}

	/// <summary>
	/// リロード中かどうかのチェック.
	/// </summary>
	/// <returns>リロードフラグ</returns>
	public bool IsReloading()
	{
		// True while the reload timer is positive; Update counts it down to zero.
		return (m_reloadWaitTimer > 0.0f);
	}

	/// <summary>
	/// 指定時間でのリロード進捗率を取得
	/// </summary>
	/// <returns>リロードの進捗率</returns>
	public float GetReloadProgress()
	{
		// For example, reloadTime 2 and 0.5 s remaining gives 0.75; a timer of 0 gives 1.
		return 1.0f - m_reloadWaitTimer / m_param.reloadTime;
	}

	/// <summary>
	/// 残弾数がなくなったかどうか.
	/// </summary>
	/// <returns>弾切れ</returns>
	public bool IsOutOfBullet()
	{
		return false;
	}
	
	/// <summary>
	/// 射撃可能状態かどうかのチェック.
	/// </summary>
	/// <returns>射撃可能状態かどうか.</returns>
	public bool CanShoot()
	{
		// 次の射撃まで呼吸を置く場合はfalse
		if (m_nextShootWaitTimer > 0.0f)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 発射位置グローバル座標の取得.
	/// </summary>
	/// <returns>発射グローバル座標.</returns>
	public Transform GetMuzzleLocator()
	{
		// Uses the index advanced after each shot; this needs at least one locator, or the array
		// access throws.
		return muzzleLocatorList[m_nextMuzzleLocatorIndex];
	}

	/// <summary>
	/// 武器のダメージ力と破壊力を算出.
	/// </summary>
	/// <param name="a_damage">ダメージ力(out)</param>
	/// <returns>武器のダメージ力と破壊力.</returns>
	public void CalcWeaponDamage(out int a_damage, out int a_impact)
	{
		// Rate is uniform between accuracy and 1. With accuracy 0.5, damage 100, endurance 30 and
		// a roll of 0.8, the results are 80 and 24; the int cast truncates.
		float rate = UnityEngine.Random.Range(m_param.accuracy, 1.0f);	// 命中率により倍率を設定
		a_damage = (int)(m_param.damage * rate);
		a_impact = (int)(m_param.enduranceDamage * rate);
	}

	/// <summary>
	/// 射撃後の処理.
	/// </summary>
	/// <returns>射撃後の処理.</returns>
	private void ConsumeBullet()
	{
		// 発射回数更新
		m_shootCount ++;

		{
			// 射撃間隔時間のリセット
			m_nextShootWaitTimer = m_param.firingSpeed;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns>初期化.</returns>
	protected virtual void Awake()
	{
		// Cached for Throw, which plays its sound at this position.
		m_transform = transform;
	}
	
	/// <summary>
	/// 開始.
	/// </summary>
	/// <returns>開始.</returns>
	protected virtual void Start()
	{
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	/// <returns>毎フレーム処理.</returns>
	protected virtual void Update()
	{
		if (m_weaponState != State.Active)
		{
			return;
		}

		// 次発射まで呼吸までの時間がある場合は更新
		if (m_nextShootWaitTimer > 0.0f)
		{
			// Clamped to exactly zero, so CanShoot passes again.
			m_nextShootWaitTimer -= BCR_TPS_Time.GetDeltaTime();
			if (m_nextShootWaitTimer <= 0.0f)
			{
				m_nextShootWaitTimer = 0.0f;
			}
		}
		
		// リロードまで呼吸までの時間がある場合は更新
		if (m_reloadWaitTimer > 0.0f)
		{
			m_reloadWaitTimer -= BCR_TPS_Time.GetDeltaTime();
			if (m_reloadWaitTimer <= 0.0f)
			{
				// The exposed bullet appears once the reload timer finishes.
				m_reloadWaitTimer = 0.0f;

				if (m_exposedBullet != null)
				{
					m_exposedBullet.SetActive(true);
				}
			}
		}
		
		// レーザーサイトの更新
		if (m_laserSight != null)
		{
			// デフォルトの一文の距離の設定
			float rayDistance = m_param.range;
			
			// Rayによる衝突チェック(レーザーサイト)
			Ray ray = new Ray(m_laserSight.transform.position, -m_laserSight.transform.forward);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, rayDistance, BCR_TPS_Camera.GetWorldCamera().cullingMask))
			{
				rayDistance = hit.distance;
			}

			// 更新
			m_laserSight.SetPosition(1, new Vector3(0.0f, 0.0f, -rayDistance));
		}

		// 薬莢生成のリクエストがある場合は処理
		if (m_isRequestCartridgeEffect)
		{
			// Counts down the cartridgeDelay set by _Shoot and emits one particle when it reaches
			// zero.
			m_cartridgeEffectDelayTimer -= BCR_TPS_Time.GetDeltaTime();
			if (m_cartridgeEffectDelayTimer <= 0.0f)
			{
				// リクエスト消去
				m_isRequestCartridgeEffect = false;
				m_cartridgeEffectDelayTimer = 0.0f;
				
				// 薬莢エフェクトの放出
				m_cartridge.Emit(1);
			}
		}
	}
	
	/// <summary>
	/// 非アクティブ化時処理.
	/// </summary>
	/// <returns>非アクティブ化時処理.</returns>
	private void OnDisable()
	{
		// 薬莢のエフェクトリクエストを破棄
		m_isRequestCartridgeEffect = false;
	}
}
