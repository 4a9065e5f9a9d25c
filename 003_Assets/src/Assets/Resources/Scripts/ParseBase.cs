/*
 * Base class for the per-API response parsers. Subclasses register keys in _init, and Parse then
 * runs AutoParseAndSet. That coroutine sends the text to JSONThread, waits frame by frame until
 * the request is done, and stores each top-level field in basePs. The status detail code then
 * decides the outcome: codes in the 2000s clear the error flag and run the callbacks for keys
 * registered with true; 4001 to 4003 set the flag; a missing code sets it and reports 99995 to
 * ErrorManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

abstract class ParseBase : SetParseDataToManager
{
	/// <summary>
	/// Not reset when a parse starts, so a code outside the ranges handled below keeps the value
	/// from an earlier parse on this instance.
	/// </summary>
	private bool		isError = false;
	private bool		doMedalConsumeFlag = false;
	private int			friendStatus = 0;

	abstract public void	_init();
	abstract public IEnumerator	Parse(string wwwText, WEBAPI_TYPE api_Type);

	private WEBAPI_TYPE webapi_type = WEBAPI_TYPE.NONE;
	private ParseSetting basePs = new ParseSetting();

	/// <summary>
	/// Webapiのエラーが発生したかを判定する戻り値
	/// Webapiが失敗している途中なのでまだ返り値が帰ってきていなくてもtrueの場合がある
	/// もし、この関数を呼び出すタイミングで任意に判定したい場合は(Singleton<WebAPIManager>.Instance.GetWebAPIErrorStatus())を使用してください
	/// </summary>
	/// <returns></returns>
	public bool IsError
	{
		get{ return isError; }
	}

	public WEBAPI_TYPE Webapi_type
	{
		set { webapi_type = value; }
	}

	public bool DoMedalConsumeFlag
	{
		get{ return doMedalConsumeFlag; }
		set{ doMedalConsumeFlag = value; }
	}

	public int FriendStatus
	{
		get{ return friendStatus; }
		set{ friendStatus = value; }
	}

	//-------------------------
	//　publicメソッド
	//--------------------------
	public void Set(ParseKeys PK, bool callBack)
	{
		string key = ParseKeysString.Conv(PK);
		basePs.Add(key, callBack);
	}

	public JSONObject GetOneJsonObject(ParseKeys PK)
	{
		return basePs.GetOneJsonObject(PK);
	}

	//----------------------------
	//　protectedメソッド
	//----------------------------
	protected IEnumerator AutoParseAndSet(string wwwText, WEBAPI_TYPE api_Type)
	{
		webapi_type = api_Type;

		JSONThread.ParseRequest req = new JSONThread.ParseRequest(wwwText, true);
		JSONThread.Instance.Request(req);
		// Yields once per frame until the request reports that it is done.
		while (!req.isDone) {
			yield return null;
		}

		JSONObject json = req.json;

		AutoParse(json);

		if(basePs.GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE) != null)
		{
			// The code is parsed from text, so a non-integer value throws. ErrorManager receives
			// every code, including success codes.
			int ec = int.Parse(basePs.GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString());

			Singleton<ErrorManager>.Instance.SetErrorType(webapi_type, ec);

			DebugLog_Summary (LOG_TYPE.STATUS_DETAIL_CODE, webapi_type, basePs.GetOneJsonObject(ParseKeys.STATUS_DETAIL_CODE).ToString());

			if (ec == 4001 || ec == 4002) {
				isError = true;
			} else if (ec == 4003) {
				isError = true;
			} else if (2000 <= ec && ec < 3000) {
				isError = false;

				DebugLog_Summary (LOG_TYPE.RECEIVE_JSON_ALL, webapi_type, json);
				// Callbacks run only for codes from 2000 up to 2999; 2000 runs them and 3000 does
				// not.
				yield return StartCoroutine (AutoCallBack ());
			}
		}else
		{
			isError = true;
			DebugLog_Summary (LOG_TYPE.API_RESULT_FAILED, webapi_type);
			Singleton<ErrorManager>.Instance.SetErrorType(webapi_type, 99995);
		}

		// サーバー時間の取得
		System.DateTime tmpTime;
		// The server time is read whatever the status code was. serverTs is the server time minus
		// the device time, so a server clock 5 seconds ahead gives +5 seconds.
		if (basePs.GetOneJsonObject(ParseKeys.SERVER_TIME) != null && System.DateTime.TryParse(basePs.GetOneJsonObject(ParseKeys.SERVER_TIME).ToString(), out tmpTime))
		{
			Singleton<GlobalDataManager>.Instance.serverTime = tmpTime;
			Singleton<GlobalDataManager>.Instance.serverTs = tmpTime - System.DateTime.Now;
		}
	}

	public virtual void AutoParse(JSONObject json)
	{
		for(var i = 0 ; i < json.list.Count ; i++)
		{
			// keys and list are parallel, so index i pairs each top-level key with its value.
			basePs.AutoSet(json.keys[i].ToString(), (JSONObject)(json.list[i]));
		}	
	}

	public virtual IEnumerator AutoCallBack()
	{
		// Runs in ParseList order and waits for each SetDataToManager coroutine to finish before
		// starting the next one.
		foreach(ParseSetting p in basePs.ParseList)
		{
			if(p.GetCallBackFlg)
			{
				yield return StartCoroutine(SetDataToManager( p, basePs.ParseList, webapi_type.ToString(), basePs));			
			}
		}
	}

	protected void DebugLog_Summary(LOG_TYPE type, params object[] obj)
	{
	}
}
