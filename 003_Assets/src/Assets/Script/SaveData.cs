/// <summary>
/// セーブデータの値（PlayerDataManagerが項目ごとにファイルへ保存する）.
/// 文字列の初期値は"init"、数値の初期値は0.
/// </summary>
public class SaveData
{
	// ユーザ.
	public string userid;
	/// <summary>
	/// Stored as plain text in a public field; nothing in this class transforms it.
	/// </summary>
	public string uipw;

	// バージョン.
	public string app_ver;
	public string res;

	// ストーリー.
	public int ac_prog;

	// APIへの接続.
	public string pid;
	public string sjson;

	// バージョン管理.
	public int mas_resver;
	public int mondata_ver;
	public int skldata_ver;
	public int sklefct_ver;
	public int snd_resver;
	public int map_resver;
	public int worldmap_resver;
	public int mon_image_ver;
	public int mon_exp_ver;
	public int player_rank_ver;
	public int use_medal_retry_sts;
	/// <summary>
	/// The one string in this otherwise int group, so by the rule above it starts as "init" and not
	/// 0.
	/// </summary>
	public string game_transacation_id;
	public int initial_type;
	public int ach_resver;
	public int monster_action_resver;
	public int boost_resver;

	// 外部接続.
	public int connect_option_type;
	public int connect_option_ver;
	public int connect_option_btf;

	// 戦績マスタ.
	public int badge_ver;
	public int badge_material_ver;
	public int badge_skill_ver;

	// 引き継ぎ.
	public string install_pw;
	/// <summary>
	/// Kept apart from userid and uipw; nothing in this class links the two pairs.
	/// </summary>
	public string migrate_id;
	public string migrate_pw;

	// チュートリアル.
	public long tutorial;

	/// <summary>
	/// These two strings belong to none of the labeled groups; as strings they also start as
	/// "init".
	/// </summary>
	public string guid;
	public string api_transaction_id;
}
