/// <summary>
/// Master record for one area, linked to a stage by stage_id. Its type is compared with
/// MasterDataDefine.AreaType in StageData.CalcAchievement, and missions refer to it through
/// MissionMaster.area_id. It holds a photo id and a condition for each of best, normal and fail.
/// </summary>
public class AreaMaster : MasterDataBase
{
    public int area_id { get; set; }

    public string name_ja{ get; set; }

    public int stage_id { get; set; }

    public int area_no { get; set; }

    public int type { get; set; }

    public int last { get; set; }

    public int area_stress_def { get; set; }

    public int area_stress_prob { get; set; }

    public long photo_id_best { get; set; }

    public int condition_best { get; set; }

    public long photo_id_normal { get; set; }

    public int condition_normal { get; set; }

    public long photo_id_fail { get; set; }

    public int condition_fail { get; set; }

    public int symbol_pos_x { get; set; }

    public int symbol_pos_y { get; set; }
}
