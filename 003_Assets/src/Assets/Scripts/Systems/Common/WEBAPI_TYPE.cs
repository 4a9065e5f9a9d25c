/// <summary>
/// WebAPIの種別
/// CommunicationManager.webapi_status と ErrorManager のエラーコードの添字になる
/// </summary>
public enum WEBAPI_TYPE
{
	NONE = 0,
	GET_USERBASE,		// ユーザーベース取得
	AGE_VERIFICATION,	// 年齢確認
	CHECK,				// 生存確認
	CONVERT,			// コードコンバート
	INITIALIZE,			// イニシャライズ
	UPDATE,				// 利用規約・個人情報保護方針の更新
	USER_MIGRATE,		// 引き継ぎインポート
	USER_BOOT,			// ユーザー情報取得
	ITEM_USE,			// アイテム使用
	PRESENT_RECEIVE,	// プレゼント受け取り
	SERIAL_INPUT,		// シリアル入力
	ACHIEVEMENT_LIST,	// 実績一覧取得
	SHOP_LIST,			// ショップ商品一覧取得
	SHOP_PURCHASE,		// ショップ商品購入
	MISSION_LIST,		// ミッション一覧取得
	INGAME_START,		// バトル開始
	INGAME_RESULT,		// バトル終了
	CHARACTER_LIST,		// キャラクター一覧取得
	GACHA_LIST,			// ガチャ一覧取得
	GACHA_PHOTO_EXE,	// 単発ガチャ実行
	TUTORIAL_SET,		// チュートリアル状態設定
	PRESENT_LIST,		// プレゼント受け取り可能一覧
	ITEM_LIST,			// アイテム一覧取得
	RESOURCE_VERSION,	// リソースバージョン取得
	INGAME_RETIRE,		// バトル撤退
	EX_STRESS_CARE,		// 特別ストレスケア
	ASSET_BUNDLE_LIST,	// アセットバンドルリスト取得
}
