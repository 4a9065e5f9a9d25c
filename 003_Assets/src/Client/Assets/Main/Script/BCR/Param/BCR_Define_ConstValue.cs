/// <summary>
/// 定数テーブル（BCR_List_ConstValue）のID.
/// </summary>
public enum BCR_Define_ConstValue
{
	CARD_BOX_EXTEND_MAX		= 1,	// カードボックスの拡張回数上限
	CARD_BOX_EXTEND_SIZE	= 2,	// カードボックス１回の拡張で増える枠数
}
