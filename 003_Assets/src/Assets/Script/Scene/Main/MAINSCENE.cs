/// <summary>
/// シーンID. SceneManager.sceneNameArrayの添字.
/// </summary>
public enum MAINSCENE
{
	NONE		= 0,	// なし.
	TITLE		= 1,	// MenuTitle
	MENU		= 2,	// MenuMain
	GAME		= 3,	// GameMain
	APPUPDATE	= 5,	// AppUpdateWait
	FILE_BROKEN	= 11,	// FileBroken
	RAID		= 12,	// RaidMain
	TUTORIAL	= 13,	// チュートリアル（シーン名なし）
}
