using LitJson;

/// <summary>
/// セーブデータモデル（送信データ）とJSON文字列の相互変換.
/// </summary>
public static class SaveDataSerialize
{
	/// <summary>
	/// モデルをJSON文字列にする.
	/// </summary>
	public static string Serialize( object data )
	{
		return JsonMapper.ToJson( data );
	}

	/// <summary>
	/// JSON文字列からモデルを復元する.
	/// </summary>
	public static T Deserialize<T>( string json )
	{
		return JsonMapper.ToObject<T>( json );
	}
}
