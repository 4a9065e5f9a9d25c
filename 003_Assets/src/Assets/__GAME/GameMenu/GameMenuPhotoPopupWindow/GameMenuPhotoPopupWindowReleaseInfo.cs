/*
 * Popup window that exposes a title label and a message label for callers to set.
 */
using UnityEngine;
using AssetBundleManagerCS;

namespace GameMenu
{
	public class GameMenuPhotoPopupWindowReleaseInfo : Evac_PopupWindow
	{

		public UILabel title;		///< タイトル文字
		public UILabel message;		///< メッセージ文字
	}
}
