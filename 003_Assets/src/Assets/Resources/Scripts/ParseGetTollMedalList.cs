/*
 * Parses the toll medal check response. The common status keys are stored only; TOLL_MEDAL_LIST
 * and USER_BASE are flagged so that ParseBase dispatches them after a successful status code.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
//通行料チェックによるジーコイン所持枚数チェック値の引受クラス
//-----------------------------------
class ParseGetTollMedalList : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE, 			false);
		Set(ParseKeys.SERVER_TIME, 			false);
		Set(ParseKeys.TOLL_MEDAL_LIST,		true);
		Set(ParseKeys.USER_BASE,			true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}
}
