/*
 * Runs the in-battle menu popup: a main menu, a panel of BGM, SE and voice toggles, and a nested
 * retire-confirmation window. The constructor finds every button by path under the root, sets up
 * three popup-window animators, syncs the toggles with the current mute state and hides
 * everything. A caller opens the menu, then polls UpdateMenuPopup, IsBack and IsRetire each frame.
 * Clicks are consumed by resetting the button state, so each click is reported once. Hiding waits
 * for the close-animation callbacks rather than happening in Close.
 */
using UnityEngine;
using Evac_SoundDefine;
using TELMERIO_PopupWindow = PSY_PopupWindow;

/// <summary>
/// バトルMenuポップアップ.
/// </summary>
public class UIBattleMenuPopup
{
	/// <summary>
	/// Each value indexes both m_Buttons and BUTTONS_OBJ_PATH, so the enum order and the path order
	/// must stay in step; MAX sizes the button array and bounds every loop over it.
	/// </summary>
	public enum eButton
	{
		MENU_CLOSE = 0,
		MISSION_YES,					// あきらめるYES
		BGM_OFF,						// BGM OFF
		BGM_ON,						    // BGM ON
		SE_OFF,							// SE OFF
		SE_ON,							// SE ON
		VOICE_OFF,						// 音声 OFF
		VOICE_ON,						// 音声 ON
		BGM_OFF_SEL,					// BGM OFF_SEL
		BGM_ON_SEL,						// BGM ON_SEL
		SE_OFF_SEL,						// SE OFF_SEL
		SE_ON_SEL,						// SE ON_SEL
		VOICE_OFF_SEL,					// 音声 OFF_SEL
		VOICE_ON_SEL,					// 音声 ON_SEL
		MISSION_CLOSE_M,				// あきらめるポップアップバツボタン
		MISSION_NO_M,					// あきらめるポップアップNOボタン
		MISSION_YES_M,					// あきらめるポップアップYESボタン

		MAX
	}

	// 各ボタン情報
	private static readonly string ROOT_MENU_POPUP = "UIRoot/UiBattle_Window/MenuPopup";
	/// <summary>
	/// Relative to m_Root, as is ROOT_BG_MISSION; only the plain ROOT_MENU_POPUP and ROOT_BG are
	/// looked up globally, and only when the constructor gets no object for them.
	/// </summary>
	private static readonly string ROOT_MENU_POPUP_MISSION = "MainObject01Re";
	private static readonly string ROOT_BG = "UIRoot/UiBattle_Window/CommonBlackBG";
	private static readonly string ROOT_BG_MISSION = "MainObject01Re/CommonBlackBG";
	/// <summary>
	/// Paths are relative to m_Root, and entry i belongs to eButton i. Setting_O and Setting_I hold
	/// the plain and _SEL variants of the six sound buttons.
	/// </summary>
	private static readonly string[] BUTTONS_OBJ_PATH = 
	{ 
		"MainObject01/Button08A_btn", // MENU_CLOSE
		"MainObject01/Button02A_btn",	// MENU_RETIRE
		"MainObject02/Setting_O/Button04A01_btn",
		"MainObject02/Setting_O/Button04A02_btn",
		"MainObject02/Setting_O/Button04A03_btn",
		"MainObject02/Setting_O/Button04A04_btn",
		"MainObject02/Setting_O/Button04A05_btn",
		"MainObject02/Setting_O/Button04A06_btn",
		"MainObject02/Setting_I/Button04A01_btn",
		"MainObject02/Setting_I/Button04A02_btn",
		"MainObject02/Setting_I/Button04A03_btn",
		"MainObject02/Setting_I/Button04A04_btn",
		"MainObject02/Setting_I/Button04A05_btn",
		"MainObject02/Setting_I/Button04A06_btn",
		"MainObject01Re/MainObject/Button08A_btn",
		"MainObject01Re/MainObject/Button03A_btn",
		"MainObject01Re/MainObject/Button02A_btn"
	};



