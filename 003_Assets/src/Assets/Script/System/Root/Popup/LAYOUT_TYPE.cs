/*
 * Names the layouts a popup root can take, with NONE first.
 */
namespace BCR.Popup.RootLayout
{
	/// <summary>
	/// ポップアップのレイアウト
	/// </summary>
	public enum LAYOUT_TYPE
	{
		NONE,
		SYSTEM_MESSAGE,
		SET_EQUIPMENT,
		SKILL_SET,
		SHOW_GVGLOG,
	}
}
