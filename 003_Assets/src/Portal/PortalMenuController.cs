/*
 * Drives the portal menu: on start it finds the footer page buttons, title and to-game button
 * under the UI root, colours them for the player's theme, and then opens the home page in a web
 * view. Footer taps go through PageSelect, which either moves straight away or first runs a server
 * check when leaving the Special page. Update is a small state machine (INIT, NORMAL, CHECKING,
 * MOVE) that waits for the check coroutine and then repaints the footer and loads the chosen URL.
 * PushToGameButton fades out and loads the game scene asynchronously.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// ポータルメニューのコントローラ
/// </summary>
public class PortalMenuController : Singleton<PortalMenuController> {
	//--------------------------------------------------
	#region	メンバー変数ここから
	//--------------------------------------------------

	// 遷移先定数
	private const int HOME = 0;
	/// <summary>
	/// Each constant is an index into mainPage, so the order here must match the switch in Start.
	/// </summary>
	private const int NEWS = 1;
	private const int SPECIAL = 2;
	private const int INFO = 3;
	private const int MY_PAGE = 4;
	private const int GEAR = 5;
	private const int TO_GAME = 6;
	private const int MAX_INDX = 7;

	// 状態遷移
	private enum SEQ {
		NONE,

		INIT,				// 初期化
		NORMAL,				// 通常モード
		CHECKING,			// 接続チェック
		MOVE,				// ページ遷移
	}
	
	private SEQ				seq;
	private Transform		mainUi;										// メニュー画面Uiの親
	private GameObject		title;									
	private bool			bChecking = false;							// 接続チェックフラグ
	private bool			bMove = false;

	private int				nowPageInd = 0;
	private int				backPageInd = 0;

	private string			moveUrl;									// 遷移先URL

	/// <summary>
	/// Filled in Start by index constant; both ThemeSelect and MovePage index it with nowPageInd
	/// and backPageInd.
	/// </summary>
	private GameObject[]	mainPage = new GameObject[MAX_INDX];
	public GameObject		outFramePrefab;
	private GameObject		outFrameObj;
	
	private bool login = true;
	
	private UISprite		toGameSprite;
	private Evac_UIButton	toGameButton;
	
	private GameObject		objG;
	
	private int				themeid_;
	private DialogManager	webDialog;
    private ApiProcess      apiProcess = new ApiProcess();
    public  string          reloadUrl = string.Empty;
    
    private bool            isMovingDownloadScene = false;
	
	// Local color
	private Color[] colorNum = new Color[9]{
		new Color(020f, 201f, 232f, 1f),	// Tama1
		new Color(012f, 149f, 255f, 1f),	// Tama2
		new Color(231f, 152f, 179f, 1f),	// Tama3
		new Color(033f, 168f, 118f, 1f),	// Tama4
		new Color(170f, 131f, 126f, 1f),	// Tama5
		new Color(234f, 182f, 002f, 1f),	// Tama6
		new Color(039f, 214f, 255f, 1f),	// Tama7
		new Color(239f, 035f, 072f, 1f),	// Tama8
		new Color(255f, 255f, 255f, 1f)		// Example
	};
	//--------------------------------------------------
	#endregion	メンバー変数ここまで
	//--------------------------------------------------

	
	//--------------------------------------------------
	#region	基本処理ここから
	//--------------------------------------------------
	void Start() {
		// Every later Find in this class is relative to this UI root, so the hierarchy path must
		// exist before anything else runs.
		mainUi = gameObject.transform.Find("MenuRoot/Camera/Panel/UI").transform;
		for (int i = 0; i < MAX_INDX; i++) {
			switch (i) {
			case HOME:		mainPage[i] = mainUi.Find("Fudda/Home").gameObject;		break;
			case NEWS:		mainPage[i] = mainUi.Find("Fudda/News").gameObject;		break;
			case SPECIAL:	mainPage[i] = mainUi.Find("Fudda/Special").gameObject;	break;
			case INFO:		mainPage[i] = mainUi.Find("Fudda/Info").gameObject;		break;
			case MY_PAGE:	mainPage[i] = mainUi.Find("Fudda/MyPage").gameObject;	break;
			case GEAR:		mainPage[i] = mainUi.Find("Gear").gameObject;			break;
			case TO_GAME:	mainPage[i] = mainUi.Find("ToGame").gameObject;			break;
			}
		}

        title = mainUi.Find("Title").gameObject;

        toGameSprite = mainPage[TO_GAME].GetComponent<UISprite>();
		toGameButton = mainPage[TO_GAME].GetComponent<Evac_UIButton>();

		// テーマ選択
		ThemeSelect(Singleton<PlayerDataManager>.Instance.ThemeId);
		// ヘッダ
		HeaderBG(login);

		// ページ初期化
		nowPageInd = 0;
		backPageInd = 0;

		// An existing object named "OutFrame" is reused; the prefab is only instantiated when none
		// is found, and ChangeGameScene later destroys whichever one is held.
		outFrameObj = GameObject.Find("OutFrame");
		if (outFrameObj == null) {
			outFrameObj = Instantiate(outFramePrefab) as GameObject;
		}
		
		// Initialize waits one frame before setting INIT, so Update stays in NONE during the first
		// frame.
		StartCoroutine(Initialize());
		
		
		// ゲーム用通信処理を止める
		if( CommunicationManager.Instance != null ) {
			CommunicationManager.Instance.SetGameMode(false);
			CommunicationManager.Instance.IsPortalRoot = true;
		}
	}

	/// <summary>
	/// テーマ選択
	/// </summary>
	/// <param name="themeid">Theme id.</param>
	private void ThemeSelect(int themeid)
	{
		// Negative ids fall back to 0, which tamahenkou also maps to the first colour.
		if (themeid <= 0) {
			themeid = 0;
		}

		// ヘッダ色
		for (int i = 0; i < 2; i++) {
			mainUi.Find("border_" + i).GetComponent<UISprite>().color = tamahenkou(themeid);
		}
		// タイトル
		UISprite t_Title = title.GetComponent<UISprite>();
		// Pages 5 and 6 (Gear, ToGame) have no title sprite, so the title keeps its previous name.
		switch (nowPageInd) {
		case 0:	t_Title.spriteName = "headnav_home_01_0";	break;
		case 1:	t_Title.spriteName = "headnav_news_01_0";	break;
		case 2:	t_Title.spriteName = "headnav_special_01_0";break;
		case 3:	t_Title.spriteName = "headnav_info_01_0";	break;
		case 4:	t_Title.spriteName = "headnav_myPage_01_0";	break;
		default:break;
		}
		t_Title.MakePixelPerfect();
		t_Title.color = tamahenkou(themeid);
		// Footer
		UISprite t_FooterIcon = mainPage[nowPageInd].transform.Find("on").GetComponent<UISprite>();
		// henkan pads to two digits, e.g. nowPageInd 2 gives "home_00_03".
		t_FooterIcon.spriteName = "home_00_" + henkan(nowPageInd + 1);
		t_FooterIcon.MakePixelPerfect();
		t_FooterIcon.color = tamahenkou(themeid);
		// To game sprite
		toGameSprite.color = tamahenkou(themeid);
		toGameButton.defaultColor = tamahenkou(themeid);
		toGameButton.hover = tamahenkou(themeid);
	}

	void Update() {
		switch (seq) {
		case SEQ.INIT:
			// Holds in INIT until the screen fade finishes, so the first web view opens only after
			// the fade.
			if (Singleton<ScreenFader>.Instance.IsActive()) {
				return;
			}
			ScreenColliderManager.SetCollider(false, "TitleCollider");
			Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("ChangeGameMenuScene", false);
			
			// Stored so PortalMenuManager can reopen the home page after a lost connection dialog.
			reloadUrl = GlobalDataManager.SERVER_PATH + "index.php";

			// 初期化
			PushWebViewButton(GlobalDataManager.SERVER_PATH + "index.php");

			seq = SEQ.NORMAL;
			break;
		case SEQ.NORMAL:
			break;
		case SEQ.CHECKING:
			Checking();
			break;
		case SEQ.MOVE:
			MovePage();
			break;
		default:
			break;
		}
	}

	private IEnumerator Initialize()
	{
		yield return null;
		seq = SEQ.INIT;
	}
	//--------------------------------------------------
	#endregion	基本処理ここまで
	//--------------------------------------------------

	
	//--------------------------------------------------
	#region	ボタン遷移ここから
	//--------------------------------------------------
	public void PageSelect(GameObject obj) {
		// While a move is pending and the web view has not finished loading, taps are ignored;
		// otherwise the flag is set again and the tap goes ahead.
		if(seq == SEQ.MOVE && !Singleton<GlobalDataManager>.Instance.loadEndWebviewFlg) {
			return;
		}
		Singleton<GlobalDataManager>.Instance.loadEndWebviewFlg = true;

		backPageInd = nowPageInd;

		string url = string.Empty;
		// An unknown name leaves nowPageInd unchanged and url empty, so MovePage repaints nothing
		// and loads nothing.
		switch (obj.name) {
		case "Home":			nowPageInd = HOME;		url = GlobalDataManager.SERVER_PATH + "index.php";		break;
		case "News":			nowPageInd = NEWS;		url = GlobalDataManager.SERVER_PATH + "news.php";		break;
		case "Special":			nowPageInd = SPECIAL;	url = GlobalDataManager.SERVER_PATH + "content.php";	break;
		case "Info":			nowPageInd = INFO;		url = GlobalDataManager.SERVER_PATH + "info.php";		break;
		case "MyPage":			nowPageInd = MY_PAGE;	url = GlobalDataManager.SERVER_PATH + "mypage.php";		break;
		default: break;
		}
		moveUrl = url;

		// Leaving Special requires a server check first; ConnectCheck sets bMove to true, so the
		// sound below still plays in that branch.
		if(backPageInd == SPECIAL && nowPageInd != SPECIAL) {
			ConnectCheck(true);
		}
		else {
			ThemeSelect(Singleton<PlayerDataManager>.Instance.ThemeId);
			bMove = true;
			seq = SEQ.MOVE;
		}
		// The sound only plays for an actual page change, not when the current page is tapped
		// again.
		if (backPageInd != nowPageInd && bMove) {
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
		}
	}

	/// <summary>
	/// 認証チェック開始
	/// </summary>
	/// <param name="bMove">入力待ちフラグ</param>
	public void ConnectCheck(bool bMove) {
		// bChecking must be set before the coroutine starts, because Checking in Update polls it
		// to know when the request has finished.
		bChecking = true;
		this.bMove = bMove;
		StartCoroutine(ConnectingCheck());
		seq = SEQ.CHECKING;
	}

	/// <summary>
	/// 認証チェック
	/// </summary>
	private IEnumerator ConnectingCheck()
	{
		Singleton<CommunicationManager>.Instance.Send.CheckProcess(
			Singleton<PlayerDataManager>.Instance.GetUserId(),
			Singleton<PlayerDataManager>.Instance.GetUserPw()
		);
		// errorDialogAnchor comes from PortalMenuManager, which must exist by the time a check
		// runs.
		yield return StartCoroutine(this.apiProcess.Process(CONNECTION_PROCESS.CHECK_PROCESS, PortalMenuManager.Instance.errorDialogAnchor));
		bChecking = false;
	}

	/// <summary>
	/// 認証チェック待ち
	/// </summary>
	private void Checking() {
		if (bChecking) {
			return;
		}
		// On error the page index is rolled back and the state returns to NORMAL without moving,
		// so the footer still shows the old page.
		if (this.apiProcess.isError) {
			nowPageInd = backPageInd;
			seq = SEQ.NORMAL;
		}
		else {
			ThemeSelect(Singleton<PlayerDataManager>.Instance.ThemeId);
			seq = SEQ.MOVE;
		}
	}

	/// <summary>
	/// ページ遷移
	/// </summary>
	private void MovePage() {
		// For example, going from HOME to NEWS lights the NEWS icon as "home_00_02" in theme
		// colour and resets HOME to "home_01" in white.
		if (backPageInd != nowPageInd && bMove) {
			// フッターが選択表示
			UISprite t_FooterIcon = mainPage[nowPageInd].transform.Find("on").GetComponent<UISprite>();
			t_FooterIcon.spriteName = "home_00_" + henkan(nowPageInd + 1);
			t_FooterIcon.MakePixelPerfect();
			t_FooterIcon.color = tamahenkou(Singleton<PlayerDataManager>.Instance.ThemeId);
			// 戻るボタン選択解除
			t_FooterIcon = mainPage[backPageInd].transform.Find("on").GetComponent<UISprite>();
			t_FooterIcon.spriteName = "home_0" + (backPageInd + 1);
			t_FooterIcon.MakePixelPerfect();
			t_FooterIcon.color = Color.white;

			// 遷移先があれば遷移
			if (moveUrl != string.Empty) {
				PushWebViewButton(moveUrl);
			}
		}
		// MOVE is handled in a single frame; the state always goes back to NORMAL whether or not
		// anything changed.
		seq = SEQ.NORMAL;
	}
	//--------------------------------------------------
	#endregion	ボタン遷移ここまで
	//--------------------------------------------------

	
	//--------------------------------------------------
	#region	歯車ここから
	//--------------------------------------------------
	public void OtherBtn(GameObject obj) {
		switch (obj.name) {
		case "Gear":
            // Shows the bundle version in a one-button dialog whose result is ignored.
            DialogManagerPlugin.Instance.ShowSubmitDialog("Ver" + GlobalDataManager.GetBundleVersion(), (bool result) => { });
			break;
		// 歯車のバック
		case "Back":
			break;
		default:
			break;
		}
	}
	//--------------------------------------------------
	#endregion	歯車ここまで
	//--------------------------------------------------

	
	//--------------------------------------------------
	#region	ダイアログここから
	//--------------------------------------------------
	public void PushWebViewButton(string param = null) {
		// A null param does nothing; "close" asks for confirmation before closing; any other value
		// is treated as a URL to open.
		if (param != null) {
			if (param == "close") {
				if (webDialog != null) {
                    DialogManagerPlugin.Instance.ShowSelectDialog("WebViewを閉じますか？", (bool result) => {
                        if (result) {
                            webDialog.Close();
                            webDialog = null;
                        }
                    });
				}
				return;
			}
			else {
				// The old web view is closed first, so at most one web view is held in webDialog.
				if (webDialog != null) {
					webDialog.Close();
					webDialog = null;
				}

				// fix iPhone5 wide resolution.
				Transform header		= mainUi.Find("header");
				UISprite headerSprite	= header.GetComponent<UISprite>();
				UISprite footerSprite	= mainUi.Find("Fudda/footer_bg").GetComponent<UISprite>();
				float webHeight			= 960f - (headerSprite.height + footerSprite.height);
				// On tall screens the height becomes 960 + 176 = 1136.
				Rect webRect = new Rect(0f, 0f, 640f, 960f);
				if (GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL) {
					float margin = 176f;
					webRect.height += margin;
				}

				webDialog = Singleton<GlobalDataManager>.Instance.OpenDialogWithCustomHTML(DialogWebView.WEBTYPE.OPEN_URL, param, webRect, false);
			}
		}
	}
	//--------------------------------------------------
	#endregion	ダイアログここまで
	//--------------------------------------------------

	private void PageUpdate(int i){
		
	}
	//--------------------------------------------------
	#region	Header
	//--------------------------------------------------
	private void HeaderBG(bool login) {
		if (login) {
			for (int i = 0; i < MAX_INDX; i++) {
				// With login true, all seven buttons get their colliders enabled and only Special
				// and MyPage have a cover to hide.
				mainPage[i].collider.enabled = true;
				switch (i) {
				case SPECIAL:
				case MY_PAGE:
					mainPage[i].transform.Find("cover").gameObject.SetActive(false);
					break;
				}
			}
		}
		else {
			// Logged out, Special and MyPage become untappable and covered; every other button
			// stays enabled.
			for (int i = 0; i < MAX_INDX; i++) {
				switch (i) {
				case SPECIAL:
				case MY_PAGE:
					mainPage[i].collider.enabled = false;
					mainPage[i].transform.Find("cover").gameObject.SetActive(true);
					break;
				default:
					mainPage[i].collider.enabled = true;
					break;
				}
			}
		}
	}
	//--------------------------------------------------
	#endregion Header
	//--------------------------------------------------

	private string henkan(int k){
		// For example 3 gives "03" and 12 stays "12".
		string ch = k.ToString().PadLeft(2,'0');
		return ch;
	}

	private Color tamahenkou(int tamaID)
	{
		// Zero or negative ids use entry 0; e.g. entry 0 (20, 201, 232) becomes about (0.078,
		// 0.788, 0.910, 1).
		if (tamaID <= 0) {
			return new Color(colorNum[0].r / 255, colorNum[0].g / 255, colorNum[0].b / 255, colorNum[0].a);
		}
		return new Color(colorNum[tamaID].r / 255, colorNum[tamaID].g / 255, colorNum[tamaID].b / 255, colorNum[tamaID].a);
	}

	/// <summary>
	/// ゲーム画面に遷移する処理
	/// </summary>
	public void PushToGameButton()
	{
		// Enabling this tagged collider blocks input while the scene changes.
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("ChangeGameMenuScene", true);
		Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0.5f);
		// The target scene is chosen here and stored globally so ChangeGameScene loads it after
		// the fade.
		Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal = Singleton<GlobalDataManager>.Instance.StartCheck();
		StartCoroutine(ChangeGameScene());
	}

	private IEnumerator ChangeGameScene() {
		// The load only starts once the 0.5 second fade-out has finished.
		while (Singleton<ScreenFader>.Instance.IsActive()) {
			yield return null;
		}
		AsyncOperation async = Application.LoadLevelAsync(Singleton<GlobalDataManager>.Instance.currentSceneGameOrPortal);
		Singleton<ScreenFader>.Instance.FadeIn(0.5f);
		// The shared out frame is destroyed before the new scene finishes loading.
		Destroy(outFrameObj);
		yield return async;
	}
}
