/// <summary>
/// Master item record. Item.SetItemMasterData copies its name, description, icon names and maximum,
/// but not type or time_limit.
/// </summary>
public class ItemMaster : MasterDataBase
{
    public int item_id { get; set; }
    public string name_ja { get; set; }
    public string description_ja { get; set; }
    public int type { get; set; }
    public int time_limit { get; set; }
    public int maximum { get; set; }
    public string icon_s_name { get; set; }
    public string icon_l_name { get; set; }
}
