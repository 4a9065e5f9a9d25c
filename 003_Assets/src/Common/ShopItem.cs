/// <summary>
/// Item with added shop, sale, price, sort and product fields.
/// </summary>
public class ShopItem : Item
{
    public int ShopId { get; set; }
    public int SellId { get; set; }
    public int Price { get; set; }
    public int ItemSortId { get; set; }
    public bool IsViewList { get; set; }
    public string ProductId { get; set; }
}
