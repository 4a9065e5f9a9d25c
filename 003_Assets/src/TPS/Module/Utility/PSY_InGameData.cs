/*
 * Holds the state of one battle run: the ADV script IDs and mission IDs, the evaluations, and the
 * flags for the optional Karanomori branch. Callers store IDs and flags with the set methods, call
 * initInGameState to move to None, then call nextInGameState to step through the sequence.
 * getCurrentAdvScriptId and getCurrentMissionId pick the ID that belongs to the current state. The
 * two Karanomori flags decide the branches at None, PostBattleAdv and KaranomoriAdv2. The stored
 * evaluations are kept for readers and do not affect any transition.
 */
using UnityEngine;


/// <summary>
/// バトル進行状態を保存するデータ.
/// </summary>
[System.Serializable]
public class PSY_InGameData {

	//--------------------------------------------------------------------------------
	// 列挙型.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 特別な任務を実行する為のバトル進行状態.
	/// </summary>
	public enum InGameState {
		None = 0,				// 初期状態
		KaranomoriAdv1,			// 空っぽ章１発生ADV
		PreBattleAdv,			// 任務開始前ADV
		Mission,				// 任務
		Result,					// 任務評価
		PostBattleAdv,			// 任務終了直後ADV
		KaranomoriAdv2,			// 空っぽ章２発生ADV
		KaranomoriMission,		// 空っぽ発生（抜刀任務）
		KaranomoriResult,		// 空っぽ章任務評価
		KaranomoriAdv3,			// 空っぽ章３発生ADV
		End,					// 終了
	};

	/// <summary>
	/// 任務終了後の評価.
	/// </summary>
	public enum ResultEvaluation {
		None = 0,				// 初期状態
		Retire,					// リタイア
		Fail,
		Normal,
		Best,					// 任務ランク５
	};
	
	//--------------------------------------------------------------------------------
	// プロパティ.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 現在実行しているバトル進行状態.
	/// </summary>
	public InGameState InGameStateValue { get { return inGameState; } }
	/// <summary>
	/// 任務前ADV章ID.
	/// </summary>
	public string PreBattleAdvScriptId { get { return preBattleAdvScriptId; } }
	/// <summary>
	/// 任務後ADV章ID.
	/// </summary>
	public string PostBattleAdvScriptId { get { return postBattleAdvScriptId; } }
	/// <summary>
	/// 任務ID.
	/// </summary>
	public string MissionId { get { return missionId; } }
	/// <summary>
	/// 任務評価.
	/// </summary>
	public ResultEvaluation MissionEvaluation { get { return missionEvaluation; } }
	/// <summary>
	/// 空っぽ章1章ID.
	/// </summary>
	public string KaranomoriAdv1ScriptId {
		// When karanomoriOccurrence is false, each Karanomori ID getter returns an empty string
		// even if an ID was stored, so in a Karanomori state getCurrentAdvScriptId also yields
		// empty.
		get { return karanomoriOccurrence ? karanomoriAdv1ScriptId : string.Empty; }
	}
	/// <summary>
	/// 空っぽ章2章ID.
	/// </summary>
	public string KaranomoriAdv2ScriptId {
		get { return karanomoriOccurrence ? karanomoriAdv2ScriptId : string.Empty; }
	}
	/// <summary>
	/// 空っぽ章3章ID.
	/// </summary>
	public string KaranomoriAdv3ScriptId {
		get { return karanomoriOccurrence ? karanomoriAdv3ScriptId : string.Empty; }
	}
	/// <summary>
	/// 空っぽ任務ID.
	/// </summary>
	public string KaranomoriMissionId {
		get { return karanomoriOccurrence ? karanomoriMissionId : string.Empty; }
	}
	/// <summary>
	/// 空っぽ任務評価.
	/// </summary>
	public ResultEvaluation KaranomoriMissionEvaluation { get { return karanomoriMissionEvaluation; } }
	/// <summary>
	/// 空っぽ発生フラグ.
	/// </summary>
	public bool KaranomoriOccurrence { get { return karanomoriOccurrence; } }
	/// <summary>
	/// 空っぽ犯人発見フラグ.
	/// </summary>
	public bool KaranomoriCriminalDiscovery {
		// Discovery only reads true when occurrence is also set; setting discovery alone is hidden
		// by this getter.
		get { return karanomoriOccurrence && karanomoriCriminalDiscovery; }
	}
	
