/// <summary>
/// ショップのポップアップの種類（GlobalDataManager.shopNowPopIndxの値）
/// </summary>
public enum ShopPopIndx
{
	None,
	DescriptionPop,	// 商品説明
	AgeCheckPop,	// 年齢確認
	ConfirmPop,		// 購入確認
	ResultPop,		// 購入結果
}
