/*
 * Small menu helpers, each accepting null inputs, mostly by returning early. The crime coefficient
 * colour comes from comparing a value with a limit chosen by character type, giving the danger or
 * safe colour, or their outline versions when isEffect is set. Other helpers copy player fields
 * onto a support character, set a name-plate sprite, and refresh a character's over flag.
 */
using UnityEngine;

namespace GameMenu
{
	/// <summary>
	/// メニュー共通の小さな処理（NGUIウィジェットやオブジェクトの表示切替、犯罪係数の色など）
	/// </summary>
	public static class GameMenuEvacUtility
	{
		/// <summary>
		/// 接続先サーバー（0は未設定）
		/// </summary>
		public enum SERVER_TYPE
		{
			NONE,
			STG,
			MAX,
		}

		// 犯罪係数の色
		public static readonly Color SAFE_COLOR = new Color(0.4f, 0.9f, 1.0f, 1.0f);
		public static readonly Color UNSAFE_COLOR = new Color(1.0f, 0.2f, 0.2f, 1.0f);
		// 犯罪係数の縁取りの色
		public static readonly Color SAFE_EFFECT_COLOR = new Color(0.0f, 0.25f, 0.35f, 1.0f);
		public static readonly Color UNSAFE_EFFECT_COLOR = new Color(0.35f, 0.0f, 0.0f, 1.0f);

		// 犯罪係数の上限（10倍値）：監視官 99.9 / 執行官 299.9 （Character.SetOverFlag と同じ）
		private const int OVER_CRIME_COEF_INSPECTOR = 999;
		private const int OVER_CRIME_COEF_ENFORCER = 2999;

		//---------------------------------------
		// 表示切替
		//---------------------------------------
		public static void SetActive(GameObject obj, bool active)
		{
			if (obj == null) return;
			// Compares activeSelf so objects already in the wanted state are left untouched.
			if (obj.activeSelf != active)
			{
				obj.SetActive(active);
			}
		}

		public static void SetActive(UIWidget widget, bool active)
		{
			if (widget == null) return;
			SetActive(widget.gameObject, active);
		}

		public static bool IsActive(GameObject obj)
		{
			if (obj == null) return false;
			// This is the object's own flag; an inactive parent can still hide it while this
			// returns true.
			return obj.activeSelf;
		}

		//---------------------------------------
		// 文字・色・透明度
		//---------------------------------------
		public static void SetText(UILabel label, string text)
		{
			if (label == null) return;
			label.text = text;
		}

		public static void SetColor(UIWidget widget, Color color)
		{
			if (widget == null) return;
			widget.color = color;
		}

		public static void SetAlpha(UIWidget widget, float alpha)
		{
			if (widget == null) return;
			widget.alpha = alpha;
		}

		//---------------------------------------
		// 犯罪係数の色
		//---------------------------------------
		public static Color GetCrimCoefColor(Character chara, bool isEffect = false)
		{
			// A null character falls back to 0, which is below both limits and so yields the safe
			// colour.
			return GetCrimCoefColor(chara, chara != null ? chara.CrimeCoef : 0, isEffect);
		}

		/// <summary>
		/// 表示中の犯罪係数（カウントアップ途中の値）に対する色
		/// </summary>
		public static Color GetCrimCoefColor(Character chara, int crimeCoef)
		{
			// Uses the passed value rather than chara.CrimeCoef, and always returns the fill
			// colour, not the outline.
			return GetCrimCoefColor(chara, crimeCoef, false);
		}

		private static Color GetCrimCoefColor(Character chara, int crimeCoef, bool isEffect)
		{
			bool isOver = IsOverCrimeCoef(chara, crimeCoef);
			if (isEffect)
			{
				return isOver ? UNSAFE_EFFECT_COLOR : SAFE_EFFECT_COLOR;
			}
			return isOver ? UNSAFE_COLOR : SAFE_COLOR;
		}

		private static bool IsOverCrimeCoef(Character chara, int crimeCoef)
		{
			// Type 2 gets the higher limit, any other type or null the lower; reaching the limit
			// counts as over, e.g. 1000 is over for type 1 but not type 2.
			int limit = (chara != null && chara.Type == 2) ? OVER_CRIME_COEF_ENFORCER : OVER_CRIME_COEF_INSPECTOR;
			return limit <= crimeCoef;
		}

		//---------------------------------------
		// キャラクター
		//---------------------------------------
		/// <summary>
		/// プレイヤー情報を支援キャラクター情報へ写す（支援キャラ用の画面でプレイヤーを表示するため）
		/// </summary>
		public static void ConvertPlayerBaseToSupportCharacter(SupportCharacter support, PlayerBase player)
		{
			// Does nothing if either is null; otherwise fields are overwritten in place on the
			// given support object.
			if (support == null || player == null) return;
			support.CharacterId = player.UserId;
			support.Name = player.Name;
			support.NameEn = player.NameEn;
			support.Type = player.Type;
			support.Gender = player.Gender;
			support.CrimeCoef = player.CrimeCoef;
			support.BodyCoef = player.BodyCoef;
			support.IntelliCoef = player.IntelliCoef;
			support.MentalCoef = player.MentalCoef;
			support.ExStressCareNum = player.ExStressCareNum;
			support.IsOver = player.IsOver;
			support.IsPlayer = player.IsPlayer;
			// Forced to true rather than copied from the player.
			support.Unlocked = true;
		}

		/// <summary>
		/// 名前プレートのスプライトをキャラクターの名前画像にする
		/// </summary>
		public static void MakeCharNameSprite(GameObject namePlate, int characterId)
		{
			if (namePlate == null) return;
			UISprite sprite = namePlate.GetComponent<UISprite>();
			// Without a UISprite the plate is left unchanged.
			if (sprite == null) return;
			sprite.spriteName = PSY_CommonUtility.GetCharacterNameSpriteName(characterId);
		}

		/// <summary>
		/// 現在の犯罪係数から状態（オーバー）を更新する
		/// </summary>
		public static void UpdateCharactarStatus(Character chara)
		{
			if (chara == null) return;
			chara.SetOverFlag();
		}
	}
}
