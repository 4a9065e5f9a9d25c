/*
 * Manages the battle screen's upper HUD: a menu button, a countdown clock that switches to an
 * animated label once inside the time limit, an enemy count that rolls up after an open animation,
 * and a stage progress map built from area chips and connecting lines in three sprite sets (B, G,
 * Gray). The constructor looks up every child once and hides the map pieces and the animated
 * panels. SetMapInfo must run before NextMap, because it sets the start slot and chip count that
 * NextMap advances through. SetLimitTime sets the thresholds that SetTimeLabel compares against.
 * After PlayAnimationEnemyCountOpen finishes, UpdateEnemyCount has to be called every frame to
 * animate the count.
 */
using UnityEngine;

public class UIBattleUpper
{
	/// <summary>
	/// Scene path used only when the constructor is given a null root.
	/// </summary>
	private static readonly string ROOT_BATTLE_UPPER = "UIRoot/UiBattle_Upper";

	// パス
	private static readonly string MENU_BUTTON_PATH			= "MenuButton/Standard_btn_04";
	private static readonly string TIME_LIMIT_PATH			= "TimeLimit";
	private static readonly string TIME_LIMIT_ANIME_PATH	= "TimeLimitAnime";
	private static readonly string PLAYER_POS_OBJ_PATH		= "StageProcessMap/PlayerPositionAnime";
	private static readonly string ENEMY_COUNT_LABEL_PATH	= "StageProcessMap/StageProcessMapFont/Count";
	private static readonly string PROCESS_LABEL_PATH		= "StageProcessMap/StageProcessMapFont/Process1";
	private static readonly string ANIMATION_PATH			= "StageProcessMap/StageProcessMapFont";
	private static readonly string ROOT_LINE_B_PATH			= "StageProcessMap/ProcessRoot/Process_B";
	private static readonly string ROOT_LINE_G_PATH			= "StageProcessMap/ProcessRoot/Process_G";
	private static readonly string ROOT_LINE_GRAY_PATH		= "StageProcessMap/ProcessRoot/Process_Gry";

	// マップ奥行き位置
	private static readonly float	CHIP_INTERVAL			= 70.0f;

	// エリアチップ
	private enum eAreaChipSprite : int
	{
		/// <summary>
		/// Eight chip slots, one per entry of AREA_CHIP_SPRITE_OBJ_NAMES; NUM sizes the three chip
		/// arrays.
		/// </summary>
		CHIP_1 = 0,
		CHIP_2,
		CHIP_3,
		CHIP_4,
		CHIP_5,
		CHIP_6,
		CHIP_7,
		CHIP_8,
		NUM,
	}
	// ルートチップ
	private enum eRootLineSprite : int
	{
		/// <summary>
		/// Seven connecting lines; line i sits between chip i and chip i+1 in the map code.
		/// </summary>
		LINE_1 = 0,
		LINE_2,
		LINE_3,
		LINE_4,
		LINE_5,
		LINE_6,
		LINE_7,
		NUM,
	}


	// エリアチップ
	private static readonly string[] AREA_CHIP_SPRITE_OBJ_NAMES =
	{
		"ProcessAreaChip/AreaChip01",
		"ProcessAreaChip/AreaChip02",
		"ProcessAreaChip/AreaChip03",
		"ProcessAreaChip/AreaChip04",
		"ProcessAreaChip/AreaChip05",
		"ProcessAreaChip/AreaChip06",
		"ProcessAreaChip/AreaChip07",
		"ProcessAreaChip/AreaChip08",
	};
	// ルートチップ
	private static readonly string[] ROOT_LINE_SPRITE_OBJ_NAMES =
	{
		"ProcessRootLine/RootLine01",
		"ProcessRootLine/RootLine02",
		"ProcessRootLine/RootLine03",
		"ProcessRootLine/RootLine04",
		"ProcessRootLine/RootLine05",
		"ProcessRootLine/RootLine06",
		"ProcessRootLine/RootLine07",
	};



