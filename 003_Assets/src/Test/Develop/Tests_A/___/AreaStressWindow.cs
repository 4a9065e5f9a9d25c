/*
 * Drives an area-stress result window: it counts each area's stress value up from its old to its
 * new value, then waits on a result animation and a reward list. The constructor builds five
 * AreaStressData rows from the mission result data and hides rows past the area count. Each frame,
 * Update runs the number count before the animation step. One shared NumberCounter interpolates a
 * value over a fixed time, so areas count one after another. GOAnimation wraps a found
 * GameObject's legacy Animation component to play clips, force them to end and query their state.
 */
using UnityEngine;

public class AreaStressWindow {

	//	フィールド、プロパティ
	//------------------------------------------
	public enum eWindowType {
		NORMAL = 0,
		FIRST,
		EVENT,
		MAX,
	}
	
	/// <summary>
	/// SetResultType uses RESULT_OBJ_PATH_EVENT for EVENT windows and this path for the others.
	/// </summary>
	private static readonly string RESULT_OBJ_PATH			= "UIRoot/UiResult_AreaStress_First/inWindow/BestNormalFail";
	private static readonly string RESULT_OBJ_PATH_EVENT	= "UIRoot/UiResult_AreaStress_First/Event_Object/Event_BestNormalFail";
	
	/// <summary>
	/// These three arrays are all indexed by (int)Result.eResultType, so entry i in each array must
	/// describe the same result type.
	/// </summary>
	private static readonly string[] RESULT_OBJ_NAME		= {"/FAILCLEAR", "/NORMALCLEAR", "/BESTCLEAR"};
	/// <summary>
	/// UpdateAnimation waits for the ELEM_0 clip to end before it loops the ELEM_1 clip.
	/// </summary>
	private static readonly string[] RESULT_ANIM_NAME_ELEM_0= {"Result_FirstClear_03", "Result_FirstClear_02", "Result_FirstClear_01"};
	private static readonly string[] RESULT_ANIM_NAME_ELEM_1= {"Result_FailClear_Tween", "Result_NormalClear_Tween", "Result_BestClear_Tween"};
	
	/// <summary>
	/// Seconds that each area's count takes, unless a touch cuts it short.
	/// </summary>
	private static readonly float NUM_COUNT_TIME = 0.2f;
	
	private static readonly int MAX_AREA_NUM = 5;
	
	private GameObject				m_GameObject;
	private GOAnimation				m_GOAnimation;

	/// <summary>
	/// A single counter is reused: a new one is made only when the current one has ended, which
	/// keeps the areas counting in sequence.
	/// </summary>
	private NumberCounter			m_NumCounter;

	private RewardListWindow		m_RewardListWindow;

	private AreaStressData[]		m_AreaStress	= new AreaStressData[MAX_AREA_NUM];		// エリアストレス
	private eWindowType				m_WindowType;
	private int						m_AreaNum;			// エリア数

	/// カウント終了しているか
	public bool IsEndCountAll { get; set; }

	/// アニメーション終了しているか
	public bool IsEndAnimationAll { get; set; }
	
	/// <summary>
	/// Both names stay empty for NORMAL windows, which never reach UpdateAnimation's clip checks.
	/// </summary>
	private string	m_ResultAnimNameElem0	= string.Empty;
	private string	m_ResultAnimNameElem1	= string.Empty;

