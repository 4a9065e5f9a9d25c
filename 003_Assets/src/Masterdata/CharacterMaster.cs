/// <summary>
/// Master record for one character, fetched by id in SupportCharacter.SetDetailView. It holds
/// crime_coef defaults and limits, a _def and a _corr value for each of body, intelli and mental,
/// and a release_mission_id.
/// </summary>
public class CharacterMaster : MasterDataBase
{
    public int character_id { get; set; }
    public string name_ja{ get; set; }
    public int gender { get; set; }
    public int type { get; set; }
    public int crime_coef_def { get; set; }
    public int crime_coef_upper_limit { get; set; }
    public int crime_coef_lower_limit { get; set; }
    public int body_coef_corr { get; set; }
    public int body_coef_def { get; set; }
    public int intelli_coef_corr { get; set; }
    public int intelli_coef_def { get; set; }
    public int mental_coef_corr { get; set; }
    public int mental_coef_def { get; set; }
    public int release_mission_id { get; set; }
}