	//--------------------------------------------------------------------------------
	// メンバ変数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// バトル進行状況.
	/// </summary>
	private InGameState			inGameState = InGameState.End;
	/// <summary>
	/// 任務開始前ADV.
	/// </summary>
	private string				preBattleAdvScriptId = string.Empty;
	/// <summary>
	/// 任務終了後ADV.
	/// </summary>
	private string				postBattleAdvScriptId = string.Empty;
	/// <summary>
	/// 最終任務.
	/// </summary>
	private string				missionId = string.Empty;
	/// <summary>
	/// 最終任務評価.
	/// </summary>
	private ResultEvaluation	missionEvaluation = ResultEvaluation.None;
	/// <summary>
	/// 空っぽ1章.
	/// </summary>
	private string				karanomoriAdv1ScriptId = string.Empty;
	/// <summary>
	/// 空っぽ2章.
	/// </summary>
	private string				karanomoriAdv2ScriptId = string.Empty;
	/// <summary>
	/// 空っぽ3章.
	/// </summary>
	private string 				karanomoriAdv3ScriptId = string.Empty;
	/// <summary>
	/// 空っぽ任務.
	/// </summary>
	private string 				karanomoriMissionId = string.Empty;
	/// <summary>
	/// 空っぽ任務評価.
	/// </summary>
	private ResultEvaluation	karanomoriMissionEvaluation = ResultEvaluation.None;
	/// <summary>
	/// 空っぽ発生フラグ.
	/// </summary>
	private bool				karanomoriOccurrence = false;
	/// <summary>
	/// 空っぽ犯人発見フラグ.
	/// </summary>
	private bool				karanomoriCriminalDiscovery = false;

	//--------------------------------------------------------------------------------
	// メンバ関数.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 現在進行中のADV章/ファイル名を取得する為の関数.
	/// </summary>
	/// <returns>ファイル名(path無し)</returns>
	public string getCurrentAdvScriptId() {
		// Only the five ADV states have a script ID. Mission, Result, None, End and the others
		// fall through to an empty string.
		switch(InGameStateValue) {
		case InGameState.PreBattleAdv:
			return PreBattleAdvScriptId;
		case InGameState.PostBattleAdv:
			return PostBattleAdvScriptId;
		case InGameState.KaranomoriAdv1:
			return KaranomoriAdv1ScriptId;
		case InGameState.KaranomoriAdv2:
			return KaranomoriAdv2ScriptId;
		case InGameState.KaranomoriAdv3:
			return KaranomoriAdv3ScriptId;
		}

		return string.Empty;
	}

	/// <summary>
	/// 現在進行中の任務のファイル名を取得する為の関数.
	/// </summary>
	/// <returns>ファイル名(path無し)</returns>
	public string getCurrentMissionId() {
		// Only the two mission states have an ID; every other state, including Result and
		// KaranomoriResult, returns an empty string.
		switch(InGameStateValue) {
		case InGameState.Mission:
			return MissionId;
		case InGameState.KaranomoriMission:
			return KaranomoriMissionId;
		}

		return string.Empty;
	}
	
	//--------------------------------------------------------------------------------
	// 特別任務実行の状態を変化させる処理.
	//--------------------------------------------------------------------------------
	/// <summary>
	/// バトル進行状態を初期状態に.
	/// </summary>
	public void initInGameState() {
		// Resets only the state, not the IDs or flags, while clear resets only the data. A fresh
		// run needs both calls, with the setters in between.
		inGameState = InGameState.None;
	}
	
	/// <summary>
	/// 全データを、デフォルト値で初期化する.
	/// </summary>
	public void clear() {
		// inGameState is not touched here, so a run in progress keeps its position.
		preBattleAdvScriptId = string.Empty;
		postBattleAdvScriptId = string.Empty;
		missionId = string.Empty;
		missionEvaluation = ResultEvaluation.None;
		karanomoriAdv1ScriptId = string.Empty;
		karanomoriAdv2ScriptId = string.Empty;
		karanomoriAdv3ScriptId = string.Empty;
		karanomoriMissionId = string.Empty;
		karanomoriMissionEvaluation = ResultEvaluation.None;
		karanomoriOccurrence = false;
		karanomoriCriminalDiscovery = false;
	}
	
