using UnityEngine;

/// <summary>
/// 消費ジェム情報.
/// </summary>
public class ConsumePriceList
{
	/// <summary>消費ID</summary>
	public int 		consume_id;
	/// <summary>消費アイテムのタイプ</summary>
	public CONSUME_TYPE		consume_type;
	/// <summary>消費内容</summary>
	public string	name;
	/// <summary>価格</summary>
	public int		price;
	/// <summary>説明文</summary>
	public string	description;
	/// <summary>開始日</summary>
	public string 	start_date;
	/// <summary>終了日</summary>
	public string 	end_date;
}
