/*
 * Fills a mission record from master data keyed by MissionId, which must be set before
 * SetMasterData is called. SetMasterData copies the basic fields and asks the mission manager for
 * the best, normal and fail clear state. It then pairs each unlock character id with one
 * parenthesized group of conditions split out by _SplitTopLevel. _SetMissionOrder parses each
 * group into display strings and pass flags through _MakeOrderStr and _CheckIsClear, appends them
 * to the shared MissionOrder list, and reduces them to that character's IsAchieve flag.
 */
using System;
using System.Collections.Generic;

public class MissionData
{
    /// <summary>
    /// 条件表示に使用する文字列
    /// </summary>
    private static readonly string[] NumTypeStr = { string.Empty, "以下", "以上" };

    /// <summary>
    /// 条件表示に使用する文字列
    /// </summary>
    private static readonly string[] ParamTypeStr = { string.Empty, "CRIME COEFFICIENT", "BODY COEFFICIENT", "INTELLIGENCE COEFFICIENT", "MENTAL COEFFICIENT" };

    /// <summary>
    /// 数値条件
    /// </summary>
    public enum NumType : int
    {
        NONE,
        DAINARI,
        SYOUNARI,
    }

    /// <summary>
    /// ミッションを獲得できる条件
    /// </summary>
    public enum ParamType : int
    {
        NONE,
        CRIME_COEF,
        BODY_COEF,
        INTELLI_COEF,
        MENTAL_COEF,
    }

    /// <summary>
    /// ミッションID
    /// </summary>
    public int MissionId{ get; set; }

    /// <summary>
    /// ミッションタイプ
    /// </summary>
    public int MissionType{ get; set; }

    /// <summary>
    /// ミッション番号
    /// </summary>
    public int MissionNo{ get; set; }

    /// <summary>
    /// 開放されているか
    /// </summary>
    public bool IsUnlocked{ get; set; }

    /// <summary>
    /// ミッションの開放条件
    /// </summary>
    public List<UnlockMissionCharacter> UnlockChara{ get; set; }

    /// <summary>
    /// 難易度
    /// </summary>
    public int Difficulty{ get; set; }

    /// <summary>
    /// ベストクリアしているか
    /// </summary>
    public bool IsBestClear{ get; set; }

    /// <summary>
    /// クリアしているか
    /// </summary>
    public bool IsNormalClear{ get; set; }

    /// <summary>
    /// オチ得したか
    /// </summary>
    public bool IsFail{ get; set; }

    /// <summary>
    /// 随伴キャラクターデータ
    /// </summary>
    public SupportCharacter SupportChara{ get; set; }

    /// <summary>
    /// 達成リスト
    /// </summary>
    public List<MissionOrdere> MissionOrder{ get; set; }

    /// <summary>
    /// ミッション名称
    /// </summary>
    public string MissionName { get; set; }

    /// <summary>
    /// ミッションの説明
    /// </summary>
    public string MissionDescription{ get; set; }

    /// <summary>
    /// 予兆値上昇数
    /// </summary>
    public int ZoneNum{ get; set; }

    /// <summary>
    /// Creates both lists up front so SetMasterData can clear them without null checks.
    /// </summary>
    public MissionData()
    {
        UnlockChara = new List<UnlockMissionCharacter>();
        MissionOrder = new List<MissionOrdere>();
    }

    /// <summary>
    /// マスターから読み込んだデータを設定する
    /// </summary>
    public void SetMasterData()
    {
        // リストをリセット
        UnlockChara.Clear();
        MissionOrder.Clear();

        // ミッションマスター
        MissionMaster mission = Singleton<MasterDataManager>.Instance.GetMissionMaster(MissionId);
        // With no master entry the method stops after the clear, so both lists are empty and every
        // other property keeps the value it already had.
        if (mission == null)
        {
            return;
        }

        MissionType = mission.type;
        MissionNo = mission.mission_no;
        MissionName = mission.name_ja;
        MissionDescription = mission.description_ja;
        IsUnlocked = true;      // ロックミッションもエリアデータに入る

        Difficulty = mission.difficulty;
        // Each clear flag is a separate manager query for the same id, using a different
        // MissionClearType.
        IsBestClear = Singleton<MissionDataManager>.Instance.IsClearMission(MissionId, MissionClearType.BEST);
        IsNormalClear = Singleton<MissionDataManager>.Instance.IsClearMission(MissionId, MissionClearType.NORMAL);
        IsFail = Singleton<MissionDataManager>.Instance.IsClearMission(MissionId, MissionClearType.FAIL);

        // Ids and condition groups are matched by index, so unlock_parameters needs one group per
        // id, in the same order. For example, ids "3,5" with "(1>300,2<40),(4<20)" give character
        // 3 the group "(1>300,2<40)" and character 5 the group "(4<20)".
        string[] charaIds = mission.unlock_character_ids.Split(new char[]{ ',' });
        string[] parameters = _SplitTopLevel(mission.unlock_parameters);
        for (int i = 0; i < charaIds.Length; i++)
        {
            UnlockMissionCharacter unlockData = new UnlockMissionCharacter();
            unlockData.CharaId = int.Parse(charaIds[i]);
            unlockData.RequiredParam = parameters[i];
            // This call also appends the character's conditions to MissionOrder, so that one list
            // holds every character's conditions in id order.
            unlockData.IsAchieve = _SetMissionOrder(parameters[i], unlockData.CharaId);

            UnlockChara.Add(unlockData);
        }

        SupportChara = Singleton<CharacterDataManager>.Instance.GetSupportChara(mission.accompany_character_id);
        ZoneNum = mission.zone_num;
    }

