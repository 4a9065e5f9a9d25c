/*
 * Static formulas that turn player and enemy stats into battle numbers: hit chances in percent,
 * damage, crime coefficient changes, and negotiation odds read from a fixed table. Several scale a
 * base value by (100 + one stat) / (100 + the other), counting negative stats as 0. Results are
 * integers, clamped to a range or kept at least 1.
 */
using UnityEngine;

/// <summary>
/// バトルの係数計算.
/// 命中率(%)、ダメージ、犯罪係数の変化、交渉の成功率などを、プレイヤーと敵のパラメータから求める.
/// </summary>
public static class PSY_FPS_BattleCoefCalc
{
	/// <summary>
	/// 敵の性格(BCR_List_TPS_Enemy.character).
	/// </summary>
	public enum ePersonality
	{
		eNormal,		// 普通
		eTimid,			// 臆病
		eViolent,		// 凶暴
		eCalm,			// 冷静
		eUnstable,		// 不安定
	}

	/// <summary>
	/// 交渉の種類.
	/// </summary>
	public enum eNegotiationType
	{
		Caveat,			// 注意
		Persuasion,		// 説得
		Reproach,		// 説教
	}

	/// <summary>
	/// プレイヤーの防弾チョッキ.
	/// </summary>
	public enum eBulletproofVest
	{
		eBullet_None,	// 無し
		eBullet_Half,	// ダメージ半減
	}

	/// <summary>
	/// プレイヤーの回避.
	/// </summary>
	public enum eAvoidanceType
	{
		Non,			// 回避なし
		Normal,			// 通常回避
		Perfect,		// 完全回避
	}

	/// <summary>
	/// 交渉のデータ.
	/// </summary>
	public class NegotiationData
	{
		public float	success_rate;	// 成功率(%)
		public int		effect_level;	// 効果(0～4)
		public int		danger_level;	// 危険度(0～4)

		public NegotiationData( float a_successRate, int a_effectLevel, int a_dangerLevel )
		{
			success_rate	= a_successRate;
			effect_level	= a_effectLevel;
			danger_level	= a_dangerLevel;
		}
	}

	// 交渉のデータ [交渉の種類][性格]
	private static readonly NegotiationData[][] NegotiationTable = new NegotiationData[][]
	{
		// 注意: 成功しやすいが効果は小さい
		new NegotiationData[] {
			new NegotiationData( 80.0f, 1, 0 ),		// 普通
			new NegotiationData( 90.0f, 1, 0 ),		// 臆病
			new NegotiationData( 50.0f, 0, 2 ),		// 凶暴
			new NegotiationData( 70.0f, 1, 0 ),		// 冷静
			new NegotiationData( 60.0f, 1, 1 ),		// 不安定
		},
		// 説得: 効果は大きいが成功しにくい
		new NegotiationData[] {
			new NegotiationData( 40.0f, 4, 2 ),		// 普通
			new NegotiationData( 50.0f, 4, 1 ),		// 臆病
			new NegotiationData( 20.0f, 3, 4 ),		// 凶暴
			new NegotiationData( 45.0f, 4, 1 ),		// 冷静
			new NegotiationData( 25.0f, 4, 3 ),		// 不安定
		},
		// 説教: 中間
		new NegotiationData[] {
			new NegotiationData( 60.0f, 2, 1 ),		// 普通
			new NegotiationData( 75.0f, 3, 0 ),		// 臆病
			new NegotiationData( 35.0f, 2, 3 ),		// 凶暴
			new NegotiationData( 50.0f, 2, 1 ),		// 冷静
			new NegotiationData( 40.0f, 2, 2 ),		// 不安定
		},
	};

	// 回避ごとの被弾の倍率
	private static readonly float[] AvoidanceHitScale = { 1.0f, 0.5f, 0.0f };

	/// <summary>
	/// 敵の銃撃がプレイヤーに当たる確率(%).
	/// </summary>
	public static int CalcEnemyShootingHitRate( eAvoidanceType a_avoidance, int a_enemyHit, int a_playerBodyCoef )
	{
		// Example: enemy hit 80 against body coefficient 60 gives 80 * 100 / 160 = 50 before
		// avoidance.
		float rate = a_enemyHit * 100.0f / ( 100.0f + Mathf.Max( a_playerBodyCoef, 0 ) );
		// The avoidance value indexes the scale array, so Normal halves the chance and Perfect
		// zeroes it; an undefined value throws.
		return Mathf.Clamp( Mathf.RoundToInt( rate * AvoidanceHitScale[ (int)a_avoidance ] ), 0, 100 );
	}

