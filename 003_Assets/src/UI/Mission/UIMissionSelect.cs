/*
 * Drives the mission-selection page for one area. Initialize finds the fixed child widgets under
 * this object. Setup fills the area header and builds a vertical list of UIMissionSelectItem rows
 * by cloning the first row, and Update polls the back button and every row each frame. A row click
 * records SelectedMissionId and then opens one of three popups from serialized prefabs. Each popup
 * reads its mission through AreaData.GetMission(SelectedMissionId), so that id must be set before
 * a popup opens. Popup callbacks close windows, raise StartMissionHandler, or open character care
 * windows whose completion runs Setup again on every row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッション／エリア選択画面
/// </summary>
public class UIMissionSelect : GameMenuSecondaryPage {
	/// <summary>
	/// ボタンの種類
	/// </summary>
	public enum eButton {
		/// <summary>
		/// Values of this enum index m_Buttons and ButtonPath, so each value before MAX needs a
		/// path at the same position.
		/// </summary>
		BACK = 0,
		MAX
	}

	/// <summary>
	/// ゲームオブジェクトの種類
	/// </summary>
	public enum eGameObject {
		REWARD_LIST_PARTS = 0,
		MAX
	}

	/// <summary>
	/// ラベルの種類
	/// </summary>
	public enum eLabel {
		/// <summary>
		/// Labels are found in LabelPath order. The three CLEAR_ labels sit under RewardListParts,
		/// which SetClearSituationActive shows or hides as a whole.
		/// </summary>
		AREA_NAME = 0,	// エリア名
		AREA_STRESS,	// エリアのストレス平均値
		CLEAR_FAIL,		// 達成状況 -> 失敗
		CLEAR_NORMAL,	// 達成状況 -> 通常クリア
		CLEAR_BEST,		// 達成状況 -> ベストクリア
		MAX
	}

	// ボタン
	private CommonButton[] m_Buttons;
	// ラベル
	private UILabel[] m_Labels;
	// ゲームオブジェクト
	private GameObject[] m_GameObjects;

	// ゲームオブジェクトのパス
	private static readonly string[] GameObjectPath = {
		"MainObject/RewardListParts",
	};

	// ボタンのパス
	private static readonly string[] ButtonPath = {
		"MainObject/BACK_btn",
	};

	// ラベルのパス
	private static readonly string[] LabelPath = {
		"MainObject/SelectAreaName/AreaName_lbl",
		"MainObject/StressAverage/Integer_lbl",
		"MainObject/RewardListParts/RewardListParts01/Fail_lbl",
		"MainObject/RewardListParts/RewardListParts01/NormalClearNumber_lbl",
		"MainObject/RewardListParts/RewardListParts01/BestClearNumber_lbl",
	};

	// ミッションSelectのスクロールビュー
	private static readonly string SCROLL_VIEW_PATH = "MainObject/HeaderScroll08/HeaderScrollView";
	// ミッションSelectのアイテムベースパス
	private static readonly string SCROLL_OBJECT_PATH = "MainObject/HeaderScroll08/HeaderScrollView/MissionListTab";
	// スクロールビュー
	private UIScrollView m_ScrollView;
	// スクロールビューのアイテムリスト
	private List<UIMissionSelectItem> m_ScrollItemList = new List<UIMissionSelectItem>();

	// UI依存ポップアップウィンドウ
	[SerializeField]
	private GameObject missionCheckPrefab;
	[SerializeField]
	private GameObject orderCheckPrefab;
	[SerializeField]
	private GameObject puccOverPrefab;
	/// <summary>
	/// These hold the component of the most recently opened popup of each kind. Each open replaces
	/// the reference, and the close handlers use its Window.
	/// </summary>
	public UIMissionPUMissionCheck UIMissionPUMissionCheck { get; private set; }
	public UIMissionOrderCheck UIMissionOrderCheck { get; private set; }
	public UIMissionPUCCOver UIMissionPUCCOver { get; private set; }

	// エリアデータ
	public AreaData AreaData { get; set; }
	// 選択中のミッションID
	public int SelectedMissionId{get; set; }

	// ルートオブジェクト
	public GameObject RootObject { get; private set; }

	// 初期化完了フラグ
	public bool IsInitialize { get; private set; }

	// アクティブ状態の設定
	public bool Active {
		// RootObject is only assigned in Initialize, so this property needs Initialize to have
		// run.
		get {
			return this.RootObject.activeSelf;
		}

		set {
			this.RootObject.SetActive(value);
		}
	}

#region Events

	// 初期化完了時のハンドラ登録
	public event System.Action InitializedHandler;

	// ボタンクリック時のハンドラ登録
	public event System.Action<eButton> ButtonClickHandler;

	// ミッション決定
	public event System.Action<int> StartMissionHandler;

	// ドローン使用完了時のハンドラ登録
	public event System.Action UseDroneCompletedHandler;

#endregion

	#region Updates

	/// <summary>
	/// 更新
	/// </summary>
	new public void Update() {
		// Nothing has been looked up until Initialize runs, so polling is skipped until then.
		if( this.IsInitialize == false ) {
			return ;
		}
		for( int i = 0; i < (int)eButton.MAX; ++i ) {
			if( this.m_Buttons[ i ].IsClick == true ) {
				// The click is consumed with ResetState before the handler is notified, so one
				// click raises the event once rather than on every later frame.
				this.m_Buttons[ i ].ResetState();

				// ボタンのイベント通知
				if( this.ButtonClickHandler != null ) {
					this.ButtonClickHandler( (eButton)i );
				}
			}
		}

		//!< スクロールビューのアイテムの更新
		foreach(UIMissionSelectItem item in m_ScrollItemList){
			// Rows are plain objects, not components, so their click polling happens only through
			// this call.
			item.Update();
		}
	}

	#endregion

	#region 初期化処理

	/// <summary>
	/// 初期化
	/// </summary>
	override public IEnumerator Initialize() {
		// The flag is set before the lookups, so a second call returns at once without looking
		// anything up again.
		if( this.IsInitialize == true ) {
			yield break;
		}
		this.IsInitialize = true;

		// ルートオブジェクトの保持
		this.RootObject = this.gameObject;

		// ゲームオブジェクトの初期化
		this.m_GameObjects = new GameObject[(int)eGameObject.MAX];
		for( int i = 0; i < (int)eGameObject.MAX; ++i ) {
			// Every path in the path tables must exist under this object, because the found
			// Transform is used without a null check.
			this.m_GameObjects[ i ] = ( this.RootObject.transform.Find( GameObjectPath[ i ] ) as Transform ).gameObject;
		}

		// ボタンの初期化
		this.m_Buttons = new CommonButton[ (int)eButton.MAX ];
		for( int i = 0; i < (int)eButton.MAX; ++i ) {
			this.m_Buttons[ i ] = ( this.RootObject.transform.Find( ButtonPath[ i ] ) as Transform ).GetComponent< CommonButton >();
		}

		// ラベルの初期化
		this.m_Labels = new UILabel[ (int)eLabel.MAX ];
		for( int i = 0; i < (int)eLabel.MAX; ++i ) {
			this.m_Labels[ i ] = ( this.RootObject.transform.Find( LabelPath[ i ] ) as Transform ).GetComponent< UILabel >();
		}

		//!< スクロールビュービューの初期化
		this.m_ScrollView = ( this.RootObject.transform.Find( SCROLL_VIEW_PATH ) as Transform ).gameObject.GetComponent<UIScrollView>();
		this.m_ScrollView.ResetPosition();

		// 初期化完了を通知
		if( this.InitializedHandler != null ) {
			// The coroutine never yields, so all lookups and this notification finish during its
			// first step.
			this.InitializedHandler();
		}

		// This reset comes after InitializedHandler runs, so a value set inside that handler is
		// replaced by 0.
		this.SelectedMissionId = 0;
	}

	#endregion


	#region 表示の更新

	/// <summary>
	/// 全ての表示を更新
	/// </summary>
	/// <param name="i_StageData">ユーザーが存在するステージのデータ</param>
	/// <param name="i_AreaData">ユーザーが存在するエリアのデータ</param>
	public void Setup(StageData i_StageData, AreaData i_AreaData) {
		// Returns without changing anything when called before Initialize or with either argument
		// null.
		if( this.IsInitialize == false || i_StageData == null || i_AreaData == null ) {
			return ;
		}

		//!< エリア情報の設定
		this.AreaData = i_AreaData;

		//!< エリアのストレス平均値設定
		this.SetAreaStressAverage(i_StageData.AveAreaStress);

		//!< エリア名設定
		this.SetAreaName(this.AreaData.AreaName);

		// The clear-count panel is shown unless the area requires no fails, no normal clears and
		// no best clears. For example, requirements 0, 0, 1 keep it visible, while 0, 0, 0 hide it
		// and leave its labels unchanged.
		bool isActiveClearSituation = true;
		if(this.AreaData.RequiredFail == 0 && this.AreaData.RequiredNormalClear == 0 && this.AreaData.RequiredBestClear == 0){
			isActiveClearSituation = false;
		}

		this.SetClearSituationActive(isActiveClearSituation);

		if(isActiveClearSituation == true){
			this.SetClearSituation( UIMissionCommon.eClearSituation.FAIL, this.AreaData.FailNum, this.AreaData.RequiredFail );
			this.SetClearSituation( UIMissionCommon.eClearSituation.NORMAL, this.AreaData.NormalClearNum, this.AreaData.RequiredNormalClear );
			this.SetClearSituation( UIMissionCommon.eClearSituation.BEST, this.AreaData.BestClearNum, this.AreaData.RequiredBestClear );
		}

		List<MissionData> missionList = i_AreaData.GetSortedMissionList();

		// The first row is the row already placed in the scene. It is wrapped only once, renamed
		// with "_0", and then serves as the template cloned for every other row, so repeated Setup
		// calls reuse it.
		if(m_ScrollItemList.Count == 0){
			GameObject listItemBase = (this.RootObject.transform.Find( SCROLL_OBJECT_PATH ) as Transform ).gameObject;
			listItemBase.name = listItemBase.name + string.Format("_{0}", 0);
			m_ScrollItemList.Add(new UIMissionSelectItem(0, listItemBase));
			m_ScrollItemList[0].ButtonClickHandler += OnClickScrollItem;
		}

		//!< アイテムリストの更新を行う
		foreach(UIMissionSelectItem item in m_ScrollItemList){
			// 全部非表示にする
			item.Active = false;
		}

		//!< スクロールアイテム生成
		for(int i = 0; i < missionList.Count; i++){
			// Rows are only ever added. When the list is shorter than i + 1, a clone of row 0 is
			// made for index i. Rows left from a longer earlier list stay hidden by the pass
			// above, because only the first missionList.Count rows are shown again below.
			if(m_ScrollItemList.Count < i + 1){
				GameObject itemPrefab = m_ScrollItemList[0].RootObject;
				GameObject instObj  = GameObject.Instantiate(itemPrefab) as GameObject;
				// 親を設定
				instObj.transform.parent = itemPrefab.transform.parent;

				//!< アイテムの表示位置を相対座標で決める
				Vector3 pos = itemPrefab.transform.localPosition;
				// Clone i is placed ITEM_HEIGHT * i below the template, so i = 2 lands 308 units
				// lower, with the template's rotation and scale.
				pos.y -= ( UIMissionSelectItem.ITEM_HEIGHT * i);

				instObj.transform.localPosition = pos;
				instObj.transform.localRotation = itemPrefab.transform.localRotation;
				instObj.transform.localScale = itemPrefab.transform.localScale;

				// Unity names a clone after its source plus "(Clone)", so this suffix gives names
				// such as MissionListTab_0(Clone)_2.
				instObj.name = instObj.name + string.Format("_{0}", i);

				//!< アイテムの新規追加
				UIMissionSelectItem missionItem = new UIMissionSelectItem(i, instObj);
				missionItem.ButtonClickHandler += OnClickScrollItem;
				m_ScrollItemList.Add(missionItem);
			}

			m_ScrollItemList[i].Active = true;
		}

		// Called after the set of visible rows has changed, so the scroll view returns to its
		// start position with the new content.
		this.m_ScrollView.ResetPosition();

		int itemNum = 0;
		//!< リストの数字が表示される
		foreach(MissionData mission in missionList){
			// The loops above ensure at least missionList.Count rows exist, so row itemNum is
			// always present here.
			UIMissionSelectItem item = m_ScrollItemList[itemNum];

			//!< 表示設定
			item.Setup(mission);

			//!< 最後のアイテムはリンクラインを消している
			if(itemNum + 1 == missionList.Count){
				// Only the last row hides its link line. With 3 missions, rows 0 and 1 show it and
				// row 2 does not.
				item.ActiveLinkLine = false;
			}else{
				item.ActiveLinkLine = true;
			}

			itemNum++;
		}
	}

	/// <summary>
	/// スクロールビューのアイテムがクリックされた
	/// </summary>
	private void OnClickScrollItem(UIMissionSelectItem i_Item,UIMissionSelectItem.eButton i_Button){
		// The id is taken from the clicked row's mission before branching, because every popup
		// below looks up its mission by SelectedMissionId.
		this.SelectedMissionId = i_Item.MissionData.MissionId;
		switch(i_Button){
			//!< ミッションを押したときのウィンドウ表示チェック
			case UIMissionSelectItem.eButton.MISSION:
				// オーダ未達成ならば、別のウィンドウを開く
				if( i_Item.MissionOrderCompleted == false ) {
					this.OpenUIMissionOrderCheck();
				}
				// ミッション終了時は別のウィンドウを開く
				else if( i_Item.IsOver ) {
					// Each open creates a fresh popup from its prefab and subscribes this screen's
					// handler to the new component, so only the newest instance is tracked in the
					// property.
					Evac_PopupWindow cwOver = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(
						puccOverPrefab
						, null
						, null
						);
					this.UIMissionPUCCOver = cwOver.gameObject.GetComponent<UIMissionPUCCOver>();
					this.UIMissionPUCCOver.Window = cwOver;
					this.UIMissionPUCCOver.ButtonClickHandler += this.OnClickUIMissionPUCCOver;
					this.UIMissionPUCCOver.Initialize();

					//!< 味方データの更新
					this.UIMissionPUCCOver.Setup( this.AreaData.GetMission( this.SelectedMissionId ) );
					UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
				}
				else {
					Evac_PopupWindow cw = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(
						missionCheckPrefab
						, null
						, null
						);
					this.UIMissionPUMissionCheck = cw.gameObject.GetComponent<UIMissionPUMissionCheck>();
					this.UIMissionPUMissionCheck.Window = cw;
					this.UIMissionPUMissionCheck.ButtonClickHandler += this.OnClickUIMissionPUMissionCheck;
					// Drone completion in this popup comes back through OnUseDroneCompleted, which
					// runs this popup's Setup again.
					this.UIMissionPUMissionCheck.UseDroneCompletedHandler += this.OnUseDroneCompleted;
					this.UIMissionPUMissionCheck.Initialize();

					//!< 味方データの更新
					this.UIMissionPUMissionCheck.Setup( this.AreaData, this.AreaData.GetMission( this.SelectedMissionId ) );
					UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
					
					//ゲームチュートリアルのイベント通知
					GameMenuTutorialManager.Next(true);
				}
				break;
				
			//!< ミッション情報ボタンを押したときのウィンドウ表示チェック
			case UIMissionSelectItem.eButton.INFO:
				// The info button shows the order popup whatever the row's order state is.
				this.OpenUIMissionOrderCheck();
				break;
		}
	}
	//!< ミッションオーダー表示
	private void OpenUIMissionOrderCheck(){
		Evac_PopupWindow cwOrder = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(
			orderCheckPrefab
			, null
			, null
			);
		this.UIMissionOrderCheck = cwOrder.gameObject.GetComponent<UIMissionOrderCheck>();
		this.UIMissionOrderCheck.Window = cwOrder;
		this.UIMissionOrderCheck.ButtonClickHandler += this.OnClickUIMissionOrderCheck;
		this.UIMissionOrderCheck.Initialize();
		
		//!< ミッション情報の反映
		this.UIMissionOrderCheck.Setup( this.AreaData.GetMission( this.SelectedMissionId ) );
		UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );


		// This tutorial starts on every open of the order popup, from both the MISSION and INFO
		// paths.
		GameMenuTutorialManager.StartTutorial(TutorialType.MISSION_LIST_INFO);
	}

	/// <summary>
	/// UIMissionPUMissionCheck：クリック時
	/// </summary>
	private void OnClickUIMissionPUMissionCheck( UIMissionPUMissionCheck.eButton i_Button ) {
		switch(i_Button) {
			case UIMissionPUMissionCheck.eButton.CLOSE:
			case UIMissionPUMissionCheck.eButton.BG:			//!< 外側クリック
			case UIMissionPUMissionCheck.eButton.CANCEL:		//!< 戻るボタンクリック
				// Close, background and cancel share one path that closes the stored window.
				Singleton<Evac_PopupWindowManager>.Instance.Close( this.UIMissionPUMissionCheck.Window );
				UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_CLOSE );
				break;

			case UIMissionPUMissionCheck.eButton.START:		//!< ミッション開始
				UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.OK );
				// すぐにボタンが押せないようにする
				this.UIMissionPUMissionCheck.SetButtonActive( false );
				this.UIMissionPUMissionCheck.SetButtonActive( UIMissionPUMissionCheck.eButton.BG, true );
				this.UIMissionPUMissionCheck.SetButtonIgnore( UIMissionPUMissionCheck.eButton.BG, true );
				this.UIMissionPUMissionCheck.SetBlackFrontActive( false );
				if( this.StartMissionHandler != null ) {
					// The id passed out is the one set by the most recent row click.
					this.StartMissionHandler( this.SelectedMissionId );
				}
				//ゲームチュートリアルのイベント通知
				GameMenuTutorialManager.Next(false);
				break;
		}
	}

	/// <summary>
	/// UIMissionOrderCheck：クリック時
	/// </summary>
	private void OnClickUIMissionOrderCheck( UIMissionOrderCheck.eButton i_Button ) {
		switch(i_Button) {
			case UIMissionOrderCheck.eButton.BG:	//!< バナークリック
				{
					// Only BG is handled here, so any other button of this popup does nothing.
					Singleton<Evac_PopupWindowManager>.Instance.Close( this.UIMissionOrderCheck.Window );
					UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_CLOSE );
				}
				break;
		}
	}

	/// <summary>
	/// UIMissionPUCCOver：クリック時
	/// </summary>
	private void OnClickUIMissionPUCCOver( UIMissionPUCCOver.eButton i_Button ) {
		switch(i_Button) {
			case UIMissionPUCCOver.eButton.CLOSE:
			case UIMissionPUCCOver.eButton.BG:	//!< バナークリック
				Singleton<Evac_PopupWindowManager>.Instance.Close( this.UIMissionPUCCOver.Window );
				UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_CLOSE );
				break;

			#region →【パターンA】ミッション時間短縮処理

			// The _A buttons open the therapy window and the _B buttons open the stress care
			// window. CHARA_1 targets the player itself; the other buttons target an unlocked
			// character of the selected mission.
			case UIMissionPUCCOver.eButton.CHARA_1_A:
				{
					PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
					if( player != null ) {
						UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
						GameMenu.GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyDiagnosisWindow(
								// 第一引数：対象キャラデータ
								player,
								// 第二引数：プレイヤーキャラデータ
								player,
								// 第三引数：ミッション開始、あるいはドローン使用位置情報
								this.AreaData,
								// 第四引数：完了時のコールバック
								this.OnCompletedTherapy,
								// 第五引数：呼び出し位置
								GameMenu.GameMenuCharacterPopWindowSupportCharInfo.STRESSCARE_POPUPWINDOW_CALLTYPE.Mission
							);
					}
				}
				break;
			case UIMissionPUCCOver.eButton.CHARA_2_A:
			case UIMissionPUCCOver.eButton.CHARA_3_A:
			case UIMissionPUCCOver.eButton.CHARA_4_A:
				{
					PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
					// The button's offset from CHARA_2_A is the index into the selected mission's
					// unlocked characters, so CHARA_2_A asks for index 0. A null player or a
					// missing character opens nothing.
					SupportCharacter support = this.GetSupportCharacter( (int)i_Button - (int)UIMissionPUCCOver.eButton.CHARA_2_A );
					if( player != null && support != null ) {
						UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
						GameMenu.GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyDiagnosisWindow(
								// 第一引数：対象キャラデータ
								support,
								// 第二引数：プレイヤーキャラデータ
								player,
								// 第三引数：ミッション開始、あるいはドローン使用位置情報
								this.AreaData,
								// 第四引数：完了時のコールバック
								this.OnCompletedTherapy,
								// 第五引数：呼び出し位置
								GameMenu.GameMenuCharacterPopWindowSupportCharInfo.STRESSCARE_POPUPWINDOW_CALLTYPE.Mission
							);
					}
				}
				break;
			#endregion

			#region →【パターンB】ストレスケア処理

			case UIMissionPUCCOver.eButton.CHARA_1_B:
				{
					PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
					if( player != null ) {
						UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
						GameMenu.GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(
								// 第一引数：対象キャラデータ
								player,
								// 第二引数：プレイヤーキャラデータ
								player,

								// 第三引数：ミッション開始、あるいはドローン使用位置情報
								this.AreaData,
								// 第四引数：完了時のコールバック
								this.OnCompletedStressCare,
								// 第五引数：呼び出し位置
								GameMenu.GameMenuCharacterPopWindowSupportCharInfo.STRESSCARE_POPUPWINDOW_CALLTYPE.Mission
							);
					}
				}
				break;
			case UIMissionPUCCOver.eButton.CHARA_2_B:
			case UIMissionPUCCOver.eButton.CHARA_3_B:
			case UIMissionPUCCOver.eButton.CHARA_4_B:
				{
					PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
					// Same index rule as the _A group, counted from CHARA_2_B.
					SupportCharacter support = this.GetSupportCharacter( (int)i_Button - (int)UIMissionPUCCOver.eButton.CHARA_2_B );
					if( player != null && support != null ) {
						UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
						GameMenu.GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(
								// 第一引数：対象キャラデータ
								support,
								// 第二引数：プレイヤーキャラデータ
								player,
								// 第三引数：ミッション開始、あるいはドローン使用位置情報
								this.AreaData,
								// 第四引数：完了時のコールバック
								this.OnCompletedStressCare,
								// 第五引数：呼び出し位置
								GameMenu.GameMenuCharacterPopWindowSupportCharInfo.STRESSCARE_POPUPWINDOW_CALLTYPE.Mission
							);
					}
				}
				break;
			#endregion
		}
	}

	/// <summary>
	/// GameMenuCharacterPopWindowSupportCharInfo：パターンA完了時
	/// </summary>
	private void OnCompletedTherapy() {
		//!< 表示設定
		foreach( UIMissionSelectItem item in this.m_ScrollItemList ) {
			// After therapy, every row runs Setup again with its own stored mission, which
			// recomputes its order state and over flag from current player data.
			item.Setup( item.MissionData );
		}
	}

	/// <summary>
	/// GameMenuCharacterPopWindowSupportCharInfo：パターンB完了時
	/// </summary>
	private void OnCompletedStressCare() {
		//!< 表示設定
		foreach( UIMissionSelectItem item in this.m_ScrollItemList ) {
			// Same full row refresh as after therapy.
			item.Setup( item.MissionData );
		}
	}

	/// <summary>
	/// サポートキャラデータの取得
	/// </summary>
	private SupportCharacter GetSupportCharacter( int i_Index ) {
		// Returns null when there is no area, when the selected mission is not found, or when the
		// index is past the end of UnlockChara. With two unlocked characters, index 1 returns the
		// second one.
		if( this.AreaData == null ) {
			return null;
		}
		MissionData mission = this.AreaData.GetMission( this.SelectedMissionId );
		if( mission == null ) {
			return null;
		}

		List< UnlockMissionCharacter > supports = mission.UnlockChara;
		int n = 0;
		foreach( UnlockMissionCharacter support in supports ) {
			if( n == i_Index ) {
				return UIMissionCommon.GetSupportCharacter( support.CharaId );
			}
			++n;
		}
		return null;
	}

	/// <summary>
	/// エリア名設定
	/// </summary>
	/// <param name="i_AreaName">エリア名</param>
	public void SetAreaName( string i_AreaName ) {
		this.m_Labels[ (int)eLabel.AREA_NAME ].text = i_AreaName;
	}

	/// <summary>
	/// エリアのストレス平均値設定
	/// </summary>
	/// <param name="i_AreaStressAverage">エリアのストレス平均値</param>
	public void SetAreaStressAverage( float i_AreaStressAverage ) {
		// The value is capped at 9.9 before formatting and coloring, so 12.34 shows "9.9" and 3.46
		// shows "3.5". The color is chosen from the capped value.
		float average = Mathf.Min( 9.9f, i_AreaStressAverage );
		this.m_Labels[ (int)eLabel.AREA_STRESS ].text = average.ToString( "0.0" );
		this.m_Labels[ (int)eLabel.AREA_STRESS ].color = UIMissionCommon.GetAreaStressColor( average );
	}

	/// <summary>
	/// 達成状況設定
	/// </summary>
	/// <param name="i_Situation">達成状況</param>
	/// <param name="i_Value1">値 -> 現在数</param>
	/// <param name="i_Value2">値 -> 総数 </param>
	public void SetClearSituation( UIMissionCommon.eClearSituation i_Situation, int i_Value1, int i_Value2 ) {
		// The text is current over required, so FailNum 2 with RequiredFail 5 gives "2/5". A
		// situation outside the three cases sets no label.
		string text = string.Format( "{0}/{1}", i_Value1, i_Value2 );
		switch(i_Situation) {
			case UIMissionCommon.eClearSituation.FAIL:
				this.m_Labels[ (int)eLabel.CLEAR_FAIL ].text = text;
				break;

			case UIMissionCommon.eClearSituation.NORMAL:
				this.m_Labels[ (int)eLabel.CLEAR_NORMAL ].text = text;
				break;

			case UIMissionCommon.eClearSituation.BEST:
				this.m_Labels[ (int)eLabel.CLEAR_BEST ].text = text;
				break;
		}
	}

	/// <summary>
	/// UIMissionPUMissionCheck :ドローン使用完了時
	/// </summary>
	private void OnUseDroneCompleted()
	{
		// The popup is refreshed only when a listener is subscribed. The listener runs first, so
		// the refresh reflects the area data after it.
		if(UseDroneCompletedHandler!=null){
			UseDroneCompletedHandler();
			this.UIMissionPUMissionCheck.Setup(AreaData,AreaData.GetMission( this.SelectedMissionId ));
		}
	}

	/// <summary>
	/// ボタンのアクティブを設定
	/// </summary>
	/// <param name="i_Active">Sets a value indicating whether is active.</param>
	public void SetButtonActive( bool i_Active ) {
		for( int i = 0; i < (int)eButton.MAX; ++i ) {
			// Covers the back button and every row, hidden rows included.
			this.m_Buttons[ i ].SetValidCollider( i_Active );
		}

		foreach(UIMissionSelectItem item in this.m_ScrollItemList) {
			item.SetButtonActive( i_Active );
		}
	}

	/// <summary>
	/// 達成状況のアクティブを設定
	/// </summary>
	public void SetClearSituationActive( bool i_Active ) {
		// Hiding this parent hides all three clear-count labels at once.
		this.m_GameObjects[ (int)eGameObject.REWARD_LIST_PARTS ].SetActive( i_Active );
	}

	#endregion
}
