/// <summary>
/// ロード画面で使用するデータ
/// </summary>
public class StartData
{
    /// <summary>
    /// Plain settable values with no logic, 0 and false until assigned.
    /// </summary>
    public int KaranomoriReport{ get; set; }

    public bool IsKaranomoriCommunication{ get; set; }
}
