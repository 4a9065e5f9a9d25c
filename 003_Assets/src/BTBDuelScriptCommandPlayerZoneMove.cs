/*
 * Moves the player into the next zone with a three-step counter that can fall through within one
 * update. First it locks movement, sets attack from the first integer parameter and makes the
 * player invincible. It then polls MoveForward and IsStay. Finally it clears break parts and
 * restores movement, attack and vulnerability.
 */
using UnityEngine;

public class BTBDuelScriptCommandPlayerZoneMove : BCR_TPS_ScriptCommandPlayer
{
	private int m_step;
	
	public BTBDuelScriptCommandPlayerZoneMove(BCR_TPS_Stage.Command a_command, int a_id)
	: base(a_command, a_id)
	{m_step = 0;}

	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	override protected bool OnUpdate(float a_dt)
	{
		BCR_TPS_Player player = BCR_TPS_Manager.Instance.GetPlayer();
		BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
		if (m_step == 0) {
			manager.SetPlayerMoveEnable(false);
			// Any nonzero value allows attacks during the move; 0 disables them.
			bool attack_enable = ( m_command.paramIntArray[0] == 0 ) ? false : true;
			manager.SetPlayerAttackEnable( attack_enable );
			player.SetInvincible(true);
			m_step++;
		}

		if (m_step == 1) {
			if (!player.MoveForward()) {
				return false;
			}
			m_step++;
		}

		if (m_step == 2) {
			//アクティブ状態チェック
			if (!player.IsStay()) {
				return false;
			}

			manager.ClearBreakParts();
			manager.SetPlayerMoveEnable(true);
			manager.SetPlayerAttackEnable(true);
			player.SetInvincible(false);
			m_step++;
		}

		// Once m_step reaches 3, every later call returns true straight away.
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
