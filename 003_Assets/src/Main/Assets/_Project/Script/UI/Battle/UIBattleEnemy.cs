/*
 * Drives one enemy's attack-timing ring: the player taps to stop a filling gauge, and where it
 * stopped sets the enemy's chance to hit. The constructor finds every child object, label, sprite
 * and animation under the root by fixed paths indexed by the enums. InitShoot must run first,
 * because it sets the gauge and reload durations and the good and excellent lines. Setting
 * GaugeMoveFlag true then lets SetAttackTimer advance the gauge on each call. StopAttackTimer
 * freezes the gauge, the first tick past the gauge time resolves the shot once through
 * GetShootingResult, and after the reload time ResetAttackTimer idles the UI until the flag is set
 * again.
 */
using UnityEngine;

//タップ撃ち-演出連動UI(Mecanim対応版):UI挙動定義クラス(敵撃ち)
public class UIBattleEnemy
{
	/// <summary>
	/// Fill range of the moving progress sprite; SetShotGage maps progress 0..1 onto it, so
	/// progress 0.5 gives a fill of 0.52.
	/// </summary>
	private const float									SHOT_GAGE_BLUE_MAX = 0.875f;
	private const float									SHOT_GAGE_BLUE_MIN = 0.165f;
	/// <summary>
	/// Fill range shared by the two threshold sprites; an input of 0.6 gives 0.13 + 0.705 × 0.6 =
	/// 0.553.
	/// </summary>
	private const float									SHOT_GAGE_MAX = 0.835f;
	private const float									SHOT_GAGE_MIN = 0.13f;
	/// <summary>
	/// Z rotation of the ball pivot at full progress; zero progress gives ROT_MIN, and progress 0.5
	/// gives -185.5.
	/// </summary>
	private const float									SHOT_GAGE_ROT_MAX = -311f;
	private const float									SHOT_GAGE_ROT_MIN = -60f;

	/// <summary>
	/// Indexes m_GameObjects; each value must match the position of its path in GameObjectPath, and
	/// MAX sets both the array length and the constructor's loop count.
	/// </summary>
	public enum eGameObject
	{
		BALL_CENTER = 0,
		LIGHT,
		GAUGE_WHITE,
		CRIME_COEFFICIENT,
		THREAT_JUDGEMENT,
		DESTORY,
		MAX,
	}
	/// <summary>
	/// Paths are relative to the root and listed in eGameObject order; a path that Transform.Find
	/// cannot resolve makes the constructor throw.
	/// </summary>
	private static readonly string[]					GameObjectPath =
	new string[]{
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerRing/Ligthball_RotateCenter",//BALL_CENTER,
		"UiBattle_EnemyAttackTiming/EnemyTimingLight/EnemyLight_01",//LIGHT,
		"UiBattle_EnemyAttackTiming/EnemyTimingLight/AttackTimerW",//GAUGE_WHITE,
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerBase/EnmCrimeCoefficient",//CRIME_COEFFICIENT,
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerBase/EnmThreatJudgement",//THREAT_JUDGEMENT,
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/EnemyAttackTimingFont/EnmDestroy"//DESTORY,
	};
	private GameObject[] 								m_GameObjects;

	/// <summary>
	/// Indexes m_Labels in LabelPath order.
	/// </summary>
	public enum eLabel
	{
		ACCURACY = 0,
		CRIME_COEFFICIENT_SHOT,
		MAX,
	}
	private static readonly string[] 					LabelPath = 
	new string[]{
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/EnemyAttackTimingFont/ShotsCount_lbl",	//ACCURACY
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/EnemyAttackTimingFont/CrimeCoefficientCount_lbl"	//CRIME_COEFFICIENT_SHOT
	};
	private UILabel[] 									m_Labels;

	/// <summary>
	/// Indexes m_Sprites by position in SpritePath, not by matching names.
	/// </summary>
	public enum eSprite
	{
		SHOT_GAGE = 0,
		EVADE_GAGE,
		PERFECT_EVADE_GAGE,
		BASE_COLOR,
		MAX,
	}
	private static readonly string[] 					SpritePath = 
	new string[]{
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerRing/PerfectEvade",	//SHOT_GAGE
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerRing/Evade",	//EVADE_GAGE
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerRing/AttackTimer",	//PERFECT_EVADE_GAGE
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base/HitTimerBase_color",	//BASE_COLOR
	};
	private UISprite[] 									m_Sprites;
	
