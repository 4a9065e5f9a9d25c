/*
 * Drives one cloned shop row: in Start it reads its list index from its own GameObject name, fills
 * the title, icon, count and price from ShopDataManager.ShopItems at that index, and renames its
 * buttons so the click handlers can recover the same index. ItemDescriptionPop and AgeCheckPop
 * parse that index back, store it in GlobalDataManager.shopListIndx and open the description,
 * age-check or buy-check popup, recording which one in shopNowPopIndx.
 */
using UnityEngine;
using GameMenu;

public class GameMenuShopPageListIndividualControl : MonoBehaviour
{
	private const int MAX_ITEM_SORT_ID = 3;//メダル種類最大値
	
	public GameObject GameMenuShopRoot;
	
	public GameMenuShopPageManager gameMenuShopPageManager;
	
	public GameObject Title;
	
	public GameObject Icon_Button10;
	
	public GameObject Icon;
	
	public GameObject Button_Sprite;
	
	public GameObject Icon_Number;
	
	public GameObject Icon_NumberofPossession;
	
	public GameObject Title_Number;
	
	public GameObject SpFont_Getugaku_JP;
	
	public GameObject Title_ItemNumber;
	
	public GameObject Price;
	
	public GameObject Button20;
	
	public GameObject popBuyResult;
	
	public GameObject popAgeCheck;
	
	public GameObject popBuyCheck;
	
	public GameObject popDescription;
	
	public GameObject popItemWarning;
	
	public GameObject Up_Col;
	
	public GameObject Down_Col;


	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	/// <summary>
	/// ショップ画面のデータ初期化
	/// </summary>
	private void init()
	{
		// The template row and the vote-conversion row carry no index in their names, so they are
		// left untouched.
		if( this.gameObject.name != "button_base"&& this.gameObject.name != "ConvertPPVote" )
		{
			string buf = this.gameObject.name;
			
			// A clone named button_3 splits on the underscore into button and 3, giving listIndx
			// 3; the name must have an underscore followed by a valid integer.
			string[] o = buf.Split("_"[0]);
			int listIndx = int.Parse(o[1]);
			
			UILabel title = Title.GetComponent<UILabel>();
			
			Transform icon_p = Icon_Button10.transform;
			Transform icon = Icon.transform;
			
			UISprite sp_button = Button_Sprite.GetComponent<UISprite>();
			gameMenuShopPageManager = GameMenuShopRoot.GetComponent<GameMenuShopPageManager>();
			
			//button 下部分 collider用活性
			Up_Col.SetActive(false);
			Down_Col.SetActive(false);
			
			// Only the first row turns on its upper collider and only the last row its lower one;
			// with a single item, index 0 takes the first branch, so Down_Col stays off.
			if(listIndx == 0)
			{
				Up_Col.SetActive(true);
			}
			else if(listIndx == Singleton<ShopDataManager>.Instance.ShopItems.Count - 1)
			{
				Down_Col.SetActive(true);
			}
			
			// Counts how many entries share this row's ItemId, itself included; the icon is
			// centred over that whole run of rows.
			int itemCount = 0;
			for(int i = 0;i < Singleton<ShopDataManager>.Instance.ShopItems.Count; i++ )
			{
				if(Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId ==
				   Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId)
				itemCount++;
			}
			
			//メダルかどうか
			if(Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemSortId == 1)
			{
				icon_p.gameObject.SetActive(true);
				icon.gameObject.SetActive(true);
				
				if(Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId != 1000)
				{
					// Moves the icon down by half the group height: with a 100-high button and 3
					// rows of the same item, the icon sits at y -150.
					icon.transform.localPosition = new Vector3(-200.0f, sp_button.localSize.y * itemCount / 2 * -1, 0);
					
					UILabel iconLabel = Icon_Number.GetComponent<UILabel>();
					
					iconLabel.text = "[b]" +  Singleton<ItemDataManager>.Instance.GetUserItemNum (Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId).ToString();
					iconLabel.name = iconLabel.name + "_" + Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId.ToString();
					
					// Registered in the static list that the shop manager clears before rebuilding
					// rows; the label name gets the ItemId appended.
					GameMenuShopPageManager.iconLabel.Add(iconLabel);
				}
				else
				{
					icon.transform.localPosition = new Vector3(-200.0f, sp_button.localSize.y / 2 * -1, 0);
				}
				
				if(Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId == 1000)
				{
					Icon_NumberofPossession.SetActive(false);
				}

			}
			else
			{
				icon.gameObject.SetActive(false);
			}
			
			if(icon_p.gameObject.activeSelf)
			{
				// Renamed to carry the row index in the same name form that the pop handlers
				// split.
				icon_p.name = "Button_" + listIndx;
			}
			
			sp_button.spriteName = Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemIconName_L;
			
			title.text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemName;
			
			// MakePixelPerfect runs before localSize is read below, so the item-number label is
			// placed 5 units right of the title's resized width.
			title.MakePixelPerfect();
			
			if(Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId != 1000)
			{
				Transform number = Title_Number.transform;
				
				SpFont_Getugaku_JP.SetActive (false);
				
				number.localPosition = new Vector3(title.localSize.x + 5.0f, number.localPosition.y , number.localPosition.z);
				
				Title_ItemNumber.GetComponent<UILabel>().text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemNum.ToString();
			}
			else
			{
				Title_Number.SetActive(false);
			}
			
			Price.GetComponent<UILabel>().text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[listIndx].Price.ToString();
			
			Button20.gameObject.name = "Button_" + listIndx;
		}
	}

