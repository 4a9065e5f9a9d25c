/// <summary>
/// バナーの種類（サーバの値）. タップした時の遷移先.
/// </summary>
public enum WEB_BANNER_TYPE
{
	NONE = 0,		// 何もしない
	TO_SHOP,		// ショップへ
	TO_MISSION,		// ミッションへ
	TO_CHARA,		// キャラクターへ
	TO_PHOTO,		// フォトへ
	TO_MEDAL,		// 実績へ
	TO_BOX,			// ボックスへ
	URL,			// ブラウザでURLを開く
	WEBVIEW,		// WebViewでURLを開く
}
