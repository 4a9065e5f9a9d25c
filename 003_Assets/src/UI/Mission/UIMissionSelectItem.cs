/*
 * Holds one mission row of the select list. The constructor finds its buttons, labels and sprites
 * under the given root, and Setup fills them from a MissionData. Setup also derives
 * MissionOrderCompleted and IsOver, which the owning screen reads on a click to choose a popup.
 * The row is not a component, so the owner must call Update each frame for its clicks to be raised
 * through ButtonClickHandler.
 */
using System;
using UnityEngine;

/// <summary>
/// UIミッションスクロールビューの１つのアイテム
/// </summary>
public class UIMissionSelectItem {
	/// <summary>
	/// ボタンの種類
	/// </summary>
	public enum eButton {
		/// <summary>
		/// Values of this enum index m_Buttons in ButtonPath order, and the handler receives the
		/// value of the clicked button.
		/// </summary>
		MISSION = 0,
		INFO,
		MAX
	}

	/// <summary>
	/// ラベルの種類
	/// </summary>
	public enum eLabel {
		MISSION_NUMBER = 0,
		CHARA_NAME_1,
		CHARA_NAME_2,
		CHARA_NAME_3,
		DIFFICULTY,
		MAX
	}

	/// <summary>
	/// スプライトの種類
	/// </summary>
	public enum eSprite {
		/// <summary>
		/// RESERCH_RATE_GAGE and CHARA_1 use the same path, so both entries hold the same sprite.
		/// </summary>
		RESERCH_RATE_GAGE = 0,	// 探索率ゲージ
		LINK_LINE,		// リンクライン
		/// <summary>
		/// SetCharacter adds the slot number to CHARA_STATUS_1, CHARA_1 and CHARA_NAME_1, so each
		/// group of three must stay consecutive in its enum.
		/// </summary>
		CHARA_STATUS_1,	// キャラステータス
		CHARA_STATUS_2,
		CHARA_STATUS_3,
		CHARA_1,		// キャラ画像
		CHARA_2,
		CHARA_3,
		CLEAR_FAIL,
		CLEAR_NORMAL,
		CLEAR_BEST,
		MISSION,
		MAX,
	}
	// ボタン
	private CommonButton[] m_Buttons;
	// ラベル
	private UILabel[] m_Labels;
	// スプライト
	private UISprite[] m_Sprites;

	// ボタンのパス
	private static readonly string[] ButtonPath = {
		"MissionTab_btn",
		"MissionInfo_btn",
	};

	// ラベルのパス
	private static readonly string[] LabelPath = {
		"MissionTab_btn/MissionNumber",
		"MissionSupportChara_SS/Member01_lbl",
		"MissionSupportChara_SS/Member02_lbl",
		"MissionSupportChara_SS/Member03_lbl",
		"DifficultyNumber_lbl",
	};

	// スプライトのパス
	private static readonly string[] SpritePath = {
		"MissionSupportChara_SS/MSCharacter01",	// 探索率ゲージ
		"LinkLine",		// リンクライン
		"MissionSupportChara_SS/MSCharacter01_Status",	// キャラステータス
		"MissionSupportChara_SS/MSCharacter02_Status",
		"MissionSupportChara_SS/MSCharacter03_Status",
		"MissionSupportChara_SS/MSCharacter01",	// キャラ画像
		"MissionSupportChara_SS/MSCharacter02",
		"MissionSupportChara_SS/MSCharacter03",
		"ClearTab/FailImage",
		"ClearTab/NormalClearImage",
		"ClearTab/BestClearImage",
		"MissionTab_btn",
	};

	// 達成状況のスプライト名
	private static readonly string[] ClearSituationSpriteName = {
		"NotFailImage@sprite",
		"NotNormalClearImage@sprite",
		"NotBestClearImage@sprite",
		"FailImage@sprite",
		"NormalClearImage@sprite",
		"BestClearImage@sprite",
	};

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UIMissionSelectItem( int i_Index, GameObject i_RootObject ) {
		// ルートオブジェクトの保持
		this.RootObject = i_RootObject;

		// ルートオブジェクトのインデックス保持
		this.Index = i_Index;

		// ボタンの初期化
		this.m_Buttons = new CommonButton[ (int)eButton.MAX ];
		for( int i = 0; i < (int)eButton.MAX; ++i ) {
			// Paths are relative to the row root, so the same lookups work on the scene row and on
			// each clone of it.
			this.m_Buttons[ i ] =  this.RootObject.transform.Find( ButtonPath[ i ] ).GetComponent< CommonButton >();
		}

		// ラベルの初期化
		this.m_Labels = new UILabel[ (int)eLabel.MAX ];
		for( int i = 0; i < (int)eLabel.MAX; ++i ) {
			this.m_Labels[ i ] = ( this.RootObject.transform.Find( LabelPath[ i ] ) as Transform ).GetComponent< UILabel >();
		}

		// スプライトの初期化
		this.m_Sprites = new UISprite[ (int)eSprite.MAX ];
		for( int i = 0; i < (int)eSprite.MAX; ++i ) {
			this.m_Sprites[ i ] = ( this.RootObject.transform.Find( SpritePath[ i ] ) as Transform ).GetComponent< UISprite >();
		}
	}

