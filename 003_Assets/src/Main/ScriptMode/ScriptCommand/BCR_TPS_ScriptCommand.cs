/*
 * Base of every script command. A factory builds the subclass that matches a parameter's command
 * type, and Exec moves each instance through init, trigger wait and execution. Init records a
 * start time and, for event or node triggers, registers callbacks that later raise the invoke
 * flag. UpdateTrigger polls the other trigger kinds and returns that flag, which stays raised once
 * set. Subclasses supply the per-frame action, whether they may be passed over while pending, and
 * how many values of each kind their argument arrays hold.
 */
using UnityEngine;
using System;

/// <summary>
/// スクリプトコマンド
/// </summary>
public abstract class BCR_TPS_ScriptCommand
{

	/// <summary>
	/// Unity stores enum fields by their numeric value, so inserting or reordering members here
	/// changes which command existing saved parameters refer to; each member also needs a matching
	/// case in CreateCommand.
	/// </summary>
	public enum Type
	{
		None,

		EnemyEntry,				// 敵出現
		EnemyActivate,			// 敵起動
		EnemyDeactivate,		// 敵休止

		ZoneMove,				// 前進

		EnemyMoveForward,		// 敵前進

		CameraFocusEnemy,		// 敵にカメラを向ける
		CameraUnfocus,			// カメラ有効化

		BulletTime,				// スローモーション

		EnemyAttack,			// 敵攻撃
		EnemyAttackPattern,		// 敵攻撃パターン切り替え

		WindowPopup,			// ウィンドウポップアップ
		SneakingClear,			// ステルス成功

		AnimationPlay,			// アニメーション再生

		DemoStart,				// デモ開始
		DemoEnd,				// デモ終了

		CameraSwitch,			// カメラ切り替え

		EnemyAnimationPlay,		// 敵アニメーション再生
		PlayerAnimationPlay,	// プレイヤーアニメーション再生

		Mask,					// マスク

	}

	/// <summary>
	/// トリガーの種類
	/// </summary>
	public enum Trigger
	{
		Immediate,				// 即座に
		Delay,					// 指定秒経過したら
		Event,					// BCR_TPS_EventTrigger
		PlayerArrivesNode,		// プレイヤーがノードに到着する
		EnemyDead,				// 敵が死んだら(名前指定)
		EnemyArrivesNode,		// 敵がノードに到着する
		Scaned,					// 敵を捕捉したら(名前とレベル)
		MeleeStart,				// 格闘開始したら
		AllEnemyDead,			// すべての敵が死んだら
		NegotiationStart,		// 交渉イベント開始
	}

	/// <summary>
	/// The script loop removes a command on Complete, stops at Continue, and moves on to later
	/// commands on ContinueAsync.
	/// </summary>
	public enum Result {
		Continue,		// 実行中
		ContinueAsync,	// 実行中(非同期実行できる。前のコマンドが完了するか調べなくてよい。)
		Complete,		// 実行完了
	}

	/// <summary>
	/// Moves only forward and has no finished state; completion is reported through Exec's return
	/// value.
	/// </summary>
	public enum State {
		Init,
		Trigger,
		Exec,
	}

	/// <summary>
	/// Also resets the static flag shared by Delay triggers, so each newly built command list
	/// starts with it cleared.
	/// </summary>
	public BCR_TPS_ScriptCommand( Param a_param, int a_id )
	{
		m_param = a_param;
		m_id = a_id;
		m_startTime = 0;
		m_isInvoke = false;
		m_state = State.Init;
		m_init = false;
	}

	// インスペクタから追加を行うので Param はシリアライズが必要。
	[Serializable]
	public class Param
	{
		public Type commandType;				// コマンドの種類(BCR_TPS_ScriptCommand.Type)
		public Trigger trigger;					// トリガーする条件
		public float triggerFloat;				// トリガーするためのfloat値
		public string triggerString;			// トリガーするための文字列(敵の名前など)
		public UnityEngine.Object triggerObject; // トリガーするオブジェクト
		public int[] argsInt;					// コマンドに必要な int パラメータ
		public float[] argsFloat;				// コマンドに必要な float パラメータ
		public string[] argsString;				// コマンドに必要な string パラメータ
		public UnityEngine.Object[] argsObject;	// コマンドに必要な UnityEngine.Object パラメータ
		public string comment;					// インデックス確認用コメント
		public int triggerInt;

