/*
 * Keeps one error code per WEBAPI_TYPE in an array indexed by the enum's int value, all starting
 * at 2000. WwwConnectManager writes codes through SetErrorType, and ApiProcess reads them per
 * CONNECTION_PROCESS through GetWebApiType. GetWebApiType maps several processes onto one API; for
 * example, all purchase and payment processes read the SHOP_PURCHASE slot. Processes without a
 * mapping read the NONE slot.
 */
using UnityEngine;

/// <summary>
/// WebAPIのエラーコード（status_detail_code）をAPI種別ごとに保持するマネージャー
/// 2000番台が正常、それ以外はエラー
/// （99995:レスポンス異常 99996:タイムアウト 99997:圏外 99999:その他の通信エラー）
/// </summary>
public class ErrorManager : Singleton<ErrorManager>
{
	// 正常時のエラーコード
	private const int kNormalErrorCode = 2000;

	// API種別ごとのエラーコード
	private int[] errorCodes = CreateErrorCodes();

	/// <summary>
	/// API種別のエラーコードを設定する
	/// </summary>
	public void SetErrorType(WEBAPI_TYPE type, int errorCode)
	{
		// A later write replaces the earlier code for that API; an int outside the enum range
		// throws IndexOutOfRangeException.
		errorCodes[(int)type] = errorCode;
	}

	/// <summary>
	/// 通信プロセスが使うAPIのエラーコードを取得する
	/// </summary>
	public int GetWebApiErrorType(CONNECTION_PROCESS process)
	{
		return errorCodes[(int)GetWebApiType(process)];
	}

	/// <summary>
	/// 全APIのエラーコードを正常に戻す
	/// </summary>
	public void ErrorCodeInit()
	{
		// Resets every API at once, so codes left from earlier requests are not read back as new
		// results.
		for (int i = 0; i < errorCodes.Length; i++)
		{
			errorCodes[i] = kNormalErrorCode;
		}
	}

	private static int[] CreateErrorCodes()
	{
		// The length is the enum member count, so indexing by (int)type works only while
		// WEBAPI_TYPE values run from 0 with no gaps, as they do now.
		int[] codes = new int[System.Enum.GetValues(typeof(WEBAPI_TYPE)).Length];
		for (int i = 0; i < codes.Length; i++)
		{
			codes[i] = kNormalErrorCode;
		}
		return codes;
	}

	/// <summary>
	/// 通信プロセスが使うAPI種別（課金のプロセスはショップのAPIを使う）
	/// </summary>
	private static WEBAPI_TYPE GetWebApiType(CONNECTION_PROCESS process)
	{
		switch (process)
		{
			// The age verification process and the bare AGE_VERIFICATION process share one slot.
			case CONNECTION_PROCESS.AGE_VERIFICATION_PROCESS:
			case CONNECTION_PROCESS.AGE_VERIFICATION:			return WEBAPI_TYPE.AGE_VERIFICATION;
			case CONNECTION_PROCESS.CHECK_PROCESS:				return WEBAPI_TYPE.CHECK;
			case CONNECTION_PROCESS.CONVERT_PROCESS:			return WEBAPI_TYPE.CONVERT;
			case CONNECTION_PROCESS.INITIALIZE_PROCESS:			return WEBAPI_TYPE.INITIALIZE;
			case CONNECTION_PROCESS.UPDATE_PROCESS:				return WEBAPI_TYPE.UPDATE;
			case CONNECTION_PROCESS.USER_MIGRATE_PROCESS:		return WEBAPI_TYPE.USER_MIGRATE;
			case CONNECTION_PROCESS.USER_BOOT_PROCESS:			return WEBAPI_TYPE.USER_BOOT;
			case CONNECTION_PROCESS.ITEM_USE_PROCESS:			return WEBAPI_TYPE.ITEM_USE;
			case CONNECTION_PROCESS.PRESENT_RECEIVE_PROCESS:	return WEBAPI_TYPE.PRESENT_RECEIVE;
			case CONNECTION_PROCESS.SERIAL_INPUT_PROCESS:		return WEBAPI_TYPE.SERIAL_INPUT;
			case CONNECTION_PROCESS.ACHIEVEMENT_LIST_PROCESS:	return WEBAPI_TYPE.ACHIEVEMENT_LIST;
			case CONNECTION_PROCESS.SHOP_LIST_PROCESS:
			case CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS:	return WEBAPI_TYPE.SHOP_LIST;
			case CONNECTION_PROCESS.SHOP_PURCHASE_PROCESS:
			case CONNECTION_PROCESS.PAYMENT_SHOP_PURCHASE_PROCESS:
			case CONNECTION_PROCESS.PAYMENT_SHOP_RESUME_PURCHASE_PROCESS:
			case CONNECTION_PROCESS.PAYMENT_SHOP_CONSUME_PROCESS:
			case CONNECTION_PROCESS.PURCHASE_PROCESS:			return WEBAPI_TYPE.SHOP_PURCHASE;
			case CONNECTION_PROCESS.MISSION_LIST_PROCESS:		return WEBAPI_TYPE.MISSION_LIST;
			case CONNECTION_PROCESS.INGAME_START_PROCESS:		return WEBAPI_TYPE.INGAME_START;
			case CONNECTION_PROCESS.INGAME_RESULT_PROCESS:		return WEBAPI_TYPE.INGAME_RESULT;
			case CONNECTION_PROCESS.CHARACTER_LIST:				return WEBAPI_TYPE.CHARACTER_LIST;
			case CONNECTION_PROCESS.GACHA_LIST_PROCESS:			return WEBAPI_TYPE.GACHA_LIST;
			case CONNECTION_PROCESS.GACHA_PHOTO_EXE_PROCESS:	return WEBAPI_TYPE.GACHA_PHOTO_EXE;
			case CONNECTION_PROCESS.TUTORIAL_SET_PROCESS:		return WEBAPI_TYPE.TUTORIAL_SET;
			case CONNECTION_PROCESS.PRESENT_LIST_PROCESS:		return WEBAPI_TYPE.PRESENT_LIST;
			case CONNECTION_PROCESS.ITEM_LIST_PROCESS:			return WEBAPI_TYPE.ITEM_LIST;
			case CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS:	return WEBAPI_TYPE.RESOURCE_VERSION;
			case CONNECTION_PROCESS.INGAME_RETIRE_PROCESS:		return WEBAPI_TYPE.INGAME_RETIRE;
			case CONNECTION_PROCESS.EX_STRESS_CARE_PROCESS:		return WEBAPI_TYPE.EX_STRESS_CARE;
			case CONNECTION_PROCESS.ASSET_BUNDLE_LIST_PROCESS:	return WEBAPI_TYPE.ASSET_BUNDLE_LIST;
			// No case returns GET_USERBASE, so its code is never read through this method.
			default:											return WEBAPI_TYPE.NONE;
		}
	}
}