	#region Params

#region Events

	// ボタンクリック時のハンドラ登録
	public event System.Action<UIMissionSelectItem,eButton> ButtonClickHandler;

#endregion

	// ルートオブジェクト
	public GameObject RootObject { get; private set; }

	// アクティブ状態の設定
	public bool Active {
		get {
			return this.RootObject.activeSelf;
		}

		set {
			this.RootObject.SetActive(value);
		}
	}

	// リンクライン．アクティブ状態の設定
	public bool ActiveLinkLine {
		get {
			return this.m_Sprites[(int)eSprite.LINK_LINE].gameObject.activeSelf;
		}
		
		set {
			this.m_Sprites[ (int)eSprite.LINK_LINE ].gameObject.SetActive( value );
		}
	}

	/// <summary>
	/// The vertical spacing UIMissionSelect uses to place clone i at i times this value below the
	/// first row.
	/// </summary>
	public const float ITEM_HEIGHT = 154f;

	/// <summary>
	/// スクロールビューリスト内でのindex
	/// </summary>
	public int Index{ get; set; }

	/// <summary>
	/// エリアのエリアデータ保持
	/// </summary>
	public MissionData MissionData{ get; set; }

	// ミッションオーダー達成状況
	public bool MissionOrderCompleted { get; private set; }

	// ミッション終了判定
	public bool IsOver { get; private set; }

	#endregion

	#region Updates

	/// <summary>
	/// 更新
	/// </summary>
	public void Update() {
		for( int i = 0; i < (int)eButton.MAX; ++i ) {
			// Uses the same consume-then-notify polling as the screen's Update. The row passes
			// itself so that one handler can serve every row.
			if( this.m_Buttons[ i ].IsClick == true ) {
				this.m_Buttons[ i ].ResetState();

				// ボタンのイベント通知
				if( this.ButtonClickHandler != null ) {
					this.ButtonClickHandler( this, (eButton)i );
				}
			}
		}
	}

	#endregion

	#region 表示の更新

	/// <summary>
	/// 全ての表示を更新
	/// </summary>
	/// <param name="i_MissionData">ミッションのデータ</param>
	public void Setup( MissionData i_MissionData ) {

		// ミッションオーダー達成状況
		bool missionOrderCompleted = true;
		// Orders count as complete unless one is not clear, so an empty order list counts as
		// complete.
		foreach(MissionOrdere order in i_MissionData.MissionOrder){
			if(!order.IsClear){
				missionOrderCompleted = false;
				break;
			}
		}

		// Over is true if either the current player or the mission's support character is over. A
		// missing player or support adds nothing.
		bool isOver = false;
		PlayerBase playerData = Singleton<PlayerDataManager>.Instance.Player;
		if( playerData != null ) {
			isOver |= playerData.IsOver;
		}
		SupportCharacter support = i_MissionData.SupportChara;
		if( support != null ) {
			isOver |= support.IsOver;
		}

		int nCharacter = 0;
		// キャラクターと難易度表示
		foreach(UnlockMissionCharacter unlockCharacter in i_MissionData.UnlockChara){
			// Slot n gets the n-th unlocked character, and its status sprite is shown when
			// IsAchieve is false.
			this.SetCharacter(
					nCharacter,
					PSY_CommonUtility.GetCharacterNameRoma( unlockCharacter.CharaId ),
					PSY_CommonUtility.GetCharacterFaceSpriteNameSS( unlockCharacter.CharaId ),
					unlockCharacter.IsAchieve == false
				);
			nCharacter++;
		}
		// 未解放
		for(int i = nCharacter++; i < 3; i++){
			this.SetCharacter(
					i,
					"--------------",
					"CharacterFace_Noize_SS",
					false
				);
		}

		// The mission is stored so that later refreshes can call Setup with it again.
		this.MissionData = i_MissionData;
		this.SetMissionName( i_MissionData.MissionName );
		this.SetMissionOrderCompleted( missionOrderCompleted );
		this.SetOver( isOver );
		this.SetDifficulty( i_MissionData.Difficulty );
		this.SetClearSituation( UIMissionCommon.eClearSituation.FAIL, i_MissionData.IsFail );
		this.SetClearSituation( UIMissionCommon.eClearSituation.NORMAL, i_MissionData.IsNormalClear );
		this.SetClearSituation( UIMissionCommon.eClearSituation.BEST, i_MissionData.IsBestClear );
	}

