/// <summary>
/// メニューへの戻り方（GlobalDataManager.returnMenuType）
/// </summary>
public enum RETURN_MENU_TYPE
{
	NONE,				// タイトルなどから
	RESULT_IN_GAME,		// ゲームのリザルトから（ミッションページを開く）
}
