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

	/// <summary>画面の縦横比の種類</summary>
	public enum ASPECTTYPE
	{
		NORMAL,	//640x960
		TALL,	//640x1136以上に縦長
	}

	/// <summary>基準の縦横比から画面がはみ出す方向</summary>
	public enum ASPECT_OVER_TYPE
	{
		WIDTH,
		HEIGHT,
	}

	/// <summary>基準の縦横比から画面がはみ出す方向（OutFrameAdjustが決める）</summary>
	public static ASPECT_OVER_TYPE aspectOverType = ASPECT_OVER_TYPE.HEIGHT;

	/// <summary>ダウンロード中か</summary>
	public bool isLoading;

	/// <summary>
	/// 画面の縦横比の種類を取得
	/// </summary>
	public static ASPECTTYPE GetAspectType()
	{
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		return (aspect >= 1136f / 640f - 0.01f) ? ASPECTTYPE.TALL : ASPECTTYPE.NORMAL;
	}

	/// <summary>ボタン演出のクリック中か</summary>
	private bool buttonEffectClick;

	public void SetButtomEffectClick(bool flag)
	{
		buttonEffectClick = flag;
	}
}