		/// <summary>
		/// Unity serialization does not save this; the script skips commands whose param has it
		/// false.
		/// </summary>
		[NonSerialized] public bool enabled = true;

		public Param()
		{
			Clear();
		}

		/// <summary>
		/// The arrays are copied into new arrays, but the objects they refer to and triggerObject
		/// are shared; enabled is not copied and keeps its initial true.
		/// </summary>
		public Param( Param a_param )
		{
			commandType = a_param.commandType;
			trigger = a_param.trigger;
			triggerFloat = a_param.triggerFloat;
			triggerString = a_param.triggerString;
			triggerObject = a_param.triggerObject;
			argsInt = new int[a_param.argsInt.Length];
			a_param.argsInt.CopyTo( argsInt, 0 );
			argsFloat = new float[a_param.argsFloat.Length];
			a_param.argsFloat.CopyTo( argsFloat, 0 );
			argsString = new string[a_param.argsString.Length];
			a_param.argsString.CopyTo( argsString, 0 );
			argsObject = new UnityEngine.Object[a_param.argsObject.Length];
			a_param.argsObject.CopyTo( argsObject, 0 );
			comment = a_param.comment;
			triggerInt = a_param.triggerInt;
		}

		public void Clear()
		{
			commandType = Type.None;
			trigger = Trigger.Immediate;
			triggerFloat = 0.0f;
			triggerString = string.Empty;
			triggerObject = null;
			// Empty arrays rather than null keep Length reads and Array.Resize in FormatParam
			// working on a fresh param.
			argsInt = new int[0];
			argsFloat = new float[0];
			argsString = new string[0];
			argsObject = new UnityEngine.Object[0];
			comment = string.Empty;
			triggerInt = 0;
		}
	}

	/// <summary>
	/// アップデート
	/// </summary>
	/// <param name="a_dt">Delta time.</param>
	protected abstract bool OnUpdate( float a_dt );

	/// <summary>
	/// IsAsyncCommandが ture を返すコマンドは、
	/// 前のコマンドの完了状態を確認せず、スクリプトの流れ上、実行してしまう
	/// 
	/// そうしないと生成したエネミーが、生成ポイントから動かず永遠に詰まってしまう
	/// </summary>
	/// <returns><c>true</c> if this instance is async command; otherwise, <c>false</c>.</returns>
	protected abstract bool IsAsyncCommand();

	protected abstract int GetIntParamNum();
	protected abstract int GetFloatParamNum();
	protected abstract int GetStringParamNum();
	protected abstract int GetObjectParamNum();

	/// <summary>
	/// Static, so every command shares it: the first Delay trigger to fire sets it, and later Delay
	/// triggers then leave out the decoration animation length.
	/// </summary>
	private static bool m_init = false;
	/// <summary>
	/// Returns null only for a value outside the enum, since each Type member currently has a case.
	/// </summary>
	public static BCR_TPS_ScriptCommand CreateCommand( Param a_param, int a_id )
	{
		switch( a_param.commandType ) {
		case Type.None					: return new BCR_TPS_ScriptCommandNone(a_param, a_id);						// 無し
		case Type.EnemyEntry			: return new BCR_TPS_ScriptCommandEnemyEntry(a_param, a_id);				// 敵生成
		case Type.EnemyActivate			: return new BCR_TPS_ScriptCommandEnemyActivate(a_param, a_id);				// 敵起動
		case Type.EnemyDeactivate		: return new BCR_TPS_ScriptCommandEnemyDeactivate(a_param, a_id);			// 敵休止
		case Type.ZoneMove				: return new BCR_TPS_ScriptCommandZoneMove(a_param, a_id);					// プレイヤー移動
		case Type.EnemyMoveForward		: return new BCR_TPS_ScriptCommandEnemyMoveForward(a_param, a_id);			// 敵前進
		case Type.CameraFocusEnemy		: return new BCR_TPS_ScriptCommandCameraFocusEnemy(a_param, a_id);			// カメラを敵に向ける
		case Type.CameraUnfocus			: return new BCR_TPS_ScriptCommandCameraUnfocus(a_param, a_id);				// 向けるカメラを解除
		case Type.BulletTime			: return new BCR_TPS_ScriptCommandBulletTime(a_param, a_id);				// スロー
		case Type.EnemyAttack			: return new BCR_TPS_ScriptCommandEnemyAttack(a_param, a_id);				// 敵攻撃
		case Type.EnemyAttackPattern	: return new BCR_TPS_ScriptCommandEnemyAttackPattern(a_param, a_id);		// 敵攻撃パターン指定
		case Type.WindowPopup			: return new BCR_TPS_ScriptCommandWindowPopup(a_param, a_id);				// ウィンドウポップアップ
		case Type.SneakingClear			: return new BCR_TPS_ScriptCommandSneakingClear(a_param, a_id);				// 潜入ミッションクリア
		case Type.AnimationPlay			: return new BCR_TPS_ScriptCommandAnimationPlay(a_param, a_id);				// アニメーション再生
		case Type.DemoStart				: return new BCR_TPS_ScriptCommandDemoStart(a_param, a_id);					// デモ開始
		case Type.DemoEnd				: return new BCR_TPS_ScriptCommandDemoEnd(a_param, a_id);					// デモ終了
		case Type.CameraSwitch			: return new BCR_TPS_ScriptCommandCameraSwitch(a_param, a_id);				// カメラの切り替え
		case Type.EnemyAnimationPlay	: return new BCR_TPS_ScriptCommandEnemyAnimationPlay(a_param, a_id);		// 敵のアニメーション再生
		case Type.PlayerAnimationPlay	: return new BCR_TPS_ScriptCommandPlayerAnimationPlay(a_param, a_id);		// プレイヤーのアニメーション再生
		case Type.Mask					: return new BCR_TPS_ScriptCommandMask(a_param, a_id);						// マスク
		}
		
		return null;
	}