	//アイテム説明ウインドウ
	public void ItemDescriptionPop(GameObject obj)
	{
		if(obj != null)
		{
			string str = obj.name;
			string[] val = str.Split("_"[0]);
			int listIndx = int.Parse(val[1]);
			GlobalDataManager.shopListIndx = listIndx;
			Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.NORMAL );
			Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( popDescription );
			GlobalDataManager.shopNowPopIndx = 1;
		}
	}

	public void AgeCheckPop(GameObject obj)
	{
		string str = obj.name;
		string[] val = str.Split("_"[0]);
		int listIndx = int.Parse(val[1]);
		
		// Compares the count after buying, not before: holding 95 of an item with maximum 99 and a
		// pack of 10 gives 105, which triggers the warning naming 100 as the limit.
		int itemNo = Singleton<ItemDataManager>.Instance.GetUserItemNum( Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId ) + Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemNum;
		
		int itemMax = Singleton<MasterDataManager>.Instance.GetItemMaster( Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemId ).maximum;
		
		if(itemNo > itemMax)
		{
			GlobalDataManager.shopListIndx = listIndx;
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.WARNING );
			Singleton<GlobalDataManager>.Instance.DialogWarning( Singleton<ShopDataManager>.Instance.ShopItems[listIndx].ItemName + "は" + (itemMax + 1) + "個以上所持できないため" + "\n" + "購入できません","" );
		}
		else
		{
			GlobalDataManager.shopListIndx = listIndx;
			
			// An AgeVerification of -1 routes to the age-check popup first; any other value opens
			// the buy check directly, and shopNowPopIndx becomes 2 or 3 to match.
			if(Singleton<PlayerDataManager>.Instance.Player.AgeVerification == -1)
			{
				Singleton<GlobalDataManager>.Instance.DialogShopCameraControl();
				Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.NORMAL );
				Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab( popAgeCheck, null, null );
				GlobalDataManager.shopNowPopIndx = 2;
			}
			else
			{
				Singleton<GlobalDataManager>.Instance.DialogShopCameraControl();
				Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.NORMAL );
				Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab( popBuyCheck, null, null );
				GlobalDataManager.shopNowPopIndx = 3;
			}
		}
	}

	public void ConvertPPVotePop()
	{
		Singleton<GameMenuManager>.Instance.WebViewDialogTransition("ButtonToConvertVote");
	}
	
	
}
