/*
 * Keeps the current, next and previous layout of a screen plus an animating flag. AnimationPlay
 * stores the target and raises the flag; SetNextLayout then shifts the current layout to BACK,
 * applies NEXT through the overridable SetLayout and SetActiveLayout, and clears the flag.
 */
using UnityEngine;

/// <summary>
/// レイアウト遷移の基底クラス.
/// AnimationPlayで遷移先を決め、アニメーション終了時のSetNextLayoutで遷移先のレイアウトにする.
/// </summary>
public class BCR_RootLayoutBase<LAYOUT_TYPE> : MonoBehaviour
{
    /// <summary>現在のレイアウト.</summary>
    public LAYOUT_TYPE TYPE { get; private set; }

    /// <summary>遷移先のレイアウト.</summary>
    public LAYOUT_TYPE NEXT { get; private set; }

    /// <summary>一つ前のレイアウト.</summary>
    public LAYOUT_TYPE BACK { get; private set; }

    /// <summary>
    /// True from AnimationPlay until SetNextLayout or AnimationEnd; read through IsAnimation.
    /// </summary>
    private bool m_animation;

    /// <summary>レイアウトを変更.</summary>
    public virtual void SetLayout( LAYOUT_TYPE _type )
    {
        TYPE = _type;
    }

    /// <summary>遷移先を有効なレイアウトにする（派生先で実装）.</summary>
    protected virtual void SetActiveLayout()
    {
    }

    public bool IsAnimation()
    {
        return m_animation;
    }

    protected void AnimationPlay( LAYOUT_TYPE _next )
    {
        m_animation = true;
        NEXT = _next;
    }

    protected void AnimationEnd()
    {
        m_animation = false;
    }

    /// <summary>遷移先のレイアウトにする.</summary>
    public void SetNextLayout()
    {
        // Must be saved before SetLayout overwrites TYPE.
        BACK = TYPE;
        SetLayout( NEXT );
        SetActiveLayout();
        AnimationEnd();
    }
}
