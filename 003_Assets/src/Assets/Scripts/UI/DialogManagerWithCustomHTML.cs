/*
 * Runs a dialog whose content is a web view, sized and placed from a rectangle given in
 * screen-layout coordinates. The caller sets type and url, then calls SetWebView(rect,
 * autoAspectTall). That call stores the rectangle, clamps and re-centres it by web type and
 * aspect, and hands the result to webView. It then either frames the page with the background and
 * close button, or hides those and sizes alphaBG instead. OpenEvent shows the web view, Close
 * hides it before the base close, and WebViewCallBack reacts to load-end and load-error messages.
 */
using UnityEngine;

/// <summary>
/// カスタムHTMLビューを持つDialogManager
/// 表示タイプに応じて各設定を行う
/// </summary>
public class DialogManagerWithCustomHTML : DialogManager {
	public DialogWebView webView;
	public UISprite closeButton;
	private const int kMaxWidth_OPEN_URL = 640;
	private const int kMaxHeight_OPEN_URL = 960;
	private const int kMaxWidth_POPUP = 640;
	private const int kMaxHeight_POPUP = 1060;

	public GachaListData gachaListData;
	public HomeBannerData hBannerData;
	public UISprite space;

	private int width;
	private int height;
	private int position_x;
	private int position_y;
	private int add_user_id;
	private int add_appver;
	private bool enableAutoAspect;
	private bool animFlag;
	private string banner_url = string.Empty;

	/// <summary>
	/// Read only when SetWebView runs; changing it afterwards does not affect the shown page.
	/// </summary>
	public string url = string.Empty;
	/// <summary>
	/// Writes straight through to webView.webType. It must be set before SetWebView, whose switch
	/// picks the clamping limits and the framed or frameless layout from it.
	/// </summary>
	public DialogWebView.WEBTYPE type {
		set {
			webView.webType = value;
		}
	}

	protected override void Start ()
	{
		if(alreadyDialogMode == false){
			isNativeDialog = false;
		}
		StartCoroutine(CheckOriginalDialog());
		animFlag = false;
	}

    /// <summary>
    /// WebViewをセットして表示を開始させる
    /// </summary>
    /// <param name="rect">位置と大きさ</param>
    /// <param name="autoAspectTall">横向きの縦幅を自動で調節するか</param>
	public void SetWebView(Rect rect, bool autoAspectTall)
	{
		banner_url = url;
		this.width = (int)rect.width;
		this.height = (int)rect.height;
		this.position_x = (int)rect.x;
		this.position_y = (int)rect.y;
		this.add_user_id = 1;
		this.add_appver = 1;
		enableAutoAspect = autoAspectTall;
        SetWebView();
    }

