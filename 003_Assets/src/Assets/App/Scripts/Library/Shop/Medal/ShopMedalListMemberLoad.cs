/*
 * Fills one medal shop row with its product's name, count and price, plus a free-count badge when
 * count_of_free is positive, and loads the icon for the box number. A click passes the stored
 * product to the manager's BuyItem as an SP_MEDAL purchase.
 */
using UnityEngine;

public class ShopMedalListMemberLoad : MonoBehaviour
{
	public UILabel itemNameLabel;
	public UILabel itemNumLabel;
	public UILabel itemPriceLabel;
	public UILabel servicePointLabel;
	public UISprite itemIcon;
	public UISprite servicePointBg;

	ShopDetailData shopDetailData;
	ShopMedalManager manager;

	public void UpdateParam(ShopMedalManager mManager, ShopDetailData detailData, int boxNum)
	{
		manager = mManager;
		shopDetailData = detailData;
		itemNameLabel.text = detailData.name;
		itemNumLabel.text = detailData.count.ToString();
		itemPriceLabel.text = "価格：" + detailData.price.ToString() + "円";
		// A free count of zero or less hides both the badge label and its background, so no
		// "0枚サービス" text can show.
		if (detailData.count_of_free <= 0)
		{
			servicePointLabel.gameObject.SetActive(false);
			servicePointBg.gameObject.SetActive(false);
		}
		else
		{
			servicePointLabel.text = detailData.count_of_free.ToString()+ "枚サービス!!";
		}

		Singleton<ShopDataManager>.Instance.LoadPresentIconForBoxData(boxNum, itemIcon, detailData);
	}

	void OnClick()
	{
		// manager and shopDetailData are only set in UpdateParam, so UpdateParam must run before
		// the row can be clicked.
		manager.BuyItem(SHOPTYPE.SP_MEDAL, shopDetailData);
	}
}
