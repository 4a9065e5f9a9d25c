/*
 * Status screen layout base that moves between panels: m_active is the shown panel and m_move the
 * one being switched to. Move starts the base animation and shows m_move; if either panel is
 * missing it ends the animation and advances at once. Otherwise MoveNext and MoveBack hand
 * SetNextLayout to the active panel's onDestroyTweener and play its animation. SetActiveLayout
 * hides the old panel and promotes m_move.
 */
using UnityEngine;
using BCR.Status.RootAnimation;

/// <summary>
/// ステータス画面のレイアウトの基底クラス.
/// </summary>
public class BCR_StatusRootLayoutBase<LAYOUT_TYPE> : BCR_RootLayoutBase<LAYOUT_TYPE>
{
	/// <summary>
	/// Gets or sets the current.
	/// </summary>
	protected BCR_StatusRootAnimationBase m_active;
	
	/// <summary>
	/// 遷移先アニメーション.
	/// </summary>
	protected BCR_StatusRootAnimationBase m_move;
	
	/// <summary>
	/// レイアウトを変更.
	/// </summary>
	protected override void SetActiveLayout()
	{
		if ( m_active != null )
		{
			m_active.gameObject.SetActive( false );
		}

		if ( m_move != null )
		{
			m_move.onDestroyTweener = null;
		}

		m_active = m_move;
		m_move = null;
	}
	
	/// <summary>
	/// 遷移先指定
	/// </summary>
	public virtual bool Move( LAYOUT_TYPE _next )
	{
		// Returning true while animating stops MoveNext and MoveBack from starting a second panel
		// animation.
		if ( IsAnimation() )
		{
			return true;
		}

		AnimationPlay( _next );
		if ( m_move != null )
		{
			m_move.gameObject.SetActive( true );
		}
		
		if ( m_active == null
		 || m_move == null )
		{
			AnimationEnd();
			SetNextLayout();
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// レイアウトを次の遷移先に進める.
	/// </summary>
	/// <param name="_next"> 遷移先のレイアウト.</param>
	public virtual void MoveNext( LAYOUT_TYPE _next )
	{
		if ( !Move( _next ) )
		{
			m_active.onDestroyTweener = SetNextLayout;
			m_active.PlayAnimation( ANIMATION_TYPE.NONE );
		}
	}

	/// <summary>
	/// レイアウトを前の遷移先に戻す.
	/// </summary>
	public virtual void MoveBack()
	{
		if( !Move( BACK ) )
		{
			m_active.onDestroyTweener = SetNextLayout;
			m_active.PlayAnimation( ANIMATION_TYPE.NONE );
		}
	}
}
