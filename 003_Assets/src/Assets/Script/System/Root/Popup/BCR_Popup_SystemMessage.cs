/*
 * System message popup exposing the UILabel that Open_SystemMessage fills with text.
 */
using UnityEngine;

public class BCR_Popup_SystemMessage : BCR_PopupRootBase
{
	[SerializeField]
	public UILabel m_message;
}
