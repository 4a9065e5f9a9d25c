/*
 * Builds a native web view child that covers an htmlWidth by htmlHeight rectangle centred on this
 * transform, measured in a 640-wide reference layout and mapped onto the real screen. In game mode
 * the build waits until the popup-open animation has finished, and otherwise it happens in Start.
 * Only OPEN_URL and POPUP load the url field, and pages on SERVER_PATH get credentials. Messages
 * from the page either run PortalMenuController actions or are routed by URL prefix to the
 * external browser or the portal web view.
 */
using UnityEngine;

public class DialogWebView : MonoBehaviour {

	public int add_user_id;
	public int add_appver;

	public Vector2 basePosition = Vector2.zero;
	public float  htmlWidth  = 1000;
	public float  htmlHeight = 1000;

	public enum WEBTYPE
	{
		OPEN_URL	= 0,
		POPUP		= 1,
		NEWSTOP		= 2,
		EVENT		= 3,
		TERM		= 4,
		TOKUTEI		= 5,
		SIKIN		= 6,
		MIGRATE		= 7,
		GACHA		= 8,
		HOME		= 9,
		QUEST		= 10,
		RAID		= 11,
		NONE		= 12,
		RAID_EVENT	= 13,
	};
	public WEBTYPE webType = WEBTYPE.NEWSTOP;

	public enum QUERY_STR_FLAG
	{
		OFF			= 0,
		ON			= 1,
	};

	public string url = string.Empty;

	public WebViewObject webViewObject;
	public Animation DialogAnimation;
	/// <summary>
	/// Guards against a second init in game mode, since Update keeps checking the animation every
	/// frame.
	/// </summary>
	private bool AnimationFlag = false;
	
	GameObject PortalMenuRoot = null;

