/*
 * Parses the asset bundle list response. RESULT_DATA is the only key flagged for dispatch to
 * managers; the common status keys are stored only.
 */
using UnityEngine;
using System.Collections;

//----------------------------------
//アセットバンドルリストの引受クラス
//----------------------------------
class ParseAssetBundleList : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.RESULT_DATA,			true);

		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE,			false);
		Set(ParseKeys.SERVER_TIME,			false);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}
}
