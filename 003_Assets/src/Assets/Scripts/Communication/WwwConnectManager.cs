/*
 * Runs one WebAPI request as a coroutine and shares one lazily created instance. It marks the API
 * as started in CommunicationManager.webapi_status and builds a WWW from the manager's form
 * settings. It wraps that WWW with the timeout limits and waits for it. Then it either stores a
 * fixed error code in ErrorManager or adds a T parser component to the manager's GameObject to
 * parse the response. Last, it disposes the request and marks the API as ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// WebAPIへのWWW接続とレスポンスの解析を行うクラス
public class WwwConnectManager
{
	// 無応答・進捗なし・全体のタイムアウト時間（秒）
	private const float kNonResponseTimeOut = 20.0f;
	private const float kNonProgressTimeOut = 20.0f;
	private const float kForceTimeOut = 60.0f;
	// 圏外チェックを始めるまでの時間（秒）
	private const float kReachCheckDelay = 1.0f;

	// 通信エラーのエラーコード
	private const int kErrorCodeTimeOut = 99996;
	private const int kErrorCodeNotReachable = 99997;
	private const int kErrorCodeOther = 99999;

	private static WwwConnectManager instance = null;

	public static WwwConnectManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new WwwConnectManager();
			}
			return instance;
		}
	}

	private WwwConnectManager()
	{
		// レスポンスのJSONはJSONスレッドで解析する
		JSONThread.CreateInstance();
	}

	/// <summary>
	/// WebAPIに接続し、レスポンスをTの解析クラスで解析する
	/// 結果のエラーコードはErrorManagerに、通信の終了はcManager.webapi_statusに入る
	/// </summary>
	internal IEnumerator Connect<T>(CommunicationManager cManager, WEBAPI_TYPE webapi, string url, string sendData) where T : ParseBase
	{
		cManager.webapi_status[(int)webapi] = (int)CommunicationManager.WEBAPI_STATUS.CONNECT_START;

		// 送信データ（WWWForm、ヘッダ、フォームのバイナリ）
		ArrayList wwwFormInfo = cManager.WWWFormSetting(url, sendData);
		Dictionary<string, string> headers = (Dictionary<string, string>)wwwFormInfo[1];
		byte[] formData = (byte[])wwwFormInfo[2];

		WWWWithTimeOut www = new WWWWithTimeOut(new WWW(url, formData, headers), kNonResponseTimeOut, kNonProgressTimeOut, kForceTimeOut, false, true, kReachCheckDelay);
		cManager.WwwList.Add(www);
		cManager.wwwNowInProgressNum++;

		yield return www.Connecting();

		// Decremented before any result check, so failed requests also leave the in-progress
		// count.
		cManager.wwwNowInProgressNum--;

		// Checked in this order, so a request flagged both as timed out and as an error is
		// reported as 99996.
		if (www.isTimeOut)
		{
			Singleton<ErrorManager>.Instance.SetErrorType(webapi, kErrorCodeTimeOut);
		}
		else if (www.isNonReachable)
		{
			Singleton<ErrorManager>.Instance.SetErrorType(webapi, kErrorCodeNotReachable);
		}
		else if (www.isError)
		{
			Singleton<ErrorManager>.Instance.SetErrorType(webapi, kErrorCodeOther);
		}
		else
		{
			// レスポンスの解析（エラーコードの設定と各マネージャーへのデータ設定）
			T parser = cManager.gameObject.AddComponent<T>();
			yield return parser.StartCoroutine(parser.Parse(www.text, webapi));
			// Each parser component lives for one response only and is removed once its Parse
			// coroutine finishes.
			Object.Destroy(parser);
		}
		www.Dispose();

		cManager.webapi_status[(int)webapi] = (int)CommunicationManager.WEBAPI_STATUS.CONNECT_END;
	}
}
