/*
 * Fills a popup that describes an item the player received: the icon, a bold name, an italic
 * description, then one of three detail sections. SetUserItem shows before and after counts. It
 * uses the point section for item id 1005 and the user section for any other item. SetBoxItem
 * shows the box section with a single count. Each call turns on exactly one of the three roots, so
 * two sections never show at once.
 */
using UnityEngine;

namespace GameMenu
{
	public class GameMenuMainPopupWindowBoxGetInfo : Evac_PopupWindow
	{
		[SerializeField] UISprite itemIcon;
		[SerializeField] UILabel itemName;
		[SerializeField] UILabel getProcess;
		[SerializeField] GameObject toUserRoot;
		[SerializeField] GameObject toPointRoot;
		[SerializeField] GameObject toBoxRoot;

		[SerializeField] UILabel beforeNum;
		[SerializeField] UILabel afterNum;

		[SerializeField] UILabel beforePoint;
		[SerializeField] UILabel afterPoint;

		[SerializeField] UILabel getNum;

		public void SetUserItem( Item item, string description, int beforeNum, int afterNum )
		{
			this.itemIcon.spriteName = item.ItemIconName_L;
			// MakePixelPerfect resizes the sprite to the new sprite's native size, so it has to
			// come after the spriteName change.
			this.itemIcon.MakePixelPerfect();
			this.itemName.text = "[b]" + item.ItemName;
			this.getProcess.text = "[i]" + description + "";

			if( item.ItemId == 1005 )//ポイント
			{
				this.toUserRoot.SetActive( false );
				this.toPointRoot.SetActive( true );
				this.toBoxRoot.SetActive( false );

				this.beforePoint.text = beforeNum.ToString();
				this.afterPoint.text = afterNum.ToString();
			}
			else
			{
				this.toUserRoot.SetActive( true );
				this.toPointRoot.SetActive( false );
				this.toBoxRoot.SetActive( false );

				this.beforeNum.text = beforeNum.ToString();
				this.afterNum.text = afterNum.ToString();
			}
		}

		public void SetBoxItem( Item item, string description, int num )
		{
			this.itemIcon.spriteName = item.ItemIconName_L;
			this.itemIcon.MakePixelPerfect();
			this.itemName.text = "[b]" + item.ItemName;
			this.getProcess.text = "[i]" + description;
			
			this.toUserRoot.SetActive( false );
			this.toPointRoot.SetActive( false );
			this.toBoxRoot.SetActive( true );
			
			this.getNum.text = num.ToString();
		}
	}
}
