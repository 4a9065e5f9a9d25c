/*
 * Drives a full-screen mask's fade through one FTweenNGUIColor, taken from the given root or found
 * by scene path. FadeOut plays the tween forward and FadeIn plays it in reverse, each over the
 * given duration.
 */
using UnityEngine;
using CynoLor;

/// <summary>
/// シーン切り替え時のマスク
/// </summary>
public class UIBattleSceneMask
{
	private static readonly string ROOT_PATH = "UIRoot/UiBattle_SceneMask";

	// 設定されているTween
	private FTweenNGUIColor m_Tween = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="i_Root"> UiRootオブジェクト</param>
	public UIBattleSceneMask(GameObject i_Root)
	{
		if (i_Root != null) {
			m_Tween = i_Root.GetComponent<FTweenNGUIColor> ();
		} else {
			m_Tween = GameObject.Find (ROOT_PATH).GetComponent<FTweenNGUIColor> ();
		}
		m_Tween.color = m_Tween.color;
	}

	// 外部からのメソッド・変数
	public void FadeOut( float i_Duration )		// フェードアウト
	{
		m_Tween.duration = i_Duration;
		m_Tween.Play ( FTWEENSTYLE.FORWARD, 0f );
	}

	public void FadeIn( float i_Duration )		// フェードイン
	{
		m_Tween.duration = i_Duration;
		m_Tween.Play ( FTWEENSTYLE.REVERSE, 0f );
	}

	public bool IsPlaying()						// 演出中か？
	{
		return	m_Tween.isPlaying;
	}

	public void SetAlpha( float alpha )
	{
		// Color is a struct, so it is copied, its alpha is changed and the copy is written back,
		// because setting the alpha on the property directly would not compile.
		Color	color = m_Tween.color;
		color.a = alpha;
		m_Tween.color = color;
	}
}