	/// <summary>
	/// 現在のバトル進行状態を元に、次の状態に移行させる処理.
	/// </summary>
	public void nextInGameState() {
		// Example with occurrence true and discovery false: None, KaranomoriAdv1, PreBattleAdv,
		// Mission, Result, PostBattleAdv, KaranomoriAdv2, End. With occurrence false the run is
		// None, PreBattleAdv, Mission, Result, PostBattleAdv, End.
		switch(inGameState) {
		case InGameState.None:
			if(karanomoriOccurrence) {
				inGameState = InGameState.KaranomoriAdv1;
			} else {
				inGameState = InGameState.PreBattleAdv;
			}
			break;
		case InGameState.KaranomoriAdv1:
			inGameState = InGameState.PreBattleAdv;
			break;
		case InGameState.PreBattleAdv:
			inGameState = InGameState.Mission;
			break;
		case InGameState.Mission:
			inGameState = InGameState.Result;
			break;
		case InGameState.Result:
			inGameState = InGameState.PostBattleAdv;
			break;
		case InGameState.PostBattleAdv:
			if(karanomoriOccurrence) {
				inGameState = InGameState.KaranomoriAdv2;
			} else {
				inGameState = InGameState.End;
			}
			break;
		case InGameState.KaranomoriAdv2:
			// This is the only place the raw discovery field is read; reaching here already
			// requires occurrence to be true at PostBattleAdv.
			if(karanomoriCriminalDiscovery) {
				inGameState = InGameState.KaranomoriMission;
			} else {
				inGameState = InGameState.End;
			}
			break;
		case InGameState.KaranomoriMission:
			inGameState = InGameState.KaranomoriResult;
			break;
		case InGameState.KaranomoriResult:
			inGameState = InGameState.KaranomoriAdv3;
			break;
		case InGameState.KaranomoriAdv3:
			inGameState = InGameState.End;
			break;
		default:
			// End has no case of its own, so stepping from End, the initial value, wraps to None
			// and begins a new run.
			inGameState = InGameState.None;
			break;
		}
	}

	/// <summary>
	/// 任務前後のADV章IDと任務IDを設定する.
	/// </summary>
	/// <param name="preBattleAdv">Pre battle adv.</param>
	/// <param name="postBattleAdv">Post battle adv.</param>
	/// <param name="mission">Mission.</param>
	public void setMissionId(string preBattleAdv, string postBattleAdv, string mission) 
	{
		// Only stores the IDs; nothing here changes inGameState.
		preBattleAdvScriptId = preBattleAdv;
		postBattleAdvScriptId = postBattleAdv;
		missionId = mission;
	}

	/// <summary>
	/// 最終任務評価データを設定.
	/// </summary>
	/// <param name="evaluation">Evaluation.</param>
	public void setMissionEvaluation(ResultEvaluation evaluation) 
	{
		missionEvaluation = evaluation;
	}

	/// <summary>
	/// 空っぽADV・任務IDを設定する.
	/// </summary>
	/// <param name="adv1">空っぽ1章ID.</param>
	/// <param name="adv2">空っぽ2章ID.</param>
	/// <param name="adv3">空っぽ3章ID.</param>
	/// <param name="mission">空っぽ任務ID.</param>
	public void setKaranomoriId(string adv1, string adv2, string adv3, string mission) {
		karanomoriAdv1ScriptId = adv1;
		karanomoriAdv2ScriptId = adv2;
		karanomoriAdv3ScriptId = adv3;
		karanomoriMissionId = mission;
	}


	/// <summary>
	/// 空っぽ発生フラグと犯人発見フラグを設定する.
	/// </summary>
	/// <param name="occurrence">空っぽ発生フラグ.</param>
	/// <param name="criminalDiscovery">空っぽ犯人発見フラグ.</param>
	public void setKaranomoriFlag(bool occurrence, bool criminalDiscovery) {
		// Read at the next transition, so the flags must be set before stepping from None for
		// KaranomoriAdv1 to be chosen.
		karanomoriOccurrence = occurrence;
		karanomoriCriminalDiscovery = criminalDiscovery;
	}

	/// <summary>
	/// 空っぽ任務評価を設定する.
	/// </summary>
	/// <param name="evaluation">空っぽ任務評価.</param>
	public void setKaranomoriMissionEvaluation(ResultEvaluation evaluation) {
		karanomoriMissionEvaluation = evaluation;
	}
}
