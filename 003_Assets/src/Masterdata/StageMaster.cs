/// <summary>
/// Master record for one stage, with symbol and chip positions. The karanomori adv ids and
/// karanomori_find_prob are all stored as strings, so any numeric use needs parsing.
/// </summary>
public class StageMaster : MasterDataBase
{
    public int stage_id { get; set; }
    public string name_ja{ get; set; }
    public int type { get; set; }
    public string karanomori_adv_id { get; set; }

    public string karanomori_adv_id_find { get; set; }

    public string karanomori_adv_id_lost { get; set; }

    public string karanomori_find_prob { get; set; }

    public int symbol_pos_x { get; set; }

    public int symbol_pos_y { get; set; }

    public int symbol_chip_pos_x { get; set; }

    public int symbol_chip_pos_y { get; set; }
}
