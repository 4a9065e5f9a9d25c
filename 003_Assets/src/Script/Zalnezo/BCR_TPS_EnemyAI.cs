/*
 * Configures enemy AI and looks up that configuration by name. BCR_TPS_EnemyAI is the runtime
 * ScriptableObject carrying tuning values and a list of attack patterns. Each pattern picks a
 * weapon index by weighted random choice. BCR_TPS_EnemyAIParam mirrors the same fields as a
 * serializable class, and BCR_TPS_EnemyAIParamList stores many of these in an asset. After Setup,
 * the list also serves lookups through a dictionary, and Find copies a matching entry into a new
 * BCR_TPS_EnemyAI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵AI
/// </summary>
public class BCR_TPS_EnemyAI : ScriptableObject
{
	[System.Serializable]
	public class AttackPatternElement
	{
		public int		weaponIndex;
		/// <summary>
		/// The relative weight of this weapon within its pattern; larger values are picked more
		/// often.
		/// </summary>
		public int		useRatio;
	}

	[System.Serializable]
	public class AttackPattern
	{
		public List<AttackPatternElement>	elementArray = new List<AttackPatternElement>();
		/// <summary>
		/// The cached sum of all useRatio values; 0 means it has not been computed yet.
		/// </summary>
		public int		m_weaponUseRatioBase;

		private void Setup()
		{
			m_weaponUseRatioBase = 0;
			for(int i = 0; i < elementArray.Count; ++i) {
				m_weaponUseRatioBase += elementArray[i].useRatio;
			}
		}

		public int SelectWeapon()
		{
			// The sum is computed lazily on first use and is not recomputed when elements change
			// later. If every weight is 0, the sum stays 0 and is recomputed on each call.
			if(m_weaponUseRatioBase == 0) {
				Setup();
			}

			// Weighted pick: with weights 30 and 70 the total is 100. A roll of 45 is not below
			// 30, so 30 is subtracted, and the remaining 15 is below 70, which picks the second
			// weapon.
			int value = Random.Range(0, m_weaponUseRatioBase);
			for(int i = 0; i < elementArray.Count; ++i) {
				if(value < elementArray[i].useRatio) {
					return elementArray[i].weaponIndex;
				}
				value -= elementArray[i].useRatio;
			}

			// Reached when no element matches, for example when all weights are 0; weapon index 0
			// is then used.
			return 0;
		}

		public bool IsEnable()
		{
			// A pattern with no elements counts as disabled; the helicopter's attack timer does
			// not run while its current pattern is disabled.
			return elementArray.Count > 0;
		}
	}

	public string	enemyAIName;
	public bool		isHideOnStart;
	public int		hideRate;
	public int		attackMissRate;
	public float	stiffeningAfterAttack;
	public int		chainAttackRatio;
	public int		moveRatio;
	public int		moveAttackRatio;
	public bool		isBoss;
	public List<AttackPattern>	attackPatternList;
	public List<AnimationClip>	extraAnimationList;
	public int		poolNum					= 1;
	public float	attackMoveSpeedRate		= 1.0f;
	public float	attackIntervalSecMin	= 1.0f;
	public float	attackIntervalSecMax	= 2.0f;
	public float	attackDelay					= 0.5f;
	public int		attackRatio					= 1;
	public float	moveSpeed					= 7.0f;
	public float	moveIntervalSecMin			= 1.0f;
	public float	moveIntervalSecMax			= 2.0f;
	public float	attackTimeGaugeSpeed		= 2.0f;
}

/// <summary>
/// Serializable copy of BCR_TPS_EnemyAI's fields, so that one list asset can hold many AI
/// definitions.
/// </summary>
[System.Serializable]
public class BCR_TPS_EnemyAIParam
{
	[SerializeField]
	public string	enemyAIName;
	[SerializeField]
	public bool		isHideOnStart;
	[SerializeField]
	public int		hideRate;
	[SerializeField]
	public int		attackMissRate;
	[SerializeField]
	public float	stiffeningAfterAttack;
	[SerializeField]
	public int		chainAttackRatio;
	[SerializeField]
	public int		moveRatio;
	[SerializeField]
	public int		moveAttackRatio;
	[SerializeField]
	public bool		isBoss;
	[SerializeField]
	public List<BCR_TPS_EnemyAI.AttackPattern>	attackPatternList;
	[SerializeField]
	public List<AnimationClip>	extraAnimationList;
	[SerializeField]
	public int		poolNum					= 1;
	[SerializeField]
	public float	attackMoveSpeedRate		= 1.0f;
	[SerializeField]
	public float	attackIntervalSecMin	= 1.0f;
	[SerializeField]
	public float	attackIntervalSecMax	= 2.0f;
	[SerializeField]
	public float	attackDelay					= 0.5f;
	[SerializeField]
	public int		attackRatio					= 1;
	[SerializeField]
	public float	moveSpeed					= 7.0f;
	[SerializeField]
	public float	moveIntervalSecMin			= 1.0f;
	[SerializeField]
	public float	moveIntervalSecMax			= 2.0f;
	[SerializeField]
	public float	attackTimeGaugeSpeed		= 2.0f;

	/// <summary>
	/// Copies field by field. The two lists are assigned by reference, so both objects share the
	/// same pattern and animation lists afterwards.
	/// </summary>
	public void ConvertFrom(BCR_TPS_EnemyAI ai)
	{
		enemyAIName				= ai.enemyAIName;
		poolNum					= ai.poolNum;
		isHideOnStart			= ai.isHideOnStart;
		hideRate				= ai.hideRate;
		attackMoveSpeedRate		= ai.attackMoveSpeedRate;
		attackIntervalSecMin	= ai.attackIntervalSecMin;
		attackIntervalSecMax	= ai.attackIntervalSecMax;
		attackMissRate			= ai.attackMissRate;
		attackDelay				= ai.attackDelay;
		stiffeningAfterAttack	= ai.stiffeningAfterAttack;
		attackRatio				= ai.attackRatio;
		chainAttackRatio		= ai.chainAttackRatio;
		moveRatio				= ai.moveRatio;
		moveAttackRatio			= ai.moveAttackRatio;
		isBoss					= ai.isBoss;
		moveSpeed				= ai.moveSpeed;
		moveIntervalSecMin		= ai.moveIntervalSecMin;
		moveIntervalSecMax		= ai.moveIntervalSecMax;
		attackTimeGaugeSpeed	= ai.attackTimeGaugeSpeed;
		attackPatternList		= ai.attackPatternList;
		extraAnimationList		= ai.extraAnimationList;
	}

	/// <summary>
	/// Writes into the instance passed in; the lists are again shared rather than duplicated.
	/// </summary>
	public void ConvertTo(ref BCR_TPS_EnemyAI ai)
	{
		ai.enemyAIName				= enemyAIName;
		ai.poolNum					= poolNum;
		ai.isHideOnStart			= isHideOnStart;
		ai.hideRate					= hideRate;
		ai.attackMoveSpeedRate		= attackMoveSpeedRate;
		ai.attackIntervalSecMin		= attackIntervalSecMin;
		ai.attackIntervalSecMax		= attackIntervalSecMax;
		ai.attackMissRate			= attackMissRate;
		ai.attackDelay				= attackDelay;
		ai.stiffeningAfterAttack	= stiffeningAfterAttack;
		ai.attackRatio				= attackRatio;
		ai.chainAttackRatio			= chainAttackRatio;
		ai.moveRatio				= moveRatio;
		ai.moveAttackRatio			= moveAttackRatio;
		ai.isBoss					= isBoss;
		ai.moveSpeed				= moveSpeed;
		ai.moveIntervalSecMin		= moveIntervalSecMin;
		ai.moveIntervalSecMax		= moveIntervalSecMax;
		ai.attackTimeGaugeSpeed		= attackTimeGaugeSpeed;
		ai.attackPatternList		= attackPatternList;
		ai.extraAnimationList		= extraAnimationList;
	}
}

/// <summary>
/// 敵AIパラメータのリスト
/// </summary>
public class BCR_TPS_EnemyAIParamList : ScriptableObject
{
	[SerializeField]
	private List<BCR_TPS_EnemyAIParam> list = new List<BCR_TPS_EnemyAIParam>();

	// 実行時
	private Dictionary<string, BCR_TPS_EnemyAIParam> dic = new Dictionary<string, BCR_TPS_EnemyAIParam>();
	
	/// <summary>
	/// 総数を返す
	/// </summary>
	/// <returns></returns>
	public int Count()
	{
		// Before Setup the dictionary is empty, so the count comes from the serialized list
		// instead.
		int count = dic.Count;
		
		if(count == 0)
		{
			count = list.Count;
		}
		
		return count;
	}
	
	/// <summary>
	/// 要素の全削除
	/// </summary>
	public void Clear()
	{
		list.Clear();
		dic.Clear();
	}
	
	/// <summary>
	/// すべてのキーを得る
	/// </summary>
	/// <param name="keys"></param>
	public void GetKeys(ref List<string> keys)
	{
		// Appends without clearing the caller's list, and yields nothing before Setup has filled
		// the dictionary.
		foreach(string key in dic.Keys)
		{
			keys.Add(key);
		}
	}
	
	/// <summary>
	/// キーから値を取得する
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	/// <returns></returns>
	public bool GetFromDictionary(string key, out BCR_TPS_EnemyAIParam value)
	{
		value = null;
		
		if(key.IsNullOrEmpty())
		{
			return false;
		}
		
		if(!dic.TryGetValue(key, out value))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// キーから値を取得する
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	/// <returns></returns>
	public bool GetFromList(string key, out BCR_TPS_EnemyAIParam value)
	{
		value = null;
		
		if(key.IsNullOrEmpty())
		{
			return false;
		}
		
		// Linear search that returns the first entry with a matching name, the same entry Setup
		// keeps for duplicates.
		value = list.Find(tmp => tmp.enemyAIName == key);
		if(value == null)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// キーから値を取得する
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public BCR_TPS_EnemyAI Find(string key)
	{
		BCR_TPS_EnemyAIParam orig = new BCR_TPS_EnemyAIParam();
		// Tries the dictionary first and then the list, so lookups work even before Setup. The
		// object created above is discarded by the out parameters.
		if(!GetFromDictionary(key, out orig) && !GetFromList(key, out orig))
		{
			return null;
		}
		
		// Each call returns a new instance, but it shares the attack pattern list with the stored
		// entry.
		BCR_TPS_EnemyAI ai = new BCR_TPS_EnemyAI();
		orig.ConvertTo(ref ai);
		return ai;
	}
	
	/// <summary>
	/// 追加する
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public bool Add(BCR_TPS_EnemyAIParam value)
	{
		string key = value.enemyAIName;
		
		if(key.IsNullOrEmpty())
		{
			return false;
		}
		
		// Neither updates the dictionary nor rejects duplicate names. New entries are reachable
		// through Find's list fallback until the next Setup.
		list.Add(value);
		
		return true;
	}
	
	/// <summary>
	/// セットアップする
	/// </summary>
	public void Setup()
	{
		// An empty list leaves the existing dictionary untouched.
		if(list.IsNullOrEmpty())
		{
			return;
		}		
		
		dic.Clear();
		
		foreach(var param in list)
		{
			string key = param.enemyAIName;
			if(key.IsNullOrEmpty())
			{
				continue;
			}
			
			// For duplicate names the first entry wins, matching GetFromList's behaviour.
			if(dic.ContainsKey(key))
			{
				continue;
			}
			
			dic.Add(key, param);
		}
	}
}
