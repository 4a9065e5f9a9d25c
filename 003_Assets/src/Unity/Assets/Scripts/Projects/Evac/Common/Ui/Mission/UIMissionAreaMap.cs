/*
 * Drives a stage's area map screen. Initialize resolves buttons, labels, sprites and a camera from
 * fixed scene paths. Setup fills them from a StageData and places one pooled area target per stage
 * area plus one per event area. Update forwards button clicks and scrolls the bottom text.
 * ChangeStage swaps the current and previous target pools and background sprites, runs Setup on
 * the swapped-in set and slides old and new content sideways, and OnCompleteChangeStage hides the
 * old set when the tween ends. Most methods read the arrays and RootObject that Initialize sets,
 * and only Setup and Update check IsInitialize first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// ミッションエリアマップ
/// </summary>
public class UIMissionAreaMap : MonoBehaviour
{
	// エリアターゲットカメラパス
	private static readonly string AREA_TARGET_CAMERA_PATH = "UI3DCamera";
	
	// 通知イベント
	public event Action<eButton> ButtonClickHandler = null;	// ボタンクリックイベント
	/// <summary>
	/// Raised from Update when a click on the background collider raycasts onto an unlocked,
	/// selectable target, and passes that target's area type and area id.
	/// </summary>
	public event Action<UIMissionCommon.eAreaType, int> AreaTargetClickHandler = null;	// エリアターゲットボタンクリックイベント
	
	/// <summary>
	/// ボタン
	/// </summary>
	public enum eButton
	{
		STAGE_MAP = 0,		// ステージマップボタン
		BACK_STAGE,			// 前のステージへボタン
		NEXT_STAGE,			// 次のステージへボタン
		AREA_STRESS_INFO,	// エリアストレスInfoボタン
		BG_COLLIDER,		// BGColliderボタン
		/// <summary>
		/// MAX is the length of ButtonPath and m_Buttons, so a new button needs both an enum entry
		/// before MAX and a path in the same position.
		/// </summary>
		MAX
	}
	/// <summary>
	/// Each path is resolved with transform.Find relative to this object in eButton order. A
	/// missing path leaves a null Transform, and calling GetComponent on it throws during
	/// Initialize.
	/// </summary>
	private static readonly string[] ButtonPath = new string[]
	{
		"AreaMap/StageMap_btn",
		"AreaMap/BackStage_btn",
		"AreaMap/NextStage_btn",
		"AreaMap/AreaStressInfo_btn",
		"BGCollider",
	};
	
	/// <summary>
	/// ゲームオブジェクト
	/// </summary>
	public enum eGameObject
	{
		BG,			// 背景
		SITUATION_PANEL,	// SituationPanel
		BOTTOM_INFO,	// 下部の情報欄
		MAX
	}
	/// <summary>
	/// Resolved scene-wide with GameObject.Find in eGameObject order, unlike the button and label
	/// paths, which are relative to this object.
	/// </summary>
	private static readonly string[] GameObjectPath = new string[]
	{
		"UIMissionAreaMapBG",
		"UIMissionAreaMap/UISituationPanel",
		"BottomInfo/Panel/MarqueeAreaSentencer",
	};
	
	/// <summary>
	/// ラベル
	/// </summary>
	public enum eLabel
	{
		RESERCH_RATE = 0,		// 捜索率
		AREA_STRESS,			// 平均エリアストレス値
		BOTTOM_INFO_1,			// 下部の情報欄。
		BOTTOM_INFO_2,			// 下部の情報欄。
		MAX
	}
	/// <summary>
	/// Looked up relative to this object in eLabel order. The two bottom labels get the same text
	/// and together form the looping strip that Update scrolls.
	/// </summary>
	private static readonly string[] LabelPath = new string[]
	{
		"AreaMap/ResearchRate/Number_lbl",
		"AreaMap/AreaStress/Integer_lbl",
		"EventMap/BottomInfo/Panel/MarqueeAreaSentencer/MarqueeAreaSentencer_lbl",
		"EventMap/BottomInfo/Panel/MarqueeAreaSentencer/MarqueeAreaSentencer_lbl_2",
	};
	
	/// <summary>
	/// スプライト
	/// </summary>
	public enum eSprite
	{
		RESERCH_RATE_GAGE = 0,		// 捜索率ゲージ
		AREA_STRESS_GAGE,			// 平均エリアストレスゲージ
		EVENT_AREA_STRESS_GAGE,		// イベント用平均エリアストレスゲージ
		AREA_MAP_BG,				// エリアマップ背景
		AREA_MAP_BG_2,				// エリアマップ背景
		MAX
	}
	/// <summary>
	/// Resolved scene-wide in eSprite order. ChangeStage swaps the two background entries in the
	/// built array, so after a change AREA_MAP_BG refers to whichever object was previously the
	/// spare.
	/// </summary>
	private static readonly string[] SpritePath = new string[]
	{
        "UIMissionAreaMap/AreaMap/ResearchRate/ResearchRateGauge",
		"UIMissionAreaMap/AreaMap/AreaStressGauge_01/AreaStressGrade",
        "UIMissionAreaMap/EventMap/AreaStressGauge_02/AreaStressGrade",
        "UIMissionAreaMapBG/AreaMapBG",
        "UIMissionAreaMapBG/AreaMapBG_2",
	};
	
	/// <summary>
	/// プロパティ
	/// </summary>
	public GameObject RootObject
	{
		get;
		private set;
	}
	/// <summary>
	/// Set by Setup, and used later to fill the area info popup.
	/// </summary>
	public StageData StageData
	{
		get;
		set;
	}
	/// <summary>
	/// Set by ChangeStage just before Setup replaces StageData. SetPrevStageActive reads its area
	/// count.
	/// </summary>
	public StageData PrevStageData
	{
		get;
		set;
	}
	public int BackStageId
	{
		get;
		private set;
	}
	public int NextStageId
	{
		get;
		private set;
	}
	public bool IsInitialize
	{
		get;
		private set;
	}
	public bool Active
	{
		get
		{
			// 一番上の親だけで良い
			return RootObject.activeSelf;
		}
		set
		{
			// 一番上の親だけで良い
			RootObject.SetActive(value);

			// Index 0 is eGameObject.BG, a separate background object that is toggled together
			// with this root.
			m_GameObjects[0].SetActive(value);
			
			for (int i = 0; i < m_AreaTargetList.Count; i++) {
				// Only the targets filled by the last Setup come back on, and pooled spares beyond
				// m_ActiveAreaTargetNum stay hidden.
				m_AreaTargetList[i].Active = value && i < m_ActiveAreaTargetNum;
			}
			// Targets of the stage slid out by ChangeStage are hidden whatever the value.
			foreach (UIMissionAreaTarget l_AreaTartget in m_PrevAreaTargetList) {
				l_AreaTartget.Active = false;
			}

			for (int i = 0; i < m_EventAreaTargetList.Count; i++) {
				m_EventAreaTargetList[i].Active = value && i < m_ActiveEventAreaTargetNum;
			}
		}
	}
	
	/// <summary>
	/// UI部品
	/// </summary>
	[SerializeField] private GameObject areaTargetPrefab = null;			// エリアターゲットプレハブ
	[SerializeField] private GameObject areaSituationPrefab = null;			// エリア状況プレハブ
    [SerializeField] private GameObject areaPopupInfoPrefab = null;			// エリア情報ポップアッププレハブ
	
	/// <summary>
	/// Filled by Initialize, and indexed by casting the matching enum value.
	/// </summary>
	private GameObject[] m_GameObjects = null;	// ゲームオブジェクト
	private CommonButton[] m_Buttons = null;	// ボタン
	private UILabel[] m_Labels = null;			// ラベル
	private UISprite[] m_Sprites = null;		// スプライト
	/// <summary>
	/// Used by Update to turn the pointer position into a ray against the area target colliders.
	/// </summary>
	private Camera m_AreaTargetCamera = null;	// エリアターゲットカメラ
	
	/// <summary>
	/// メンバ変数
	/// </summary>
	private List<UIMissionAreaTarget> m_AreaTargetList = new List<UIMissionAreaTarget>();
	/// <summary>
	/// Pool for the stage being slid out. ChangeStage swaps it with m_AreaTargetList, so the two
	/// lists alternate between current and previous.
	/// </summary>
	private List<UIMissionAreaTarget> m_PrevAreaTargetList = new List<UIMissionAreaTarget>();
	private List<UIMissionAreaTarget> m_EventAreaTargetList = new List<UIMissionAreaTarget>();
	/// <summary>
	/// Number of leading entries in m_AreaTargetList that the last Setup filled. The Active setter
	/// uses it so stale spares are not shown.
	/// </summary>
	private int m_ActiveAreaTargetNum = 0;
	private int m_ActiveEventAreaTargetNum = 0;
    /// <summary>
    /// Component of the most recently opened area info popup. Its Window is the one that
    /// OnClickUIMissionAreaPopupInfo closes.
    /// </summary>
    private UIMissionAreaPopupInfo UIMissionAreaPopupInfo;

	/// <summary>
	/// public関数
	/// </summary>
	
	// 初期化する
	public void Initialize() {
		// A second call returns at once, so references are resolved only the first time.
		if (IsInitialize) {
			return;
		}

		IsInitialize = true;
		
		RootObject = this.gameObject;

		// ゲームオブジェクト設定
		m_GameObjects = new GameObject[(int)eGameObject.MAX];
		for (int i = 0; i < (int)eGameObject.MAX; i++) {
			// GameObject.Find returns null for inactive or missing objects, and entries are not
			// checked here, so a null only shows up when it is later used.
			m_GameObjects[i] = GameObject.Find( GameObjectPath[i] );
		}
		
		// ボタン設定
		m_Buttons = new CommonButton[(int)eButton.MAX];
		for (int i = 0; i < (int)eButton.MAX; i++) {
			m_Buttons[i] = RootObject.transform.Find (ButtonPath[i]).GetComponent<CommonButton>();
		}
		
		// ラベル設定
		m_Labels = new UILabel[(int)eLabel.MAX];
		for (int i = 0; i < (int)eLabel.MAX; i++) {
			m_Labels[i] = RootObject.transform.Find (LabelPath[i]).GetComponent<UILabel>();
		}
		
		// スプライト設定
		m_Sprites = new UISprite[(int)eSprite.MAX];
		for (int i = 0; i < (int)eSprite.MAX; i++) {
			m_Sprites[i] = GameObject.Find( SpritePath[i] ).GetComponent<UISprite>();
		}
		
		// エリアターゲットカメラ設定
		m_AreaTargetCamera = GameObject.Find(AREA_TARGET_CAMERA_PATH).GetComponent<Camera>();
	}

	/// <summary>
	/// Hides the map contents but leaves StageData unchanged. It indexes the arrays directly, so
	/// Initialize must have run, and pooled targets are only hidden, not removed.
	/// </summary>
	public void SetupEmpty() {
		SetButtonActive( false );
		SetSearchRateActive( false );
		SetAreaStressAverageActive( false );
		SetEventAreaStressAverageActive( false );

		// Zeroing the counts keeps the Active setter from re-showing targets from an earlier
		// Setup.
		m_ActiveAreaTargetNum = 0;
		m_ActiveEventAreaTargetNum = 0;
		// エリアターゲットを非表示にしておく
		foreach (UIMissionAreaTarget l_AreaTartget in m_AreaTargetList) {
			l_AreaTartget.Active = false;
		}
		foreach (UIMissionAreaTarget l_AreaTartget in m_EventAreaTargetList) {
			l_AreaTartget.Active = false;
		}

		m_Sprites[(int)eSprite.AREA_MAP_BG].gameObject.SetActive( false );
		m_Sprites[(int)eSprite.AREA_MAP_BG_2].gameObject.SetActive( false );

		m_Buttons[ (int)eButton.BACK_STAGE ].gameObject.SetActive( false );
		m_Buttons[ (int)eButton.NEXT_STAGE ].gameObject.SetActive( false );
		
		string l_Empty = string.Empty;
		m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].text = l_Empty;
		m_Labels[ (int)eLabel.BOTTOM_INFO_2 ].text = l_Empty;
	}
	
	// セットアップする
	public void Setup(StageData i_StageData, UIAtlas i_BGAtlas) {
		// Returns without changing anything before Initialize or when no stage is given, so the
		// previous display stays as it was.
		if (!IsInitialize ||
			i_StageData == null) {
			return;
		}
		
		StageData = i_StageData;

		SetButtonActive( true );
		
		SetSearchRateActive( true );
		SetSearchRate((int)StageData.InvestigateRate );

		SetAreaStressAverageActive( true );
		SetAreaStressAverage( StageData.AveAreaStress );
		
		SetEventAreaStressAverageActive( true );
		// The event gauge always starts empty here, and SetEventAreaStressAverage can fill it
		// afterwards.
		SetEventAreaStressAverage( 0f );

		// 現在のステージでサイコハザードが起きているエリアかどうか調べる。
		int l_PsychoHazardAreaId = 0;
		// Zero stands for no hazard. The first area in sorted order with IsPsychoHazard set is
		// taken, and later ones are ignored.
		List<AreaData> l_AreaDataList = StageData.GetSortedAreaList();
		foreach( AreaData l_AreaData in l_AreaDataList )
		{
			if( l_AreaData.IsPsychoHazard )
			{
				l_PsychoHazardAreaId = l_AreaData.AreaId;
				break;
			}
		}

		// While this stage has a hazard area, the stage map button and both stage switching
		// buttons are disabled.
		m_Buttons[ (int)eButton.STAGE_MAP ].SetEnabled( l_PsychoHazardAreaId == 0 );
		m_Buttons[ (int)eButton.BACK_STAGE ].SetEnabled( l_PsychoHazardAreaId == 0 );
		m_Buttons[ (int)eButton.NEXT_STAGE ].SetEnabled( l_PsychoHazardAreaId == 0 );

		// Area id of the player's current mission, used below so that only the matching target
		// shows its ring.
		int l_NowAreaId = Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId( Singleton<PlayerDataManager>.Instance.Player.MissionId );

		// エリアターゲットをセットアップ
		int l_Count = 0;
		foreach (AreaData l_AreaData in l_AreaDataList) {
			UIMissionAreaTarget l_AreaTarget = null;
			// The pool grows only when this stage has more areas than any earlier Setup put on
			// this list; otherwise the existing entry is reused in place.
			if (l_Count >= m_AreaTargetList.Count) {
				// The suffix is the combined size of both pools, which grows by one per creation
				// and is unchanged by the swap, so every created AreaTarget name is distinct.
				// Update matches raycast hits by these names.
				l_AreaTarget = CreateAreaTarget( areaTargetPrefab, areaSituationPrefab, string.Format("AreaTarget_{0}", m_AreaTargetList.Count + m_PrevAreaTargetList.Count));
				m_AreaTargetList.Add(l_AreaTarget);
			} else {
				l_AreaTarget = m_AreaTargetList[l_Count];
			}

			UIMissionCommon.eAreaType l_AreaType = UIMissionCommon.eAreaType.MAX;
			// Special is tested first, so an area type that passes both checks is treated as
			// SPECIAL.
			if (UIMissionCommon.IsSpecialAreaType( l_AreaData.AreaType )) {
				l_AreaType = UIMissionCommon.eAreaType.SPECIAL;
			} else if (UIMissionCommon.IsKaranomoriAreaType( l_AreaData.AreaType )) {
				l_AreaType = UIMissionCommon.eAreaType.KARANOMORI;
			} else {
				l_AreaType = UIMissionCommon.eAreaType.NORMAL;
			}

			// エリアマスターから UI上の位置情報を取得する
			AreaMaster l_AreaMaster = UIMissionCommon.GetAreaMaster( l_AreaData.AreaId );
			Vector3 l_SymbolPos = new Vector3( l_AreaMaster.symbol_pos_x, l_AreaMaster.symbol_pos_y, 0f );

			// サイコハザードが発生しているエリア以外はくすませる。
			bool l_IsShade = false;
			// The flag is true when the stage has no hazard, when this is the hazard area itself,
			// or for any non-normal area. Only normal areas in a stage whose hazard is elsewhere
			// get false.
			if( l_PsychoHazardAreaId == 0 || l_PsychoHazardAreaId == l_AreaData.AreaId || l_AreaType != UIMissionCommon.eAreaType.NORMAL )
			{
				l_IsShade = true;
			}

			l_AreaTarget.Setup( l_AreaData, l_AreaType, l_SymbolPos, l_IsShade );
			l_AreaTarget.Active = true;
			l_AreaTarget.ActiveRing = ( l_AreaData.AreaId == l_NowAreaId );	// 現在のエリアなら表示

			l_Count++;
		}
		// Recorded so the Active setter later re-shows exactly these targets.
		m_ActiveAreaTargetNum = l_Count;
		// 余ったものは非表示
		for (int i = l_Count; i < m_AreaTargetList.Count; i++) {
			m_AreaTargetList[i].Active = false;
		}
		
		// イベントエリアターゲットをセットアップ
		l_Count = 0;
		List<AreaData> l_EventAreaDataList = UIMissionCommon.GetAllEventAreaData();
		foreach (AreaData l_AreaData in l_EventAreaDataList) {
			UIMissionAreaTarget l_AreaTarget = null;
			if (l_Count >= m_EventAreaTargetList.Count) {
				// A new target is created only when the loop counter equals the list size, so
				// event names are distinct among event targets.
				l_AreaTarget = CreateAreaTarget(areaTargetPrefab, areaSituationPrefab, string.Format("EventAreaTarget_{0}", l_Count));
				m_EventAreaTargetList.Add(l_AreaTarget);
			} else {
				l_AreaTarget = m_EventAreaTargetList[l_Count];
			}
			
			// Event areas always use the EVENT type and are passed true for the shade flag,
			// regardless of hazard state.
			UIMissionCommon.eAreaType l_AreaType = UIMissionCommon.eAreaType.EVENT;

			// エリアマスターから UI上の位置情報を取得する
			AreaMaster l_AreaMaster = UIMissionCommon.GetAreaMaster( l_AreaData.AreaId );
			Vector3 l_SymbolPos = new Vector3( l_AreaMaster.symbol_pos_x, l_AreaMaster.symbol_pos_y, 0f );
			
			l_AreaTarget.Setup( l_AreaData, l_AreaType, l_SymbolPos, true );
			l_AreaTarget.Active = true;
			l_AreaTarget.ActiveRing = ( l_AreaData.AreaId == l_NowAreaId );	// 現在のエリアなら表示
			
			l_Count++;
		}
		m_ActiveEventAreaTargetNum = l_Count;
		// 余ったものは非表示
		for (int i = l_Count; i < m_EventAreaTargetList.Count; i++) {
			m_EventAreaTargetList[i].Active = false;
		}

		// 前後ステージのID算出
		List<StageData> l_StagedataList = UIMissionCommon.GetAllStageData();
		// These are sentinels: if no unlocked stage lies below or above the current id, they keep
		// MinValue or MaxValue and the matching button is hidden. With unlocked ids 1, 2 and 4 and
		// current 3, back becomes 2 and next becomes 4. With current 4, next stays MaxValue.
		BackStageId = int.MinValue;
		NextStageId = int.MaxValue;
		foreach (StageData l_StageData in l_StagedataList) {
			// まだ解放していないステージは無視
			if (!l_StageData.IsUnlocked) {
				continue;
			}
			
			if (l_StageData.StageId > this.BackStageId &&
				l_StageData.StageId < i_StageData.StageId) {
				BackStageId = l_StageData.StageId;
			}
			if (l_StageData.StageId < NextStageId &&
				l_StageData.StageId > i_StageData.StageId) {
				NextStageId = l_StageData.StageId;
			}
		}
		m_Buttons[ (int)eButton.BACK_STAGE ].gameObject.SetActive( BackStageId != int.MinValue );
		m_Buttons[ (int)eButton.NEXT_STAGE ].gameObject.SetActive( NextStageId != int.MaxValue );

		// 下部情報
		string bottom_info = "ミッションに入るためには各地区をタップしてください。";
		m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].text = bottom_info;
		m_Labels[ (int)eLabel.BOTTOM_INFO_2 ].text = bottom_info;
		// 2個目のポジションを文字の長さ分だけずらす
		Vector3 l_Pos = m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].transform.localPosition;
		// The second label starts one label width to the right of the first. For example, a first
		// label at x 10 with width 500 puts the copy at 510, so the two read as one continuous
		// strip while Update scrolls them.
		l_Pos.x += m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].localSize.x;
		m_Labels[ (int)eLabel.BOTTOM_INFO_2 ].transform.localPosition = l_Pos;

		m_Sprites[ (int)eSprite.AREA_MAP_BG ].atlas = i_BGAtlas;
		// The sprite is chosen from the given atlas by stage id, so stage 3 uses area_bg_image_3.
		// It is then resized to its native pixel size and placed at a fixed position.
		m_Sprites[ (int)eSprite.AREA_MAP_BG ].spriteName = "area_bg_image_" + StageData.StageId.ToString();
		m_Sprites[ (int)eSprite.AREA_MAP_BG ].MakePixelPerfect();
		m_Sprites[ (int)eSprite.AREA_MAP_BG ].gameObject.transform.localPosition = new Vector3( 5f, 210f );
		// Shows the current background. The next call hides the spare background and the previous
		// pool, and ChangeStage re-shows them for the slide.
		m_Sprites[ (int)eSprite.AREA_MAP_BG ].gameObject.SetActive( true );

		// 前のステージのオブジェクトは非表示にしておく
		SetPrevStageActive( false );

		// Looks for a hazard across all stages, not only the one shown. The warning appears only
		// while LookPsychoHazard is false, and setting the flag to true afterwards stops it
		// repeating on later Setup calls.
		StageData l_PsychoHazardStage = UIMissionCommon.GetPsychoHazardStageData();

		if( l_PsychoHazardStage != null && Singleton<GlobalDataManager>.Instance.LookPsychoHazard == false )
		{
			AreaData l_PsychoHazardArea = l_PsychoHazardStage.GetPsychoHazardData();

			Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.WARNING );

			string l_TempText = "現在「" + l_PsychoHazardStage.StageName + "」内の「" + l_PsychoHazardArea.AreaName + "」で" + "\n" +
								"サイコハザードが発生しています。" + "\n" +
								"優先的に対処してください";

			Singleton<GlobalDataManager>.Instance.DialogWarning( l_TempText, "OK" );

			Singleton<GlobalDataManager>.Instance.LookPsychoHazard = true;
		}
	}

	// ステージ切り替え
	public void ChangeStage(StageData i_NextStageData, UIAtlas i_BGAtlas, int i_Deirection) {
		// ボタンを非アクティブに
		foreach (CommonButton l_Button in m_Buttons) {
			// OnCompleteChangeStage turns the colliders back on once the slide tween ends.
			l_Button.SetValidCollider(false);
		}
		
		// エリアターゲットリスト交換
		List<UIMissionAreaTarget> l_TempList = m_PrevAreaTargetList;
		// After the swap, the old current targets sit in the previous pool to slide out, and Setup
		// refills the former previous pool for the new stage.
		m_PrevAreaTargetList = m_AreaTargetList;
		m_AreaTargetList = l_TempList;
		
		// 背景スプライト交換
		UISprite l_TempSprite = m_Sprites[(int)eSprite.AREA_MAP_BG_2];
		// Same swap for the backgrounds, so Setup writes the new image into the sprite that was
		// the spare.
		m_Sprites[(int)eSprite.AREA_MAP_BG_2] = m_Sprites[(int)eSprite.AREA_MAP_BG];
		m_Sprites[(int)eSprite.AREA_MAP_BG] = l_TempSprite;

		// 切り替え前のステージをバックアップしておく。
		PrevStageData = StageData;
		
		// Setup ends by hiding the previous pool, so re-showing it has to come after Setup.
		// SetPrevStageActive shows as many previous targets as PrevStageData has areas.
		Setup( i_NextStageData, i_BGAtlas);
		SetPrevStageActive( true );

		// 横スライド移動
		float l_MoveValue = 0f;
		if (i_Deirection == (int)UIMissionCommon.eStageChangeDirection.BACK) {
			// For BACK the value is -592, so old content moves 592 units left and new content
			// enters from 592 units to the right. Any other direction mirrors this.
			l_MoveValue = -480f - 112f;
		} else {
			l_MoveValue = 480f + 112f;	// NEXTの場合
		}

		// One table is reused for every tween. The x value is overwritten before each call, and
		// oncomplete is added only before the last call.
		Hashtable l_Hash = new Hashtable();
		l_Hash.Add("time", 0.3f);
		l_Hash.Add("islocal", true);
		l_Hash.Add("easetype", iTween.EaseType.easeOutQuint);
		
		// 古いデータ
		foreach (UIMissionAreaTarget l_AreaTarget in m_PrevAreaTargetList) {
			// Only targets that were visible before the swap are animated, and hidden spares stay
			// where they are.
			if (l_AreaTarget.Active) {
				l_Hash["x"] = l_AreaTarget.RootObject.transform.localPosition.x + l_MoveValue;
				iTween.MoveTo(l_AreaTarget.RootObject, l_Hash);
				l_Hash["x"] = l_AreaTarget.UISituation.RootObject.transform.localPosition.x + l_MoveValue;
				iTween.MoveTo(l_AreaTarget.UISituation.RootObject, l_Hash);
			}
		}
		l_Hash["x"] = m_Sprites[(int)eSprite.AREA_MAP_BG_2].gameObject.transform.localPosition.x + l_MoveValue;
		iTween.MoveTo(m_Sprites[(int)eSprite.AREA_MAP_BG_2].gameObject, l_Hash);
		
		// 新しいデータ
		foreach (UIMissionAreaTarget l_AreaTarget in m_AreaTargetList) {
			if (l_AreaTarget.Active) {
				// MoveFrom starts each new target offset by the opposite amount and eases it back
				// to the position Setup gave it.
				l_Hash["x"] = l_AreaTarget.RootObject.transform.localPosition.x - l_MoveValue;
				iTween.MoveFrom(l_AreaTarget.RootObject, l_Hash);
				l_Hash["x"] = l_AreaTarget.UISituation.RootObject.transform.localPosition.x - l_MoveValue;
				iTween.MoveFrom(l_AreaTarget.UISituation.RootObject, l_Hash);
			}
		}
		l_Hash["x"] = m_Sprites[(int)eSprite.AREA_MAP_BG].gameObject.transform.localPosition.x - l_MoveValue;
		// iTween delivers the completion message to this object by method name, so renaming
		// OnCompleteChangeStage breaks the hand-off.
		l_Hash.Add("oncomplete", "OnCompleteChangeStage");
		l_Hash.Add("oncompletetarget", this.gameObject);
		iTween.MoveFrom(m_Sprites[(int)eSprite.AREA_MAP_BG].gameObject, l_Hash);
	}
	
	// 更新する
	public void Update() {
		// Nothing runs until Initialize has filled the arrays.
		if (!IsInitialize) {
			return;
		}

		// ボタンイベントを通知する
		for (int i = 0; i < (int)eButton.MAX; i++) {
			if (m_Buttons[i].IsClick) {
				// The click state is cleared before handling, so each click is acted on once.
				m_Buttons[i].ResetState();
				if ((int)eButton.AREA_STRESS_INFO == i) {
                    // Each press opens a new popup from the prefab and subscribes the close
                    // handler on that instance. The field keeps only the latest popup.
                    Evac_PopupWindow l_PopupWindow = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( areaPopupInfoPrefab, null, null );
                    UIMissionAreaPopupInfo = l_PopupWindow.gameObject.GetComponent<UIMissionAreaPopupInfo>();
                    UIMissionAreaPopupInfo.Window = l_PopupWindow;
                    UIMissionAreaPopupInfo.ButtonClickHandler += OnClickUIMissionAreaPopupInfo;
                    UIMissionAreaPopupInfo.Initialize();
                    UIMissionAreaPopupInfo.Setup( StageData );
                    UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_OPEN );
                    
                    GameMenuTutorialManager.StartTutorial( TutorialType.MISSION_AREA_INFO );
                }
				else if ((int)eButton.BG_COLLIDER == i) {
					// エリアターゲットのタッチ判定
					if ( m_AreaTargetCamera != null )
					{
						Ray l_Ray = m_AreaTargetCamera.ScreenPointToRay( Input.mousePosition );
						RaycastHit l_RayHit;
						// Layer mask 1 limits hits to colliders on the Default layer, within
						// 100000 units.
						if (Physics.Raycast(l_Ray, out l_RayHit, 100000, 1)) {
							// Hits are matched by collider name against target root names, so
							// target names must stay distinct. Normal targets are searched before
							// event targets.
							UIMissionAreaTarget l_AreaTarget = m_AreaTargetList.Find(t => t.RootObject.name == l_RayHit.collider.name);
							if (l_AreaTarget == null) {
								l_AreaTarget = m_EventAreaTargetList.Find(t => t.RootObject.name == l_RayHit.collider.name);
							}
							if (l_AreaTarget != null) {
								// A locked or unselectable target absorbs the click without
								// notifying anyone.
								if (l_AreaTarget.IsUnlocked && l_AreaTarget.IsSelectable) {
									if (AreaTargetClickHandler != null) {
										AreaTargetClickHandler(l_AreaTarget.AreaType, l_AreaTarget.AreaId);
									}
								}
							}
						}
					}
				} else {
					// Only the stage map, back and next buttons reach this branch. With no
					// listener attached, the click is dropped.
					if (ButtonClickHandler != null) {
						ButtonClickHandler((eButton)i);
					}
				}
			}
		}

		// 下部の情報をスクロールさせる
		Vector3 l_Pos = m_GameObjects[(int)eGameObject.BOTTOM_INFO].transform.localPosition;
		// The strip scrolls left at 80 units per second. Once it has moved a full label width, it
		// jumps back by that width: with width 500, a position of -501 becomes -1. The second
		// label placed by Setup hides the jump.
		l_Pos.x -= 80f * Time.deltaTime;
		if( l_Pos.x <= -m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].localSize.x )
		{
			l_Pos.x += m_Labels[ (int)eLabel.BOTTOM_INFO_1 ].localSize.x;
		}
		m_GameObjects[(int)eGameObject.BOTTOM_INFO].transform.localPosition = l_Pos;
	}
	
	/// <summary>
	/// private関数
	/// </summary>
	
	// エリアターゲットを生成する
	private UIMissionAreaTarget CreateAreaTarget(GameObject i_OriginalTarget, GameObject i_OriginalSituation, string i_Name) {
		// エリアターゲット生成
		GameObject l_AreaTargetObject = Instantiate(i_OriginalTarget) as GameObject;
		// The target shares this object's parent instead of being its child, so toggling
		// RootObject does not hide it. That is why the Active setter toggles each target itself.
		l_AreaTargetObject.transform.parent = RootObject.transform.parent;
		
		// エリア状況生成
		GameObject l_AreaSituationObject = Instantiate(i_OriginalSituation) as GameObject;
		// Situation objects are placed under the situation panel found in Initialize.
		l_AreaSituationObject.transform.parent = m_GameObjects[(int)eGameObject.SITUATION_PANEL].transform;
		
		UIMissionAreaTarget l_AreaTarget = new UIMissionAreaTarget( l_AreaTargetObject, l_AreaSituationObject );
		l_AreaTarget.RootObject.name = i_Name;
		l_AreaTarget.UISituation.RootObject.name = i_Name + "_UISituation";
		return l_AreaTarget;
	}
	
	public void SetSearchRate(int i_Rate) {
		m_Labels[(int)eLabel.RESERCH_RATE].text = i_Rate.ToString();
		// The gauge width scales with the rate out of 100, so a rate of 45 gives an x scale of
		// 0.45.
		m_Sprites[(int)eSprite.RESERCH_RATE_GAGE].transform.localScale = new Vector3((float)i_Rate / 100f, 1f, 1f );
	}
	
	public void SetSearchRateActive(bool i_Active) {
		m_Labels[(int)eLabel.RESERCH_RATE].gameObject.SetActive(i_Active);
		m_Sprites[(int)eSprite.RESERCH_RATE_GAGE].gameObject.SetActive(i_Active);
	}
	
	public void SetAreaStressAverage(float i_AreaStressAverage) {
		// The value is capped at 9.9 for the text and the colour. The gauge fill is the capped
		// value divided by 9.9, so 4.95 gives 0.5, and 12 shows 9.9 with a full gauge.
		float l_AreaStressAverage = Mathf.Min(9.9f, i_AreaStressAverage);
		m_Labels[(int)eLabel.AREA_STRESS].text = l_AreaStressAverage.ToString("0.0");
		// 数値の文字色設定
		m_Labels[ (int)eLabel.AREA_STRESS ].color = UIMissionCommon.GetAreaStressColor( l_AreaStressAverage );
		// 平均エリアストレスゲージ
		m_Sprites[ (int)eSprite.AREA_STRESS_GAGE ].fillAmount = l_AreaStressAverage / 9.9f;
	}
	
	public void SetAreaStressAverageActive(bool i_Active) {
		m_Labels[(int)eLabel.AREA_STRESS].gameObject.SetActive(i_Active);
		m_Sprites[(int)eSprite.AREA_STRESS_GAGE].gameObject.SetActive(i_Active);
	}
	
	public void SetEventAreaStressAverage(float i_AreaStressAverage) {
		// Uses the same 9.9 cap and scale as the normal gauge, but only the gauge is updated and
		// there is no number label.
		float l_AreaStressAverage = Mathf.Min(9.9f, i_AreaStressAverage);
		// 平均エリアストレスゲージ
		m_Sprites[(int)eSprite.EVENT_AREA_STRESS_GAGE].fillAmount = l_AreaStressAverage / 9.9f;
	}
	
	public void SetEventAreaStressAverageActive(bool i_Active) {
		m_Sprites[(int)eSprite.EVENT_AREA_STRESS_GAGE].gameObject.SetActive(i_Active);
	}
	
	public void SetButtonActive(bool i_Active) {
		// Applies the same collider state to every button, including the background collider
		// button that handles area target taps.
		foreach (CommonButton l_Button in m_Buttons) {
			l_Button.SetValidCollider(i_Active);
		}
	}

	// エリア情報のボタンイベント
	private void OnClickUIMissionAreaPopupInfo( UIMissionAreaPopupInfo.eButton i_Button )
	{
		// Only the background press is handled, and it closes the window of the most recently
		// opened popup.
		switch (i_Button) {
		case UIMissionAreaPopupInfo.eButton.BG:
			Singleton<Evac_PopupWindowManager>.Instance.Close( UIMissionAreaPopupInfo.Window );
			UIMissionCommon.PlaySE( Evac_SoundDefine.Se.TYPE.POPUP_CLOSE );
			break;
		}
	}
	
	// ステージ切り替え完了
	void OnCompleteChangeStage() {
		// 古いデータの非アクティブ化
		SetPrevStageActive( false );

		// ボタンをアクティブに
		foreach (CommonButton l_Button in m_Buttons) {
			// Runs from the iTween completion message after the new background has slid in. It
			// hides the outgoing stage and makes every button clickable again.
			l_Button.SetValidCollider(true);
		}
	}
	
	// 前のマップのオブジェクトをアクティブにするかどうか
	void SetPrevStageActive( bool i_Active ) {
		// エリアターゲットリストのアクティブ化
		if (i_Active) {
			int l_Count = 0;
			// A null PrevStageData gives zero, so every previous target stays hidden. Otherwise
			// the first entries are shown, one per area of that stage, matching how Setup filled
			// the pool.
			int l_Num = (PrevStageData != null) ? PrevStageData.GetSortedAreaList().Count : 0;
			foreach (UIMissionAreaTarget l_AreaTarget in m_PrevAreaTargetList) {
				if (l_Count < l_Num) {
					l_AreaTarget.Active = true;
				} else {
					l_AreaTarget.Active = false;
				}
				l_Count++;
			}
		} else {
			// 非アクティブにする
			foreach (UIMissionAreaTarget l_AreaTarget in m_PrevAreaTargetList) {
				// Every previous target is hidden, however many were in use.
				l_AreaTarget.Active = false;
			}
		}
		
		// 背景スプライトのアクティブ化
		m_Sprites[(int)eSprite.AREA_MAP_BG_2].gameObject.SetActive( i_Active );
	}
}
