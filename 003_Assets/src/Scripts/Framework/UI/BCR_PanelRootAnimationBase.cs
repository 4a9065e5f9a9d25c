/*
 * Slides a panel sideways by one screen width using position tweens. FROM types start one width to
 * the left or right of InitializePosition and end on it. TO types start on InitializePosition and
 * leave by one width. Each tween's finish goes to FromAnimationEnd or ToAnimationEnd, which do
 * nothing here and exist for subclasses.
 */
using UnityEngine;
using BCR.Panel.RootAnimation;

public class BCR_PanelRootAnimationBase : BCR_RootAnimationBase<ANIMATION_TYPE>
{
    /// <summary>
    /// Read again on each use, so it tracks the current Screen.width; a width of 1080 gives
    /// (1080,0,0).
    /// </summary>
    Vector3 AnimationValue { get { return new Vector3( Screen.width, 0 , 0 ); } }
    /// <summary>
    /// Rest position that every slide starts from or ends on; zero unless a subclass changes it.
    /// </summary>
    protected Vector3 InitializePosition = Vector3.zero;

    public override void PlayAnimation( ANIMATION_TYPE _type )
    {
        // ANIMATION_TYPE values without a case start no tween.
        switch( _type )
        {
            case ANIMATION_TYPE.FROM_LEFT:
                {
                    var anytion = Begin<TweenPosition>( gameObject );
                    anytion.AddOnFinished( new EventDelegate( FromAnimationEnd ) );
                    // With a zero rest position and a width of 1080, the panel moves from
                    // (-1080,0,0) to (0,0,0).
                    anytion.from = InitializePosition - AnimationValue;
                    anytion.to   = InitializePosition;
                }
                break;
            case ANIMATION_TYPE.FROM_RIGHT:
                {
                    var anytion = Begin<TweenPosition>( gameObject );
                    anytion.AddOnFinished( new EventDelegate( FromAnimationEnd ) );
                    anytion.from = InitializePosition + AnimationValue;
                    anytion.to   = InitializePosition;
                }
                break;
            case ANIMATION_TYPE.TO_LEFT:
                {
                    var anytion = Begin<TweenPosition>( gameObject );
                    // Outgoing slides report through ToAnimationEnd and incoming slides through
                    // FromAnimationEnd.
                    anytion.AddOnFinished( new EventDelegate( ToAnimationEnd ) );
                    anytion.from = InitializePosition;
                    anytion.to   = InitializePosition - AnimationValue;
                }
                break;
            case ANIMATION_TYPE.TO_RIGHT:
                {
                    var anytion = Begin<TweenPosition>( gameObject );
                    anytion.AddOnFinished( new EventDelegate( ToAnimationEnd ) );
                    anytion.from = InitializePosition;
                    anytion.to   = InitializePosition + AnimationValue;
                }
                break;
        }

    }

    protected virtual void FromAnimationEnd(){}
    protected virtual void ToAnimationEnd(){}
}
