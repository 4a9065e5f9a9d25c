/// <summary>
/// ポップアップの開き方
/// </summary>
public enum OBMEREX_PopupOpenMode
{
    Normal,
}
