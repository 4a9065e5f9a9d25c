/*
 * Masks the tutorial screen so that only a rectangular hole accepts touches. The layout works in a
 * 640 by 1136 space centred on the origin, spanning x from -320 to 320 and y from -568 to 568.
 * SetHoleRect turns the hole into a top-left corner and sizes four dimmed sprites around it, or
 * falls back to SetFullScreen, which covers everything with the top sprite alone. Either path then
 * calls SetCollider, which fits each active sprite's BoxCollider to it. Clicks on the mask advance
 * the tutorial through GameMenuTutorialManager.
 */
using UnityEngine;
using AssetBundleManagerCS;
using CynoLor;
using GameMenuTutorial;

/*
===========================================================================
チュートリアルの操作制限用コライダー管理クラス
===========================================================================
*/
public class GameMenuTutorialColliderManager : MonoBehaviour
{
	public UISprite topSprite	= null;			///< 上方のスプライト
	public UISprite bottomSprite= null;			///< 下方のスプライト
	public UISprite leftSprite	= null;			///< 左方のスプライト
	public UISprite rightSprite	= null;			///< 右方のスプライト

	public BoxCollider topCollider		= null;

	public BoxCollider bottomCollider	= null;

	public BoxCollider leftCollider		= null;

	public BoxCollider rightCollider	= null;

	public BoxCollider collider			= null;

	public Rect rect			= new Rect();		///< 穴の座標とサイズ

	public bool isFullScreen	= false;			///< 画面全体で操作できない状態か

	public bool isClear			= false;

	public Rect holeRect 		= new Rect();		///< 穴の座標とサイズ

	public UIWidget.Pivot holePivot;		///< 押さえるRectのアンカー

	/// <summary>
	/// The dimming alpha, 170/255 or about 0.67.
	/// </summary>
	private float srcAlpha = 170.0f / 255;

	/// <summary>
	/// 穴の座標とサイズを設定する
	/// </summary>
	public void SetHoleRect(Rect r, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		//穴のサイズがない場合は、フルスクリーン設定に戻る
		if (r.width <= 0 || r.height <= 0)
		{
			// A zero or negative width or height gives a near-invisible full-screen cover, and
			// holeRect and holePivot keep their previous values.
			SetFullScreen(true);
			return;
		}

		//引数に入力された座標とサイズ
		float x	 = r.x;
		// After the switch, x is the hole's left edge and y its top edge, with y increasing
		// upward. For example, a Center pivot with r = (0, -500, 170, 100) gives x = -85 and y =
		// -450.
		float y	 = r.y;
		float ox = r.width;
		float oy = r.height;

		//引数に入力されたアンカーを保存しておく
		holePivot = pivot;

		// 押さえる範囲をウィジットの位置とサイズ指定で行う
		switch (pivot)
		{
			// 左上
			case UIWidget.Pivot.TopLeft: 	break;
			// 上部
		    case UIWidget.Pivot.Top:		x -= ox / 2.0f;					break;
			// 右上
		    case UIWidget.Pivot.TopRight:	x -= ox;						break;
			// 左
		    case UIWidget.Pivot.Left:		y += oy / 2.0f;					break;
			// 中央
		    case UIWidget.Pivot.Center:		x -= ox / 2.0f;	y += oy / 2.0f;	break;
			// 右
		    case UIWidget.Pivot.Right:		x -= ox; 		y += oy / 2.0f;	break;
			// 左下
		    case UIWidget.Pivot.BottomLeft:					y += oy;		break;
			// 下
		    case UIWidget.Pivot.Bottom:		x -= ox / 2.0f;	y += oy;		break;
			// 右下
		    case UIWidget.Pivot.BottomRight:x -= ox;		y += oy;		break;
		}

		// The stored rectangle holds the left and top edges, not the pivot point that was passed
		// in.
		holeRect = new Rect(x, y, ox, oy);

		//568pixel以上は、上方のスプライトを非表示にする
		if (y >= 568)
		{
			topSprite.gameObject.SetActive(false);
		}
		//568未満は、上方のスプライトをY座標 +568から下までにかけて表示させる
		else
		{
			topSprite.gameObject.SetActive(true);
			// The top sprite covers the span from the screen top at 568 down to the hole's top
			// edge. With y = -450 its height is 1018.
			topSprite.height = (int)(568 - y);
			topSprite.alpha = srcAlpha;
		}

		// ty is the distance from the screen top to the hole top. The bottom sprite fills what
		// remains below the hole, 1136 - ty - oy. With ty = 1018 and oy = 100 that is 18.
		float ty = 568 - y;

		//-568以下は、下方のスプライトを非表示にする
		if ( y <= -568)
		{
			bottomSprite.gameObject.SetActive(false);
		}
		//画面天辺からコライダーの下端が1136に達するなら非表示にする
		else if ( ty + oy >= 1136 )
		{
			bottomSprite.gameObject.SetActive(false);
		}
		//それ以外は、下方のスプライトを表示する
		else
		{
			bottomSprite.gameObject.SetActive(true);
			bottomSprite.height = (int)( 1136 - ty - oy );
		}

		//-320以下は、左方のスプライトを非表示にする
		if ( x <= -320 )
		{
			leftSprite.gameObject.SetActive(false);
		}
		//それ以外は、左方のスプライトを表示する
		else
		{
			leftSprite.gameObject.SetActive(true);
			// The left sprite is anchored at the screen's left edge, level with the hole top, and
			// its width reaches the hole's left edge. With x = -85 the width is 235, and its
			// height matches the hole.
			leftSprite.gameObject.transform.localPosition = new Vector3(-320, y, 0);
			leftSprite.width = (int)(320 + x);
			leftSprite.height = (int)oy;
		}

		// tx is the distance from the screen's left edge to the hole. The right sprite is anchored
		// at x = 320, and 640 - tx - ox gives its width. With tx = 235 and ox = 170 the width is
		// 235.
		float tx = 320 + x;

		//320以上は、右方のスプライトを非表示にする
		if ( x >= 320)
		{
			rightSprite.gameObject.SetActive(false);
		}
		//画面左端からコライダーの右端が640に達するなら非表示にする
		else if ( tx + ox >= 640)
		{
			rightSprite.gameObject.SetActive(false);
		}
		//それ以外は、右方のスプライトを表示する
		else
		{
			rightSprite.gameObject.SetActive(true);
			rightSprite.gameObject.transform.localPosition = new Vector3(320, y, 0);
			rightSprite.width = (int)(640 - tx - ox) ;
			rightSprite.height = (int)oy;
		}

		//コライダーを設定する
		SetCollider();
	}

