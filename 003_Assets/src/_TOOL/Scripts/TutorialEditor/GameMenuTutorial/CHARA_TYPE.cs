namespace GameMenuTutorial
{
	/// <summary>
	/// チュートリアルのキャラの表情
	/// </summary>
	public enum CHARA_TYPE
	{
		NONE,		// 変更しない
		NORMAL,		// 通常
		SMILE,		// 笑顔（口あり）
		END,		// 終了時
	}
}
