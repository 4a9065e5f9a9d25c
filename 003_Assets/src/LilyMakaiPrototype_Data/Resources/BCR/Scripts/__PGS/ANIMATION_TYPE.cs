/*
 * Names the four directions a menu slides in from or out to.
 */
namespace BCR.Menu.RootAnimation {
	/// <summary>
	/// メニューの出入りのアニメーション
	/// </summary>
	public enum ANIMATION_TYPE {
		FROM_LEFT	,
		FROM_RIGHT	,
		TO_LEFT		,
		TO_RIGHT	,
	}
}
