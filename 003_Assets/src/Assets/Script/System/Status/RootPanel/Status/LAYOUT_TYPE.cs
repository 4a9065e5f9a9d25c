namespace BCR.Status.RootLayout
{
	/// <summary>
	/// ステータス画面のレイアウト
	/// </summary>
	public enum LAYOUT_TYPE
	{
		USER,
	}
}
