using UnityEngine;

/// <summary>
/// ゲーム全体で共有するデータ（サーバのアドレス、アプリのバージョン）
/// </summary>
public class GlobalDataManager : Singleton<GlobalDataManager>
{
	/// <summary>アプリのバージョン</summary>
	public static string APP_VER = "1.002";

	/// <summary>ダウンロードサーバのパス（この端末のサーバを指す設定）</summary>
	public static string DL_SERVER_PATH = "http://localhost/";

	/// <summary>ボタン演出のクリック中か</summary>
	private bool buttonEffectClick;

	public void SetButtomEffectClick(bool flag)
	{
		buttonEffectClick = flag;
	}
}
