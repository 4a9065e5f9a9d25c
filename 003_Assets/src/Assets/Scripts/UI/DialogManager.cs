/*
 * Runs a modal dialog that is either drawn in the scene with an open and close animation and
 * buttons, or handed to DialogManagerPlugin as a platform dialog. Start picks the mode, and
 * CheckOriginalDialog shows the dialog one frame later. Update moves seq from OPEN to DISP once
 * the open animation is over, then enables input after a wait. A press goes through InputEvent,
 * which runs inputCallback and calls Close. The close animation's finish, or the plugin result,
 * reaches OnFinishClose, which runs endCallback and then either closeCallback or Destroy.
 */
using UnityEngine;
using System.Collections;

public class DialogManager : MonoBehaviour {
	protected enum SEQ{
		OPEN,
		DISP,
		CLOSE,
		END
	};

    public delegate void DialogCloseCallback( DialogManager dialog );
	public delegate IEnumerator DialogEventCallback(int buttonNo);
	/// <summary>
	/// Default number of seconds before input is accepted once the dialog is displayed;
	/// SetInputWait overrides it per instance.
	/// </summary>
	private static float enableInputWaitTimeDefault = 0.3f;

	public Animation		windowAnime;
	public UISprite			backGround;
	public UILabel			mainMessage;
	public UISprite			alphaBG;
	public Object			dialogButtonPrefabs;

	public DialogEventCallback	inputCallback;
	public DialogEventCallback	endCallback;

    public DialogCloseCallback closeCallback;

    public int DialogNo { get; set; }

	public bool enableInput {
		get { return enableInput_; }
	}
	public bool isClose {
		get { return isClose_; }
	}
	protected bool			isNativeDialog;
	protected bool			alreadyDialogMode;
	protected bool			enableInput_;
	protected bool			isClose_;
	protected SEQ			seq;
	/// <summary>
	/// Stays -1 until a button is accepted; EndEvent skips endCallback while it is negative, as
	/// when Close is called directly.
	/// </summary>
	protected int			inputButtonNo = -1;
	protected 	ActiveAnimation	activeAnime;
	protected	Transform		windowTransform;
	/// <summary>
	/// Three empty slots until CreateButton replaces the array with one to three created buttons.
	/// </summary>
	protected	DialogInputHandler[]	buttons = new DialogInputHandler[3];

	float enableInputWaitTime = enableInputWaitTimeDefault;

	private	GameObject		mGo;

	public new GameObject cachedGameObject{
		get{
			if(mGo == null){
				mGo = gameObject;
			}
			return mGo;
		}
	}
	private Transform		mTrans;

	public new Transform cachedTransform{
		get{
			if(mTrans == null){
				mTrans = transform;
			}
			return mTrans;
		}
	}

	//ネイティブダイアログでの表示を行う
	//必ずStart前にコールすること
	public void SetNativeDialogMode(){
		alreadyDialogMode = true;
		isNativeDialog = true;
	}

	// Use this for initialization
	protected virtual void Start () {
		// isNativeDialog stays true only if SetNativeDialogMode ran before this point.
		if(alreadyDialogMode == false){
			isNativeDialog = false;
		}
		StartCoroutine(CheckOriginalDialog());
	}

