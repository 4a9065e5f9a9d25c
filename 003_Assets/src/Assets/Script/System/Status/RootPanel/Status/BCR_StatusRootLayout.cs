/*
 * Status screen layout: LoadPanel targets the user panel and moves to it, SetLayout passes through
 * to the base, and LayoutChange slides the menu and status anchors sideways over 0.25 seconds with
 * ease in and out.
 */
using UnityEngine;
using BCR.Status.RootAnimation;
using BCR.Status.RootLayout;

/// <summary>
/// ステータス画面のレイアウト遷移を担うクラス.
/// </summary>
public class BCR_StatusRootLayout : BCR_StatusRootLayoutBase<LAYOUT_TYPE>
{
	[SerializeField]
	private BCR_StatusRootAnimationBase m_panel_user;

	[SerializeField]
	private GameObject m_menu_anchor;

	[SerializeField]
	private GameObject m_status_anchor;

	public void LoadPanel( LAYOUT_TYPE _type )
	{
		// Any type other than USER does nothing here.
		switch( _type )
		{
		case LAYOUT_TYPE.USER:
			// m_move must be set before MoveNext, since Move reads it to decide whether to animate
			// or switch at once.
			m_move = m_panel_user;
			MoveNext( _type );
			break;
		}
	}

	public override void SetLayout( LAYOUT_TYPE _type )
	{
		switch( _type )
		{
		case LAYOUT_TYPE.USER:
			break;
		}
		base.SetLayout( _type );
	}

	public void LayoutChange( ANIMATION_TYPE _type )
	{
		switch( _type )
		{
		case ANIMATION_TYPE.TO_RIGHT_MENU:
			// To the right: the menu anchor goes to x 270 and the status anchor to x -50, keeping
			// y and z; the left case mirrors the signs.
			TweenPosition.Begin( m_menu_anchor, 0.25f, new Vector3( 270f, m_menu_anchor.transform.localPosition.y, m_menu_anchor.transform.localPosition.z ) ).method = UITweener.Method.EaseInOut;
			TweenPosition.Begin( m_status_anchor, 0.25f, new Vector3( -50f, m_status_anchor.transform.localPosition.y, m_status_anchor.transform.localPosition.z ) ).method = UITweener.Method.EaseInOut;
			break;

		case ANIMATION_TYPE.TO_LEFT_MENU:
			TweenPosition.Begin( m_menu_anchor, 0.25f, new Vector3( -270f, m_menu_anchor.transform.localPosition.y, m_menu_anchor.transform.localPosition.z ) ).method = UITweener.Method.EaseInOut;
			TweenPosition.Begin( m_status_anchor, 0.25f, new Vector3( 50f, m_status_anchor.transform.localPosition.y, m_status_anchor.transform.localPosition.z ) ).method = UITweener.Method.EaseInOut;
			break;
		}
	}
}
