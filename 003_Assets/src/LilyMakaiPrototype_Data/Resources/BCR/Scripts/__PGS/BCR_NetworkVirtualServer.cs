/*
 * Answers the four login-chain commands locally. Request picks a handler by a substring of the
 * command URL, and each handler fills the matching response type. It returns that response
 * serialized with ToString, with a first argument of 1.0. URLs that match no command return null.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

using OBMEREX;
using OBMEREX.Security;
using OBMEREX.Network;
using static OBMEREX.Network.HttpConnection;

using BCR.Network.Task;
using BCR_VAL = BCR_NetworkVirtualServerDatabase;



using Holoville.HOTween;

public class BCR_NetworkVirtualServer : VirtualServer {
	
	
	protected override VirtualServerResult Request (RequestParamBase request) {
		//--------------------------------------------------
		// 対象サーバの指定
		string url	= request.GetCommandUrl();
		VirtualServerResult res	= null;
		
		//--------------------------------------------------
		// リクエストの処理
		if		(url.IndexOf("patch.cgi")	 > 0)	{res = __API__Patch(request);}
		else if	(url.IndexOf("prelogin.cgi") > 0)	{res = __API__PreLogin(request);}
		else if	(url.IndexOf("login.cgi")	 > 0)	{res = __API__Login(request);}
		else if	(url.IndexOf("start.cgi")	 > 0)	{res = __API__Start(request);}
		return res;
	}
	
	
	private VirtualServerResult __API__Patch(RequestParamBase _request){
		var res 				= new TaskPatchInfo.HttpResponseParam();
		res.error				= "0";
		res.main_url			= "https://203.0.113.10/prelogin.cgi";
		res.app_url				= "https://itunes.apple.com/jp/app/example-app/id100000000?mt=8";
		res.asset_ver			= "1";
		//ダウンロードバージョン
		res.asset_url			= "http://203.0.113.11/iOS/";
		return new VirtualServerResult(1.0f, res.ToString());
	}
	
	private VirtualServerResult __API__PreLogin(RequestParamBase _request){
		var res 				= new TaskPreLogin.HttpResponseParam();
		res.error				= "0";
		res.psid				= "PSID_PLACEHOLDER";
		res.login				= "https://api.game.example/login.cgi";
		return new VirtualServerResult(1.0f, res.ToString());
	}
	
	private VirtualServerResult __API__Login(RequestParamBase _request){
		var res 				= new TaskLogin.HttpResponseParam();
		res.error				= "0";
		res.uid					= 745848587;
		res.baseurl				= "http://api.game.example/";
		res.api					= "start.cgi";
		return new VirtualServerResult(1.0f, res.ToString());
	}
	
	private VirtualServerResult __API__Start(RequestParamBase _request){
		var req					= (TaskStartSession.HttpRequestParam)_request;
		var res					= new TaskStartSession.HttpResponseParam();
		// Looks up the user by the request's uid and creates a new user when the lookup returns
		// null.
		var data				= OBMEREX_SingletonMonoBehaviour<BCR_NetworkVirtualServerDatabase>.Instance.GetUserData(req.uid) ?? OBMEREX_SingletonMonoBehaviour<BCR_NetworkVirtualServerDatabase>.Instance.CreateNewUser(req.uid);
		
		res.error				= "0";
		
		res.current_time		= OBMEREX_Utility_DateTime.GetNowUnixTime();
		
		// Only the status is copied into the response's user data.
		res.udata.status		= data.status;
		
		return new VirtualServerResult(1.0f, res.ToString());
	}
}
