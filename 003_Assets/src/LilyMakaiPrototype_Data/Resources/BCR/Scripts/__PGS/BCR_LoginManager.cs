/*
 * Runs a login chain of four requests as a singleton: patch info, pre-login, login and session
 * start. Each request is queued through BCR_NetworkInterface, and the next one is sent from the
 * previous one's completion callback. Each step stores URLs, the session ID or the user ID from
 * its response, for the URL getters and RequestSetting to use later. mLoggingIn blocks a second
 * RequestLogin while a chain runs. It is cleared on success, on any error, or when the
 * asset-version check stops the chain; mLoggedIn turns true only after session start has delivered
 * the user data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using OBMEREX;
using OBMEREX.Security;
using OBMEREX.Network;
using static OBMEREX.Network.HttpConnection;
using OBMEREX.Network.Task;

using BCR.Network.Task;

using Holoville.HOTween;

public class BCR_LoginManager : OBMEREX_SingletonMonoBehaviour<BCR_LoginManager> {
	/// <summary>
	/// Indexed by the HOST value as an integer, so UNSTABLE reads entry 0 and PRODUCTION reads
	/// entry 3; a host whose index is past the list's end makes ChangeHost throw.
	/// </summary>
	[SerializeField] List<string> HOST_LIST;
	public enum HOST {
		UNSTABLE		,
		TESTING			,
		STABLE			,
		PRODUCTION		,
	}
	private HOST mHostType;
	private String mScheme				= "https:";
	private String mCommandExtension	= ".cgi";
	private String mLoginHost			= "localhost";
	/// <summary>
	/// Replaced in CallbackComplete_PatchInfo by the response URL with a trailing slash ensured.
	/// </summary>
	private String mMainUrl				= "https://203.0.113.10/prelogin.cgi";
	private String mAssetUrl				= "http://203.0.113.11/20131017/iOS/";
	/// <summary>
	/// These stay null until their callback runs, so getters built on them need the chain to have
	/// reached that step; GetLoginUrl throws before pre-login completes.
	/// </summary>
	private String mLoginUrl;
	private String mStartApi;
	private String mBaseUrl;
	private String mAppUrl;
	private String mSessionId;
	
	private int mUserId;
	/// <summary>
	/// Compared with mAssetVer only when mAssetUpdateCheck is set.
	/// </summary>
	private int mAssetVer = 0;
	private int mCurrentAssetVer = 0;
	
	private bool mLoggedIn		= false;
	private bool mLoggingIn		= false;
	
	private bool mAssetUpdateCheck = false;
	
	public void ChangeHost(BCR_LoginManager.HOST host){
		mHostType = host;
		// Only the host changes, while the scheme and extension stay fixed.
		mLoginHost = HOST_LIST[(int)host];
	}
	
	public BCR_LoginManager.HOST GetHostType(){
		return mHostType;
	}
	
	public void RequestLogin(){
		// A call made while a chain is running returns without effect, so only one chain runs at a
		// time.
		if (mLoggingIn)
			return;
		
		// Cleared first, so IsLoggedIn reports false until this chain's session start completes.
		mLoggedIn	= false;
		mLoggingIn	= true;
		Request_PatchInfo();
	}
	
	public void Logout(){
		// Only the flag is reset: no request is sent, and the session and user IDs are kept.
		mLoggedIn = false;
	}
	
	public bool IsLoggedIn(){
		return mLoggedIn;
	}
	
	public bool IsLoggingIn(){
		return mLoggingIn;
	}
	
	public void SetAssetVerCheck (bool flag) {
		this.mAssetUpdateCheck = flag;
	}
	
	public string GetFirstUrl(string commandName){
		return mScheme + "//" + GetUrlAsFolder(mLoginHost) + commandName + mCommandExtension;
	}
	
	public string GetMainUrl() {
		return mMainUrl;
	}
	
	public string GetLoginUrl(){
		// mLoginUrl already ends in '/', so ".../login/loginm.cgi/" becomes ".../loginm.cgi/" and
		// the trailing slash stays.
		return mLoginUrl.Replace("login/loginm.cgi","loginm.cgi");
	}
	
	public string GetStartApiUrl(){
		// mBaseUrl ends in '/', so base "b/" and api "start.cgi" give "b/start.cgi".
		return mBaseUrl + mStartApi;
	}
	
	public string GetAssetUrl() {
		return mAssetUrl;
	}
	
	public string GetApiUrl(string commandName){
		// Example: command "user" gives mBaseUrl + "user.cgi".
		return mBaseUrl + commandName + mCommandExtension;
	}
	
	public string GetApiUrl_HTTPS(string commandName){
		// Every "http:" is replaced; a URL that is already https is unchanged, because "https:"
		// does not contain "http:".
		return GetApiUrl(commandName).Replace("http:","https:");
	}
	
	public string GetAppUrl() {
		return mAppUrl;
	}
	
	public int GetUserId() {return mUserId;}
	
	protected override void Initialize(){
		// Selects UNSTABLE at startup, so HOST_LIST needs at least one entry by then.
		ChangeHost(BCR_LoginManager.HOST.UNSTABLE);
	}
 	
 	
	
	// ___________________________________________________________  HTTP API Request

	private void Request_PatchInfo () {
		// Step 1. Success continues in CallbackComplete_PatchInfo, and any failure goes to
		// CallbackError, which ends the chain.
		BCR_NetworkInterface.RequestPatchInfo (
			_GetPlatformKind(),
			_GetRegion(),
			_GetAppVer(),
			CallbackComplete_PatchInfo,
			CallbackError);
	}
	
	
	private void Request_PreLogin () {
		// Step 2 sends the network manager's temporary session ID, because mSessionId is only
		// derived from this step's response.
		BCR_NetworkInterface.RequestPreLogin(
			_GetPlatformKind(),
			_GetRegion(),
			OBMEREX_NetworkManager.Instance.GetTEMP_SESSION_ID(),
			_GetAppVer(),
			CallbackComplete_PreLogin,
			CallbackError);
	}
	
	private void Request_Login () {
		// Step 3 sends the mSessionId computed in CallbackComplete_PreLogin.
		BCR_NetworkInterface.RequestLogin(
			_GetCID(),
			_GetSessionId(),
			_GetTraffic(),
			_GetModel(),
			_GetLanguage(),
			CallbackComplete_Login,
			CallbackError);
	}
	
	private void Request_StartSession() {
		// Step 4 takes only callbacks and relies on the session and user IDs already stored in
		// RequestSetting.
		BCR_NetworkInterface.RequestStartSession(
			CallbackComplete_StartSession,
			CallbackError);
	}
	
	
	private int _GetPlatformKind() {
		return 1;
	}
	
	private string _GetAppVer() {
		return "1.002";
	}
	
	private string _GetRegion () {
		return "jp";
	}
	
	private string _GetSessionId () {
		return this.mSessionId;
	}
	
	private int _GetTraffic () {
		return 0;
	}
	
	private string _GetModel () {
		// iOS and Android report the device model; every other platform, the editor included,
		// reports "PC".
		return Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android ?
			SystemInfo.deviceModel : "PC";
	}
	
	private int _GetLanguage () {
		return 1;
	}
	
	private string _GetCID () {
		return "BCR-DEBUG-TAM000";
	}
	
	
	// ___________________________________________________________  Task Callback
	
	private void CallbackComplete_PatchInfo (ResponseParamBase _res) {
		// The cast assumes the task delivers its own response type; any other type throws
		// InvalidCastException.
		TaskPatchInfo.HttpResponseParam res = (TaskPatchInfo.HttpResponseParam)_res;
		
		this.mMainUrl	= GetUrlAsFolder(res.main_url);
		this.mAssetUrl	= GetUrlAsFolder(res.asset_url);
		this.mAppUrl	= res.app_url;
		// A non-numeric string throws here, before any flag is changed.
		this.mAssetVer	= Convert.ToInt32(res.asset_ver);
		
		// With checking on, a mismatch such as server 3 against current 0 stops the chain:
		// mLoggingIn clears, mLoggedIn stays false, and no request follows. With checking off, the
		// chain always continues.
		if (this.mAssetUpdateCheck && this.mAssetVer != this.mCurrentAssetVer) {//アセットバージョンが違ったら
			this.mLoggingIn	= false;
		}else{
			this.Request_PreLogin();
		}
	}
	
	private void CallbackComplete_PreLogin (ResponseParamBase _res) {
		TaskPreLogin.HttpResponseParam res = (TaskPreLogin.HttpResponseParam)_res;
		
		// The session ID is the SHA-1 hash of the psid concatenated with the network manager's
		// hash key.
		this.mSessionId	= OBMEREX.Security.Cryptography.ComputeHash_SHA1(res.psid + OBMEREX_NetworkManager.Instance.GetSHA1_HASH_KEY());
		this.mLoginUrl	= GetUrlAsFolder(res.login);
		
		// Registered before the login request is queued, so requests built afterwards carry it.
		RequestSetting.SetSessionId(mSessionId);
		
		this.Request_Login();
	}
	
	private void CallbackComplete_Login (ResponseParamBase _res) {
		TaskLogin.HttpResponseParam res = (TaskLogin.HttpResponseParam)_res;
		
		this.mUserId	= res.uid;
		this.mBaseUrl	= GetUrlAsFolder(res.baseurl);
		this.mStartApi	= res.api;
		
		// Stored before the session-start request is queued, for the same reason as the session
		// ID.
		RequestSetting.SetUserId(mUserId);
		
		this.Request_StartSession();
	}
	
	private void CallbackComplete_StartSession (ResponseParamBase _res) {
		// 受け取ったユーザデータを保持する（ランク別パラメータも引くので、無ければここに置く）
		if (BCR_ParamManager.Instance == null) gameObject.AddComponent<BCR_ParamManager>();
		// Missing components are added to this GameObject before Receive needs them.
		if (BCR_UserData.Instance == null) gameObject.AddComponent<BCR_UserData>();
		BCR_UserData.Instance.Receive(((TaskStartSession.HttpResponseParam)_res).udata);
		// The flags change only after the user data is stored, so a true IsLoggedIn implies the
		// data has arrived.
		this.mLoggedIn	= true;
		this.mLoggingIn	= false;
	}
	
	/// <summary>
	/// The code is ignored; clearing both flags lets RequestLogin start a fresh chain.
	/// </summary>
	private void CallbackError (int code) {
		this.mLoggedIn	= false;
		this.mLoggingIn	= false;
	}
	
	// ___________________________________________________________  etc
	
	private string GetUrlAsFolder (string url) {
		// Trims, then ensures one trailing slash: "" gives "/", "a/" stays the same, and "a"
		// becomes "a/". A null url throws.
		url = url.Trim();
		if(url.Length <= 0){
			return "/";
		}else if(url[url.Length-1] == '/'){
			return url;
		}else{
			return url + '/';
		}
	}
	
	
	
	// ___________________________________________________________  DebugGUI

	protected override void OnDebugGUI () {
		// The debug overlay shows both login flags.
		GUILayout.Box("IsLoggedIn: " + this.IsLoggedIn(), new GUILayoutOption[0]);
		GUILayout.Box("IsLoggingIn: " + this.IsLoggingIn(), new GUILayoutOption[0]);
	}
}
