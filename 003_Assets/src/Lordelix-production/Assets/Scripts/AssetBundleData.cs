/// <summary>
/// アセットバンドル情報（サーバのアセットバンドルリストの１行）
/// </summary>
public class AssetBundleData
{
	public int id;
	public int file_type;
	public string dir;
	public string file_name;
	public int version;
	/// <summary>
	/// The start and end dates stay as strings; nothing here parses them.
	/// </summary>
	public string start_date;
	public string end_date;
}
