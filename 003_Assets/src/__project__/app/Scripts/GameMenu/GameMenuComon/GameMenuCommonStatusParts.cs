/*
 * Shows one coefficient of a character as an icon and a number that can count up. Initialize must
 * run first, because it fixes the coefficient, the icon, the depths and the starting value. After
 * that, Play counts from 0 to the stored value, PlayCount counts from the shown value to the
 * character's current one, and IsChangeCoef compares the two. GetCoef reads the value and gives 0
 * for a null character or for a coefficient it does not handle.
 */
using UnityEngine;
using CynoLor;

/// <summary>
/// メニュー共通のステータス表示部品（係数ひとつ分のアイコンと数値）
/// </summary>
public class GameMenuCommonStatusParts : FBehaviour
{
	#region シリアライズ変数
	[SerializeField]
	protected UISprite iconSprite;				// 係数のアイコン
	[SerializeField]
	protected UILabel digitLabel;				// 数値
	[SerializeField]
	protected FTweenNGUICount countTween;		// 数値のカウント演出
	[SerializeField]
	protected string[] iconSpriteNames = new string[(int)GAMEMENUDEFINE.COEF.MAX];	// 係数ごとのアイコン名（GAMEMENUDEFINE.COEF順）
	#endregion

	protected GAMEMENUDEFINE.COEF coef = GAMEMENUDEFINE.COEF.BODY;
	protected int param = 0;	// 表示している値

	#region プロパティ
	/// <summary>
	/// 数値の透明度
	/// </summary>
	public float digitAlpha
	{
		get { return this.digitLabel.alpha; }
		set { this.digitLabel.alpha = value; }
	}
	#endregion

	//---------------------------------------
	//! 初期化
	//! @param	chara	表示するキャラクター
	//! @param	coef	表示する係数
	//! @param	depth	描画深度
	//---------------------------------------
	public void Initialize(Character chara, GAMEMENUDEFINE.COEF coef, int depth)
	{
		this.coef = coef;
		this.param = GetCoef(chara, coef);

		this.iconSprite.spriteName = this.iconSpriteNames[(int)coef];
		this.iconSprite.depth = depth;
		this.digitLabel.depth = depth + 1;
		// The label already shows the final value; the tween range set below is only used by a
		// later Play.
		this.digitLabel.text = this.param.ToString();

		this.countTween.ClearLabels();
		this.countTween.AddLabel(this.digitLabel);
		this.countTween.from = 0;
		this.countTween.to = this.param;
	}

	//---------------------------------------
	//! 登場演出（0から数値をカウントする）
	//---------------------------------------
	public void Play()
	{
		this.countTween.enabled = true;
		// The range is set again here, so Play always restarts from 0, even after PlayCount has
		// moved the value.
		this.countTween.from = 0;
		this.countTween.to = this.param;
		this.countTween.Play();
	}

	//---------------------------------------
	//! 表示している値とキャラクターの値が違うか
	//---------------------------------------
	public bool IsChangeCoef(Character chara)
	{
		return GetCoef(chara, this.coef) != this.param;
	}

	//---------------------------------------
	//! 表示している値からキャラクターの値までカウントする
	//---------------------------------------
	public void PlayCount(Character chara)
	{
		int next = GetCoef(chara, this.coef);
		this.digitAlpha = 1f;
		this.countTween.enabled = true;
		this.countTween.from = this.param;
		this.countTween.to = next;
		// param takes the new value before the count finishes, so IsChangeCoef returns false right
		// after this call. For example, shown 10 and character 14 counts from 10 to 14 and leaves
		// param at 14.
		this.param = next;
		this.countTween.Play();
	}

	//---------------------------------------
	//! キャラクターの係数
	//---------------------------------------
	protected static int GetCoef(Character chara, GAMEMENUDEFINE.COEF coef)
	{
		if (chara == null)
		{
			return 0;
		}
		switch (coef)
		{
		case GAMEMENUDEFINE.COEF.BODY:		return chara.BodyCoef;
		case GAMEMENUDEFINE.COEF.INTELLI:	return chara.IntelliCoef;
		case GAMEMENUDEFINE.COEF.MENTAL:	return chara.MentalCoef;
		}
		// Any COEF other than BODY, INTELLI and MENTAL gives 0.
		return 0;
	}
}
