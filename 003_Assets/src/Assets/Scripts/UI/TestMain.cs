/*
 * Test harness for the battle UI: it wires up several battle UI objects and drives them from
 * on-screen debug buttons instead of real game logic. Start looks up the player UI in the scene,
 * builds the other UI objects with null arguments and subscribes this class's callbacks to their
 * events. Update passes each frame on to the negotiation, item-use and menu popups. OnGUI draws
 * IMGUI buttons that call tutorial and negotiation methods and raise or lower m_Value, and
 * OnClickUINegotiation reads m_Value to decide whether a negotiation is won. Update and OnGUI use
 * the fields that Start assigns.
 */
using UnityEngine;

public class TestMain : MonoBehaviour {
	UIBattlePlayer m_UIPlayer;		// プレイヤーアクション
	UIBattleNegotiation m_UINegotiation;
	UIBattleSceneMask m_UISceneMask;	// シーンマスク
	UIBattleItemUsePopup m_UIItemUsePopup;	// アイテム使用ポップアップ
	UIBattleMenuPopup m_UIMenuPopup;		// メニューポップアップ
	UIBattleTutorial m_UITutorial;

	/// <summary>
	/// Test value that the Life buttons keep within -1 to 10; any value of 0 or more makes
	/// negotiations count as won.
	/// </summary>
	float m_Value = 1.0f;
	
	void Start()
	{
		// GameObject.Find takes a hierarchy path, and if nothing matches it returns null, so the
		// GetComponent call would throw.
		m_UIPlayer = GameObject.Find("UIRoot/UiBattle_Player").GetComponent<UIBattlePlayer>();
		m_UIPlayer.ButtonClickHandler += OnClickUIPlayer;
		
		m_UINegotiation = new UIBattleNegotiation(null);
		m_UINegotiation.UIActive= false;
		m_UINegotiation.ButtonClickHandler += OnClickUINegotiation;
		m_UINegotiation.EndDispResultHandler += EndDispNegoResult;
		// シーンマスク
		m_UISceneMask = new UIBattleSceneMask(null);
		// アイテム使用ポップアップ
		m_UIItemUsePopup = new UIBattleItemUsePopup(null, null);
		m_UIItemUsePopup.ButtonClickHandler += OnClickUIItemUsePopup;
		// メニューポップアップ
		m_UIMenuPopup = new UIBattleMenuPopup(null, null);

		//　チュートリアル
		m_UITutorial = new UIBattleTutorial(null);
	}

	void Update()
	{
		// These per-frame updates run only through this MonoBehaviour, because the UI objects are
		// plain instances created in Start.
		m_UINegotiation.Update();
		m_UIItemUsePopup.Update();
		
		// メニュー
		m_UIMenuPopup.UpdateMenuPopup();
		// IsBack is checked after UpdateMenuPopup in the same frame, so a back request closes the
		// menu on the frame it is detected.
		if( m_UIMenuPopup.IsBack() ) {
			m_UIMenuPopup.Close();
		}
	}
	

	void SetupBlowGauge() {
	}
	void FinishBlowGauge() {
	}

// ----
	

	/// <summary>
	/// プレイヤーボタンクリック時コールバック
	/// </summary>
	/// <param name="i_Button">ボタンタイプ</param>
	void OnClickUIPlayer(UIBattlePlayer.eButton i_Button)
	{
		switch( i_Button ){
		case UIBattlePlayer.eButton.EVADE:
			break;
		case UIBattlePlayer.eButton.NEGOTIATION_ON:
			break;
		case UIBattlePlayer.eButton.NEGOTIATION_OFF:
			break;
		case UIBattlePlayer.eButton.PARALYZER:
			break;
		case UIBattlePlayer.eButton.ELIMINATOR:
			break;
		case UIBattlePlayer.eButton.DECOMPOSER:
			break;
			
		}
	}
	/// <summary>
	/// 戦闘ボタンクリック時コールバック
	/// </summary>
	/// <param name="i_Button">ボタンタイプ</param>
	void OnClickUIFighting(UIBattleFighting.eButton i_Button , BlowGaugeOther.eGaugeType type)
	{
		switch( i_Button ) {
		case UIBattleFighting.eButton.ATTACK :
			break;
		}
	}

