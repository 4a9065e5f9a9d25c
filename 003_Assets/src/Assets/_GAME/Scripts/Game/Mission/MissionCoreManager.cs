/*
 * Holds the state of one mission run: the script ids for the ADV scenes, the battle ids for the
 * normal path and the Karanomori path, the scenario area parameters and the current in-game stage.
 * Callers fill these through the setters and call InitInGameState to enter None. Each
 * NextInGameState call then moves one stage, and GetCurrentAdvScriptId or GetCurrentBattleId read
 * the id that belongs to that stage. Clear empties the mission and Karanomori fields but keeps the
 * stage and the scenario parameters. The tutorial save, load and delete methods store a subset of
 * the fields through PlayerDataManager.
 */
using UnityEngine;

public class MissionCoreManager : MonoBehaviour
{
    public enum InGameState
    {
        None,                  // 未セット
        KaranomoriAdv1,        // 空乃守関連ADV前半
        PreBattleAdv,          // バトル前ADV
        Battle,                // バトル
        PostBattleAdv,         // バトル後ADV
        Result,                // リザルト
        KaranomoriAdv2,        // 空乃守関連ADV中盤
        KaranomoriBattle,      // 空乃守関連バトル
        KaranomoriAdv3,        // 空乃守関連ADV後半
        KaranomoriResult,      // 空乃守関連リザルト
        End,                   // 終了
    }

    public enum ResultEvaluation
    {
        None,      // なし
        Retire,    // リタイア
        Fail,      // 失敗
        Normal,    // 通常成功
        Best,      // 完全成功
    }

    /// <summary>
    /// Sentinel for "no battle", used as the default of both battle ids and as GetCurrentBattleId's
    /// result outside the battle stages.
    /// </summary>
    public static readonly int BATTLE_ID_NONE = -1;

    private int battleZoneId;
    public int BattleZoneId => battleZoneId;

    /// <summary>
    /// Starts at End, so before InitInGameState both current-id getters return their empty values.
    /// </summary>
    private InGameState inGameState = InGameState.End;
    public InGameState InGameStateValue => inGameState;

    private string preBattleAdvScriptId = string.Empty;
    public string PreBattleAdvScriptId => preBattleAdvScriptId;

    private string postBattleAdvScriptId = string.Empty;
    public string PostBattleAdvScriptId => postBattleAdvScriptId;

    private int battleId = BATTLE_ID_NONE;
    public int BattleId => battleId;

    private int playedMissionId;
    public int PlayedMissionId => playedMissionId;

    private int supportCharacterId;
    public int SupportCharacterId => supportCharacterId;

    private int scenarioAreaStressLevel;
    public int ScenarioAreaStressLevel => scenarioAreaStressLevel;

    private string scenarioAreaId = string.Empty;
    public string ScenarioAreaId => scenarioAreaId;

    private string scenarioAreaName = string.Empty;
    public string ScenarioAreaName => scenarioAreaName;

    private string scenarioMissionName = string.Empty;
    public string ScenarioMissionName => scenarioMissionName;

    private string karanomoriAdv1ScriptId = string.Empty;
    /// <summary>
    /// The stored id survives while karanomoriOccurrence is false but reads as empty, so
    /// GetCurrentAdvScriptId also yields empty for the Karanomori ADV stages.
    /// </summary>
    public string KaranomoriAdv1ScriptId => karanomoriOccurrence ? karanomoriAdv1ScriptId : string.Empty;

    private string karanomoriAdv2ScriptId = string.Empty;
    public string KaranomoriAdv2ScriptId => karanomoriOccurrence ? karanomoriAdv2ScriptId : string.Empty;

    private string karanomoriAdv3ScriptId = string.Empty;
    public string KaranomoriAdv3ScriptId => karanomoriOccurrence ? karanomoriAdv3ScriptId : string.Empty;

    private int karanomoriBattleId = BATTLE_ID_NONE;
    public int KaranomoriBattleId => karanomoriBattleId;

    private float karanomoriInvestigateRate;
    public float KaranomoriInvestigateRate => karanomoriInvestigateRate;

    private bool karanomoriOccurrence;
    public bool KaranomoriOccurrence => karanomoriOccurrence;

