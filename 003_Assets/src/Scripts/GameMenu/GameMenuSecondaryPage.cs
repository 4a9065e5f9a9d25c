using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームメニュー セコンダリー ページ
/// </summary>
public abstract class GameMenuSecondaryPage : GameMenuPage
{
	/// <summary>
	/// 戻るコールバック
	/// </summary>
	private BackCallback backCallback;
	public delegate void BackCallback();

	/// <summary>
	/// 初期化（GameMenuが起動するときの一回呼ばれる）
	/// </summary>
	public abstract System.Collections.IEnumerator Initialize();
	
	/// <summary>
	/// 戻りコールバックセット
	/// </summary>
	/// <param name="callback">戻りコールバック</param>
	public void SetBackCallback( BackCallback callback )
	{
		// 戻りコールバックセット
		this.backCallback = callback;
	}
	
	/// <summary>
	/// 戻りを実行する
	/// </summary>
	public void ExecBack()
	{
		if ( this.backCallback != null )
		{
			// 戻り実行
			this.backCallback.Invoke();
		}
	}
}
