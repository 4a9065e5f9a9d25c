/// <summary>
/// マスターデータの値の定義
/// </summary>
public class MasterDataDefine
{
    /// <summary>
    /// エリアの種類（AreaMaster.type）. 10より大きい値はイベントエリア.
    /// </summary>
    public enum AreaType
    {
        NORMAL = 1,     // 通常エリア
        SPECIAL = 2,    // 特別エリア
        KARANOMORI = 3, // 殻の森エリア
    }

    /// <summary>
    /// ステージの種類（StageMaster.type）.
    /// </summary>
    public enum StageType
    {
        NORMAL = 1,     // 通常ステージ
    }
}