	/// <summary>
	/// Indexes both m_Animations and m_ActiveAnimations, so one slot holds the clip host and its
	/// currently playing handle.
	/// </summary>
	public enum eAnimation
	{
		LIGHT = 0,
		BASE = 1,
		MAX,
	}
	private static readonly string[]					AnimationPath =
	new string[]{
		"UiBattle_EnemyAttackTiming/EnemyTimingLight",//LIGHT,
		"UiBattle_EnemyAttackTiming/UiBattle_EnemyAttTiming_base",//BASE,
	};
	private Animation[]									m_Animations;
	/// <summary>
	/// Handles of the animations now playing, or null when none is; the finish callbacks and
	/// ShotUIActive false clear them.
	/// </summary>
	private ActiveAnimation[]							m_ActiveAnimations;

	public GameObject			RootObject	{ get; private set; }
	/// <summary>
	/// Setting this true starts a shot, because SetAttackTimer and StopAttackTimer do nothing while
	/// it is false; ResetAttackTimer sets the field back to false without playing anything.
	/// </summary>
	public bool		GaugeMoveFlag
	{
		get
		{
			return m_gaugeMoveFlag;
		}
		set
		{
			m_gaugeMoveFlag = value;
			
			if( value )
			{
				PlayAppearAnimation();
			}
		}
	}
	public Vector3 								LocalPosition
	{set{RootObject.transform.localPosition = value;}get{return RootObject.transform.localPosition;}}
	public Vector3 								Position
	{set{RootObject.transform.position = value;}get{return RootObject.transform.position;}}

	/// <summary>
	/// Showing plays the appear animation. Hiding finishes any tracked animation and clears its
	/// slot; if a light animation was tracked, it also resets the base position and hides the light
	/// and white gauge before deactivating the root.
	/// </summary>
	public bool									ShotUIActive
	{
		set
		{
			if( value )
			{
				//アクティブ化
				RootObject.SetActive( value );
				PlayAppearAnimation();
			}
			else
			{
				if( m_ActiveAnimations[(int)eAnimation.BASE] != null )
				{
					m_ActiveAnimations[(int)eAnimation.BASE].Finish();
					m_ActiveAnimations[(int)eAnimation.BASE] = null;
				}
				if( m_ActiveAnimations[(int)eAnimation.LIGHT] != null )
				{
					m_Animations[(int)eAnimation.BASE].transform.localPosition = Vector3.zero;
					m_GameObjects[(int)eGameObject.LIGHT].SetActive( false );
					m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive( false );
					m_ActiveAnimations[(int)eAnimation.LIGHT].Finish();
					m_ActiveAnimations[(int)eAnimation.LIGHT] = null;
				}
				
				RootObject.SetActive( value );
			}
		}
		get
		{
			// activeInHierarchy is also false when a parent is inactive, even if the root itself
			// is active.
			return	RootObject.activeInHierarchy;
		}
	}

	private BCR_TPS_Enemy									m_Enemy;
	public BCR_TPS_Enemy										Enemy
	{
		get { return m_Enemy; }
		set { m_Enemy = value; }
	}

	/// <summary>
	/// Seconds since the shot began, summed by SetAttackTimer.
	/// </summary>
	private float										m_AttackTimer;
	private float										m_ReloadTimeMax;
	/// <summary>
	/// Counts only after m_AttackTimer passes m_gaugeTime; once it passes m_ReloadTimeMax, the shot
	/// is reset.
	/// </summary>
	private float										m_ReloadTimer;
	/// <summary>
	/// Value of m_AttackTimer when the tap stopped the gauge. ResetAttackTimer sets it to -100, so
	/// a shot with no tap gives a negative ratio and counts as non-dodge.
	/// </summary>
	private float										m_StopTime;
	private float										m_gaugeTime;
	private bool										m_gaugeMoveFlag;
	private bool										m_endFlag;
	private bool										m_buttonFlag;
	/// <summary>
	/// Stop ratios at or above this line are a normal dodge, and those at or above m_excellentLine
	/// a perfect dodge; both lines are 1 minus the orange and red sizes.
	/// </summary>
	private float										m_goodLine;
	private float										m_excellentLine;
	private bool										m_calculatedFlag;
	private bool										m_ApppearFlag;
	/// <summary>
	/// Counts the finish callbacks of the result animations, so cleanup waits for the second of the
	/// pair.
	/// </summary>
	private int											m_animCount;

