/// <summary>
/// リザルト用キャラクター基底クラス
/// </summary>
public class ResultCharaBase {
	
	/// <summary>
	/// 犯罪係数
	/// before:変化前の値
	/// after:変化後の値
	/// </summary>
	public ChangeIntNum ResultCrimeCoef { get; set; }
	
	/// <summary>
	/// 身体能力
	/// </summary>
	public ChangeIntNum ResultBodyCoef { get; set; }
	
	/// <summary>
	/// 知的係数
	/// </summary>
	public ChangeIntNum ResultIntelliCoef { get; set ;}
	
	/// <summary>
	/// 精神係数
	/// </summary>
	public ChangeIntNum ResultMentalCoef { get; set; }

	// コンストラクタ
	public ResultCharaBase() {
		this.ResultCrimeCoef = new ChangeIntNum ();
		this.ResultBodyCoef = new ChangeIntNum ();
		this.ResultIntelliCoef = new ChangeIntNum ();
		this.ResultMentalCoef = new ChangeIntNum ();
	}
}
