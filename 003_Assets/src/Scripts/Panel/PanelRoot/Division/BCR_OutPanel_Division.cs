/*
 * Division panel root. Its create and search handlers and its animation-end hooks are all empty,
 * so everything else comes from BCR_PanelRootBase.
 */
using BCR.Panel.RootAnimation;

public class BCR_OutPanel_DivisionRoot : BCR_PanelRootBase
{
    public void OnDivisionCreate()
    {
    }
    public void OnDivisionSearch()
    {
    }

    #region OVERRIDE METHOD

    protected override void AnimationEnd()
    {
    }

    protected override void FromAnimationEnd()
    {
    }

    protected override void ToAnimationEnd()
    {
    }

    #endregion
}
