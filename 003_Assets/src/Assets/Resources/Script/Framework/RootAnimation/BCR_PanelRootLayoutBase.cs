/*
 * Runs slide transitions between panels of a layout. Move starts an animation toward the next
 * layout and shows the incoming panel. If there is no outgoing panel or no incoming panel, Move
 * finishes the switch at once. Otherwise MoveNext or MoveBack slide the old panel out and the new
 * one in. The old panel's tweener callback then calls SetNextLayout.
 */
using UnityEngine;
using BCR.Button;
using BCR.Panel.RootLayout;
using BCR.Panel.RootAnimation;


public class BCR_PanelRootLayoutBase<LAYOUT_TYPE> : BCR_RootLayoutBase<LAYOUT_TYPE>
{
    [SerializeField]
    protected BCR_StatusRootLayout m_layout_status;
    [SerializeField]
    protected BCR_ButtonRootLayout m_layout_button;

    /// <summary>
    /// The panel now on screen; m_move is the panel coming in while a transition runs.
    /// </summary>
    protected BCR_PanelRootBase m_active;
    protected BCR_PanelRootBase m_move;



    protected override void SetActiveLayout()
    {
        // Hides the outgoing panel and clears the incoming panel's callback, then promotes it,
        // leaving m_move null.
        if( m_active != null ) m_active.gameObject.SetActive( false );
        if( m_move != null ) m_move.onDestroyTweener = null;
        m_active = m_move;
        m_move = null;
    }

    public virtual bool Move( LAYOUT_TYPE _next )
    {
        // While an animation runs the request is dropped but reported as handled, so MoveNext and
        // MoveBack start no tweens.
        if( IsAnimation() )return true;
        
        AnimationPlay( _next );
        if( m_move != null ) m_move.gameObject.SetActive( true );

        // With nothing to slide the change completes here; false tells the caller to play the
        // tweens itself.
        if( m_active == null || m_move == null )
        {
            AnimationEnd();
            SetNextLayout();
            return true;
        }
        else return false;
    }

    public virtual void MoveNext( LAYOUT_TYPE _next )
    {
        if( !Move( _next ) )
        {
            // The outgoing tween's end completes the layout change.
            m_active.onDestroyTweener = new BCR_RootAnimationBase<ANIMATION_TYPE>.OnDestroyTweener( SetNextLayout );
            m_active.PlayAnimation( ANIMATION_TYPE.TO_LEFT );
            m_move.PlayAnimation( ANIMATION_TYPE.FROM_RIGHT );
        }
    }
    public virtual void MoveBack()
    {
        if( !Move( BACK ) )
        {
            // Mirrors MoveNext: the old panel leaves to the right and the new one enters from the
            // left.
            m_active.onDestroyTweener = new BCR_RootAnimationBase<ANIMATION_TYPE>.OnDestroyTweener( SetNextLayout );
            m_active.PlayAnimation( ANIMATION_TYPE.TO_RIGHT );
            m_move.PlayAnimation( ANIMATION_TYPE.FROM_LEFT );
        }
    }
}
