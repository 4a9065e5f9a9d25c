/*
 * Abstract base for enemies that holds battle stats (hit, dodge, crime coefficient, negotiation,
 * personality), scan progress and two pause flags. SetupPSY loads the stats from an enemy
 * parameter record and the current area's stress. Activate resets the pause and scan state and
 * then calls calcParameter, which reads m_hit and m_dodge, so SetupPSY needs to run first for
 * those rates to reflect the enemy. Scanning runs as setStartScan followed by updateScanTime every
 * frame until setScaned fires. Subclasses supply getEnemyParam, getManager and IsAttackable, whose
 * base versions return null or false.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class BCR_TPS_Enemy : BCR_TPS_Target {
	private string m_enemyName;
	private bool m_isSystemPause;
	private bool m_isPause;
	private bool m_isTargetOn;

	private bool m_startScan;
	private bool m_scaned;
	private float m_scanTime;
	private int m_initCrimeCoefficient;
	private int m_currentCrimeCoefficient;
	private int m_currentNegotiation;
	private int m_maxNegotiation;
	private int m_mentalPower;
	private PSY_FPS_BattleCoefCalc.ePersonality m_personality;
	private int m_hit;
	private int m_dodge;
	/// <summary>
	/// Cached hit probabilities for each of the three avoidance types, written only by
	/// calcParameter.
	/// </summary>
	private int m_hitNonDodge;
	private int m_hitNormalDodge;
	private int m_hitPerfectDodge;
	private bool m_decomposer;
	/// <summary>
	/// Written by calcParameter; protected so subclasses can adjust it, and getTakeHitRate is
	/// virtual.
	/// </summary>
	protected int m_takeHitRate;

	public int getMentalPower()
	{
		return m_mentalPower;
	}

	/// <summary>
	/// 性格値を取得する
	/// </summary>
	/// <returns></returns>
	public PSY_FPS_BattleCoefCalc.ePersonality getPersonality()
	{
		return m_personality;
	}

	public int getMaxNegotiation()
	{
		return m_maxNegotiation;
	}

	public int getCurrentNegotiation()
	{
		return m_currentNegotiation;
	}

	/// <summary>
	/// 交渉値の加算を行う
	/// </summary>
	/// <param name="in_add"></param>
	/// <returns></returns>
	public int addNegotiation(int in_add)
	{
		// The sum is not clamped to m_maxNegotiation or to zero, so callers compare against
		// getMaxNegotiation themselves.
		m_currentNegotiation += in_add;
		return m_currentNegotiation;
	}

	/// <summary>
	/// 攻撃力を取得する
	/// </summary>
	/// <returns></returns>
	public int getAttackPower()
	{
		// Returns 0 when the subclass supplies no parameter record, which is the base
		// getEnemyParam behaviour.
		if (this.getEnemyParam() != null)
		{
			return this.getEnemyParam().attack;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// 命中力を取得する
	/// </summary>
	public int getHit()
	{
		return m_hit;
	}

	/// <summary>
	/// 回避力を取得する
	/// </summary>
	public int getDodge()
	{
		return m_dodge;
	}

	/// <summary>
	/// 計算後の回避なしの銃撃による命中確率を取得する
	/// </summary>
	/// <returns>回避なしの被弾確率</returns>
	public int getNonDodge()
	{
		return m_hitNonDodge;
	}

	/// <summary>
	/// 計算後の通常回避の銃撃による命中確率を取得する
	/// </summary>
	/// <returns>通常回避の被弾確率</returns>
	public int getNormalDodge()
	{
		return m_hitNormalDodge;
	}

	/// <summary>
	/// 計算後の完全回避による命中確率を取得する
	/// </summary>
	/// <returns>完全回避の被弾確率</returns>
	public int getPerfectDodge()
	{
		return m_hitPerfectDodge;
	}

	/// <summary>
	/// PLAYERによる銃撃に対する命中確率を取得する
	/// </summary>
	/// <returns>PLAYERによる銃撃に対する命中確率</returns>
	public virtual int getTakeHitRate()
	{
		return m_takeHitRate;
	}

	/// <summary>
	/// 潜在犯係数の加算
	/// </summary>
	/// <param name="in_add"></param>
	/// <returns></returns>
	public int addCurrentCrimeCoefficent(int in_add) 
	{
		// Unlike getAttackPower, this needs getEnemyParam to be non-null. The result is clamped to
		// the record's range: with current 80, add 50 and max 100 the value becomes 100; with add
		// -200 and min 0 it becomes 0.
		int tmpSet = m_currentCrimeCoefficient + in_add;
		m_currentCrimeCoefficient = (tmpSet < this.getEnemyParam().minCrimeCoefficient) ? this.getEnemyParam().minCrimeCoefficient : ((tmpSet > this.getEnemyParam().maxCrimeCoefficient) ? this.getEnemyParam().maxCrimeCoefficient : tmpSet);
		return m_currentCrimeCoefficient;
	}

	/// <summary>
	/// 潜在犯係数の取得
	/// </summary>
	/// <returns></returns>
	public int getCurrentCrimeCoefficent()
	{
		// Decomposer enemies always report 0. SetupPSY zeroes the stored value, but
		// addCurrentCrimeCoefficent can raise it again later, so this check is what keeps the
		// reported value at 0.
		if (m_decomposer)
		{
			return 0;
		}
		else
		{
			return m_currentCrimeCoefficient;
		}
	}

	public void calcParameter()
	{
		// バトル計算
		BCR_TPS_Manager tmpManager = BCR_TPS_Manager.s_instance;
		BCR_TPS_Player tmpPlayer = tmpManager.GetPlayer();
		int tmpPlayerMentalCoef = tmpPlayer.getMentalCoefficient();
		int tmpPlayerBodyCoef = tmpPlayer.getBodyCoefficient();

		// 回避なしのプレイヤー命中率
		m_hitNonDodge = PSY_FPS_BattleCoefCalc.CalcEnemyShootingHitRate(PSY_FPS_BattleCoefCalc.eAvoidanceType.Non, m_hit, tmpPlayerBodyCoef);
		// 通常回避のプレイヤー命中率
		m_hitNormalDodge = PSY_FPS_BattleCoefCalc.CalcEnemyShootingHitRate(PSY_FPS_BattleCoefCalc.eAvoidanceType.Normal, m_hit, tmpPlayerBodyCoef);
		// 完全回避のプレイヤー命中率
		m_hitPerfectDodge = PSY_FPS_BattleCoefCalc.CalcEnemyShootingHitRate(PSY_FPS_BattleCoefCalc.eAvoidanceType.Perfect, m_hit, tmpPlayerBodyCoef);

		// プレイヤーの銃撃による敵命中率
		m_takeHitRate = PSY_FPS_BattleCoefCalc.CalcPlayerShootingHitRate(tmpPlayerMentalCoef, m_dodge);
	}

	public void setScaned()
	{
		m_scaned = true;
	}

	public bool isScaned()
	{
		return m_scaned;
	}

	public void setStartScan()
	{
		m_startScan = true;
		// The countdown starts from the manager's configured scan time, so getManager must be
		// overridden to return a manager.
		m_scanTime = getManager().getScanTime();
	}

	public bool isStartScan()
	{
		return m_startScan;
	}

	public void stopScan()
	{
		m_startScan = false;
	}

	public void updateScanTime()
	{
		// Does nothing when no scan is running or the scan has already completed.
		if (!m_startScan || m_scaned)
		{
			return;
		}
		else if(!IsAttackable())
		{
			m_startScan = false;
			m_scaned = false;
			m_scanTime = getManager().getScanTime();
			return;
		}

		float dt = BCR_TPS_Time.GetDeltaTime();
		m_scanTime -= dt;

		// Once set, m_scaned stays true until Activate clears it, and the early return above then
		// stops further countdown.
		if (m_scanTime <= 0.0f)
		{
			setScaned();
		}
	}

	public float getScanRatio()
	{
		if (m_scaned)
		{
			return 100.0f;
		}

		// Converts remaining time into percent done. With a scan time of 2.0 and 0.5 left, ratio
		// is 0.25 and the result is 75. The clamp keeps the result within 0 to 100.
		float ratio = Mathf.Clamp(m_scanTime / getManager().getScanTime(), 0.0f, 1.0f);

		return (1.0f - ratio) * 100.0f;
	}

	public void SetupPSY(BCR_List_TPS_Enemy a_enemyParam)
	{
		m_initCrimeCoefficient = a_enemyParam.initCrimeCoefficient;
		m_hit = a_enemyParam.hit;
		m_dodge = a_enemyParam.dodge;

		AreaData tmpArea = Singleton<MissionDataManager>.Instance.GetAreaDataFromAreaId(BCR_TPS_Database.GetAreaId());
		// Falls back to an area stress of 1 when no area data matches the current area id.
		if (tmpArea == null)
		{
			tmpArea = new AreaData();
			tmpArea.AreaStress = 1;
		}

		m_currentCrimeCoefficient = PSY_FPS_BattleCoefCalc.CalcEnemyCrimeCoef(a_enemyParam.initCrimeCoefficient, a_enemyParam.maxCrimeCoefficient, tmpArea.AreaStress);

		// Decomposer enemies start with a crime coefficient of 0, overriding the value computed
		// from area stress.
		m_decomposer = (a_enemyParam.decomposerFlag != 0) ? true : false;
		if (m_decomposer)
		{
			m_currentCrimeCoefficient = 0;
		}

		m_mentalPower = a_enemyParam.sprit;
		// 性格値の取得
		m_personality = (PSY_FPS_BattleCoefCalc.ePersonality)a_enemyParam.character;
		m_currentNegotiation = 0;
		// Negotiation starts at 0 on each setup; the maximum comes from the record.
		m_maxNegotiation = a_enemyParam.negotiation;
	}

	protected override void Start()
	{
		base.Start();
	}

	public string GetEnemyName()
	{
		return m_enemyName;
	}

	public string GetEnemyUnitName()
	{
		// Falls back to the name given to Activate when there is no parameter record.
		var a_enemyData = getEnemyParam();
		if(a_enemyData != null)
		{
			return a_enemyData.unitName;
		}
		else
		{
			return GetEnemyName();
		}
	}

	public virtual void Activate(string a_enemyName, BCR_TPS_PathNode a_node)
	{
		// Clears both pause flags and the scan progress, turns target-on back on, then recomputes
		// the hit rates against the current player.
		m_enemyName = a_enemyName;
		m_isSystemPause = false;
		m_isPause = false;
		m_isTargetOn = true;

		m_startScan = false;
		m_scaned = false;
		m_scanTime = getManager().getScanTime();

		// バトル計算
		calcParameter();
	}

	public virtual void Exit() { }

	public bool IsPause()
	{
		// The enemy counts as paused while either the gameplay pause or the system pause is set.
		return (m_isSystemPause || m_isPause);
	}

	public bool IsTargetOnPause()
	{
		return m_isTargetOn;
	}

	public void Pause(bool a_isPause, bool a_isTargetOn = false)
	{
		// a_isTargetOn defaults to false, so a plain Pause(true) also turns target-on off. OnPause
		// receives the combined state, so clearing this flag while the system pause is set still
		// passes true.
		m_isPause = a_isPause;
		m_isTargetOn = a_isTargetOn;
		OnPause(IsPause());
	}

	public void SystemPause(bool a_isPause)
	{
		m_isSystemPause = a_isPause;
		OnPause(IsPause());
	}

	public int CalcVehicleDamage(int a_damage, int a_impact)
	{
		// Lower impact divides damage more: 10 damage at impact 20 becomes 2, at impact 60 becomes
		// 5, and at impact 75 or more stays 10. Results at or below 0 become 1, so 3 damage at
		// impact 10 gives 0.6, truncated to 0, then raised to 1.
		if (a_impact < 25) {
			a_damage = (int)(a_damage / 5.0f);
		} else if (a_impact < 50) {
			a_damage = (int)(a_damage / 3.0f);
		} else if (a_impact < 75) {
			a_damage = (int)(a_damage / 2.0f);
		}
		if (a_damage <= 0) {
			a_damage = 1;
		}

		return a_damage;
	}

	/// <summary>
	/// The base returns null, which getAttackPower and GetEnemyUnitName treat as "no record";
	/// subclasses return their own record.
	/// </summary>
	public virtual BCR_List_TPS_Enemy getEnemyParam() { return null; }

	// AI用の関数
	public virtual void Attack(int a_weaponId) {}
	public virtual void SetAttackPattern(int a_attackPatternIdx) {}
	public virtual Vector3 GetLastDamagePoint() { return GetLockOnPosition(); } // for AI
	public virtual void MoveForward() {}
	public virtual void PlayAnimation(string a_animName) {}

	public virtual BCR_TPS_Player getAttackTarget() { return null; }
	protected virtual void OnPause(bool a_isPause) {}

	public virtual BCR_TPS_Manager getManager() { return null; }

	/// <summary>
	/// The base reports not attackable, so updateScanTime cancels scans every frame unless a
	/// subclass overrides this.
	/// </summary>
	public virtual bool IsAttackable() { return false; }

	public abstract int GetMaxLife();
	public abstract int GetLife();
	
	public abstract bool IsReady();
	public abstract bool IsActive();
	public abstract bool IsDead();
	public abstract bool IsDeadPause();

	public abstract void Setup(BCR_List_TPS_Enemy a_enemyParam);

	public abstract bool IsBoss();
}
