/*
 * Layout identifiers for switching a panel root between screens.
 */
namespace BCR.Panel.RootLayout
{
	/// <summary>
	/// パネルのレイアウト
	/// </summary>
	public enum LAYOUT_TYPE
	{
		NONE,
		TOP,
		TPS,
		GVG,
		MATCHING,
		DIVISION,
		OPTION,
	}
}
