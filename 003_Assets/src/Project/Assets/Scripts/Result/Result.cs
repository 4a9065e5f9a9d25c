// @file  Result.cs
// @brief リザルト画面

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リザルト画面
/// </summary>
public class Result : MonoBehaviour
{
	/// <summary>
	/// Hierarchy paths are looked up with GameObject.Find; child paths in the arrays below are
	/// appended to these roots, so renaming a scene object means changing the string here.
	/// </summary>
	private static readonly string ROOT_RESULT_MAIN = "UIRoot/UiResult_Main";
	public static readonly string ROOT_AREA_STRESS_F = "UIRoot/UiResult_AreaStress_First";
	public static readonly string ROOT_AREA_STRESS = "UIRoot/UiResult_AreaStress";
	public static readonly string ROOT_EVENT_MISSION = "UIRoot/UiResult_AreaStress_First/Event_Object";
	private static readonly string ROOT_CHARA_RELEASE = "UIRoot/UiResult_CharaRelease";
	private static readonly string ROOT_MAIN_BG = "GameMenuMainBG";
	private static readonly string ROOT_PHOTO_GET = "GameMenuCommonPhotoGet";

	/// <summary>
	/// Must match the ten entries returned by GetNumCountLabelIndex, because UpdateNumberCount and
	/// StartNumberCount loop exactly this many times over m_NumCounters.
	/// </summary>
	private static readonly int MAX_USE_NUM_COUNTER = 10;						// 最大使用する数のカウンター数
	/// <summary>
	/// Each NumberCounter is built with this duration in seconds, so every value rolls from old to
	/// new in the same half second.
	/// </summary>
	private static readonly float NUM_COUNT_TIME = 0.5f;						// カウンターを増やす時間
	/// <summary>
	/// Touches in a tutorial state are ignored until m_TouchWaitTime passes this many seconds,
	/// counted again from zero on each new page.
	/// </summary>
	private static readonly float TUTORIAL_TOUCH_WAIT_TIME = 2.0f;						// チュートリアルの文字が完全に表示されるまでのタッチ不能時間
	/// <summary>
	/// Applied to rise labels whose change counts as good: a negative area stress or psychohazard
	/// change, or a portal point gain above zero.
	/// </summary>
	private static readonly Color POSITIVE_COLOR = new Color(0.0f,0.8784314f,1.0f);	// 上昇値がプラスの時の色

	// リザルトタイプごとのオブジェクト名
	private static readonly string[] RESULT_OBJ_NAMES =
	{
		"/FAILCLEAR",
		"/NORMALCLEAR",
		"/BESTCLEAR",
		"/RETIRE",
	};
	// キャラクター画像のパス
	private static readonly string[] CHARA_OBJ_PATH =
	{
		"/Player/Chara_img",
		"/SupportMember/Chara_img",
	};
	// プレイヤーキャラクターのスプライト名（性別ごと）
	private static readonly string[] PLAYER_CHARACTER_SPRITE_NAME =
	{
		string.Empty,
		"CharacterFace_KOMISSATARO_M",
		"CharacterFace_KOMISSAHANAKO_M",
	};
	// タッチスクリーンのパス
	private static readonly string[] TOUCH_SCREEN_OBJ_PATH =
	{
		ROOT_CHARA_RELEASE + "/TouchScreen",
		ROOT_AREA_STRESS_F + "/TouchScreen",
		ROOT_AREA_STRESS + "/TouchScreen",
		ROOT_EVENT_MISSION + "/Event_TouchScreen",
		ROOT_RESULT_MAIN + "/TOUCHSCREEN",
	};
	// ラベルのパス
	private static readonly string[] LABELS_OBJ_PATH =
	{
		"/Title/AreaName",
		"/Title/MissionName",
		"/Player/CharacterNameFont/PlayerName",
		"/Player/CrimeCoefficientParts02Font/CC",
		"/Player/CrimeCoefficientParts02Font/RiseValue",
		"/Player/ResultStatusParts01Font/StatusCount",
		"/Player/ResultStatusParts01Font/RiseValue",
		"/Player/ResultStatusParts02Font/StatusCount",
		"/Player/ResultStatusParts02Font/RiseValue",
		"/Player/ResultStatusParts03Font/StatusCount",
		"/Player/ResultStatusParts03Font/RiseValue",
		"/SupportMember/CharacterNameFont/CharacterName",
		"/SupportMember/CharacterNameFont/Romaji",
		"/SupportMember/CrimeCoefficientParts02Font/CC",
		"/SupportMember/CrimeCoefficientParts02Font/RiseValue",
		"/SupportMember/ResultStatusParts01Font/StatusCount",
		"/SupportMember/ResultStatusParts01Font/RiseValue",
		"/SupportMember/ResultStatusParts02Font/StatusCount",
		"/SupportMember/ResultStatusParts02Font/RiseValue",
		"/SupportMember/ResultStatusParts03Font/StatusCount",
		"/SupportMember/ResultStatusParts03Font/RiseValue",
		"/ResultvalueParts11/AreaStressAverageValueFont/Num",
		"/ResultvalueParts11/AreaStressAverageValueFont/RiseValue",
		"/ResultvalueParts12/PsychohazardFont/RiseValue",
		"/ResultvalueParts13/PortalPointFont/Num",
		"/ResultvalueParts13/PortalPointFont/RiseValue",
		"/ResultDominatorParts01/ResultDominatorParts01Font/Value",
		"/ResultDominatorParts02/ResultDominatorParts02Font/Value",
		"/ResultDominatorParts03/ResultDominatorParts03Font/Value",
	};
	// チュートリアルの文字
	private static readonly string[] TUTORIAL_STRING =
	{
		"クリアした[MISSION]が存在するエリアは、\nエリアストレスが低下する。\nだが、それ以外のエリアは\n[00e0ff]エリアストレスが上昇する[-]場合がある。",
		"今後、エリアが複数開放された時は\n注意する事だ。\nエリアストレスが上昇し続けると、\n[00e0ff]サイコハザード[-]を引き起こしかねん。",
		"君の動き次第で[00e0ff]クリア評価[-]が決まる。\n評価が高ければ得られる成長値も高い。\n\n[MISSION][00e0ff]スタート前の話[-]は、\nしっかり聞いていたか？",
		"監視官として君が遂行するべき\n[MISSION]の主な流れはこんな感じだ。\n理解できたか？",
		"エリアストレスの平均値が高かったり、\nサイコハザードが発生している時は\n[00e0ff]犯罪係数が上がりやすい[-]。\n[00e0ff]注意することだな[-]。",
	};

	/// <summary>
	/// リザルトのタイプの列挙子
	/// </summary>
	public enum eResultType
	{
		/// <summary>
		/// The numeric value indexes RESULT_OBJ_NAMES in SetResultType, so the order here must
		/// match that array; MAX is only the count.
		/// </summary>
		FAIL,		// 失敗
		NORMAL_CLEAR,		// ノーマルクリア
		BEST_CLEAR,		// ベストクリア
		RETIRE,		// リタイア
		MAX,
	}
	/// <summary>
	/// キャラクターの列挙子
	/// </summary>
	private enum eCharaType
	{
		/// <summary>
		/// Indexes CHARA_OBJ_PATH and m_Chara; PLAYER is element 0 and SUPPORT element 1.
		/// </summary>
		PLAYER,				// プレイヤー
		SUPPORT,			// サポート
		MAX,
	}
	/// <summary>
	/// ステートの列挙子
	/// </summary>
	private enum eState
	{
		/// <summary>
		/// The enum order is not the play order; the sequence comes from m_StateOrder, built in
		/// SetStateOrder, and only states added there are visited.
		/// </summary>
		FADE_IN,				// フェードイン
		FIRST_TUTORIAL1,		// 一回目のチュートリアル１
		FIRST_TUTORIAL2,		// 一回目のチュートリアル２
		FIRST_TUTORIAL3,		// 一回目のチュートリアル３
		SECOND_TUTORIAL,		// 二回目のチュートリアル
		VIEW_CHARA_RELEASE,		// キャラクター解放
		VIEW_AREA_STRESS,		// エリアストレス
		VIEW_PHOTO_GET,			// フォトの再生
		MAIN,					// メイン
		GET_ITEM,				// アイテム獲得
		GET_MEDAL,				// 記章獲得
		FADE_OUT,				// フェードアウト
	}
	/// <summary>
	/// テキストの種類の列挙子
	/// </summary>
	enum eTutorialStringType
	{
		/// <summary>
		/// Indexes TUTORIAL_STRING; m_TutorialStringType holds MAX when no page waits for a touch.
		/// </summary>
		FIRST_TUTORIAL1_1,	// 一回目のチュートリアル１−１
		FIRST_TUTORIAL1_2,	// 一回目のチュートリアル１−２
		FIRST_TUTORIAL2_1,	// 一回目のチュートリアル２−１
		FIRST_TUTORIAL3_1,	// 一回目のチュートリアル３−１
		SECOND_TUTORIAL,	// 二回目のチュートリアル

