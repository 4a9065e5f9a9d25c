/// <summary>
/// 文字列の拡張メソッド.
/// </summary>
public static class StringExtension
{
	/// <summary>
	/// nullか空文字か.
	/// </summary>
	public static bool IsNullOrEmpty( this string self )
	{
		return string.IsNullOrEmpty( self );
	}
}