    private bool karanomoriCriminalDiscovery;
    /// <summary>
    /// Reads true only when occurrence is also set, but NextInGameState checks the raw field
    /// instead.
    /// </summary>
    public bool KaranomoriCriminalDiscovery => karanomoriOccurrence && karanomoriCriminalDiscovery;

    /// <summary>
    /// Created by Initialize, or on demand by CheckInstanceResultEvaluationCount, so Clear works
    /// even before Initialize has run.
    /// </summary>
    private PSY_ResultEvaluationCount resultEvaluationCount;

    // ########## メソッド定義
    public int IncBattleZoneId(int value=1)
    {
        // 0以下なら現在のIDを返す
        if (value <= 0) { return BattleZoneId; }

        // 引数値を加算してバトルゾーンIDに加算しつつ返す
        return battleZoneId += value;
    }

    /// <summary>
    /// Both Clear and InitInGameState call this, so the zone counter restarts at 0 for each run.
    /// IncBattleZoneId then counts up from 0: it returns 1 after one default call, while a value of
    /// 0 or below returns the current id unchanged.
    /// </summary>
    public void ResetBattleZoneId()
    {
        battleZoneId = 0;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        // Replaces any existing counter with a new instance, so earlier counts are dropped.
        resultEvaluationCount = new PSY_ResultEvaluationCount();
    }

    /// <summary>
    /// 現在のADVスクリプトID取得
    /// </summary>
    /// <returns>現在のADVスクリプトIDを返す</returns>
    public string GetCurrentAdvScriptId()
    {
        // Cases that are not ADV stages (None, Battle, Result, KaranomoriBattle, KaranomoriResult,
        // End) fall to the empty string below.
        switch (InGameStateValue)
        {
            case InGameState.PreBattleAdv:      return PreBattleAdvScriptId;
            case InGameState.PostBattleAdv:     return PostBattleAdvScriptId;
            case InGameState.KaranomoriAdv1:    return KaranomoriAdv1ScriptId;
            case InGameState.KaranomoriAdv2:    return KaranomoriAdv2ScriptId;
            case InGameState.KaranomoriAdv3:    return KaranomoriAdv3ScriptId;
            default: break;
        }

        return string.Empty;
    }

    /// <summary>
    /// 現在のバトルID取得
    /// </summary>
    /// <returns>現在のバトルIDを返す</returns>
    public int GetCurrentBattleId()
    {
        // KaranomoriBattleId is not gated by the occurrence flag the way the Karanomori ADV ids
        // are.
        switch (InGameStateValue)
        {
            case InGameState.Battle:            return BattleId;
            case InGameState.KaranomoriBattle:  return KaranomoriBattleId;
            default: break;
        }

        return BATTLE_ID_NONE;
    }

    /// <summary>
    /// ゲーム内状態を初期化する
    /// </summary>
    public void InitInGameState()
    {
        // Only the stage and the zone counter change here. Ids and flags must already be set, or
        // be set before the first NextInGameState, because that call reads them.
        inGameState = InGameState.None;

        // バトルゾーンID
        ResetBattleZoneId();
    }

    public PSY_ResultEvaluationCount CheckInstanceResultEvaluationCount()
    {
        if (resultEvaluationCount == null)
        {
            resultEvaluationCount = new PSY_ResultEvaluationCount();
        }
        return resultEvaluationCount;
    }

    /// <summary>
    /// マネージャーの情報をクリアする
    /// </summary>
    public void Clear()
    {
        // Uses the lazy accessor so the counter is cleared even if Initialize never ran. The
        // scenario area fields and inGameState are left as they were.
        CheckInstanceResultEvaluationCount().Clear();

        // ミッションID
        preBattleAdvScriptId = string.Empty;
        postBattleAdvScriptId = string.Empty;
        battleId = BATTLE_ID_NONE;

        // バトルゾーンID
        ResetBattleZoneId();

        // プレイしたミッションID、補助キャラクターID
        playedMissionId = 0;
        supportCharacterId = 0;

        // 空乃守
        karanomoriAdv1ScriptId = string.Empty;
        karanomoriAdv2ScriptId = string.Empty;
        karanomoriAdv3ScriptId = string.Empty;
        karanomoriBattleId = BATTLE_ID_NONE;

        // 調査率
        karanomoriInvestigateRate = 0.0f;

        // 発生状態、犯人発見
        karanomoriOccurrence = false;
        karanomoriCriminalDiscovery = false;
    }