		MAX,
	}
	/// <summary>
	/// タッチスクリーンの列挙子
	/// </summary>
	private enum eTouchScreen
	{
		/// <summary>
		/// Each value indexes TOUCH_SCREEN_OBJ_PATH and m_ObjTouchScreen, so both must keep the
		/// same order.
		/// </summary>
		CHARA_RELEASE,		// キャラクター解放
		AREA_STRESS_F,		// エリアストレスの初回
		AREA_STRESS,		// エリアストレスの二回目以降
		EVENT_MISSION,		// イベントミッション
		MAIN,				// メイン
		MAX,
	}
	/// <summary>
	/// ラベルの列挙子
	/// </summary>
	private enum eLabel
	{
		/// <summary>
		/// Each value indexes LABELS_OBJ_PATH and m_Labels; inserting an entry here needs a path at
		/// the same position in that array.
		/// </summary>
		TITLE_AREA_NAME,			// タイトル領域名
		TITLE_MISSION_NAME,			// タイトルミッション名
		MEM1_NAME,					// メンバー１名前
		MEM1_CRIME_COEFF,			// メンバー１犯罪係数
		MEM1_CRIME_RISE,			// メンバー１犯罪係数上昇値
		MEM1_BODY_COEFF,			// メンバー１体力値
		MEM1_BODY_RISE,				// メンバー１体力値上昇値
		MEM1_INTELLI_COEFF,			// メンバー１知力値
		MEM1_INTELLI_RISE,			// メンバー１知力値上昇値
		MEM1_MENTAL_COEFF,			// メンバー１精神値
		MEM1_MENTAL_RISE,			// メンバー１精神値上昇値
		MEM2_NAME,					// メンバー２ネームフォント
		MEM2_NAME_ROMAJI,			// メンバー２ネームフォントのローマ字
		MEM2_CRIME_COEFF,			// メンバー２犯罪係数
		MEM2_CRIME_RISE,			// メンバー２犯罪係数上昇値
		MEM2_BODY_COEFF,			// メンバー２体力値
		MEM2_BODY_RISE,				// メンバー２体力値上昇値
		MEM2_INTELLI_COEFF,			// メンバー２知力値
		MEM2_INTELLI_RISE,			// メンバー２知力値上昇値
		MEM2_MENTAL_COEFF,			// メンバー２精神値
		MEM2_MENTAL_RISE,			// メンバー２精神値上昇値
		AREA_STRESS_AVE,			// エリアストレス平均値
		AREA_STRESS_RISE,			// エリアストレス平均値上昇値
		PSYCHOHAZARD_RISE,			// サイコハザード発生値
		PORTAL_POINT_NUM,			// ポータルポイント
		PORTAL_POINT_RISE,			// ポータルポイント上昇値
		DOMINATOR_VAL,				// ドミネーター
		ELIMINATOR_VAL,				// エリミネーター
		DECOMPOSER_VAL,				// デコンポーザー

		MAX,
	}

	/// <summary>
	/// Instantiated once in Start to create the photo-get presenter.
	/// </summary>
	[SerializeField]
	private GameObject	photoGetPrefabs;
	/// <summary>
	/// Passed to the popup manager when the GET_ITEM state opens the item window.
	/// </summary>
	[SerializeField]
	private GameObject	itemGetPrefabs;

	/// <summary>
	/// Started on entering GET_MEDAL; its isComplete flag ends that state.
	/// </summary>
	[SerializeField]
	private GameMenuMedalEffect medalGetEffect;

	/// <summary>
	/// Holds the current step; it is written only at the end of SetNextState, after the exit and
	/// entry actions have run.
	/// </summary>
	private eState m_State;

	private UISprite[] m_Chara = new UISprite[(int)eCharaType.MAX];				// キャラクター
	private UILabel[] m_Labels = new UILabel[(int)eLabel.MAX];					// ラベル
	private GOAnimation[] m_ObjTouchScreen = new GOAnimation[(int)eTouchScreen.MAX];	// タッチスクリーン

	private ChangeFloatNum m_PlayerCrimeCoef = new ChangeFloatNum();			// プレイヤーの犯罪係数
	private ChangeFloatNum m_SupportCrimeCoef = new ChangeFloatNum();			// サポートキャラクターの犯罪係数
	private eResultType m_ResultType;											// リザルトタイプ
	private CharaReleaseWindow m_CharaReleaseWindow;							// キャラクター解放ウィンドウ
	private ResultFrame m_ResultFrame;											// リザルトフレーム
	private AreaStressWindowManager m_ASWindowMng;								// エリアストレスウィンドウマネージャー
	/// <summary>
	/// Filled once by SetStateOrder; GotoNextState moves to the entry after the current state, and
	/// IsGotoState checks membership.
	/// </summary>
	private List<eState> m_StateOrder = new List<eState>();						// ステートの順番
	/// <summary>
	/// Entries stay null until StartNumberCount fills them on entering MAIN, so UpdateNumberCount
	/// must not run before that.
	/// </summary>
	private NumberCounter[] m_NumCounters = new NumberCounter[MAX_USE_NUM_COUNTER];	// 数値カウンター
	/// <summary>
	/// Set each frame in Update; state handlers clear it to swallow a touch, and anything left true
	/// afterwards plays the touch sound.
	/// </summary>
	private bool m_IsTouch;														// タッチしたかどうか
	private GameMenu.GameMenuMainBG m_MainBG;						// メニューの背景
	private GameMenuCommonPhotoGet m_PhotoGet;					// 写真獲得

	private UIBattleTutorial m_Tutorial;										// チュートリアル
	/// <summary>
	/// MAX means no tutorial page is showing, so a touch in UpdateTutorial matches no branch.
	/// </summary>
	private eTutorialStringType m_TutorialStringType = eTutorialStringType.MAX;	// チュートリアルの文字
	private float m_TouchWaitTime;												// タッチ不能時間

	/// <summary>
	/// Set in SetStateOrder and passed to AreaStressWindowManager, so SetStateOrder must run first;
	/// it stays false on a retire.
	/// </summary>
	private bool m_IsFirstClear;												// 初回クリアかどうか
	private bool m_IsEventMission;												// イベントミッションかどうか
	/// <summary>
	/// Becomes true once all ten counters have ended; after that UpdateMain stops calling
	/// UpdateNumberCount.
	/// </summary>
	private bool m_IsEndCountAll;												// 数字を数えるのが全部終わったかどうか
	/// <summary>
	/// Set on entering FADE_OUT and cleared once the fade finishes, so the scene decision in
	/// UpdateFadeOut runs only once.
	/// </summary>
	private bool m_IsStartFade;													// フェードが始まったかどうか

	/// <summary>
	/// Handed to UIBattleTutorial in Start as the root of the tutorial message UI.
	/// </summary>
	public GameObject m_BattleTuto_root;

	/// <summary>
	/// Filled in SetLabelTextAll from the first given item with ID 1005; it stays zero when no such
	/// item exists.
	/// </summary>
	private int m_GetPortalPoint;	// 獲得ポータールポイント

	/// <summary>
	/// Shared by MissionStartConnectingCheck, which reads its isError flag after Process finishes.
	/// </summary>
	private ApiProcess apiProcess = new ApiProcess();	// 通信処理

