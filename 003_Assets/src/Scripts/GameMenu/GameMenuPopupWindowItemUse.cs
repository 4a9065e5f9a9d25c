/*
 * Fills an item-used popup for itemId during Start, reading the icon, name and current count from
 * ItemDataManager.
 */
using UnityEngine;

/// <summary>
/// ポップアップ ウィンドウアイテム 画面
/// </summary>
public class GameMenuPopupWindowItemUse : Evac_PopupWindow
{
	/// <summary>
	/// アイテムUse
	/// </summary>
	private enum ItemUseObjData
	{
		ICON,
		LABEL,
		BEFORE_NUM,
		AFTER_NUM,
		DESCRIPTION,
		MAX
	};
	
	/// <summary>
	/// Slots are read by ItemUseObjData index, so the array order must match the enum.
	/// </summary>
	public GameObject[] ObjItemUse = new GameObject[(int)ItemUseObjData.MAX];
	
	public int itemId;
	public int consumption;
	
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		UISprite uiSprite;
		UILabel uiLabel;

		uiSprite = ObjItemUse[(int)ItemUseObjData.ICON].GetComponent<UISprite>();
		uiSprite.spriteName = Singleton<ItemDataManager>.Instance.GetUserItem( itemId ).ItemIconName_L;
	
		uiLabel =  ObjItemUse[(int)ItemUseObjData.LABEL].GetComponent<UILabel>();
		uiLabel.text = "[b]"+ Singleton<ItemDataManager>.Instance.GetUserItem( itemId ).ItemName;

		uiLabel =  ObjItemUse[(int)ItemUseObjData.BEFORE_NUM].GetComponent<UILabel>();
		// The before count is rebuilt as the current count plus consumption, so the inventory must
		// already be reduced when Start runs: holding 3 after using 2 shows 5, then 3.
		uiLabel.text = "[b]"+ (Singleton<ItemDataManager>.Instance.GetUserItemNum( itemId ) + consumption).ToString();
	
		uiLabel = ObjItemUse[(int)ItemUseObjData.AFTER_NUM].GetComponent<UILabel>();
		uiLabel.text = "[b]"+ Singleton<ItemDataManager>.Instance.GetUserItemNum( itemId );
	
		uiLabel = ObjItemUse[(int)ItemUseObjData.DESCRIPTION].GetComponent<UILabel>();
		uiLabel.text = "[b]"+ Singleton<ItemDataManager>.Instance.GetUserItem( itemId ).ItemName + "を使用しました";
	}
}
