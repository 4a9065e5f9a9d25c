/*
 * Subscribes to the scanner's callbacks on Start and removes them on OnDestroy. It keeps the scan
 * result and flags in static fields. Opening the scanner clears the flags, and each scanned string
 * is checked as a link, which opens a success or failure dialog. Pressing OK on a success dialog
 * opens the stored string, either in the portal web view or in the external browser.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class QrCodeHandler : MonoBehaviour
{
	private static string dataStr;
	private static bool IsJumpWebSite;	// 遷移先を持っているか。
	private static bool IsScanMessage;  // 読み取りが成功したか
	private static bool IsUseWebView;	// 中でWebviewを使うか

	// Use this for initialization
	void Start()
	{
		dataStr = String.Empty;
		
		// Initialize Scanner Call
		EasyCodeScanner.Initialize();
		
		// Scanner Event Trigger Callbacks
		EasyCodeScanner.OnScannerMessage += onScannerMessage;
		EasyCodeScanner.OnScannerEvent += onScannerEvent;
		
		// Decoder event trigger callback
		EasyCodeScanner.OnDecoderMessage += onDecoderMessage;
	}

	// Destroy
	void OnDestroy()
	{
		// Unsubscribe the event handlers
		EasyCodeScanner.OnScannerMessage -= onScannerMessage;
		EasyCodeScanner.OnScannerEvent -= onScannerEvent;
		EasyCodeScanner.OnDecoderMessage -= onDecoderMessage;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	// Call to launch EasyCodeScanner
	public void LaunchScanner(bool showUI, string defaultTxt, int symbol, bool forceLandscape)
	{
		EasyCodeScanner.launchScanner(showUI, defaultTxt, symbol, forceLandscape);
	}
	
	// EasyCode Scanner Callbacks
	private void onScannerMessage(string data)
	{
		dataStr = data;

		CheckUrl (data);

		IsScanMessage = true;
	}

	private void onScannerEvent(string eventStr)
	{
		// Every scan session starts from cleared flags, so a previous result cannot carry over.
		if (eventStr.Equals("EVENT_OPENED"))            
		{
			IsScanMessage = false;
			IsUseWebView = false;
			IsJumpWebSite = false;
		} 
		else if (eventStr.Equals("EVENT_CLOSED"))       
		{
		}
	}

	private void onDecoderMessage(string data)
	{
		// The decoder message overwrites dataStr without running CheckUrl, so the read callback
		// opens whichever string arrived last.
		dataStr = data;
	}

	private void CheckUrl(string data){
		
		if (Regex.IsMatch (data, @"^http(s)?://")) {
			if (data.IndexOf (GlobalDataManager.SERVER_PATH) == 0) {
				IsUseWebView = true;
				OpenDialog (QrCodeReadCallback, "QRコード読み込み成功");
			} else {
				IsUseWebView = false;
				OpenDialog (QrCodeReadCallback, "QRコード読み込み成功\n外部ブラウザを開きます");
			}
			IsJumpWebSite = true;
		} else {
			OpenDialog (null, "QRコード読み込みに失敗しました");
			IsJumpWebSite = false;
		}
	}

	private void OpenDialog(DialogManager.DialogEventCallback callback, string mainMessage){
		
		// The dialog opens under the portal's normal dialog anchor with one button, and button 0
		// is labelled OK.
		DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(
			Singleton<PortalMenuManager>.Instance.normalDialogAnchor.transform,
			Singleton<PortalMenuManager>.Instance.normalDialogAnchor.layer,
			1,
			-1);
		
		dialog.SetButtonMessage ("OK", 0);
		dialog.mainMessage.text = mainMessage;
		
		if (callback != null) {
			dialog.inputCallback = callback;
		}
	}

	private System.Collections.IEnumerator QrCodeReadCallback(int buttonNum){
		// The web view is used only when a PortalMenuController instance exists. Otherwise nothing
		// is opened on that path.
		if (IsUseWebView) {
			if (Singleton<PortalMenuController>.Instance != null) {
				Singleton<PortalMenuController>.Instance.PushWebViewButton (dataStr);
			}
		}
		else {
			Application.OpenURL(dataStr);
		}
		yield break;
	}
}
