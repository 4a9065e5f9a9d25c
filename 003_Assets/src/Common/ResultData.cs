/*
 * Carries the outcome of a played mission. ResultData holds counts, names, unlock ids and stress
 * changes, and ResultArea pairs each affected AreaData with its stress change. ChangeFloatNum and
 * ChangeIntNum store an old and a new value and compute the difference when read, never storing
 * it. ResultSend is a separate set of snake_case integer and string fields.
 */
using System;
using System.Collections.Generic;

public class ResultArea
{
    public AreaData AreaData{ get; set; }

    /// <summary>
    /// Area stress here is an int pair, while ResultData.ResultAreaStress below uses the float
    /// pair.
    /// </summary>
    public ChangeIntNum ResultAreaStress { get; set; }
}

public class ResultData
{
    public ResultData()
    {
        // Both sentinels start at -1, not 0. Every other number defaults to 0 until assigned.
        UnlockSupporter = -1;
        GetPhotoId = -1;
        // Created here so that callers can add to it without a null check.
        ResultAreaList = new List<ResultArea>();
    }

    public int UnlockSupporter{ get; set; }

    public List<ResultArea> ResultAreaList{ get; set; }

    public int ClearType { get; set; }

    public bool IsFirstClear{ get; set; }

    public long GetPhotoId{ get; set; }

    public ResultCharacter ResultChara{ get; set; }

    public ResultSupportCharacter ResultSupportChara{ get; set; }

    public ChangeFloatNum ResultAreaStress { get; set; }

    public int DominatorNum
    {
        get;
        set;
    }

    public int EliminatorNum{ get; set; }

    public int DecomposerNum{ get; set; }

    public int MissionId{ get; set; }

    public string MissionName{ get; set; }

    public string AreaName{ get; set; }

    public string SupporterNameEn{ get; set; }

    public float PsychoHazardNum{ get; set; }

    public int UnlockStageId{ get; set; }

    public int UnlockAreaId{ get; set; }

    public int UnlockMissionId{ get; set; }

    public int KaranomoriStatus{ get; set; }

    public int SupportCharaId{ get; set; }
}

/// <summary>
/// 数値の増減を保持
/// </summary>
public class ChangeFloatNum
{
    /// <summary>
    /// 変更前
    /// </summary>
    public float Old{ get; set; }

    /// <summary>
    /// 変更後
    /// </summary>
    public float Now{ get; set; }

    /// <summary>
    /// 増減分を返す
    /// </summary>
    public float Change
    {
        // Recomputed on each read. For example, Old 12.5 and Now 15.25 give 2.75, and a drop gives
        // a negative result.
        get { return Now - Old;}
    }

    /// <summary>
    /// 指定した小数点以下の桁数で増減分を返す
    /// </summary>
    /// <param name="digits"></param>
    /// <returns></returns>
    public float GetChange(int digits)
    {
        // The float difference is widened to double, rounded to the given digits with halves going
        // away from zero, then cast back to float. For example, 1.0 to 1.25 with 1 digit gives
        // 0.3, and 1.25 to 1.0 gives -0.3. Math.Round rejects digits outside 0 to 15.
        return (float)System.Math.Round(Now - Old, digits, System.MidpointRounding.AwayFromZero);
    }
}

/// <summary>
/// 数値の増減を保持
/// </summary>
public class ChangeIntNum
{
    /// <summary>
    /// 変更前
    /// </summary>
    public int Old{ get; set; }

    /// <summary>
    /// 変更後
    /// </summary>
    public int Now{ get; set; }

    /// <summary>
    /// 増減分を返す
    /// </summary>
    public int Change
    {
        // Integer difference with no rounding. For example, Old 40 and Now 25 give -15.
        get { return Now - Old;}
    }
}

/// <summary>
/// Plain settable fields with no logic. Names use lowercase snake_case like the master classes.
/// </summary>
public class ResultSend
{
    public string api_transaction_id { get; set; }

    public string play_id{ get; set; }

    public int paralyzer{ get; set; }

    public int eliminator{ get; set; }

    public int decomposer{ get; set; }

    public int life{ get; set; }

    public int battery{ get; set; }

    public int paralyzer_boss{ get; set; }

    public int eliminator_boss{ get; set; }

    public int decomposer_boss{ get; set; }

    public int remain_time{ get; set; }

    public int persuasion{ get; set; }

    public int reprimand{ get; set; }

    public int warning{ get; set; }

    public int zone{ get; set; }

    public int status{ get; set; }
}