	//	コンストラクタ
	//------------------------------------------
	public AreaStressWindow(string i_Path, eWindowType i_WindowType, Result.eResultType i_ResultType) {
		
		// ウインドウ宣言
		m_GameObject		= GameObject.Find(i_Path);
	
		m_WindowType		= i_WindowType;
		m_AreaNum			= Singleton<MissionDataManager>.Instance.ResultData.ResultAreaList.Count;
		
		// クエストイベント
		if(i_WindowType == eWindowType.EVENT) {
			// とりあえず用意
			SetResultType(i_ResultType);
			
			m_ResultAnimNameElem0	= RESULT_ANIM_NAME_ELEM_0[(int)i_ResultType];
			m_ResultAnimNameElem1	= RESULT_ANIM_NAME_ELEM_1[(int)i_ResultType];
			
			// EVENT windows return here, so every m_AreaStress entry stays null; UpdateNumberCount
			// handles EVENT before it reads them.
			m_RewardListWindow		= new RewardListWindow(true, i_ResultType);
			return;
		} else if(i_WindowType == eWindowType.FIRST) {
			// 変わる報酬もあるから用意
			SetResultType(i_ResultType);
			
			m_ResultAnimNameElem0	= RESULT_ANIM_NAME_ELEM_0[(int)i_ResultType];
			m_ResultAnimNameElem1	= RESULT_ANIM_NAME_ELEM_1[(int)i_ResultType];
			
			m_RewardListWindow		= new RewardListWindow(false, i_ResultType);
		}
		
		// 作成
		for(int i = 0; i < MAX_AREA_NUM; i++) {
			// ステータス作成
			m_AreaStress[i] = new AreaStressData(i + 1, i_WindowType);
			
			// Rows past the result's area count are made but hidden, so all five slots exist.
			if(i >= m_AreaNum) {
				m_AreaStress[i].SetActive(false);
				continue;
			}
			
			// 後は情報のみ
			ResultArea	resultArea	= Singleton<MissionDataManager>.Instance.ResultData.ResultAreaList[i];
			
			m_AreaStress[i].SetAreaData(
				resultArea.AreaData.AreaName,
				resultArea.ResultAreaStress.Change);
		}
	}
	
	//	更新
	//------------------------------------------
	public void Update(bool i_IsTouch) {
		// 数値カウント
		UpdateNumberCount(i_IsTouch);
        // アニメーション
		UpdateAnimation(i_IsTouch);
	}
	
	//	数値カウント
	//---------------------------------------------------
	private void UpdateNumberCount(bool i_IsTouch) {
		// 数値カウントが終了しているなら
		if(IsEndCountAll) {
			return;
		}
		
		// EVENT windows skip counting entirely and show the result object at once.
		if(m_WindowType == eWindowType.EVENT) {
			IsEndCountAll	= true;
			m_GOAnimation.SetActive(true);
			return;
		}
		
		// エリアの数だけループ
		int	countEndCount	= 0;
		
		// Without a touch, the loop advances only the first unfinished area and then breaks. With
		// a touch, the current area is forced to its end value, and the loop carries on without a
		// break: each later area gets a fresh counter that is also forced to end. So every area
		// finishes within one frame.
		for(int i = 0; i < m_AreaNum; i++) {
			AreaStressData	stressData	= m_AreaStress[i];
			if(stressData == null) {
				continue;
			}
			
			// カウント終了しているなら
			if(stressData.isEndCount) {
				countEndCount++;
				continue;
			}
			
			// カウントを始めていなければ
			if(m_NumCounter == null || m_NumCounter.IsEnd) {
				ResultArea	resultArea	= Singleton<MissionDataManager>.Instance.ResultData.ResultAreaList[i];
				
				float	currAreaStress	= resultArea.ResultAreaStress.Old;
				float	nextAreaStress	= resultArea.ResultAreaStress.Now;
				
				m_NumCounter			= new NumberCounter(currAreaStress, nextAreaStress, NUM_COUNT_TIME);
				m_NumCounter.StartCount();
			}
			
			// タッチしているなら強制的に終了
			if(i_IsTouch) {
				m_NumCounter.ForcingEnd();
				stressData.SetAreaStress(m_NumCounter.CurrCount);
				stressData.isEndCount	= true;
			} else {
				m_NumCounter.Update();
				stressData.SetAreaStress(m_NumCounter.CurrCount);
				stressData.isEndCount	= m_NumCounter.IsEnd;
				break;
			}
		}
		
		// Only areas already finished when checked add to countEndCount, so completion is seen one
		// frame after the last area ends. With zero areas, this is true at once.
		IsEndCountAll	= countEndCount >= m_AreaNum ? true : false;
		
		// FIRST shows its result object only after all counts end; a NORMAL window never creates
		// m_GOAnimation.
		if(IsEndCountAll && m_WindowType == eWindowType.FIRST) {
			m_GOAnimation.SetActive(true);
		}
	}

