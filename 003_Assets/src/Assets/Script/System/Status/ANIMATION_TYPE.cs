namespace BCR.Status.RootAnimation
{
	/// <summary>
	/// ステータス画面のアニメーション
	/// </summary>
	public enum ANIMATION_TYPE
	{
		NONE,
		TO_LEFT_MENU,
		TO_RIGHT_MENU,
	}
}