	public Result Exec( float a_dt )
	{
		// The three state blocks are separate ifs, not else-ifs, so a command with an immediate
		// trigger can initialise, start and finish in one call.
		if (m_state==State.Init)
		{
			Init();
			m_state = State.Trigger;
		}

		// トリガー
		if (m_state==State.Trigger) {
			if (UpdateTrigger(a_dt))
			{
				OnStart();
				m_state = State.Exec;
			}
		}

		// 実行
		if (m_state==State.Exec)
		{
			if (OnUpdate(a_dt)) {
				return Result.Complete;
			}
		}

		// Reached while the trigger is still waiting or while OnUpdate needs more frames; an async
		// command reports ContinueAsync in both cases, so later commands run meanwhile.
		return IsAsyncCommand()==true? Result.ContinueAsync : Result.Continue;

	}

	public bool IsEnable()
	{
		return m_param.enabled;
	}

	private void Init()
	{
		
		// Delay triggers count from this first Exec call, not from script setup.
		m_startTime = Time.time;

		switch( m_param.trigger ) {
		case Trigger.Event:
		{
			BCR_TPS_EventTrigger trigger = m_param.triggerObject as BCR_TPS_EventTrigger;
			// Without a usable event object the command falls back to firing at once; this
			// rewrites the trigger in the Param itself.
			if ( trigger==null )
				m_param.trigger = Trigger.Immediate;	// トリガーが登録されていない
			else
				trigger.AddCallback( OnEvent );
		}
			break;
		case Trigger.PlayerArrivesNode:
		{
			BCR_TPS_PathNode node = m_param.triggerObject as BCR_TPS_PathNode;
			if ( node==null )
				m_param.trigger = Trigger.Immediate;	// 対象が登録されていない

			BCR_TPS_Manager.Instance.AddPlayerArrivesNodeCallback( OnPlayerArrivesNode );
		}
			break;

		case Trigger.EnemyArrivesNode:
		{
			BCR_TPS_PathNode node = m_param.triggerObject as BCR_TPS_PathNode;
			if ( node==null )
				m_param.trigger = Trigger.Immediate;	// 対象が登録されていない
			
			BCR_TPS_Manager.Instance.AddEnemyArrivesNodeCallback( OnEnemyArrivesNode );
		}
			break;
		}
	}

