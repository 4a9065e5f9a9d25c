using System;

/// <summary>
/// キャラクター基底クラス
/// </summary>
public class Character {

	/// <summary>
	/// キャラクターID
	/// </summary>
	protected Int32 ID { get; set; }

	/// <summary>
	/// 名前
	/// </summary>
	public String Name { get; set; }

	/// <summary>
	/// 種別
	/// </summary>
	public int Type { get; set; }

	/// <summary>
	/// 犯罪係数
	/// </summary>
	public int CrimeCoef { get; set; }

	/// <summary>
	/// 身体能力
	/// </summary>
	public int BodyCoef { get; set; }

	/// <summary>
	/// 知的係数
	/// </summary>
	public int IntelliCoef { get; set; }

	/// <summary>
	/// 精神係数
	/// </summary>
	public int MentalCoef { get; set; }

	/// <summary>
	/// 状態
	/// </summary>
	public Boolean IsOver { get; set; }

	/// <summary>
	/// プレイヤーかどうか
	/// </summary>
	public Boolean IsPlayer { get; set; }

	// 性別
	public int Gender { get; set; }

	// 名前（英語）
	public string NameEn { get; set; }

	/// <summary>
	/// ストレスケア回数
	/// </summary>
	public int ExStressCareNum { get; set; }

	// 犯罪係数オーバー判定
	public void SetOverFlag() {
		if( Type == 1 && 999 <= CrimeCoef ) {
			IsOver = true;
		} else if( Type == 2 && 2999 <= CrimeCoef ) {
			IsOver = true;
		} else {
			IsOver = false;
		}
	}
}
