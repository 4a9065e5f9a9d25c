/// <summary>
/// アウトカム獲得条件
/// </summary>
public class UnlockMissionCharacter
{
    /// <summary>
    /// キャラID
    /// </summary>
    public int CharaId { get; set; }

    /// <summary>
    /// 解放に必要なパラメータ
    /// </summary>
    public string RequiredParam { get; set; }

    /// <summary>
    /// 解放条件を満たしているか
    /// </summary>
    public bool IsAchieve { get; set; }
}