	public void SetCrimeCoefficient( float i_CrimeCoefficient, int i_Base )
	{
		// A positive coefficient shows its value with one decimal; zero or negative shows the
		// threat judgement and destroy objects instead, with an empty label.
		if( 0 < i_CrimeCoefficient )
		{
			//判定済み
			m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive( true );
			m_GameObjects[(int)eGameObject.THREAT_JUDGEMENT].SetActive( false );
			m_GameObjects[(int)eGameObject.DESTORY].SetActive( false );
			m_Labels[(int)eLabel.CRIME_COEFFICIENT_SHOT].text = i_CrimeCoefficient.ToString("F1");
			m_Labels[(int)eLabel.CRIME_COEFFICIENT_SHOT].enabled = true;
		}
		else
		{
			//未判定
			m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive( false );
			m_GameObjects[(int)eGameObject.THREAT_JUDGEMENT].SetActive( true );
			m_GameObjects[(int)eGameObject.DESTORY].SetActive( true );
			m_Labels[(int)eLabel.CRIME_COEFFICIENT_SHOT].text = string.Empty;
			m_Labels[(int)eLabel.CRIME_COEFFICIENT_SHOT].enabled = true;
		}
	}

	public void SetAccuracy( float i_Accuracy )
	{
		m_Labels[(int)eLabel.ACCURACY].text = i_Accuracy.ToString("F1");
		m_Labels[(int)eLabel.ACCURACY].enabled = true;
	}

	/// <summary>
	/// True once SetAccuracy has run after InitShoot, which disables the label.
	/// </summary>
	public bool IsDispCrimeCoefficientAccuracy()
	{
		return m_Labels[(int)eLabel.ACCURACY].enabled;
	}

	/// <summary>
	/// Stores the thresholds and sizes the three ring sprites. With InitShoot's values (0, 0.6,
	/// 0.05), m_goodLine is 0.4 and m_excellentLine is 0.95, so a stop at 50% of the gauge is a
	/// normal dodge and a stop at 97% is perfect. Mathf.Lerp clamps its t, so inputs outside 0..1
	/// pin to the ends.
	/// </summary>
	public void SetShotGage( float i_Blue, float i_Orange, float i_Red )
	{
		m_goodLine = 1.0f - i_Orange;
		m_excellentLine = 1.0f - i_Red;
		m_Sprites[(int)eSprite.SHOT_GAGE].fillAmount = Mathf.Lerp( SHOT_GAGE_BLUE_MIN, SHOT_GAGE_BLUE_MAX, i_Blue );
		m_Sprites[(int)eSprite.EVADE_GAGE].fillAmount = Mathf.Lerp( SHOT_GAGE_MIN, SHOT_GAGE_MAX, i_Orange );
		m_Sprites[(int)eSprite.PERFECT_EVADE_GAGE].fillAmount = Mathf.Lerp( SHOT_GAGE_MIN, SHOT_GAGE_MAX, i_Red );
		m_GameObjects[(int)eGameObject.BALL_CENTER].transform.localRotation = Quaternion.Euler( 0, 0, Mathf.Lerp( SHOT_GAGE_ROT_MIN, SHOT_GAGE_ROT_MAX, i_Blue) );
	}

	/// <summary>
	/// Moves only the progress sprite and the ball and leaves the thresholds as they are; progress
	/// above 1 stays at full.
	/// </summary>
	public void SetShotGage( float i_Blue )
	{
		m_Sprites[(int)eSprite.SHOT_GAGE].fillAmount = Mathf.Lerp( SHOT_GAGE_BLUE_MIN, SHOT_GAGE_BLUE_MAX, i_Blue );
		m_GameObjects[(int)eGameObject.BALL_CENTER].transform.localRotation = Quaternion.Euler( 0, 0, Mathf.Lerp( SHOT_GAGE_ROT_MIN, SHOT_GAGE_ROT_MAX, i_Blue) );
	}

