/*
 * Debug harness that drives a UIBattleItemUsePopup from a grid of OnGUI buttons. Each eState gets
 * one button, which shows whether that popup screen is open and toggles it when clicked. Start
 * builds the popup and hooks its click event, and Update forwards each frame to the popup. On
 * every pass, OnGUI reads the state through IsActive and changes it through SetActive.
 */
using UnityEngine;

public class TestBelrilix : MonoBehaviour
{
	/// <summary>
	/// Values index the button grid in OnGUI, and MAX is the count, so adding a state adds a
	/// button. NEGO and ATTACK have no case in IsActive or SetActive, so their buttons always read
	/// OFF and clicking them changes nothing.
	/// </summary>
	enum eState
	{
		NEGO,				// デバッグ用コマンドボタン
		ATTACK,				// デバッグ用コマンドボタン

		USE_CHECK,			// アイテム使用のチェック画面
		BUY_CHECK ,			// アイテム購入のチェック画面
		USE,				// アイテム使用中
		BUY,				// アイテム購入中
		RESULT_1,			// 使用した結果
		RESULT_2,			// 購入した結果
		AGE_CHECK,			// 年齢確認中
		
		MAX,
	}
	UIBattleItemUsePopup m_UIItemUsePopup;	// アイテム使用ポップアップ

	void Start()
	{
		// アイテム使用ポップアップ
		m_UIItemUsePopup = new UIBattleItemUsePopup(null, null);
		m_UIItemUsePopup.ButtonClickHandler += OnClickUIItemUsePopup;
	}

	void Update()
	{
		m_UIItemUsePopup.Update();
	}

// ----
	
	void OnGUI()
	{
		GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
		buttonStyle.fontSize = 10;

		float initX = 0;
		float initY = 0;
		float w = 100;
		float h = 20;
		int devideCount = 5;
		// Buttons fill columns of five: column i/5 and row i%5, so i=7 (RESULT_1) lands at x=100,
		// y=40.
		for( int i = 0; i < (int)eState.MAX ; i++ ) {
			bool isActive = IsActive((eState)i);

			// White text means the screen is open and red means closed. Hover and active copy the
			// same colour so it doesn't change under the pointer.
			buttonStyle.normal.textColor = isActive ? Color.white : Color.red;
			buttonStyle.hover.textColor = buttonStyle.normal.textColor;
			buttonStyle.active.textColor = buttonStyle.normal.textColor;

			if( GUI.Button(new Rect(initX + i /devideCount*w , initY + i%devideCount*h , w, h), ((eState)i).ToString() + (isActive ? " ON" : " OFF"), buttonStyle) )
			{
				SetActive((eState)i, !isActive);
			}
		}
	}
	bool IsActive(eState i_State)
	{
		switch( i_State ) {
		case eState.USE_CHECK : return m_UIItemUsePopup.IsOpenUseCheck();
		case eState.BUY_CHECK : return m_UIItemUsePopup.IsOpenBuyCheck();
		case eState.USE : return m_UIItemUsePopup.IsOpenUse();
		case eState.BUY : return m_UIItemUsePopup.IsOpenBuy();
		case eState.RESULT_1 : return m_UIItemUsePopup.IsOpenResult1();
		case eState.RESULT_2 : return m_UIItemUsePopup.IsOpenResult2();
		case eState.AGE_CHECK : return m_UIItemUsePopup.IsOpenAgeCheck();
		}
		// States with no case above, and MAX, count as closed.
		return false;
	}
	/// <summary>
	/// Opening passes fixed sample text and sprite names so each popup layout can be seen without
	/// game data. Closing calls the matching Close method.
	/// </summary>
	void SetActive(eState i_State, bool i_Active)
	{
		switch( i_State ) {
		case eState.USE_CHECK :
			if( i_Active ) {
				m_UIItemUsePopup.OpenUseCheck("使用確認テキスト" , "使用確認タイトル");
			}
			else {
				m_UIItemUsePopup.CloseUseCheck();
			}
			break;
		case eState.BUY_CHECK :
			if( i_Active ) {
				m_UIItemUsePopup.OpenBuyCheck("購入確認テキスト" , "購入確認タイトル");
			}
			else {
				m_UIItemUsePopup.CloseBuyCheck();
			}
			break;
		case eState.USE :
			if( i_Active ) {
				m_UIItemUsePopup.OpenUse ("使用テキスト", "使用タイトル", 78, 77, "個" , "ItemIconDominator@sprite" , "SprLabel_keitaidomideita@sprite");
			}
			else {
				m_UIItemUsePopup.CloseUse();
			}
			break;
		case eState.BUY :
			if( i_Active ) {
				m_UIItemUsePopup.OpenBuy ("購入テキスト", "購入タイトル", 45, 46, "個" , 100 , "ItemIconDominator@sprite" , "SprLabel_keitaidomideita@sprite");
			}
			else {
				m_UIItemUsePopup.CloseBuy();
			}
			break;
		case eState.RESULT_1 :
			if( i_Active ) {
				m_UIItemUsePopup.OpenResult1 ("結果1テキスト", "結果1タイトル", "所持数", 23, 22, "個" , "ItemIconDominator@sprite");
			}
			else {
				m_UIItemUsePopup.CloseResult1();
			}
			break;
		case eState.RESULT_2 :
			if( i_Active ) {
				m_UIItemUsePopup.OpenResult2 ("結果2テキスト", "結果2タイトル");
			}
			else {
				m_UIItemUsePopup.CloseResult2();
			}
			break;
		case eState.AGE_CHECK :
			if( i_Active ) {
				m_UIItemUsePopup.OpenAgeCheck("年齢確認テキスト" , "年齢確認タイトル");
			}
			else {
				m_UIItemUsePopup.CloseAgeCheck();
			}
			break;
		}
	}
	/// <summary>
	/// These callbacks are empty. Only OnClickUIItemUsePopup is subscribed, so clicks inside the
	/// popup change nothing here and a screen stays open until it is toggled off from the grid.
	/// </summary>
	void OnClickUIFighting(UIBattleFighting.eButton i_Button , BlowGaugeOther.eGaugeType type)
	{
	}
	void OnClickUINegotiation(UIBattleNegotiation.eButton i_Button)
	{
	}
	void OnClickUIItemUsePopup(UIBattleItemUsePopup.eButton i_Button)
	{
	}
}
