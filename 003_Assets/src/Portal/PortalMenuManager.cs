/*
 * Runs the portal scene's startup and network watch: it snaps the screen to black, then fades in,
 * registers the normal and error dialog anchors and tags the user id. After that setup, Update
 * shows a single "no connection" dialog whenever the network is unreachable and, when it is
 * dismissed, reloads the URL that PortalMenuController stored in reloadUrl. It also has its own
 * web view opener with a shorter rect, plus sample dialog and indicator handlers driven by string
 * parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ポータルメニューマネージャ
/// </summary>
public class PortalMenuManager : Singleton<PortalMenuManager> {
	//--------------------------------------------------
	#region	変数と列挙型ここから
	//--------------------------------------------------
	private enum SEQ {
		NONE,

		INIT,		// 初期化
		NORMAL,		// 通常モード
	}

	private SEQ					seq;

	[SerializeField]
	public GameObject			normalDialogAnchor;
	[SerializeField]
	public GameObject			errorDialogAnchor;

	/// <summary>
	/// True while the no-connection dialog is on screen; it stops Update from opening a second one
	/// each frame.
	/// </summary>
	private bool				kengai;
	/// <summary>
	/// Set only at the end of Initialize, so the network check in Update is skipped until the
	/// dialog anchors are registered.
	/// </summary>
	private bool				initWebFlag;
	private DialogManager		webDialog;
	//--------------------------------------------------
	#endregion 変数と列挙型ここまで
	//--------------------------------------------------

	void Awake() {
    }
		
    void Start()
    {
		// A zero-length fade makes the screen black at once, and Initialize fades it back in.
		Singleton<ScreenFader>.Instance.FadeOut(Color.black, 0f);

		StartCoroutine(Initialize());
    }

	private IEnumerator dialogCallback(int buttonNo) {
		// Reopens the last page the controller loaded, if the controller exists and has set a URL.
		if (PortalMenuController.Instance != null && PortalMenuController.Instance.reloadUrl != string.Empty) {
			PortalMenuController.Instance.PushWebViewButton(PortalMenuController.Instance.reloadUrl);
		}
		// Clearing the flag lets the dialog appear again if the network is still down.
		kengai = false;
		yield break;
	}

	void Update() {
		if (Application.internetReachability == NetworkReachability.NotReachable && !kengai && initWebFlag) {
			kengai = true;
			DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(1);
			dialog.SetNativeDialogMode();
			dialog.mainMessage.text = "読み込みに失敗しました" + "\n" +
				"インターネットに接続して" + "\n" +
				"再度お試しください";

			dialog.endCallback = dialogCallback;
			// Returning here skips the state machine for this frame.
			return;
		}

		switch (seq) {
		case SEQ.INIT:
			if (Singleton<ScreenFader>.Instance.IsActive()) {
				return;
			}

			seq = SEQ.NORMAL;
			break;
		case SEQ.NORMAL:
			break;
		default:
			break;
		}
	}

	private IEnumerator Initialize()
	{
		yield return null;
		Singleton<ScreenFader>.Instance.FadeIn(1f);
		seq = SEQ.INIT;


		// Must run before any OpenDialog call, including the one in Update, which waits on
		// initWebFlag.
		Singleton<GlobalDataManager>.Instance.SetDialogObject(normalDialogAnchor, errorDialogAnchor);

		initWebFlag = true;

		string userid = Singleton<PlayerDataManager>.Instance.GetUserId();
		Singleton<GlobalDataManager>.Instance.SetTag("user_id", userid);
	}

	/// <summary>
	/// ボタンを押下した際の処理
	/// </summary>
	private void PushButton(string param = null) {
		// Each known param opens a sample dialog or indicator; any other value does nothing.
		if (param == "ButtonType00") {
			DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(2);
			dialog.mainMessage.text = "OpenDialog";
			dialog.SetButtonMessage("ボタン1", 0);
			dialog.SetButtonMessage("ボタン2", 1);

			// The button index (0 or 1) is passed to PushDialogButtonCallback.
			dialog.inputCallback = PushDialogButtonCallback;
		}
		else if (param == "ButtonType01") {
			DialogManager errorDialog = Singleton<GlobalDataManager>.Instance.OpenErrorDialog(1);
			errorDialog.mainMessage.text = "OpenErrorDialog";
			errorDialog.SetInputWait(1f);
		}
		else if (param == "ButtonType_Indicator") {
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("hoge", true, 0.4f);
			StartCoroutine(DelayDisableIndicator());
		}
	}

	public void PushWebViewButton(string param = null) {
		if (param != null) {
			if (param == "close") {
				if (webDialog != null) {
                    DialogManagerPlugin.Instance.ShowSelectDialog("WebViewを閉じますか？", (bool result) =>
                        {
                            if (result)
                            {
                                webDialog.Close();
                                webDialog = null;
                            }
                        }
                    );
				}
				return;
			}
			else {
				if (webDialog != null) {
					webDialog.Close();
					webDialog = null;
				}

				// fix iPhone5 wide resolution.
				Rect webRect = new Rect(0f, 0f, 640f, 600f);
				if (GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL) {
					float margin = 176f;
					webRect.height += margin;
				}

				webDialog = Singleton<GlobalDataManager>.Instance.OpenDialogWithCustomHTML(DialogWebView.WEBTYPE.OPEN_URL, param, webRect, false);
			}
		}
	}

	private IEnumerator PushDialogButtonCallback(int no) {
		if (no == 0) {
			DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(1);
			dialog.mainMessage.text = "ボタン1 を押しました";
		}
		else if (no == 1) {
            DialogManagerPlugin.Instance.ShowSubmitDialog("ボタン2 を押しました", (bool result) => { });
		}
		else {
			DialogManager dialog = Singleton<GlobalDataManager>.Instance.OpenDialog(1);
			dialog.mainMessage.text = "その他のボタンを押しました";
		}

		yield break;
	}

	private IEnumerator DelayDisableIndicator() {
		// The indicator shown by PushButton stays for two seconds, then fades out over 0.4
		// seconds.
		yield return new WaitForSeconds(2f);
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("hoge", false, 0.4f);
	}
}
