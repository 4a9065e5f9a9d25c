/// <summary>
/// リザルト用支援キャラクタークラス
/// </summary>
public class ResultSupportCharacter : ResultCharaBase {
	
	/// <summary>
	/// 支援キャラクター情報
	/// </summary>
	public SupportCharacter SupportChara { get; set; }
}