    /// <summary>
    /// 初期化したWebViewをセットして表示を開始する
    /// </summary>
	private void SetWebView() {
        float max_width = 0.0f;
        float max_height = 0.0f;
		float offset_y = 0f;
        bool setBaackGround = true;

        switch (this.webView.webType)
        {
            case DialogWebView.WEBTYPE.OPEN_URL:
                max_width = kMaxWidth_OPEN_URL;
                max_height = kMaxHeight_OPEN_URL;
				offset_y = 0f;
				setBaackGround = false;
                break;
            case DialogWebView.WEBTYPE.POPUP:
                max_width = kMaxWidth_POPUP;
                max_height = kMaxHeight_POPUP;
				offset_y = -26f;
				setBaackGround = true;
				
				// Shrinks the width symmetrically by twice the larger overhang past the 640 limit.
				// For example, width 700 at x 20 gives left 10 and right 50, so the width becomes
				// 700 - 100 = 600.
				float left = this.width * 0.5f - this.position_x - (max_width * 0.5f);
				float right = this.width * 0.5f + this.position_x - (max_width * 0.5f);
				if(left>0 || right>0) {
					if(left > right)
						this.width -= (int)left*2;
					else
						this.width -= (int)right*2;
				}
				// The same clamp for height against the 1060 limit, using position_y.
				float bottom = this.height*0.5f - this.position_y - (max_height*0.5f);
				float top = this.height*0.5f + this.position_y - (max_height*0.5f);
				if(bottom>0 || top>0) {
					if(bottom > top)
						this.height -= (int)bottom*2;
					else
						this.height -= (int)top*2;
				}
                break;
        }

		if(enableAutoAspect && GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL) {
			//中央からはみ出すから、半分だけ
			height += 176;
		}
		//大きさと位置の調整
		if(height<0) {
			// Negative sizes become 1; a size of zero is kept as is.
			height = 1;
		}
		if(width<0) {
			width = 1;
		}
		if(position_x < 0) {
			position_x = 0;
		}
		else {
			// Moves x from a left-edge origin on a 640-wide layout to a centre origin; x 0 with
			// width 640 gives 0 - 320 + 320 = 0. A negative x is pinned to 0, the centre, without
			// this conversion.
			position_x = (int)(position_x - (640/2) + (width/2));
		}
		if(position_y < 0) {
			position_y = 0;
		}
		else {
			float screen = 960;
			if(GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL) {
				screen = 1136;
			}
			// Moves y from a downward top-edge origin to an upward centre origin on a 960 or 1136
			// tall screen; y 100 with height 760 on 960 gives -100 + 480 - 380 = 0.
			position_y = (int)(-position_y + (screen/2) - (height/2));
		}
		//座標ｚを０に戻しておく
		this.gameObject.transform.localPosition = new Vector3(0f, 0f, this.gameObject.transform.localPosition.z);

		//データを反映する
        this.webView.url = banner_url;
        this.webView.htmlWidth = width;
        this.webView.htmlHeight = height;
        this.webView.add_user_id = add_user_id;
        this.webView.add_appver = add_appver;
		// offset_y, which is -26 for POPUP, shifts the view and its background but not the close
		// button, which uses position_y alone.
		this.webView.basePosition = new Vector2(position_x, position_y+offset_y);

		//背景の大きさと位置調整
		if(setBaackGround) {
			if(Singleton<CommunicationManager>.Instance.IsGameMode)
			{
				this.windowAnime.transform.localPosition = new Vector3(this.webView.htmlWidth / -2f - 7f , this.webView.htmlHeight / 2f + 8f,this.windowAnime.transform.localPosition.z);
				this.backGround.transform.localPosition = new Vector3((float)position_x, position_y+offset_y, 0f);
			}
			else
			{
				this.backGround.transform.localPosition = new Vector3(position_x - 1f, position_y+offset_y, 0f);
			}
			if(Singleton<CommunicationManager>.Instance.IsGameMode)
			{
				// In game mode the frame extends 7 units past the page on each side; otherwise it
				// extends 20.
				backGround.width = width + 14;
				backGround.height = height + 14;
			}
			else
			{
				backGround.width = width + 40;
				backGround.height = height + 40;
			}
			// closeのボタンの座標はbackGroundより
			if(Singleton<CommunicationManager>.Instance.IsGameMode)
			{
				this.closeButton.transform.localPosition = new Vector3(width * 0.5f + position_x - 24f, height * 0.5f + position_y + 9f, 0f);
			}
			else
			{
				this.closeButton.transform.localPosition = new Vector3(width * 0.5f + position_x - 10f, height * 0.5f + position_y + 13f, 0f);
			}
		}
		else {
			// Frameless layout: the close button and background are hidden, and alphaBG is enabled
			// and sized to exactly the page area.
			this.closeButton.gameObject.SetActive(false);
			this.backGround.gameObject.SetActive(false);
			this.alphaBG.enabled = true;

			GameObject col = alphaBG.gameObject;
			col.transform.localPosition = new Vector3(position_x, position_y, col.transform.localPosition.z);
			alphaBG.width = width;
			alphaBG.height = height;
		}
	}
	
	/// <summary>
	/// open entry
	/// </summary>
	protected override void OpenEvent() {
		this.webView.gameObject.SetActive(true);
	}

	/// <summary>
	/// close
	/// </summary>
	public override void Close() {
		//webViewが消えるのははやすぎると対になっているtextureを消さない限りメモリが溜まる内容に
		//そのため、closeのみ分離しておく
		this.webView.gameObject.SetActive(false);
		base.Close();
	}

	#region callback messages
	public void WebViewCallBack(string message)
	{
		//closeが呼ばれる前に消えて２度webviewが含まれるのを防止する
		if (webView.webViewObject == null)
		{
			return;
		}

		// Message names are matched exactly; any other message is ignored.
		if (message.Equals("LoadErrorWebView"))
		{
            Evac_PopupWindowGeneral popup = Singleton<Evac_PopupWindowManager>.Instance.Open(Evac_PopupWindowManager.PREFAB_TYPE.GENERAL_OK, null, null) as Evac_PopupWindowGeneral;
            popup.SetMessageLabel("読み込みに失敗しました\nインターネットに接続して\n再度お試しください");
		}
		else if (message.Equals("LoadEndWebView"))
		{
			Singleton<GlobalDataManager>.Instance.loadEndWebviewFlg = false;
		}
	}
	#endregion
}
