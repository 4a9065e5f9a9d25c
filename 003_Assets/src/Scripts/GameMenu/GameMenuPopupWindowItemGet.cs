/*
 * Fills an item-acquired popup from the public itemId, befforeNum and PhotoId fields, which must
 * be set before Unity calls Start because init reads them only there. The icon, name and
 * description come from the item master, and the rest depends on itemId: 1006 shows a zero-padded
 * photo number instead of counts, 1005 takes its new total from the player's PortalPoint with a
 * "pt" unit, and any other id reads the inventory count with a "個" unit.
 */
using UnityEngine;

/// <summary>
/// ポップアップ ウィンドウアイテム 画面
/// </summary>
public class GameMenuPopupWindowItemGet : Evac_PopupWindow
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
	/// Indexed by ItemUseObjData, so the inspector array must keep that order and hold at least MAX
	/// entries.
	/// </summary>
	public GameObject[] ObjItemUse = new GameObject[(int)ItemUseObjData.MAX];
	
	public GameObject NumberPossession;

	public GameObject PhotoNoLabel;

	public UILabel[] UnitObj = new UILabel[2];

	public int itemId;
	public int befforeNum;
	
	public long PhotoId = 0;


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

		ItemMaster iM = Singleton<MasterDataManager>.Instance.GetItemMaster( itemId );

		uiSprite = ObjItemUse[(int)ItemUseObjData.ICON].GetComponent<UISprite>();
		uiSprite.spriteName = iM.icon_l_name;
	
		uiLabel = ObjItemUse[(int)ItemUseObjData.LABEL].GetComponent<UILabel>();
		uiLabel.text = "[b]"+ iM.name_ja;
	
		uiLabel = ObjItemUse[(int)ItemUseObjData.DESCRIPTION].GetComponent<UILabel>();		
		uiLabel.text = "[b]"+ iM.name_ja + "を入手しました";

		if( itemId != 1006 )
		{
			this.NumberPossession.SetActive( true );
			this.PhotoNoLabel.SetActive( false );
		
			uiLabel = ObjItemUse[(int)ItemUseObjData.BEFORE_NUM].GetComponent<UILabel>();		
			uiLabel.text = "[b]"+ befforeNum;
			uiLabel = ObjItemUse[(int)ItemUseObjData.AFTER_NUM].GetComponent<UILabel>();

			if( itemId == 1005 )
			{
				uiLabel.text = "[b]"+ Singleton<PlayerDataManager>.Instance.Player.PortalPoint;
			}
			else
			{
				uiLabel.text = "[b]"+ Singleton<ItemDataManager>.Instance.GetUserItemNum( itemId );
			}
		
			if( itemId == 1005 )
			{
				for( int i =0; i < UnitObj.Length; i++ )
				{
					UnitObj[i].text = "pt";
				}
			}
			else
			{
				for( int i =0; i < UnitObj.Length; i++ )
				{
					UnitObj[i].text = "個";
				}
			}
		}
		else
		{
			
			// With no photo id the method stops here, leaving NumberPossession and PhotoNoLabel in
			// whatever active state the prefab had.
			if( this.PhotoId == 0 )
			{
				return;
			}
			
			this.NumberPossession.SetActive( false );
			this.PhotoNoLabel.SetActive( true );
			
			uiLabel = this.PhotoNoLabel.GetComponent<UILabel>();
			// D4 pads to four digits, so PhotoId 42 reads No:0042, and longer ids are printed in
			// full.
			uiLabel.text = "[b]No:" + string.Format( "{0:D4}", this.PhotoId );
		}
	}

	/// <summary>
	/// ポップ終了
	/// </summary>
	public void closePop ()
	{
		// Closing opens another DialogItemGet only while GetItemList still has entries; with an
		// empty list nothing further happens.
		if( Singleton<GlobalDataManager>.Instance.GetItemList.Count != 0 ) 
		{
			Singleton<GlobalDataManager>.Instance.DialogItemGet();
		}
	}
}
