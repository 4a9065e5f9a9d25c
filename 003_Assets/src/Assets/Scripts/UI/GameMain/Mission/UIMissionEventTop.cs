/// <summary>
/// イベントミッションのトップ画面.
/// </summary>
public class UIMissionEventTop
{
	/// <summary>
	/// イベントエリアの種類（エリアマスターのtype）.
	/// 10より大きい値はイベントエリア（MissionDataManager._IsEventArea）.
	/// </summary>
	public enum AreaType
	{
		EVENT_1 = 11,	// イベント1.
		EVENT_2,		// イベント2.
		EVENT_3,		// イベント3.
		EVENT_4,		// イベント4.
		EVENT_5,		// イベント5.
		EVENT_6,		// イベント6.
		EVENT_7,		// イベント7.
		EVENT_8,		// イベント8.
		CATHERINE,		// キャサリン.
		VERY_HARD,		// ベリーハード.
	}
}
