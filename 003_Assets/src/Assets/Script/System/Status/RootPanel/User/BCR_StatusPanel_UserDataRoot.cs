/*
 * User status panel whose buttons open a system message popup reading MyStatus, GoldStore or
 * TicketStore, and whose AnimationEnd override does nothing.
 */
using UnityEngine;

public class BCR_StatusPanel_UserDataRoot : BCR_StatusRootAnimationBase
{
	[SerializeField]
	protected BCR_PopupRootLayout m_layout_popup;
	
	public void OpenPopup_MyStatus()
	{
		m_layout_popup.Open_SystemMessage( "MyStatus" );
	}

	public void OpenPopup_GoldStore()
	{
		m_layout_popup.Open_SystemMessage( "GoldStore" );
	}

	public void OpenPopup_TicketStore()
	{
		m_layout_popup.Open_SystemMessage( "TicketStore" );
	}
	
	protected override void AnimationEnd()
	{
	}
}
