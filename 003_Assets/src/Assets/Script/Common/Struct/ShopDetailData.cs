using UnityEngine;

/// <summary>
/// ショップ詳細データ.
/// </summary>
public sealed class ShopDetailData {

	//-------------------------------------------------------------------------------
	/// <summary>アイテムID</summary>
	public int				item_id;
	/// <summary>ショップID</summary>
	public int 				shop_id;
	/// <summary>商品名日本語</summary>
	public string			name_ja;
	/// <summary>商品名英語</summary>
	public string			name_en;
	/// <summary>商品名スペイン語</summary>
	public string			name_es;
	/// <summary>商品詳細日本語</summary>
	public string			description_ja;
	/// <summary>商品詳細英語</summary>
	public string			description_en;
	/// <summary>商品詳細スペイン語</summary>
	public string			description_es;
	/// <summary>数量</summary>
	public int				count;
	/// <summary>課金した分の数量</summary>
	public int				count_of_toll;
	/// <summary>無料で配布した分の数量</summary>
	public int				count_of_free;
	///// <summary>商品ID</summary>
	public string			product_id;
	///// <summary>単価</summary>
	public int				price;
	/// <summary>新規マーク</summary>
	public int				ua;
	/// <summary>並び順</summary>
	public int				sort;
	/// <summary>商品開始日</summary>
	public string			start_date;
	/// <summary>商品終了日</summary>
	public string			end_date;
	
	/// <summary>アプリで使用する名前</summary>
	public string			name;
	/// <summary>アプリで使用する説明文</summary>
	public string			description;
	/// <summary>消費アイテムのタイプ</summary>
	public CONSUME_TYPE		consume_type;
}