	/// <summary>
	/// 交渉ボタンクリック時コールバック
	/// </summary>
	/// <param name="i_Button">ボタンタイプ</param>
	void OnClickUINegotiation(UIBattleNegotiation.eButton i_Button)
	{
		// Clicks that arrive while IsPush is true are dropped, so a press cannot be handled while
		// an earlier one is still being processed.
		if( m_UINegotiation.IsPush ) { 
			return;
		}
		// The win flag comes from the sign of m_Value: 0.0 gives true and -0.01 gives false.
		bool isWin = (0.0f <= m_Value) ? true : false;
		switch( i_Button ) {
		// STOP ignores the win flag, while the three negotiation types each pass it on with their
		// own type.
		case UIBattleNegotiation.eButton.STOP :
			m_UINegotiation.PushStop();
			break;
		case UIBattleNegotiation.eButton.WARNING :
			m_UINegotiation.PushNegotiation( UIBattleNegotiation.eNegotiationType.WARNING , isWin );
			break;
		case UIBattleNegotiation.eButton.REPROACH :
			m_UINegotiation.PushNegotiation( UIBattleNegotiation.eNegotiationType.REPROACH , isWin );
			break;
		case UIBattleNegotiation.eButton.CONVICTION :
			m_UINegotiation.PushNegotiation( UIBattleNegotiation.eNegotiationType.CONVICTION , isWin );
			break;
		}
	}
	/// <summary>
	/// Subscribed to EndDispResultHandler in Start, so the negotiation ends once its result display
	/// reports that it has finished.
	/// </summary>
	void EndDispNegoResult() {
		m_UINegotiation.EndNegotiation();
	}
	/// <summary>
	/// アイテム使用ポップアップクリック時コールバック
	/// </summary>
	/// <param name="i_Button">ボタンタイプ</param>
	void OnClickUIItemUsePopup(UIBattleItemUsePopup.eButton i_Button)
	{
		// Each group of close, yes and no buttons leads to the close call for its own popup stage;
		// the buy-check buttons are matched but change nothing.
		switch( i_Button ) {
		case UIBattleItemUsePopup.eButton.USE_CHECK_CLOSE :
		case UIBattleItemUsePopup.eButton.USE_CHECK_YES :
		case UIBattleItemUsePopup.eButton.USE_CHECK_NO :
			m_UIItemUsePopup.CloseUseCheck();
			break;
		case UIBattleItemUsePopup.eButton.BUY_CHECK_CLOSE :
		case UIBattleItemUsePopup.eButton.BUY_CHECK_YES :
		case UIBattleItemUsePopup.eButton.BUY_CHECK_NO :
			break;
		case UIBattleItemUsePopup.eButton.USE_CLOSE :
		case UIBattleItemUsePopup.eButton.USE_YES :
		case UIBattleItemUsePopup.eButton.USE_NO :
			m_UIItemUsePopup.CloseUse();
			break;
		case UIBattleItemUsePopup.eButton.BUY_CLOSE :
		case UIBattleItemUsePopup.eButton.BUY_YES :
		case UIBattleItemUsePopup.eButton.BUY_NO :
			m_UIItemUsePopup.CloseBuy();
			break;
		case UIBattleItemUsePopup.eButton.RESULT_1_CLOSE :
		case UIBattleItemUsePopup.eButton.RESULT_1_OK :
			m_UIItemUsePopup.CloseResult1();
			break;
		case UIBattleItemUsePopup.eButton.RESULT_2_CLOSE :
		case UIBattleItemUsePopup.eButton.RESULT_2_OK :
			m_UIItemUsePopup.CloseResult2();
			break;
		case UIBattleItemUsePopup.eButton.AGE_CHECK_CLOSE :
		case UIBattleItemUsePopup.eButton.AGE_CHECK_1 :
		case UIBattleItemUsePopup.eButton.AGE_CHECK_2 :
		case UIBattleItemUsePopup.eButton.AGE_CHECK_3 :
		case UIBattleItemUsePopup.eButton.AGE_CHECK_4 :
			m_UIItemUsePopup.CloseAgeCheck();
			break;
		}
	}
	// テスト
	void OnGUI()
	{
		// IN shows a tutorial message and turns on the mask for DOMINATOR_BTN.
		if( GUI.Button(new Rect(10, 0, 80, 30), "IN") ) {
			m_UITutorial.StartMessage("チュートリアル");
			
			m_UITutorial.DispMask(UIBattleTutorial.eGameObject.DOMINATOR_BTN , true);   
		}
		if( GUI.Button(new Rect(10, 35, 80, 30), "OUT SUC"))
		{
			// Changes the text, then moves the mask from DOMINATOR_BTN to LIFE_GAUGE.
			m_UITutorial.SetText("ネクストテキスト");


			m_UITutorial.DispMask(UIBattleTutorial.eGameObject.DOMINATOR_BTN , false);  
			m_UITutorial.DispMask(UIBattleTutorial.eGameObject.LIFE_GAUGE , true);  
		}
		
		// 交渉入る
		if( GUI.Button(new Rect(10, 70, 80, 30), "NEGO START") )
		{
			// The success ratio, effect level and risk level are set for each of the three types
			// before StartNegotiation is called.
			m_UINegotiation.SetSuccessRatio(
				UIBattleNegotiation.eNegotiationType.CONVICTION
				, 98.7f
			);
			m_UINegotiation.SetSuccessRatio(
				UIBattleNegotiation.eNegotiationType.REPROACH
				, 12.3f
			);
			m_UINegotiation.SetSuccessRatio(
				UIBattleNegotiation.eNegotiationType.WARNING
				, 50.6f
			);

			m_UINegotiation.SetEffectLevel(
				UIBattleNegotiation.eNegotiationType.CONVICTION
				, 0
			);
			m_UINegotiation.SetEffectLevel(
				UIBattleNegotiation.eNegotiationType.REPROACH
				, 4
			);
			m_UINegotiation.SetEffectLevel(
				UIBattleNegotiation.eNegotiationType.WARNING
				, 2
			);

			m_UINegotiation.SetRiskLevel(
				UIBattleNegotiation.eNegotiationType.CONVICTION
				, 0
			);
			m_UINegotiation.SetRiskLevel(
				UIBattleNegotiation.eNegotiationType.REPROACH
				, 4
			);
			m_UINegotiation.SetRiskLevel(
				UIBattleNegotiation.eNegotiationType.WARNING
				, 2
			);
			m_UINegotiation.StartNegotiation();
		}

		if( GUI.Button(new Rect(100, 0, 80, 30), "support") )
		{
		}

		if( GUI.Button(new Rect(100, 35, 80, 30), "in") )
		{
			m_UITutorial.DispTouchIcon(Vector3.zero);
		}

		if( GUI.Button(new Rect(100, 70, 80, 30), "in R") )
		{
			m_UITutorial.DispTouchIconRight(Vector3.zero);
		}
			
		if( GUI.Button(new Rect(100, 105, 80, 30), "out") )
		{
			m_UITutorial.HideTouchIcon();
		}
		
		// RepeatButton returns true on every OnGUI call while it is held, so m_Value changes by
		// 0.01 per call; at 10.0, adding gives 10.01, which the clamp brings back to 10.
		if( GUI.RepeatButton(new Rect(190, 0, 80, 30), "Life +") )
		{
			m_Value += 0.01f;
			m_Value = Mathf.Clamp(m_Value, -1, 10);
		}
		if( GUI.RepeatButton(new Rect(190, 35, 80, 30), "Life -") )
		{
			m_Value -= 0.01f;
			m_Value = Mathf.Clamp(m_Value, -1, 10);
		}
		// Debug readouts of m_Value, the player message-window flag and whether the scene mask is
		// playing.
		GUI.Label(new Rect(190, 70, 80, 30), m_Value.ToString());
		GUI.Label(new Rect(190, 90, 80, 30), m_UIPlayer.IsDispMessageWindow().ToString());
		GUI.Label(new Rect(190, 110, 80, 30), m_UISceneMask.IsPlaying().ToString());
	}
}
