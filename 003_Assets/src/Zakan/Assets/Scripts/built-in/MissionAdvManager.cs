/*
 * Looks up story and event IDs and find rates in master data by mission or stage ID, through
 * MasterDataManager.Instance. Mission lookups read integer fields as they are, while the stage
 * lookups split comma-separated strings and pick one entry by connectNum. When no master record is
 * found, each method returns 0.
 */
using UnityEngine;

public class MissionAdvManager : MonoBehaviour {

    public int GetAdvId(int missionId)
    {
        MissionMaster master = MasterDataManager.Instance.GetMissionMaster(missionId);

        if (master == null)
        {
            return 0;
        }

        return master.adv_id;
    }
    /// <summary>
    /// type is matched against MissionClearType values cast to int. Any other value returns 0, the
    /// same as a missing mission.
    /// </summary>
    public int GetResultAdvId(int missionId, int type)
    {
        MissionMaster master = MasterDataManager.Instance.GetMissionMaster(missionId);

        if (master == null)
        {
            return 0;
        }

        switch (type)
        {
            case (int)MissionClearType.FAIL:
                return master.adv_id_fail;
            case (int)MissionClearType.NORMAL:
                return master.adv_id_normal;
            case (int)MissionClearType.BEST:
                return master.adv_id_best;
            default:
                return 0;
              
        }
    }

    public int GetKaranomoriCommunicationId(int stageId,int connectNum)
    {
        StageMaster master = MasterDataManager.Instance.GetStageMaster(stageId);

        if (master == null)
        {
            return 0;
        }

        // connectNum is a zero-based index into the list. For example, "101,102,103" with
        // connectNum 1 gives 102. An index past the end or an entry that is not a number throws
        // instead of returning 0.
        string[] communications = master.karanomori_adv_id.Split(',');

        return int.Parse(communications[connectNum]);
    }

    public int GetKaranomoriSuccessId(int stageId)
    {
        StageMaster master = MasterDataManager.Instance.GetStageMaster(stageId);

        if (master == null)
        {
            return 0;
        }

        // This field is parsed as a single whole number, so an empty or non-numeric value throws.
        return int.Parse(master.karanomori_adv_id_find);
    }

    public int GetKaranomoriFailId(int stageId,int connectNum)
    {
        StageMaster master = MasterDataManager.Instance.GetStageMaster(stageId);

        if (master == null)
        {
            return 0;
        }

        string[] falures = master.karanomori_adv_id_lost.Split(',');

        return int.Parse(falures[connectNum]);
    }

	public int GetKaranomoriAdvId(int stageId)
	{
		StageMaster master = MasterDataManager.Instance.GetStageMaster (stageId);

		if (master == null) {
			return 0;
		}

		// Gives the same result as GetKaranomoriCommunicationId with connectNum 0.
		return int.Parse (master.karanomori_adv_id.Split(',')[0]);
	}

    public int GetStageInvestigateRate(int stageId, int connectNum)
    {
        StageMaster master = MasterDataManager.Instance.GetStageMaster(stageId);

        if(master == null)
        {
            return 0;
        }

        // Uses the same comma-list indexing as the ID lookups, so out-of-range or non-numeric
        // entries throw in the same way.
        string[] rates = master.karanomori_find_prob.Split(',');

        return int.Parse(rates[connectNum]);
    }

    public int GetKaranomoriBattleId(int stageId)
    {
        // Find returns the first match, so the first KARANOMORI area for the stage is used,
        // followed by the first mission in that area.
        AreaMaster areaMaster = MasterDataManager.Instance.AreaMaster.Find(area => area.stage_id == stageId && area.type == (int)MasterDataDefine.AreaType.KARANOMORI);

        if (areaMaster == null)
        {
            return 0;
        }

        MissionMaster master = MasterDataManager.Instance.MissionMaster.Find(mission=> mission.area_id == areaMaster.area_id);
        if (master == null)
        {
            return 0;
        }
        return master.mission_id;
    }

}