	protected IEnumerator CheckOriginalDialog(){
		// Waits one frame, so messages and buttons set right after instantiation are in place
		// before the dialog is shown or its labels are copied to the plugin.
		yield return null;
		if(isNativeDialog == false){
			if(alphaBG.gameObject.activeSelf == false){
				alphaBG.gameObject.SetActive(true);
			}
			if(windowAnime.gameObject.activeSelf == false){
				windowAnime.gameObject.SetActive(true);
			}

			activeAnime = ActiveAnimation.Play(windowAnime, AnimationOrTween.Direction.Forward);
			windowTransform = windowAnime.transform;

			// Only in-scene dialogs are counted; OnFinishClose decrements under the same
			// condition, which keeps the count balanced.
			Singleton<GlobalDataManager>.Instance.DialogCountInc();
			enableInput_ = false;

			alphaBG.gameObject.layer = gameObject.layer;
		}else{
			int buttonNum = 1;
			int buttonMax = 2;
			string[] buttonMessage = null;
			if(buttons != null){
				buttonNum = buttons.Length;
				if(buttonNum > buttonMax){
					buttonNum = buttonMax;//OSダイアログがbutton3つに対応していないので
				}
				buttonMessage = new string[buttonNum];
				for(int ii = 0; ii < buttonNum; ii++){
					buttonMessage[ii] = buttons[ii].messageLabel.text;
				}
			}else{
				buttonMessage = new string[1];
				buttonMessage[0] = "OK";
			}
			// One button uses the submit dialog with that button's text as the third label; two
			// buttons use the select dialog with both texts.
			if(buttonNum == 1){
				DialogManagerPlugin.Instance.SetLabel("OK", "CANCEL", buttonMessage[0]);
				DialogManagerPlugin.Instance.ShowSubmitDialog(
					mainMessage.text, (bool result) => {
						StartCoroutine(OSDialogPushResult(result));
					}
				);
			}else{
				DialogManagerPlugin.Instance.SetLabel(buttonMessage[0], buttonMessage[1], "CLOSE");
				DialogManagerPlugin.Instance.ShowSelectDialog(
					mainMessage.text, (bool result) => {
						StartCoroutine(OSDialogPushResult(result));
					}
				);
			}
		}
	}

	private IEnumerator OSDialogPushResult(bool result){
		yield return null;//警告回避措置としてのWait
		// A true result maps to button 0 and false to button 1.
		StartCoroutine(InputEvent(result == true ? 0 : 1));
		yield return null;//ということは上記１フレーム後の以下を実行？・・・
		// No reverse animation exists in native mode, so the close is finished here directly.
		OnFinishClose();
	}