    /// <summary>
    /// Advances one stage per call, rereading the flags and ids each time. For example, with
    /// occurrence true, discovery true, a non-empty pre-battle id and an empty post-battle id: None
    /// → KaranomoriAdv1 → PreBattleAdv → Battle → Result → KaranomoriAdv2 → KaranomoriBattle →
    /// KaranomoriResult → End.
    /// </summary>
    public void NextInGameState()
    {
        switch (inGameState)
        {
            // Sharing the None branch means that calling this while at End, or at any value
            // without its own case, starts the flow again from the first stage choice.
            default:
            case InGameState.None:
                // The Karanomori opening ADV takes priority. After it, the KaranomoriAdv1 case
                // makes the same pre-battle-ADV-or-battle choice as the else branches here.
                if (karanomoriOccurrence)
                {
                    inGameState = InGameState.KaranomoriAdv1;
                }
                else if (!PreBattleAdvScriptId.IsNullOrEmpty())
                {
                    inGameState = InGameState.PreBattleAdv;
                }
                else
                {
                    inGameState = InGameState.Battle;
                }
                break;

            case InGameState.KaranomoriAdv1:
                inGameState = InGameState.PreBattleAdv;
                // This check overrides the assignment just above, so an empty pre-battle id goes
                // straight to Battle.
                if (!PreBattleAdvScriptId.IsNullOrEmpty())
                {
                    inGameState = InGameState.PreBattleAdv;
                }
                else
                {
                    inGameState = InGameState.Battle;
                }
                break;

            case InGameState.PreBattleAdv:
                inGameState = InGameState.Battle;
                break;

            case InGameState.Battle:
                // An empty post-battle id skips that ADV and goes directly to the result stage.
                if (!PostBattleAdvScriptId.IsNullOrEmpty())
                {
                    inGameState = InGameState.PostBattleAdv;
                }
                else
                {
                    inGameState = InGameState.Result;
                }
                break;

            case InGameState.PostBattleAdv:
                inGameState = InGameState.Result;
                break;

            case InGameState.Result:
                // The flag is read at this moment, so setting or clearing it during a run changes
                // the route taken after the result.
                if (karanomoriOccurrence)
                {
                    inGameState = InGameState.KaranomoriAdv2;
                }
                else
                {
                    inGameState = InGameState.End;
                }
                break;

            case InGameState.KaranomoriAdv2:
                // Without a discovered criminal the run ends after the second Karanomori ADV, with
                // no Karanomori battle or result.
                if (karanomoriCriminalDiscovery)
                {
                    inGameState = InGameState.KaranomoriBattle;
                }
                else
                {
                    inGameState = InGameState.End;
                }
                break;

            case InGameState.KaranomoriBattle:
                inGameState = InGameState.KaranomoriResult;
                break;

            case InGameState.KaranomoriAdv3:
                inGameState = InGameState.KaranomoriResult;
                break;

            case InGameState.KaranomoriResult:
                inGameState = InGameState.End;
                break;
        }
    }

    /// <summary>
    /// Stores the values without checks. Empty ADV ids make NextInGameState skip those stages.
    /// </summary>
    public void SetMissionId(string preBattleAdv, string postBattleAdv, int battle)
    {
        // ADVのスクリプトID
        SetAdvId(preBattleAdv, postBattleAdv);
        // バトルのID
        SetBattleId(battle);
    }

    public void SetAdvId(string preBattleAdv, string postBattleAdv)
    {
        // バトル前のADV
        preBattleAdvScriptId = preBattleAdv;
        // バトル後のADV
        postBattleAdvScriptId = postBattleAdv;
    }

    public void SetBattleId(int battle)
    {
        // バトル
        battleId = battle;
    }

    public void SetPlayedMissionId(int missionId)
    {
        playedMissionId = missionId;
    }

    public void SetSupportCharacterId(int characterId)
    {
        supportCharacterId = characterId;
    }

    public void SetScenarioParam(int stressLevel, string areaId, string areaName, string missionName)
    {
        scenarioAreaStressLevel = stressLevel;
        scenarioAreaId = areaId;
        scenarioAreaName = areaName;
        scenarioMissionName = missionName;
    }