	/// <summary>
	/// Called with the elapsed seconds on each tick. m_Enemy must carry a BCR_TPS_EnemySoldier
	/// component.
	/// </summary>
	public void SetAttackTimer( float i_Time )
	{
		if( !m_gaugeMoveFlag )
		{
			return;
		}

		m_Enemy.GetComponent<BCR_TPS_EnemySoldier>().ChangeGunStay();

		m_AttackTimer += i_Time;

		// The first tick past the gauge time resolves the shot, and m_endFlag stops it from
		// running again; the reload timer starts counting from here.
		if( m_AttackTimer > m_gaugeTime )
		{
			if( !m_endFlag )
			{
				GetShootingResult();
				m_endFlag = true;
			}
			m_ReloadTimer += i_Time;
		}

		// After a tap the gauge holds its stopped position. Otherwise progress is m_AttackTimer /
		// m_gaugeTime, so 0.75 s of a 1.5 s gauge draws at 0.5.
		if( !m_buttonFlag )
		{
			//戻るまで移動無し
			SetShotGage( (m_AttackTimer / m_gaugeTime) );
		}

		// Once the reload time has passed after the gauge end, all shot state is cleared and
		// GaugeMoveFlag becomes false.
		if( m_ReloadTimer > m_ReloadTimeMax )
		{
			ResetAttackTimer();
		}
	}

	public void StopAttackTimer()
	{
		if( !m_gaugeMoveFlag )
		{
			return;
		}

		// Only the first tap counts, so m_StopTime keeps the earliest stop.
		if( m_buttonFlag )
		{
			//すでに止まっている
			return;
		}

		m_buttonFlag = true;
		m_StopTime = m_AttackTimer;
	}

	/// <summary>
	/// Resolves the enemy's shot at most once per reset and returns true when the player took
	/// damage. It returns false without changes if the shot is already calculated, if the gauge is
	/// not moving, or if the manager or player is null.
	/// </summary>
	public bool GetShootingResult()
	{
		if( m_calculatedFlag )
		{
			return false;
		}
		if( !m_gaugeMoveFlag )
		{
			return false;
		}

		bool isSuccess = false;

		BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
		BCR_TPS_Player player = manager.GetPlayer();

		if( manager == null )
		{
			return	isSuccess;
		}
		if( player == null )
		{
			return	isSuccess;
		}

		// Stop position as a fraction of the gauge; a tap after the gauge end, or below
		// m_goodLine, picks the non-dodge value.
		float limit = m_StopTime/m_gaugeTime;

		int eva = 0;
		if( m_StopTime > m_gaugeTime || limit < m_goodLine )
		{
			eva = m_Enemy.getNonDodge();
		}else if( limit < m_excellentLine )
		{
			eva = m_Enemy.getNormalDodge();
		}else{
			eva = m_Enemy.getPerfectDodge();
		}

		// Gives 1 to 100, since the integer Range excludes its max. The player is hit when the
		// roll is below eva, so eva 30 hits on 1..29, a 29% chance, and eva 1 or less never hits.
		int	rand = UnityEngine.Random.Range( 0, 100 ) + 1;
		if( rand < eva )
		{
			player.Damage( player.getEnemyAttackPower(m_Enemy as BCR_TPS_EnemySoldier) );

			isSuccess = true;
		}

		// The enemy's attack action starts whether or not the player was hit.
		m_Enemy.GetComponent<BCR_TPS_EnemySoldier>().StartActionAttack(1);


		// Set before the animations start, so a repeated call cannot roll again.
		m_calculatedFlag = true;

		// Both result animations report to the same handler; a zero count makes the handler skip
		// the first finish and clean up on the second.
		m_animCount = 0;
		m_Sprites[(int)eSprite.BASE_COLOR].enabled = true;

		// A hit plays light clip 02 and time clip 03 with OnFinishedFailed; a miss plays light
		// clip 01 and time clip 02 with OnFinishedSuccess.
		if( isSuccess )
		{
			m_GameObjects[(int)eGameObject.LIGHT].SetActive(true);
			m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive(true);
			
			//ターゲットタップ許可を戻すアニメーションを再生する
			Animation lightAnimation =  m_Animations[(int)eAnimation.LIGHT];
			m_ActiveAnimations[(int)eAnimation.LIGHT] = ActiveAnimation.Play( lightAnimation, "Battle_Enemy_attack_light_02", AnimationOrTween.Direction.Forward );
			EventDelegate.Set( m_ActiveAnimations[(int)eAnimation.LIGHT].onFinished, OnFinishedFailed );

			Animation baseAnimation =  m_Animations[(int)eAnimation.BASE];
			m_ActiveAnimations[(int)eAnimation.BASE] = ActiveAnimation.Play( baseAnimation, "Battle_Enemy_attack_time_03", AnimationOrTween.Direction.Forward );
			EventDelegate.Set( m_ActiveAnimations[(int)eAnimation.BASE].onFinished, OnFinishedFailed );

		}
		else
		{
			m_GameObjects[(int)eGameObject.LIGHT].SetActive(true);
			m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive(true);

			//ターゲットタップ許可を戻すアニメーションを再生する
			Animation lightAnimation =  m_Animations[(int)eAnimation.LIGHT];
			m_ActiveAnimations[(int)eAnimation.LIGHT] = ActiveAnimation.Play( lightAnimation, "Battle_Enemy_attack_light_01", AnimationOrTween.Direction.Forward );
			EventDelegate.Set( m_ActiveAnimations[(int)eAnimation.LIGHT].onFinished, OnFinishedSuccess );

			Animation baseAnimation =  m_Animations[(int)eAnimation.BASE];
			m_ActiveAnimations[(int)eAnimation.BASE] = ActiveAnimation.Play( baseAnimation, "Battle_Enemy_attack_time_02", AnimationOrTween.Direction.Forward );
			EventDelegate.Set( m_ActiveAnimations[(int)eAnimation.BASE].onFinished, OnFinishedSuccess );
		}

		return isSuccess;
	}

