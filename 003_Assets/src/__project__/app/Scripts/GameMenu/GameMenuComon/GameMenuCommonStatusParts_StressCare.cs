/*
 * Lets the stress care screen set the shown value and coefficient at once, without counting, and
 * adjust the number's color and the widgets' depths.
 */
using UnityEngine;

/// <summary>
/// ストレスケア画面のステータス表示部品（ケア前後の値を直接表示する）
/// </summary>
public class GameMenuCommonStatusParts_StressCare : GameMenuCommonStatusParts
{
	//---------------------------------------
	//! キャラクターの値を表示する
	//---------------------------------------
	public void ChangeParam(Character chara, GAMEMENUDEFINE.COEF coef)
	{
		this.ChangeParam(GetCoef(chara, coef), coef);
	}

	//---------------------------------------
	//! 値を表示する（カウント演出中なら止めて値を出す）
	//---------------------------------------
	public void ChangeParam(int param, GAMEMENUDEFINE.COEF coef)
	{
		if (this.coef != coef)
		{
			this.coef = coef;
			// The icon is swapped only when the coefficient changes.
			this.iconSprite.spriteName = this.iconSpriteNames[(int)coef];
		}
		if (this.param == param)
		{
			// An equal value returns early without stopping a running count.
			return;
		}
		this.param = param;
		// The count is stopped before the text is set, so the tween does not write over the new
		// value.
		this.countTween.Stop();
		this.digitLabel.text = param.ToString();
	}

	//---------------------------------------
	//! 数値の色を変える
	//---------------------------------------
	public void ChangeColor(Color color)
	{
		this.digitLabel.color = color;
	}

	//---------------------------------------
	//! 部品内のウィジェットの描画深度を上げる
	//---------------------------------------
	public void AddSpriteDepth(int add)
	{
		// Passing true includes inactive children, and the object's own widgets are included too.
		UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; ++i)
		{
			widgets[i].depth += add;
		}
	}
}
