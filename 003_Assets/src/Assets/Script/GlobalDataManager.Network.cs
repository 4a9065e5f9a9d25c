/// <summary>
/// ゲーム全体で共有するデータのうち、通信に関わるもの（サーバのアドレス、通信中フラグ）
/// サーバのアドレスはこの端末のサーバを指す設定
/// </summary>
public partial class GlobalDataManager
{
	/// <summary>マスターサーバのパス（api/check.php 等、ポータルのページ）</summary>
	public static string SERVER_PATH = "http://localhost/";

	/// <summary>ゲームサーバのパス（api/user/boot 等）</summary>
	public static string GAME_SERVER_PATH = "http://localhost/";

	/// <summary>サーバのドメイン（psychopass_portal/ 等の前に付く）</summary>
	public static string SERVER_DOMAIN = "http://localhost/";

	/// <summary>BTF（接続設定のBTFスイッチ）。ONのときチェック・イニシャライズ通信に btf を付ける</summary>
	public static bool BTF_FLAG = false;

	/// <summary>WebAPI通信中か（CommunicationManagerが毎フレーム設定する）</summary>
	public bool isConnecting;
}
