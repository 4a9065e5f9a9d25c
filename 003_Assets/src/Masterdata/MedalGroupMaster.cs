/// <summary>
/// Master record for a medal group, with a release_ach_id.
/// </summary>
public class MedalGroupMaster : MasterDataBase
{
    public int ach_group_id{ get; set; }

    public string name_ja{ get; set; }

    public string description_ja{ get; set; }

    public int release_ach_id{ get; set; }
}
