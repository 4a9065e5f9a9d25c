/*
 * Spawns the named enemy at the path node held as its object argument and completes at once. A
 * missing or non-node entry point spawns nothing but the command still completes. The script reads
 * the same names through this class at setup, so every enabled entry is listed as an enemy.
 */
using UnityEngine;

/// <summary>
/// 敵をポップ
/// </summary>
public class BCR_TPS_ScriptCommandEnemyEntry : BCR_TPS_ScriptCommand
{
	public BCR_TPS_ScriptCommandEnemyEntry( Param a_param, int a_id )
		: base(a_param, a_id)
	{
	}
	
	protected override bool OnUpdate( float a_dt )
	{
		BCR_TPS_PathNode node = EntryPoint;
		if ( node!=null ) {
			BCR_TPS_Manager.Instance.PopEnemy( EnemyName, node );
		}
		return true;
	}
	
	protected override bool IsAsyncCommand()
	{
		return true;	// 前方待ちしない
	}

	public string EnemyName {
		get { return GetEnemyName(m_param); }
		set { m_param.argsString[(int)ArgsString.EnemyName] = value; }
	}
	/// <summary>
	/// Static, so the name can be read straight from a Param without building a command.
	/// </summary>
	public static string GetEnemyName( Param a_param )
	{
		return a_param.argsString[(int)ArgsString.EnemyName];
	}

	public BCR_TPS_PathNode EntryPoint {
		// The as cast yields null when the stored object is not a path node, and OnUpdate then
		// skips the spawn.
		get { return m_param.argsObject[(int)ArgsObject.EntryPoint] as BCR_TPS_PathNode; }
		set { m_param.argsObject[(int)ArgsObject.EntryPoint] = value; }
	}

	protected override int GetIntParamNum() { return 0; }
	protected override int GetFloatParamNum() { return 0; }
	protected override int GetStringParamNum() { return (int)ArgsString.Max; }
	protected override int GetObjectParamNum() { return (int)ArgsObject.Max; }

	private enum ArgsInt
	{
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
		EntryPoint,
		Max
	}
}