	// Update is called once per frame
	void Update () {
		if(Singleton<CommunicationManager>.Instance.IsGameMode){
			// Compares the popup-open state's time with the length of the Animation's default
			// clip.
			if(DialogAnimation["Lorroren_PopupWindowOpen"].time >= DialogAnimation.clip.length && AnimationFlag == false){
				init();
				AnimationFlag = true;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		if(Singleton<CommunicationManager>.Instance.IsGameMode == false){
			init();
		}
	}

	private void init(){
		var webViewGameObject = new GameObject("WebViewObject");
		webViewObject = webViewGameObject.AddComponent<WebViewObject>();
		webViewObject.transform.parent = transform;
		webViewObject.transform.localPosition = new Vector3(0,0,0);
		webViewObject.transform.localScale = new Vector3(1,1,1);
		webViewObject.gameObject.layer = LayerMask.NameToLayer("MenuUI");
		webViewObject.Init((msg) => {

		    if ( msg != null )
		    {
		        string url = msg != string.Empty ? msg : "kari";
		        // Named commands are handled first. The prefix checks below still run for every
		        // message, so a message that matches neither a command nor a prefix does nothing.
		        switch( msg )
		        {
			        case "jump_to_game":

			            PortalMenuRoot = GameObject.Find("PortalMenuRoot");
						if(PortalMenuRoot != null){
							PortalMenuController portalmenucont = PortalMenuRoot.GetComponent<PortalMenuController>();
							if(portalmenucont != null){
								portalmenucont.PushToGameButton();
							}
						}

			            break;
			        case "change_theme": {

			            PortalMenuRoot = GameObject.Find("PortalMenuRoot");
						if(PortalMenuRoot != null){
							PortalMenuController portalmenucont = PortalMenuRoot.GetComponent<PortalMenuController>();
							if(portalmenucont != null){
								portalmenucont.ConnectCheck( false );
							}
						}

			            break;
			        }
			        case "app_android":

			            Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
			            break;
			        case "app_ios":

			            Application.OpenURL("http://itunes.apple.com/ja/app/idYOUR_APP_ID?mt=8");
			            break;
		        }

		        // Order matters here. Wallpaper .jpg files under SERVER_PATH must be tested before
		        // the general SERVER_PATH case, or they would reload inside the portal web view
		        // instead of opening externally. Other server URLs are stored as reloadUrl and
		        // pushed to the portal web view.
		        if ( url.IndexOf(".jpg") != -1 && url.IndexOf( GlobalDataManager.SERVER_PATH + "img/wallpaper/" ) == 0 )
		        {
                    Application.OpenURL(url);
		        }
		        else if ( url.IndexOf( GlobalDataManager.SERVER_PATH ) == 0 )
		        {
                    if (Singleton<PortalMenuController>.Instance != null)
                    {
                        Singleton<PortalMenuController>.Instance.reloadUrl = msg;
                        Singleton<PortalMenuController>.Instance.PushWebViewButton(msg);
                    }
		        }
                else if ( url.IndexOf( "https://" ) == 0 )
                {
                    Application.OpenURL(url);
                }
                else if ( url.IndexOf( "http://" ) == 0 )
                {
                    Application.OpenURL(url);
                }
		    }
		});
		
		var w = Screen.width;
		var h = Screen.height;
		
		// Reference layout is 640x960, or 640x1136 for TALL aspect screens.
		var scaleWidth  = 640;
		var scaleHeight = 960;
		
		if ( GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL )
		{
			scaleHeight = 1136;
		}
	
		var sw = (float)w/(float)scaleWidth;
		var sh = (float)h/(float)scaleHeight;

		// Margins in reference pixels. Example: position (0,0), basePosition zero, htmlWidth 500,
		// htmlHeight 480 on 640x960 gives left 320-250=70, right 640-500-70=70, top 480-240=240,
		// bottom 960-240-480=240.
		var left   =  ( scaleWidth * 0.5f + transform.position.x * scaleHeight/2f ) - htmlWidth * 0.5f + basePosition.x;
		var right  =  scaleWidth - htmlWidth - left;
	    var top    =  ( scaleHeight * 0.5f - transform.position.y * scaleHeight/2f ) - htmlHeight * 0.5f - basePosition.y;
		var bottom =  scaleHeight - top - htmlHeight;
	    
	    // A screen wider than the reference scales by sh and centres horizontally. Example:
	    // 1280x960 gives sw=2 and sh=1, offset (1280-640)/2=320, left 320+70=390, right
	    // 1280-500-390=390, top 240, bottom 240. When sw equals sh, neither branch runs.
	    if( sw > sh )
	    {
			var offset = (float)(w - sh*scaleWidth) * 0.5f;
			
			left = offset + sh*left;
			right = (float)w - sh*htmlWidth - left;
			top = sh*top;
	    	bottom = (float)h - top - sh*htmlHeight;
	    }else if( sw < sh )
	    {
			// A screen taller than the reference scales by sw and adds the vertical offset to top,
			// centring the layout vertically.
			var offset = (float)(h - sw*scaleHeight) * 0.5f;
	    
			left = sw*left;
			right = (float)w - sw*htmlWidth - left;
			top = offset + sw*top;
			bottom = (float)h - top - sw*htmlHeight;
	    }
		
		var id = Singleton<PlayerDataManager>.Instance.GetUserId();	
		var installPassword = (string)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.INSTALL_PW);
		var loadHtmlFile = string.Empty;
		// Every type other than OPEN_URL and POPUP keeps the empty string and no credentials.
		var QueryUseFlag     = false;
		switch(webType)
		{
			case WEBTYPE.OPEN_URL:
				loadHtmlFile = url;
				QueryUseFlag = true;
				break;
			case WEBTYPE.POPUP:
				loadHtmlFile = url;
				QueryUseFlag = true;
				break;
		}

	    // The float margins are truncated to whole pixels.
	    webViewObject.SetMargins((int)left, (int)top, (int)right, (int)bottom);

		// The ordinal prefix match keeps the SERVER_PATH check independent of culture rules. Only
		// matching URLs receive the user id, install password and app version.
		if(QueryUseFlag && loadHtmlFile != null && loadHtmlFile.StartsWith(GlobalDataManager.SERVER_PATH, System.StringComparison.Ordinal)){
			webViewObject.LoadURLWithBasic(loadHtmlFile,id,installPassword,GlobalDataManager.APP_VER.ToString());
		}else{
			webViewObject.LoadURL(loadHtmlFile);
		}
		webViewObject.SetVisibility(true);

	    // On macOS and iOS this defines window.Unity.call after the page load. Each call creates
	    // and removes an iframe whose src is "unity:" followed by the message.
	    switch (Application.platform)
	    {
	    case RuntimePlatform.OSXEditor:
	    case RuntimePlatform.OSXPlayer:
	    case RuntimePlatform.IPhonePlayer:
	    webViewObject.EvaluateJS(@"window.addEventListener('load', function() {"+
	                    "	window.Unity = {"+
	                    "		call:function(msg) {"+
	                    "			var iframe = document.createElement('IFRAME');"+
	                    "			iframe.setAttribute('src', 'unity:' + msg);"+
	                    "			document.documentElement.appendChild(iframe);"+
	                    "			iframe.parentNode.removeChild(iframe);"+
	                    "			iframe = null;"+
	                    "		}"+
	                    "	}"+
	                    "}, false);");
	    break;
	    }
	    
		// Defines global tap handlers that each send a fixed command name through Unity.call.
		webViewObject.EvaluateJS(@"function button1Tap() {"+
		                         @"	Unity.call('MenuShopBase');"+
		                         @"}"+
		                         @"function button2Tap() {"+
		                         @"	Unity.call('MenuQuestBase');"+
		                         @"}"+
		                         @"function button3Tap() {"+
		                         @"	Unity.call('OfficialSite');"+
		                         @"}"+
		                         @"function button4Tap() {"+
		                         @"	Unity.call('MenuOtherBase');"+
		                         @"}"+
		                         @"function button5Tap() {"+
		                         @"	Unity.call('OpenURLSupport');"+
		                         @"}");
	}	
}
