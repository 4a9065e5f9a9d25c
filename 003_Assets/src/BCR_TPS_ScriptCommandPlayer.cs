/*
 * Runs one stage script command per instance as a small state machine. CreateInstance maps the
 * command's type to a subclass, and each Exec call moves it through Init, the trigger wait and
 * execution. Init registers any event or node-arrival callback. The trigger is met when
 * UpdateTrigger or one of those callbacks sets m_isInvoke; OnStart then runs once, and OnUpdate is
 * polled until it returns true. Subclasses supply OnUpdate and IsAsyncCommand, and may supply
 * OnStart; the caller reads Result to tell finished commands from the two kinds of unfinished
 * ones.
 */
using UnityEngine;

public abstract class BCR_TPS_ScriptCommandPlayer
{
	/**
	 * 戻り値
	 */
	public enum Result
	{
		Continue,			//!< 継続
		ContinueAsync,		//!< 非同期継続
		Complete,			//!< 完了
	}

	/**
	 * 状態
	 */
	public enum State
	{
		Init,				//!< 初期化処理
		Trigger,			//!< 起動条件待ち
		Exec,				//!< コマンド実行中
	}

	//--------------メンバ変数--------------

	protected BCR_TPS_Stage.Command m_command;
	protected int m_id;
	/// <summary>
	/// Holds Time.time from when Init ran, so the Delay trigger counts waitTime from the first
	/// Exec, not from construction.
	/// </summary>
	protected float m_startTime;
	/// <summary>
	/// Latches true once the trigger condition is met, either by polling or by a callback. Nothing
	/// here sets it back to false, so each instance passes its trigger at most once.
	/// </summary>
	private bool m_isInvoke;
	private State m_state;

	//--------------関数--------------

	/**
	 * コンストラクタ
	 * @param a_command スクリプトコマンド
	 * @param a_id コマンドID
	 */
	public BCR_TPS_ScriptCommandPlayer(BCR_TPS_Stage.Command a_command, int a_id)
	{
		m_command = a_command;
		m_id = a_id;
		m_startTime = 0.0f;
		m_isInvoke = false;
		m_state = State.Init;
	}

