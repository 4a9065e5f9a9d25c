using UnityEngine;

/// <summary>
/// ショップリストデータ.
/// </summary>
public class ShopListData {
	//-------------------------------------------------------------------------------
	/// <summary>ショップID</summary>
	public int		shop_id;
	/// <summary>ショップ名（日本語）</summary>
	public string	name_ja;
	/// <summary>ショップ名（英語）</summary>
	public string	name_en;
	/// <summary>ショップ名（スペイン語）</summary>
	public string	name_es;
	/// <summary>ショップ開始日</summary>
	public string 	date_start;
	/// <summary>ショップ終了日</summary>
	public string 	date_end;
	/// <summary>ショップ最大数量</summary>
	public int 		max_count;
	/// <summary>ショップ種別</summary>
	public int		shop_type;
	/// <summary>１ユーザー保持限界値</summary>
	public int 		buy_limit_num;
	/// <summary>アイテムID</summary>
	public int		item_id;
	/// <summary>アプリで使用する名前</summary>
	public string			name;
}
