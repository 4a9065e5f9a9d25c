/*
 * Builds a sliding side menu from tweens. BCR_MenuRootAnimationBase moves its GameObject sideways
 * by one screen width to or from InitializePosition, then calls FromAnimationEnd or
 * ToAnimationEnd. BCR_MenuRootBase handles menu buttons by opening a popup, loading a panel or the
 * title scene, and then asks BCR_MenuRootLayout to close the menu. BCR_MenuRootLayout anchors the
 * menu bottom-left or bottom-right by layout type and activates the panel before sliding it in. On
 * close it assigns OnMenuUnenable to the menu's onDestroyTweener, and that method deactivates the
 * panel.
 */
using UnityEngine;
using BCR.Menu;
using BCR.Panel;
using BCR.Popup;

public class BCR_MenuRootAnimationBase : BCR_RootAnimationBase<BCR.Menu.RootAnimation.ANIMATION_TYPE> {
    /// <summary>
    /// Captured once when the instance is constructed; the offset is in x only.
    /// </summary>
    private readonly Vector3 AnimationValue = new Vector3(Screen.width, 0, 0);
/// <summary>
/// The rest position that every slide starts from or ends at; it is zero unless a subclass sets it.
/// </summary>
protected Vector3	InitializePosition = Vector3.zero;
	
//__________________________________________________
// Virtual Method
	
	protected virtual void FromAnimationEnd(){}
	protected virtual void ToAnimationEnd(){}
	
//__________________________________________________
// Override Method
	
	public override void PlayAnimation(BCR.Menu.RootAnimation.ANIMATION_TYPE _type){
		// Example: with a screen width of 1080 and InitializePosition at zero, FROM_LEFT tweens
		// from (-1080,0,0) to the origin, and TO_RIGHT tweens from the origin to (1080,0,0). Other
		// values do nothing.
		switch(_type){
		case BCR.Menu.RootAnimation.ANIMATION_TYPE.FROM_LEFT:
			var ete_fl = new EventDelegate(FromAnimationEnd);
			// A oneShot delegate removes itself after firing, so replaying the tween does not
			// stack end callbacks.
			ete_fl.oneShot = true;
			var tpfl1 = Begin<TweenPosition>(gameObject);
			tpfl1.from = InitializePosition - AnimationValue;
			tpfl1.to = InitializePosition;
			tpfl1.AddOnFinished(ete_fl);
			break;
		case BCR.Menu.RootAnimation.ANIMATION_TYPE.FROM_RIGHT:
			var ete_fr = new EventDelegate(FromAnimationEnd);
			ete_fr.oneShot = true;
			var tpfr1 = Begin<TweenPosition>(gameObject);
			tpfr1.from = InitializePosition + AnimationValue;
			tpfr1.to = InitializePosition;
			tpfr1.AddOnFinished(ete_fr);
			break;
		case BCR.Menu.RootAnimation.ANIMATION_TYPE.TO_LEFT:
			var ete_tl = new EventDelegate(ToAnimationEnd);
			ete_tl.oneShot = true;
			var tpfl2 = Begin<TweenPosition>(gameObject);
			tpfl2.from = InitializePosition;
			tpfl2.to = InitializePosition - AnimationValue;
			tpfl2.AddOnFinished(ete_tl);
			break;
		case BCR.Menu.RootAnimation.ANIMATION_TYPE.TO_RIGHT:
			var ete_tr = new EventDelegate(ToAnimationEnd);
			ete_tr.oneShot = true;
			var tpfr2 = Begin<TweenPosition>(gameObject);
			tpfr2.from = InitializePosition;
			tpfr2.to = InitializePosition + AnimationValue;
			tpfr2.AddOnFinished(ete_tr);
			break;
		}
	}
}

public class BCR_MenuRootBase : BCR_MenuRootAnimationBase {
	[SerializeField] BCR_MenuRootLayout m_layout_menu;
	[SerializeField] BCR_PanelRootLayout m_layout_panel;
	[SerializeField] BCR_PopupRootLayout m_layout_popup;

//__________________________________________________
// Virtual Method

	public virtual void OpenPopup_Store(){
		// The four base popup openers make the same call; overrides can make them differ.
		m_layout_popup.Open(BCR.Popup.RootLayout.LAYOUT_TYPE.NONE);
		m_layout_menu  .CloseMenu();
	}
	
	public virtual void OpenPopup_MyStatus(){
		m_layout_popup.Open(BCR.Popup.RootLayout.LAYOUT_TYPE.NONE);
		m_layout_menu  .CloseMenu();
	}
	
