/// <summary>
/// 通信ログ（DebugLog_Summary）の種別
/// </summary>
public enum LOG_TYPE
{
	BYPASS,					// 通過ログ
	BYPASS_AND_TITLE,		// 通過ログ（タイトル付き）
	PRINT_BYPASS_AND_TITLE,	// 通過ログ（タイトル付き・表示）
	SENDJSON,				// 送信JSON
	RECEIVE_JSON_ALL,		// 受信JSON全体
	STATUS_DETAIL_CODE,		// ステータス詳細コード
	API_RESULT_FAILED,		// API結果の取得失敗
	WWW_FORM_VERCHEK,		// WWWFormのバージョンヘッダ
}
