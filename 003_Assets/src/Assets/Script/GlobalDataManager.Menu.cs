/*
 * Menu-side state of GlobalDataManager: app identifiers, tap debouncing, the menu return mode,
 * dialog creation, the item-got popup queue and the stock-out shop flow. Dialogs are prefabs
 * loaded from Resources, parented under an anchor, reset in position and scale and moved to the
 * anchor's layer, so SetDialogObject must run before the anchor-based dialog openers. Item notices
 * compare current counts with a snapshot from SetBefforUserNum and show one popup per call. The
 * shop flow stores a callback in DialogShop and hands it the purchase result once in
 * DialogShopCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体で共有するデータのうち、メニューに関わるもの
/// （ダイアログ・ポップアップの表示、ショップの購入の流れ、メニューへの戻り方、オプション・実績のセーブデータ、タイトルからの遷移先）
/// </summary>
public partial class GlobalDataManager
{
	#region アプリ情報
	/// <summary>アプリのバンドルID</summary>
	public static string BUNDLE_IDENTIFIER = "example.game.app";

	/// <summary>アプリのバンドルID</summary>
	public static string GetBundleIdentifier()
	{
		return BUNDLE_IDENTIFIER;
	}

	/// <summary>アプリのバージョン（表示用）</summary>
	public static string GetBundleVersion()
	{
		return APP_VER.ToString();
	}

	/// <summary>
	/// 端末の識別子を作る（引き継ぎ・新規作成の通信で送る）
	/// </summary>
	public string GenerateGuid()
	{
		// Makes a new random GUID on every call; nothing here stores it.
		return Guid.NewGuid().ToString();
	}

	/// <summary>エラー報告に付けるタグ（名前→値）</summary>
	private Dictionary<string, string> tags = new Dictionary<string, string>();

	/// <summary>エラー報告に付けるタグを設定</summary>
	public void SetTag(string key, string value)
	{
		// Indexer assignment, so setting an existing key overwrites its value instead of throwing.
		tags[key] = value;
	}
	#endregion

	#region シーン・入力
	/// <summary>タイトルから遷移するシーン（"GameMenu" か "PortalMenu"）</summary>
	public string currentSceneGameOrPortal = string.Empty;

	/// <summary>
	/// ゲーム開始時に遷移するシーン
	/// </summary>
	public string StartCheck()
	{
		// Returns "GameMenu" whatever the state.
		return "GameMenu";
	}

	/// <summary>バックキーでのアプリ終了を受け付けるか</summary>
	public bool enableQuitOperation;

	/// <summary>ポータルのWebViewの読み込みが終わったか</summary>
	public bool loadEndWebviewFlg;

	/// <summary>連打防止でタップを受け付けない時間の終わり（Time.realtimeSinceStartup）</summary>
	private float clickPreventEndTime;

	/// <summary>連打防止中か</summary>
	public bool clickFlg
	{
		// True while now is before the end time; before any ContinuityTapPrevent call the end time
		// is 0, so taps are accepted.
		get { return Time.realtimeSinceStartup < clickPreventEndTime; }
	}

	/// <summary>
	/// 連打防止：time秒の間はタップを受け付けない
	/// </summary>
	public void ContinuityTapPrevent(float time)
	{
		// Overwrites rather than extends: a later call with a shorter time can end the block
		// sooner.
		clickPreventEndTime = Time.realtimeSinceStartup + time;
	}

	/// <summary>汎用ボタンの連打防止時間</summary>
	private const float kGeneralButtonPreventTime = 0.3f;

	/// <summary>
	/// 汎用ボタンを押したときの共通処理（決定音、連打防止）
	/// </summary>
	public void GeneralUIButtonProcess()
	{
		ContinuityTapPrevent(kGeneralButtonPreventTime);
		if (Singleton<SoundManager>.Instance != null)
		{
			// Index 0 of the SE file name table is the decision sound; it is skipped when no
			// SoundManager exists, but the tap block is set regardless.
			Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[0]);
		}
	}
	#endregion

	#region メニュー
	/// <summary>メニューへの戻り方（ゲームのリザルトから戻ったか）</summary>
	public RETURN_MENU_TYPE returnMenuType = RETURN_MENU_TYPE.NONE;

	/// <summary>リザルトからの戻り方はその直後のメニューの起動だけのもの：メニュー以外のシーン（ポータルなど）を開いたら戻す</summary>
	private void OnLevelWasLoaded(int level)
	{
		// Any scene other than "GameMenu" resets the return mode, so RESULT_IN_GAME lasts only
		// until a non-menu scene loads.
		if (Application.loadedLevelName != "GameMenu")
		{
			returnMenuType = RETURN_MENU_TYPE.NONE;
		}
	}

	/// <summary>シリアルコードで有効にした特別表示</summary>
	public EXTRA_UI extraType = EXTRA_UI.NONE;

	/// <summary>実績のセーブデータ（メニュー起動時に読む）</summary>
	public SaveDataMedal medalData;

	/// <summary>オプション（音量）のセーブデータ</summary>
	public SaveDataOption optionData;
	#endregion

	#region ダイアログ
	/// <summary>ダイアログの種類（出す場所）</summary>
	public enum DIALOG_KIND
	{
		NORMAL,
		ERROR,
	}

	private const string kDialogPrefabPath = "Common/Prefabs/DialogManager";
	private const string kDialogWithCustomHTMLPrefabPath = "Common/Prefabs/DialogManagerWithCustomHTML";

	/// <summary>ダイアログを出す場所</summary>
	private GameObject normalDialogAnchor;
	private GameObject errorDialogAnchor;

	/// <summary>
	/// ダイアログを出す場所を設定（エラー用を省くと通常と同じ場所）
	/// </summary>
	public void SetDialogObject(GameObject normalAnchor, GameObject errorAnchor = null)
	{
		normalDialogAnchor = normalAnchor;
		errorDialogAnchor = (errorAnchor != null) ? errorAnchor : normalAnchor;
	}

	/// <summary>通常のダイアログ</summary>
	public DialogManager OpenDialog(int buttonNum)
	{
		return OpenDialog(DIALOG_KIND.NORMAL, buttonNum);
	}

	/// <summary>エラーのダイアログ</summary>
	public DialogManager OpenErrorDialog(int buttonNum)
	{
		return OpenDialog(DIALOG_KIND.ERROR, buttonNum);
	}

	/// <summary>種類を指定したダイアログ</summary>
	public DialogManager OpenDialog(DIALOG_KIND kind, int buttonNum = 1)
	{
		GameObject anchor = (kind == DIALOG_KIND.ERROR) ? errorDialogAnchor : normalDialogAnchor;
		// The chosen anchor is used directly, so it must have been set through SetDialogObject
		// beforehand.
		return OpenDialog(anchor.transform, anchor.layer, buttonNum);
	}

	/// <summary>
	/// 場所を指定したダイアログ
	/// </summary>
	/// <param name="parent">親</param>
	/// <param name="layer">レイヤー</param>
	/// <param name="buttonNum">ボタン数（1～3）</param>
	/// <param name="dialogNo">ダイアログ番号（DialogManager.DialogNo）</param>
	public DialogManager OpenDialog(Transform parent, int layer, int buttonNum, int dialogNo = 0)
	{
		DialogManager dialog = InstantiateDialog(kDialogPrefabPath, parent, layer);
		dialog.DialogNo = dialogNo;
		// The same layer given to the whole dialog hierarchy is passed on for its buttons.
		dialog.CreateButton(layer, buttonNum);
		return dialog;
	}

	/// <summary>
	/// WebViewのダイアログ
	/// </summary>
	/// <param name="type">表示の種類</param>
	/// <param name="url">表示するページ</param>
	/// <param name="rect">位置と大きさ</param>
	/// <param name="autoAspectTall">縦長の画面で縦幅を自動で調節するか</param>
	public DialogManagerWithCustomHTML OpenDialogWithCustomHTML(DialogWebView.WEBTYPE type, string url, Rect rect, bool autoAspectTall = false)
	{
		// The prefab's DialogManager must be a DialogManagerWithCustomHTML; the as cast gives null
		// otherwise.
		DialogManagerWithCustomHTML dialog = InstantiateDialog(kDialogWithCustomHTMLPrefabPath, normalDialogAnchor.transform, normalDialogAnchor.layer) as DialogManagerWithCustomHTML;
		dialog.type = type;
		dialog.url = url;
		dialog.CreateButton(normalDialogAnchor.layer, 1);
		dialog.SetWebView(rect, autoAspectTall);
		return dialog;
	}

	private DialogManager InstantiateDialog(string path, Transform parent, int layer)
	{
		GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
		Transform trans = obj.transform;
		trans.parent = parent;
		// Zeroed position and unit scale after reparenting put the dialog at the anchor's origin;
		// the layer change then reaches every child.
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		ChangeLayersRecursively(trans, layer);
		return obj.GetComponent<DialogManager>();
	}

	/// <summary>
	/// 警告のポップアップ
	/// </summary>
	/// <param name="message">メッセージ</param>
	/// <param name="buttonLabel">戻るボタンの文字（空ならアイコン）</param>
	public GameMenuPopupWindowWarning DialogWarning(string message, string buttonLabel = "")
	{
		// Opens the warning prefab with no callbacks; the as cast needs a
		// GameMenuPopupWindowWarning on the prefab.
		GameMenuPopupWindowWarning window = Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(kPopupWarningPath, null, null) as GameMenuPopupWindowWarning;
		window.SetMessage(message);
		window.SetCanselButtonLabel(buttonLabel);
		return window;
	}

	private const string kPopupWarningPath = "GameMenu/Prefabs/Popup/GameMenuPopupWindowWarning";
	private const string kPopupItemGetPath = "GameMenu/Prefabs/Popup/GameMenuPopupWindowItemGet";
	private const string kPopupShopWarningPath = "GameMenu/Prefabs/Popup/GameMenuShopPopupWindowWarning";
	#endregion

	#region アイテム入手
	/// <summary>入手を知らせるアイテム（入手前の所持数から増えた分）</summary>
	private List<Item> getItemList = new List<Item>();

	/// <summary>入手を知らせる残りのアイテム</summary>
	public List<Item> GetItemList
	{
		get { return getItemList; }
	}

	/// <summary>入手ポップアップで知らせるアイテム（フォトフィルム、セラピー神の診断、ドミネーター、ドローン、投票券）</summary>
	private static readonly int[] kGetItemIds = { 1001, 1002, 1003, 1004, 1007 };

	/// <summary>
	/// 入手前の所持数を控える
	/// </summary>
	public void SetBefforUserNum()
	{
		// Snapshot first, then the queue is emptied, so the next DialogItemGet counts only what
		// was gained after this call.
		Singleton<ItemDataManager>.Instance.SetSnapShotItem();
		getItemList.Clear();
	}

	/// <summary>
	/// 入手したアイテムのポップアップを１つ出す（閉じたら次を出す）
	/// </summary>
	public void DialogItemGet()
	{
		ItemDataManager itemDataManager = Singleton<ItemDataManager>.Instance;
		// The queue is rebuilt only when empty; otherwise the next queued item is shown without
		// recounting.
		if (getItemList.Count == 0)
		{
			foreach (int itemId in kGetItemIds)
			{
				// Gain is current count minus snapshot, e.g. 5 now and 3 at the snapshot gives 2;
				// zero or negative changes are not queued.
				int getNum = itemDataManager.GetUserItemNum(itemId) - itemDataManager.GetSnapShotItemNum(itemId);
				if (getNum > 0)
				{
					Item item = new Item();
					item.SetItemData(itemId, getNum);
					getItemList.Add(item);
				}
			}
			if (getItemList.Count == 0)
			{
				// With nothing gained, no popup opens.
				return;
			}
		}

		Item getItem = getItemList[0];
		// Oldest item first; each call opens one popup, so the next call shows the next queued
		// item.
		getItemList.RemoveAt(0);

		GameMenuPopupWindowItemGet window = Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(kPopupItemGetPath, null, null) as GameMenuPopupWindowItemGet;
		window.itemId = getItem.ItemId;
		// The popup receives the snapshot count as its before value, not the gained amount.
		window.befforeNum = itemDataManager.GetSnapShotItemNum(getItem.ItemId);
	}
	#endregion

	#region ショップ
	/// <summary>ショップの購入結果を受け取る</summary>
	public delegate void DialogShopEndCallback(bool isBuy);

	/// <summary>選んでいるショップの商品（ShopDataManager.ShopItemsの番号）</summary>
	public static int shopListIndx;

	/// <summary>開いているショップのポップアップ（ShopPopIndx）</summary>
	public static int shopNowPopIndx;

	/// <summary>年齢確認のポップアップ</summary>
	public GameObject popShopAgeCheck;

	/// <summary>購入確認のポップアップ</summary>
	public GameObject popShopBuyCheck;

	/// <summary>ショップのポップアップが自分でカメラを操作しているか</summary>
	private bool isDialogShopCameraControl;

	private DialogShopEndCallback dialogShopEndCallback;

	/// <summary>
	/// 商品のストックがないときのショップのポップアップ
	/// </summary>
	/// <param name="itemId">買うアイテム</param>
	/// <param name="callback">購入結果（買ったか）</param>
	public void DialogShop(int itemId, DialogShopEndCallback callback = null)
	{
		// The popup index is reset and the callback stored before the coroutine starts, replacing
		// any earlier callback not yet used.
		shopNowPopIndx = (int)ShopPopIndx.None;
		dialogShopEndCallback = callback;
		StartCoroutine(DialogShopCoroutine(itemId));
	}

	/// <summary>
	/// 商品がまだ一覧にないときは（ショップのページを開く前、バトル中）ショップのページと同じ通信で一覧を読んでから警告を出す
	/// </summary>
	private IEnumerator DialogShopCoroutine(int itemId)
	{
		Predicate<ShopItem> match = (ShopItem item) => item.ItemId == itemId;
		// The shop list is fetched only when the item is missing from it, and the coroutine waits
		// for that request to finish.
		if (Singleton<ShopDataManager>.Instance.ShopItems.FindIndex(match) < 0)
		{
			Singleton<CommunicationManager>.Instance.Send.Payment_ShopListProcess();
			yield return StartCoroutine(new ApiProcess().Process(CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS));
		}
		// Searched again after the fetch; it stays -1 if the item is still not listed.
		shopListIndx = Singleton<ShopDataManager>.Instance.ShopItems.FindIndex(match);

		// The warning SE type is set first, then the shop warning prefab opens with no callbacks.
		Singleton<Evac_PopupWindowCommunicationManager>.Instance.SetOpenSeType(Evac_PopupWindowManager.SE_TYPE.WARNING);
		Singleton<Evac_PopupWindowCommunicationManager>.Instance.OpenFromPrefab(kPopupShopWarningPath, null, null);
	}

	/// <summary>
	/// ショップのポップアップがカメラを操作する（閉じるまで）
	/// </summary>
	public void DialogShopCameraControl()
	{
		isDialogShopCameraControl = true;
	}

	/// <summary>
	/// ショップのポップアップを閉じた
	/// </summary>
	/// <param name="isBuy">買ったか</param>
	public void DialogShopCallback(bool isBuy)
	{
		isDialogShopCameraControl = false;
		shopNowPopIndx = (int)ShopPopIndx.None;

		DialogShopEndCallback callback = dialogShopEndCallback;
		// Cleared before being invoked, so it runs at most once per DialogShop, and a callback
		// that starts a new DialogShop keeps its new callback.
		dialogShopEndCallback = null;
		if (callback != null)
		{
			callback(isBuy);
		}
	}
	#endregion
}