    public void SetKaranomoriId(string adv1, string adv2, string adv3, int battle)
    {
        // ADVのスクリプトID
        SetKaranomoriAdvId(adv1, adv2, adv3);
        // バトルのID
        SetKaranomoriBattleId(battle);
    }

    public void SetKaranomoriAdvId(string adv1, string adv2, string adv3)
    {
        karanomoriAdv1ScriptId = adv1;
        karanomoriAdv2ScriptId = adv2;
        karanomoriAdv3ScriptId = adv3;
    }

    public void SetKaranomoriBattleId(int battle)
    {
        karanomoriBattleId = battle;
    }

    /// <summary>
    /// These two flags choose the Karanomori route in NextInGameState and gate the Karanomori ADV
    /// id getters and KaranomoriCriminalDiscovery.
    /// </summary>
    public void SetKaranomoriFlag(bool occurrence, bool criminalDiscovery)
    {
        karanomoriOccurrence = occurrence;
        karanomoriCriminalDiscovery = criminalDiscovery;
    }

    public void SetKaranomoriInvestigateRate(float investigateRate)
    {
        // Stored as given with no range check. It is reset to 0 only by Clear.
        karanomoriInvestigateRate = investigateRate;
    }

    /// <summary>
    /// チュートリアル最初のクエストデータをセーブする
    /// </summary>
    public void SaveTutorialFirstMissionData()
    {
        // Only the normal-mission and scenario fields are written. Karanomori ids, flags, the
        // investigate rate, the zone counter and the stage are not saved. isActiveData marks the
        // record so that LoadTutorialFirstMissionData accepts it.
        SaveDataTutorialFirstMission saveData = new SaveDataTutorialFirstMission();
        saveData.isActiveData = true;
        saveData.supportCharacterId                  = supportCharacterId;
        saveData.playedMissionId                     = playedMissionId;
        saveData.preBattleAdvScriptId                = preBattleAdvScriptId;
        saveData.postBattleAdvScriptId               = postBattleAdvScriptId;
        saveData.battleId                            = battleId;
        saveData.scenarioAreaStressLevel             = scenarioAreaStressLevel;
        saveData.scenarioAreaId                      = scenarioAreaId;
        saveData.scenarioAreaName                    = scenarioAreaName;
        saveData.scenarioMissionName                 = scenarioMissionName;

        Singleton<PlayerDataManager>.Instance.SaveSerializeData<SaveDataTutorialFirstMission>(saveData);
    }

    /// <summary>
    /// チュートリアル最初のクエストデータをロードする
    /// </summary>
    /// <returns>ロードに成功したらtrueを返す</returns>
    public bool LoadTutorialFirstMissionData()
    {
        SaveDataTutorialFirstMission saveData = Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataTutorialFirstMission>();
        // A missing or inactive record returns false before any field is touched, so the current
        // state stays as it was.
        if (saveData == null) { return false; }
        if (!saveData.isActiveData) { return false; }

        // リセット
        Clear();
        // Clearing first leaves the Karanomori fields empty and the occurrence flag false, and the
        // stage at None. The loaded mission then runs through the non-Karanomori route on the next
        // NextInGameState. Scenario fields are overwritten below, not cleared.
        InitInGameState();

        // データロード
        supportCharacterId                  = saveData.supportCharacterId;
        playedMissionId                     = saveData.playedMissionId;
        preBattleAdvScriptId                = saveData.preBattleAdvScriptId;
        postBattleAdvScriptId               = saveData.postBattleAdvScriptId;
        battleId                            = saveData.battleId;
        scenarioAreaStressLevel             = saveData.scenarioAreaStressLevel;
        scenarioAreaId                      = saveData.scenarioAreaId;
        scenarioAreaName                    = saveData.scenarioAreaName;
        scenarioMissionName                 = saveData.scenarioMissionName;

        return true;
    }

    /// <summary>
    /// チュートリアル最初のクエストデータを削除する
    /// </summary>
    public void DeleteTutorialFirstMissionData()
    {
        // A newly constructed record is saved first and the entry is deleted afterwards.
        SaveDataTutorialFirstMission saveData = new SaveDataTutorialFirstMission();
        Singleton<PlayerDataManager>.Instance.SaveSerializeData<SaveDataTutorialFirstMission>(saveData);
        Singleton<PlayerDataManager>.Instance.DeleteSerializeData<SaveDataTutorialFirstMission>();
    }
}
