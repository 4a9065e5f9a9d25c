/*
 * Parses the link check response. The common status keys are stored only, and THEME_ID is flagged
 * for dispatch when the status code is in the success range.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
//リンク結果チェック値の引受クラス
//-----------------------------------
class ParseCheck : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE, 			false);
		Set(ParseKeys.SERVER_TIME, 			false);

		Set(ParseKeys.THEME_ID,				true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}
}