	// ルートオブジェクト
	private GameObject	m_Root = null;
	// メニューボタンオブジェクト
	private CommonButton m_MenuButton = null;
	// 時間表示オブジェクト
	private GameObject	m_TimeObject = null;
	// 時間表示（アニメーション用）オブジェクト
	private GameObject	m_TimeAnimObject = null;
	// 時間表示ラベル
	private UILabel		m_TimeLabel = null;
	// 時間表示ラベル（アニメーション用）
	private UILabel		m_TimeAnimLabel = null;
	// プレイヤーポジションオブジェクト
	private GameObject	m_PlayerPos = null;
	// エリアチップスプライト
	private UISprite[]	m_AreaChipB = new UISprite[(int)eAreaChipSprite.NUM];
	/// <summary>
	/// The three chip arrays hold the same eight child names, each found under a different parent
	/// object.
	/// </summary>
	private UISprite[]	m_AreaChipG = new UISprite[(int)eAreaChipSprite.NUM];
	private UISprite[]	m_AreaChipGray = new UISprite[(int)eAreaChipSprite.NUM];
	// ルートチップスプライト
	private UISprite[]	m_RootLineB = new UISprite[(int)eRootLineSprite.NUM];
	private UISprite[]	m_RootLineG = new UISprite[(int)eRootLineSprite.NUM];
	private UISprite[]	m_RootLineGray = new UISprite[(int)eRootLineSprite.NUM];
	// 敵カウントのラベル
	private UILabel		m_LabelEnemyCount = null;
	// 進行してるエリア名
	private UILabel		m_LabelProcess = null;
	// 敵カウントのアニメーションオブジェクト
	private GameObject	m_AnimationObject = null;
	// アクティブアニメーション
	private ActiveAnimation	m_ActiveAnimation = null;

	// 敵カウント
	private int			m_EnemyCount = 0;
	/// <summary>
	/// Target values that the rolling display in UpdateEnemyCount counts up to.
	/// </summary>
	private int			m_EnemyCountAll = 0;
	// 終了までの時間。
	private float		m_EndTime = 0.5f;
	/// <summary>
	/// Seconds left in the roll-up, with zero meaning idle; m_EndTime is the full roll-up length.
	/// </summary>
	private float		m_RestTime = 0.0f;
	// 制限時間
	private float		m_LimitTime = 0.0f;
	// 制限時間メッセージタイミング
	private float		m_LimitMessageTime = 0.0f;
	// マップ情報
	private int			m_MapNum = 0;
	/// <summary>
	/// m_MapNum is how many chips are shown, m_MapIndex is the slot the player is on, and m_Count
	/// is the number of steps taken since SetMapInfo.
	/// </summary>
	private int			m_MapIndex = 0;
	private int			m_Count = 0;
	// メッセージ表示済みフラグ
	private bool		m_IsDispTimeMessage = false;

