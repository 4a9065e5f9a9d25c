/// <summary>
/// 消費アイテムのタイプ.
/// </summary>
public enum CONSUME_TYPE
{
	/// <summary>
	/// NONE is 0, the value a field of this type holds until it is set.
	/// </summary>
	NONE = 0,
}
