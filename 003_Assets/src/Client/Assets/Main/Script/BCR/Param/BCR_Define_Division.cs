/// <summary>
/// ディビジョンのリーグ（BCR_List_DivisionLeague.league の値）.
/// </summary>
public enum BCR_Define_Division
{
}
