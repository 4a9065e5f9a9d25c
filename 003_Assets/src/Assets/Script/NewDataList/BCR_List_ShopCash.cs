using System;

/// <summary>
/// ショップ（キャッシュ）パラメータ.
/// </summary>
[Serializable]
public class BCR_List_ShopCash
{
}