	/// <summary>
	/// ミッション名設定
	/// </summary>
	/// <param name="i_MissionName">ミッション名</param>
	public void SetMissionName( string i_MissionName ) {
		// The [b] prefix is NGUI bold markup for the label.
		this.m_Labels[ (int)eLabel.MISSION_NUMBER ].text = "[b]"+i_MissionName;
	}

	/// <summary>
	/// ミッション難易度設定
	/// </summary>
	/// <param name="i_Difficulty">難易度</param>
	public void SetDifficulty( int i_Difficulty ) {
		this.m_Labels[ (int)eLabel.DIFFICULTY ].text = i_Difficulty.ToString();
	}

	/// <summary>
	/// キャラ名設定
	/// </summary>
	/// <param name="i_Index">番号</param>
	/// <param name="i_Name">キャラ名</param>
	/// <param name="i_SpriteName">キャラ画像のスプライト名</param>
	/// <param name="i_IsLack">未解放かどうか</param>
	public void SetCharacter( int i_Index, string i_Name, string i_SpriteName, bool i_IsLack ) {
		this.m_Labels[ (int)eLabel.CHARA_NAME_1 + i_Index ].text = i_Name;
		this.m_Sprites[ (int)eSprite.CHARA_1 + i_Index ].spriteName = i_SpriteName;
		this.m_Sprites[ (int)eSprite.CHARA_STATUS_1 + i_Index ].gameObject.SetActive( i_IsLack );
	}

	/// <summary>
	/// ミッションクリア状況設定
	/// </summary>
	/// <param name="i_ClearSituation">達成状況の種類</param>
	/// <param name="i_IsClear">達成しているかどうか</param>
	public void SetClearSituation( UIMissionCommon.eClearSituation i_ClearSituation, bool i_IsClear ) {
		// The name table lists the three not-cleared names and then the three cleared names in the
		// same order. The situation's value picks the entry and +3 switches to the cleared form,
		// so value 1 gives index 1 when not cleared and 4 when cleared. The target sprite is
		// offset from CLEAR_FAIL by the same value.
		int ndx = (int)i_ClearSituation;

		// クリアしている時はndx加算
		if( i_IsClear ) {
			ndx += 3;
		}

		this.m_Sprites[ (int)eSprite.CLEAR_FAIL + (int)i_ClearSituation ].spriteName = ClearSituationSpriteName[ ndx ];
	}

	/// <summary>
	/// ミッションオーダー達成状態の設定
	/// </summary>
	/// <param name="i_Completed">true : 達成, false : 未達成</param>
	public void SetMissionOrderCompleted( bool i_Completed ) {
		if(i_Completed){
			this.m_Sprites[ (int)eSprite.MISSION ].color = Color.white;
		}else{
			// Incomplete orders tint the mission tab gray.
			this.m_Sprites[ (int)eSprite.MISSION ].color = Color.gray;
		}
		
		// Any UIButton on the tab is enabled only while the orders are complete.
		UIButton button = this.m_Sprites[ (int)eSprite.MISSION ].gameObject.GetComponent< UIButton >();
		if( button != null ) {
			button.enabled = i_Completed;
		}

		// プロパティにも保持しておく
		this.MissionOrderCompleted = i_Completed;
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	public void SetOver( bool i_Over ) {
		// Only stored here; the owner reads it to choose the over popup.
		IsOver = i_Over;
	}

	/// <summary>
	/// ボタンのアクティブを設定
	/// </summary>
	/// <param name="i_Active">Sets a value indicating whether is active.</param>
	public void SetButtonActive( bool i_Active ) {
		// Toggles only this row's colliders; UIMissionSelect calls this for every row.
		foreach( CommonButton button in this.m_Buttons ) {
			button.SetValidCollider( i_Active );
		}
	}



	#endregion
}
