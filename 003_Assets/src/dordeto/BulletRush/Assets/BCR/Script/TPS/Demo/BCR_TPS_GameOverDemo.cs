/*
 * Drives the game-over screen. Play activates it, starts the wipe and game-over animations and
 * shows the continue and exit buttons. Update then runs a state machine whose changes can be
 * delayed: SetNextState stores a pending state and a delay, and Update applies the pending state
 * only after the delay has counted down, while SetState switches at once. CheckContinue compares
 * gold with the continue cost and opens a use or buy confirmation dialog, and the dialog's OK and
 * Cancel callbacks move the state on. Callers poll IsContinue and IsExit, and call Clear to hide
 * the screen and reset it.
 */
using UnityEngine;
using System;

[AddComponentMenu("BCR/TPS/TPS_GameOverDemo")]
public class BCR_TPS_GameOverDemo : MonoBehaviour {
	// Types

	/// <summary>
	/// ゲームエンドステート
	/// </summary>
	private enum State {
		None = 0,
		
		Idle,
		Active,
		ContinueDecision,
		ExitDecision,

		GoldUseCheck,
		GoldBuyCheck,
		GoldUse,
		GoldBuy,

		ExitCheck,
	}


	// Constants
	private const string CoinNameKey			= "_TXT_System_Coin_Android";


	// Variables
	public Camera					m_camera;					//!< デモ用のカメラ
	public GameObject				m_buttonRoot;				//!< ボタンの親
	public BCR_TPS_Animation		m_wipeAnimation;			//!< ワイプアニメーション
	public OBMEREX_UVFrameAnimation		m_wipeUVFrameAnimation;		//!< ワイプUVアニメーション
	public BCR_TPS_Animation		m_gameOverAnimation;		//!< ゲームオーバーアニメーション
	public AnimationClip			m_gameOverInAnimClip;		//!< ゲームオーバー・インアニメクリップ
	public AnimationClip			m_gameOverLoopAnimClip;		//!< ゲームオーバー・ループアニメクリップ
	public AnimationClip			m_gameOverOutAnimClip;		//!< ゲームオーバー・アウトアニメクリップ

	public BCR_TPS_UIButton			m_continueButton;			//!< コンティニューボタン
	public BCR_TPS_UIButton			m_exitButton;				//!< エグジットボタン

	public float					m_wipeInTime;				//!< ワイプインにかかる時間
	public float					m_wipeOutTime;				//!< ワイプアウトにかかる時間

	public BCR_TPS_UIContinuePopup	m_goldUseCheckPopupAsset;	//!< ゴールド使用チェックポップアップアセット
	public GameObject				m_goldBuyCheckPopupAsset;	//!< ゴールド購入チェックポップアップアセット
	public GameObject				m_exitCheckPopupAsset;		//!< イグジットチェックポップアップアセット

	private State					m_state;					//!< 現在のステート
	/// <summary>
	/// None means no state is pending.
	/// </summary>
	private State					m_nextState;				//!< 次ステートの予約
	/// <summary>
	/// While this is positive, Update does nothing else.
	/// </summary>
	private float					m_delayTimer;				//!< 遅延タイマー

	private BCR_TPS_UIButton[]		m_buttonArray;				//!< ボタン配列


	// MonoBehaviour implements
	private void Awake() {
		m_buttonArray = new BCR_TPS_UIButton[]{
			m_continueButton,
			m_exitButton
		};

		// The wipe's UV animation is timed with BCR_TPS_Time.GetRealDeltaTime.
		m_wipeUVFrameAnimation.OverrideDeltaTimeFunc( BCR_TPS_Time.GetRealDeltaTime );

		// The screen starts hidden and Idle until Play is called.
		m_state = State.Idle;
		m_nextState = State.None;
		m_buttonRoot.SetActive( false );
		gameObject.SetActive( false );
	}

	private void Start() {
	}

	private void Update() {
		//	遅延処理
		if( m_delayTimer > 0.0f ) {
			m_delayTimer -= BCR_TPS_Time.GetRealDeltaTime();
			return;
		}
		if( m_nextState != State.None ) {
			//	遅延完了に次ステートに移行する
			m_state = m_nextState;
			m_nextState = State.None;
		}

		switch( m_state ) {
		case State.Idle:
			break;

		case State.Active:
			// As written, reaching Active leads straight to Exit. Exit hides the buttons and
			// schedules ExitDecision after m_wipeOutTime.
			CheckExit();		//!< 仮デモ用・終わり
			break;

		case State.ContinueDecision:
			break;

		case State.ExitDecision:
			break;

		case State.GoldUseCheck:
			break;

		case State.GoldBuyCheck:
			break;

		case State.GoldUse:
			// Continue sets a delay, so later frames wait in the countdown instead of calling it
			// again.
			Continue();			//!< 仮デモ用・続く
			break;

		case State.GoldBuy:
			break;

		case State.ExitCheck:
			break;
		}
	}

