/*
 * Holds a stage's authored data (enemy definitions with weighted attack patterns, the command
 * vocabulary and an array of scripts) and runs those scripts one after another. On Start it
 * registers itself with the manager singleton and has every script set up its commands; if no
 * manager exists, neither step happens. Each UpdateScript call advances the current script once
 * and moves to the next script when the current one reports it has ended. The query methods
 * forward to whichever script is current, so they index m_scriptList with m_activeScriptIndex and
 * need it to be in range.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_Stage")]
public class BCR_TPS_Stage : BCR_TPS_SceneMerger
{
	public const int Version = 1;

	//-------------------------------------------------------------------------------

	[System.Serializable] public class AttackPatternElement
	{
		public int					weaponIndex;	// 武器インデックス.
		/// <summary>
		/// A relative weight: an element's chance is its useRatio divided by the sum of every
		/// useRatio in the pattern.
		/// </summary>
		public int					useRatio;		// 使用比率.
	}

	/// <summary>
	/// A weighted roulette over its elements, where each draw returns the weaponIndex of one
	/// element.
	/// </summary>
	[System.Serializable] public class AttackPattern
	{
		public List<AttackPatternElement>	elementArray;		// 要素配列.

		public AttackPattern( )
		{
			elementArray	= new List<AttackPatternElement>( );
		}

		/// <summary>
		/// Caches the sum of all weights. For example, ratios 3 and 1 give a base of 4.
		/// </summary>
		private void Setup( )
		{
			m_weaponUseRatioBase	= 0;
			for ( int i = 0; i < elementArray.Count; i++ )
			{
				m_weaponUseRatioBase	+= elementArray[i].useRatio;
			}
		}

		/// <summary>
		/// The total is computed lazily the first time and then reused, so edits to elementArray
		/// after that are not reflected unless the cached total is still 0.
		/// </summary>
		public int SelectWeapon( )
		{
			if ( m_weaponUseRatioBase == 0 )
			{
				Setup( );
			}

			// ルーレット発生.
			int	roulette	= Random.Range( 0, m_weaponUseRatioBase );
			// Walks the weights, subtracting each one until the roll falls inside an element. With
			// ratios [3,1] and base 4, rolls 0 to 2 pick the first element; roll 3 fails 3 < 3,
			// drops to 0 and picks the second, giving odds of 3/4 and 1/4.
			for ( int i = 0; i < elementArray.Count; i++ )
			{
				if ( roulette < elementArray[i].useRatio )
				{
					return elementArray[i].weaponIndex;
				}
				roulette	-= elementArray[i].useRatio;
			}
			// Reached when no element matched, as with an empty list or all-zero weights (the roll
			// is then 0 and 0 < 0 never holds). Weapon index 0 is returned in that case.
			return 0;
		}

		/// <summary>
		/// A pattern counts as usable once it has at least one element, whatever the weights are.
		/// </summary>
		public bool IsEnable( )
		{
			return elementArray.Count > 0;
		}

		/// <summary>
		/// Cached weight sum. A value of 0 means it has not been computed yet, or every weight is
		/// zero, which recomputes it on each draw.
		/// </summary>
		private int					m_weaponUseRatioBase;		// 武器使用.
	}

	[System.Serializable] public class Enemy
	{
		public string						enemyName;			// 敵名.
		public string						assetId;			// アセットID.
		public bool							isInstantDeathEnable	= false;	// 即死判定を有効にするか？.
		public int							poolNum					= 1;		// プール数.
		public int							score					= 1;		// スコア.
		public int							life					= 1;		// 体力.
		public float						moveSpeed				= 7.0f;		// 移動速度.
		public float						attackMoveSpeedRate		= 1.0f;		// 攻撃時移動用比率.
		public float						attackIntervalSecMin	= 1.0f;		// 攻撃感覚(最小秒数).
		public float						attackIntervalSecMax	= 2.0f;		// 攻撃感覚(最大秒数).
		public float						attackDelay				= 0.5f;		// 攻撃遅延秒数.
		public int							attackRatio				= 1;		// 攻撃比率.
		public float						attackTimeGaugeSpeed	= 2000.0f;	// 攻撃時タイムゲージ消費速度.
		public bool							isNotStagger			= false;	// よろけないか？.
		public bool							isHideOnStart			= false;	// 起動時非表示か.
		public int							hideRate				= 0;		// 物影から攻撃を行う割合.
		public int							attackMissRate			= 0;		// プレイヤーの攻撃を回避する確率.
		public float						stiffeningAfterAttack	= 0.0f;		// 攻撃後に硬直する秒数.
		public int							chainAttackRatio		= 0;		// 連続攻撃をする確率.
		public int							moveRatio				= 0;		// 移動攻撃をする確率.
		public int							moveAttackRatio			= 0;		// 移動しながら攻撃をする確率.
		public bool							isBoss					= false;	// ボスか.
		public List<AttackPattern>			attackPatternList;					// 攻撃パターンリスト.
		public List<AnimationClip>			extraAnimationList;					// 追加アニメリスト.

		/// <summary>
		/// Starts both lists empty so code reading a newly constructed Enemy sees an empty list
		/// rather than null.
		/// </summary>
		public Enemy( )
		{
			attackPatternList		= new List<AttackPattern>( );
			extraAnimationList		= new List<AnimationClip>( );
		}
	}

	public enum CommandType
	{
		Wait,						// 指定秒数待機.
		EnemyDeadWait,				// 指定した敵が死ぬのを待つ.
		EnemyEntry,					// 敵.
		EnemyActivate,				// 敵有効化.
		EnemyDeactivate,			// 敵無効化.
		ZoneMove,					// ゾーン移動.
		EnemyMoveForward,			// 敵が進む.
		CameraFocusEnemy,			// 指定敵にカメラをフォーカス.
		CameraUnfocus,				// カメラをフォーカス解除.
		BulletTime,					// バレットタイム.
		EnemyAttack,				// アタック.
		EnemyAttackPattern,			// アタック(パターン).
		WindowPopup,				// ウィンドウポップアップ.
		SneakingClear,				// 潜入クリア.
		AnimationPlay,				// アニメ.
		DemoStart,					// デモスタート.
		DemoEnd,					// デモエンド.
		CameraSwitch,				// カメラ切り替え.
		EnemyAnimationPlay,			// 敵アニメーション再生.
		PlayerAnimationPlay,		// プレイヤーアニメーション再生.
		Mask,						// マスク.
	}

	public enum CommandTrigger
	{
		Immediate,					// 即座に発生.
		Delay,						// 指定秒数経過後に発生.
		Event,						// イベント発生.
		PlayerArrivesNode,			// プレイヤーが指定のノードに到達した場合、発生.
		EnemyDead,					// 指定の敵が撃破された場合、発生.
		EnemyArrivesNode,			// 敵が指定ノードに到達した場合、発生.
		Scaned,						// 敵がスキャンされた場合、発生.
		MeleeStart,					// 近接攻撃発生時に発生.
		AllEnemyDead,				// 全ての敵が死んだ場合に発生.
		NegotiationStart,			// ネゴシエーション発生時に発生.
	}

	/// <summary>
	/// Each member is an index into a Command's paramIntArray. Members share 0 because each applies
	/// to a different commandType, so the meaning of a slot depends on the command's type.
	/// </summary>
	public enum CommandParamInt
	{
		ZoneMove_Branch						= 0,	// ゾーン移動.　値1:. ※常に0.

		EnemyAttack_WeaponIndex				= 0,	// 敵攻撃. 値1:武器インデックス.
		EnemyAttackPattern_PatternIndex		= 0,	// 敵攻撃(パターン). 値1:攻撃パターンインデックス.
	}

	public enum CommandParamFloat
	{
		BulletTime_Time						= 0,	// バレットタイム.　値1: 継続秒.
		CameraSwitch_InterpolationTime		= 0,	// カメラ切り替え.　値1: 補間秒.
		ZoneMove_FadeWait					= 0,	// ゾーン移動.　値1: フェードで画面が隠れた状態で待機する時間.
	}

	/// <summary>
	/// Indexes paramStringArray. EnemyEntry and EnemyAnimationPlay use two slots (0 and 1); the
	/// other commands use slot 0 only.
	/// </summary>
	public enum CommandParamString
	{
		EnemyDeadWait_EnemyInstanceName			= 0,	// 敵死亡待機. 値1:敵名.
		EnemyEntry_EnemyName					= 0,	// 敵配置. 値1:敵名.
		EnemyEntry_EnemyInstanceName			= 1,	// 敵配置. 値2:敵インスタンス名.
		EnemyActivate_EnemyInstanceName			= 0,	// 敵有効化.　値1:敵インスタンス名.
		EnemyDeactivate_EnemyInstanceName		= 0,	// 敵無効化.　値1:敵インスタンス名.
		EnemyMoveForward_EnemyInstanceName		= 0,	// 敵前進.　値1:敵インスタンス名.
		CameraFocusEnemy_EnemyInstanceName		= 0,	// カメラ敵フォーカス.　値1:敵インスタンス名.
		EnemyAttack_EnemyInstanceName			= 0,	// 敵攻撃.　値1:敵インスタンス名.
		EnemyAttackPattern_EnemyInstanceName	= 0,	// 敵攻撃(パターン). 値1:敵インスタンス名.
		EnemyAnimationPlay_CharacterName		= 0,	// 敵アニメーション再生. 値1:敵インスタンス名.
		EnemyAnimationPlay_AnimationName		= 1,	// 敵アニメーション再生. 値2:アニメ名.
		PlayerAnimationPlay_AnimationName		= 0,	// プレイヤーアニメーション再生. 値1:アニメ名.
	}

	/// <summary>
	/// Indexes paramObjectArray; Mask uses slots 0 and 1.
	/// </summary>
	public enum CommandParamObject
	{
		EnemyEntry_Object_EntryPoint		= 0,	// 敵配置. 値1:エントリーポイント.
		WindowPopup_Contents				= 0,	// ウィンドウポップアップ.　値1: デモコンテンツ.

		Mask_TutorialID						= 0,	// チュートリアルID.
		Mask_MaskID							= 1,	// マスクID.

		AnimationPlay_Animation				= 0,	// アニメーション再生. 値1:アニメーション.
		CameraSwitch_Camera					= 0,	// カメラ切り替え.
	}

	//-------------------------------------------------------------------------------

	[System.Serializable] public class Command
	{
		//-------------------
		public Command( )
		{
			Init( );
		}

		/// <summary>
		/// Copy constructor. Init runs first so the copy gets its own fresh arrays instead of
		/// sharing the source's. Object references such as eventTrigger, arrivalTargetNode and the
		/// entries of paramObjectArray still point to the same objects.
		/// </summary>
		public Command( Command a_command )
		{
			Init( );

			enabled				= a_command.enabled;
			commandType			= a_command.commandType;
			waitTime			= a_command.waitTime;
			value				= a_command.value;
			eventTrigger		= a_command.eventTrigger;
			arrivalTargetNode	= a_command.arrivalTargetNode;
			deadWaitEnemyName	= a_command.deadWaitEnemyName;
			trigger				= a_command.trigger;

			// Array.CopyTo throws if a source array is longer than the 8-slot destination, so the
			// source arrays must not exceed 8 elements.
			a_command.paramIntArray.CopyTo( paramIntArray, 0 );
			a_command.paramFloatArray.CopyTo( paramFloatArray, 0 );
			a_command.paramStringArray.CopyTo( paramStringArray, 0 );
			a_command.paramObjectArray.CopyTo( paramObjectArray, 0 );

			comment				= a_command.comment;
		}

		//-------------------
		private void Init( )
		{
			// Eight slots per parameter type, well above the highest index the parameter enums use
			// (1).
			paramIntArray		= new int[8];
			paramFloatArray		= new float[8];
			paramStringArray	= new string[8];
			paramObjectArray	= new Object[8];

			// enabled has no field initializer, so without this line every new command would start
			// disabled.
			enabled				= true;
			value				= 0;
		}

		//-------------------
		public bool						enabled;							// 有効か.
		public CommandType				commandType;						// コマンド種別.
		public float					waitTime			= 0.0f;			// 待機時間.
		public int						value				= 0;			// 値.
		public BCR_TPS_EventTrigger		eventTrigger;						// イベントトリガー.
		public BCR_TPS_PathNode			arrivalTargetNode;					// 到着トリガー用ノード.
		public string					deadWaitEnemyName;					// 死亡待機する敵インスタンス名.
		public CommandTrigger			trigger;							// コマンド発生条件.
		public int[]					paramIntArray;						// int値配列.
		public float[]					paramFloatArray;					// flaot値配列.
		public string[]					paramStringArray;					// string値配列.
		public Object[]					paramObjectArray;					// Object配列.
		public string					comment;							// コメント.
	}

	//-------------------
	[HideInInspector]
	public int								m_version		= 0;			// TPSバージョン.

	public BCR_TPS_PathNode					m_playerEntryPoint;				// プレイヤー進入ポイント.
	public Transform						m_playerGameClearLocator;		// プレイヤーゲームクリア時配置.
	public List<AnimationClip>				m_playerExtraAnimationList;		// プレイヤー追加アニメ.

	public BCR_TPS_Script[]					m_scriptList;					// スクリプトリスト.

	/// <summary>
	/// Index of the script now running. It equals m_scriptList.Length once every script has ended.
	/// </summary>
	private int								m_activeScriptIndex	= 0;			// 有効なスクリプトのインデックス.

	public List<Enemy>						m_enemyList;					// 敵リスト.		※Editor専用.
	
	public List<Command>					m_commandList;					// スクリプトコマンドリスト.		※Editor専用.

	//-------------------------------------------------------------------------------
	private void Start( )
	{
		BCR_TPS_Manager	manager		= BCR_TPS_Manager.Instance;
		if ( manager != null )
		{
			manager.EntryStage( this );

			// Sets up every script at Start, not just the first, so later scripts are ready when
			// UpdateScript reaches them.
			for ( int i = 0; i < m_scriptList.Length; i++ )
			{
				m_scriptList[i].SetupCommand( );
			}
		}
	}

	/// <summary>
	/// No range check is made. An index at or past Length turns UpdateScript into a no-op, but the
	/// forwarding getters below would then index out of range.
	/// </summary>
	public void StartScript( int a_scriptIndex )
	{
		m_activeScriptIndex	= a_scriptIndex;
	}

	/// <summary>
	/// Runs one update of the current script per call. With two scripts, the index becomes 1 when
	/// the first ends and 2 when the second ends, after which the guard below returns at once.
	/// </summary>
	public void UpdateScript( )
	{
		// 全てのスクリプトが終わった.
		if ( m_activeScriptIndex >= m_scriptList.Length )		{	return;	}


		m_scriptList[m_activeScriptIndex].UpdateCommand( );

		// ゾーンを分割した場合.
		if ( m_scriptList[m_activeScriptIndex].IsEnd( ) )
		{
			// The next script begins on the following call, not within this one.
			m_activeScriptIndex++;
		}
	}

	public List<string> GetEnemyNameList( )
	{
		return m_scriptList[m_activeScriptIndex].GetEnemyNameList( );
	}

	/// <summary>
	/// Stage-level data that does not depend on the active script.
	/// </summary>
	public Transform GetPlayerGameClearLocator( )
	{
		return m_playerGameClearLocator;
	}

	/// <summary>
	/// Returns the active script's entry point, not the stage's own m_playerEntryPoint field.
	/// </summary>
	public BCR_TPS_PathNode GetPlayerEntryPoint( )
	{
		return m_scriptList[m_activeScriptIndex].m_playerEntryPoint;
	}

	public List<AnimationClip> GetPlayerExtraAnimationList( )
	{
		return m_playerExtraAnimationList;
	}

	public BCR_TPS_ScriptCommand FindCommand( BCR_TPS_ScriptCommand.Param a_param )
	{
		return m_scriptList[m_activeScriptIndex].FindCommand( a_param );
	}

	/// <summary>
	/// Forwards to the active script, like the other queries here.
	/// </summary>
	public int GetZoneMoveCount( )
	{
		return m_scriptList[m_activeScriptIndex].GetZoneMoveCount( );
	}
}
