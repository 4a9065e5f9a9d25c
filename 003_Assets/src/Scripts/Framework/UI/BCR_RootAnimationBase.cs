/*
 * Base for layout animations whose tweens last Duration seconds; the finish callback from Begin
 * removes the tween component first, then runs AnimationEnd, and only then the public callback.
 */
using UnityEngine;

/// <summary>
/// レイアウトの出入りアニメーションの基底クラス.
/// Beginで作ったTweenは終了時に破棄され、onDestroyTweenerが呼ばれる.
/// </summary>
public class BCR_RootAnimationBase<ANIMATION_TYPE> : MonoBehaviour
{
    public delegate void OnDestroyTweener();

    /// <summary>Tween破棄（アニメーション終了）時のコールバック.</summary>
    public OnDestroyTweener onDestroyTweener;

    /// <summary>
    /// Length in seconds of every tween made by Begin, set per object in the inspector.
    /// </summary>
    [SerializeField]
    protected float m_duration = 0.25f;

    /// <summary>アニメーション時間.</summary>
    public float Duration
    {
        get { return m_duration; }
    }

    public virtual void PlayAnimation( ANIMATION_TYPE _type )
    {
    }

    /// <summary>Beginで作ったTweenの終了時（派生先で実装）.</summary>
    protected virtual void AnimationEnd()
    {
    }

    /// <summary>
    /// Tweenを開始する（終了時に破棄してonDestroyTweenerを呼ぶ）.
    /// </summary>
    protected T Begin<T>( GameObject _go ) where T : UITweener
    {
        T tween = UITweener.Begin<T>( _go, Duration );
        var onEnd = new EventDelegate( () =>
        {
            Destroy( tween );
            AnimationEnd();
            if( onDestroyTweener != null ) onDestroyTweener();
        } );
        // With oneShot the callback is dropped after firing, so restarting the same tween cannot
        // run it twice.
        onEnd.oneShot = true;
        tween.AddOnFinished( onEnd );
        return tween;
    }
}
