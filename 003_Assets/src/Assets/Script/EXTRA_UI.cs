/// <summary>
/// シリアルコードで有効になるメニューの特別表示（GlobalDataManager.extraType）
/// </summary>
public enum EXTRA_UI
{
	/// <summary>
	/// NONE is the first member and so 0, the default value of this type.
	/// </summary>
	NONE,
	WC,		// スタッフロール（メインページのキャラ画像）
	CHIMI,	// キャラ画像の差し替え（_EX）
}
