/// <summary>
/// メニューのプライマリページ.
/// 値はGameMenuManager.primaryPageList/primaryWidgetListの添字（フッターのボタン順）.
/// </summary>
public enum MENUPRIMARYPAGE
{
	MAIN,		// GameMenuMainPageManager
	SHOP,
	MISSION,
	CHARA,
	PHOTO,
	MAX,
}
