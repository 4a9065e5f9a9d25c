/*
 * Orders the active enemy with the configured name to attack with the configured weapon index,
 * then completes at once. If no active enemy matches, the attack is dropped and the command still
 * completes. While its trigger is pending it does not hold back later commands.
 */
using UnityEngine;

/// <summary>
/// 敵攻撃
/// </summary>
public class BCR_TPS_ScriptCommandEnemyAttack : BCR_TPS_ScriptCommand
{
	public BCR_TPS_ScriptCommandEnemyAttack( Param a_param, int a_id )
		: base(a_param, a_id)
	{
	}
	
	protected override bool OnUpdate( float a_dt )
	{
		BCR_TPS_Enemy enemy = BCR_TPS_Manager.Instance.FindActiveEnemyByName( EnemyName );
		if ( enemy!=null ) {
			enemy.Attack(WeaponIndex);
		}
		return true;
	}
	
	protected override bool IsAsyncCommand()
	{
		return true;	// 前方待ちしない
	}

	public string EnemyName {
		// Reads slot 0 of the string array, so the param must hold at least one string, as
		// FormatParam arranges; an empty array throws here.
		get { return m_param.argsString[(int)ArgsString.EnemyName]; }
		set { m_param.argsString[(int)ArgsString.EnemyName] = value; }
	}

	public int WeaponIndex
	{
		// Slot 0 of the int array; the same length rule applies as for the name.
		get { return m_param.argsInt[(int)ArgsInt.WeaponIndex]; }
		set { m_param.argsInt[(int)ArgsInt.WeaponIndex] = value; }
	}

	protected override int GetIntParamNum() { return (int)ArgsInt.Max; }
	protected override int GetFloatParamNum() { return 0; }
	protected override int GetStringParamNum() { return (int)ArgsString.Max; }
	protected override int GetObjectParamNum() { return 0; }

	private enum ArgsInt
	{
		WeaponIndex,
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