	//	アニメーション
	//------------------------------------------
	private	void UpdateAnimation(bool i_IsTouch) {
		// NORMAL windows have no result animation or reward list, so they finish at once.
		if(m_WindowType == eWindowType.NORMAL) {
			IsEndAnimationAll	= true;
			return;
		}
		
		// IsEndAnimation returns false while the object is inactive, so nothing proceeds until the
		// count step has activated it.
		if(!m_GOAnimation.IsEndAnimation(m_ResultAnimNameElem0)) {
			return;
		}
		
		// The check stops the looping clip from being restarted every frame.
		if(!m_GOAnimation.IsPlayAnimation(m_ResultAnimNameElem1)) {
			m_GOAnimation.Play(m_ResultAnimNameElem1, WrapMode.Loop);
		}
		
		// 通常報酬
		m_RewardListWindow.Update();
		// Completion of the whole window is tied to the reward list's animation.
		IsEndAnimationAll	= m_RewardListWindow.IsEndAnimation;
	}
		
	//	描画設定
	//------------------------------------------
	public void SetActive(bool i_Active) {
		if(m_GameObject == null) {
			return;
		}
		
		m_GameObject.SetActive(i_Active);
	}
	
	//	リザルトタイプ
	//------------------------------------------
	private void SetResultType(Result.eResultType i_ResultType)
	{
		// Of the three result objects, the selected one gets a GOAnimation wrapper and is hidden
		// until later activation; the other two are hidden directly.
		string resultPath	= m_WindowType == eWindowType.EVENT ? RESULT_OBJ_PATH_EVENT : RESULT_OBJ_PATH;
		
		for(int i = 0; i < RESULT_OBJ_NAME.Length; i++)
		{
			if(i == (int)i_ResultType)
			{
				m_GOAnimation	= new GOAnimation(resultPath + RESULT_OBJ_NAME[i]);
				m_GOAnimation.SetActive(false);
				continue;
			}
			
			GameObject.Find(resultPath + RESULT_OBJ_NAME[i]).SetActive(false);
		}
	}
}

/// <summary>
/// Moves a value linearly from a start to an end over a set time; Update does nothing until
/// StartCount is called.
/// </summary>
public class NumberCounter {
	
	//	フィールド、プロパティ
	//--------------------------------------------------
	private float m_EndCount	= 0;
	
	private float m_LengthCount	= 0;
	
	private float m_RestTime	= 0;
	private float m_EndTime		= 0;
	
	// 現在値
	public float CurrCount	{ get; private set; }
	
	///	スタートしているか?
	public bool IsStart		{ get; private set; }

	///	終了したか?
	public bool IsEnd		{ get; private set; }
	
	//	コンストラクタ
	//--------------------------------------------------
	public NumberCounter(float i_Start, float i_End, float i_RestTime) {
		
		CurrCount			= i_Start;
		m_EndCount			= i_End;
		// The value can be negative, so a count can run downward.
		m_LengthCount		= i_End - i_Start;
		
		m_RestTime			= i_RestTime;
		m_EndTime			= i_RestTime;
		
		IsStart				= false;
		IsEnd				= false;
	}
	
