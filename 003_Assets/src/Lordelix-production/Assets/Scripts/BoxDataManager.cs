/*
 * Keeps the box items parsed from the server's present list JSON; each item is completed from
 * master data by SetItemMasterData and can be looked up by its present id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// ボックスデータマネージャ.
/// </summary>
public class BoxDataManager : Singleton<BoxDataManager> {

	private List<BoxItem> boxItemData = new List<BoxItem>();

	public List<BoxItem> BoxItems { get { return boxItemData; } }

	/// <summary>
	/// ボックスアイテム情報を取得する
	/// </summary>
	/// <returns>ボックスアイテム情報</returns>
	public BoxItem GetBoxItem( int boxId ) {
		// Returns null when no item has that box id.
		return boxItemData.Find(item => item.BoxId == boxId);
	}

	/// <summary>
	/// ボックスデータを更新する.
	/// </summary>
	/// <param name="json">JSONデータ.</param>
	public void UpdateBoxDatas(JSONObject json) {
		// ボックスアイテムデータを削除
		boxItemData.Clear();

		// JSON情報からボックスアイテムデータを取得
		if (!GlobalDataManager.Instance.JsonDataCheck(json)) {
			// The list was already cleared, so a failed check leaves it empty.
			return;
		}

		for (int i = 0; i < json.list.Count; i++) {
			JSONObject data = (JSONObject)json.list[i];
			BoxItem boxItem = new BoxItem();

			// ボックス情報インスタンス生成
			boxItem.BoxId = int.Parse(data.GetField("present_id").ToString());
			boxItem.BoxCategory = int.Parse(data.GetField("present_category").ToString());
			boxItem.GetProcess = data.GetField("comment").ToString();

			// Photo presents read present_value as a long photo id and get a fixed item with count
			// 1; other categories read present_value as the item id and num as the count.
			if (boxItem.BoxCategory == (int)PRESENTCATEGORY.PHOTO) {
				boxItem.ItemId = 1006;	// プレゼントがフォトカードの場合はアイテムID1006を指定する
				boxItem.ItemNum = 1;
				boxItem.PhotoId = long.Parse(data.GetField("present_value").ToString());
			} else {
				boxItem.ItemId = int.Parse(data.GetField("present_value").ToString());
				boxItem.ItemNum = int.Parse(data.GetField("num").ToString());
			}
			boxItem.GetDate = DateTime.Parse(data.GetField("date_created").ToString());

			boxItem.SetItemMasterData();

			this.boxItemData.Add(boxItem);
		}
	}
}
