/*
 * Shows the player's present box as pages of ten rows and lets the player receive one item or
 * every row on the current page. Initialize requests the box list from the server, then builds ten
 * reusable row objects before UpdateList fills them, and UpdateList and ChangePage assume those
 * rows exist. pageIndex and maxPageIndex are shared by UpdateList and ChangePage and drive both
 * the row contents and the page indicator sprites. GetItem sends the receive request, rebuilds the
 * list from BoxDataManager, and then shows a result popup or, for a single photo, a photo
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GameMenu
{
	public class GameMenuMainBox : GameMenuSecondaryPage {
		const int ITEM_ID_PORTAL_POINT = 1005;
		const int ITEM_ID_PHOTO = 1006;

		[SerializeField]
		GameObject popupGetResult;
		[SerializeField]
		GameObject popupGetInfo;
		[SerializeField]
		GameObject boxListPrefabs;

		[SerializeField]
		UIScrollView scrollView;
		[SerializeField]
		UIWidget draggableSpace;
		[SerializeField]
		UISprite[] pagePoint = new UISprite[10];
		[SerializeField]
		UIGrid pagePointGrid;
		[SerializeField]
		UILabel[] pageNo = new UILabel[3];
		[SerializeField]
		Evac_UIButton allGetUIButton;

		Transform listRoot;
		/// <summary>
		/// Created once in Initialize and refilled by UpdateList for whichever page is shown; rows
		/// past the page's item count are hidden.
		/// </summary>
		GameMenuMainBoxList[] boxLists = new GameMenuMainBoxList[10];
		int pageIndex;
		int maxPageIndex;
		UIWidget[] allGetWidget;
		/// <summary>
		/// Reused by every GetItem call and cleared at its start: box ids to send, then photo ids
		/// whose bundles are downloaded after an all-receive.
		/// </summary>
		List<string> receiveBoxItemIdList = new List<string>(10);
		List<long> receiveAllPhotoIdList = new List<long>(10);

		ApiProcess apiProcess = new ApiProcess();
		StringBuilder stringBuilder = new StringBuilder(255);
		AssetBundleManagerCS.AssetBundleManager assetManager = new AssetBundleManagerCS.AssetBundleManager();

		public override IEnumerator Initialize() {
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveBoxItems", true, 0.4f);

			allGetWidget = allGetUIButton.GetComponentsInChildren<UIWidget>(true);

			// ボックス一覧取得
			Singleton<CommunicationManager>.Instance.Send.PresentListProcess();
			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.PRESENT_LIST_PROCESS));
			if (apiProcess.isError) {
				Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveBoxItems", false, 0.4f);
				yield break;
			}


			//一覧表示設定

			listRoot = scrollView.transform;
			pageIndex = 0;

			// Rows are stacked downward from the top of the draggable area 137 units apart, each
			// centered in its slot: row 0 at startY - 68.5, row 1 at startY - 205.5.
			float startY = draggableSpace.cachedTransform.localPosition.y;
			for (int i = 0; i < 10; i++) {
				GameObject obj = Instantiate(boxListPrefabs) as GameObject;
				GameMenuMainBoxList list = obj.GetComponent<GameMenuMainBoxList>();

				list.SetParent(listRoot);
				list.localPosition = new Vector3(0f, startY - 137 * (i + 0.5f), 0f);
				list.localScale = Vector3.one;
				list.goActive = false;

				boxLists[i] = list;

				// Yields after rows 4 and 9, spreading the ten instantiations over two frames.
				if ((i + 1) % 5 == 0) {
					yield return null;
				}
			}

			// The page 0 point is lit here because UpdateList changes indicator sprites only when
			// it has to clamp the page index.
			UpdateList();
			pagePoint[pageIndex].spriteName = "PointLight@sprite";
			pagePoint[pageIndex].MakePixelPerfect();

			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("ReceiveBoxItems", false, 0.4f);
		}

		public override void TurnOff() {
			prevPage.Refresh(1);
		}

		public void PushButton(string buttonName) {
			switch (buttonName) {
				// すべて受け取る
				case "ButtonToAllGet":
				// 受け取れるアイテムが無い
				if (!boxLists[0].goActive) {
					break;
				}
				// The GetItem collider tag set here is cleared at each exit of GetItem, including
				// the limit warning and a server error.
				Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GetItem", true);
				StartCoroutine(GetItem());
				break;

				// 1つ戻る
				case "ButtonToPrev":
				ChangePage(-1);
				break;

				// 1つ進む
				case "ButtonToNext":
				ChangePage(1);
				break;
			}
		}

		/// <summary>
		/// アイテム受け取り処理
		/// </summary>
		/// <param name="boxItem">null:全て受け取る、null以外:受け取るアイテム</param>
		/// <returns></returns>
		public IEnumerator GetItem(BoxItem boxItem = null) {

			/*
			宝箱内のアイテムは受け取るとサーバーで上限値を自動的に超えるため、
			上限値以上の場合、警告する
			*/
			if(boxItem!=null)
			if(boxItem.ItemId!=ITEM_ID_PHOTO) //写真以外
			{
				// Only a single non-photo item is checked, and an item the user does not hold yet
				// passes. For example, 95 held plus 10 in the box against a max of 99 shows the
				// warning, and nothing is sent.
				Item item = Singleton<ItemDataManager>.Instance.GetUserItem(boxItem.ItemId);
				    if(item!=null)
				    {
					   int sum = item.ItemNum+boxItem.ItemNum;
					   if(sum>item.ItemMax)
						{
							Singleton<GlobalDataManager>.Instance.DialogWarning("「"+item.ItemName+"」はこれ以上受け取れません\n"+"所持数　[b]"+string.Format("{0:D2}",item.ItemNum)+"[/b] 個");
                            Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GetItem", false);
							yield break;
						}
				    }
			}

			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GetItemProcess", true, 0.4f);

			receiveBoxItemIdList.Clear();
			receiveAllPhotoIdList.Clear();
			stringBuilder.Length = 0;
			int beforeNum = 0;
			int afterNum = 0;

			// Without a boxItem, the request covers every active row on the current page, at most
			// ten boxes, and not the whole box.
			bool all = (boxItem == null);
			if (all) {
				for (int i = 0; i < 10; i++) {
					if (!boxLists[i].goActive) {
						continue;
					}
					receiveBoxItemIdList.Add(boxLists[i].data.BoxId.ToString());
					if (i > 0) {
						stringBuilder.Append('\n');
						stringBuilder.Append('\n');
					}
					stringBuilder.Append(boxLists[i].nameText);

					if (boxLists[i].data.ItemId == ITEM_ID_PHOTO && boxLists[i].data.PhotoId > 0) {
						receiveAllPhotoIdList.Add(boxLists[i].data.PhotoId);
					}
				}
			} else {
				receiveBoxItemIdList.Add(boxItem.BoxId.ToString());
				//アイテム受け取る前のデータを保存
				if (boxItem.ItemId == ITEM_ID_PORTAL_POINT) {
					// Read again from the same source after the request so the popup can show
					// before and after: PortalPoint for that id, the user item count otherwise,
					// with a missing item counted as 0.
					beforeNum = Singleton<PlayerDataManager>.Instance.Player.PortalPoint;
				} else {
					Item item = Singleton<ItemDataManager>.Instance.GetUserItem(boxItem.ItemId);
					beforeNum = (item != null) ? item.ItemNum : 0;
				}
			}

			// プレゼント受け取りAPI
			Singleton<CommunicationManager>.Instance.Send.PresentReceiveProcess(receiveBoxItemIdList);
			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.PRESENT_RECEIVE_PROCESS));

			// On a server error both branches are skipped, so only the indicator and collider
			// cleanup at the end runs and the list is not rebuilt.
			if (!apiProcess.isError) {
				if (all) {
					yield return StartCoroutine(DownloadPhotoAsset());

					UpdateList();
					yield return null;

					Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
					GameMenuMainPopupWindowBoxGetInfoList popup =
						Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(popupGetInfo) as GameMenuMainPopupWindowBoxGetInfoList;
					popup.SetGetItemNameList(stringBuilder.ToString());

					Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GetItemProcess", false, 0.4f);
				} else {
					UpdateList();
					yield return null;

					if (boxItem.ItemId == ITEM_ID_PHOTO) {
						if (boxItem.PhotoId > 0) {
							List<GetPhotoResult> getPhotos = Singleton<PhotoDataManager>.Instance.AllGetPhotoData;
							// The animation uses the first entry of the photo manager's received
							// list; when that list is null or empty, no animation plays and the
							// photo page is not refreshed.
							if (getPhotos != null && getPhotos.Count > 0) {
								Singleton<GameMenuManager>.Instance.photoGetAnimation.LoadAsset(getPhotos[0], this);
								while (Singleton<GameMenuManager>.Instance.photoGetAnimation.isLoading) {
									yield return null;
								}
							
								Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GetItemProcess", false, 0.4f);

								Singleton<GameMenuManager>.Instance.photoGetAnimation.Play();
								while (Singleton<GameMenuManager>.Instance.photoGetAnimation.isPlaying) {
									yield return null;
								}

								Singleton<GameMenuManager>.Instance.RefreshPrimaryPage(MENUPRIMARYPAGE.PHOTO);
							}
						}
					} else {
						// アイテム受け取った後のデータ
						if (boxItem.ItemId == ITEM_ID_PORTAL_POINT) {
							afterNum = Singleton<PlayerDataManager>.Instance.Player.PortalPoint;
						} else {
							Item item = Singleton<ItemDataManager>.Instance.GetUserItem(boxItem.ItemId);
							afterNum = (item != null) ? item.ItemNum : 0;
						}
						// 受け取りポップアップを表示
						Singleton<Evac_PopupWindowManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.NORMAL);
						GameMenuMainPopupWindowBoxGetInfo popup =
							Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(popupGetResult) as GameMenuMainPopupWindowBoxGetInfo;
						popup.SetUserItem(boxItem, boxItem.GetProcess ,beforeNum, afterNum);
					}
				}
			}

			// Reached by every path that passes the limit check, and releases the indicator and
			// the GetItem collider.
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag("GetItemProcess", false, 0.4f);
			Singleton<ScreenColliderManager>.Instance.SetColliderWithTag("GetItem", false);
		}

		IEnumerator DownloadPhotoAsset() {
			int count = receiveAllPhotoIdList.Count;
			for (int i = 0; i < count; i++) {
				long photoId = receiveAllPhotoIdList[i];
				// Ids are zero-padded to ten digits, so id 42 gives photo/0000000042 and
				// photo_0000000042; bundles are downloaded one after another.
				string dir = string.Format("photo/{0:D10}", photoId);
				string fileName = string.Format("photo_{0:D10}", photoId);

				int ver = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(dir, fileName);

				Task task = new Task(assetManager.Start(), true);
				yield return StartCoroutine(assetManager.Download(task, dir, fileName, ver));

				assetManager.UnloadAssetBudle(false);
			}
		}

		/// <summary>
		/// 各リストを見た目の更新
		/// </summary>
		void UpdateList() {
			IList<BoxItem> boxItems = Singleton<BoxDataManager>.Instance.BoxItems;

			// ページング計算
			maxPageIndex = Mathf.CeilToInt(boxItems.Count / 10f);
			// When receiving removes the last page, the index moves to the new last page and its
			// light moves with it; for example, 11 items on page 1 dropping to 10 moves to page 0.
			if (pageIndex > 0 && pageIndex >= maxPageIndex) {
				pagePoint[pageIndex].spriteName = "PointBase@sprite";
				pagePoint[pageIndex].MakePixelPerfect();
				pageIndex = Mathf.Max(maxPageIndex - 1, 0);
				pagePoint[pageIndex].spriteName = "PointLight@sprite";
				pagePoint[pageIndex].MakePixelPerfect();
			}
			// The page before the current one, wrapping to the last page, so the labels read
			// previous, current, next: with 3 pages on page 0 they show PAGE3, PAGE1, PAGE2.
			int basePageIndex = pageIndex - 1;
			if (basePageIndex < 0) {
				basePageIndex += maxPageIndex;
			}

			// ページ文言設定
			if (boxItems.Count == 0) {
				pageNo[0].gameObject.SetActive(false);
				pageNo[2].gameObject.SetActive(false);
				pageNo[1].text = "No Items";

				allGetUIButton.enabled = false;
				foreach (var widget in allGetWidget) {
					widget.color = Color.gray;
				}
			}
			else if (boxItems.Count <= 10) {
				pageNo[0].gameObject.SetActive(false);
				pageNo[2].gameObject.SetActive(false);
				pageNo[1].text = "PAGE" + 1;

				allGetUIButton.enabled = true;
				foreach (var widget in allGetWidget) {
					widget.color = Color.white;
				}

			} else {
				for (int i = 0; i < 3; i++) {
					int no = (basePageIndex + i) % maxPageIndex;
					pageNo[i].text = "PAGE" + (no + 1);
				}

				allGetUIButton.enabled = true;
				foreach (var widget in allGetWidget) {
					widget.color = Color.white;
				}
			}

			// ページインジケーター
			for (int i = 0; i < 10; i++) {
				pagePoint[i].gameObject.SetActive((i < maxPageIndex));
			}
			pagePointGrid.Reposition();


			// 表示リスト
			scrollView.verticalScrollBar.value = 0f;
			// With 23 items on page 2, the slice starts at 20 and holds 3 rows, and the draggable
			// area is sized to 137 * 3.
			int startIndex = pageIndex * 10;
			int elementCount = Mathf.Min(boxItems.Count - startIndex, 10);

			draggableSpace.SetDimensions(draggableSpace.width, 137 * elementCount);
			for (int i = 0; i < 10; i++) {
				if (i >= elementCount) {
					boxLists[i].goActive = false;
				}else {
					GameMenuMainBoxList list = boxLists[i];
					list.goActive = true;
					list.Initialize(this, boxItems[startIndex + i]);
				}
			}

			scrollView.UpdateScrollbars();
			scrollView.verticalScrollBar.ForceUpdate();
			scrollView.verticalScrollBar.foregroundWidget.alpha = scrollView.shouldMoveVertically ? 1f : 0f;

		}

		/// <summary>
		/// ページ切り替え
		/// </summary>
		/// <param name="changeIndex">切り替えるページ数</param>
		void ChangePage(int changeIndex) {
			// 0件表示
			if (maxPageIndex == 0) {
				return;
			}

			// ページインジケーター
			int nextPageIndex = (pageIndex + changeIndex) % maxPageIndex;
			if (nextPageIndex < 0) {
				nextPageIndex += maxPageIndex;
			}

			pagePoint[pageIndex].spriteName = "PointBase@sprite";
			pagePoint[pageIndex].MakePixelPerfect();

			pageIndex = nextPageIndex;

			pagePoint[pageIndex].spriteName = "PointLight@sprite";
			pagePoint[pageIndex].MakePixelPerfect();

			UpdateList();
		}
	}
}
