/// <summary>
/// Plain record of one received bonus item: its type, id, count and level, all defaulting to 0.
/// </summary>
public class ReceiveBonusData
{
    public int item_type = 0;
    public int item_id = 0;
    public int item_num = 0;
    public int lv = 0;
}