	/// <summary>
	/// Every FindChild result is dereferenced immediately, so a missing child throws during
	/// construction.
	/// </summary>
	public UIBattleUpper( GameObject i_root, float i_Time )
	{
		// ルートオブジェクトの設定
		m_Root = i_root;
		if ( m_Root == null )
		{
			// なかったら名前で検索
			m_Root = GameObject.Find( ROOT_BATTLE_UPPER );
		}

		// 各オブジェクトの取得
		m_MenuButton		= m_Root.transform.FindChild( MENU_BUTTON_PATH ).GetComponent<CommonButton>();
		m_TimeObject		= m_Root.transform.FindChild( TIME_LIMIT_PATH ).gameObject;
		m_TimeAnimObject	= m_Root.transform.FindChild( TIME_LIMIT_ANIME_PATH ).gameObject;
		m_TimeLabel			= m_TimeObject.transform.FindChild( "TimeCount_lbl" ).GetComponent<UILabel>();
		m_TimeAnimLabel		= m_TimeAnimObject.transform.FindChild( "TimeCountEff_lbl" ).GetComponent<UILabel>();
		m_PlayerPos			= m_Root.transform.FindChild( PLAYER_POS_OBJ_PATH ).gameObject;
		m_LabelEnemyCount	= m_Root.transform.FindChild( ENEMY_COUNT_LABEL_PATH ).GetComponent<UILabel>();
		m_LabelProcess		= m_Root.transform.FindChild( PROCESS_LABEL_PATH ).GetComponent<UILabel>();
		m_AnimationObject	= m_Root.transform.FindChild( ANIMATION_PATH ).gameObject;

		// エリアチップの取得
		GameObject chipRootB = m_Root.transform.FindChild( ROOT_LINE_B_PATH ).gameObject;
		// Chips and lines start hidden; SetMapInfo reveals the ones the stage uses.
		for ( int i = 0 ; i < (int)eAreaChipSprite.NUM ; i ++ )
		{
			m_AreaChipB[i] = chipRootB.transform.FindChild( AREA_CHIP_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_AreaChipB[i].gameObject.SetActive(false);
		}
		GameObject chipRootG = m_Root.transform.FindChild( ROOT_LINE_G_PATH ).gameObject;
		for ( int i = 0 ; i < (int)eAreaChipSprite.NUM ; i ++ )
		{
			m_AreaChipG[i] = chipRootG.transform.FindChild( AREA_CHIP_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_AreaChipG[i].gameObject.SetActive(false);
		}
		GameObject chipRootGray = m_Root.transform.FindChild( ROOT_LINE_GRAY_PATH ).gameObject;
		for ( int i = 0 ; i < (int)eAreaChipSprite.NUM ; i ++ )
		{
			m_AreaChipGray[i] = chipRootGray.transform.FindChild( AREA_CHIP_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_AreaChipGray[i].gameObject.SetActive(false);
		}

		// ルートチップの取得
		GameObject lineRootB = m_Root.transform.FindChild( ROOT_LINE_B_PATH ).gameObject;
		for ( int i = 0 ; i < (int)eRootLineSprite.NUM ; i ++ )
		{
			m_RootLineB[i] = lineRootB.transform.FindChild( ROOT_LINE_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_RootLineB[i].gameObject.SetActive(false);
		}
		GameObject lineRootG = m_Root.transform.FindChild( ROOT_LINE_G_PATH ).gameObject;
		for ( int i = 0 ; i < (int)eRootLineSprite.NUM ; i ++ )
		{
			m_RootLineG[i] = lineRootG.transform.FindChild( ROOT_LINE_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_RootLineG[i].gameObject.SetActive(false);
		}
		GameObject lineRootGray = m_Root.transform.FindChild( ROOT_LINE_GRAY_PATH ).gameObject;
		for ( int i = 0 ; i < (int)eRootLineSprite.NUM ; i ++ )
		{
			m_RootLineGray[i] = lineRootGray.transform.FindChild( ROOT_LINE_SPRITE_OBJ_NAMES[i] ).GetComponent<UISprite>();
			m_RootLineGray[i].gameObject.SetActive(false);
		}

		// 初期状態は非表示
		m_TimeAnimObject.SetActive(false);
		// The count panel stays hidden until PlayAnimationEnemyCountOpen.
		m_AnimationObject.SetActive(false);
	}

	// メニューボタンを押したかどうか
	public bool IsClickOpenMenuButton()
	{
		if ( m_MenuButton == null )
		{
			return false;
		}

		// 取得後リセット
		bool flag = m_MenuButton.IsClick;
		// Each click is reported once: the button state is reset, so later calls return false
		// until a new click.
		if ( flag )
		{
			m_MenuButton.ResetState();
		}

		return flag;
	}

	/// <summary>
	/// 時間ラベルのセット
	/// ※カウントが0以下になっても残り時間は-にならずに0のタイミングで制限時間画面が始まる
	/// ※0だったらカウントしない
	/// ※1分以下になったら、ルートビュー上の制限時間カウントに切り替え
	/// </summary>
	/// <param name="i_Time"></param>
	public void SetTimeLabel( float i_Time )
	{
		if ( m_TimeLabel == null || m_TimeAnimLabel == null )
		{
			return;
		}

		// Truncates to whole seconds, e.g. 125.7 gives 2 min 5 s and the text "02.05"; 100 minutes
		// or more shows "99.59".
		int min = (int)i_Time / 60;
		int sec = (int)(i_Time) % 60;
		if ( min > 99 )
		{
			min = 99;
			sec = 59;
		}

		string str = min.ToString("00") + "." + sec.ToString("00");

		// メッセージタイミング以下になったら警告メッセージを出す
		if ( m_IsDispTimeMessage == false && i_Time != 0.0f )
		{
			// The alert fires once per SetLimitTime, when the displayed time reaches the message
			// threshold, e.g. a 60 s threshold at 59.4 s compares 0 min against 1 min; a time of
			// exactly zero never triggers it.
			int message_min = (int)m_LimitMessageTime / 60;
			int message_sec = (int)(m_LimitMessageTime) % 60;
			if ( min < message_min || (min == message_min && sec <= message_sec) )
			{
				BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.ALERT_TIMELIMIT);
				m_IsDispTimeMessage = true;
			}
		}

		// 制限時間以下になったら切り替え
		int limit_min = (int)m_LimitTime / 60;
		int limit_sec = (int)m_LimitTime % 60;
		// Inside the limit, the plain clock is hidden and the animated one shown, and outside it
		// the reverse; the activeSelf checks skip redundant SetActive calls. With a zero limit,
		// the switch happens only at 00.00.
		if ( (min < limit_min) || (min == limit_min && sec <= limit_sec) )
		{
			if ( m_TimeObject.activeSelf )
			{
				m_TimeObject.SetActive(false);
			}
			if ( m_TimeAnimObject.activeSelf == false )
			{
				m_TimeAnimObject.SetActive(true);
			}
		}
		else
		{
			if ( m_TimeObject.activeSelf == false )
			{
				m_TimeObject.SetActive(true);
			}
			if ( m_TimeAnimObject.activeSelf )
			{
				m_TimeAnimObject.SetActive(false);
			}
		}

		// ラベル設定
		m_TimeLabel.text = str;
		// Both labels always get the same text, so switching between them shows no jump.
		m_TimeAnimLabel.text = str;
	}

	// 表示のセット
	public void SetActive(bool i_Active)
	{
		if (m_Root == null)
		{
			return;
		}
		m_Root.SetActive(i_Active); 
	}

	/// <summary>
	/// 制限時間のセット
	/// </summary>
	/// <param name="i_Time"></param>
	public void SetLimitTime( float i_Time, float i_MessageTime )
	{
		m_LimitTime = i_Time;
		m_LimitMessageTime = i_MessageTime;
		// Re-arms the one-shot alert for the new thresholds.
		m_IsDispTimeMessage = false;
	}

	/// <summary>
	/// エネミーのカウントセット
	/// </summary> 
	/// <param name="i_Num"></param>
	public void SetEnemyCount( int i_Num, int i_All )
	{
		// Shows the final value at once; PlayAnimationEnemyCountOpen later resets the text to 0/0
		// and UpdateEnemyCount rolls it back up to these stored targets.
		m_LabelEnemyCount.text = i_Num.ToString() + "/" + i_All.ToString();
		m_EnemyCount = i_Num;
		m_EnemyCountAll = i_All;
	}

	/// <summary>
	/// エリア進行情報のセット
	/// </summary>
	/// <param name="i_Str"></param>
	public void SetProcess( string i_Str )
	{
		m_LabelProcess.text = i_Str;
	}

	// マップ初期設定
	public void SetMapInfo( int i_MoveNum )
	{
		// Accepts 0 to 7 moves, that is 1 to 8 chips; any other value leaves the map untouched.
		if ( i_MoveNum < 0 || 7 < i_MoveNum )
		{
			return;
		}

		m_Count = 0;
		m_MapNum = i_MoveNum + 1;
		m_MapIndex = 0;
		if ( m_MapNum <= 2 )
		{
			m_MapIndex = 3;
		}
		else if ( m_MapNum <= 4 )
		{
			m_MapIndex = 2;
		}
		else if ( m_MapNum <= 6 )
		{
			m_MapIndex = 1;
		}

		for ( int i = 0 ; i < m_MapNum ; i ++ )
		{
			m_AreaChipGray[i + m_MapIndex].gameObject.SetActive(true);
		}
		for ( int i = 0 ; i < i_MoveNum ; i ++ )
		{
			m_RootLineGray[i + m_MapIndex].gameObject.SetActive(true);
		}

		// The first shown chip becomes current. The player marker moves 70 units per skipped slot,
		// e.g. 140 for slot 2, and this offset is added to its current position.
		m_AreaChipB[m_MapIndex].gameObject.SetActive(true);
		m_AreaChipGray[m_MapIndex].gameObject.SetActive(false);
		Vector3 pos = m_PlayerPos.transform.localPosition;
		pos.x += CHIP_INTERVAL * m_MapIndex;
		m_PlayerPos.transform.localPosition = pos;
	}

	// 次のマップフィールドに進む
	public void NextMap()
	{
		// 最終マップになったら終了
		if ( m_MapNum <= m_Count + 1 )
		{
			// Stops after i_MoveNum steps: with 4 chips, m_Count goes 0, 1, 2, 3, and the call
			// made at 3 returns here.
			return;
		}

		// The line leaving the current slot switches from Gray to B; then the next chip becomes
		// current and the marker moves one interval along x.
		m_RootLineGray[m_MapIndex].gameObject.SetActive(false);
		m_RootLineB[m_MapIndex].gameObject.SetActive(true);
		m_MapIndex ++;
		m_AreaChipB[m_MapIndex].gameObject.SetActive(true);
		m_AreaChipGray[m_MapIndex].gameObject.SetActive(false);
		Vector3 pos = m_PlayerPos.transform.localPosition;
		pos.x += CHIP_INTERVAL;
		m_PlayerPos.transform.localPosition = pos;

		// カウントアップ
		m_Count ++;
	}

	public void SetMenuButtonCollider( bool a_Flag )
	{
		m_MenuButton.SetValidCollider( a_Flag );
	}

	#region // カウントの更新関連
	// 潜在犯カウントのアニメーション再生
	public void PlayAnimationEnemyCountOpen()
	{
		// The text is reset to 0/0 so the roll-up starts from zero; counting starts only when the
		// open animation finishes.
		m_AnimationObject.SetActive(true);
		m_ActiveAnimation = ActiveAnimation.Play(m_AnimationObject.animation, "Battle_PotentialCriminal_open", AnimationOrTween.Direction.Forward);
		EventDelegate.Set( m_ActiveAnimation.onFinished, OnFinishedOpen);

		// 0からの開始
		m_LabelEnemyCount.text = "0/0";
	}
	public void PlayAnimationEnemyCountClose()
	{
		m_ActiveAnimation = ActiveAnimation.Play(m_AnimationObject.animation, "Battle_PotentialCriminal_close", AnimationOrTween.Direction.Forward);
		EventDelegate.Set( m_ActiveAnimation.onFinished, OnFinishedClose);
	}

	/// <summary>
	/// アニメーションが終わったら敵のカウントを増やす
	/// </summary>
	public void OnFinishedOpen()
	{
		// Arms the roll-up; UpdateEnemyCount then plays it out over m_EndTime seconds.
		m_RestTime = m_EndTime;
	}
	public void OnFinishedClose()
	{
	}

	/// <summary>
	/// 敵のカウントを更新
	/// </summary>
	public void UpdateEnemyCount()
	{
		if ( m_RestTime <= 0.0f )
		{
			return;
		}

		// 減らす
		m_RestTime = Mathf.Max(0, m_RestTime - Time.deltaTime);

		// 割合
		float r = Mathf.Clamp(m_RestTime / m_EndTime, 0.0f, 1.0f);
		// r falls from 1 to 0, so the display rises from 0 to the targets; e.g. 10 of 20 with 0.25
		// s left of 0.5 shows 5/10.
		float num = m_EnemyCount - (m_EnemyCount * r);
		float all = m_EnemyCountAll - (m_EnemyCountAll * r);
		m_LabelEnemyCount.text = ((int)num).ToString() + "/" + ((int)all).ToString();
		// The last frame writes the exact targets, because truncating the floats could leave the
		// display one short.
		if ( m_RestTime <= 0 )
		{
			m_LabelEnemyCount.text = m_EnemyCount.ToString() + "/" + m_EnemyCountAll.ToString();
		}
	}
	#endregion

	public int MapCount()
	{
		// Number of steps NextMap has taken since SetMapInfo.
		return m_Count;
	}
}
