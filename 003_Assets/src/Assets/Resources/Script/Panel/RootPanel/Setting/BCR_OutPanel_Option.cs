/*
 * Options panel root: it takes all its behaviour from BCR_PanelRootBase and leaves the three
 * animation-end hooks empty.
 */
using BCR.Panel.RootAnimation;

public class BCR_OutPanel_OptionRoot : BCR_PanelRootBase
{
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
