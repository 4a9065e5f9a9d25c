/*
 * Parses the achievement status response. The five common status keys are stored without
 * callbacks; the achieve, complete and new medal keys are dispatched to managers when the status
 * code is in the success range.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
//実績の解放状態データの引受クラス
//-----------------------------------
class ParseAchievementList : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE, 			false);
		Set(ParseKeys.SERVER_TIME, 			false);

		Set(ParseKeys.ACHIEVE_MEDAL,		true);
		Set(ParseKeys.COMPLETE_MEDAL,		true);
		Set(ParseKeys.NEW_MEDAL, 			true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}

}
