/*
 * Turns web API response text into per-key JSON entries, with one parser class per API call. Each
 * ParseBase subclass registers in _init the response keys it reads. Most subclasses then run
 * Parse, which calls _init and waits on the inherited AutoParseAndSet coroutine. ParseSendReceipt,
 * ParseShopPurchase and ParseToPaymentServer instead parse on JSONThread themselves, then turn the
 * status code into ErrorManager error types and changes to the payment save data. Every parser
 * registers the same five header keys first. ParseKeysString maps ParseKeys values to JSON labels
 * by list position, and ParseSetting pairs each registered label with the JSON stored for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// Registers the largest key set in this file. Besides the five header keys, it reads mission and
/// in-game results, area, photo, gacha, mission, stage, tutorial, box, medal, item, given-item and
/// portal-point data.
/// </summary>
internal class ParseIngameResult : ParseBase {
	public ParseIngameResult():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.MISSION_RESULT, true);
		Set(ParseKeys.INGAME_RESULT, true);
		Set(ParseKeys.MODIFY_AREA, true);
		Set(ParseKeys.SUPPORT_CHARACTER, true);
		Set(ParseKeys.MODIFY_PHOTO, true);
		Set(ParseKeys.GACHA_LIST, true);
		Set(ParseKeys.MODIFY_MISSION, true);
		Set(ParseKeys.MODIFY_USER_BASE, true);
		Set(ParseKeys.STAGE_LIST, true);
		Set(ParseKeys.AREA_LIST, true);
		Set(ParseKeys.MISSION_LIST, true);
		Set(ParseKeys.USER_TUTORIAL, true);
		Set(ParseKeys.RELEASE_SP_AREA, true);
		Set(ParseKeys.USER_BOX, true);
		Set(ParseKeys.ACHIEVE_MEDAL, true);
		Set(ParseKeys.COMPLETE_MEDAL, true);
		Set(ParseKeys.NEW_MEDAL, true);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.RESULT_GIVEN_ITEM, true);
		Set(ParseKeys.PORTAL_POINT, true);
	}

	/// <summary>
	/// _init runs on every call, so the keys are registered before AutoParseAndSet reads the text.
	/// Yielding the nested coroutine makes this Parse finish only when that coroutine finishes. The
	/// other simple parsers below repeat this pattern.
	/// </summary>
	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
};

/// <summary>
/// Uses the ParseIngameResult keys minus photo, modify-mission, special-area, box, medal, item,
/// given-item and portal-point, so those sections of a retire response are not registered.
/// </summary>
internal class ParseIngameRetire : ParseBase {
	public ParseIngameRetire():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.MISSION_RESULT, true);
		Set(ParseKeys.INGAME_RESULT, true);
		Set(ParseKeys.MODIFY_AREA, true);
		Set(ParseKeys.SUPPORT_CHARACTER, true);
		Set(ParseKeys.MODIFY_USER_BASE, true);
		Set(ParseKeys.GACHA_LIST, true);
		Set(ParseKeys.STAGE_LIST, true);
		Set(ParseKeys.AREA_LIST, true);
		Set(ParseKeys.MISSION_LIST, true);
		Set(ParseKeys.USER_TUTORIAL, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
};

/// <summary>
/// Beyond the header keys, only MISSION_START is registered.
/// </summary>
internal class ParseIngameStart : ParseBase {
	public ParseIngameStart():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.MISSION_START, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
};

/// <summary>
/// Registers ID, PASS, PP_ID, INSTALL_PW, MIGRATE_ID and MIGRATE_PW on top of the header keys.
/// ParseUpdate registers the same set without ID and PASS.
/// </summary>
internal class ParseInitialize : ParseBase {
	public ParseInitialize():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.ID, true);
		Set(ParseKeys.PASS, true);
		Set(ParseKeys.PP_ID, true);
		Set(ParseKeys.INSTALL_PW, true);
		Set(ParseKeys.MIGRATE_ID, true);
		Set(ParseKeys.MIGRATE_PW, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParseItemList : ParseBase {
	public ParseItemList():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_ITEM, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

/// <summary>
/// Registers the item, therapy, drone, given-item, photo and portal-point sections that an item-use
/// response may change.
/// </summary>
internal class ParseItemUse : ParseBase {
	public ParseItemUse():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.ITEM_THERAPY, true);
		Set(ParseKeys.ITEM_DRONE, true);
		Set(ParseKeys.GIVEN_ITEM, true);
		Set(ParseKeys.MODIFY_PHOTO, true);
		Set(ParseKeys.PORTAL_POINT, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

/// <summary>
/// Translates between ParseKeys values and the JSON labels used in responses. The translation works
/// purely by position in StrList.
/// </summary>
internal class ParseKeysString {
	/// <summary>
	/// The position of each label must equal the integer value of its ParseKeys member. For
	/// example, if STATUS_DETAIL_CODE is 0, it maps to "status_detail_code". Inserting or
	/// reordering a label here without the same change to the enum shifts every later key onto the
	/// wrong label.
	/// </summary>
	public static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> StrList = System.Array.AsReadOnly(new string[] {
		"status_detail_code",
		"appver",
		"rscver",
		"maintenance",
		"server_time",
		"user_base",
		"toll_medal_list",
		"point_output_sts",
		"point_response_flg",
		"present_data",
		"sts",
		"id",
		"pass",
		"theme_id",
		"pp_id",
		"install_pw",
		"migrate_id",
		"migrate_pw",
		"shop_list",
		"support_character",
		"user_box",
		"user_item",
		"user_photo",
		"item_list",
		"item_therapy",
		"item_drone",
		"user_mdeal",
		"user_mission",
		"achieve_medal",
		"portal_point",
		"stage_list",
		"area_list",
		"mission_list",
		"modify_stage",
		"modify_area",
		"modify_mission",
		"modify_user_mission",
		"modify_photo",
		"temp_stress_care",
		"homebanner_list",
		"gacha_list",
		"mission_start",
		"mission_result",
		"serial_data",
		"modify_user_base",
		"user_verification",
		"app_ver",
		"res_ver",
		"result_data",
		"user_tutorial",
		"complete_medal",
		"new_medal",
		"ingame_result",
		"modify_purchase",
		"release_sp_area",
		"given_item",
		"result_given_item"
	});

	/// <summary>
	/// Indexes StrList by the enum's integer value. A value below zero or past the last label makes
	/// the ReadOnlyCollection indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public static string Conv(ParseKeys Key) {
		return StrList[(int)Key];
	}

	/// <summary>
	/// IndexOf matches labels exactly and case-sensitively. An unknown label returns -1, which is
	/// cast to (ParseKeys)-1 rather than rejected. Passing that value back into Conv(ParseKeys)
	/// would throw.
	/// </summary>
	public static ParseKeys Conv(string Label) {
		return (ParseKeys)StrList.IndexOf(Label);
	}
}

/// <summary>
/// AREA_LIST and MISSION_LIST are registered with false here. Other parsers in this file pass true
/// for these two keys.
/// </summary>
internal class ParseMissionList : ParseBase {
	public ParseMissionList():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_MISSION, true);
		Set(ParseKeys.STAGE_LIST, true);
		Set(ParseKeys.AREA_LIST, false);
		Set(ParseKeys.MISSION_LIST, false);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParsePhotoGacha : ParseBase {
	public ParsePhotoGacha():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.MODIFY_PHOTO, true);
		Set(ParseKeys.RELEASE_SP_AREA, true);
		Set(ParseKeys.GIVEN_ITEM, true);
		Set(ParseKeys.PORTAL_POINT, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParseGachaList : ParseBase {
	public ParseGachaList():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.GACHA_LIST, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParsePresentList : ParseBase {
	public ParsePresentList():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_BOX, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParsePresentReceive : ParseBase {
	public ParsePresentReceive():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_BOX, true);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.PORTAL_POINT, true);
		Set(ParseKeys.MODIFY_PHOTO, true);
		Set(ParseKeys.RELEASE_SP_AREA, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParseResourceVersion : ParseBase {
	public ParseResourceVersion():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.RES_VER, true);
		Set(ParseKeys.APP_VER, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

/// <summary>
/// Handles the receipt-send response by hand instead of through AutoParseAndSet. The status code,
/// POINT_OUTPUT_STS and POINT_RESPONSE_FLG decide the error type recorded in ErrorManager and
/// whether the stored receipt is cleared.
/// </summary>
internal class ParseSendReceipt : ParseBase {
	public ParseSendReceipt():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_BASE, false);
		Set(ParseKeys.POINT_OUTPUT_STS, false);
		Set(ParseKeys.POINT_RESPONSE_FLG, false);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		// The API type is stored before parsing. This is done by hand because AutoParseAndSet,
		// which is not used here, is bypassed.
		Webapi_type = api_Type;

		// The JSON parse runs as a request on JSONThread. The loop below yields one frame at a
		// time until isDone, so the game keeps running while the text is parsed.
		JSONThread.ParseRequest req = new JSONThread.ParseRequest(wwwText, true);
		JSONThread.Instance.Request(req);

		while(!req.isDone) {
			yield return null;
		}

		JSONObject json = req.json;

		// AutoParse fills the keys registered in _init from the parsed object. GetOneJsonObject
		// can read them only after this call.
		AutoParse(json);

		// A response without a status code skips all handling and is recorded as 99995 in the else
		// branch at the end.
		if(GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE) != null) {
			//サーバレシートの仕様変更により判別方法を変更
			if(GetOneJsonObject(ParseKeys.POINT_RESPONSE_FLG) != null) {
				// When the flag is present, 0 sets isSendReceiptNow to true and any other number
				// sets it to false. For example, "0" gives true and "1" gives false. This happens
				// before the status code is checked, so it applies to every status.
				Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow = int.Parse(GetOneJsonObject(ParseKeys.POINT_RESPONSE_FLG).ToString()) == 0 ? true : false;
			}

			// int.Parse throws FormatException if the status text is not a plain integer. The
			// resulting code is recorded before the branches below. Some of those branches record
			// a further error type after it.
			int ec = int.Parse(GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString());

			//通信成功
			Singleton<ErrorManager>.Instance.SetErrorType(api_Type, ec);

			DebugLog_Summary(LOG_TYPE.STATUS_DETAIL_CODE ,new object[]{api_Type, GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString()});
			// Player data is updated from USER_BASE for every status code, before the branch on
			// ec.
			Singleton<PlayerDataManager>.Instance.PlayerDataManagerUpdate(GetOneJsonObject(ParseKeys.USER_BASE));

			// パスワード不一致エラー
			if(ec == 4001 || ec == 4002) {
			}
			// メンテナンスエラー
			else if(ec == 4003) {
			}
			// 処理成功
			else if(2000 <= ec && ec < 3000) {
				// Json一度見てみる
				DebugLog_Summary(LOG_TYPE.RECEIVE_JSON_ALL ,new object[]{api_Type, json});
				// 通信を終了　同意ダイアログの制御等の処理に移行
				JSONObject point_output_sts = GetOneJsonObject(ParseKeys.POINT_OUTPUT_STS);
				// The 4001/4002 and 4003 branches above do nothing beyond the steps already taken.
				// Only codes from 2000 to 2999 reach these point checks.
				JSONObject point_response_flg = GetOneJsonObject(ParseKeys.POINT_RESPONSE_FLG);
				// ToUpper makes the match case-insensitive, so "ok" and "Ok" pass too. Any other
				// value records 6000 in the else branch.
				if(point_output_sts.ToString().ToUpper() == "OK") {
					// Only a flag value of 1 clears the stored receipt. For example, status 2001
					// with sts "OK" and flag 1 enters this block, while flag 0 leaves the receipt
					// in place.
					if(int.Parse(point_response_flg.ToString()) == 1) {
						// Overwrites the receipt and signature with the text "reset" and saves the
						// payment data immediately, so the cleared state persists.
						Singleton<PaymentControlManager>.Instance.saveData.receipt = "reset";
						Singleton<PaymentControlManager>.Instance.saveData.signature = "reset";
						Singleton<PaymentControlManager>.Instance.Save();

						string productId = Singleton<PaymentControlManager>.Instance.saveData.productId;
						int itemId = Singleton<ShopDataManager>.Instance.GetItemIdFromProductId(productId);
						int nowItemNum = Singleton<ItemDataManager>.Instance.GetUserItemNum(itemId);

						// The item is found through the saved product id. If its current count
						// still equals failedItemNum, the purchase produced no items. In that case
						// 5412 is recorded for PURCHASE, 5413 for RESUME_PURCHASE, and nothing
						// extra for any other send type. For example, failedItemNum 10 with a
						// current count of 10 triggers this; a count of 15 does not.
						if(nowItemNum == Singleton<PaymentControlManager>.Instance.saveData.failedItemNum) {
							if(Singleton<PaymentControlManager>.Instance.sendReceiptType == PaymentControlManager.TYPE.PURCHASE) {
								Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE,5412);
							} else if(Singleton<PaymentControlManager>.Instance.sendReceiptType == PaymentControlManager.TYPE.RESUME_PURCHASE) {
								Singleton<ErrorManager>.Instance.SetErrorType(WEBAPI_TYPE.SHOP_PURCHASE,5413);
							}

						}
					}

				} else {
					// Reached when the status is in the 2000s but POINT_OUTPUT_STS is not "OK".
					Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 6000);
				}
			}
		} else {
			// Recorded under this API type when the parsed response has no status code entry.
			Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 99995);
		}
		yield break;
	}
}

internal class ParseSendSerialCode : ParseBase {
	public ParseSendSerialCode():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.PRESENT_DATA, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParseSerialInput : ParseBase {
	public ParseSerialInput():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.SERIAL_DATA, true);
		Set(ParseKeys.USER_BOX, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
};

/// <summary>
/// One class plays two roles. The public constructor makes a container with a list of entries. The
/// private constructor makes an entry holding a label, its callback flag and, once AutoSet runs,
/// its JSON.
/// </summary>
public class ParseSetting {
	#region Member
	List<ParseSetting> listPs; // Webapiの通信結果のレスポンスから抽出して保存
	JSONObject jsonObj;
	string jsonId;
	bool callBack;
	#endregion

	#region Accessor
	public List<ParseSetting> ParseList {
		get { return listPs; }
	}
	public JSONObject GetJsonObject {
		get { return jsonObj; }
	}
	public string GetJsonId {
		get { return jsonId; }
	}
	public bool GetCallBackFlg{
		get { return callBack; }
	}
	#endregion

	#region Create
	/// <summary>
	/// Only this constructor creates listPs. Entries made by the private constructor have a null
	/// list, so Add, AutoSet and GetOneJsonObject work only on a container.
	/// </summary>
	public ParseSetting()
	{
		listPs = new List<ParseSetting>();
	}
	private ParseSetting(string jsonId ,bool callBack)
	{
		this.jsonId = jsonId;
		this.callBack = callBack;
	}
	#endregion
	/// <summary>
	/// Appends without checking for an existing label, so the same label can be added twice.
	/// </summary>
	public void Add(string jsonId , bool callBack) {
		ParseSetting ps = new ParseSetting(jsonId, callBack);
		listPs.Add(ps);
	}

	/// <summary>
	/// Find returns the first entry with the label, so a duplicate added later never receives JSON.
	/// An unregistered label is ignored without error.
	/// </summary>
	public void AutoSet(string jsonId, JSONObject o) {
		ParseSetting ps = listPs.Find(
			delegate(ParseSetting p) { return p.jsonId == jsonId; });
		if(ps != null) {
			ps.jsonObj = o;
		}
	}

	/// <summary>
	/// Converts the key through ParseKeysString and returns the first matching entry's JSON. The
	/// result is null when the label was never added, and also when it was added but AutoSet has
	/// not yet stored JSON for it.
	/// </summary>
	public JSONObject GetOneJsonObject(ParseKeys PK) {
		string jsonId = ParseKeysString.Conv(PK);
		ParseSetting ps = listPs.Find(delegate(ParseSetting p) { return p.jsonId == jsonId; });
		if(ps != null) { return ps.jsonObj; }
		return null;
	}

};

internal class ParseShopList : ParseBase {
	public ParseShopList():base() {
	}
	public override void _init() {
		Set( ParseKeys.STATUS_DETAIL_CODE , false );
		Set( ParseKeys.APPVER , false );
		Set( ParseKeys.RSCVER , false );
		Set( ParseKeys.MAINTENANCE , false );
		Set( ParseKeys.SERVER_TIME , false );
		Set( ParseKeys.SHOP_LIST , true );
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
};

/// <summary>
/// Registers item and purchase keys. The response then gets a second, hand-run parse that checks
/// the status code and compares the item count with the count saved before purchase.
/// </summary>
internal class ParseShopPurchase : ParseBase {
	public ParseShopPurchase():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.MODIFY_PURCHASE, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
		// AutoParseAndSet has already run on this text. The steps below parse the same text again
		// on JSONThread and run AutoParse on that result.
		Webapi_type = api_Type;

		JSONThread.ParseRequest req = new JSONThread.ParseRequest(wwwText, true);
		JSONThread.Instance.Request(req);

		while(!req.isDone) {
			yield return null;
		}

		JSONObject json = req.json;

		AutoParse(json);

		if(GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE) != null) {
			// Codes other than 4001, 4002, 4003, the 2000s and 5000 fall through every branch, so
			// nothing is recorded for them.
			int ec = int.Parse( GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString() );

			// パスワード不一致エラー
			if(ec == 4001 || ec == 4002) {
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, ec);

				DebugLog_Summary(LOG_TYPE.STATUS_DETAIL_CODE, new object[]{api_Type, GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString()});
			// メンテンナンスエラー
			} else if(ec == 4003) {
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, ec);

				DebugLog_Summary(LOG_TYPE.STATUS_DETAIL_CODE, new object[]{api_Type, GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString()});
			// 処理成功
			} else if(2000 <= ec && ec < 3000) {
				int itemId = Singleton<ShopDataManager>.Instance.GetItemIdFromProductId(Singleton<PaymentControlManager>.Instance.saveData.productId);
				// A success is turned into 5429 when the item count did not change and the
				// purchase is not in resume mode. For example, purchasePrevItemNum 10 with a
				// current count of 10 gives 5429. A count of 15, or resume mode, keeps the
				// original code.
				if(Singleton<PaymentControlManager>.Instance.saveData.purchasePrevItemNum == Singleton<ItemDataManager>.Instance.GetUserItemNum(itemId) && !Singleton<PaymentControlManager>.Instance.isResumeMode) {
					ec = 5429;
				}
				// This runs even when ec became 5429, so the receipt below is cleared in both
				// cases.
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, ec);

				// Json一度見てみる
				DebugLog_Summary(LOG_TYPE.RECEIVE_JSON_ALL ,new object[]{api_Type, json});
				// 通信を終了　同意ダイアログの制御等の処理に移行
				Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow = false;
				//サーバレシートの成功時を確認してここでリセットしています
				Singleton<PaymentControlManager>.Instance.saveData.receipt = "reset";
				Singleton<PaymentControlManager>.Instance.saveData.signature = "reset";
				// isSendReceiptNow, the receipt and the signature are all changed before Save, so
				// they persist together.
				Singleton<PaymentControlManager>.Instance.Save();

			} else if(ec == 5000) {
				// For 5000, CommunicationManager chooses the code that is actually recorded.
				ec = Singleton<CommunicationManager>.Instance.GetChangeErrorCode(ec);
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, ec);

				// Json一度見てみる
				DebugLog_Summary(LOG_TYPE.RECEIVE_JSON_ALL ,new object[]{api_Type, json});
			}
		} else {
			// Same 99995 fallback as ParseSendReceipt when no status code was parsed.
			Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 99995);
		}
	}
};

/// <summary>
/// Reads only the STS entry. It records 2000 and deletes the local purchase files when STS is "OK",
/// and records 5000 otherwise.
/// </summary>
internal class ParseToPaymentServer : ParseBase {
	public ParseToPaymentServer():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.STS, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		Webapi_type = api_Type;

		JSONThread.ParseRequest req = new JSONThread.ParseRequest(wwwText, true);
		JSONThread.Instance.Request(req);

		while(!req.isDone) {
			yield return null;
		}

		JSONObject json = req.json;

		AutoParse(json);

		if(GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE) != null) {
			// 送信内容に問題が無く、且つ送信したパラメータ内容が注文情報と一致していれば"OK"とレスポンスする
			JSONObject sts = GetOneJsonObject(ParseKeys.STS);
			// Unlike ParseSendReceipt, this comparison is case-sensitive with no ToUpper, so "ok"
			// counts as failure. A missing STS entry also leads to 5000.
			if(sts != null && sts.ToString() == "OK") {
				// (2000番台)正常通信
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 2000);

				#region DEBUG Log out.
				// Each file under persistentDataPath is deleted only if it exists, so missing
				// files are skipped without error.
				if(File.Exists(Application.persistentDataPath + "/pur.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_transaction.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur_transaction.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_signature.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur_signature.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_app_id.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur_app_id.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_user_id.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur_user_id.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_regist_date.obj") ) {
					File.Delete(Application.persistentDataPath + "/pur_regist_date.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_regist_date.obj")) {
					File.Delete(Application.persistentDataPath + "/pur_regist_date.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_coin.obj")) {
					File.Delete(Application.persistentDataPath + "/pur_coin.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_service.obj")) {
					File.Delete(Application.persistentDataPath + "/pur_service.obj");
				}
				if(File.Exists(Application.persistentDataPath + "/pur_env.obj")) {
					File.Delete(Application.persistentDataPath + "/pur_env.obj");
				}
				#endregion

			} else {
				// (5000番台)エラー判定
				Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 5000);
			}
		} else {
			// Recorded when the response has no status code. The STS check is then never reached.
			Singleton<ErrorManager>.Instance.SetErrorType(api_Type, 99995);
		}
		yield break;
	}
};

/// <summary>
/// Registers only USER_TUTORIAL on top of the header keys.
/// </summary>
internal class ParseTutorialSet : ParseBase {
	public ParseTutorialSet():base() {
	}
	public override void _init() {
		Set( ParseKeys.STATUS_DETAIL_CODE , false );
		Set( ParseKeys.APPVER , false );
		Set( ParseKeys.RSCVER , false );
		Set( ParseKeys.MAINTENANCE , false );
		Set( ParseKeys.SERVER_TIME , false );
		Set( ParseKeys.USER_TUTORIAL , true );
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

internal class ParseUpdate : ParseBase {
	public ParseUpdate():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.PP_ID, true);
		Set(ParseKeys.INSTALL_PW, true);
		Set(ParseKeys.MIGRATE_ID, true);
		Set(ParseKeys.MIGRATE_PW, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

/// <summary>
/// Registers the startup data set: user base, support character, banners, box, items, medals,
/// photos, gacha, tutorial and portal points.
/// </summary>
internal class ParseUserBoot : ParseBase {
	public ParseUserBoot():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
		Set(ParseKeys.USER_BASE, true);
		Set(ParseKeys.SUPPORT_CHARACTER, true);
		Set(ParseKeys.HOMEBANNER_LIST, true);
		Set(ParseKeys.USER_BOX, true);
		Set(ParseKeys.USER_ITEM, true);
		Set(ParseKeys.ACHIEVE_MEDAL, true);
		Set(ParseKeys.COMPLETE_MEDAL, true);
		Set(ParseKeys.NEW_MEDAL, true);
		Set(ParseKeys.USER_PHOTO, true);
		Set(ParseKeys.GACHA_LIST, true);
		Set(ParseKeys.USER_TUTORIAL, true);
		Set(ParseKeys.PORTAL_POINT, true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}

/// <summary>
/// Registers only the five header keys, so just the status and server fields of the response are
/// read.
/// </summary>
internal class ParseUserMigrate : ParseBase {
	public ParseUserMigrate():base() {
	}
	public override void _init() {
		Set(ParseKeys.STATUS_DETAIL_CODE, false);
		Set(ParseKeys.APPVER, false);
		Set(ParseKeys.RSCVER, false);
		Set(ParseKeys.MAINTENANCE, false);
		Set(ParseKeys.SERVER_TIME, false);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type) {
		_init();
		yield return StartCoroutine( AutoParseAndSet(wwwText, api_Type) );
	}
}
