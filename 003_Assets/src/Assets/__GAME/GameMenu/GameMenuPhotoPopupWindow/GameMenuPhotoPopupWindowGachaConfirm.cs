/*
 * Fills a photo gacha confirmation popup: the type line, the item name, and the current,
 * subtracted and remaining counts are written into five serialized labels.
 */
using UnityEngine;
using AssetBundleManagerCS;

namespace GameMenu
{
    public class GameMenuPhotoPopupWindowGachaConfirm : Evac_PopupWindow
    {
		//=========================================================================
		// serialize
		//=========================================================================
		[SerializeField]
		private UILabel typeLabel			= null;
		[SerializeField]
		private UILabel itemName			= null;
		[SerializeField]
		private UILabel beforeNum			= null;
		[SerializeField]
		private UILabel afterNum			= null;
		[SerializeField]
		private UILabel subNum				= null;
		
		//=============================================================================
		/*!
		 * @brief	フォトガチャのタイプを表示する
		 * @param	typeName	タイプ(レギュラー、スペシャルなど)
		 * @retval	none
		 */
		//=============================================================================
		public void SetParam(string typeName, string itemName, int before, int sub)
		{
			typeLabel.text = typeName + " フォトガチャを実行します";
			this.itemName.text = "■ " + itemName;
			
			this.beforeNum.text = before.ToString();
			subNum.text = "-" + sub.ToString();
			// The remaining count is computed here instead of being passed in, so the three
			// numbers always agree; for example, before 5 and sub 3 show 5, -3 and 2.
			this.afterNum.text = (before - sub).ToString();
		}

    }
}
