/*
 * Parses the age verification response. The common status keys are stored only, and the user
 * verification key is flagged for dispatch once ParseBase's status check succeeds.
 */
using UnityEngine;
using System.Collections;

//--------------------------
//年齢確認値の引受クラス
//--------------------------
class ParseAgeVerification : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE, 			false);
		Set(ParseKeys.SERVER_TIME, 			false);
		
		Set(ParseKeys.USER_VERIFICATION,	true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}	
}
