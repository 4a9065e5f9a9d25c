/*
 * Prepares requests for the web APIs without doing any network I/O itself. Each public method
 * builds a JSON body by string concatenation, at times first clearing photo data or saving
 * purchase or play ids. _ProcessBase then records the request on the CommunicationManager given to
 * AddComponentTo and stores the body as SJSON through PlayerDataManager. Several shop and payment
 * calls also clear isPaymentProcessWait on the CommunicationManager singleton. Transaction and
 * play ids combine the user id with the current local time.
 */
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class CommunicationSendProcess : MonoBehaviour{
	/// <summary>
	/// Set only through AddComponentTo; _ProcessBase and AgeVerificationProcess dereference it, so
	/// a component added any other way throws on its first request.
	/// </summary>
	private CommunicationManager cManager;

	void Start(){}
	void Update(){}

	public static CommunicationSendProcess AddComponentTo(GameObject gameObject, CommunicationManager cObj) {
		CommunicationSendProcess sp = gameObject.AddComponent<CommunicationSendProcess>();
		sp.cManager = cObj;
		return sp;
	}
	/// <summary>
	/// Records the product id, the user's current count of the matching item and a zeroed retry
	/// counter, and saves them before the request state is set up.
	/// </summary>
	public void Payment_ShopPurchaseProcess(string productId){
		PaymentControlManager.Instance.saveData.productId = productId;
		int itemId = ShopDataManager.Instance.GetItemIdFromProductId(PaymentControlManager.Instance.saveData.productId);
		PaymentControlManager.Instance.saveData.purchasePrevItemNum = ItemDataManager.Instance.GetUserItemNum(itemId);
		PaymentControlManager.Instance.saveData.illegalReceiptSendRetryNum = 0;

		PaymentControlManager.Instance.Save();

		CommunicationManager.Instance.isPaymentProcessWait = false;

		string postStr = string.Empty;
		_ProcessBase(postStr, CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS, WEBAPI_TYPE.SHOP_PURCHASE);
	}
	public void Payment_ShopResumePurchaseProcess(){
		CommunicationManager.Instance.isPaymentProcessWait = false;
		string postStr = string.Empty;
		_ProcessBase(postStr, CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS, WEBAPI_TYPE.SHOP_PURCHASE);
	}
	public void Payment_ShopListProcess(){
		CommunicationManager.Instance.isPaymentProcessWait = false;
		_ProcessBase(CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS, WEBAPI_TYPE.SHOP_LIST);
	}
	/// <summary>
	/// Repeats _ProcessBase's state setup inline but always saves the body as SJSON and never
	/// writes the send log; an enum value of 1 yields {"verification":1}.
	/// </summary>
	public void AgeVerificationProcess(AGE_VERIFICATION_STATUS verification){
		cManager.webapiNowInProgressNum++;
		CONNECTION_PROCESS con_pro = CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS;
		cManager.webapi_status[(int)(WEBAPI_TYPE.AGE_VERIFICATION)] = 0;									 // WebAPI 送信 ステータスセット
		ErrorManager.Instance.SetErrorType(WEBAPI_TYPE.AGE_VERIFICATION, 2000);
		
		// コネクションステータスセット
		cManager.connection_process = con_pro; // コネクションプロセス値
		cManager.progress_of_process[(int)con_pro] = CONNECTION_PROCESS.INI; // 値
		
		// 通信用文字列セット
		string postStr = "{\"verification\":"+ (int)verification +"}";
		
		PlayerDataManager.Instance.DataSave(SAVEDATACOLUMN.SJSON, postStr);		// SJSON 保存
	}
	public void CheckProcess(string id, string pass)
	{
		// With BTF_FLAG set the body ends with ,"btf":1}; otherwise it closes right after the pass
		// field.
		StringBuilder sendJsonSb = new StringBuilder("{\"appver\":\"" + GlobalDataManager.APP_VER.ToString() + "\",\"id\":\"" + id + "\",\"pass\":\"" + pass + "\"");
		if (GlobalDataManager.BTF_FLAG) 
			sendJsonSb.Append(",\"btf\":1");
		sendJsonSb.Append("}");
		_ProcessBase(sendJsonSb.ToString(), CONNECTION_PROCESS.CHECK_PROCESS, WEBAPI_TYPE.CHECK);
	}
	public void ConvertProcess(string id, string pass, string uuid)
	{
		_ProcessBase("{\"id\":\"" + id + "\",\"pass\":\"" + pass + "\",\"uuid\":\"" + uuid + "\",\"ua\":\"" + cManager.Ua + "\"}", CONNECTION_PROCESS.CONVERT_PROCESS, WEBAPI_TYPE.CONVERT);
	}
	public void InitializeProcess(string nickname, string ruby, int sex, string uuid)
	{
		// Only nickname and ruby pass through Uri.EscapeUriString; sex is written as a quoted
		// string, for example "sex":"1".
		StringBuilder sendJsonSb = new StringBuilder("{\"nickname\":\"" + Uri.EscapeUriString(nickname) + "\",\"ruby\":\"" + Uri.EscapeUriString(ruby) + "\",\"sex\":\"" + sex + "\",\"uuid\":\"" + uuid + "\",\"ua\":\"" + cManager.Ua + "\"");
		if (GlobalDataManager.BTF_FLAG) 
			sendJsonSb.Append(",\"btf\":1");
		sendJsonSb.Append("}");
		_ProcessBase(sendJsonSb.ToString(), CONNECTION_PROCESS.INITIALIZE_PROCESS, WEBAPI_TYPE.INITIALIZE);
	}
	public void UpdateProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.UPDATE_PROCESS, WEBAPI_TYPE.UPDATE);
	}
	public void UserBootProcess()
	{
		_ProcessBase(cManager.GetDeviceInfoSerialize(), CONNECTION_PROCESS.USER_BOOT_PROCESS, WEBAPI_TYPE.USER_BOOT);
	}
	public void ItemUseProcess(int itemId, int itemNum, object param1 = null, object param2 = null)
	{
		_ProcessBase(ItemDataManager.Instance.MakeItemUseStr(itemId, itemNum, param1, param2), CONNECTION_PROCESS.ITEM_USE_PROCESS, WEBAPI_TYPE.ITEM_USE);
	}
	/// <summary>
	/// The ids are joined into one string, so "3" and "5" give {"present_id":"3,5"}.
	/// </summary>
	public void PresentReceiveProcess(List<string> ids)
	{
		PhotoDataManager.Instance.AllGetPhotoData.Clear();
		_ProcessBase("{\"present_id\":\"" + string.Join(",", ids.ToArray()) + "\"}", CONNECTION_PROCESS.PRESENT_RECEIVE_PROCESS, WEBAPI_TYPE.PRESENT_RECEIVE);
	}
	public void SerialInputProcess(string serialCode)
	{
		_ProcessBase("{\"api_transaction_id\":\"" + GetTransactionId () + "\",\"serial_code\":\"" + serialCode + "\"}", CONNECTION_PROCESS.SERIAL_INPUT_PROCESS, WEBAPI_TYPE.SERIAL_INPUT);
	}
	public void AchievementListProcess()
	{
		_ProcessBase("{\"api_transaction_id\":\"" + GetTransactionId () + "\"}", CONNECTION_PROCESS.ACHIEVEMENT_LIST_PROCESS, WEBAPI_TYPE.ACHIEVEMENT_LIST);
	}
	public void ShopListProcess()
	{
		CommunicationManager.Instance.isPaymentProcessWait = false;
		_ProcessBase(CONNECTION_PROCESS.SHOP_LIST_PROCESS, WEBAPI_TYPE.SHOP_LIST);
	}
	public void ShopPurchaseProcess()
	{
		CommunicationManager.Instance.isPaymentProcessWait = false;
		_ProcessBase(string.Empty, CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS, WEBAPI_TYPE.SHOP_PURCHASE);
	}
	public void MissionListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.MISSION_LIST_PROCESS, WEBAPI_TYPE.MISSION_LIST);
	}
	public void IngameStartProcess(int missionId)
	{
		PhotoDataManager.Instance.AllGetPhotoData.Clear();
		string playId = GetPlayId();
		_ProcessBase("{\"mission_id\":" + missionId + ",\"api_transaction_id\":\"" + GetTransactionId() + "\",\"play_id\":\"" + playId + "\"}", CONNECTION_PROCESS.INGAME_START_PROCESS, WEBAPI_TYPE.INGAME_START);
		// The play id is saved so that IngameResultProcess and IngameRetireProcess send the same
		// one through GetPid.
		PlayerDataManager.Instance.SavePid(playId);
	}
	public void IngameResultProcess(ResultSend resultSend)
	{
		// A fresh transaction id for each call, but the play id saved by IngameStartProcess, so
		// result and retire refer to the same play.
		resultSend.api_transaction_id = GetTransactionId();
		resultSend.play_id = PlayerDataManager.Instance.GetPid();
		_ProcessBase(SaveDataSerialize.Serialize(resultSend), CONNECTION_PROCESS.INGAME_RESULT_PROCESS, WEBAPI_TYPE.INGAME_RESULT);
	}
	public void CharacterListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.CHARACTER_LIST, WEBAPI_TYPE.CHARACTER_LIST);
	}
	public void GachaListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.GACHA_LIST_PROCESS, WEBAPI_TYPE.GACHA_LIST);
	}
	public void GachaPhotoExeProcess(int gachaId)
	{
		PhotoDataManager.Instance.AllGetPhotoData.Clear();
		_ProcessBase("{\"api_transaction_id\":\"" + GetTransactionId () + "\",\"gacha_id\":" + gachaId + "}", CONNECTION_PROCESS.GACHA_PHOTO_EXE_PROCESS, WEBAPI_TYPE.GACHA_PHOTO_EXE);
	}
	public void TutorialSetProcess(long tutorialId)
	{
		_ProcessBase("{\"tutorial_id\":" + tutorialId + "}",CONNECTION_PROCESS.TUTORIAL_SET_PROCESS, WEBAPI_TYPE.TUTORIAL_SET);
	}
	public void PresentListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.PRESENT_LIST_PROCESS, WEBAPI_TYPE.PRESENT_LIST);
	}
	public void ItemListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.ITEM_LIST_PROCESS, WEBAPI_TYPE.ITEM_LIST);
	}
	public void ResourceVersionProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS, WEBAPI_TYPE.RESOURCE_VERSION);
	}
	public void IngameRetireProcess(ResultSend resultSend)
	{
		resultSend.api_transaction_id = GetTransactionId();
		resultSend.play_id = PlayerDataManager.Instance.GetPid();
		_ProcessBase(SaveDataSerialize.Serialize(resultSend), CONNECTION_PROCESS.INGAME_RETIRE_PROCESS, WEBAPI_TYPE.INGAME_RETIRE);
	}
	public void ExStressCareProcess(int charaId)
	{
		_ProcessBase("{\"api_transaction_id\":\"" + GetTransactionId() + "\",\"character_id\":" + charaId + "}", CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS, WEBAPI_TYPE.EX_STRESS_CARE);
	}
	public void AssetBundleListProcess()
	{
		_ProcessBase(CONNECTION_PROCESS.ASSET_BUNDLE_LIST_PROCESS, WEBAPI_TYPE.ASSET_BUNDLE_LIST);
	}

	/// <summary>
	/// Every request passes through here: it bumps the in-progress counter, sets the API status to
	/// 0 and sets the error type. It also selects the connection process and resets its progress to
	/// INI. An empty body skips both the log and the SJSON save, so SJSON keeps what was saved
	/// before. CHECK and CONVERT bodies, which carry id and pass, stay out of the log.
	/// </summary>
	public void _ProcessBase(string sendData, CONNECTION_PROCESS cProcess, WEBAPI_TYPE apiType)
	{
		cManager.webapiNowInProgressNum++;
		cManager.webapi_status[(int)apiType] = 0;
		ErrorManager.Instance.SetErrorType(apiType, 2000);
		cManager.connection_process = cProcess;
		cManager.progress_of_process[(int)cProcess] = CONNECTION_PROCESS.INI;
		
		// 送信データの保持
		if(sendData != string.Empty){
			// パスワードを含む送信データはログに出さない
			if(apiType != WEBAPI_TYPE.CHECK && apiType != WEBAPI_TYPE.CONVERT){
				cManager.DebugLog_Summary(LOG_TYPE.SENDJSON, sendData);
			}
			
			PlayerDataManager.Instance.DataSave(SAVEDATACOLUMN.SJSON, sendData);
		}
	}
	public void _ProcessBase(CONNECTION_PROCESS cProcess, WEBAPI_TYPE apiType)
	{
		_ProcessBase(string.Empty, cProcess, apiType);
	}
	/// <summary>
	/// Gives the user id, then a two-digit random 0–99, then second, minute, hour, day and month at
	/// two digits each, then a four-digit year. User 42 with random 7 gives "4207" followed by 14
	/// time digits; seeding from the tick count cast to int repeats the random part for calls in
	/// the same tick.
	/// </summary>
	public string GetTransactionId()
	{
		DateTime dt = DateTime.Now;
		System.Random r = new System.Random((int)System.DateTime.Now.Ticks);
		int random = r.Next(0, 100);
		
		string transactionId = random.ToString("00") + dt.Second.ToString("00") + dt.Minute.ToString("00") + dt.Hour.ToString("00") + dt.Day.ToString("00") + dt.Month.ToString("00") + dt.Year.ToString("0000");
		return PlayerDataManager.Instance.GetUserId().ToString() + transactionId;
	}
	/// <summary>
	/// Same layout without the random part, so two calls within the same second return the same id.
	/// </summary>
	public string GetPlayId()
	{
		DateTime dt = DateTime.Now;
		string playId = dt.Second.ToString("00") + dt.Minute.ToString("00") + dt.Hour.ToString("00") + dt.Day.ToString("00") + dt.Month.ToString("00") + dt.Year.ToString("0000");
		return PlayerDataManager.Instance.GetUserId().ToString() + playId;
	}
}
