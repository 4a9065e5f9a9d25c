/*
 * Holds one area's state and the missions registered to it. Missions are added with SetMission and
 * removed all at once with ResetMission. They are read back three ways: GetMission finds one by
 * id, GetSortedMissionList reorders the stored list by MissionNo, and CalcAchieveMissionList
 * returns the list as it stands. The two lookup paths call SetMasterData on each mission they
 * return.
 */
using System;
using System.Collections.Generic;

public class AreaData
{
    /// <summary>
    /// Has no duplicate check, so the same mission can be registered more than once.
    /// </summary>
    private List<MissionData> missionList = new List<MissionData>();

    public int AreaId { get; set; }

    public string AreaName { get; set; }

    public int StageId { get; set; }

    public int AreaNo { get; set; }

    public int AreaStress { get; set; }

    public int AreaType { get; set; }

    public bool IsPsychoHazard { get; set; }

    public bool IsUnlocked { get; set; }

    // クリア状態
    public int RequiredBestClear { get; set; }

    public int RequiredNormalClear { get; set; }

    public int RequiredFail { get; set; }

    public int BestClearNum { get; set; }

    public int NormalClearNum { get; set; }

    public int FailNum { get; set; }

    /// <summary>
    /// 指定したMissionDataを取得
    /// </summary>
    /// <param name="missionId"></param>
    /// <returns></returns>
    public MissionData GetMission(int missionId)
    {
        // Only the first mission with a matching MissionId is returned. If none matches, the
        // method returns null.
        MissionData m = missionList.Find((mission) =>
            {
                return mission.MissionId == missionId;
            });
        if (m == null)
        {
            return null;
        }
        // Called on every lookup, not once at registration.
        m.SetMasterData();
        return m;
    }

    /// <summary>
    /// 指定EreaIdのミッションリスト(ソート済み)を返す
    /// </summary>
    /// <returns></returns>
    public List<MissionData> GetSortedMissionList()
    {
        foreach (MissionData data in missionList)
        {
            data.SetMasterData();
        }

        // Sorts the internal list in place by ascending MissionNo and returns that same list, so
        // every holder sees the new order.
        missionList.Sort(
            (a, b) =>
        {
            return a.MissionNo - b.MissionNo;
        }
        );
        return missionList;
    }

    /// <summary>
    /// エリア内のアウトカム表示用リストを返す
    /// </summary>
    /// <returns></returns>
    public List<MissionData> CalcAchieveMissionList()
    {
        // Returns the list in its current order and does not call SetMasterData.
        return missionList;
    }

    /// <summary>
    /// MissionDataを登録
    /// </summary>
    public void SetMission(MissionData missionData)
    {
        missionList.Add(missionData);
    }

    /// <summary>
    /// ロード時のMissionDataをリセットする。
    /// </summary>
    public void ResetMission()
    {
        missionList.Clear();
    }
}