	/// <summary>
	/// Clears every per-shot timer and flag and empties the gauge. Clearing m_ApppearFlag lets the
	/// appear animation play again the next time GaugeMoveFlag is set true.
	/// </summary>
	public void ResetAttackTimer()
	{
		m_ReloadTimer = 0;
		m_AttackTimer = 0;
		m_StopTime = -100f;
		m_gaugeMoveFlag = false;
		m_buttonFlag = false;
		m_endFlag = false;
		m_calculatedFlag = false;
		m_ApppearFlag = false;

		SetShotGage( 0.0f );
	}

	/// <summary>
	/// Prepares a new shot: it shows the UI, hides both labels, resets state, then sets thresholds
	/// and durations. i_gaugeTime divides both the gauge progress and the stop ratio, so it must be
	/// greater than zero.
	/// </summary>
	public void InitShoot( float i_gaugeTime, float i_reloadTime )
	{
		ShotUIActive = true;
		m_GameObjects[(int)eGameObject.CRIME_COEFFICIENT].SetActive(true);
		m_GameObjects[(int)eGameObject.THREAT_JUDGEMENT].SetActive(false);
		m_GameObjects[(int)eGameObject.DESTORY].SetActive(false);
		m_Labels[(int)eLabel.CRIME_COEFFICIENT_SHOT].enabled = false;
		m_Labels[(int)eLabel.ACCURACY].enabled = false;
		// ShotUIActive above may already have played the appear animation; this reset clears
		// m_ApppearFlag, so setting GaugeMoveFlag true plays it again.
		ResetAttackTimer();
		SetShotGage( 0.0f, 0.6f, 0.05f );
		m_gaugeTime = i_gaugeTime;
		m_ReloadTimeMax = i_reloadTime;
	}

