/// <summary>
/// アバターの部位（BCR_List_Avator.category の値、1から）.
/// 装備情報（UserEquip.avatar）の添字は値-1.
/// </summary>
public enum BCR_Define_Avator
{
}
