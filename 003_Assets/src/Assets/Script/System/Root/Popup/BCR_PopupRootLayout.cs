/*
 * Maps a layout type to a popup: NONE closes all popups, SYSTEM_MESSAGE opens the system message
 * prefab, and any other type shows a system message naming that type. Open_SystemMessage writes
 * the text into the opened popup's label and registers the factory's Close as callback 0, so the
 * popup can close itself.
 */
using UnityEngine;

public class BCR_PopupRootLayout : BCR_PopupRootLayoutBase<BCR.Popup.RootLayout.LAYOUT_TYPE>
{
	[SerializeField]
	private GameObject m_system_message;

	public void Open( BCR.Popup.RootLayout.LAYOUT_TYPE _layout )
	{
		switch( _layout )
		{
		case BCR.Popup.RootLayout.LAYOUT_TYPE.NONE:
			OBMEREX_PopupFactory.Instance.CloseAll();
			break;
			
		case BCR.Popup.RootLayout.LAYOUT_TYPE.SYSTEM_MESSAGE:
			Open( m_system_message );
			break;

		default:
			Open_SystemMessage( "未実装機能 : " + _layout );
			break;
		}
	}

	public void Open_SystemMessage( string _message )
	{
		Open( BCR.Popup.RootLayout.LAYOUT_TYPE.SYSTEM_MESSAGE );
		var t_popup = m_active.GetComponent<BCR_Popup_SystemMessage>();
		t_popup.m_message.text = _message;
		m_active.AddCallBack( OBMEREX_PopupFactory.Instance.Close, 0 );
	}

	public void Open_SetEquipment( int index )
	{
		Open( BCR.Popup.RootLayout.LAYOUT_TYPE.SET_EQUIPMENT );
		m_active.AddCallBack( OBMEREX_PopupFactory.Instance.Close, 0 );
	}
}
