/*
 * Points the player camera at the active enemy named by the first string parameter and completes
 * in the same update. If the enemy or the camera is not found, it does nothing but still
 * completes. It reports itself as asynchronous.
 */
using UnityEngine;

public class BTBDuelScriptCommandPlayerCameraFocusEnemy : BCR_TPS_ScriptCommandPlayer
{
	public BTBDuelScriptCommandPlayerCameraFocusEnemy(BCR_TPS_Stage.Command a_command, int a_id)
	: base(a_command, a_id)
	{}
	
	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	override protected bool OnUpdate(float a_dt)
	{
		string name = m_command.paramStringArray[0];
		BCR_TPS_Enemy enemy = BCR_TPS_Manager.Instance.FindActiveEnemyByName(name);
		if (enemy != null) {
			BCR_TPS_PlayerCamera player_camera = BCR_TPS_Camera.GetPlayerCamera();
			if (player_camera != null) {
				player_camera.SetLookAtTarget(enemy.transform);
			}
		}
		return true;
	}

	/**
	 * 非同期コマンドか
	 */
	override protected bool IsAsyncCommand()
	{
		return true;
	}
	
}