	private GameObject					m_Root = null;					//　メニューポップアップ
	/// <summary>
	/// Retire-confirmation window, a child of m_Root; it is shown and hidden separately from the
	/// main menu.
	/// </summary>
	private GameObject					m_RootMission = null;			//　メニューポップアップ・リトライミッション
	private CommonButton[]				m_Buttons = new CommonButton[(int)eButton.MAX];	// ボタン
	private CommonButton				m_Bg = null;					// 背景
	private CommonButton				m_BgMission = null;				// 背景
	/// <summary>
	/// Set by the confirmation YES button and consumed once by IsRetire.
	/// </summary>
	private bool						m_IsRetire = false;				// リタイア
	private bool						m_IsBack = false;				// 戻る

	//アニメーション--------------
	private TELMERIO_PopupWindow				m_PopupWindow1;
	/// <summary>
	/// Windows 1 and 2 animate the two halves of the main menu together and share the
	/// OnFinishedClose callback; the M window animates the confirmation window.
	/// </summary>
	private TELMERIO_PopupWindow				m_PopupWindow2;
	private TELMERIO_PopupWindow				m_PopupWindowM;
	//---------------------------

	private int m_Count = 0;		// はしたない…

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="i_root">I_root.</param>
	public UIBattleMenuPopup(GameObject i_root, GameObject i_root_bg)
	{

		m_Root = i_root;
		if (m_Root == null) {
			m_Root = GameObject.Find(ROOT_MENU_POPUP);
		}
		// FindChild on a missing path yields null, so the .gameObject or GetComponent call on that
		// result fails; the prefab must contain every path used here.
		m_RootMission = m_Root.transform.FindChild(ROOT_MENU_POPUP_MISSION).gameObject;
		
		for (int i = 0; i < (int)eButton.MAX; i++) {
			m_Buttons[i] = m_Root.transform.FindChild (BUTTONS_OBJ_PATH [i]).GetComponent<CommonButton>();
		}

		// 背景ボタン
		if (i_root_bg != null) {
			m_Bg = i_root_bg.GetComponent<CommonButton>(); // アタッチしているオブジェクトが未アクティブなのでfindできないので
		} else {
			m_Bg = GameObject.Find(ROOT_BG).GetComponent<CommonButton>();
		}
		m_BgMission = m_Root.transform.FindChild(ROOT_BG_MISSION).GetComponent<CommonButton>();

		// ポップアップウィンドウアニメーション
		m_PopupWindow1 = new TELMERIO_PopupWindow();
		m_PopupWindow1.Anime = m_Root.transform.FindChild("Frame16").animation;
		m_PopupWindow1.MainObject = m_Root.transform.FindChild("MainObject01").gameObject;
		m_PopupWindow1.OnFinishedClose += new System.Action(OnFinishedClose);
		m_PopupWindow1.Initialize();

		m_PopupWindow2 = new TELMERIO_PopupWindow();
		m_PopupWindow2.Anime = m_Root.transform.FindChild("Frame15").animation;
		m_PopupWindow2.MainObject = m_Root.transform.FindChild("MainObject02").gameObject;
		m_PopupWindow2.OnFinishedClose += new System.Action(OnFinishedClose);
		m_PopupWindow2.Initialize();

		m_PopupWindowM = new TELMERIO_PopupWindow();
		m_PopupWindowM.Anime = m_Root.transform.FindChild("MainObject01Re/Frame16").animation;
		m_PopupWindowM.MainObject = m_Root.transform.FindChild("MainObject01Re/MainObject").gameObject;
		m_PopupWindowM.OnFinishedClose += new System.Action(OnFinishedCloseMission);
		m_PopupWindowM.Initialize();

		// With no SoundManager, each channel is treated as unmuted, so its toggle shows the "on"
		// state.
		bool bgm = Singleton<SoundManager>.Instance != null ? Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.BGM) : false;
		bool se = Singleton<SoundManager>.Instance != null ? Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE) : false;
		bool voice = Singleton<SoundManager>.Instance != null ? Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.VOICE) : false;
		// i_SoundOn is false so that building the menu plays no click sound.
		ChangeButtonBgm(!bgm, false);
		ChangeButtonSe(!se, false);
		ChangeButtonVoice(!voice, false);

		// Everything starts hidden; Open shows the root and background, and OpenMissionWindow
		// shows the confirmation parts.
		m_Root.SetActive (false);
		m_RootMission.SetActive(false);
		m_Bg.gameObject.SetActive(false);
		m_BgMission.gameObject.SetActive(false);
	}

	/// <summary>
	/// メニュー更新.
	/// </summary>
	public void UpdateMenuPopup()
	{
		if (IsOpen() == false) {
			return;
		}

		// The loop starts at 1 because MENU_CLOSE is reported through IsClickCloseMenuButton, not
		// ButtonAction. A null entry ends the whole method, which also skips the
		// mission-background check below.
		for (int i = 1; i < (int)eButton.MAX; i++) {
			CommonButton button = m_Buttons [i];
			if (button == null) {
				return;
			}

			if (button.IsClick) {
				button.ResetState ();
				ButtonAction ((eButton)i);
			}
		}

		// ミッション背景クリック
		if (m_BgMission.IsClick) {
			m_BgMission.ResetState ();
			CloseMissionWindow ();
		}
	}

	/// <summary>
	/// ボタンのアクション.
	/// </summary>
	/// <param name="i_Button">I_button.</param>
	private void ButtonAction(eButton i_Button)
	{
		switch (i_Button) {
		// MISSION_YES is the main menu's retire button. It only opens the confirmation window, and
		// the retire flag is set only by MISSION_YES_M.
		case eButton.MISSION_YES:
			OpenMissionWindow ();
			break;
		case eButton.BGM_OFF:
			ChangeButtonBgm (false);
			break;
		case eButton.BGM_ON:
			ChangeButtonBgm (true);
			break;
		case eButton.SE_OFF:
			ChangeButtonSe (false);
			break;
		case eButton.SE_ON:
			ChangeButtonSe (true);
			break;
		case eButton.VOICE_OFF:
			ChangeButtonVoice (false);
			break;
		case eButton.VOICE_ON:
			ChangeButtonVoice (true);
			break;
		// The _SEL variants call the same toggle as their plain partners, so either visible button
		// of a pair switches the channel.
		case eButton.BGM_OFF_SEL:
			ChangeButtonBgm (false);
			break;
		case eButton.BGM_ON_SEL:
			ChangeButtonBgm (true);
			break;
		case eButton.SE_OFF_SEL:
			ChangeButtonSe (false);
			break;
		case eButton.SE_ON_SEL:
			ChangeButtonSe (true);
			break;
		case eButton.VOICE_OFF_SEL:
			ChangeButtonVoice (false);
			break;
		case eButton.VOICE_ON_SEL:
			ChangeButtonVoice (true);
			break;
			
		case eButton.MISSION_CLOSE_M:
			CloseMissionWindow ();
			break;
		case eButton.MISSION_NO_M:
			CloseMissionWindow ();
			break;
		case eButton.MISSION_YES_M:
			// Only the flag is set here; the caller sees it through IsRetire.
			m_IsRetire = true;
			if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE))
			{
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
			}
			break;
		}
	}

	/// <summary>
	/// メニューを閉じる
	/// </summary>
	/// <returns><c>true</c>, if click close menu button was ised, <c>false</c> otherwise.</returns>
	public bool IsClickCloseMenuButton()
	{
		if (m_Buttons == null || m_Buttons.Length <= 0)
		{
			return false;
		}

		if (!IsOpen())
		{
			return false;
		}
		
		// A click on the background counts as a close. Both states are reset even if only one was
		// clicked, so a later call returns false until a new click.
		bool isClick = m_Buttons[(int)eButton.MENU_CLOSE].IsClick || m_Bg.IsClick;
		if (isClick)
		{
			m_Buttons[(int)eButton.MENU_CLOSE].ResetState();
			m_Bg.ResetState();
		}
		
		return isClick;
	}

	/// <summary>
	/// オープンしているかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
	public bool IsOpen()
	{
		if (m_Root == null) {
			return false;
		}

		// activeSelf of the root is the single open flag. It stays true during the close animation
		// until OnFinishedClose hides the root.
		return m_Root.activeSelf;
	}

	/// <summary>
	/// オープン
	/// </summary>
	public void Open()
	{
		if (m_Root == null) {
			return;
		}

		if (IsOpen()) {
			return;
		}

		m_Root.SetActive (true);
		// The background is tied to the close button object; IsClickCloseMenuButton also treats
		// background clicks as a close.
		m_Bg.SetTweenTarget (m_Buttons [(int)eButton.MENU_CLOSE].gameObject);
		m_Bg.gameObject.SetActive (true);
		
		// Both halves open together, so both fire OnFinishedClose when closed, which is why
		// m_Count is reset here.
		m_PopupWindow1.Open();
		m_PopupWindow2.Open();

		//バグ用
		m_Count = 0;
		
		//効果音
		if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE)) {
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[5]);
		}
	}

	/// <summary>
	/// クローズ.
	/// </summary>
	public void Close()
	{
		if (m_Root == null) {
			return;
		}

		if (!IsOpen()) {
			return;
		}

		//効果音
		if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE)) {
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
		}
		
		// Only the close animations start here. The root stays active, and IsOpen stays true,
		// until both finish.
		m_PopupWindow1.Close();
		m_PopupWindow2.Close();
	}

	/// <summary>
	/// 戻る.
	/// </summary>
	/// <returns><c>true</c>, if back was ised, <c>false</c> otherwise.</returns>
	public bool IsBack()
	{
		// This consumes the close click through IsClickCloseMenuButton, so it should be polled
		// once per frame by one caller.
		return IsClickCloseMenuButton() || m_IsBack;
	}

	/// <summary>
	/// リタイア.
	/// </summary>
	/// <returns><c>true</c>, if retire was ised, <c>false</c> otherwise.</returns>
	public bool IsRetire()
	{
		// The result is one-shot: the first call after YES returns true and clears the flag.
		// Before that it disables every button collider and both backgrounds, so no further input
		// reaches the menu.
		if (m_IsRetire) {
			for( int button_count = 0 ; button_count < (int)eButton.MAX ; ++ button_count ){
				m_Buttons[button_count].SetValidCollider(false);
			}
			m_Bg.SetValidCollider( false );
			m_BgMission.SetValidCollider( false );
			m_IsRetire = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// あきらめるポップアップオープン
	/// </summary>
	private void OpenMissionWindow()
	{
		// This guard stops a repeated click from replaying the sound or restarting the open
		// animation.
		if (m_RootMission.activeSelf) {
			return;
		}
		if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE)) {
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[4]);
		}

		m_RootMission.SetActive(true);
		m_BgMission.gameObject.SetActive (true);
		m_PopupWindowM.Open ();
	}

	/// <summary>
	/// あきらめるポップアップクローズ
	/// </summary>
	private void CloseMissionWindow()
	{
		if (!m_RootMission.activeSelf) {
			return;
		}

		//効果音
		if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE)) {
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[3]);
		}

		// The window stays active until OnFinishedCloseMission runs, so a click during the
		// animation still passes the guard above.
		m_PopupWindowM.Close ();
	}

	/// <summary>
	/// ボタンをBGMのオン・オフで変更
	/// </summary>
	/// <param name="i_On">If set to <c>true</c> i_ on.</param>
	private void ChangeButtonBgm(bool i_On, bool i_SoundOn = true)
	{
		// The click sound plays before the change and depends only on SE mute, which this method
		// does not touch.
		if (i_SoundOn)
		{
			if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE))
			{
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
			}
		}

		//　ボタンのON/OFF
		if (i_On)
		{
			// Turning BGM on hides BGM_ON and BGM_OFF_SEL and shows BGM_OFF and BGM_ON_SEL. Off
			// shows the other two. So each group shows the button that would switch to the other
			// state.
			m_Buttons[(int)eButton.BGM_ON].gameObject.SetActive(false);
			m_Buttons[(int)eButton.BGM_OFF].gameObject.SetActive(true);
			m_Buttons[(int)eButton.BGM_ON_SEL].gameObject.SetActive(true);
			m_Buttons[(int)eButton.BGM_OFF_SEL].gameObject.SetActive(false);
		}else{
			m_Buttons[(int)eButton.BGM_ON].gameObject.SetActive(true);
			m_Buttons[(int)eButton.BGM_OFF].gameObject.SetActive(false);
			m_Buttons[(int)eButton.BGM_ON_SEL].gameObject.SetActive(false);
			m_Buttons[(int)eButton.BGM_OFF_SEL].gameObject.SetActive(true);
		}

		if (Singleton<SoundManager>.Instance != null) {
			// Mute and battle-audio volume are set as a pair: on gives unmuted and volume 1.0, off
			// gives muted and 0.0.
			Singleton<SoundManager>.Instance.SetMute(!i_On, SOUND_TYPE.BGM);
			BCR_TPS_Audio.Instance.SetVolume( BattleSoundDefine.Type.Name[(int)BattleSoundDefine.WWICE_BATTLE_SOUND.BGM], i_On ? (float)1.0f : (float)0.0f);

		}
	}

	/// <summary>
	/// ボタンをSEのオン・オフで変更
	/// </summary>
	/// <param name="i_On">If set to <c>true</c> i_ on.</param>
	private void ChangeButtonSe(bool i_On, bool i_SoundOn = true)
	{
		if (i_On)
		{
			m_Buttons[(int)eButton.SE_ON].gameObject.SetActive(false);
			m_Buttons[(int)eButton.SE_OFF].gameObject.SetActive(true);
			m_Buttons[(int)eButton.SE_ON_SEL].gameObject.SetActive(true);
			m_Buttons[(int)eButton.SE_OFF_SEL].gameObject.SetActive(false);
		}else{
			m_Buttons[(int)eButton.SE_ON].gameObject.SetActive(true);
			m_Buttons[(int)eButton.SE_OFF].gameObject.SetActive(false);
			m_Buttons[(int)eButton.SE_ON_SEL].gameObject.SetActive(false);
			m_Buttons[(int)eButton.SE_OFF_SEL].gameObject.SetActive(true);
		}

		if (Singleton<SoundManager>.Instance != null) {
			Singleton<SoundManager>.Instance.SetMute(!i_On, SOUND_TYPE.SE);
			BCR_TPS_Audio.Instance.SetVolume( BattleSoundDefine.Type.Name[(int)BattleSoundDefine.WWICE_BATTLE_SOUND.SE], i_On ? (float)1.0f : (float)0.0f);
		}

		// Unlike BGM and voice, the click plays after the mute change. Switching SE on is
		// therefore audible, and switching it off is silent.
		if (i_SoundOn)
		{
			if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE))
			{
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
			}
		}
	}

	/// <summary>
	/// ボタンを音声のオン・オフで変更
	/// </summary>
	/// <param name="i_On">If set to <c>true</c> i_ on.</param>
	private void ChangeButtonVoice(bool i_On, bool i_SoundOn = true)
	{
		if (i_SoundOn)
		{
			if (!Singleton<SoundManager>.Instance.IsMute(SOUND_TYPE.SE))
			{
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
			}
		}

		if (i_On)
		{
			m_Buttons[(int)eButton.VOICE_ON].gameObject.SetActive(false);
			m_Buttons[(int)eButton.VOICE_OFF].gameObject.SetActive(true);
			m_Buttons[(int)eButton.VOICE_ON_SEL].gameObject.SetActive(true);
			m_Buttons[(int)eButton.VOICE_OFF_SEL].gameObject.SetActive(false);
		}else{
			m_Buttons[(int)eButton.VOICE_ON].gameObject.SetActive(true);
			m_Buttons[(int)eButton.VOICE_OFF].gameObject.SetActive(false);
			m_Buttons[(int)eButton.VOICE_ON_SEL].gameObject.SetActive(false);
			m_Buttons[(int)eButton.VOICE_OFF_SEL].gameObject.SetActive(true);
		}

		if (Singleton<SoundManager>.Instance != null) {
			Singleton<SoundManager>.Instance.SetMute(!i_On, SOUND_TYPE.VOICE);
			BCR_TPS_Audio.Instance.SetVolume( BattleSoundDefine.Type.Name[(int)BattleSoundDefine.WWICE_BATTLE_SOUND.VOICE], i_On ? (float)1.0f : (float)0.0f);

		}
	}

	//--------------------------
	//　アニメーション
	//--------------------------
	private void OnFinishedClose()
	{
		// Windows 1 and 2 both call this. The first callback only counts, and the second hides the
		// root and background and resets the counter. With m_Count reset to 0 in Open, the menu
		// disappears only after both halves have finished closing.
		if (m_Count == 0) {
			m_Count++;
			return;
		}
		
		m_Root.SetActive (false);
		m_Bg.gameObject.SetActive(false);
		m_IsBack = false;
		m_Count = 0;
	}

	private void OnFinishedCloseMission()
	{
		// Hiding waits for the confirmation window's close animation, so the guards in
		// Open/CloseMissionWindow stay accurate during it.
		m_RootMission.SetActive (false);
		m_BgMission.gameObject.SetActive(false);
	}
	//--------------------------
}
