/*
 * Holds one stage's areas and computes stage-wide figures from them. Areas are added with
 * SetAreaData and cleared, together with their missions, by ResetAreaData. CalcAveAreaStress and
 * CalcAchievement combine the loaded AreaData with master records from MasterDataManager and
 * mission clear state from MissionDataManager, and store the results in AveAreaStress and
 * StageAchieveRate. Both should run after the areas and their missions are loaded, because they
 * read whatever the lists hold at the time.
 */
using System;
using System.Collections.Generic;

public class StageData
{
    /// <summary>
    /// Has no duplicate check. Lookups return the first match.
    /// </summary>
    private List<AreaData> normalAreaData = new List<AreaData>();

    public int StageId { get; set; }

    public string StageName { get; set; }

    public float AveAreaStress { get; set; }

    public float StageAchieveRate { get; set; }

    public float InvestigateRate { get; set; }

    public bool IsUnlocked { get; set; }

    public int KaranomoriReportNum{ get; set; }

    /// <summary>
    /// エリアデータのリストへの読み取り専用アクセス。
    /// </summary>
    /// <value>The normal area data.</value>
    public List<AreaData> NormalAreaData
    {
        get
        {
            // Returns the internal list itself, so callers can add to or reorder it.
            return normalAreaData;
        }
    }

    /// <summary>
    /// 指定したAreaIdからAreaDataを取得する
    /// </summary>
    /// <param name="areaId"></param>
    /// <returns></returns>
    public AreaData GetAreaData(int areaId)
    {
        // Returns null when no area has that id.
        return normalAreaData.Find((area) => area.AreaId == areaId);
    }

    /// <summary>
    /// ソート済みエリアリストを返す(ステージ選択で使用)
    /// </summary>
    /// <returns></returns>
    public List<AreaData> GetSortedAreaList()
    {
        // Sorts in place by ascending AreaNo. The returned list is the same instance that
        // NormalAreaData exposes.
        normalAreaData.Sort(
            (a, b) =>
        {
            return a.AreaNo - b.AreaNo;
        }
        );
        return normalAreaData;
    }

    /// <summary>
    /// エリアデータをセット
    /// </summary>
    /// <param name="areaData"></param>
    public void SetAreaData(AreaData areaData)
    {
        normalAreaData.Add(areaData);
    }

    /// <summary>
    /// ロード時のAreaDataをリセットする。
    /// </summary>
    public void ResetAreaData()
    {
        foreach (AreaData data in normalAreaData)
        {
            // Clears each area's missions before dropping the areas, so AreaData objects still
            // referenced elsewhere also lose their missions.
            data.ResetMission();
        }
        normalAreaData.Clear();
    }

    /// <summary>
    /// 平均エリアストレスをセット
    /// </summary>
    public void CalcAveAreaStress()
    {
        int allStress = 0;

        List<AreaMaster> areaMasters = Singleton<MasterDataManager>.Instance.GetAreaMasters(StageId);
        // With no master areas the divisor would be zero and produce NaN or infinity, so the
        // average is set to 0 instead.
        if (areaMasters.Count == 0)
        {
            AveAreaStress = 0;
            return;
        }

        foreach (AreaData data in normalAreaData)
        {
            allStress += data.AreaStress;
        }

        // Divides by the number of master areas for the stage, not by the loaded areas, so an area
        // without data counts as zero stress. For example, 4 master areas and loaded stresses of
        // 30 and 50 give 80 / 4 = 20.
        AveAreaStress = (float)allStress / (float)areaMasters.Count;
    }

    /// <summary>
    /// 達成率を計算
    /// </summary>
    public void CalcAchievement()
    {
        // Stage 0 is skipped and leaves StageAchieveRate unchanged.
        if (StageId == 0)
        {
            return;
        }

        int allMissionNum = 0;
        int clearMissionNum = 0;

        List<AreaMaster> areaMasters = new List<AreaMaster>();
        // The denominator includes only this stage's NORMAL and SPECIAL areas from the master
        // data.
        foreach (AreaMaster areaMaster in Singleton<MasterDataManager>.Instance.AreaMaster)
        {
            if (areaMaster.stage_id == StageId)
            {
                if (areaMaster.type == (int)MasterDataDefine.AreaType.NORMAL || areaMaster.type == (int)MasterDataDefine.AreaType.SPECIAL)
                {
                    areaMasters.Add(areaMaster);
                }
            }
        }

        foreach (AreaMaster areaMaster in areaMasters)
        {
            List<MissionMaster> missionMasters = new List<MissionMaster>();
            // Counts every master mission whose area_id matches, whether or not the player has
            // loaded it.
            foreach (MissionMaster missionMaster in Singleton<MasterDataManager>.Instance.MissionMaster)
            {
                if (missionMaster.area_id == areaMaster.area_id)
                {
                    missionMasters.Add(missionMaster);
                }
            }

            if (missionMasters != null)
            {
                allMissionNum += missionMasters.Count;
            }
        }

        // 1ミッションにつきBEST、ノーマル、オチは独立して扱うので、×3する
        allMissionNum *= 3;

        // The numerator instead walks the loaded AreaData mission lists. Each of the three clear
        // types adds one when MissionDataManager reports it cleared.
        foreach (AreaData areaData in normalAreaData)
        {
            List<MissionData> missions = areaData.CalcAchieveMissionList();
            foreach (MissionData mData in missions)
            {
                if (Singleton<MissionDataManager>.Instance.IsClearMission(mData.MissionId, MissionClearType.BEST))
                {
                    clearMissionNum++;
                }

                if (Singleton<MissionDataManager>.Instance.IsClearMission(mData.MissionId, MissionClearType.NORMAL))
                {
                    clearMissionNum++;
                }

                if (Singleton<MissionDataManager>.Instance.IsClearMission(mData.MissionId, MissionClearType.FAIL))
                {
                    clearMissionNum++;
                }
            }
        }

        // A stage with no master missions returns early and keeps its previous rate.
        if (allMissionNum == 0)
        {
            return;
        }
        float achievement = (float)clearMissionNum / (float)allMissionNum;
        // Rounds to 3 decimals and then scales to a percentage. For example, 7 clears out of 12
        // gives 0.58333, which rounds to 0.583 and then about 58.3.
        StageAchieveRate = (float)(System.Math.Round(achievement, 3, System.MidpointRounding.AwayFromZero) * 100);
    }

    /// <summary>
    /// 予兆エリアデータを返す
    /// </summary>
    /// <returns></returns>
    public AreaData GetPsychoHazardData()
    {
        // Returns the first flagged area in the list's current order, which GetSortedAreaList may
        // have changed, or null when none is flagged.
        foreach (AreaData areaData in normalAreaData)
        {
            if (areaData.IsPsychoHazard)
            {
                return areaData;
            }
        }
        return null;
    }
}
