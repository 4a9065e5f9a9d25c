/// <summary>
/// お知らせの種別（サーバの type の値をそのまま持つ。名前で参照している値はまだない）
/// </summary>
public enum NEWSTYPE
{
}
