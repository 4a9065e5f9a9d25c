/*
 * Fills a popup describing one photo and how it is unlocked. SetParam first has the photo build
 * its unlock data, then sets the thumbnail sprite, number, area and description labels. It then
 * fills ten fixed mission rows from the photo's unlock mission names and cleared flags. Rows
 * without a mission get a gray dashed placeholder.
 */
using UnityEngine;
using AssetBundleManagerCS;

namespace GameMenu
{
    public class GameMenuPhotoPopupWindowPhotoReleaseInfo : Evac_PopupWindow
    {
		//=========================================================================
		// serialize
		//=========================================================================
		[SerializeField]
		private UISprite photoImage;						// フォト画像
		[SerializeField]
		private UILabel  photoNo;							// フォトNO
		[SerializeField]
		private UILabel  photoArea;							// フォトに対応したエリア名
		[SerializeField]
		private UILabel  photoContents;						// フォトの説明

		[SerializeField]
		private UILabel[] photoSituation;					// ミッション名
		[SerializeField]
		private UISprite[] photoSituationMark;				// ミッションクリア済みのマーク表示

		//=============================================================================
		/*!
		 * @brief	フォトウィンドウ表示内容初期化
		 * @param	none
		 * @retval	none
		 */
		//=============================================================================
		public void SetParam(Photo photo, UIAtlas photoThumnail)
		{
			// 開放条件をこちらで設定
			photo.InitUnlockPhotoData();

			// フォト画像設定
			photoImage.atlas		= photoThumnail;
			// The ID is zero-padded to four digits, so PhotoId 7 selects sprite "Photo_S_0007"
			// from the given atlas.
			photoImage.spriteName	= string.Format ("Photo_S_{0:D4}", photo.PhotoId);

			// フォトNO設定
			photoNo.text		 = string.Format("[i]PHOTO No : {0:D4}", photo.PhotoNo);

			// どういうエリアのフォトか表示
			photoArea.text		 = photo.Area;

			// フォトの説明文を表示
			photoContents.text   = photo.Contents;

			// フォトの解放ミッション
			if (photo.UnlockMissionName != null)
			{
				// Only the first ten names are ever shown, because the loop below is fixed at ten
				// rows.
				int photoNum 		 = photo.UnlockMissionName.Count;

				// Both serialized arrays must hold at least ten elements. Rows from photoNum
				// upward are cleared so that text left over from a previously shown photo does not
				// remain.
				for (int i = 0; i < 10; i++)
				{
					// ミッション名がないのなら、クリア済みかないかの判定は行わない
					if ( i >= photoNum )
					{
						photoSituationMark[i].enabled 	= false;
						photoSituation[i].text			= "-------------------------------------------";
						photoSituation[i].color 		= Color.gray;
						continue;
					}

					// 解放条件ミッションをクリアしているか
					photoSituationMark[i].enabled 	= photo.UnlockMissionCleared[i];
					photoSituation[i].text 			= photo.UnlockMissionName[i];
					photoSituation[i].color 		= photo.UnlockMissionCleared[i] ? Color.gray : Color.white;
				}
			}
			else
			{
				// With no mission list, all ten rows get the placeholder, as in the i >= photoNum
				// case.
				for (int i = 0; i < 10; i++)
				{
					photoSituationMark[i].enabled 		= false;
					photoSituation[i].text				= "-------------------------------------------";
					photoSituation[i].color				= Color.gray;
				}
			}
		}
    }
}
