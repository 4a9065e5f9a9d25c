/*
 * Holds a scene's battle script as inspector-edited parameters, turns them into command objects
 * and runs them in order each frame. SetupCommand must run before UpdateCommand or IsEnd, because
 * it builds the command list they read. It also records the names of enemies that are spawned and
 * the number of zone moves, for other code to query. UpdateCommand walks the list from its head,
 * removes finished commands, stops at the first one that blocks, and moves past commands that
 * report they may wait out of order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スクリプトバトルのスクリプト
/// </summary>
public class BCR_TPS_Script : MonoBehaviour
{
	/// <summary>
	/// プレイヤーが立っている場所
	/// </summary>
	public BCR_TPS_PathNode m_playerEntryPoint;

	/// <summary>
	/// ゲームクリア時のロケーター
	/// </summary>
	public Transform m_playerGameClearLocator;

	/// <summary>
	/// Edited in the inspector; each entry's index becomes the created command's id, disabled
	/// entries included.
	/// </summary>
	public List<BCR_TPS_ScriptCommand.Param> m_commandParamList;

	/// <summary>
	/// スクリプトコマンドリスト
	/// </summary>
	private LinkedList<BCR_TPS_ScriptCommand> m_commandList;
	/// <summary>
	/// エネミー名リスト
	/// </summary>
	private List<string> m_enemyNameList;

	/// <summary>
	/// プレイヤーが移動する回数
	/// スクリプトのコマンドにエリア移動が何回あるか。自動で数えている
	/// </summary>
	private int m_zoneMoveCount;

	/// <summary>
	/// コマンドをセットアップ
	/// </summary>
	public void SetupCommand()
	{
		// エネミー名リスト
		m_enemyNameList = new List<string>();

		// コマンドをパースしながらリストに追加
		m_commandList = new LinkedList<BCR_TPS_ScriptCommand>();
		for( int i=0; i<m_commandParamList.Count; i++ )
		{
			BCR_TPS_ScriptCommand commnad = BCR_TPS_ScriptCommand.CreateCommand(m_commandParamList[i], i);

			// Disabled params get no place in the list, so they never run and are not counted as
			// enemies or zone moves.
			if ( commnad.IsEnable()==false )
				continue;
			
			m_commandList.AddLast( commnad );
			if ( commnad.GetCommandType()==BCR_TPS_ScriptCommand.Type.EnemyEntry ) {
				// 敵出現
				BCR_TPS_ScriptCommandEnemyEntry cmd = commnad as BCR_TPS_ScriptCommandEnemyEntry;
				// Every enabled entry command adds its name, even one whose entry point is null at
				// run time, and a name used twice is listed twice.
				m_enemyNameList.Add( cmd.EnemyName );
			}
			else if ( commnad.GetCommandType()==BCR_TPS_ScriptCommand.Type.ZoneMove ) {
				m_zoneMoveCount++;
			}
		}
	}

	public void UpdateCommand()
	{
		float dt = BCR_TPS_Time.GetDeltaTime();
		// コマンドリストを調査
		LinkedListNode<BCR_TPS_ScriptCommand> node = m_commandList.First;
		while (node!=null)
		{
			// Next is read before the node may be removed, because a removed LinkedListNode no
			// longer links to its neighbours.
			LinkedListNode<BCR_TPS_ScriptCommand> next = node.Next;
			BCR_TPS_ScriptCommand.Result result = node.Value.Exec(dt);
			// A blocking command ends the walk, so nothing after it runs this frame; ContinueAsync
			// falls through and the walk moves on without removing the command.
			if ( result==BCR_TPS_ScriptCommand.Result.Continue )
				break;
			if ( result==BCR_TPS_ScriptCommand.Result.Complete )
				m_commandList.Remove( node );
			node = next;
		}
	}

	/// <summary>
	/// コマンド全部実行完了した
	/// </summary>
	/// <returns></returns>
	public bool IsEnd()
	{
		// Commands that returned ContinueAsync stay in the list until they complete, so they keep
		// this false.
		return (m_commandList.Count==0);
	}

	/// <summary>
	/// エネミー名リスト
	/// </summary>
	public List<string> GetEnemyNameList()
	{
		return m_enemyNameList;
	}

	/// <summary>
	/// プレイヤーの移動回数
	/// </summary>
	public int GetZoneMoveCount()
	{
		return m_zoneMoveCount;
	}

	/// <summary>
	/// スクリプトコマンドを検索する
	/// </summary>
	public BCR_TPS_ScriptCommand FindCommand( BCR_TPS_ScriptCommand.Param a_commandParam )
	{
		if ( m_commandList!=null ) {
			LinkedListNode<BCR_TPS_ScriptCommand> node = m_commandList.First;
			while (node!=null)
			{
				// Compared by reference, so only the same Param instance matches; commands that
				// have completed were removed and are no longer found.
				if ( node.Value.GetParam()==a_commandParam )
					return node.Value;	// 見つかった
				node = node.Next;
			}
		}

		// 見つからなかった
		return null;
	}

	private void Start()
	{

	}

	private void Update()
	{

	}
}
