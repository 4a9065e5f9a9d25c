/// <summary>
/// Master record for one mission. StageData.CalcAchievement counts missions per area by area_id,
/// and SupportCharacter reads name_ja through GetMissionMaster. It carries adv ids for each
/// outcome, a mission_no order, and unlock_character_ids and unlock_parameters kept as unparsed
/// strings.
/// </summary>
public class MissionMaster : MasterDataBase
{
    public int mission_id { get; set; }
    public string name_ja{ get; set; }
    public int area_id { get; set; }
    public int mission_no { get; set; }
    public int adv_id { get; set; }
    public int adv_id_best { get; set; }
    public int adv_id_normal { get; set; }
    public int adv_id_fail { get; set; }
    public int type { get; set; }
    public int accompany_character_id { get; set; }
    public string unlock_character_ids { get; set; }
    public string unlock_parameters { get; set; }
    public int time_limit { get; set; }
    public int difficulty { get; set; }
    public string condition_best_str { get; set; }
    public int field_id { get; set; }
    public string description_ja { get; set; }
    public int zone_num { get; set; }
}
