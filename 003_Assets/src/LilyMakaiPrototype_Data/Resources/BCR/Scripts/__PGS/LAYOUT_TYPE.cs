namespace BCR.Menu.RootLayout {
	/// <summary>
	/// メニューを出す側
	/// </summary>
	public enum LAYOUT_TYPE {
		LEFT_MENU	,
		RIGHT_MENU	,
	}
}