	/// <summary>
	/// Returns true from the frame its condition is met onward; Event and node triggers have no
	/// case here and only report the flag their callbacks set.
	/// </summary>
	private bool UpdateTrigger( float a_dt )
	{
		switch (m_param.trigger)
		{
		case Trigger.Immediate:			m_isInvoke = true; break;
		case Trigger.Delay:
			BCR_TPS_Manager m = BCR_TPS_Manager.Instance;
			if (m_init == false)
			{
				// On the first Delay to fire, the wait also includes the UI decoration animation
				// length: start 10, triggerFloat 2 and length 1.5 fire after 13.5, while a later
				// Delay starting at 20 fires after 22.
				if ( Time.time > (m.GetUI().m_UIConversion.GetDecorationAnimationLegnth()+ m_startTime + m_param.triggerFloat) ) {
					m_isInvoke = true;
					m_init = true;
				}
			} else {
				if ( Time.time > (m_startTime + m_param.triggerFloat) ) {
					m_isInvoke = true;
				}
			}
			break;
		case Trigger.EnemyDead:
			BCR_TPS_Manager m1 = BCR_TPS_Manager.Instance;
			if ( m1.IsEnemyDead(m_param.triggerString) ) {
				m_isInvoke = true;
			}
			break;

		case Trigger.Scaned:
			BCR_TPS_Manager m2 = BCR_TPS_Manager.Instance;
			if ( m2.IsScanedEnemy(m_param.triggerString,m_param.triggerInt) ) {
				m_isInvoke = true;
			}
			break;

		case Trigger.MeleeStart:
			BCR_TPS_Manager m3 = BCR_TPS_Manager.Instance;
			if( m3.GetPlayer().IsMelee() ) {
				m_isInvoke = true;
			}
			break;

		case Trigger.NegotiationStart:
			BCR_TPS_Manager m4 = BCR_TPS_Manager.Instance;
			if( m4.IsNegotiation() ) {
				m_isInvoke = true;
			}
			break;

		case Trigger.AllEnemyDead:
			BCR_TPS_Manager m5 = BCR_TPS_Manager.Instance;
			if( m5.IsAllEnemyDead() ) {
				m_isInvoke = true;
			}
			break;
		}

		return m_isInvoke;
	}

	private void OnEvent()
	{
		BCR_TPS_EventTrigger trigger = m_param.triggerObject as BCR_TPS_EventTrigger;
		// Unregisters itself, so one event invokes the command only once.
		trigger.RemoveCallback( OnEvent );
		m_isInvoke = true;
	}

	private bool OnPlayerArrivesNode( BCR_TPS_PathNode a_node )
	{
		BCR_TPS_PathNode node = m_param.triggerObject as BCR_TPS_PathNode;
		// Returns true only for the configured node, which marks the callback as finished;
		// arrivals at other nodes return false.
		if ( node==a_node )
		{
			m_isInvoke = true;
			return true; // コールバック終了
		}
		return false;
	}

	private bool OnEnemyArrivesNode( BCR_TPS_PathNode a_node )
	{
		BCR_TPS_PathNode node = m_param.triggerObject as BCR_TPS_PathNode;
		if ( node==a_node )
		{
			m_isInvoke = true;
			return true; // コールバック終了
		}
		return false;
	}

	/// <summary>
	/// Called once, on the frame the trigger fires, before the first OnUpdate.
	/// </summary>
	protected virtual void OnStart()
	{
	}

	public State GetState() { return m_state; }

	public Param GetParam() { return m_param; }

	/// <summary>
	/// Array.Resize truncates or pads with default values to the counts each subclass declares; an
	/// enemy attack param, for example, ends up with one int, one string and empty float and object
	/// arrays.
	/// </summary>
	public void FormatParam()
	{
		Array.Resize<int>( ref m_param.argsInt, GetIntParamNum() );
		Array.Resize<float>( ref m_param.argsFloat, GetFloatParamNum() );
		Array.Resize<string>( ref m_param.argsString, GetStringParamNum() );
		Array.Resize<UnityEngine.Object>( ref m_param.argsObject, GetObjectParamNum() );
	}

	public Type GetCommandType()
	{
		return m_param.commandType;
	}

	protected Param m_param;	// パラメータ
	/// <summary>
	/// Index in the script's param list, counting disabled entries.
	/// </summary>
	protected int m_id;			// このコマンドを含んだスクリプトでのID
	protected float m_startTime;		// Init() されたときの時間

	/// <summary>
	/// Never cleared once true, so a fired trigger stays fired.
	/// </summary>
	private bool m_isInvoke;	// トリガーが発動した

	private State m_state;
}
