using UnityEngine;

/// <summary>
/// ゲームメニュー プライマリー ページ
/// </summary>
public abstract class GameMenuPrimaryPage : GameMenuPage
{
	/// <summary>
	/// 初期化（GameMenuが起動するときの一回呼ばれる）
	/// </summary>
	public abstract void Initialize( );
}
