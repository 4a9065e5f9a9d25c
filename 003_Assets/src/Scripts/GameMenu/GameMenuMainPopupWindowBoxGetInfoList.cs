/*
 * Puts the received item names into one label and resizes the draggable sprite to the label's
 * height plus twice the sprite's current height: a 200-high label and a 30-high sprite give 260.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowBoxGetInfoList : Evac_PopupWindow
	{
		[SerializeField] UILabel getItems;
		[SerializeField] UISprite draggableSprite;

		public void SetGetItemNameList( string itemName )
		{
			this.getItems.text = itemName;
			this.draggableSprite.SetDimensions( this.draggableSprite.width, this.getItems.height + this.draggableSprite.height * 2 );
		}
	}
}
