/// <summary>
/// Master record of enemy behaviour values, keyed by the string ai_id, which MissionEnemyMaster
/// also carries. Most fields are integer frequencies, speeds and recovery values, with a min and
/// max pair for the move interval.
/// </summary>
public class EnemyAiMaster : MasterDataBase
{
    public string ai_id { get; set; }
    public int stealth_start { get; set; }
    public int move_speed { get; set; }
    public int move_freq { get; set; }
    public int move_attack_freq { get; set; }
    public int move_shoot_freq { get; set; }
    public int attack_freq { get; set; }
    public int renewed_attack_freq { get; set; }
    public int move_interval_min { get; set; }
    public int move_interval_max { get; set; }
    public int attack_recovery { get; set; }
    public int attack_stealth { get; set; }
    public int shoot_speed { get; set; }
}