	// Update is called once per frame
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		switch(seq){
		case SEQ.OPEN:
			// Waits while the open animation plays; it advances as soon as activeAnime is null or
			// has stopped, which is also how native mode gets to DISP.
			if(activeAnime != null && activeAnime.isPlaying == true){
			}else{
				OpenEvent();
				seq = SEQ.DISP;
				StartCoroutine(SetEnableInput(enableInputWaitTime));
			}
			break;
		case SEQ.DISP:
			break;
		case SEQ.CLOSE:
			break;
		}
	}

	/// <summary>
	/// Until this wait ends, InputEvent ignores every press.
	/// </summary>
	IEnumerator SetEnableInput(float wait){
		yield return StartCoroutine(GlobalDataManager.WaitForRealSeconds(wait));
		enableInput_ = true;
	}

	/// <summary>
	/// LateUpdateイベント
	/// </summary>
	void LateUpdate(){
		if(windowTransform != null){
			// Maps the window's x scale to background alpha, for example 0.6 to 0, 0.8 to 0.25 and
			// 1.0 to 0.5; smaller scales clamp to 0.
			float alpha = ((windowTransform.localScale.x - 0.6f) / (1.0f - 0.6f)) * 0.5f;
			if(alpha < 0){
				alpha = 0;
			}
			// While IsGameMode is true the background alpha is left as it is.
			if(Singleton<CommunicationManager>.Instance.IsGameMode == false)
			{
				alphaBG.alpha = alpha;
			}
		}
	}

	protected virtual void OpenEvent(){
	}

	private void OnFinishClose(){
		isClose_ = true;
		StartCoroutine(EndEvent());
		seq = SEQ.END;
		if(isNativeDialog == false){
			Singleton<GlobalDataManager>.Instance.DialogCountDec();
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual void Close(){
		// Repeated Close calls during closing are ignored.
		if(seq == SEQ.CLOSE)
		{
			return;
		}
		if(isNativeDialog == false){
			// In native mode only seq changes; OSDialogPushResult calls OnFinishClose instead.
			activeAnime = ActiveAnimation.Play(windowAnime, AnimationOrTween.Direction.Reverse);
			EventDelegate.Set(activeAnime.onFinished, OnFinishClose);
		}
		seq = SEQ.CLOSE;
	}

	public IEnumerator InputEvent(int buttonNo){
		// Clearing the flag drops any later press, so a dialog acts on one button only.
		if(enableInput_ == false){
			yield break;
		}
		enableInput_ = false;
		inputButtonNo = buttonNo;
		
		if(inputCallback != null){
			// Close waits until the inputCallback coroutine has finished.
			yield return StartCoroutine(inputCallback(buttonNo));
		}

		Close();
	}

	// callbackの直後にdestroyを行うための処置
	IEnumerator EndEvent(){
		// endCallback runs only if a button was accepted. When closeCallback is set, it receives
		// the dialog and the object is not destroyed here.
		if(endCallback != null && inputButtonNo >= 0){
			yield return StartCoroutine(endCallback(inputButtonNo));
		}
		Singleton<GlobalDataManager>.Instance.ResetInputEvent();
		if(closeCallback != null) {
			closeCallback(this);
		}
		else {
		Destroy(gameObject);
	}
	}
	
	public virtual void CreateButton(int layer, int num){
		// Clamps num to the range 1 to 3; each count has its own default labels and layout, for
		// example 5 becomes 3 buttons.
		if(num < 1){
			num = 1;
		}else if(num > 3){
			num = 3;
		}
		windowAnime.gameObject.layer = layer;

		buttons = new DialogInputHandler[ num ];
		for(int ii = 0; ii < num; ii++){
			GameObject obj = Instantiate(dialogButtonPrefabs) as GameObject;
			obj.transform.parent = windowAnime.transform;
			obj.transform.localScale = Vector3.one;
			obj.layer = layer;
			buttons[ii] = obj.GetComponent<DialogInputHandler>();
			buttons[ii].manager = this;
			buttons[ii].buttonNo = ii;
		}
		switch(num){
		case 1:
			buttons[0].messageLabel.text = "OK";
			buttons[0].transform.localPosition = new Vector3(0, -170);
			mainMessage.transform.localPosition = new Vector3(0, 80, -10);
			break;
		case 2:
			buttons[0].messageLabel.text = "はい";
			buttons[0].transform.localPosition = new Vector3(0, -90);
			buttons[1].messageLabel.text = "いいえ";
			buttons[1].transform.localPosition = new Vector3(0, -200);
			mainMessage.transform.localPosition = new Vector3(0, 120, -10);
			break;
		case 3:
			buttons[0].messageLabel.text = "BUTTON 1";
			buttons[0].transform.localPosition = new Vector3(0, -30);
			buttons[1].messageLabel.text = "BUTTON 2";
			buttons[1].transform.localPosition = new Vector3(0, -130);
			buttons[2].messageLabel.text = "BUTTON 3";
			buttons[2].transform.localPosition = new Vector3(0, -230);
			mainMessage.transform.localPosition = new Vector3(0, 160, -10);
			break;
		}
	}

	public void SetButtonMessage(string message, int buttonNo = 0){
		if(buttons == null){
			return;
		}
		buttons[buttonNo].messageLabel.text = message;
	}

	public void SetAlphaBG(bool enable){
		alphaBG.enabled = enable;
		// When enabling, it moves the background to world y 0 and keeps x and z.
		if(enable){
			Vector3 conV = alphaBG.cachedTransform.position;
			conV.y = 0;
			alphaBG.cachedTransform.position = conV;
		}
	}

	public void SetButtonEnable(bool enable, int buttonNo = 0){
		if(buttons == null){
			return;
		}
		buttons[buttonNo].enabled = enable;

		// Tints the button's first child UISprite and its label outline white when enabled and
		// gray when disabled.
		UISprite spr = buttons[buttonNo].gameObject.GetComponentInChildren<UISprite>();
		if(spr != null)
		{
			if(enable)
			{
				buttons[buttonNo].messageLabel.effectColor = Color.white;
				spr.color = Color.white;
			}
			else
			{
				buttons[buttonNo].messageLabel.effectColor = Color.gray;
				spr.color = Color.gray;
			}
		}
	}

	public void SetInputWait(float wait){
		// Waits of zero or less become 0.001 seconds.
		if(wait <= 0){
			wait = 0.001f;
		}
		enableInputWaitTime = wait;
	}
}
