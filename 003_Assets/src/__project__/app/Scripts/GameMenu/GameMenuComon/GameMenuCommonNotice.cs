/*
 * Shows a menu notice badge whose label holds custom text, a capped count or "NEW", and hides the
 * badge when none of these applies. Initialize stacks the three widgets' depths and resets the
 * badge to hidden, and SetParam picks what the label shows. PlayLight and StopLight drive the glow
 * tween, and SetParam never starts the glow.
 */
using UnityEngine;
using CynoLor;

/// <summary>
/// メニュー共通の通知マーク（件数・NEW・任意の文字を表示し、光らせる）
/// </summary>
public class GameMenuCommonNotice : FBehaviour
{
	#region シリアライズ変数
	[SerializeField]
	private UISprite baseSprite;	// 通知マーク
	[SerializeField]
	private UISprite lightSprite;	// 光
	[SerializeField]
	private UILabel paramLabel;		// 件数・文字
	[SerializeField]
	private FTween lightTween;		// 光の演出
	#endregion

	#region 定義
	/// <summary>
	/// Counts above this show as "99+". For example, SetParam(150, false) shows "99+", while 99
	/// shows "99".
	/// </summary>
	private const int PARAM_MAX = 99;
	private const string NEW_TEXT = "NEW";
	#endregion

	private int param_ = 0;

	#region プロパティ
	/// <summary>
	/// 件数
	/// </summary>
	public int param { get { return this.param_; } }
	#endregion

	//---------------------------------------
	//! 初期化
	//! @param	depth	描画深度
	//---------------------------------------
	public void Initialize(int depth)
	{
		// The base sprite sits lowest, the glow one step above it and the label two above, so the
		// text is drawn over the glow.
		this.baseSprite.depth = depth;
		this.lightSprite.depth = depth + 1;
		this.paramLabel.depth = depth + 2;
		// Count 0, no NEW and no text fall through to the hide branch, so the badge starts hidden
		// with its glow stopped.
		this.SetParam(0, false, string.Empty);
	}

	//---------------------------------------
	//! 表示内容の設定（件数も文字もNEWもなければ非表示）
	//! @param	param	件数
	//! @param	isNew	NEW表示
	//! @param	text	表示する文字（件数より優先）
	//---------------------------------------
	public void SetParam(int param, bool isNew, string text = "")
	{
		// Negative counts are stored as 0, and the stored count is kept even when text or NEW wins
		// the label.
		this.param_ = Mathf.Max(param, 0);

		if (!string.IsNullOrEmpty(text))
		{
			this.paramLabel.text = text;
		}
		else if (this.param_ > 0)
		{
			this.paramLabel.text = (this.param_ > PARAM_MAX) ? PARAM_MAX + "+" : this.param_.ToString();
		}
		else if (isNew)
		{
			this.paramLabel.text = NEW_TEXT;
		}
		else
		{
			// Hiding also stops the glow, so no glow tween runs on a hidden badge.
			this.StopLight();
			this.goActive = false;
			return;
		}
		this.goActive = true;
	}

	//---------------------------------------
	//! 光の演出の再生
	//---------------------------------------
	public void PlayLight()
	{
		this.lightTween.Play();
	}

	//---------------------------------------
	//! 光の演出の停止
	//---------------------------------------
	public void StopLight()
	{
		this.lightTween.Stop();
		// Alpha is set to 0 after Stop, so the glow sprite is left invisible.
		this.lightSprite.alpha = 0f;
	}
}
