using System.Collections.Generic;

/// <summary>
/// コレクションの拡張メソッド.
/// </summary>
public static class CollectionExtension
{
	/// <summary>
	/// nullか要素がないか.
	/// </summary>
	public static bool IsNullOrEmpty<T>( this ICollection<T> self )
	{
		return self == null || self.Count == 0;
	}
}
