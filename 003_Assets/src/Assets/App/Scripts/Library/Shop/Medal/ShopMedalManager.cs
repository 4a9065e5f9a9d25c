/*
 * Drives the paid-medal shop: it fetches the medal list, checks a chosen product against the
 * player's spending and medal-count limits, and runs the purchase and age-verification requests. A
 * row's BuyItem stores the product in shopDetailData, which the limit checks and the purchase
 * callback later read. The flow ends with that field cleared. All requests share one apiProcess,
 * so each end callback reads isError from the request its input callback just made. SetOverlapMode
 * and SetErrorRoot must be called before Start, because the list coroutine reads both before its
 * first yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopMedalManager : SecondaryPage
{
	public ShopMedalListLoad shopMedalListLoad;

	ShopDetailData shopDetailData;
	int spMedalMaxCnt;

	public delegate void CancelCallback();
	public CancelCallback cancelCallBack = null;

	private ApiProcess apiProcess = new ApiProcess();
	private GameObject errorRoot;
	private bool isOverlapMode;

	private string GetMessa()
	{
		string str = "Product";

		return str;
	}

	public void SetErrorRoot()
	{
		errorRoot = GetErrorRoot();
	}

	public void SetOverlapMode()
	{
		isOverlapMode = true;
	}

	void Awake()
	{
	}

	public IEnumerator InitMedalListProcess()
	{
		bool isInit = false;

		// The list is fetched only in overlap mode or while the game scene is active. In any other
		// case the coroutine ends without a request and the list is not refreshed.
		if (isOverlapMode)
		{
			isInit = true;
		}
		else if (Singleton<SceneManager>.Instance.IsNowScene(MAINSCENE.GAME))
		{
			isInit = true;
		}

		if (isInit)
		{
			Singleton<CommunicationManager>.Instance.GetTollMedalListProcess();
			// Waits for the medal-list request to finish. On success the list is rebuilt on this
			// object's layer. On failure cancelCallBack, if one is set, lets the owner back out.
			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.GET_TOLL_MEDAL_LIST_PROCESS, errorRoot));

			if (!apiProcess.isError)
			{
				if (shopMedalListLoad != null)
				{
					shopMedalListLoad.UpdateList(this.gameObject.layer);
				}
			}
			else
			{
				if (cancelCallBack != null)
				{
					cancelCallBack();
				}
			}
		}
	}

	public void SetLayer(int layer)
	{
		GlobalDataManager.ChangeLayersRecursively(this.gameObject.transform, layer);
	}

	void Start()
	{
		StartCoroutine(InitMedalListProcess());
	}

	public override void TurnOn()
	{
		if (Singleton<SceneManager>.Instance.IsNowScene(MAINSCENE.MENU))
		{
		}

		ActiveCallback();
	}

	public override IEnumerator Initialize()
	{
		// Caches the medal cap and starts the list request without waiting for its result, so the
		// coroutine ends at once.
		spMedalMaxCnt = Singleton<PlayerDataManager>.Instance.GetPlayerData().upper_limit_of_sp_medal;

		Singleton<CommunicationManager>.Instance.GetTollMedalListProcess();

		yield break;
	}

	public void BuyItem(SHOPTYPE shopType, ShopDetailData detailData)
	{
		Singleton<SoundManager>.Instance.PlayCancelSE(SNDMENUSE.OK);

		// ショップ情報をセット
		shopDetailData = detailData;

		switch (shopType)
		{
		case SHOPTYPE.SP_MEDAL: StartCoroutine(OpenBuyMedal());	break;// 課金メダル
		default: shopDetailData = null;			break;
		}
	}

	/// <summary>
	/// The unused buttonNo parameter gives this method the signature of a dialog callback, so
	/// AgeVerifyEndCallback can rerun it as an end callback.
	/// </summary>
	IEnumerator OpenBuyMedal(int buttonNo = 0)
	{
		int ageVerificationNum = Singleton<PlayerDataManager>.Instance.GetAgeVerification();

		DialogManager dialog;
		// The spending check runs before the medal-count check. The purchase callbacks are
		// attached only when both pass. Otherwise a one-button dialog opens and the selection is
		// dropped.
		if (ChargeCheckDone())
		{
			if (ChargeUpperLimitCheckDone())
			{
				dialog = OpenDialog(2);
				if (dialog != null)
				{
					dialog.inputCallback = BuyMedalInputCallback;
					dialog.endCallback = BuyMedalEndCallback;
				}
			}
			else
			{
				dialog = OpenDialog(1);
				shopDetailData = null;
			}
		}
		else
		{
			// メダル購入不可OK
			dialog = OpenDialog(1);
			switch (ageVerificationNum)
			{
			case 1: // 20歳
				break;
			case 2: // 18歳
				break;
			case 3: // 14歳
				break;
			case -1: // 20歳台 non-EU
				break;
			case 0: // 申告前
				break;
			}
			shopDetailData = null;
		}
		yield return null;
	}

	DialogManager OpenDialog(int buttonNum, bool isFront = false)
	{
		DialogManager dialog = null;

		if (isOverlapMode)
		{
		}
		else
		{
			if (Singleton<SceneManager>.Instance.IsNowScene(MAINSCENE.MENU))
			{
			}
		}

		return dialog;
	}


	GameObject GetErrorRoot()
	{

		GameObject root = null;
		
		return root;
	}

	IEnumerator AgeVerifyInputCallback(int buttonNo)
	{
		GameObject errorRoot = null;
		bool ageButton = true;
		// Buttons 0–3 each send one age status. Any other button sends nothing and skips the
		// network wait.
		switch (buttonNo)
		{
		case 0: // 14歳
			Singleton<CommunicationManager>.Instance.AgeVerificationProcess(AGE_VERIFICATION_STATUS.UNDER_14);
			break;
		case 1: // 18歳
			Singleton<CommunicationManager>.Instance.AgeVerificationProcess(AGE_VERIFICATION_STATUS.UNDER_18);
			break;
		case 2: // 20歳
			Singleton<CommunicationManager>.Instance.AgeVerificationProcess(AGE_VERIFICATION_STATUS.UNDER_20);
			break;
		case 3: // 20歳以上
			Singleton<CommunicationManager>.Instance.AgeVerificationProcess(AGE_VERIFICATION_STATUS.OVER_20);
			break;
		default: // 申告しない
			ageButton = false;
			break;
		}

		if (ageButton) {
			errorRoot = GetErrorRoot ();
			yield return StartCoroutine (apiProcess.Process (CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS, errorRoot));
		} else {
			yield return null;
		}
	}

	IEnumerator AgeVerifyEndCallback(int buttonNo)
	{
		// Button 4 or a failed request stops the flow. Otherwise the next dialog's end callback
		// reopens OpenBuyMedal, so the limits are checked again with the new age status.
		if (buttonNo != 4 && !apiProcess.isError)
		{
			DialogManager dialog = OpenDialog(1, true);
			if (dialog != null)
			{
				dialog.endCallback = OpenBuyMedal;
			}
		}

		yield return null;
	}

	IEnumerator BuyMedalInputCallback(int buttonNo)
	{
		switch (buttonNo)
		{
		//「OK」
		case 0:
			// shopDetailData must still hold the product set in BuyItem, because its product_id is
			// read here.
			Singleton<CommunicationManager>.Instance.PurchaseProcess(shopDetailData.product_id);

			GameObject errorRoot = null;
			errorRoot = GetErrorRoot();

			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.PURCHASE_PROCESS, errorRoot));

			break;
		//「戻る」
		case 1:
			break;
		}
	}

	IEnumerator BuyMedalEndCallback(int buttonNo)
	{
		// Only a confirmed purchase (button 0 with no error) opens the result dialog and clears
		// the selection.
		if (buttonNo == 0 && !apiProcess.isError)
		{
			OpenDialog(1);
			shopDetailData = null;
		}

		yield return null;
	}

	bool ChargeCheckDone()
	{
		int mamPerchase = Singleton<PlayerDataManager>.Instance.GetMaPurchased();
		int afterPrice = shopDetailData.price;
		int currentMamPrice = mamPerchase + afterPrice;
		int ageVerification = Singleton<PlayerDataManager>.Instance.GetAgeVerification();
		int upperMam = 0;

		// An age status of 0 skips the spending cap. Otherwise the past total plus this price must
		// not exceed GetMaPurchasedMix, e.g. 4000 + 1200 = 5200 against a cap of 5000 gives false.
		if (ageVerification == 0) {
			return true;
		} else {
			upperMam = Singleton<PlayerDataManager>.Instance.GetMaPurchasedMix ();
			return currentMamPrice <= upperMam;
		}
	}

	bool ChargeUpperLimitCheckDone()
	{
		// Reads the cap from player data again rather than using spMedalMaxCnt. For example, 90
		// held plus 20 bought is 110, which against a cap of 100 gives false.
		int afterNum = Singleton<PlayerDataManager>.Instance.GetPlayerDataSPMedalNum() + shopDetailData.count;
		int upperNum = Singleton<PlayerDataManager>.Instance.GetPlayerData().upper_limit_of_sp_medal;

		return afterNum <= upperNum;
	}

	public void enableContents()
	{
		// Each name is looked up as a direct child, and a child that is missing is skipped. The
		// medal page and the buy dialog are hidden and the main page is shown.
		Transform medalPage = this.gameObject.transform.FindChild("MedalPage");
		if (medalPage != null) 
		{
			medalPage.gameObject.SetActive(false);
		}

		Transform buyPage = this.gameObject.transform.FindChild("ShopBuyItemDialog");
		if (buyPage != null) 
		{
			buyPage.gameObject.SetActive(false);
		}

		Transform menu = this.gameObject.transform.FindChild("MainPage");
		if (menu != null) 
		{
			menu.gameObject.SetActive(true);
		}
	}
}
