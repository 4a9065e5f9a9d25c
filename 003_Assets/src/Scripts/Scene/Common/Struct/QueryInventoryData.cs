using UnityEngine;

/// <summary>
/// ショップリストデータ.
/// </summary>
public class QueryInventoryData {
	/// <summary>商品ID</summary>
	public string			product_id;
	/// <summary>商品名</summary>
	public string			name;
	/// <summary>価格</summary>
	public int				price;
	/// <summary>数量</summary>
	public int				count;
	/// <summary>説明</summary>
	public string			description;
	/// <summary>課金した分の数量</summary>
	public int				count_of_toll;
	/// <summary>無料で配布した分の数量</summary>
	public int				count_of_free;
}
