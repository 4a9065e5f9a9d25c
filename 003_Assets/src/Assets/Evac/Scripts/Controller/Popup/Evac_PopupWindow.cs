/*
 * Base popup window that the popup manager drives through two sets of callbacks: SetEvent installs
 * the manager's five notifications, and Initialize stores the owner's input and close callbacks.
 * Open clears the closing state, notifies, activates the object and reports the finished open one
 * frame later. PushButton, reached by button names sent upward, notifies the manager, then the
 * owner, then closes when auto close is on. Close runs at most once per open: start-close notice,
 * owner close callback, then either the manager's finished-close handler or self-destruction.
 */
using System.Collections;
using UnityEngine;
using CynoLor;

/// <summary>
/// ポップアップウィンドウの基底クラス.
/// Evac_PopupWindowManagerが開閉する：開く→ボタン（PushButton）で入力コールバック→（自動クローズなら）閉じる→クローズコールバック.
/// </summary>
public class Evac_PopupWindow : FBehaviour
{
	public delegate void OnEvent();
	public delegate void OnWindowEvent(Evac_PopupWindow window);
	public delegate void OnButtonEvent(Evac_PopupWindow window, string buttonName);

	/// <summary>検索用の名前</summary>
	public string tagName = string.Empty;

	/// <summary>背景</summary>
	public UIWidget alphaBG;

	/// <summary>ボタンを押したら閉じるか</summary>
	public bool enableAutoClose = true;

	protected Evac_PopupWindowManager.InputCallback inputCallback;
	protected Evac_PopupWindowManager.CloseCallback closeCallback;

	private OnEvent onStartOpen;
	private OnEvent onStartClose;
	private OnWindowEvent onFinishedOpen;
	private OnWindowEvent onFinishedClose;
	private OnButtonEvent onPushButton;

	/// <summary>
	/// Set by Close and cleared by Open; while true, further Close calls and button presses are
	/// ignored, so a second tap during closing cannot fire the callbacks twice.
	/// </summary>
	private bool isClosing;

	/// <summary>
	/// 管理側への通知を設定
	/// </summary>
	public void SetEvent(OnEvent startOpen, OnEvent startClose, OnWindowEvent finishedOpen, OnWindowEvent finishedClose, OnButtonEvent pushButton)
	{
		onStartOpen = startOpen;
		onStartClose = startClose;
		onFinishedOpen = finishedOpen;
		onFinishedClose = finishedClose;
		onPushButton = pushButton;
	}

	/// <summary>
	/// 入力とクローズのコールバックを設定
	/// </summary>
	public virtual void Initialize(Evac_PopupWindowManager.InputCallback input, Evac_PopupWindowManager.CloseCallback close)
	{
		inputCallback = input;
		closeCallback = close;
	}

	/// <summary>
	/// 子のパネルに深度を順に振り、次の深度を返す
	/// </summary>
	public int SetPanelDepth(int depth)
	{
		// Inactive children are included; each panel takes the next depth, e.g. starting at 10
		// with three panels gives 10, 11 and 12 and returns 13 for the next window.
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
		{
			panel.depth = depth++;
		}
		return depth;
	}

	public void Open()
	{
		isClosing = false;
		if (onStartOpen != null)
		{
			onStartOpen();
		}
		cachedGameObject.SetActive(true);
		StartCoroutine(FinishOpen());
	}

	// 開くアニメーションの終わり（次のフレーム）に通知する
	private IEnumerator FinishOpen()
	{
		yield return null;
		if (onFinishedOpen != null)
		{
			onFinishedOpen(this);
		}
	}

	public void Close()
	{
		if (isClosing)
		{
			return;
		}
		isClosing = true;

		if (onStartClose != null)
		{
			onStartClose();
		}
		if (closeCallback != null)
		{
			closeCallback(this);
		}
		if (onFinishedClose != null)
		{
			// When a finished-close handler exists, removing the object is left to it.
			onFinishedClose(this);
		}
		else
		{
			// With no finished-close handler set, nothing else removes the window, so it destroys
			// its own GameObject.
			Destroy(cachedGameObject);
		}
	}

	/// <summary>
	/// 管理側から閉じる
	/// </summary>
	public void CloseGeneral()
	{
		Singleton<Evac_PopupWindowManager>.Instance.Close(this);
	}

	/// <summary>
	/// ボタンが押された（Evac_UIButtonがボタンのオブジェクト名で通知する）
	/// </summary>
	public void PushButton(string buttonName)
	{
		if (isClosing)
		{
			return;
		}
		if (onPushButton != null)
		{
			onPushButton(this, buttonName);
		}
		if (inputCallback != null)
		{
			inputCallback(this, buttonName);
		}
		if (enableAutoClose)
		{
			Close();
		}
	}
}
