/*
 * Drives a Unity scene's root panel area: on start it runs the main system setup, hides the panels
 * and picks the first layout from the previous scene. LoadPanel stores the target panel in the
 * inherited m_move, passes that panel's button data to the button layout, sets the status layout
 * to USER and then calls MoveNext. SetLayout later matches the 3D view to that panel. TYPE, NEXT,
 * m_move and m_active come from the base class.
 */
using UnityEngine;

public class BCR_PanelRootLayout : BCR_PanelRootLayoutBase<BCR.Panel.RootLayout.LAYOUT_TYPE>
{
	[SerializeField] BCR_PanelRootBase m_panel_top;
	[SerializeField] BCR_PanelRootBase m_panel_tps;
	[SerializeField] BCR_PanelRootBase m_panel_gvg;
	[SerializeField] BCR_PanelRootBase m_panel_matching;
	[SerializeField] BCR_PanelRootBase m_panel_division;
	[SerializeField] BCR_PanelRootBase m_panel_option;
	[SerializeField] UIScrollView m_panel_scroll;
	[SerializeField] GameObject m_view;

	/// <summary>
	/// Setup and InitializePanel run before the first LoadPanel, so the panels start hidden and
	/// m_move is cleared; any scene other than the two in-game ones opens the TOP layout.
	/// </summary>
	void Start()
	{
		BCR_MainSystem.Setup();
		InitializePanel();

		switch (OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.GetPreSceneId())
		{
			case BCR_SceneManager.SCENE_ID.TITLE:
				LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.TOP);
				break;
			case BCR_SceneManager.SCENE_ID.INGAME_GVG:
				LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.GVG);
				break;
			case BCR_SceneManager.SCENE_ID.INGAME_TPS:
				LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.TPS);
				break;
			default:
				LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE.TOP);
				break;
		}
	}

	public void InitializePanel()
	{
		// Clearing m_move makes SetLayout skip the view toggle until LoadPanel picks a panel.
		m_move = null;
		m_view.SetActive(false);
		m_panel_scroll.ResetPosition();
		m_panel_top     .gameObject.SetActive(false);
		m_panel_tps     .gameObject.SetActive(false);
		m_panel_gvg     .gameObject.SetActive(false);
		m_panel_division.gameObject.SetActive(false);
	}

	public void LoadPanel(BCR.Panel.RootLayout.LAYOUT_TYPE _type)
	{
		// Asking for the layout already shown or already queued as NEXT does nothing, so repeated
		// presses start no second move.
		if (TYPE == _type || NEXT == _type)
		{
			return;
		}

		switch (_type)
		{
			case BCR.Panel.RootLayout.LAYOUT_TYPE.TOP:
				m_move = m_panel_top;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
			case BCR.Panel.RootLayout.LAYOUT_TYPE.TPS:
				m_move = m_panel_tps;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
			case BCR.Panel.RootLayout.LAYOUT_TYPE.GVG:
				m_move = m_panel_gvg;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
			case BCR.Panel.RootLayout.LAYOUT_TYPE.MATCHING:
				m_move = m_panel_matching;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
			case BCR.Panel.RootLayout.LAYOUT_TYPE.DIVISION:
				m_move = m_panel_division;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
			case BCR.Panel.RootLayout.LAYOUT_TYPE.OPTION:
				m_move = m_panel_option;
				m_layout_button.SetButtonCreateData(m_move.GetButtonCretaeData());
				m_layout_button.LoadPanel(BCR.Button.RootLayout.LAYOUT_TYPE.NONE);
				m_layout_status.LoadPanel(BCR.Status.RootLayout.LAYOUT_TYPE.USER);
				break;
		}

		// The view is only switched on here; switching it off waits for SetLayout, which sets it
		// from the same flag.
		if (m_move.m_use_3dview)
		{
			m_view.SetActive(true);
		}

		m_panel_scroll.ResetPosition();
		MoveNext(_type);
	}

	public override void SetLayout(BCR.Panel.RootLayout.LAYOUT_TYPE _type)
	{
		if (m_move != null) m_view.SetActive(m_move.m_use_3dview);
		base.SetLayout(_type);
	}

	/// <summary>
	/// SendMessage with DontRequireReceiver calls the named method on the active panel's object and
	/// does nothing when no component has it.
	/// </summary>
	public void CallActiveObjectFunction(string _call)
	{
		m_active.SendMessage(_call, null, SendMessageOptions.DontRequireReceiver);
	}
}
