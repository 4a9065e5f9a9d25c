/*
 * Closes every open popup through the manager, passing 0.1f.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowUserInfoTakeOverCopy : Evac_PopupWindow
	{
		public void CloseAll()
		{
			Singleton<Evac_PopupWindowManager>.Instance.CloseAll( 0.1f );
		}

	}
}
