/// <summary>
/// リザルト用プレイヤーキャラクタークラス
/// </summary>
public class ResultCharacter : ResultCharaBase {
	
	/// <summary>
	/// プレイヤー情報
	/// </summary>
	public PlayerBase PlayerBase { get; set; }
}
