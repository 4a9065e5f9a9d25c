/*
 * Clears the player camera's look-at target, or skips this when no player camera exists. It
 * completes on the first update as an asynchronous command.
 */
using UnityEngine;

public class BTBDuelScriptCommandPlayerCameraUnfocus : BCR_TPS_ScriptCommandPlayer
{
	public BTBDuelScriptCommandPlayerCameraUnfocus(BCR_TPS_Stage.Command a_command, int a_id)
	: base(a_command, a_id)
	{}
	
	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	override protected bool OnUpdate(float a_dt)
	{
		BCR_TPS_PlayerCamera player_camera = BCR_TPS_Camera.GetPlayerCamera();
		if (player_camera != null) {
			player_camera.UnsetLookAtTarget();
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
