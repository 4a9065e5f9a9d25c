/*
 * Parses the link response. Besides the common status keys, which are stored only, it flags ID,
 * PASS, THEME_ID, PP_ID, INSTALL_PW, MIGRATE_ID and MIGRATE_PW for dispatch to managers after a
 * successful status code.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
//リンク値の引受クラス
//-----------------------------------
class ParseConvert : ParseBase
{
	override public void _init()
	{
		Set(ParseKeys.STATUS_DETAIL_CODE,	false);
		Set(ParseKeys.APPVER,				false);
		Set(ParseKeys.RSCVER,				false);
		Set(ParseKeys.MAINTENANCE, 			false);
		Set(ParseKeys.SERVER_TIME, 			false);
		
		Set(ParseKeys.ID,					true);
		Set(ParseKeys.PASS,					true);
		Set(ParseKeys.THEME_ID,				true);
		Set(ParseKeys.PP_ID,				true);
		Set(ParseKeys.INSTALL_PW,			true);
		
		Set(ParseKeys.MIGRATE_ID,			true); 
		Set(ParseKeys.MIGRATE_PW,			true);
	}

	public override IEnumerator Parse(string wwwText, WEBAPI_TYPE api_Type)
	{
		_init();
		yield return StartCoroutine(AutoParseAndSet(wwwText, api_Type));
	}	
}
