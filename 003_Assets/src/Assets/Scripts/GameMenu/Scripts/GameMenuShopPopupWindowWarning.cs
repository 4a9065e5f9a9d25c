/*
 * Out-of-stock popup for the item at GlobalDataManager.shopListIndx, whose shop button leads on to
 * the monthly-cap warning, the age check or the buy confirmation. Start writes the message, and
 * outside the GameMenu scene it disables the background's button and sound so a tap there does not
 * close the popup.
 */
using UnityEngine;

public class GameMenuShopPopupWindowWarning : Evac_PopupWindow 
{
	
	public UILabel Message;
	
	private void Start()
	{
		int shopListID = GlobalDataManager.shopListIndx;
		Message.text = Singleton<ShopDataManager>.Instance.ShopItems[shopListID].ItemName + "のストックがありません。";
		//タップでポップアップが閉じないように
		if(Application.loadedLevelName != "GameMenu")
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
	/// Closes only this popup and reports false to DialogShopCallback.
	/// </summary>
	public void CancelClose(){
		CloseGeneral();
		Singleton<GlobalDataManager>.Instance.DialogShopCallback(false);
	}
	
	/// <summary>
	/// This popup closes itself first; the cap applies only to verified players (AgeVerification
	/// neither 0 nor UNVERIFICATED), unverified ones go to the age check and the rest to the
	/// confirmation.
	/// </summary>
	public void ShopButton(){
		CloseGeneral();
		int price = Singleton<ShopDataManager>.Instance.ShopItems[GlobalDataManager.shopListIndx].Price;
		if(Singleton<PlayerDataManager>.Instance.Player.AgeVerification != 0 
		&& Singleton<PlayerDataManager>.Instance.Player.AgeVerification != (int)AGE_VERIFICATION_STATUS.UNVERIFICATED
		&& Singleton<PlayerDataManager>.Instance.Player.Purchased + price > Singleton<PlayerDataManager>.Instance.Player.PurchasedMax)
		{
			int leftPrice = Singleton<PlayerDataManager>.Instance.Player.PurchasedMax - Singleton<PlayerDataManager>.Instance.Player.Purchased;
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
			string message = "月内での購入金額の上限を超えるため\n購入できません。\n今月はあと¥" + leftPrice + "の購入が可能です。";
			Singleton<GlobalDataManager>.Instance.DialogWarning(message, System.String.Empty);
		}else if (Singleton<PlayerDataManager>.Instance.Player.AgeVerification == (int)AGE_VERIFICATION_STATUS.UNVERIFICATED){
			// ※自分でカメラを操作するためカメラを操作していない処理をオフ
			Singleton<GlobalDataManager>.Instance.DialogShopCameraControl();
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(Singleton<GlobalDataManager>.Instance.popShopAgeCheck, null, null);
			// The index is set after opening because the new popup's Start, which reads it, runs
			// later than this call.
			GlobalDataManager.shopNowPopIndx = (int)ShopPopIndx.AgeCheckPop;
		}else{
			// ※自分でカメラを操作するためカメラを操作していない処理をオフ
			Singleton<GlobalDataManager>.Instance.DialogShopCameraControl();
			Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(Singleton<GlobalDataManager>.Instance.popShopBuyCheck, null, null);
			GlobalDataManager.shopNowPopIndx = (int)ShopPopIndx.ConfirmPop;
		}
	}
}
