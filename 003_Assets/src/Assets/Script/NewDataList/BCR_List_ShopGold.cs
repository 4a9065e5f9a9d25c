using System;

/// <summary>
/// ショップ（ゴールド）パラメータ.
/// </summary>
[Serializable]
public class BCR_List_ShopGold
{
}
