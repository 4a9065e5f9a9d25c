/*
 * Base for panel roots, built on BCR_PanelRootAnimationBase. It holds inspector-assigned layout
 * references and a list of widgets that Awake makes transparent and SetData fades in over Duration
 * with TweenAlpha. The LoadPanel_ methods forward to m_layout_panel with a layout type, and the
 * LoadScene_ methods forward to the BCR_SceneManager singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCR_PanelRootBase : BCR_PanelRootAnimationBase
{

    [SerializeField]
    protected BCR_PanelRootLayout m_layout_panel;
    [SerializeField]
    protected BCR_PopupRootLayout m_layout_popup;
    [SerializeField]
    public bool m_use_3dview;
    [SerializeField]
    private List<BCR.Button.RootLayout.ButtonLayout> m_create;
    [SerializeField]
    private List<UIWidget> m_later;
    

    public List<BCR.Button.RootLayout.ButtonLayout> GetButtonCretaeData()
    {
        // Returns the serialized list itself, so changes made by callers affect this panel.
        return m_create;
    }

    void Awake()
    {        
        // アニメーションさせる対象は全て透明に
        m_later.ForEach(tmp =>
        {
            tmp.alpha = 0f;
        });
    }

    protected void SetLaterAnimation( float _from , float _to )
    {
        m_later.ForEach(tmp =>
        {
            // TweenAlpha.Begin starts a tween toward _to over Duration. Setting from afterwards
            // makes it start at _from rather than at the current alpha.
            var anim = TweenAlpha.Begin( tmp.gameObject , Duration , _to );
            anim.from = _from;
        });
    }


    public virtual void SetData()
    {
        // Fades the widgets hidden in Awake from 0 to 1; subclasses that override SetData skip
        // this unless they call the base.
        SetLaterAnimation( 0f , 1f );
    }



    public virtual void LoadPanel_MyPage()
    {
        m_layout_panel.LoadPanel( BCR.Panel.RootLayout.LAYOUT_TYPE.TOP );
    }
    public virtual void LoadPanel_TPS()
    {
        m_layout_panel.LoadPanel( BCR.Panel.RootLayout.LAYOUT_TYPE.TPS );
    }
    public virtual void LoadPanel_GvG()
    {
        m_layout_panel.LoadPanel( BCR.Panel.RootLayout.LAYOUT_TYPE.GVG );
    }
    public virtual void LoadPanel_Matching()
    {
        m_layout_panel.LoadPanel( BCR.Panel.RootLayout.LAYOUT_TYPE.MATCHING );
    }

    public virtual void LoadScene_Title() { OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_TITLE(); }
    public virtual void LoadScene_TPS() { OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_INGAME_TPS(); }
    public virtual void LoadScene_GVG() { OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_INGAME_GvG(); }


}