	/// <summary>
	/// プレイヤーの銃撃が敵に当たる確率(%).
	/// </summary>
	public static int CalcPlayerShootingHitRate( int a_playerMentalCoef, int a_enemyDodge )
	{
		float mental = 100.0f + Mathf.Max( a_playerMentalCoef, 0 );
		// Example: mental 50 and dodge 50 give 100 * 150 / 200 = 75; with dodge 0 the result is
		// always 100.
		return Mathf.Clamp( Mathf.RoundToInt( 100.0f * mental / ( mental + Mathf.Max( a_enemyDodge, 0 ) ) ), 0, 100 );
	}

	/// <summary>
	/// 敵の犯罪係数の初期値. エリアのストレスが高いほど上がる(上限まで).
	/// </summary>
	public static int CalcEnemyCrimeCoef( int a_initCrimeCoef, int a_maxCrimeCoef, int a_areaStress )
	{
		// Stress of 1 or less adds nothing; each level above adds a tenth of the initial value
		// with integer division.
		int stress = Mathf.Max( a_areaStress - 1, 0 );
		// Example: initial 100 at stress 4 gives 100 + 300 / 10 = 130, then capped by the maximum.
		return Mathf.Clamp( a_initCrimeCoef + a_initCrimeCoef * stress / 10, 0, a_maxCrimeCoef );
	}

	/// <summary>
	/// 敵の攻撃でプレイヤーが受けるダメージ.
	/// </summary>
	public static int CalcEnemyAttackDamage( eBulletproofVest a_vest, int a_enemyAttack, int a_playerBodyCoef )
	{
		// Example: attack 30 against body 50 gives 3000 / 150 = 20; the vest halves it to 10,
		// rounding down and never below 1.
		int damage = Mathf.Max( 1, Mathf.RoundToInt( a_enemyAttack * 100.0f / ( 100.0f + Mathf.Max( a_playerBodyCoef, 0 ) ) ) );
		if( a_vest == eBulletproofVest.eBullet_Half )
		{
			damage = Mathf.Max( 1, damage / 2 );
		}
		return damage;
	}

	/// <summary>
	/// プレイヤーの格闘で敵が受けるダメージ.
	/// </summary>
	public static int CalcPlayerCloseAttackDamage( int a_playerBodyCoef, int a_enemyDefense )
	{
		// The player's body coefficient acts as the attack here; e.g. 50 against defense 25 gives
		// 5000 / 125 = 40.
		return Mathf.Max( 1, Mathf.RoundToInt( a_playerBodyCoef * 100.0f / ( 100.0f + Mathf.Max( a_enemyDefense, 0 ) ) ) );
	}

	/// <summary>
	/// 交渉成功で下がる犯罪係数.
	/// </summary>
	public static int CalcNegotiationSuccessCrimeCoefDecrement( int a_playerIntelligence, int a_enemyMental, int a_effectLevel )
	{
		float scale = ( 100.0f + Mathf.Max( a_playerIntelligence, 0 ) ) / ( 100.0f + Mathf.Max( a_enemyMental, 0 ) );
		// Effect level 0 still gives a base of 10; e.g. level 2, intelligence 50 and enemy mental
		// 0 give 3 * 10 * 1.5 = 45.
		return Mathf.Max( 1, Mathf.RoundToInt( ( Mathf.Max( a_effectLevel, 0 ) + 1 ) * 10.0f * scale ) );
	}

	/// <summary>
	/// 交渉失敗で上がる犯罪係数.
	/// </summary>
	public static int CalcNegotiationFailureCrimeCoefIncrement( int a_enemyMental, int a_playerIntelligence, int a_dangerLevel )
	{
		// Same shape as the decrement with the ratio inverted; e.g. danger 1, mental 100 and
		// intelligence 0 give 2 * 10 * 2 = 40.
		float scale = ( 100.0f + Mathf.Max( a_enemyMental, 0 ) ) / ( 100.0f + Mathf.Max( a_playerIntelligence, 0 ) );
		return Mathf.Max( 1, Mathf.RoundToInt( ( Mathf.Max( a_dangerLevel, 0 ) + 1 ) * 10.0f * scale ) );
	}

	/// <summary>
	/// 交渉の種類と敵の性格から交渉のデータを得る.
	/// </summary>
	public static NegotiationData GetNegotiationData( eNegotiationType a_type, ePersonality a_personality )
	{
		NegotiationData[] list = NegotiationTable[ (int)a_type ];
		// Personality is clamped to the row, so an out-of-range value falls to the first or last
		// entry; the type is not clamped.
		int index = Mathf.Clamp( (int)a_personality, 0, list.Length - 1 );
		return list[ index ];
	}
}
