/*
 * Draggable status menu item: while dragged it dims to 0.75 alpha, shifts its left and right
 * anchors by the drag and keeps that frame's delta. On release, the kept delta decides between
 * switching to the right or left menu and opening the menu; if it is small, the item's x position
 * against m_move_border decides. LayoutChange slides the status anchors and sets the matching menu
 * layout.
 */
using UnityEngine;

public class BCR_StatusMenu : UIDragDropItem
{
	[SerializeField]
	private int m_move_border;

	[SerializeField]
	private BCR_MenuRootLayout m_layout_menu;

	[SerializeField]
	private BCR_StatusRootLayout m_layout_status;

	private Vector3 _move_delta;

	[SerializeField]
	private int m_move_delta = (int)50f;



	[SerializeField]
	private int m_open_delta = ( int )25f;

	protected override void OnDragDropMove( Vector2 delta )
	{
		Color c = GetComponent<UIWidget>().color;
		c.a = 0.75f;
		GetComponent<UIWidget>().color = c;
		GetComponent<UIWidget>().leftAnchor.absolute += (int)delta.x;
		GetComponent<UIWidget>().rightAnchor.absolute += (int)delta.x;
		// Only the latest frame's delta is kept, so release judges the final motion, not the total
		// distance dragged.
		_move_delta = delta;
	}

	protected override void OnDragDropRelease( GameObject surface )
	{
		base.OnDragDropRelease( surface );
		// With the defaults 50 and 25, a last delta of 60 switches to the right menu, 30 opens the
		// menu, and 10 falls through to the position check.
		if ( _move_delta.x > m_move_delta )
		{
			LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_RIGHT_MENU );
		}
		else
		if ( _move_delta.x < -m_move_delta )
		{
			LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_LEFT_MENU );
		}
		else
		if ( _move_delta.x > m_open_delta )
		{
			m_layout_menu.OpenMenu();
		}
		else
		if ( _move_delta.x < -m_open_delta )
		{
			m_layout_menu.OpenMenu();
		}
		else
		if ( transform.localPosition.x > m_move_border )
		{
			LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_RIGHT_MENU );
		}
		else
		if ( transform.localPosition.x < -m_move_border )
		{
			LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_LEFT_MENU );
		}
	}

	protected void LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE _type )
	{
		switch( _type )
		{
		case BCR.Status.RootAnimation.ANIMATION_TYPE.TO_RIGHT_MENU:

			m_layout_status.LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_RIGHT_MENU );
			m_layout_menu.SetLayout( BCR.Menu.RootLayout.LAYOUT_TYPE.RIGHT_MENU );

			break;

		case BCR.Status.RootAnimation.ANIMATION_TYPE.TO_LEFT_MENU:

			m_layout_status.LayoutChange( BCR.Status.RootAnimation.ANIMATION_TYPE.TO_LEFT_MENU );
			m_layout_menu.SetLayout( BCR.Menu.RootLayout.LAYOUT_TYPE.LEFT_MENU );

			break;
		}
	}
}