	/// <summary>
	/// True only while the gauge runs, has not been stopped by a tap and has not passed its end.
	/// </summary>
	public bool IsMoveGauge()
	{
		if( m_gaugeMoveFlag && !m_buttonFlag && !m_endFlag )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Finish callback of the appear animation; it only frees the base slot.
	/// </summary>
	public void OnFinishedStart()
	{
		m_ActiveAnimations[(int)eAnimation.BASE] = null;
	}

	/// <summary>
	/// Handler for the hit animations; the cleanup runs on the second call after GetShootingResult.
	/// </summary>
	public void OnFinishedFailed()
	{
		if( m_animCount <= 0 )
		{
			m_animCount++;
			return;
		}
		m_GameObjects[(int)eGameObject.LIGHT].SetActive(false);
		m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive(false);
		m_ActiveAnimations[(int)eAnimation.BASE] = null;
		m_ActiveAnimations[(int)eAnimation.LIGHT] = null;
	}
	
	/// <summary>
	/// Handler for the miss animations; it also puts the base object back at its local origin
	/// before hiding the light objects.
	/// </summary>
	public void OnFinishedSuccess()
	{
		if( m_animCount <= 0 )
		{
			m_animCount++;
			return;
		}
		m_Animations[(int)eAnimation.BASE].transform.localPosition = Vector3.zero;
		m_GameObjects[(int)eGameObject.LIGHT].SetActive(false);
		m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive(false);
		m_ActiveAnimations[(int)eAnimation.BASE] = null;
		m_ActiveAnimations[(int)eAnimation.LIGHT] = null;
	}
	
	/// <summary>
	/// Plays the appear clip at most once between resets, guarded by m_ApppearFlag; both
	/// GaugeMoveFlag and ShotUIActive call it.
	/// </summary>
	public void PlayAppearAnimation()
	{
		if( m_ApppearFlag )
		{
			return;
		}

		m_Sprites[(int)eSprite.BASE_COLOR].enabled = true;
		
		//ターゲットタップ許可を戻すアニメーションを再生する
		Animation baseAnimation =  m_Animations[(int)eAnimation.BASE];
		m_ActiveAnimations[(int)eAnimation.BASE] = ActiveAnimation.Play( baseAnimation, "Battle_Enemy_attack_time_01", AnimationOrTween.Direction.Forward );
		EventDelegate.Set( m_ActiveAnimations[(int)eAnimation.BASE].onFinished, OnFinishedStart );
		
		m_ApppearFlag = true;
	}

	//コンストラクタ(デフォルト
	private UIBattleEnemy(){}

	//コンストラクタ
	public UIBattleEnemy( GameObject i_RootObject )
	{
		// Each lookup loop runs up to its enum's MAX, so each path array needs at least that many
		// entries, in enum order.
		RootObject = i_RootObject;

		//オブジェクト群
		m_GameObjects = new GameObject[(int)eGameObject.MAX];
		for( int s_Index = 0; s_Index < (int)eGameObject.MAX; ++s_Index )
		{
			m_GameObjects[s_Index] = RootObject.transform.Find( GameObjectPath[s_Index] ).gameObject;
		}
		//ラベル群
		m_Labels = new UILabel[(int)eLabel.MAX];
		for( int s_Index = 0; s_Index < (int)eLabel.MAX; ++s_Index )
		{
			m_Labels[s_Index] = RootObject.transform.Find( LabelPath[s_Index] ).GetComponent<UILabel>();
		}
		//スプライト群
		m_Sprites = new UISprite[(int)eSprite.MAX];
		for( int s_Index = 0; s_Index < (int)eSprite.MAX; ++s_Index )
		{
			m_Sprites[s_Index] = RootObject.transform.Find( SpritePath[s_Index] ).GetComponent<UISprite>();
		}
		
		m_Animations = new Animation[(int)eAnimation.MAX];
		m_ActiveAnimations = new ActiveAnimation[(int)eAnimation.MAX];
		for ( int i_Index = 0; i_Index < (int)eAnimation.MAX; i_Index++ )
		{
			//アニメーター取得
			m_Animations[i_Index] = RootObject.transform.Find( AnimationPath[i_Index] ).animation;
			// Autoplay is off, so clips run only when started through ActiveAnimation.Play.
			m_Animations[i_Index].playAutomatically = false;
		}

		//覗き込みキャンセル中のヒットマーク非表示
		m_GameObjects[(int)eGameObject.LIGHT].SetActive( false );
		m_GameObjects[(int)eGameObject.GAUGE_WHITE].SetActive( false );

		//点滅アニメ再生切り替え
		m_Sprites[(int)eSprite.BASE_COLOR].enabled	= false;
		
		// The root starts far from the world origin until the caller positions it.
		Position = new Vector3( 5000f, 5000f, 0 );
	}
}
