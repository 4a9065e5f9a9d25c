/// <summary>
/// 実績（メダル）のカテゴリID（値はMedalDataManager.GetCategoryMedalのカテゴリID、0は未使用）
/// </summary>
public enum MEDAL_CATEGORY_ID
{
	NONE,
	BATTLE,
	MISSION,
	EVENT,
}