	/**
	 * インスタンスを生成
	 * @param a_command スクリプトコマンド
	 * @param a_id コマンドID
	 * @return 生成したインスタンス
	 */
	static public BCR_TPS_ScriptCommandPlayer CreateInstance(BCR_TPS_Stage.Command a_command, int a_id)
	{
		BCR_TPS_Stage.CommandType command_type = a_command.commandType;
		// Unlisted command types fall back to the Null player, which completes on its first update
		// instead of failing.
		switch (command_type) {
		case BCR_TPS_Stage.CommandType.Wait:
			return new BTBDuelScriptCommandPlayerWait(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyDeadWait:
			return new BTBDuelScriptCommandPlayerEnemyDeadWait(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyEntry:
			return new BTBDuelScriptCommandPlayerEnemyEntry(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyActivate:
			return new BTBDuelScriptCommandPlayerEnemyActivate(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyDeactivate:
			return new BTBDuelScriptCommandPlayerEnemyDeactivate(a_command, a_id);
		case BCR_TPS_Stage.CommandType.ZoneMove:
			return new BTBDuelScriptCommandPlayerZoneMove(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyMoveForward:
			return new BTBDuelScriptCommandPlayerEnemyMoveForward(a_command, a_id);
		case BCR_TPS_Stage.CommandType.CameraFocusEnemy:
			return new BTBDuelScriptCommandPlayerCameraFocusEnemy(a_command, a_id);
		case BCR_TPS_Stage.CommandType.CameraUnfocus:
			return new BTBDuelScriptCommandPlayerCameraUnfocus(a_command, a_id);
		case BCR_TPS_Stage.CommandType.BulletTime:
			return new BTBDuelScriptCommandPlayerBulletTime(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyAttack:
			return new BTBDuelScriptCommandPlayerEnemyAttack(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyAttackPattern:
			return new BTBDuelScriptCommandPlayerEnemyAttackPattern(a_command, a_id);
		case BCR_TPS_Stage.CommandType.WindowPopup:
			return new BTBDuelScriptCommandPlayerWindowPopup(a_command, a_id);
		case BCR_TPS_Stage.CommandType.SneakingClear:
			return new BTBDuelScriptCommandPlayerSneakingClear(a_command, a_id);
		case BCR_TPS_Stage.CommandType.AnimationPlay:
			return new BTBDuelScriptCommandPlayerAnimationPlay(a_command, a_id);
		case BCR_TPS_Stage.CommandType.DemoStart:
			return new BTBDuelScriptCommandPlayerDemoStart(a_command, a_id);
		case BCR_TPS_Stage.CommandType.DemoEnd:
			return new BTBDuelScriptCommandPlayerDemoEnd(a_command, a_id);
		case BCR_TPS_Stage.CommandType.CameraSwitch:
			return new BTBDuelScriptCommandPlayerCameraSwitch(a_command, a_id);
		case BCR_TPS_Stage.CommandType.EnemyAnimationPlay:
			return new BTBDuelScriptCommandPlayerEnemyAnimationPlay(a_command, a_id);
		case BCR_TPS_Stage.CommandType.PlayerAnimationPlay:
			return new BTBDuelScriptCommandPlayerPlayerAnimationPlay(a_command, a_id);
		case BCR_TPS_Stage.CommandType.Mask:
			return new BTBDuelScriptCommandPlayerMask(a_command, a_id);
		default:
			return new BTBDuelScriptCommandPlayerNull(a_command, a_id);
		}
	}

	/**
	 * コマンドを実行する
	 * @param a_dt デルタ時間
	 * @return コマンドの実行状態
	 */
	public Result Exec(float a_dt)
	{
		// The three stages are plain ifs, so they fall through within one call: with an Immediate
		// trigger, a single Exec can initialize, start and complete a command whose OnUpdate
		// returns true at once.
		if (m_state == State.Init) {
			Init();
			m_state = State.Trigger;
		}

		if (m_state == State.Trigger) {
			if (UpdateTrigger(a_dt)) {
				OnStart();
				m_state = State.Exec;
			}
		}

		if (m_state == State.Exec) {
			if (OnUpdate(a_dt)) {
				return BCR_TPS_ScriptCommandPlayer.Result.Complete;
			}
		}

		// An unfinished command reports ContinueAsync or Continue according to its subclass, and
		// this also applies while it is still waiting on its trigger.
		return IsAsyncCommand() ? Result.ContinueAsync : Result.Continue;
	}

	/**
	 * コマンドは有効か
	 * @return 有効なコマンドかどうか
	 */
	public bool IsEnable()
	{
		return m_command.enabled;
	}

	/**
	 * 初期化処理
	 */
	private void Init()
	{
		m_startTime = Time.time;

		//起動条件実行中に必要な初期化処理
		switch (m_command.trigger)
		{
		// Callback-based triggers are registered once here. Immediate, Delay and EnemyDead are
		// instead polled on each Exec in UpdateTrigger.
		case BCR_TPS_Stage.CommandTrigger.Event:
			m_command.eventTrigger.AddCallback(OnEvent);
			break;

		case BCR_TPS_Stage.CommandTrigger.PlayerArrivesNode:
			BCR_TPS_Manager.Instance.AddPlayerArrivesNodeCallback(OnPlayerArrivesNode);
			break;
		}
	}

	/**
	 * 起動条件更新処理
	 * @param a_dt デルタ時間
	 * @return 起動条件を満たしたか
	 */
	private bool UpdateTrigger(float a_dt)
	{
		switch (m_command.trigger)
		{
		case BCR_TPS_Stage.CommandTrigger.Immediate:
			m_isInvoke = true;
			break;

		case BCR_TPS_Stage.CommandTrigger.Delay:
			// The comparison is strict: with waitTime 2 and Init at t=10, the trigger fires on the
			// first frame where Time.time exceeds 12.
			if (Time.time > m_startTime + m_command.waitTime) {
				m_isInvoke = true;
			}
			break;

		case BCR_TPS_Stage.CommandTrigger.EnemyDead:
			BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
			if (manager.IsEnemyDead(m_command.deadWaitEnemyName)) {
				m_isInvoke = true;
			}
			break;
		}

		// Returns the latched flag. Event and PlayerArrivesNode have no case above, so they report
		// true on the first poll after their callback has run.
		return m_isInvoke;
	}

	/**
	 * イベントコールバック
	 */
	private void OnEvent()
	{
		// Unregisters itself before latching, so a repeated event cannot reach this command again.
		m_command.eventTrigger.RemoveCallback(OnEvent);
		m_isInvoke = true;
	}

	/**
	 * プレイヤー到着ノードコールバック
	 * @param a_node 到着ノード
	 * @return 指定ノードに到着したかどうか
	 */
	private bool OnPlayerArrivesNode(BCR_TPS_PathNode a_node)
	{
		// Only the configured target node sets the flag. The returned bool tells the caller
		// whether this node matched.
		if (m_command.arrivalTargetNode == a_node) {
			m_isInvoke = true;
			return true;
		}
		return false;
	}

	/**
	 * スタート
	 */
	protected virtual void OnStart()
	{}

	/**
	 * 更新処理
	 * @param a_dt デルタ時間
	 */
	protected abstract bool OnUpdate(float a_dt);

	/**
	 * 非同期コマンドか
	 */
	protected abstract bool IsAsyncCommand();

	/**
	 * 状態を取得
	 * @return 状態
	 */
	public State GetState()
	{
		return m_state;
	}
	
	/**
	 * コマンドを取得
	 * @return コマンド
	 */
	public BCR_TPS_Stage.Command GetCommand()
	{
		return m_command;
	}
}