	public virtual void OpenPopup_Option(){
		m_layout_popup.Open(BCR.Popup.RootLayout.LAYOUT_TYPE.NONE);
		m_layout_menu  .CloseMenu();
	}
	
	public virtual void OpenPopup_WebView(){
		m_layout_popup.Open(BCR.Popup.RootLayout.LAYOUT_TYPE.NONE);
		m_layout_menu  .CloseMenu();
	}
	
	public virtual void LoadPanel_MyPage(){
		m_layout_panel.LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.TOP);
		m_layout_menu.CloseMenu();
	}
	
	public virtual void LoadPanel_TPS(){
		m_layout_panel.LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.TPS);
		m_layout_menu.CloseMenu();
	}
	
	public virtual void LoadPanel_GvG(){
		m_layout_panel.LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.GVG);
		m_layout_menu.CloseMenu();
	}
	
	public virtual void LoadPanel_Matching(){
		m_layout_panel.LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.MATCHING);
		m_layout_menu.CloseMenu();
	}
	
	public virtual void LoadPanel_Division(){
		m_layout_panel.LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.DIVISION);
		m_layout_menu.CloseMenu();
	}
	
	public virtual void LoadScene_Title(){
		// The scene load is requested before the menu starts closing.
		OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_TITLE();
		m_layout_menu  .CloseMenu();
	}
}

public class BCR_MenuRootLayout : BCR_RootLayoutBase<BCR.Menu.RootLayout.LAYOUT_TYPE> {
	[SerializeField] UIPanel		m_panel;
	[SerializeField] BCR_MenuRootBase	m_menu;
	[SerializeField] UIAnchor		m_anchor;
	[SerializeField] GameObject	m_mask;

//__________________________________________________
// MonoBehaviour

	void Start(){
		// The menu panel starts hidden until OpenMenu runs.
		SetMenuActive(false);
	}

//__________________________________________________
// Override Method

	public override void SetLayout(BCR.Menu.RootLayout.LAYOUT_TYPE _type){
		switch(_type){
		// Places the menu 165 pixels in from the chosen bottom corner. Other layout types leave
		// the anchor alone but still reach the base SetLayout.
		case BCR.Menu.RootLayout.LAYOUT_TYPE.LEFT_MENU:		m_anchor.side = UIAnchor.Side.BottomLeft;	m_anchor.pixelOffset.x =  165f;	break;
		case BCR.Menu.RootLayout.LAYOUT_TYPE.RIGHT_MENU:	m_anchor.side = UIAnchor.Side.BottomRight;	m_anchor.pixelOffset.x = -165f;	break;
		}
		base.SetLayout(_type);
	}

//__________________________________________________
// RootLayout Method

	public void OpenMenu(){
		// Branches on the current layout TYPE; any type other than the two menus does nothing.
		switch(TYPE){
		// The panel is activated before the tween so the slide is visible, and the handler from an
		// earlier CloseMenu is dropped so it cannot hide the reopened menu.
		case BCR.Menu.RootLayout.LAYOUT_TYPE.LEFT_MENU:	SetMenuActive(true);	m_menu.onDestroyTweener = null;	m_menu.PlayAnimation(BCR.Menu.RootAnimation.ANIMATION_TYPE.FROM_LEFT);	break;
		case BCR.Menu.RootLayout.LAYOUT_TYPE.RIGHT_MENU:	SetMenuActive(true);	m_menu.onDestroyTweener = null;	m_menu.PlayAnimation(BCR.Menu.RootAnimation.ANIMATION_TYPE.FROM_RIGHT);	break;
		}
	}
	
	public void CloseMenu(){
		switch(TYPE){
		// The menu slides out toward the side it came from.
		case BCR.Menu.RootLayout.LAYOUT_TYPE.LEFT_MENU:	m_menu.onDestroyTweener = OnMenuUnenable;	m_menu.PlayAnimation(BCR.Menu.RootAnimation.ANIMATION_TYPE.TO_LEFT);	break;
		case BCR.Menu.RootLayout.LAYOUT_TYPE.RIGHT_MENU:m_menu.onDestroyTweener = OnMenuUnenable;	m_menu.PlayAnimation(BCR.Menu.RootAnimation.ANIMATION_TYPE.TO_RIGHT);	break;
		}
	}
	
	public void OnMenuUnenable(){
		SetMenuActive(false);
	}
	
	public void SetMenuActive(bool _active){
		m_panel.gameObject.SetActive(_active);
	}
}
