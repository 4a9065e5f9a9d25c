/*
 * Runs the result frame's animation sequence for one result type. Open plays the open clip; Update
 * then starts the font clip once the open clip ends, and after that a looping tween that reveals
 * the two font images. Close hides those images and plays the close clip. IsUpdate tells the
 * caller whether Update still has a step to wait for, and it turns false once Update runs in the
 * close or tween state.
 */
using UnityEngine;

public class ResultFrame : AnimationWindow
{
	public enum eFrameState
	{
		OPEN,
		CLOSE,
		FONT,
		TWEEN
	}

	public bool IsUpdate { get; set; }

	private static readonly string[] ANIM_NAME_OPEN = new string[] { "FailClearFrame_op", "NormalClearFrame_op", "BestClearFrame_op", "RETIREFrame_op" };
	private static readonly string[] ANIM_NAME_CLOSE = new string[] { "FailClearFrame_cl", "NormalClearFrame_cl", "BestClearFrame_cl", "RETIREFrame_cl" };
	private static readonly string[] ANIM_NAME_FONT = new string[] { "FAILCLEAR", "NORMALCLEAR", "BESTCLEAR", "RETIRE" };
	private static readonly string[] ANIM_NAME_TWEEN = new string[] { "FailClear_Tween", "NormalClear_Tween", "BestClear_Tween", "RETIRE_Tween" };
	private static readonly string[] FONT_OBJ_NAME = new string[] { "FailFontImage", "NormalClearFontImage", "BestClearFontImage", "RetireFontImage" };

	private eFrameState m_FrameState;
	private string m_FontAnimName = string.Empty;
	private string m_TweenAnimName = string.Empty;
	private GameObject[] m_ObjFont = new GameObject[2];

	public ResultFrame(string i_Path, Result.eResultType i_ResultType)
	{
		m_WindowAnimation = new GOAnimation(i_Path);
		// The result type indexes every four-entry name table, so its integer value must be 0 to
		// 3. All tables list their entries in the same order.
		var type = (int)i_ResultType;
		m_OpenAnimName = ResultFrame.ANIM_NAME_OPEN[type];
		m_CloaseAnimName = ResultFrame.ANIM_NAME_CLOSE[type];
		m_FontAnimName = ResultFrame.ANIM_NAME_FONT[type];
		m_TweenAnimName = ResultFrame.ANIM_NAME_TWEEN[type];

		// Two font images are looked up under the frame, the named one and a copy with a _0
		// suffix, and both start hidden.
		m_ObjFont[0] = GameObject.Find(i_Path + "/" + ResultFrame.FONT_OBJ_NAME[type]);
		m_ObjFont[1] = GameObject.Find(i_Path + "/" + ResultFrame.FONT_OBJ_NAME[type] + "_0");
		SetActiveFontObject(false);

		this.IsUpdate = true;
	}

	public void Update()
	{
		this.IsUpdate = true;
		switch (m_FrameState)
		{
			case eFrameState.OPEN:
				if (IsEndOpenAnimation())
				{
					this.Play(eFrameState.FONT);
				}
				// The font images stay hidden for the whole open step, including the frame that
				// starts the font clip.
				SetActiveFontObject(false);               
				break;
			case eFrameState.FONT:
				if (IsEndFontAnimation())
				{
					this.Play(eFrameState.TWEEN);
					SetActiveFontObject(true);
				}
				break;
			default:
				this.IsUpdate = false;
				break;
		}
	}

	public override void Open()
	{
		this.Play(eFrameState.OPEN);
	}

	public override void Close()
	{
		this.Play(eFrameState.CLOSE);
	}

	public void Play(eFrameState i_FrameState)
	{
		m_FrameState = i_FrameState;
		switch (i_FrameState)
		{
			case eFrameState.OPEN:
				base.Open();
				break;
			case eFrameState.CLOSE:
				SetActiveFontObject(false);
				base.Close();
				break;
			// The font and tween steps play directly on m_WindowAnimation, so the base m_State
			// keeps its OPEN value while they run.
			case eFrameState.FONT:
				m_WindowAnimation.Play(m_FontAnimName);
				break;
			case eFrameState.TWEEN:
				m_WindowAnimation.Play(m_TweenAnimName, WrapMode.Loop);
				break;
		}
	}
	public bool IsPlayTweenAnimation()
	{
		if (m_FrameState != eFrameState.TWEEN) { return false; }
		return m_WindowAnimation.IsPlayAnimation(m_TweenAnimName);
	}
	public bool IsPlayFontAnimation()
	{
		if (m_FrameState != eFrameState.FONT) { return false; }
		return m_WindowAnimation.IsPlayAnimation(m_FontAnimName);
	}

	public bool IsEndFontAnimation()
	{
		if (m_FrameState != eFrameState.FONT) { return false; }
		return m_WindowAnimation.IsEndAnimation(m_FontAnimName);
	}

	private void SetActiveFontObject(bool i_Active)
	{
		for (int i = 0; i < m_ObjFont.Length; i++)
		{
			m_ObjFont[i].SetActive(i_Active);
		}
	}
}
