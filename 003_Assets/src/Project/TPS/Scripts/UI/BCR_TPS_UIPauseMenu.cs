/*
 * Drives a pause overlay as a small state machine. Open shows the panel, starts its animations
 * and, after m_wipeInTime, lets Update pass the first touch to both buttons. A state change can be
 * deferred: SetNextState stores the target state and a delay, and Update applies it only once the
 * delay has run out, so buttons get no input during wipes. Continue plays the background in
 * reverse and settles into ContinueDecision, while Exit opens a yes/no popup and waits in
 * ExitCheck for the answer. Callers poll IsContinue or IsExit and then call Close, which returns
 * the menu to Idle.
 */
using UnityEngine;

public class BCR_TPS_UIPauseMenu : MonoBehaviour {
	public Camera m_camera;

	public BCR_TPS_Animation m_pauseButtonAnimation;

	public GameObject m_buttonRoot;
	public BCR_TPS_Animation m_captionAnimation;
	public BCR_TPS_Animation m_bgAnimation;

	public BCR_TPS_UIButton m_continueButton;
	public BCR_TPS_UIButton m_exitButton;

	public GameObject m_exitCheckPopupAsset;

	public float m_wipeInTime;
	public float m_wipeOutTime;


	/// <summary>
	/// m_state is what Update acts on; m_nextState is a pending target, where None means nothing is
	/// pending.
	/// </summary>
	State m_state;
	State m_nextState;
	/// <summary>
	/// Counted down with BCR_TPS_Time.GetRealDeltaTime; while it is above zero Update does nothing
	/// else.
	/// </summary>
	float m_delayTimer;

	BCR_TPS_UIButton[] m_buttonArray;

	public void Open() {
		gameObject.SetActive(true);
		m_buttonRoot.SetActive(true);
		m_pauseButtonAnimation.Play("anim_UI_Pause_button_Active_In");
		m_continueButton.SetEventCallback(OnContinueButtonEvent);
		m_exitButton.SetEventCallback(OnExitButtonEvent);
		m_captionAnimation.gameObject.SetActive(true);
		m_captionAnimation.Play();
		m_bgAnimation.Play();
		m_continueButton.Enter();
		m_exitButton.Enter();
		// Touches reach the buttons only after the wipe-in delay, when Active is applied.
		SetNextState(State.Active, m_wipeInTime);
	}

	public void Close() {
		m_pauseButtonAnimation.Play("anim_UI_Pause_button_Active_Out");
		m_pauseButtonAnimation.PlayQueued("anim_UI_Pause_button_Default");
		// Once the object is inactive Update stops running, so the state is set directly with no
		// delay.
		gameObject.SetActive(false);
		m_buttonRoot.SetActive(false);
		SetState(State.Idle, 0f);
	}

	public bool IsContinue() {
		return (m_state == State.ContinueDecision);
	}

	public bool IsExit() {
		return (m_state == State.ExitDecision);
	}

	void Awake() {
		// Both buttons receive every touch in UpdateActive, in this order.
		m_buttonArray = new BCR_TPS_UIButton[] {
			m_continueButton,
			m_exitButton
		};

		// Hidden until Open is called.
		m_buttonRoot.SetActive(false);
		gameObject.SetActive(false);
		m_state = State.Idle;
		m_nextState = State.None;
	}

	void Start() {
	
	}
	
	void Update() {
		// During a delay even a pending state is held back; for example, with m_wipeInTime 0.5
		// every frame for about half a second returns here.
		if (m_delayTimer > 0) {
			m_delayTimer -= BCR_TPS_Time.GetRealDeltaTime();
			return;
		}

		// A pending state is applied only after its delay has fully elapsed.
		if (m_nextState != State.None) {
			m_state = m_nextState;
			m_nextState = State.None;
		}

		switch (m_state) {
			case State.Active:
				UpdateActive();
				break;
		}
	}

	void SetState(State a_state, float a_delayTime) {
		m_state = a_state;
		m_delayTimer = a_delayTime;
	}

	void SetNextState(State a_state, float a_delayTime) {
		m_nextState = a_state;
		m_delayTimer = a_delayTime;
	}

	void UpdateActive() {
		// Only the first touch is used, and each button gets the same ray and phase and decides
		// for itself whether it was hit.
		if (BCR_TPS_Input.GetTouchCount() > 0) {
			BCR_TPS_Input.Touch touch = BCR_TPS_Input.GetTouch(0);
			Ray ray = m_camera.ScreenPointToRay(touch.position);
			for (int i = 0; i < m_buttonArray.Length; i++) {
				m_buttonArray[i].Control(ray, touch.phase);
			}
		}
	}

	void OnContinueButtonEvent(BCR_TPS_UIButton.Event a_event) {
		switch (a_event) {
			case BCR_TPS_UIButton.Event.Decision:
				m_bgAnimation.PlayReverse();
				m_captionAnimation.gameObject.SetActive(false);
				m_buttonRoot.SetActive(false);
				// IsContinue stays false until the wipe-out delay has passed.
				SetNextState(State.ContinueDecision, m_wipeOutTime);
				break;
		}
	}

	void OnExitButtonEvent(BCR_TPS_UIButton.Event a_event) {
		switch (a_event) {
			case BCR_TPS_UIButton.Event.Decision:
				// Set immediately, so from the next frame the state is no longer Active and
				// touches stop reaching the buttons while the popup is open.
				SetState(State.ExitCheck, 0f);
				GameObject content = Instantiate(m_exitCheckPopupAsset) as GameObject;
				OpenYesNoDialog("_TXT_BD_Continue_Title", content);
				break;
		}
	}

	void OpenYesNoDialog(string a_titleKey, GameObject a_content) {
		BCR_TPS_PopupWindow.Open(
			BCR_ParamMessageManager.Instance.GetMessage(BCR_ParamMessageManager.Sheet.BD, a_titleKey),
			a_content,
			BCR_ParamMessageManager.Instance.GetMessage(BCR_ParamMessageManager.Sheet.Menu, "_TXT_Menu_Yes"),
			OnPopupOk,
			BCR_ParamMessageManager.Instance.GetMessage(BCR_ParamMessageManager.Sheet.Menu, "_TXT_Menu_No"),
			OnPopupCancel
		);
	}

	void OnPopupCancel() {
		// Popup answers are acted on only in ExitCheck and are ignored in any other state.
		switch (m_state) {
			case State.ExitCheck:
				// The buttons were never hidden for the popup, so returning to Active simply
				// resumes touch handling.
				SetState(State.Active, 0f);
				break;
		}
	}

	void OnPopupOk() {
		switch (m_state) {
			case State.ExitCheck:
				m_buttonRoot.SetActive(false);
				// ExitDecision, and so IsExit, follows after a wait of m_wipeInTime.
				SetNextState(State.ExitDecision, m_wipeInTime);
				break;
		}
	}

	enum State {
		None,

		Idle,
		Delay,

		Active,

		ExitCheck,

		ContinueDecision,
		ExitDecision
	}
}