	/// <summary>
	/// ステート設定
	/// </summary>
	/// <param name="a_state">次ステート</param>
	/// <param name="a_delayTime">遅延時間</param>
	private void SetState( State a_state, float a_delayTime ) {
		// Switches at once but still sets the delay. If a state is already pending in m_nextState,
		// it replaces this one when the delay ends.
		m_state = a_state;
		m_delayTimer = a_delayTime;
	}

	/// <summary>
	/// 次ステート設定
	/// </summary>
	/// <param name="a_state">次ステート</param>
	/// <param name="a_delayTime">遅延時間</param>
	private void SetNextState( State a_state, float a_delayTime ) {
		// m_state keeps its value until Update applies the pending state after the delay.
		m_nextState = a_state;
		m_delayTimer = a_delayTime;
	}

	/// <summary>
	/// コンティニューボタンイベント
	/// </summary>
	private void OnContinueButtonEvent( BCR_TPS_UIButton.Event a_event ) {
		// Only Decision events act; all other events are ignored.
		switch( a_event ) {
		case BCR_TPS_UIButton.Event.Decision:
			Continue();
			break;
		}
	}

	/// <summary>
	/// エグジットボタンイベント
	/// </summary>
	private void OnExitButtonEvent( BCR_TPS_UIButton.Event a_event ) {
		switch( a_event ) {
		case BCR_TPS_UIButton.Event.Decision:
			CheckExit();
			break;
		}
	}

