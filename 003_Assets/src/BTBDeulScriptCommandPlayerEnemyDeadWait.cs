/*
 * Blocks the script until the enemy named by the command's first string parameter is dead, asking
 * the manager again on every update.
 */
using UnityEngine;

public class BTBDuelScriptCommandPlayerEnemyDeadWait : BCR_TPS_ScriptCommandPlayer
{
	public BTBDuelScriptCommandPlayerEnemyDeadWait(BCR_TPS_Stage.Command a_command, int a_id)
	: base(a_command, a_id)
	{}

	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	override protected bool OnUpdate(float a_dt)
	{
		string name = m_command.paramStringArray[0];
		return BCR_TPS_Manager.Instance.IsEnemyDead(name);
	}

	/**
	 * 非同期コマンドか
	 */
	override protected bool IsAsyncCommand()
	{
		return false;
	}
}