    /// <summary>
    /// 括弧の外側にあるカンマで分割する
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    private static string[] _SplitTopLevel(string src)
    {
        List<string> result = new List<string>();
        // depth counts open parentheses so that commas inside a group are not treated as split
        // points; an empty input still yields one empty entry.
        int depth = 0;
        int start = 0;
        for (int i = 0; i < src.Length; i++)
        {
            char c = src[i];
            if (c == '(')
            {
                depth++;
            }
            else if (c == ')')
            {
                depth--;
            }
            else if (c == ',' && depth == 0)
            {
                result.Add(src.Substring(start, i - start));
                start = i + 1;
            }
        }
        // The text after the last top-level comma is added here because no comma follows it.
        result.Add(src.Substring(start));
        return result.ToArray();
    }

    /// <summary>
    /// ミッションクリア条件を作る
    /// </summary>
    /// <param name="parameters"></param>
    /// <param name="charaId"></param>
    private bool _SetMissionOrder(string parameters, int charaId)
    {
        // An empty group adds no conditions and counts as not achieved.
        if (string.IsNullOrEmpty(parameters))
        {
            return false;
        }

        SupportCharacter chara = Singleton<CharacterDataManager>.Instance.GetSupportChara(charaId);
        // (と、)を除去
        string paramStr = parameters.Remove(0, 1);
        paramStr = paramStr.Remove(paramStr.Length - 1, 1);
        string[] parameter = paramStr.Split(new char[]{ ',' });

        char[] axis = { '<', '>' };
        NumType numType;
        int achieveNum = 0;
        for (int i = 0; i < parameter.Length; i++)
        {
            // A '>' anywhere in the term selects DAINARI; any other term, including one with '<',
            // is treated as SYOUNARI.
            if (parameter[i].IndexOf('>') != -1)
            {
                numType = NumType.DAINARI;
            }
            else
            {
                numType = NumType.SYOUNARI;
            }

            // Splitting on either sign leaves the parameter type before it and the threshold after
            // it, so "1>300" gives type 1 (crime) and threshold 300.
            string[] split = parameter[i].Split(axis);
            int type = int.Parse(split[0]);
            int param = int.Parse(split[1]);

            MissionOrdere data = new MissionOrdere();
            data.OrderStr = _MakeOrderStr(Singleton<MasterDataManager>.Instance.GetCharacterMaster(charaId).name_ja, type, param, numType);
            data.IsClear = _CheckIsClear(chara, type, param, numType);
            if (data.IsClear)
            {
                achieveNum++;
            }
            MissionOrder.Add(data);
        }

        // Returns true only when there is at least one condition and every one of them passed.
        if (0 < parameter.Length && parameter.Length <= achieveNum)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// ミッション獲得条件(文字列)を作る
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <param name="param"></param>
    /// <param name="numType"></param>
    /// <returns></returns>
    private string _MakeOrderStr(string name, int type, int param, NumType numType)
    {
        // Crime thresholds are shown divided by ten using integer division, so 305 displays as 30,
        // while _CheckIsClear still compares against the raw 305.
        if (type == (int)ParamType.CRIME_COEF)
        {
            param = param / 10;
        }
        // Both label arrays are indexed directly by the enum values, so type must be 0 to 4.
        return string.Format("{0}の{1}{2}{3}", name, ParamTypeStr[type], param, NumTypeStr[(int)numType]);
    }

    /// <summary>
    /// ミッションクリア条件に達しているか判定する
    /// </summary>
    /// <param name="chara"></param>
    /// <param name="type"></param>
    /// <param name="param"></param>
    /// <param name="numType"></param>
    /// <returns></returns>
    private bool _CheckIsClear(SupportCharacter chara, int type, int param, NumType numType)
    {
        // Without a support character, no condition can pass.
        if (chara == null)
        {
            return false;
        }

        // A type outside the four known ones leaves coef at 0, and that 0 is what gets compared.
        int coef = 0;
        switch (type)
        {
        case (int)ParamType.CRIME_COEF:
            {
                coef = chara.CrimeCoef;
            }
            break;
        case (int)ParamType.BODY_COEF:
            {
                coef = chara.BodyCoef;
            }
            break;
        case (int)ParamType.INTELLI_COEF:
            {
                coef = chara.IntelliCoef;
            }
            break;
        case (int)ParamType.MENTAL_COEF:
            {
                coef = chara.MentalCoef;
            }
            break;
        }

        // DAINARI passes when the coefficient is at most the threshold, matching the NumTypeStr[1]
        // label; otherwise the coefficient must be at least the threshold. With type 1, threshold
        // 300 and a crime coefficient of 250, the '>' term passes.
        if (numType == NumType.DAINARI)
        {
            return coef <= param;
        }
        else
        {
            return coef >= param;
        }
    }
}