	/// <summary>
	/// ダイアログ表示
	/// </summary>
	private void OpenYesNoDialog( string a_titleKey, GameObject a_content ) {
		// Both buttons route to OnPopupOk and OnPopupCancel, which choose what to do from m_state.
		// So callers set the state before opening the dialog.
		BCR_TPS_PopupWindow.Open(
			OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BD, a_titleKey ),
			a_content,
			OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.Menu, "_TXT_Menu_Yes" ),
			OnPopupOk,
			OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.Menu, "_TXT_Menu_No" ),
			OnPopupCancel
			);
	}

	/// <summary>
	/// ゴールド使用チェック表示
	/// </summary>
	private void CheckGoldUse() {
		// Set before the dialog opens, so the OK and Cancel callbacks can see it.
		SetState( State.GoldUseCheck, 0.0f );

		//	ゴールド使用ポップアップ
		GameObject popup = Instantiate( m_goldUseCheckPopupAsset.gameObject ) as GameObject;
		BCR_TPS_UIContinuePopup popupScript = popup.GetComponent< BCR_TPS_UIContinuePopup >();
		// If the popup has no such component, the dialog still opens with the popup as it is.
		if( popupScript != null ) {
			string message = OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BD, "_TXT_BD_Continue_2" );
			int cost = BCR_TPS_Manager.Instance.GetGameContinueCost();
			int gold = BCR_TPS_Manager.Instance.GetUserGold();
			popupScript.SetMessage( message );
			popupScript.SetNowGold( gold );
			// For example, 120 gold and a cost of 50 shows 70. CheckContinue only calls this when
			// gold is at least the cost.
			popupScript.SetAfterGold( gold - cost );
		}

		//	ゴールド使用ダイアログ開く
		OpenYesNoDialog( "_TXT_BD_Continue_Title", popup );
	}

	/// <summary>
	/// ゴールド購入チェック表示
	/// </summary>
	private void CheckGoldBuy() {
		SetState( State.GoldBuyCheck, 0.0f );

		//	ゴールド購入ポップアップ
		GameObject popup = Instantiate( m_goldBuyCheckPopupAsset ) as GameObject;

		//	ゴールド購入メッセージ
		UILabel sub = popup.transform.Find( "Sub" ).GetComponent< UILabel >();
		string coinName = OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.System, CoinNameKey );
		string message = OBMEREX_SingletonMonoBehaviour< BCR_ParamMessageManager >.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BD, "_TXT_BD_Continue_5" );
		// Fills the [Price] and [CoinName] placeholders in the message with the continue cost and
		// the coin name.
		message = message.Replace( "[Price]", BCR_TPS_Manager.Instance.GetGameContinueCost().ToString() );
		message = message.Replace( "[CoinName]", coinName );
		sub.text = message;
		
		//	ゴールド購入ダイアログ開く
		OpenYesNoDialog( "_TXT_BD_Continue_Title", popup );
	}

	/// <summary>
	/// ポップアップでキャンセル
	/// </summary>
	private void OnPopupCancel() {
		// Cancel from any of the three check states returns to Active immediately. In any other
		// state it is ignored.
		switch( m_state ) {
		case State.GoldUseCheck:
		case State.GoldBuyCheck:
		case State.ExitCheck:
			SetState( State.Active, 0.0f );
			break;
		}
	}

	/// <summary>
	/// ポップアップで決定
	/// </summary>
	private void OnPopupOk() {
		// GoldUse makes Update call Continue, ExitCheck exits at once, and GoldBuy waits with no
		// action in Update.
		switch( m_state ) {
		case State.GoldUseCheck:
			SetState( State.GoldUse, 0.0f );
			break;

		case State.GoldBuyCheck:
			SetState( State.GoldBuy, 0.0f );
			break;

		case State.ExitCheck:
			Exit();
			break;
		}
	}

	/// <summary>
	/// ゴールドストア画面閉じるイベント
	/// </summary>
	private void OnCloseGoldStore() {
		//	再度チェック
		CheckContinue();
	}
	
	/// <summary>
	/// 続けるのを決定
	/// </summary>
	private void Continue() {
		// The wipe and the animations play in reverse, and IsContinue turns true only after
		// m_wipeOutTime has passed.
		WipeOut();
		SetNextState( State.ContinueDecision, m_wipeOutTime );
	}

	/// <summary>
	/// 終了するのを決定
	/// </summary>
	private void Exit() {
		// Unlike Continue, this only hides the buttons and starts no wipe, but ExitDecision still
		// waits m_wipeOutTime.
		m_buttonRoot.SetActive( false );
		SetNextState( State.ExitDecision, m_wipeOutTime );
	}

	/// <summary>
	/// コンティニューする前の確認
	/// </summary>
	private void CheckContinue() {
		//	ゴールドの状態をチェック
		int cost = BCR_TPS_Manager.Instance.GetGameContinueCost();
		int gold = BCR_TPS_Manager.Instance.GetUserGold();
		// Equal amounts count as enough: 50 gold with a cost of 50 goes to the use check.
		if( gold >= cost ) {
			CheckGoldUse();
		} else {
			CheckGoldBuy();
		}
	}

	/// <summary>
	/// ゲームを終わるかチェックする
	/// </summary>
	private void CheckExit() {
		Exit();
	}
	
	/// <summary>
	/// ゲームオーバー演出開始
	/// </summary>
	public void Play() {
		// The object is activated before any animation starts.
		gameObject.SetActive( true );
		m_buttonRoot.SetActive( true );
		m_continueButton.SetEventCallback( OnContinueButtonEvent );
		m_exitButton.SetEventCallback( OnExitButtonEvent );
		m_wipeAnimation.Play();
		m_wipeUVFrameAnimation.Play();
		m_gameOverAnimation.Play( m_gameOverInAnimClip.name );
		// The loop clip is queued to start after the in clip ends.
		m_gameOverAnimation.PlayQueued( m_gameOverLoopAnimClip.name );
		m_continueButton.Enter();
		m_exitButton.Enter();
		// Active is applied only after m_wipeInTime.
		SetNextState( State.Active, m_wipeInTime );
	}

	/// <summary>
	/// ゲームオーバー演出終了
	/// </summary>
	public void Clear() {
		m_buttonRoot.SetActive( false );
		gameObject.SetActive( false );
		// Returns to Idle at once, with no delay.
		SetState( State.Idle, 0.0f );
	}

	/// <summary>
	/// 継続を選択したか
	/// </summary>
	/// <returns>継続を選択したなら真、そうでないなら偽</returns>
	public bool IsContinue() {
		// Turns true only after Update has applied the pending ContinueDecision.
		return (m_state == State.ContinueDecision);
	}

	/// <summary>
	/// 終了を選択したか
	/// </summary>
	/// <returns>終了を選択したなら真、そうでないなら偽</returns>
	public bool IsExit() {
		return (m_state == State.ExitDecision);
	}

	/// <summary>
	/// ワイプアウト演出開始
	/// </summary>
	private void WipeOut() {
		m_wipeAnimation.PlayReverse();
		m_wipeUVFrameAnimation.PlayReverse();
		m_gameOverAnimation.Play( m_gameOverOutAnimClip.name );
		m_buttonRoot.SetActive( false );
	}
}
