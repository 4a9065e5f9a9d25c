/*
 * Fills one box list row with an item's icon, bold name and count, and italic acquisition date and
 * process; pressing the row passes the item back to the owning GameMenuMainBox.
 */
using UnityEngine;
using CynoLor;

namespace GameMenu
{
	public class GameMenuMainBoxList : FBehaviour {
		const int BOX_CATEGORY_PHOTO = 2;

		[SerializeField]
		UISprite itemIcon;
		[SerializeField]
		UILabel itemName;
		[SerializeField]
		UILabel getTime;
		[SerializeField]
		UILabel getProcess;

		GameMenuMainBox master;
		BoxItem boxData;

		public BoxItem data {
			get { return boxData; }
		}
		public string nameText {
			get { return itemName.text; }
		}

		public void Initialize(GameMenuMainBox master, BoxItem boxItem) {
			// If either argument is missing, the row is hidden and its fields stay unset.
			if (master == null || boxItem == null) {
				goActive = false;
				return;
			}

			this.master = master;
			boxData = boxItem;

			itemIcon.spriteName = boxItem.ItemIconName_L;
			itemIcon.MakePixelPerfect();

			// もしカテゴリが写真だったら「所有数」に作製NOをくっつける
			if (boxData.BoxCategory != BOX_CATEGORY_PHOTO) {
				itemName.text =
					"[b]" + boxItem.ItemName +
					"ｘ" + boxItem.ItemNum;
			}else{
				// Photos show their serial number zero-padded to four digits, so 42 appears as
				// [No:0042] before the count.
				int serialNo = Singleton<PhotoDataManager>.Instance.GetPhotoSerialNo(boxData.PhotoId);
		        itemName.text =
					"[b]" + boxItem.ItemName + string.Format("[No:{0:D4}] ",serialNo) +
					"ｘ" + boxItem.ItemNum;
			}


			// Date parts are not padded, so a month of 3 prints as 3.
			getTime.text =
				"[i]" + boxItem.GetDate.Year +
				"-" + boxItem.GetDate.Month +
				"-" + boxItem.GetDate.Day;

			getProcess.text =
				"[i]" + boxItem.GetProcess;
		}

		public void PushButton() {
			master.StartCoroutine(master.GetItem(boxData));
		}
	}
}
