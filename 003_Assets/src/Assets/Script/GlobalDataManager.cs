/*
 * Core of the GlobalDataManager singleton: static app version and download server path, screen
 * aspect classification, a delayed restore of the device sleep timeout, dialog counting, and
 * static helpers for real-time waits and recursive layer changes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲーム全体で共有するデータ（サーバのアドレス、アプリのバージョン）
/// </summary>
public partial class GlobalDataManager : Singleton<GlobalDataManager>
{
	/// <summary>アプリのバージョン（サーバが返すバージョンと数で比べる）</summary>
	public static int APP_VER = 1;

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

	/// <summary>ホームのバナー画像を全部読み直すか</summary>
	public bool isHomeBannerImageAllReload;

	/// <summary>アセットバンドルのサーバ（ダウンロードサーバの下）</summary>
	public string AssetbundleServerPath
	{
		get { return DL_SERVER_PATH; }
	}

	/// <summary>サーバからのキャッシュクリアの指示（1ならクリア。指示を受けていなければ0）</summary>
	private int cacheClearFlag;

	public int GetCacheClearFlag()
	{
		return cacheClearFlag;
	}

	/// <summary>端末のスリープを戻すまでの時間（秒）</summary>
	private const float kSleepTimeoutEnableDelay = 60f;

	private Coroutine sleepTimeoutCoroutine;

	/// <summary>スリープを戻す予定を取り消す</summary>
	public void ScreenSleepTimeoutCoroutineDisable()
	{
		if (sleepTimeoutCoroutine != null)
		{
			StopCoroutine(sleepTimeoutCoroutine);
			sleepTimeoutCoroutine = null;
		}
	}

	/// <summary>しばらくしたら端末のスリープを戻す</summary>
	public void ScreenSleepTimeoutCoroutineEnableDelay()
	{
		// Cancels any pending restore first, so repeated calls restart the 60 s wait instead of
		// stacking coroutines.
		ScreenSleepTimeoutCoroutineDisable();
		sleepTimeoutCoroutine = StartCoroutine(ScreenSleepTimeoutEnable());
	}

	private IEnumerator ScreenSleepTimeoutEnable()
	{
		yield return new WaitForSeconds(kSleepTimeoutEnableDelay);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// Cleared when done so a later Disable does not try to stop a finished coroutine.
		sleepTimeoutCoroutine = null;
	}

	/// <summary>
	/// 画面の縦横比の種類を取得
	/// </summary>
	public static ASPECTTYPE GetAspectType()
	{
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		// Long side over short side, so orientation does not matter; 1136/640 is 1.775, so with
		// the 0.01 tolerance 1.765 or more is TALL, e.g. 1920x1080 (1.778) is TALL and 960x640
		// (1.5) is NORMAL.
		return (aspect >= 1136f / 640f - 0.01f) ? ASPECTTYPE.TALL : ASPECTTYPE.NORMAL;
	}

	/// <summary>開いているダイアログの数</summary>
	private int dialogCount;

	/// <summary>入力イベントを受け付けたダイアログの数（DialogInputHandlerが見る）</summary>
	public int eventHandleCnt;

	public void DialogCountInc()
	{
		dialogCount++;
	}

	public void DialogCountDec()
	{
		// Never drops below zero, so an extra Dec without a matching Inc is ignored.
		if (dialogCount > 0)
		{
			dialogCount--;
		}
	}

	/// <summary>入力イベントの受付を戻す</summary>
	public void ResetInputEvent()
	{
		eventHandleCnt = 0;
	}

	/// <summary>
	/// タイムスケールに関係なく待つ
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		// Reads Time.realtimeSinceStartup, so the wait still ends when Time.timeScale is 0.
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	/// <summary>
	/// 子も含めてレイヤーを変える
	/// </summary>
	public static void ChangeLayersRecursively(Transform trans, int layer)
	{
		trans.gameObject.layer = layer;
		foreach (Transform child in trans)
		{
			ChangeLayersRecursively(child, layer);
		}
	}

	/// <summary>
	/// あとでサーバへ送るログ（ログのサーバはないので出力する）
	/// </summary>
	public void DelaySendLog(string title, string log)
	{
		Debug.LogWarning("[SendLog] " + title + ": " + log);
	}

	/// <summary>ボタン演出のクリック中か</summary>
	private bool buttonEffectClick;

	public void SetButtomEffectClick(bool flag)
	{
		buttonEffectClick = flag;
	}
}
