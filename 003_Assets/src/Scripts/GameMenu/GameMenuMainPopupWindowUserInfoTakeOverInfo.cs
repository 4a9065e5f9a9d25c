/*
 * Exposes the message label's text as a property so callers can set the info text.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowUserInfoTakeOverInfo : Evac_PopupWindow
	{
		[SerializeField] UILabel message;

		public string text
		{
			set
			{
				message.text = value;
			}
			get
			{
				return message.text;
			}
		}
	}
}
