/*
 * Wraps one GOAnimation with a named open clip and a named close clip, which a subclass
 * constructor must set along with m_WindowAnimation. Open and Close record the requested direction
 * in m_State, and each per-direction query answers only for the clip that matches that state.
 */
using UnityEngine;

public class AnimationWindow
{
	protected enum eState
	{
		OPEN,
		CLOSE
	}
	protected GOAnimation m_WindowAnimation;
	protected eState m_State;
	protected string m_OpenAnimName = string.Empty;
	protected string m_CloaseAnimName = string.Empty;

	public virtual void Open()
	{
		m_State = eState.OPEN;
		m_WindowAnimation.Play(m_OpenAnimName);
	}
	public virtual void Close()
	{
		m_State = eState.CLOSE;
		m_WindowAnimation.Play(m_CloaseAnimName);
	}

	public virtual bool IsPlayOpenAnimation()
	{
		if (m_State != eState.OPEN) { return false; }
		return m_WindowAnimation.IsPlayAnimation(m_OpenAnimName);
	}
	public virtual bool IsPlayCloseAnimation()
	{
		if (m_State != eState.CLOSE) { return false; }
		return m_WindowAnimation.IsPlayAnimation(m_CloaseAnimName);
	}
	public virtual bool IsPlayOpenOrClose()
	{
		return this.IsPlayOpenAnimation() || this.IsPlayCloseAnimation();
	}
	public virtual bool IsPlayAnimation()
	{
		return m_WindowAnimation.IsPlayAnimation(string.Empty);
	}

	public virtual bool IsEndOpenAnimation()
	{
		// Outside the open state the open clip counts as finished. IsEndCloseAnimation does the
		// opposite and reports false outside the close state.
		if (m_State != eState.OPEN) { return true; }
		return m_WindowAnimation.IsEndAnimation(m_OpenAnimName);
	}
	public virtual bool IsEndCloseAnimation()
	{
		if (m_State != eState.CLOSE) { return false; }
		return m_WindowAnimation.IsEndAnimation(m_CloaseAnimName);
	}
	public virtual bool IsEndAnimation()
	{
		return m_WindowAnimation.IsEndAnimation(string.Empty);
	}

	public virtual void SetActive(bool i_Active)
	{
		m_WindowAnimation.SetActive(i_Active);
	}
}
