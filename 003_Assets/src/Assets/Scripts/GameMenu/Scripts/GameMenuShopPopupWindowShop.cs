/*
 * Shop popup that shows an item's description, an age check, a buy confirmation or a purchase
 * result for the item at GlobalDataManager.shopListIndx, chosen by
 * GlobalDataManager.shopNowPopIndx. Start fills the matching widgets through PageUpDate. The age
 * buttons send the chosen status and open the confirmation, and the buy path checks the monthly
 * spending cap before running the Buy coroutine. Both server calls switch PaymentControlManager's
 * payment mode on for the request and off afterwards. Successful steps store the next popup index
 * in shopNowPopIndx, so the next popup's Start knows what to show.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using UnityEngine;
using System.Security;


public class GameMenuShopPopupWindowShop : Evac_PopupWindow
{
	//=========================
	//Enum	
	private enum BuyResultData
	{
		ICON = 0,
		LABEL,
		BEFORE_NUM,
		AFTER_NUM,
		MAX
	}
	
	private enum BuyCheckObjData
	{
		ICON = 0,
		LABEL,
		PRICE,
		BEFORE_NUM,
		AFTER_NUM,
		DESCRIPTION,
		MAX
	}
	
	private enum DescriptionObjData
	{
		ICON = 0,
		LABEL,
		DESCRIPTION,
		MAX
	}
	
	public GameObject popBuyResult;
	public GameObject popAgeCheck;
	public GameObject popBuyCheck;
	public GameObject popDescription;
	public GameObject[] ObjDescription = new GameObject[(int)DescriptionObjData.MAX];
	public GameObject[] ObjBuyCheck = new GameObject[(int)BuyCheckObjData.MAX];
	public GameObject[] ObjBuyResult = new GameObject[(int)BuyResultData.MAX];
	private ApiProcess apiProcess = new ApiProcess();
	
	/// <summary>
	/// Popups other than the description one (index 1) disable the background's button and sound
	/// components, so tapping the dim background does nothing.
	/// </summary>
	private void Start(){
		UIPanel obj_UIPanel = GetComponent<UIPanel>();
		obj_UIPanel.alpha = 1.0f;

		int indx = GlobalDataManager.shopListIndx;
		PageUpDate(indx);
		if(GlobalDataManager.shopNowPopIndx != 1)
		{
			Evac_UIButton button = alphaBG.gameObject.GetComponent<Evac_UIButton>();
			if(button != null)
			{
				button.enabled = false;
			}
			Evac_UIPlaySound sound = alphaBG.gameObject.GetComponent<Evac_UIPlaySound>();
			if(sound != null)
			{
				sound.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Fills the widget array of the current popup; case 2 (the age check) sets nothing, and any
	/// other index leaves every widget as it is. shopListID must be a valid index into ShopItems.
	/// </summary>
	private void PageUpDate(int shopListID){
		//sprite
		switch(GlobalDataManager.shopNowPopIndx){
		case 1:
			{
				UISprite icon = ObjDescription[(int)DescriptionObjData.ICON].GetComponent<UISprite>();
				IconUpDate(icon,GlobalDataManager.shopListIndx);
				UILabel tmpl = ObjDescription[(int)DescriptionObjData.LABEL].GetComponent<UILabel>();
				tmpl.text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemName;
				tmpl = ObjDescription[(int)DescriptionObjData.DESCRIPTION].GetComponent<UILabel>();
				tmpl.text = Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemDescription;
				
				break;
			}
		case 2:
			{
				break;
			}
		case 3:
			{
				UISprite icon = ObjBuyCheck[(int)BuyCheckObjData.ICON].GetComponent<UISprite>();
				IconUpDate(icon,GlobalDataManager.shopListIndx);
				UILabel tmpl = ObjBuyCheck[(int)BuyCheckObjData.LABEL].GetComponent<UILabel>();
				tmpl.text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemName;
				tmpl = ObjBuyCheck[(int)BuyCheckObjData.PRICE].GetComponent<UILabel>();
				tmpl.text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[shopListID].Price.ToString();
				tmpl = ObjBuyCheck[(int)BuyCheckObjData.BEFORE_NUM].GetComponent<UILabel>();
				tmpl.text = "[b]" + UseuItemNum(shopListID);
				tmpl = ObjBuyCheck[(int)BuyCheckObjData.AFTER_NUM].GetComponent<UILabel>();
				// Before purchase the preview adds one purchase's ItemNum to the current count,
				// e.g. 2 held and a pack of 3 shows 2 then 5.
				tmpl.text = "[b]" + (UseuItemNum(shopListID) + Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemNum);
				tmpl = ObjBuyCheck[(int)BuyCheckObjData.DESCRIPTION].GetComponent<UILabel>();
				tmpl.text = Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemDescription;
				break;
			}
		case 4:
			{
				UISprite icon = ObjBuyResult[(int)BuyResultData.ICON].GetComponent<UISprite>();
				IconUpDate(icon,GlobalDataManager.shopListIndx);
				UILabel tmpl = ObjBuyResult[(int)BuyResultData.LABEL].GetComponent<UILabel>();
				tmpl.text = "[b]" + Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemName;
				tmpl = ObjBuyResult[(int)BuyResultData.BEFORE_NUM].GetComponent<UILabel>();
				// The result popup opens after the purchase is already counted, so the old value
				// is rebuilt by subtraction: 5 held after buying 3 shows 2 then 5.
				tmpl.text = "[b]" + (UseuItemNum(shopListID) - Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemNum);
				tmpl = ObjBuyResult[(int)BuyResultData.AFTER_NUM].GetComponent<UILabel>();
				tmpl.text = "[b]" + UseuItemNum(shopListID);
				break;
			}
		}
	}
	
	public void Pop_AgeCheck(GameObject obj){
		// OVER_20 is also the result for any button name not listed below.
		AGE_VERIFICATION_STATUS status = AGE_VERIFICATION_STATUS.OVER_20;
		switch(obj.name){
		case "Button_00":status = AGE_VERIFICATION_STATUS.UNDER_14;break;
		case "Button_01":status = AGE_VERIFICATION_STATUS.UNDER_18;break;
		case "Button_02":status = AGE_VERIFICATION_STATUS.UNDER_20;break;
		case "Button_03":status = AGE_VERIFICATION_STATUS.OVER_20;break;
		}
		StartCoroutine(ConnectingAgeCheck(status));
	}
	
	/// <summary>
	/// Payment mode is turned off whether or not the request failed; only success opens the buy
	/// confirmation and sets ConfirmPop.
	/// </summary>
	IEnumerator ConnectingAgeCheck(AGE_VERIFICATION_STATUS age)
	{
		Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = true;
		Singleton<CommunicationManager>.Instance.Send.AgeVerificationProcess(age);
		yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS));
		if (!apiProcess.isError)
		{
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(popBuyCheck, null, null);
			GlobalDataManager.shopNowPopIndx = (int)ShopPopIndx.ConfirmPop;
		}
		Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = false;
		yield break;
	}
	
	/// <summary>
	/// The cap is checked only when AgeVerification is not 0: with PurchasedMax 5000, Purchased
	/// 4500 and a price of 1000, the total of 5500 exceeds the cap, so the warning reports 500 yen
	/// left instead of buying.
	/// </summary>
	public void Pop_BuyResult(GameObject obj){
		int price = Singleton<ShopDataManager>.Instance.ShopItems[GlobalDataManager.shopListIndx].Price;
		
		if(Singleton<PlayerDataManager>.Instance.Player.AgeVerification != 0 
		&& Singleton<PlayerDataManager>.Instance.Player.Purchased + price > Singleton<PlayerDataManager>.Instance.Player.PurchasedMax)
		{
			int leftPrice = Singleton<PlayerDataManager>.Instance.Player.PurchasedMax - Singleton<PlayerDataManager>.Instance.Player.Purchased;
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
			string message = "月内での購入金額の上限を超えるため\n購入できません。\n今月はあと￥" + leftPrice + "の購入が可能です。";
			Singleton<GlobalDataManager>.Instance.DialogWarning(message, String.Empty);
		}else{
			string productID = Singleton<ShopDataManager>.Instance.ShopItems[GlobalDataManager.shopListIndx].ProductId;
			StartCoroutine(Buy(productID));
		}
	}
	
	/// <summary>
	/// Shows the buy indicator, waits five frames, sends the purchase for productId and waits for
	/// the API; the indicator is cleared and payment mode switched off on error as well as on
	/// success.
	/// </summary>
	public IEnumerator Buy(string productId)
	{
		// ※処理中にBuyIndicator表示
		ScreenColliderManager.SetIndicator(true, "BuyIndicator", 0.4f);
		//ポップアップの背景を暗くする処理の時間待ち(連打MAXを維持する為)
		for(int count = 0; count < 5; count++){
			yield return null;
		}
		// 決済モードをオンにする
		Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = true;
		Singleton<CommunicationManager>.Instance.Send.Payment_ShopPurchaseProcess(productId);
		yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS));
		// ※上のBuyIndicatorもここで解除
		ScreenColliderManager.SetIndicator(false, "BuyIndicator", 0.4f);
		if (!apiProcess.isError)
		{
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(popBuyResult, null, null);
			GlobalDataManager.shopNowPopIndx = (int)ShopPopIndx.ResultPop;
			// Only in the GameMenu scene are the shop page's count labels refreshed; each label's
			// name holds the item id after the first '_', so a name without one, or with a
			// non-numeric part there, makes this loop throw.
			if(Application.loadedLevelName == "GameMenu" && GameMenuShopPageManager.iconLabel.Count != 0){
				for(int i=0; i < GameMenuShopPageManager.iconLabel.Count;i++){
					string name = GameMenuShopPageManager.iconLabel[i].name;
					string [] strSplit = name.Split('_');
					int itemId = int.Parse(strSplit[1]);
					int Index = GlobalDataManager.shopListIndx;
					// A matching label shows the new owned count, and the purchase is reported to
					// analytics with the item's price in JPY, once for each matching label.
					if(itemId == Singleton<ShopDataManager>.Instance.ShopItems[Index].ItemId)
					{
						UILabel label = GameMenuShopPageManager.iconLabel[i].GetComponent<UILabel>();
						label.text = Singleton<ItemDataManager>.Instance.GetUserItemNum(itemId).ToString();
						// Metaps課金Eventに送る[Event -> purchase]
						MetapsAnalyticsScript.TrackPurchase (itemId.ToString(), Singleton<ShopDataManager>.Instance.ShopItems[Index].Price , "JPY");
					}
				}
			}
		}
		// 決済モードをオフにする
		Singleton<PaymentControlManager>.Instance.isGlobalPaymentMode = false;
		yield break;
	}
	
	public void CloseAll(){
		Singleton<Evac_PopupWindowCommunicationManager>.Instance.CloseAll();
	}
	
	/// <summary>
	/// Both close every popup, then report to DialogShopCallback: false for cancel and true for the
	/// result popup.
	/// </summary>
	public void CancelClose(){
		CloseAll();
		Singleton<GlobalDataManager>.Instance.DialogShopCallback(false);
	}
	
	public void ResultClose(){
		CloseAll();
		Singleton<GlobalDataManager>.Instance.DialogShopCallback(true);
	}
	
	/// <summary>
	/// Returns how many of the shop entry's item the user owns, looked up by the entry's ItemId.
	/// </summary>
	private int UseuItemNum(int shopListIndx){
		int num = shopListIndx;
		int itemid = Singleton<ShopDataManager>.Instance.ShopItems[shopListIndx].ItemId;
		num = Singleton<ItemDataManager>.Instance.GetUserItemNum(itemid);
		return num;
	}
	
	private void IconUpDate(UISprite sp,int shopListIndx){
		sp.spriteName = Singleton<ShopDataManager>.Instance.ShopItems[shopListIndx].ItemIconName_L;
	}
}
