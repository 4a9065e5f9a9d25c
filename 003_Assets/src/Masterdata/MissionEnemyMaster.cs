/// <summary>
/// Master record for one enemy in a mission, tied by mission_id and battle_no and flagged by the
/// integer boss. It names its behaviour by the string ai_id and carries main and sub weapon ids. It
/// also has crime_coef defaults with upper and lower limits, as CharacterMaster does, and the
/// combat stats from attack to negotiation_max.
/// </summary>
public class MissionEnemyMaster : MasterDataBase
{
    public int eu_id { get; set; }
    public string name_ja{ get; set; }
    public string model_id { get; set; }
    public int mission_id { get; set; }
    public int battle_no { get; set; }
    public int boss { get; set; }
    public string ai_id { get; set; }
    public int weapon_id_main { get; set; }
    public int weapon_id_sub { get; set; }
    public int crime_coef_def { get; set; }
    public int crime_coef_upper_limit { get; set; }
    public int crime_coef_lower_limit { get; set; }
    public int character_type { get; set; }
    public int attack { get; set; }
    public int defense { get; set; }
    public int mental { get; set; }
    public int hit { get; set; }
    public int evade { get; set; }
    public int threat { get; set; }
    public int negotiation_max { get; set; }
}
