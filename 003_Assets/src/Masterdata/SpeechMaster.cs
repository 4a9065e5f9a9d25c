/// <summary>
/// Master record of a character's message for a situation, with a priority and mission_ids.
/// </summary>
public class SpeechMaster : MasterDataBase
{
    public int character_id { get; set; }
    public int situation { get; set; }
    public int priority { get; set; }
    public string message { get; set; }
    public string mission_ids { get; set; }
}
