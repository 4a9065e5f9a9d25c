/// <summary>
/// Master record for one medal condition: id, group, rank, condition, mission id, text, reward
/// category, id and count, and icon names. reward_id is a long.
/// </summary>
public class MedalConditionMaster : MasterDataBase
{
    public int ach_id{ get; set; }

    public int ach_group_id{ get; set; }

    public int rank{ get; set; }

    public int type{ get; set; }

    public int condition{ get; set; }

    public int cond_mission_id{ get; set; }

    public string name_ja{ get; set; }

    public string description_ja{ get; set; }

    public int reward_category{ get; set; }

    public long reward_id{ get; set; }

    public int reward_num{ get; set; }

    public string icon_s_name{ get; set; }

    public string icon_l_name{ get; set; }
}
