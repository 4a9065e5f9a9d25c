/*
 * Plain field container for one gacha list entry, with no behavior of its own. Start and end dates
 * are kept as strings, and banner_type uses the WEB_BANNER_TYPE enum.
 */
using UnityEngine;

/// <summary>
/// ガチャリストデータ.
/// </summary>
public class GachaListData {
	
	//-------------------------------------------------------------------------------
	/// <summary>ガチャID</summary>
	public int				gacha_id;
	/// <summary>ガチャ種別(1アイテムガチャ 完凸ガチャ 2スカウトチケット 特殊ガチャ)</summary>
	public int				type;
	/// <summary>召喚コストID</summary>
	public int 				gacha_cost;
	/// <summary>コメント</summary>
	public string			comment;
	/// <summary>カテゴリーURL日本語(WebView)</summary>
	public string			url_ja;
	/// <summary>カテゴリーURL英語(WebView)</summary>
	public string			url_en;
	/// <summary>カテゴリーURLスペイン語(WebView)</summary>
	public string			url_es;
	/// <summary>リスト表示順</summary>
	public int 				sort_list;
	/// <summary>開始日</summary>
	public string 			date_start;
	/// <summary>終了日</summary>
	public string 			date_end;
	/// <summary>並び順</summary>
	public int 				sorted_index;
	/// <summary>バナー種類</summary>
	public WEB_BANNER_TYPE	banner_type;
	/// <summary>バナーURL</summary>
	public string			banner_url;
	/// UA
	public int				ua;
	/// <summary>
	/// width, height, position_y and position_x are plain ints; no units or ranges are enforced
	/// here.
	/// </summary>
	public int				width;
	public int				height;
	public int				position_y;
	public int				position_x;
}
