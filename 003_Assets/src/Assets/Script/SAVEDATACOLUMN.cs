/// <summary>
/// セーブデータの項目.
/// PlayerDataManager.AccessSaveDataFromSaveDataColumnで項目ごとのセーブファイル名・値に対応付ける.
/// </summary>
public enum SAVEDATACOLUMN
{
	// ユーザ.
	USER_ID,
	/// <summary>
	/// Members get implicit consecutive values from USER_ID = 0, so UIPW is 1 and RES is 3;
	/// inserting or reordering a member renumbers every member after it.
	/// </summary>
	UIPW,
	// バージョン.
	APPVER,
	RES,
	// ストーリー.
	AC_PROG,
	// APIへの接続.
	PID,
	SJSON,
	// バージョン管理.
	MAS_RESVER,
	MONDATA_VER,
	SKLDATA_VER,
	SKLEFCT_VER,
	SND_RESVER,
	MAP_RESVER,
	WORLDMAP_RESVER,
	MON_IMAGEVER,
	MON_EXP_VER,
	PLAYER_RANK_VER,
	USE_MEDAL_RETRY_STS,
	GAME_TRANSACTION_ID,
	INITIAL_TYPE,
	ACH_RESVER,
	MONSTER_ACTION_RESVER,
	BOOST_RESVER,
	// 外部接続.
	CONNECT_OPTION_TYPE,
	CONNECT_OPTION_VER,
	CONNECT_OPTION_BTF,
	// 戦績マスタ.
	M_BADGE_RESVER,
	M_BADGE_MATERIAL_RESVER,
	M_BADGE_SKILL_RESVER,
	/// <summary>
	/// GUID has the value 29, one past M_BADGE_SKILL_RESVER, and SERIALIZED_SAVE_DATA follows as
	/// 30.
	/// </summary>
	GUID,
	// シリアライズ化されたセーブデータ.
	SERIALIZED_SAVE_DATA,
	// 引き継ぎ.
	INSTALL_PW,
	MIGRATE_ID,
	MIGRATE_PW,
	// チュートリアル.
	TUTORIAL,
	// トランザクションID.
	API_TRANSACTION_ID,
	// アセットバンドルリスト（AssetBundleDataManagerがZip保存する）.
	ASSETBUNDLE,
}
