/// <summary>
/// Holds an item's id and count, plus display fields copied from its ItemMaster record. SetItemData
/// sets ItemId and ItemNum first and then fills the rest through SetItemMasterData, which looks up
/// the master by ItemId. If that lookup yields null, the display fields keep their earlier values.
/// </summary>
public class Item
{
    public int ItemId { get; set; }
    public string ItemName { get; set; }
    public string ItemDescription { get; set; }
    public int ItemNum { get; set; }
    public int ItemIconId { get; set; }
    public string ItemIconName_S { get; set; }
    public string ItemIconName_L { get; set; }
    public int ItemMax { get; set; }

    /// <summary>
    /// アイテム初期データ設定
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemNum"></param>
    public void SetItemData(int itemId, int itemNum)
    {
        ItemId = itemId;
        ItemNum = itemNum;

        // Must run after ItemId is assigned, because the master lookup is keyed on it.
        SetItemMasterData();
    }

    /// <summary>
    /// Masterデータからアイテムデータをセット
    /// </summary>
    public void SetItemMasterData()
    {
        ItemMaster itemMaster = Singleton<MasterDataManager>.Instance.GetItemMaster(ItemId);
        if (itemMaster == null)
        {
            return;
        }

        // Only name, description, both icon names and the maximum come from the master. ItemIconId
        // is left untouched.
        ItemName = itemMaster.name_ja;
        ItemDescription = itemMaster.description_ja;
        ItemIconName_S = itemMaster.icon_s_name;
        ItemIconName_L = itemMaster.icon_l_name;
        ItemMax = itemMaster.maximum;
    }
}