	/// <summary>
	/// 初期化
	/// </summary>
	//------------------------------------------------------------------------------
	private void Start()
	{
		// Character sprites and labels are found through their full paths; each path must exist
		// and be active in the scene, or GetComponent is called on a null result.
		for( int i = 0 ; i < (int)eCharaType.MAX; i++ )
		{
			m_Chara[i] = GameObject.Find( ROOT_RESULT_MAIN + CHARA_OBJ_PATH[i] ).GetComponent<UISprite>();
		}
		for( int i = 0 ; i < (int)eLabel.MAX; i++ )
		{
			m_Labels[i] = GameObject.Find( ROOT_RESULT_MAIN + LABELS_OBJ_PATH[i] ).GetComponent<UILabel>();
		}

		// タッチスクリーンの生成
		for( int i = 0 ; i < (int)eTouchScreen.MAX; i++ )
		{
			// Every touch-screen prompt starts hidden; the update methods turn on the one they
			// need when its animation is not already playing.
			m_ObjTouchScreen[i] = new GOAnimation( TOUCH_SCREEN_OBJ_PATH[i] );
			m_ObjTouchScreen[i].SetActive( false );
		}

		m_CharaReleaseWindow = new CharaReleaseWindow( ROOT_CHARA_RELEASE );
		m_CharaReleaseWindow.SetActive( false );

		// The photo presenter is created hidden here, and ExecutePhotoGetCoroutine loads and plays
		// it later.
		GameObject photoGetObj = (GameObject)UnityEngine.Object.Instantiate( photoGetPrefabs ) as GameObject;
		m_PhotoGet = photoGetObj.GetComponent<GameMenuCommonPhotoGet>();
		m_PhotoGet.Initialize( Camera.main, GameMenu.GameMenuCommonBackground.TABLE_LIST_ID.PHOTO_GET , null);
		m_PhotoGet.goActive = false;


		// Any ClearType other than FAIL, NORMAL or BEST is treated as a retire.
		if( Singleton<MissionDataManager>.Instance.ResultData.ClearType == (int)MissionClearType.FAIL )
		{
			// クリア失敗
			m_ResultType = eResultType.FAIL;
		}
		else if( Singleton<MissionDataManager>.Instance.ResultData.ClearType == (int)MissionClearType.NORMAL )
		{
			// ノーマルクリア
			m_ResultType = eResultType.NORMAL_CLEAR;
		}
		else if( Singleton<MissionDataManager>.Instance.ResultData.ClearType == (int)MissionClearType.BEST )
		{
			// ベストクリア
			m_ResultType = eResultType.BEST_CLEAR;
		}
		else
		{
			// リタイア
			m_ResultType = eResultType.RETIRE;
		}

		// This must run before IsGotoState is used below and before AreaStressWindowManager is
		// built, since it fills m_StateOrder and sets m_IsFirstClear.
		SetStateOrder();

		// イベントミッションかどうか
		int missionId = Singleton<MissionDataManager>.Instance.ResultData.MissionId;
		// A mission counts as an event mission when its area's type passes
		// UIMissionCommon.IsEventAreaType; this flag chooses the touch screen in
		// UpdateViewAreaStress.
		int areaId = Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId( missionId );
		AreaMaster areaMaster = Singleton<MasterDataManager>.Instance.GetAreaMaster( areaId );
		m_IsEventMission = UIMissionCommon.IsEventAreaType( areaMaster.type );

		ResultData resultData = Singleton<MissionDataManager>.Instance.ResultData;
		PlayerBase playerBase = resultData.ResultChara.PlayerBase;
		SupportCharacter supportChara = resultData.ResultSupportChara.SupportChara;

		// キャラクター顔の作成
		m_Chara[0].spriteName = PLAYER_CHARACTER_SPRITE_NAME[playerBase.Gender];
		// The player face is chosen by using Gender as an index into PLAYER_CHARACTER_SPRITE_NAME,
		// where index 0 is an empty name; the support face comes from its character ID.
		m_Chara[1].spriteName = PSY_CommonUtility.GetCharacterFaceSpriteNameM( supportChara.CharacterId );

		// キャラクター解放ウィンドウの設定
		if( IsGotoState( eState.VIEW_CHARA_RELEASE ) )
		{
			// Only set up when VIEW_CHARA_RELEASE is in the state order, which requires a
			// non-retire result and UnlockSupporter other than -1.
			int supportCharaId = Singleton<MissionDataManager>.Instance.ResultData.UnlockSupporter;
			m_CharaReleaseWindow.SetSpriteName( supportCharaId );
		}
		if( IsGotoState( eState.VIEW_PHOTO_GET ) )
		{
			// The coroutine starts loading now, so the asset can be ready by the time the state
			// machine reaches VIEW_PHOTO_GET.
			StartCoroutine( ExecutePhotoGetCoroutine() );
		}

		// 犯罪係数
		m_PlayerCrimeCoef.Old = resultData.ResultChara.ResultCrimeCoef.Old / 10.0f; // 10で割って0.0あたりだが
		// Crime coefficients arrive in tenths, so 853 becomes 85.3; these values must be set
		// before SetLabelTextAll and SetNumCounterValue read them.
		m_PlayerCrimeCoef.Now = resultData.ResultChara.ResultCrimeCoef.Now / 10.0f;
		m_SupportCrimeCoef.Old = resultData.ResultSupportChara.ResultCrimeCoef.Old / 10.0f;
		m_SupportCrimeCoef.Now = resultData.ResultSupportChara.ResultCrimeCoef.Now / 10.0f;
		// The starting color of the coefficient label comes from the character data, not from the
		// counted value.
		m_Labels[(int)eLabel.MEM1_CRIME_COEFF].color = GameMenu.GameMenuEvacUtility.GetCrimCoefColor( playerBase, false );
		m_Labels[(int)eLabel.MEM2_CRIME_COEFF].color = GameMenu.GameMenuEvacUtility.GetCrimCoefColor( supportChara, false );

		// エリアストレスウィンドウマネージャー生成
		m_ASWindowMng = new AreaStressWindowManager( m_IsFirstClear, m_IsEventMission, m_ResultType );
		m_ASWindowMng.SetActive( false );

		// メニュー背景
		m_MainBG = GameObject.Find( ROOT_MAIN_BG ).GetComponent<GameMenu.GameMenuMainBG>();
		// The background is scaled to match UIRoot so it lines up with the result UI.
		m_MainBG.transform.localScale = GameObject.Find( "UIRoot" ).transform.localScale;
		m_MainBG.Iniitalize( null );
		m_MainBG.PlayStatic();

		m_Tutorial = new UIBattleTutorial( m_BattleTuto_root );

		// This creates m_ResultFrame, which UpdateMain uses without a null check, and turns off
		// the frames for the other result types.
		SetResultType( m_ResultType );	// リザルトタイプの設定
		// Labels first show the old values and the signed changes; the counters replace the
		// numbers later in MAIN.
		SetLabelTextAll();	// ラベルのテキストの全設定
		// Rise labels and weapon values stay hidden until the MAIN state shows them.
		SetFirstHideLabels( false );	// 最初は非表示処理をするラベルを設定

		// m_State still has its default FADE_IN, so the exit switch in SetNextState does nothing
		// and only the two-second fade-in starts.
		SetNextState( eState.FADE_IN );

		// 勝利音
		if (BCR_TPS_Audio.Instance != null && Singleton<SoundManager>.Instance != null)
		{
			// The win music plays in a loop only when a BGM player and sound manager exist and BGM
			// is not muted.
			if (Singleton<SoundManager>.Instance.IsMute(Evac_SoundDefine.SOUND_TYPE.BGM) == false)
			{
				Singleton<SoundManager>.Instance.EnableAudioListener( true );
				string fileName = BattleSoundDefine.Bgm.fileName[(int)BattleSoundDefine.Bgm.eType.WIN];
				AudioSource src = (BCR_TPS_Audio.Instance.PlayMusic( fileName )).audio;
				src.loop = true;
			}
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	//------------------------------------------------------------------------------
	private void Update()
	{
		// タッチしたかどうか
		m_IsTouch = Input.GetButtonUp("Fire1");
		// While the screen-collider manager is active, touches are dropped so input cannot reach
		// the result screen.
		if (ScreenColliderManager.IsActive())	// 画面制御に引っかかっていたら、強制でタッチフラグを折る
		{
			m_IsTouch = false;
		}


		// Each handler may call GotoNextState or clear m_IsTouch; the fade states return early, so
		// they never play the touch sound.
		switch( m_State )
		{
		case eState.FADE_IN:			// フェードイン
			// No touch sound plays during the fade.
			UpdateFadeIn();
			return;
		case eState.FIRST_TUTORIAL1:	// 一回目のチュートリアル１
		case eState.FIRST_TUTORIAL2:	// 一回目のチュートリアル２
		case eState.FIRST_TUTORIAL3:	// 一回目のチュートリアル３
		case eState.SECOND_TUTORIAL:	// 二回目のチュートリアル
			// All four tutorial states share one handler; which page shows is tracked by
			// m_TutorialStringType.
			UpdateTutorial();
			break;
		case eState.VIEW_CHARA_RELEASE:	// キャラクター解放
			UpdateViewCharaRelease();
			break;
		case eState.VIEW_AREA_STRESS:	// エリアストレス
			UpdateViewAreaStress();
			break;
		case eState.VIEW_PHOTO_GET:		// フォトの再生
			UpdateViewPhotoGet();
			break;
		case eState.MAIN:				// メイン
			UpdateMain();
			break;
		case eState.GET_ITEM:
			UpdateGetItem();
			break;
		case eState.GET_MEDAL:
			UpdateGetMedal();
			break;
		case eState.FADE_OUT:			// フェードアウト
			UpdateFadeOut();
			// Returns so a touch on the fade-out frame makes no sound.
			return;
		}

		// タッチ音を鳴らす
		if( m_IsTouch )
		{
			// Reached only when the handler left the touch standing, so each accepted touch plays
			// the OK sound once.
			PlayTouchSe();
			m_IsTouch = false;
		}
	}
	/// <summary>
	/// フェードイン更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateFadeIn()
	{
		// Once ScreenFader reports the fade-in as over, the state moves to the entry after FADE_IN
		// in m_StateOrder.
		if( !Singleton< ScreenFader >.Instance.IsFadeIn() )
		{
			GotoNextState();
		}
	}
	/// <summary>
	/// チュートリアルの更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateTutorial()
	{
		// チュートリアルが終了したら次へ
		if( m_Tutorial.IsEndTutorial  )
		{
			// There is no return after this, so the touch check below still runs on the frame of
			// the change.
			GotoNextState();
		}

		// The delay is counted in game time from BCR_TPS_Time, and a touch counts only after it
		// exceeds two seconds.
		m_TouchWaitTime += BCR_TPS_Time.GetDeltaTime();
		if( m_IsTouch && m_TouchWaitTime > TUTORIAL_TOUCH_WAIT_TIME )
		{
			// Only the first tutorial's first step has two pages; a touch there swaps in the
			// second page and starts the delay again.
			if( m_TutorialStringType == eTutorialStringType.FIRST_TUTORIAL1_1 )
			{
				m_TouchWaitTime = 0;

				// 2ページ目は表示だけを行う
				m_TutorialStringType = eTutorialStringType.FIRST_TUTORIAL1_2;
				m_Tutorial.SetText( TUTORIAL_STRING[(int)m_TutorialStringType] );
				
				return;
			}
			else if( m_TutorialStringType == eTutorialStringType.FIRST_TUTORIAL1_2 )
			{
				// The second page's touch closes the message; the state advances on a later frame,
				// when IsEndTutorial becomes true.
				m_TutorialStringType = eTutorialStringType.MAX;

				// チュートリアル終了！
				m_Tutorial.EndMessage();
			}
			else if( m_TutorialStringType == eTutorialStringType.FIRST_TUTORIAL2_1 )
			{
				m_TutorialStringType = eTutorialStringType.MAX;

				// チュートリアル終了！
				m_Tutorial.EndMessage();
			}
			else if( m_TutorialStringType == eTutorialStringType.FIRST_TUTORIAL3_1 )
			{
				m_TutorialStringType = eTutorialStringType.MAX;

				// チュートリアル終了！
				m_Tutorial.EndMessage();
			}
			else if( m_TutorialStringType == eTutorialStringType.SECOND_TUTORIAL )
			{
				m_TutorialStringType = eTutorialStringType.MAX;

				// チュートリアル終了！
				m_Tutorial.EndMessage();
			}
		}
		else
		{
			// Touches before the delay, and frames with no touch, are cleared so no touch sound
			// plays.
			m_IsTouch = false;
		}
	}
	/// <summary>
	/// キャラクター解放の表示の更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateViewCharaRelease()
	{
		// キャラクター解放のウィンドウの開閉アニメーションが終わるまで待つ
		if( !m_CharaReleaseWindow.IsEndOpenAnimation() )
		{
			// While the open animation is still running, nothing else is checked.
			return;
		}
		// キャラクター解放の表示のクローズアニメーションが終わっていたら次へ
		if( m_CharaReleaseWindow.IsEndCloseAnimation() )
		{
			// The window runs open, touch, then close; once the close animation finishes, the next
			// state begins.
			GotoNextState();
			return;
		}
	
		// タッチスクリーンの開始
		if( !m_ObjTouchScreen[(int)eTouchScreen.CHARA_RELEASE].IsPlayAnimation( string.Empty ) )
		{
			// The prompt is switched on each frame its animation is not playing.
			m_ObjTouchScreen[(int)eTouchScreen.CHARA_RELEASE].SetActive( true );
		}
		// タッチしていたら終了処理開始
		if( m_IsTouch )
		{
			// 演出中はタッチさせない
			if( m_CharaReleaseWindow.IsPlayOpenOrClose() )
			{
				// A touch during the open or close animation is dropped with no sound.
				m_IsTouch = false;
				return;
			}
			else
			{
				// メッセージウィンドウ終了！
				m_CharaReleaseWindow.Close();
			}
		}
	}
	/// <summary>
	/// エリアストレスの表示の更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateViewAreaStress()
	{
		// カウントアップが終わっていない、もしくは終了アニメーションが終わっていなかったら更新
		if( !m_ASWindowMng.IsEndCountAll || !m_ASWindowMng.IsEndAnimationAll )
		{
			// Touches are cleared before the call, so the manager always gets false and cannot be
			// skipped by touching.
			m_IsTouch = false;
			m_ASWindowMng.Update( m_IsTouch );
			return;
		}

		// タッチスクリーンの開始
		if( m_IsEventMission )
		{
			// An event mission uses its own prompt whatever m_IsFirstClear says; otherwise a first
			// clear picks the first-time layout.
			if( !m_ObjTouchScreen[(int)eTouchScreen.EVENT_MISSION].IsPlayAnimation( string.Empty ) )
			{
				m_ObjTouchScreen[(int)eTouchScreen.EVENT_MISSION].SetActive( true );
			}
		}
		else
		{
			if( m_IsFirstClear )
			{
				if( !m_ObjTouchScreen[(int)eTouchScreen.AREA_STRESS_F].IsPlayAnimation( string.Empty ) )
				{
					m_ObjTouchScreen[(int)eTouchScreen.AREA_STRESS_F].SetActive( true );
				}
			}
			else
			{
				if( !m_ObjTouchScreen[(int)eTouchScreen.AREA_STRESS].IsPlayAnimation( string.Empty ) )
				{
					m_ObjTouchScreen[(int)eTouchScreen.AREA_STRESS].SetActive( true );
				}
			}
		}

		// タッチされたら次へ
		if( m_IsTouch )
		{
			// Only after counting and the ending animations finish does a touch move on to the
			// next state.
			GotoNextState();
		}
	}
	/// <summary>
	/// フォトの再生の更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateViewPhotoGet()
	{
		// フォト取得演出が終了したら
		if( !m_PhotoGet.isPlaying && !m_PhotoGet.isLoading )
		{
			// 次へ
			GotoNextState();
		}

		// Touches are swallowed for the whole photo step; it ends once the presenter is neither
		// loading nor playing, even if no photo was ever loaded.
		m_IsTouch = false;	// タッチさせない
	}
	/// <summary>
	/// メインの更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateMain()
	{
		// カウントアップが終わっていなかったら更新
		if( !m_IsEndCountAll )
		{
			// Counting comes first and takes the touch itself: UpdateNumberCount uses it to finish
			// all counters at once.
			m_IsTouch = false;
			UpdateNumberCount();
			return;
		}

		// メインの演出中の処理
		if( m_ResultFrame.IsPlayOpenOrClose() || m_ResultFrame.IsPlayFontAnimation() )
		{
			// Touches during frame animations are dropped, but updating continues below.
			m_IsTouch = false;
		}

		// メインのクローズのアニメーションが終わっていたら次へ
		if( m_ResultFrame.IsEndCloseAnimation() )
		{
			// The flow is count, open frame, frame update, touch prompt, close; the finished close
			// animation ends MAIN.
			GotoNextState();
			return;
		}
		
		// While the frame reports IsUpdate, it is driven by its own Update; the prompt and the
		// close on touch come only after that.
		if( m_ResultFrame.IsUpdate )
		{
			// リザルトフレームの更新
			m_ResultFrame.Update();
		}
		else
		{
			// タッチスクリーンの開始
			if( !m_ObjTouchScreen[(int)eTouchScreen.MAIN].IsPlayAnimation( string.Empty ) )
			{
				m_ObjTouchScreen[(int)eTouchScreen.MAIN].SetActive( true );
			}
			// タッチされたらメインクローズ開始
			if( m_IsTouch )
			{
				// Starting the close is the only way MAIN ends; IsEndCloseAnimation picks it up on
				// a later frame.
				m_ResultFrame.Play( ResultFrame.eFrameState.CLOSE );
			}
		}
	}
	/// <summary>
	/// アイテム獲得の更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateGetItem()
	{
		// The item popup's close callback moves the state on, so this only keeps touches from
		// making a sound.
		m_IsTouch = false;
	}

	private void ItemGetWindowCloseCallback( Evac_PopupWindow window )
	{
		// Registered when GET_ITEM opens the popup; closing the window is what leaves GET_ITEM.
		GotoNextState();
	}

	/// <summary>
	/// メダルの更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateGetMedal()
	{
		// Touches make no sound during the medal effect; it moves on by itself when the effect
		// completes.
		m_IsTouch = false;

		if( medalGetEffect.isComplete )
		{
			GotoNextState();
		}
	}
	/// <summary>
	/// フェードアウト更新
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateFadeOut()
	{
		// フェードが始まっていなかったら更新なし
		if( !m_IsStartFade )
		{
			// m_IsStartFade is set on entering FADE_OUT and cleared below, so this body runs once
			// after the fade-out ends.
			return;
		}

		if( !Singleton< ScreenFader >.Instance.IsFadeOut() )
		{
			m_IsStartFade = false;

			// 遷移先のシーンを決める
			string nextScene = PSY_SceneManager.SCENE_GAME_MENU;

			// The next scene defaults to the game menu; the karanomori branches below only apply
			// while the core state is still Result.
			if( Singleton<MissionDataManager>.Instance.Core.InGameStateValue == MissionCoreManager.InGameState.Result )
			{
				int stageId = Singleton<MissionDataManager>.Instance.GetStageIdFromMissionId( Singleton<MissionDataManager>.Instance.Core.PlayedMissionId );
				StageData stageData = Singleton< MissionDataManager >.Instance.GetStageData( stageId );
				// カラの森レポートを提出
				if( stageData != null )
				{
					int reportNum = stageData.KaranomoriReportNum;
				
					// Karanomori handling needs an occurrence and a result that is neither fail
					// nor retire; status 2 and status 3 lead to different paths, and any other
					// status keeps the menu.
					if( Singleton<MissionDataManager>.Instance.Core.KaranomoriOccurrence && m_ResultType != eResultType.FAIL && m_ResultType != eResultType.RETIRE )
					{
						int karanomoriStatus = Singleton<MissionDataManager>.Instance.ResultData.KaranomoriStatus;
						if( karanomoriStatus == 2 )
						{
							// ADVID取得
							int successId = Singleton<MissionDataManager>.Instance.Adv.GetKaranomoriSuccessId( stageId );
							// A success ID of zero or less gives an empty string, which falls back
							// to the default success ADV below.
							string advID = ( successId > 0 ) ? successId.ToString() : string.Empty;
							int battleID = Singleton<MissionDataManager>.Instance.Adv.GetKaranomoriBattleId( stageId );

							Singleton<MissionDataManager>.Instance.Core.SetKaranomoriFlag( true, true );

							if( string.IsNullOrEmpty( advID ) == true )
							{
								// 成功ミッションで指定してない場合、成功時はこのADV
								advID = "riz_karanomori_success";
							}
							Singleton<MissionDataManager>.Instance.Core.SetKaranomoriId( string.Empty, advID, string.Empty, battleID );
						
							// The success path keeps nextScene as the menu; the scene change comes
							// from MissionStartConnectingCheck after the server call, while an
							// indicator shows.
							Singleton<ScreenFader>.Instance.FadeIn( -1.0f );	// 暗くしておく
							ScreenColliderManager.SetIndicator(true, "ResultLoading");
							StartCoroutine( MissionStartConnectingCheck(battleID));

						}
						else if( karanomoriStatus == 3 )
						{
							// ADVID取得
							int advId = Singleton<MissionDataManager>.Instance.Adv.GetKaranomoriFailId( stageId, reportNum );
							// Same fallback as for success: an ID of zero or less uses the default
							// fail ADV.
							string advID = ( advId > 0 ) ? advId.ToString() : string.Empty;

							Singleton<MissionDataManager>.Instance.Core.SetKaranomoriFlag( true, false );

							// 失敗時はADVIDをセットして行く
							if( string.IsNullOrEmpty( advID ) == true  )
							{
								// 失敗ミッションで指定してない場合、失敗時はこのADV
								advID = "riz_karanomori_fail";
							}
							Singleton<MissionDataManager>.Instance.Core.SetKaranomoriAdvId( string.Empty, advID, string.Empty );
							// The fail path goes straight to the ADV scene without a server call.
							nextScene = PSY_SceneManager.SCENE_ADV;
						}
					}
				}
			}

			// メニューへ戻る種類を指定
			if( nextScene == PSY_SceneManager.SCENE_GAME_MENU )
			{
				// Tells the menu scene it was entered from an in-game result; this is also set on
				// the karanomori success path, where nextScene is still the menu.
				Singleton<GlobalDataManager>.Instance.returnMenuType = RETURN_MENU_TYPE.RESULT_IN_GAME;
			}

			// The scene changes here only when no fade-in is in progress; otherwise this method
			// does not change scenes.
			if( !Singleton< ScreenFader >.Instance.IsFadeIn() )
			{
				SetNextScene( nextScene );
			}
		}
	}

	/// <summary>
	/// 状態遷移
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetNextScene( string i_nextScene )
	{
		// The core in-game state is advanced before each scene change made by this class.
		Singleton<MissionDataManager>.Instance.Core.NextInGameState();
		PSY_SingletonMono< PSY_SceneManager >.instance.ChangeScene( i_nextScene, true );
	}

	/// <summary>
	/// The argument is the karanomori battle ID from UpdateFadeOut; it is sent as the start ID and
	/// also used to look up the MissionMaster.
	/// </summary>
	private IEnumerator MissionStartConnectingCheck( int i_MissionId )
	{
		// ここで初期化する意味がある
		Singleton< MissionDataManager >.Instance.Core.CheckInstanceResultEvaluationCount().Clear();
		
		// The request is queued first, and the process coroutine then runs it, yielding until it
		// finishes.
		Singleton< CommunicationManager >.Instance.Send.IngameStartProcess( i_MissionId );	
		yield return StartCoroutine( apiProcess.Process( CONNECTION_PROCESS.INGAME_START_PROCESS, null ) );
		// If the call fails, no scene change happens here and the screen stays as it is.
		if ( apiProcess.isError == false )
		{
			MissionMaster MissionMst = Singleton< MasterDataManager >.Instance.GetMissionMaster( i_MissionId );
			if( MissionMst != null )
			{
				// The support character is set only when a MissionMaster exists for that ID; the
				// ADV scene loads either way.
				Singleton<MissionDataManager>.Instance.Core.SetSupportCharacterId( MissionMst.accompany_character_id );
			}			

			SetNextScene( PSY_SceneManager.SCENE_ADV );
		}
	}

	/// <summary>
	/// カウンターを使って数字をカウントする
	/// </summary>
	//------------------------------------------------------------------------------
	private void UpdateNumberCount()
	{
		// Counts the counters that had already ended at the start of this frame; one force-ended
		// by a touch now is counted on the next frame.
		int counterCount = 0;
		for( int i = 0 ; i < MAX_USE_NUM_COUNTER ; i++ )
		{
			// カウントが終わっているかどうか
			if( m_NumCounters[i].IsEnd )
			{
				counterCount += 1;
			}
			else if( m_IsTouch )
			{
				// カウントの強制終了
				m_NumCounters[i].ForcingEnd();
				// A touch jumps every running counter to its final value and writes that value
				// straight to its label.
				SetNumCountLabelText( i );
			}
			else
			{
				m_NumCounters[i].Update();
				SetNumCountLabelText( i );
			}
		}
		// Example: with nine counters ended and one still running, this stays false; once all ten
		// have ended it becomes true.
		m_IsEndCountAll = (counterCount >= MAX_USE_NUM_COUNTER) ? true : false;

		// フレームを開く演出のスタート
		if( m_IsEndCountAll )
		{
			// This runs once, because after m_IsEndCountAll turns true UpdateMain no longer calls
			// this method.
			m_ResultFrame.Play( ResultFrame.eFrameState.OPEN );
		}
	}
	/// <summary>
	/// 数字のカウントの開始
	/// </summary>
	//------------------------------------------------------------------------------
	private void StartNumberCount()
	{
		// 数字カウンターをスタート
		for( int i = 0 ; i < MAX_USE_NUM_COUNTER ; i++ )
		{
			// Each counted label is shown, given a new NumberCounter from the result data, and
			// started.
			SetActiveLabel( GetNumCountLabelIndex(i), true );
			SetNumCounterValue( i );
			m_NumCounters[i].StartCount();
		}
	}
	/// <summary>
	/// 小数第一位で丸めた値をかえす
	/// </summary>
	//------------------------------------------------------------------------------
	private float GetTrimValue( float i_Value )
	{
		// Rounds to one decimal: 12.34 becomes 123.4, rounds to 123, and returns 12.3.
		int odd = Mathf.RoundToInt( i_Value *10 );
		return odd/10.0f;
	}
	/// <summary>
	/// 符号をつける
	/// </summary>
	//------------------------------------------------------------------------------
	private string GetSignedValue( int i_Value, string i_Format )
	{
		string sign = string.Empty;
		// Zero counts as positive, so 0 gives "+0"; negative numbers get their minus sign from
		// ToString.
		if( i_Value >= 0 )
		{
			sign = "+";
		}
		return sign+i_Value.ToString( i_Format );
	}
	/// <summary>
	/// 符号をつける
	/// </summary>
	//------------------------------------------------------------------------------
	private string GetSignedValue( float i_Value, string i_Format )
	{
		string sign = string.Empty;
		if( i_Value >= 0 )
		{
			sign = "+";
		}
		// The value is rounded to one decimal before formatting, so 1.26 with "0.0" gives "+1.3".
		return sign+GetTrimValue( i_Value ).ToString( i_Format );
	}
	/// <summary>
	/// 数字カウントに対応したラベルインデックスを取得
	/// </summary>
	//------------------------------------------------------------------------------
	private int GetNumCountLabelIndex( int i_Index )
	{
		// Maps counter index 0 to 9 to a label; mental comes before intellect here, unlike in
		// eLabel, and any index outside 0 to 9 throws.
		eLabel[] eLabels =
		{
			eLabel.MEM1_CRIME_COEFF,
			eLabel.MEM1_BODY_COEFF,
			eLabel.MEM1_MENTAL_COEFF,
			eLabel.MEM1_INTELLI_COEFF,
			eLabel.MEM2_CRIME_COEFF,
			eLabel.MEM2_BODY_COEFF,
			eLabel.MEM2_MENTAL_COEFF,
			eLabel.MEM2_INTELLI_COEFF,
			eLabel.AREA_STRESS_AVE,
			eLabel.PORTAL_POINT_NUM,
		};
		return (int)eLabels[i_Index];
	}
	/// <summary>
	/// 対応した数値カウンターのラベルにカウント数を入れる
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetNumCountLabelText( int i_NumCounterIndex )
	{
		int labelIndex = GetNumCountLabelIndex( i_NumCounterIndex );

		string str = string.Empty;
		// Crime coefficients and area stress show one decimal and the other values show whole
		// numbers; any other label is left unchanged.
		switch ((eLabel)labelIndex)
		{
		case eLabel.MEM1_CRIME_COEFF:
		case eLabel.MEM2_CRIME_COEFF:
			str = m_NumCounters[i_NumCounterIndex].CurrCount.ToString( "0.0" );
			break;
		case eLabel.MEM1_BODY_COEFF:
		case eLabel.MEM1_INTELLI_COEFF:
		case eLabel.MEM1_MENTAL_COEFF:
		case eLabel.MEM2_BODY_COEFF:
		case eLabel.MEM2_INTELLI_COEFF:
		case eLabel.MEM2_MENTAL_COEFF:
		case eLabel.PORTAL_POINT_NUM:
			str = m_NumCounters[i_NumCounterIndex].CurrCount.ToString( "0" );
			break;
		case eLabel.AREA_STRESS_AVE:
			str = m_NumCounters[i_NumCounterIndex].CurrCount.ToString( "0.0" );
			// The area stress color is recomputed from the current count on each tick, so it
			// changes as the number rolls.
			m_Labels[labelIndex].color = UIMissionCommon.GetAreaStressColor( m_NumCounters[i_NumCounterIndex].CurrCount );
			break;
		default:
			return;
		}

		m_Labels[labelIndex].text = str;
	}
	/// <summary>
	/// 数値カウンターに値を入れる
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetNumCounterValue( int i_NumCounterIndex )
	{
		// Each counter runs from the value before the mission to the value after it.
		ResultData resultData = Singleton<MissionDataManager>.Instance.ResultData;
		ResultCharacter resultChara = resultData.ResultChara;
		ResultSupportCharacter resultSupportChara = resultData.ResultSupportChara;

		float oldValue = 0;
		float nowValue = 0;
		switch( (eLabel)GetNumCountLabelIndex( i_NumCounterIndex ) )
		{
		case eLabel.MEM1_CRIME_COEFF:
			// These use the crime coefficients already divided by ten in Start, not the raw result
			// data.
			oldValue = m_PlayerCrimeCoef.Old;
			nowValue = m_PlayerCrimeCoef.Now;
			break;
		case eLabel.MEM1_BODY_COEFF:
			oldValue = resultChara.ResultBodyCoef.Old;
			nowValue = resultChara.ResultBodyCoef.Now;
			break;
		case eLabel.MEM1_INTELLI_COEFF:
			oldValue = resultChara.ResultIntelliCoef.Old;
			nowValue = resultChara.ResultIntelliCoef.Now;
			break;
		case eLabel.MEM1_MENTAL_COEFF:
			oldValue = resultChara.ResultMentalCoef.Old;
			nowValue = resultChara.ResultMentalCoef.Now;
			break;
		case eLabel.MEM2_CRIME_COEFF:
			oldValue = m_SupportCrimeCoef.Old;
			nowValue = m_SupportCrimeCoef.Now;
			break;
		case eLabel.MEM2_BODY_COEFF:
			oldValue = resultSupportChara.ResultBodyCoef.Old;
			nowValue = resultSupportChara.ResultBodyCoef.Now;
			break;
		case eLabel.MEM2_INTELLI_COEFF:
			oldValue = resultSupportChara.ResultIntelliCoef.Old;
			nowValue = resultSupportChara.ResultIntelliCoef.Now;
			break;
		case eLabel.MEM2_MENTAL_COEFF:
			oldValue = resultSupportChara.ResultMentalCoef.Old;
			nowValue = resultSupportChara.ResultMentalCoef.Now;
			break;
		case eLabel.AREA_STRESS_AVE:
			oldValue = resultData.ResultAreaStress.Old;
			nowValue = resultData.ResultAreaStress.Now;
			break;
		case eLabel.PORTAL_POINT_NUM:
			// Portal points roll from the snapshot count of item 1005 to the player's current
			// portal points.
			oldValue = Singleton<ItemDataManager>.Instance.GetSnapShotItemNum( 1005 );
			nowValue = Singleton<PlayerDataManager>.Instance.Player.PortalPoint;
			break;
		default:
			return;
		}

		// Both ends are rounded to one decimal so the counter ends on exactly the value shown by
		// the formatted label.
		oldValue = GetTrimValue( oldValue );
		nowValue = GetTrimValue( nowValue );

		// Each call replaces the counter at that index with a new one.
		m_NumCounters[i_NumCounterIndex] = new NumberCounter( oldValue, nowValue, NUM_COUNT_TIME );
	}
	/// <summary>
	/// ラベルのテキストを全部設定
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetLabelTextAll()
	{
		ResultData resultData = Singleton<MissionDataManager>.Instance.ResultData;
		ResultCharacter resultChara = resultData.ResultChara;
		ResultSupportCharacter resultSupportChara = resultData.ResultSupportChara;

		// Runs once from Start, after the crime coefficients are set.
		m_Labels[(int)eLabel.TITLE_AREA_NAME].text = resultData.AreaName;
		m_Labels[(int)eLabel.TITLE_MISSION_NAME].text = resultData.MissionName;

		m_Labels[(int)eLabel.MEM1_NAME].text = resultChara.PlayerBase.Name;

		// The starting values are the old ones, so the counters in MAIN begin from what is already
		// shown.
		m_Labels[(int)eLabel.MEM1_CRIME_COEFF].text = GetTrimValue( m_PlayerCrimeCoef.Old ).ToString("0.0");
		m_Labels[(int)eLabel.MEM1_CRIME_RISE].text = GetSignedValue( m_PlayerCrimeCoef.Change, "0.0" );
		// A rise label with no change is turned white; any other change keeps the label's existing
		// color.
		if( m_PlayerCrimeCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM1_CRIME_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM1_BODY_COEFF].text = resultChara.ResultBodyCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM1_BODY_RISE].text = GetSignedValue( resultChara.ResultBodyCoef.Change, "0" );
		if( resultChara.ResultBodyCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM1_BODY_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM1_INTELLI_COEFF].text = resultChara.ResultIntelliCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM1_INTELLI_RISE].text = GetSignedValue( resultChara.ResultIntelliCoef.Change, "0" );
		if( resultChara.ResultIntelliCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM1_INTELLI_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM1_MENTAL_COEFF].text = resultChara.ResultMentalCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM1_MENTAL_RISE].text = GetSignedValue( resultChara.ResultMentalCoef.Change, "0" );
		if( resultChara.ResultMentalCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM1_MENTAL_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM2_NAME].text = PSY_CommonUtility.GetCharacterNameKanji( resultSupportChara.SupportChara.CharacterId );
		m_Labels[(int)eLabel.MEM2_NAME_ROMAJI].text = PSY_CommonUtility.GetCharacterNameRoma( resultSupportChara.SupportChara.CharacterId );
		m_Labels[(int)eLabel.MEM2_CRIME_COEFF].text = GetTrimValue( m_SupportCrimeCoef.Old ).ToString("0.0");
		m_Labels[(int)eLabel.MEM2_CRIME_RISE].text = GetSignedValue( m_SupportCrimeCoef.Change, "0.0" );
		if( m_SupportCrimeCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM2_CRIME_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM2_BODY_COEFF].text = resultSupportChara.ResultBodyCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM2_BODY_RISE].text = GetSignedValue( resultSupportChara.ResultBodyCoef.Change, "0" );
		if( resultSupportChara.ResultBodyCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM2_BODY_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM2_INTELLI_COEFF].text = resultSupportChara.ResultIntelliCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM2_INTELLI_RISE].text = GetSignedValue( resultSupportChara.ResultIntelliCoef.Change, "0" );
		if( resultSupportChara.ResultIntelliCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM2_INTELLI_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.MEM2_MENTAL_COEFF].text = resultSupportChara.ResultMentalCoef.Old.ToString();
		m_Labels[(int)eLabel.MEM2_MENTAL_RISE].text = GetSignedValue( resultSupportChara.ResultMentalCoef.Change, "0" );
		if( resultSupportChara.ResultMentalCoef.Change == 0)
		{
			m_Labels[(int)eLabel.MEM2_MENTAL_RISE].color = Color.white;
		}
		// Area stress starts at the old average, colored for that value.
		m_Labels[(int)eLabel.AREA_STRESS_AVE].text = GetTrimValue( resultData.ResultAreaStress.Old ).ToString("0.0");
		m_Labels[(int)eLabel.AREA_STRESS_AVE].color = UIMissionCommon.GetAreaStressColor( resultData.ResultAreaStress.Old );
		// GetChange(1) gives the area stress change; a negative value uses POSITIVE_COLOR and zero
		// uses white.
		m_Labels[(int)eLabel.AREA_STRESS_RISE].text = GetSignedValue( resultData.ResultAreaStress.GetChange(1), "0.0" );
		if( resultData.ResultAreaStress.GetChange(1) < 0)
		{
			m_Labels[(int)eLabel.AREA_STRESS_RISE].color = POSITIVE_COLOR;
		}
		else if( resultData.ResultAreaStress.GetChange(1) == 0)
		{
			m_Labels[(int)eLabel.AREA_STRESS_RISE].color = Color.white;
		}
		// Psychohazard follows the same rule: a negative change uses POSITIVE_COLOR and zero uses
		// white.
		m_Labels[(int)eLabel.PSYCHOHAZARD_RISE].text = GetSignedValue( resultData.PsychoHazardNum, "0.0" );
		if( resultData.PsychoHazardNum < 0)
		{
			m_Labels[(int)eLabel.PSYCHOHAZARD_RISE].color = POSITIVE_COLOR;
		}
		else if( resultData.PsychoHazardNum == 0)
		{
			m_Labels[(int)eLabel.PSYCHOHAZARD_RISE].color = Color.white;
		}
		m_Labels[(int)eLabel.PORTAL_POINT_NUM].text = Singleton<ItemDataManager>.Instance.GetSnapShotItemNum( 1005 ).ToString();

		int oldValue = Singleton<ItemDataManager>.Instance.GetSnapShotItemNum( 1005 );
		int nowValue = Singleton<PlayerDataManager>.Instance.Player.PortalPoint;
		// Only the first given item with ID 1005 sets m_GetPortalPoint; later entries with the
		// same ID are ignored.
		for( int i=0; i<Singleton<ItemDataManager>.Instance.UserResultGivenItemData.Count; i++ )
		{
			if( Singleton<ItemDataManager>.Instance.UserResultGivenItemData[i].ItemId == 1005 )
			{
				m_GetPortalPoint = Singleton<ItemDataManager>.Instance.UserResultGivenItemData[i].ItemNum;
				break;
			}
		}

		m_Labels[(int)eLabel.PORTAL_POINT_RISE].text = GetSignedValue( m_GetPortalPoint, "0" );
		// For portal points a gain above zero uses POSITIVE_COLOR, and zero or less is white.
		if( m_GetPortalPoint > 0)
		{
			m_Labels[(int)eLabel.PORTAL_POINT_RISE].color = POSITIVE_COLOR;
		}
		else
		{
			m_Labels[(int)eLabel.PORTAL_POINT_RISE].color = Color.white;
		}

		// Weapon values also go through GetSignedValue, so zero shows as "+0".
		m_Labels[(int)eLabel.DOMINATOR_VAL].text = GetSignedValue( resultData.DominatorNum, "0" );
		m_Labels[(int)eLabel.ELIMINATOR_VAL].text = GetSignedValue( resultData.EliminatorNum, "0" );
		m_Labels[(int)eLabel.DECOMPOSER_VAL].text = GetSignedValue( resultData.DecomposerNum, "0" );
	}
	/// <summary>
	/// ラベルを有効にするかどうか
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetActiveLabel( int i_Index, bool i_Active )
	{
		// Out-of-range indexes are ignored.
		if( i_Index < 0 || i_Index >= (int)eLabel.MAX )
		{
			return;
		}
		m_Labels[i_Index].gameObject.SetActive( i_Active );
	}
	/// <summary>
	/// 最初は非表示処理をするラベルを設定
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetFirstHideLabels( bool i_Active )
	{
		// These labels are hidden in Start and shown again on entering MAIN, when StartNumberCount
		// also shows the counted labels.
		eLabel[] labels =
		{
			eLabel.MEM1_CRIME_RISE,
			eLabel.MEM1_BODY_RISE,
			eLabel.MEM1_INTELLI_RISE,
			eLabel.MEM1_MENTAL_RISE,
			eLabel.MEM2_CRIME_RISE,
			eLabel.MEM2_BODY_RISE,
			eLabel.MEM2_INTELLI_RISE,
			eLabel.MEM2_MENTAL_RISE,
			eLabel.AREA_STRESS_RISE,
			eLabel.PSYCHOHAZARD_RISE,
			eLabel.PORTAL_POINT_RISE,
			eLabel.DOMINATOR_VAL,
			eLabel.ELIMINATOR_VAL,
			eLabel.DECOMPOSER_VAL,
		};
		for( int i = 0 ; i < labels.Length ; i++ )
		{
			SetActiveLabel( (int)labels[i], i_Active );
		}
	}

	/// <summary>
	/// リザルトタイプの設定
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetResultType( eResultType i_ResultType )
	{
		// 選んでないやつを無効に
		for( int i = 0 ; i < (int)eResultType.MAX ; i++ )
		{
			// Only the selected result type's object is wrapped in a ResultFrame, created hidden;
			// the objects for the other types are turned off.
			if( i == (int)i_ResultType )
			{
				m_ResultFrame = new ResultFrame( ROOT_RESULT_MAIN + RESULT_OBJ_NAMES[i], i_ResultType );
				m_ResultFrame.SetActive( false );
			}
			else
			{
				GameObject.Find( ROOT_RESULT_MAIN + RESULT_OBJ_NAMES[i] ).SetActive( false );
			}
		}
	}
	/// <summary>
	/// ステートの順番を設定
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetStateOrder()
	{
		bool isUnlockSupporter = false;		// 解放したかどうか
		bool isGetPhoto = false;			// フォトを得たかどうか
		bool isStressUp = false;			// エリアストレスが上昇したかどうか
		bool isFirstTutorial = false;		// 最初のチュートリアルかどうか
		bool isSecondTutorial = false;		// 二回目のチュートリアルかどうか
		bool isItemGet = false;				// アイテムを得たかどうか
		bool isMedalGet = false;			// メダルを得たかどうか

		// リタイアしたら出さないものがある
		if( m_ResultType != eResultType.RETIRE )
		{
			// On a retire all of these flags stay false and m_IsFirstClear keeps its default; only
			// the area stress check below still applies.
			isUnlockSupporter = Singleton< MissionDataManager >.Instance.ResultData.UnlockSupporter != -1 ? true : false;
			isGetPhoto = Singleton<MissionDataManager>.Instance.ResultData.GetPhotoId != -1 ? true : false;
			// Each tutorial flag is true only while TutorialDataManager says that tutorial is
			// still needed; leaving the matching tutorial state records it as done.
			isFirstTutorial = Singleton<TutorialDataManager>.Instance.IsNeedTutorial( TutorialType.FIRST_RESULT );
			isSecondTutorial = Singleton<TutorialDataManager>.Instance.IsNeedTutorial( TutorialType.SECOND_RESULT );
			m_IsFirstClear = Singleton<MissionDataManager>.Instance.ResultData.IsFirstClear;
			List<GivenItem> itemList = new List<GivenItem>(Singleton<ItemDataManager>.Instance.UserResultGivenItemData);
			for( int i = 0; i < itemList.Count; i++ )
			{
				// Items 1005 and 1006 alone do not trigger the item popup; any other item ID does.
				if( itemList[i].ItemId != 1005 && itemList[i].ItemId != 1006 )
				{
					isItemGet = true;
					break;
				}
			}
			isMedalGet = Singleton<MedalDataManager>.Instance.AllCompleteMedalData.Count>0 ? true : false;
		}
		// Area stress is shown whenever the result's area list is not empty, including on a
		// retire.
		isStressUp = Singleton<MissionDataManager>.Instance.ResultData.ResultAreaList.Count != 0 ? true : false;

		// Example: a first clear with the first tutorial pending, no unlock and no photo, but
		// items given, builds FADE_IN, FIRST_TUTORIAL1, VIEW_AREA_STRESS, FIRST_TUTORIAL2, MAIN,
		// FIRST_TUTORIAL3, GET_ITEM, FADE_OUT.
		m_StateOrder.Add( eState.FADE_IN );
		if( isFirstTutorial )
		{
			// The first tutorial is chosen over the second when both are needed, and it adds three
			// states around the main view.
			m_StateOrder.Add( eState.FIRST_TUTORIAL1 );
		}
		else if( isSecondTutorial )
		{
			m_StateOrder.Add( eState.SECOND_TUTORIAL );
		}
		if( isUnlockSupporter )
		{
			m_StateOrder.Add( eState.VIEW_CHARA_RELEASE );
		}
		if( m_IsFirstClear || isStressUp )
		{
			m_StateOrder.Add( eState.VIEW_AREA_STRESS );
		}
		if( isGetPhoto )
		{
			m_StateOrder.Add( eState.VIEW_PHOTO_GET );
		}
		if( isFirstTutorial )
		{
			m_StateOrder.Add( eState.FIRST_TUTORIAL2 );
		}
		m_StateOrder.Add( eState.MAIN );
		if( isFirstTutorial )
		{
			m_StateOrder.Add( eState.FIRST_TUTORIAL3 );
		}
		if( isItemGet )
		{
			m_StateOrder.Add( eState.GET_ITEM );
		}
		if( isMedalGet )
		{
			m_StateOrder.Add( eState.GET_MEDAL );
		}
		// Every list begins with FADE_IN and ends with FADE_OUT.
		m_StateOrder.Add( eState.FADE_OUT );
	}
	/// <summary>
	/// ステートの状態遷移初期化
	/// </summary>
	//------------------------------------------------------------------------------
	private void SetNextState( eState i_NextState )
	{
		// The first switch runs exit actions for the state being left, and the second runs entry
		// actions for the new one.
		switch( m_State )
		{
		case eState.VIEW_AREA_STRESS:	// エリアストレスの表示
			m_ASWindowMng.SetActive( false );
			break;
		case eState.VIEW_CHARA_RELEASE:	// キャラクター解放の表示
			m_CharaReleaseWindow.SetActive( false );
			break;
		case eState.VIEW_PHOTO_GET:		// 写真獲得の表示
			break;
		case eState.FIRST_TUTORIAL3:	// 一回目のチュートリアル３
            m_Tutorial.UIActive = false;
			// 一回目のリザルト終了フラグを立てる
			Singleton<TutorialDataManager>.Instance.AddTutorialFlag( TutorialType.FIRST_RESULT );
			break;
		case eState.SECOND_TUTORIAL:	// 二回目のチュートリアル
            m_Tutorial.UIActive = false;
			// 二回目のリザルト終了フラグを立てる
			Singleton<TutorialDataManager>.Instance.AddTutorialFlag( TutorialType.SECOND_RESULT );
			break;
		}

		switch( i_NextState )
		{
		case eState.FADE_IN:			// フェードイン
			// The fade-in lasts 2 seconds, and FADE_OUT uses the same length.
			Singleton< ScreenFader >.Instance.FadeIn( 2.0f );
			break;
		case eState.VIEW_AREA_STRESS:	// エリアストレスの表示
			m_ASWindowMng.SetActive( true );
			break;
		case eState.VIEW_CHARA_RELEASE:	// キャラクター解放の表示
			m_CharaReleaseWindow.Open();
			break;
		case eState.VIEW_PHOTO_GET:		// 写真取得の表示
			break;
		case eState.FIRST_TUTORIAL1:	// 一回目のチュートリアル１
			// Every tutorial state restarts the touch delay and sets which page of TUTORIAL_STRING
			// is showing.
			m_TouchWaitTime = 0;
			m_TutorialStringType = eTutorialStringType.FIRST_TUTORIAL1_1;
			m_Tutorial.StartMessage( TUTORIAL_STRING[(int)m_TutorialStringType], UnityEngine.Vector3.zero, true );
			break;
		case eState.FIRST_TUTORIAL2:	// 一回目のチュートリアル２
			m_TouchWaitTime = 0;
			m_TutorialStringType = eTutorialStringType.FIRST_TUTORIAL2_1;
			m_Tutorial.StartMessage( TUTORIAL_STRING[(int)m_TutorialStringType], UnityEngine.Vector3.zero, true );
			break;
		case eState.FIRST_TUTORIAL3:	// 一回目のチュートリアル３
			m_TouchWaitTime = 0;
			m_TutorialStringType = eTutorialStringType.FIRST_TUTORIAL3_1;
			// The third tutorial message appears 370 units higher and also shows the result finish
			// animation.
			m_Tutorial.StartMessage( TUTORIAL_STRING[(int)m_TutorialStringType], new UnityEngine.Vector3( 0, 370, 0 ), true );
			m_Tutorial.DispResultFinishAnime( true );
			break;
		case eState.SECOND_TUTORIAL:	// 二回目のチュートリアル
			m_TouchWaitTime = 0;
			m_TutorialStringType = eTutorialStringType.SECOND_TUTORIAL;
			m_Tutorial.StartMessage( TUTORIAL_STRING[(int)m_TutorialStringType], UnityEngine.Vector3.zero, true );
			break;
		case eState.MAIN:	// メイン
			// 最初は非表示のラベルをとりあえず表示
			SetFirstHideLabels( true );
			// 数値カウント開始
			StartNumberCount();
			break;
		case eState.GET_ITEM:
			//アイテム取得表示
			List<GivenItem> itemList = new List<GivenItem>(Singleton<ItemDataManager>.Instance.UserResultGivenItemData);
			ResultPopupWindowItemGet itemGetWindow = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(itemGetPrefabs, null, ItemGetWindowCloseCallback) as ResultPopupWindowItemGet;
			// Items are sorted by ascending ID; subtracting the IDs gives a negative, zero or
			// positive result for the comparison.
			itemList.Sort((item1,item2)=>{ return item1.ItemId - item2.ItemId;});
			itemGetWindow.SetGivenItemList(itemList);
			break;
		case eState.GET_MEDAL:
			// メダル獲得演出
			medalGetEffect.StartEffect();
			break;
		case eState.FADE_OUT:			// フェードアウト
			// Set before the fade starts, so UpdateFadeOut waits for this fade before choosing the
			// next scene.
			m_IsStartFade = true;
			Singleton< ScreenFader >.Instance.FadeOut( Color.black, 2.0f );
			break;
		}

		// The state is assigned last, so the exit switch above still saw the previous state.
		m_State = i_NextState;
	}
	/// <summary>
	/// 存在するステートかどうか
	/// </summary>
	//------------------------------------------------------------------------------
	private bool IsGotoState( eState i_State )
	{
		// True when the state was placed in m_StateOrder by SetStateOrder.
		int index = m_StateOrder.FindIndex( item => item == i_State );
		return index == (-1) ? false : true;
	}
	/// <summary>
	/// ステートを遷移する
	/// </summary>
	//------------------------------------------------------------------------------
	private void GotoNextState()
	{
		// If the current state is not in the list, nothing happens and the screen stays in that
		// state.
		int index = m_StateOrder.FindIndex( item => item == m_State );
		if( index == (-1) )
		{
			return;
		}
		
		// The next entry in the list; the modulo wraps the last entry back to the first.
		int nextIndex = (index+1) % m_StateOrder.Count;
		SetNextState( m_StateOrder[nextIndex] );
	}
	/// <summary>
	/// タッチ音を鳴らす
	/// </summary>
	//------------------------------------------------------------------------------
	private void PlayTouchSe()
	{
		// The OK sound plays only when a sound manager exists and SE is not muted.
		if( Singleton<SoundManager>.Instance != null )
		{
			if( Singleton<SoundManager>.Instance.IsMute(Evac_SoundDefine.SOUND_TYPE.SE) == true )
			{
				return;
			}
			Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[(int)Evac_SoundDefine.Se.TYPE.OK] );
		}
	}

	//写真の再生
	private IEnumerator ExecutePhotoGetCoroutine() {
		// Only the first photo in the list is shown; an empty list ends the coroutine at once.
		List<GetPhotoResult> getPhotoList = Singleton<PhotoDataManager>.Instance.AllGetPhotoData;

		if(getPhotoList.Count == 0)	{
			yield break;
		}

		GetPhotoResult getPhoto = getPhotoList[0];
		// The presenter is given this component, and the coroutine yields each frame until loading
		// ends.
		m_PhotoGet.LoadAsset( getPhoto, this );
		while(m_PhotoGet.isLoading) yield return null;

		//写真の再生が始まるまで待つ
		while(m_State != eState.VIEW_PHOTO_GET)
			yield return null;

		// Playback begins only after the state machine has entered VIEW_PHOTO_GET;
		// UpdateViewPhotoGet advances once the photo stops playing.
		m_PhotoGet.Play();
		while(m_PhotoGet.isPlaying)
			yield return null;
	}
}