	//	更新
	//--------------------------------------------------
	public void Update() {
		// スタートしていないか終了しているなら何もしない
		if(!IsStart || IsEnd) {
			return;
		}
		
		// カウント
		m_RestTime		= Mathf.Max(0, m_RestTime - Time.deltaTime);

		// per falls from 1 to 0. For example, with start 10, end 30 and time 0.2: after 0.05s the
		// rest is 0.15, per is 0.75, and CurrCount = 30 - 20*0.75 = 15.
		float	per		= Mathf.Clamp(m_RestTime / m_EndTime, 0, 1);
		
		CurrCount		= m_EndCount - m_LengthCount * per;
		
		// 終了フラグ
		IsEnd			= m_RestTime == 0 || CurrCount == m_EndCount ? true : false;
	}
	
	/// 強制的に終了
	public void ForcingEnd() {
		// Jumping to m_EndCount keeps CurrCount exact, so callers can read the final value
		// directly.
		CurrCount		= m_EndCount;
		IsEnd			= true;
		m_RestTime		= 0;
	}
	
	//	カウントスタート
	//--------------------------------------------------
	public void StartCount() {
		IsStart			= true;
	}
}

public class GOAnimation {
	
	//	プロパティ
	//--------------------------------------------------
	public GameObject	gameObject	{ get; set; }
	
	public float	CurrTime
	{
		get
		{
			// This reads the state of the component's default clip, not of whichever clip last
			// played.
			AnimationState	state	= gameObject.animation[gameObject.animation.clip.name];
			if(state == null)
			{
				return 0f;
			}
			
			return	state.time;
		}
	}
	
	//	コンストラクタ
	//--------------------------------------------------
	public GOAnimation(string i_Path) {
		gameObject	= GameObject.Find(i_Path);
	}
	
	//	アクティブ状態設定
	//--------------------------------------------------
	public void SetActive(bool i_Active) {
	
		// This skips the call when the object's own active flag already matches.
		if(gameObject.activeSelf == i_Active) {
			return;
		}
		
		gameObject.SetActive(i_Active);
	}
	
	//	Playのレッサー
	//--------------------------------------------------
	public void Play(string i_AnimName) {
		// アクティブ状態にして
		SetActive(true);
		
		gameObject.animation.Play(i_AnimName);
		// Once is set after Play; the two-argument overload then replaces it with the wrap mode it
		// is given.
		gameObject.animation.wrapMode	= WrapMode.Once;
	}
	
	//	指定されたアニメーションの再生
	//--------------------------------------------------
	public void Play(string i_AnimName, WrapMode i_WrapMode) {
		Play(i_AnimName);
		gameObject.animation.wrapMode	= i_WrapMode;
	}
	
	//	強制的に終了
	//--------------------------------------------------
	public void ForcingEnd(string i_AnimName = "") {

		// An inactive object never counts as ended, so it is activated and then jumped forward.
		if(IsEndAnimation()) {
			return;
		}
		
		SetActive(true);

		string			animName	= i_AnimName.IsNullOrEmpty() ? gameObject.animation.clip.name : i_AnimName;
		AnimationState	state		= gameObject.animation[animName];
		// Setting the time to the state's length puts the clip at its last frame.
		state.time					= state.length;
	}
	
	//	再生中か
	//--------------------------------------------------
	public bool IsPlayAnimation(string i_AnimName = "") {
		// An inactive object reports neither playing here nor ended in IsEndAnimation.
		if(!gameObject.activeSelf) {
			return false;
		}
		
		bool	isEnd	= i_AnimName.IsNullOrEmpty() ? gameObject.animation.isPlaying : gameObject.animation.IsPlaying(i_AnimName);

		return isEnd;
	}
	
	//	アニメーション終了しているか
	//--------------------------------------------------
	public bool IsEndAnimation(string i_AnimName = "") {
		if(!gameObject.activeSelf) {
			return false;
		}
		
		// With an empty name, this checks whether any clip on the component is playing.
		bool	isEnd	= i_AnimName.IsNullOrEmpty() ? !gameObject.animation.isPlaying : !gameObject.animation.IsPlaying(i_AnimName);

		return isEnd;
	}
}
