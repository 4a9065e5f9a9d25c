/// <summary>
/// 年齢確認の状況（サーバに送る verification の値、ユーザーベースの age_verification の値）
/// </summary>
public enum AGE_VERIFICATION_STATUS
{
	UNVERIFICATED = 0,	// 未確認
	UNDER_14,			// 14歳未満
	UNDER_18,			// 18歳未満
	UNDER_20,			// 20歳未満
	OVER_20,			// 20歳以上
}
