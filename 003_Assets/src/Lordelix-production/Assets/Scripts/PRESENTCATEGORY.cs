/// <summary>
/// プレゼント（ボックス）の種類（present_category の値）
/// </summary>
public enum PRESENTCATEGORY
{
	PHOTO = 2,	// フォトカード（present_value がフォトID）
}
