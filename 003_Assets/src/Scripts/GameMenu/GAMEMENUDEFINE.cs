/// <summary>
/// メニュー共通の定義
/// </summary>
public static class GAMEMENUDEFINE
{
	/// <summary>
	/// 係数の種類（ステータス表示の並び順）
	/// </summary>
	public enum COEF
	{
		BODY,		// 身体能力
		INTELLI,	// 知的係数
		MENTAL,		// 精神係数
		MAX,
	}

	/// <summary>
	/// フォトの並び替え種別（値はPhoto.PhotoType、INDEXは番号順）
	/// </summary>
	public enum PHOTO_TYPE
	{
		INDEX,
		AREA,
		SPECIAL,
		EVENT,
		MEDAL,
	}
}
