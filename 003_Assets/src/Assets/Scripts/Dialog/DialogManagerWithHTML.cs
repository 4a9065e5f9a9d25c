/*
 * Shows a dialog whose body is a DialogWebView page, and sets the positions and sizes of the
 * message, background and buttons from the button count. For TERM pages the first button stays
 * disabled until the web view reports a finished load. A load error replaces this dialog with a
 * one-button notice. OpenEvent and Close show and hide the web view object along with the dialog.
 */
using UnityEngine;

public class DialogManagerWithHTML : DialogManager {

	public DialogWebView webView;
	public UISprite space;
	BoxCollider col;
	UISprite btnSp;


	/// <summary>
	/// Write-only. The value must be set before CreateButton, which checks for TERM, and before the
	/// web view builds itself, because its init picks the page to load from this type.
	/// </summary>
	public DialogWebView.WEBTYPE type{
		set{webView.webType = value;}
	}

	protected override void Start()
	{
		if(alreadyDialogMode == false){
			isNativeDialog = false;
		}
		StartCoroutine( CheckOriginalDialog() );
	}

	public override void CreateButton(int layer,int num)
	{
		base.CreateButton(layer, num);

		webView.basePosition = Vector2.zero;
		// With one button the space sprite and the web view are left unplaced, and htmlWidth and
		// htmlHeight keep the web view's own defaults.
		if(num == 1){
			mainMessage.transform.localPosition = new Vector3(0,250,-10);
			backGround.transform.localScale = new Vector3(550,600,1);
			buttons[0].transform.localPosition = new Vector3(0,-220,0);
		}else{
			mainMessage.transform.localPosition = new Vector3(0,360,-10);
			backGround.transform.localScale = new Vector3(550,800,1);
			space.transform.localScale = new Vector3(500,480,1);
			space.transform.localPosition = new Vector3(0,85,1);

			webView.transform.localPosition = new Vector3(0,85,1);
			webView.htmlWidth  = 500;
			webView.htmlHeight = 480;

			buttons[0].transform.localPosition = new Vector3(0,-220,0);
			buttons[1].transform.localPosition = new Vector3(0,-320,0);

			// The first button's collider is disabled and its sprite dimmed so it cannot be
			// pressed yet. The collider and sprite are cached in fields so WebViewCallBack can
			// restore them on LoadEndWebView.
			if( webView.webType == DialogWebView.WEBTYPE.TERM ){
				btnSp = buttons[0].GetComponentInChildren<UISprite>();
				col = buttons[0].GetComponent<BoxCollider>();
				if( col != null && btnSp != null ){
					col.enabled = false;
					btnSp.color = new Color(0.5f,0.5f,0.5f,1);
				}
				buttons[0].enabled = false;
			}
		}
	}


	protected override void OpenEvent()
	{
		if(alreadyDialogMode == false){
			isNativeDialog = false;
		}
		webView.gameObject.SetActive(true);
	}

	public override void Close()
	{
		webView.gameObject.SetActive(false);
		base.Close();
	}

	/// <summary>
	/// Messages are ignored until the web view has created its native object. On an error this
	/// dialog closes and a one-button dialog opens under the same parent and layer.
	/// </summary>
	public void WebViewCallBack(string message)
	{
		if( webView.webViewObject != null) {
			if(message.Equals("LoadEndWebView")) {

				if( col != null && btnSp != null ){
					col.enabled = true;
					btnSp.color = new Color(1,1,1,1);
				}
				buttons[0].enabled = true;
			} else if(message.Equals("LoadErrorWebView")) {
				Close();
				DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(this.gameObject.transform.parent,this.gameObject.layer,1,1);
				dialog.mainMessage.text = "読み込みに失敗しました\nインターネットに接続して\n再度お試しください";
			}
		}
	}
}
