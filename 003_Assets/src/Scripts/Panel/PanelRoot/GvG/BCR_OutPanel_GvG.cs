/*
 * GvG panel root. It opens skill-set and GvG-log popups through m_layout_popup.
 */
using UnityEngine;
using BCR.Panel.RootAnimation;

public class BCR_OutPanel_GvGRoot : BCR_PanelRootBase
{
    public void LoadScene_GvG()
    {
        // Opens a system message popup with "♪"; it does not go through BCR_SceneManager as the
        // base LoadScene_GVG does.
        m_layout_popup.Open_SystemMessage( "♪" );
    }
    public void OpenPopup_SetSkill()
    {
        m_layout_popup.Open( BCR.Popup.RootLayout.LAYOUT_TYPE.SKILL_SET );
    }
    public void OpenPopup_ShowGvGLog()
    {
        m_layout_popup.Open( BCR.Popup.RootLayout.LAYOUT_TYPE.SHOW_GVGLOG );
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
