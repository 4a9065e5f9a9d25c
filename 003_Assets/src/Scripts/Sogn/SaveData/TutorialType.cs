/// <summary>
/// チュートリアルの種類.
/// 値はTutorialDataManager.TutorialDataのビット位置.
/// 1～22はメニューのチュートリアルで、GameMenuTutorialData.entry[値-1]の章に対応する.
/// </summary>
public enum TutorialType
{
	NONE				= 0,

	// メニュー（GameMenuTutorialData.entry）.
	FIRST_MENU			= 1,	// Chapter1 はじめてのメニュー
	FIRST_RESULT		= 2,	// Chapter2 はじめてのリザルト
	SECOND_RESULT		= 3,	// Chapter3 ２回目のリザルト
	MISSION_AREA_INFO	= 4,	// Chapter4_1 エリアストレス警報
	CHARA_DESCRIPTION	= 5,	// Chapter4_2 サポートキャラの成長
	MISSION_DRONE		= 6,	// Chapter4_3 巡査ドローン
	MISSION_LIST_INFO	= 7,	// Chapter4_5 ミッションリスト
	STRESS_CARE			= 14,	// Chapter4_8 ストレスケア
	PRECEPT				= 15,	// Chapter4_9 犯罪係数の上限
	MEDAL				= 18,	// Chapter4_12 実績の報酬
	PHOTO				= 19,	// フォトガチャ

	// 旧バージョンのリザルト.
	OLD_RESULT			= 23,

	// バトルのチュートリアル（BCR_TPS_UI.BattleTutoIdを足す）.
	BATTLE_TUTORIAL1	= 24,
	BATTLE_FIGHT1		= BATTLE_TUTORIAL1,

	// フラグを持たない任意のチュートリアル.
	CUSTOM				= 33,
}
