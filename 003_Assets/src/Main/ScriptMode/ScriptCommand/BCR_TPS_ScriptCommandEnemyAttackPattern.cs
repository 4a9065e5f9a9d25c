/*
 * Sets the attack pattern of the active enemy found by name and completes in the same frame,
 * whether or not that enemy exists. While its trigger is pending it does not block later commands.
 */
using UnityEngine;

/// <summary>
/// 敵攻撃行動設定
/// </summary>
public class BCR_TPS_ScriptCommandEnemyAttackPattern : BCR_TPS_ScriptCommand
{
	public BCR_TPS_ScriptCommandEnemyAttackPattern( Param a_param, int a_id )
		: base(a_param, a_id)
	{
	}
	
	protected override bool OnUpdate( float a_dt )
	{
		BCR_TPS_Enemy enemy = BCR_TPS_Manager.Instance.FindActiveEnemyByName( EnemyName );
		if ( enemy!=null ) {
			enemy.SetAttackPattern(PatternIndex);
		}
		return true;
	}
	
	protected override bool IsAsyncCommand()
	{
		return true;	// 前方待ちしない
	}

	public string EnemyName {
		get { return m_param.argsString[(int)ArgsString.EnemyName]; }
		set { m_param.argsString[(int)ArgsString.EnemyName] = value; }
	}

	public int PatternIndex
	{
		// Slot 0 of the int array, so the param needs at least one int or this throws.
		get { return m_param.argsInt[(int)ArgsInt.PatternIndex]; }
		set { m_param.argsInt[(int)ArgsInt.PatternIndex] = value; }
	}

	/// <summary>
	/// The literal 1 equals ArgsInt.Max, the single PatternIndex slot; both must change together if
	/// ints are added.
	/// </summary>
	protected override int GetIntParamNum() { return 1; }
	protected override int GetFloatParamNum() { return 0; }
	protected override int GetStringParamNum() { return (int)ArgsString.Max; }
	protected override int GetObjectParamNum() { return 0; }

	private enum ArgsInt
	{
		PatternIndex,
		Max
	}
	
	private enum ArgsFloat
	{
		Max
	}
	
	private enum ArgsString
	{
		EnemyName,
		Max
	}
	
	private enum ArgsObject
	{
		Max
	}
}
