/*
 * Parses the response received after suppression. The common status keys are stored only;
 * MODIFY_USER_BASE and SUPPORT_CHARACTER are dispatched to managers when the status code is in the
 * success range.
 */
using UnityEngine;
using System.Collections;

//--------------------------------
//制圧完了後値の引受クラス
//--------------------------------
class ParseExStressCare : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE,			false);
		Set(ParseKeys.SERVER_TIME,			false);

		Set(ParseKeys.MODIFY_USER_BASE,		true);
		Set(ParseKeys.SUPPORT_CHARACTER,	true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}
}
