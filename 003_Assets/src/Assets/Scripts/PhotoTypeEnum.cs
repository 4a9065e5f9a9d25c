/// <summary>
/// フォトの種類（Photo.PhotoTypeの値）
/// </summary>
public enum PhotoTypeEnum
{
	NONE,
	AREA,		// エリア内の全ミッション突破
	SPECIAL,	// SPECIAL MISSION突破
	EVENT,		// イベント
	MEDAL,		// メダル
}
