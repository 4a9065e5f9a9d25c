namespace GameMenuTutorial
{
	/// <summary>
	/// チュートリアルの特殊処理の種類
	/// </summary>
	public enum EX_TYPE
	{
		NONE,
		CHARA_RELEASE,	// キャラ解放演出
	}
}