	/// <summary>
	/// The top sprite is stretched to the full 1136 height, and the other three sprites are hidden.
	/// This makes the top sprite alone block the whole screen; isClear only chooses between the
	/// near-zero alpha and the dimming alpha.
	/// </summary>
	public void SetFullScreen(bool isClear)
	{
		topSprite.gameObject.SetActive(true);
		topSprite.height = 1136;

		if (isClear)
		{
			topSprite.alpha = 0.003f;
		}
		else
		{
			topSprite.alpha = srcAlpha;
		}
		bottomSprite.gameObject.SetActive(false);
		leftSprite.gameObject.SetActive(false);
		rightSprite.gameObject.SetActive(false);

		//コライダーを設定する
		SetCollider();
	}

	//=============================================================================
	/*!
	 * @brief	透過色を設定する
	 * @param	isClear	クリアカラーにするか(見えなくする)
	 * @retval	none
	 */
	//=============================================================================
	public void SetColor(bool isClear)
	{
		// The same alpha is applied to all four sprites, including inactive ones, so they keep it
		// when they are reactivated.
		float t = 0;
		if (isClear)
		{
			t = 0.003f;
		}
		else
		{
			t = srcAlpha;
		}
		topSprite.alpha = t;
		bottomSprite.alpha = t;
		leftSprite.alpha = t;
		rightSprite.alpha = t;
	}

	//=============================================================================
	/*!
	 * @brief	コライダーを設定する
	 * @param	none
	 * @retval	none
	 */
	//=============================================================================
	private void SetCollider()
	{
		// Only sprites that are active get their colliders updated; inactive ones keep earlier
		// values. The centre offsets mirror how each sprite extends from its anchor: the top
		// extends downward, the bottom upward, the left rightward and downward, and the right
		// leftward and downward. Each collider is made 10 units larger than its sprite on both
		// axes.
		if (topSprite.gameObject.activeSelf)
		{
			topCollider.center = new Vector3(0, topSprite.height / (-2.0F), 0);
			topCollider.size = new Vector3(topSprite.width + 10, topSprite.height + 10, 0);
		}

		if (bottomSprite.gameObject.activeSelf)
		{
			bottomCollider.center = new Vector3(0, bottomSprite.height / 2.0F, 0);
			bottomCollider.size = new Vector3(bottomSprite.width + 10, bottomSprite.height + 10, 0);
		}

		if (leftSprite.gameObject.activeSelf)
		{
			leftCollider.center = new Vector3(leftSprite.width / 2.0f, leftSprite.height / (-2.0F), 0);
			leftCollider.size = new Vector3(leftSprite.width + 10, leftSprite.height + 10, 0);
		}

		if (rightSprite.gameObject.activeSelf)
		{
			rightCollider.center = new Vector3(rightSprite.width / (-2.0f), rightSprite.height / (-2.0F), 0);
			rightCollider.size = new Vector3(rightSprite.width + 10, rightSprite.height + 10, 0);
		}
	}

	/// <summary>
	/// This toggles a separate collider that is independent of the four mask colliders and is not
	/// touched by SetCollider.
	/// </summary>
	public void SetFullCollider(bool enable)
	{
		collider.enabled = enable;
	}

	public void OnClick()
	{
		// When the global input check, called with 0.1f, returns false, the click is ignored and
		// the tutorial does not advance.
		if (!Singleton<GlobalDataManager>.Instance.enableInputWithStartInput(0.1f))
		{
			return;
		}

		GameMenuTutorialManager.NextFromColliderManager(true);
	}
}
