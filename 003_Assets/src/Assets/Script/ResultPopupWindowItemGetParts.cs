/*
 * Fills one row of the item popup from the item master data. It sets the icon and a bold name,
 * then shows either a photo serial number or the item counts before and after.
 */
using UnityEngine;


public class ResultPopupWindowItemGetParts : MonoBehaviour {
	
    public UISprite itemIcon;
	
    public UILabel itemName;
	
    public UILabel beforeNum;

    public UILabel afterNum;

    public GameObject numPossesionRoot;

    public UILabel photoNoLabel;

    public void SetItemData(GivenItem data)
	{
        ItemMaster itemMaster =  Singleton<MasterDataManager>.Instance.GetItemMaster(data.ItemId);
	
		itemIcon.spriteName = itemMaster.icon_l_name;
		
		itemName.text = "[b]" + itemMaster.name_ja;
		
        // For this item id the count block is hidden and a photo number is shown instead; "D4"
        // pads it, so serial 7 shows "No:0007".
        if (data.ItemId == 1006)
        {
            numPossesionRoot.SetActive(false);
            photoNoLabel.gameObject.SetActive(true);
            photoNoLabel.text = "[b]No:" + Singleton<PhotoDataManager>.Instance.GetPhotoSerialNo(data.PhotoId).ToString("D4");
        }
        else
        {
            // The before value comes from the item snapshot and the after value from the user's
            // current count.
            beforeNum.text = "[b]" + Singleton<ItemDataManager>.Instance.GetSnapShotItemNum(data.ItemId).ToString();
            afterNum.text = "[b]" + Singleton<ItemDataManager>.Instance.GetUserItemNum(data.ItemId, null).ToString();
        }
		
        
	}
}
