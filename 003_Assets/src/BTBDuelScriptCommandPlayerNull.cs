/*
 * The fallback player for unrecognized command types: it does nothing and reports completion on
 * its first update, as a non-asynchronous command.
 */
using UnityEngine;

public class BTBDuelScriptCommandPlayerNull : BCR_TPS_ScriptCommandPlayer
{
	public BTBDuelScriptCommandPlayerNull(BCR_TPS_Stage.Command a_command, int a_id)
	: base(a_command, a_id)
	{}
	
	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	override protected bool OnUpdate(float a_dt)
	{
		return true;
	}

	/**
	 * 非同期コマンドか
	 */
	override protected bool IsAsyncCommand()
	{
		return false;
	}
	
}
