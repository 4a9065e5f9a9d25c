/*
 * Keeps a stack of popup windows built from prefabs, opens them over each other, and closes one,
 * all, or all but one. Opening instantiates a prefab and gives the window this manager's
 * StartOpen, StartClose, OnFinishedOpen, OnFinishedClose and PushButton to call during its
 * transitions. It also assigns panel depths and pushes the window to the front of windowList.
 * OnFinishedClose completes each close: it removes and destroys the window and advances closeMode.
 * closeMode blocks new close requests until the current one ends, and the screen collider is
 * switched on during transitions and off when they settle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Evac_PopupWindowManager : Singleton<Evac_PopupWindowManager>
{
	public delegate void CloseCallback(Evac_PopupWindow window);
	public  delegate void InputCallback(Evac_PopupWindow window, string param);
	public  delegate void PushButtonCallback(Evac_PopupWindow window, string buttonName);

	/// <summary>
	/// Panel depths handed to windows start at 300, and the running depth is held at or below 499.
	/// </summary>
	private const int kDepthMin = 300;
	private const int kDepthMax = 499;

	/// <summary>
	/// Tracks which close request is in progress; any value other than NONE makes Close, CloseAll
	/// and CloseOtherAll return without acting.
	/// </summary>
	private enum CLOSE_MODE {
		NONE,
		ONE,
		ALL,
		OTHER_ALL,
	};

	public enum ButtonSizeType
	{
		ONE = 1,
	};

	public enum PREFAB_TYPE
	{
		GENERAL_OK = 1,
		GENERAL_YES_NO = 2,
	};

	public enum SE_TYPE
	{
		NONE,
		NORMAL,
		WARNING
	};

	public			GameObject							defaultPrefabSubmit;
	public			GameObject							defaultPrefabSelect;

	private			CLOSE_MODE							closeMode =  CLOSE_MODE.NONE;
	/// <summary>
	/// Static so other code can check for an awakened manager without reaching the instance; Awake
	/// sets it true.
	/// </summary>
	public	static bool									isActive { get; private set; }

	/// <summary>
	/// The newest window is at the front, since OpenFromPrefab uses AddFirst.
	/// </summary>
	private			LinkedList<Evac_PopupWindow>		windowList =  new LinkedList<Evac_PopupWindow>();

	/// <summary>
	/// Next panel depth to hand out; it returns to kDepthMin only when the last window finishes
	/// closing.
	/// </summary>
	private			int									nowDepth =  kDepthMin;

	public			bool								isExistWindow { get { return windowList.Count > 0; } }

	/// <summary>
	/// Resolved with LayerMask.NameToLayer and applied recursively to every opened window's
	/// hierarchy.
	/// </summary>
	public			string								layerName =  string.Empty;

	/// <summary>
	/// One-shot sound choice for the next StartOpen, which plays it and then resets it to NONE.
	/// </summary>
	private			SE_TYPE								seType;

	private			bool								isFoundScreenCollider =  true;

	//--------------------------------------------------------
	private void Awake()
	{
		isActive = true;
		
		//ColliderManagerを探す
		if(ScreenColliderManager.Instance != null){
			isFoundScreenCollider =  true;
		}
	}
	//--------------------------------------------------------
	private void OnDesrtoy()
	{
		isActive = false;
	}

	//--------------------------------------------------------
	/// <summary>
	/// ボタンが押された時に通知してもらう
	/// </summary>
	public void PushButton(Evac_PopupWindow window, string buttonName)
	{
	}

	//--------------------------------------------------------
	/// <summary>
	/// オープン終了時に通知してもらう
	/// </summary>
	public void OnFinishedOpen(Evac_PopupWindow window)
	{
		SetCollider(false);
	}

	//--------------------------------------------------------
	/// <summary>
	/// クローズ終了時に通知してもらう
	/// </summary>
	public void OnFinishedClose(Evac_PopupWindow window)
	{
		// The window is removed before the mode checks, so the counts below already exclude it.
		windowList.Remove(window);
		Destroy(window.cachedGameObject);

		// Each mode ends at its own point: ONE after a single finish, ALL when no windows remain,
		// OTHER_ALL when one remains; for example, OTHER_ALL with three windows ends on the second
		// OnFinishedClose.
		switch (closeMode)
		{
		case CLOSE_MODE.ONE:
			closeMode =  CLOSE_MODE.NONE;
			break;
		case CLOSE_MODE.ALL:
			if(windowList.Count == 0){
				closeMode =  CLOSE_MODE.NONE;
			}
			break;
		case CLOSE_MODE.OTHER_ALL:
			if(windowList.Count == 1){
				closeMode =  CLOSE_MODE.NONE;
			}
			break;
		}
		// The collider is released only when the whole close request has ended, not after each
		// window of a batch.
		if(closeMode == CLOSE_MODE.NONE){
			SetCollider(false);
		}

		// Depth restarts only when the list is empty, so depths keep climbing while any window is
		// open.
		if(windowList.Count == 0){
			nowDepth =  kDepthMin;
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// 指定したプレハブから開く
	/// </summary>
	public Evac_PopupWindow OpenFromPrefab(string prefabName, InputCallback inputCallback = null, CloseCallback closeCallback = null)
	{
		// The name is a path under a Resources folder.
		GameObject prefab =  Resources.Load(prefabName) as GameObject;

		return OpenFromPrefab(prefab, inputCallback, closeCallback);
	}

	//--------------------------------------------------------
	/// <summary>
	/// 指定したプレハブから開く
	/// </summary>
	public Evac_PopupWindow OpenFromPrefab(GameObject prefab, InputCallback inputCallback = null, CloseCallback closeCallback = null)
	{
		GameObject ret =  Instantiate(prefab) as GameObject;
		if(ret == null){
			return null;
		}

		// An instance without an Evac_PopupWindow component is destroyed and null is returned, so
		// callers must check the result.
		Evac_PopupWindow window =  ret.GetComponent<Evac_PopupWindow>();
		if(window == null){
			Destroy(ret);
			return null;
		}

		// Parenting under the manager and setting scale to one makes each popup follow the
		// manager's transform at unit size.
		ret.transform.parent = this.transform;
		ret.transform.localScale = Vector3.one;
		GlobalDataManager.ChangeLayersRecursively(ret.transform, LayerMask.NameToLayer(layerName));

		// Registers this manager's methods as the window's handlers for open start, close start,
		// open end, close end and button presses.
		window.SetEvent(StartOpen,
						StartClose,
						OnFinishedOpen,
						OnFinishedClose,
						PushButton);

		window.Initialize(inputCallback, closeCallback);

		// The window takes the current depth and returns the depth for the next window, which is
		// then clamped; for example, a returned 520 is stored as 499.
		nowDepth = window.SetPanelDepth(nowDepth);
		if(nowDepth > kDepthMax){
			nowDepth =  kDepthMax;
		}

		window.Open();

		// Added at the front, which is where GetWindowFromTagName looks first.
		windowList.AddFirst(window);

		SetCollider(true);

		return window;
	}

	//--------------------------------------------------------
	/// <summary>
	/// デフォルトのプレハブから開く
	/// </summary>
	public Evac_PopupWindow Open(PREFAB_TYPE type, InputCallback inputCallback, CloseCallback closeCallback)
	{
		return Open((int)type, inputCallback, closeCallback);
	}

	/// <summary>
	/// 1 opens defaultPrefabSubmit and 2 opens defaultPrefabSelect, matching the PREFAB_TYPE
	/// values; any other number returns null without opening anything.
	/// </summary>
	public Evac_PopupWindow Open(int buttonNum,InputCallback inputCallback, CloseCallback closeCallback)
	{
		Evac_PopupWindow ret =  null;

		if(buttonNum == 1){
			ret = OpenFromPrefab(defaultPrefabSubmit, inputCallback, closeCallback);
		}else if(buttonNum == 2){
			ret = OpenFromPrefab(defaultPrefabSelect, inputCallback, closeCallback);
		}else{
		}
		
		return ret;
	}

	//--------------------------------------------------------
	/// <summary>
	/// 指定したPopupWindowを閉じる
	/// </summary>
	public void Close(Evac_PopupWindow window)
	{
		// Only one close request runs at a time; a call made during another close is dropped, not
		// queued.
		if(closeMode != CLOSE_MODE.NONE){
			return;
		}

		closeMode =  CLOSE_MODE.ONE;

		window.Close();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 開いている全部を閉じる
	/// </summary>
	public void CloseAll(float delay =  0.1f)
	{
		// With no windows, OnFinishedClose would never run to reset closeMode, so the call is
		// ignored.
		if(closeMode != CLOSE_MODE.NONE || windowList.Count == 0){
			return;
		}

		closeMode =  CLOSE_MODE.ALL;

		// Passing null as the window to keep means no entry matches it, so every window is closed.
		StartCoroutine(CloseOtherAllCoroutine(null, delay));
	}

	//--------------------------------------------------------
	/// <summary>
	/// 指定したPopupWindow以外を閉じる
	/// </summary>
	public void CloseOtherAll(Evac_PopupWindow window, float delay =  0.1f)
	{
		// The last check covers the case where the only open window is the one to keep, which
		// would otherwise leave OTHER_ALL set with nothing to close.
		if(closeMode != CLOSE_MODE.NONE || windowList.Count == 0 || (windowList.Count == 1 && windowList.Contains(window))){
			return;
		}

		closeMode =  CLOSE_MODE.OTHER_ALL;

		StartCoroutine(CloseOtherAllCoroutine(window, delay));
	}
	
	//--------------------------------------------------------
	private IEnumerator CloseOtherAllCoroutine(Evac_PopupWindow window, float delay)
	{
		// realtimeSinceStartup is unaffected by Time.timeScale, so the stagger still advances
		// while the game is paused.
		var beforeTime =  Time.realtimeSinceStartup;
		// Starting at delay lets the first window close at once; each later one waits at least
		// delay seconds of real time, so delay 0.1 with three windows closes them near 0, 0.1 and
		// 0.2 seconds.
		float time =  delay;

		// Iterates a copy because OnFinishedClose removes windows from windowList while this loop
		// is suspended.
		LinkedList<Evac_PopupWindow> tempList =  new LinkedList<Evac_PopupWindow>(windowList);
		foreach (Evac_PopupWindow v in tempList) {
			if (v == window) {
				continue;
			}

			while (time < delay) {
				time += Time.realtimeSinceStartup - beforeTime;
				beforeTime = Time.realtimeSinceStartup;

				yield return null;
			}

			v.Close();
			time =  0;
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// ウィンドウを名前から探す
	/// </summary>
	public Evac_PopupWindow GetWindowFromTagName(string tagName)
	{
		Evac_PopupWindow ret =  null;

		// Searches newest first and returns the first match, or null when none matches.
		foreach (Evac_PopupWindow v in windowList) {
			if (v.tagName == tagName) {
				ret = v;
				break;
			}
		}

		return ret;
	}

	//--------------------------------------------------------
	private void SetCollider(bool enable)
	{
		if(isFoundScreenCollider){
			ScreenColliderManager.SetCollider(enable, "Evac_PopupWindowManager");
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// オープン開始時に通知してもらう
	/// </summary>
	public void StartOpen()
	{
		// seType resets to NONE even when no SoundManager exists, so a chosen sound never carries
		// over to a later popup.
		if(Singleton<SoundManager>.Instance != null){
			if(seType == SE_TYPE.NORMAL){
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[(int)(Evac_SoundDefine.Se.TYPE.POPUP_OPEN)]);
			}else if(seType == SE_TYPE.WARNING){
				Singleton<SoundManager>.Instance.PlaySE(Evac_SoundDefine.Se.fileName[(int)(Evac_SoundDefine.Se.TYPE.POPUP_WARNING)]);
			}
		}
		seType =  SE_TYPE.NONE;

		// The collider stays enabled through the open transition until OnFinishedOpen switches it
		// off.
		SetCollider(true);
	}

	//--------------------------------------------------------
	/// <summary>
	/// クローズ開始時に通知してもらう
	/// </summary>
	public void StartClose()
	{
		// Enabled for the close transition; OnFinishedClose switches it off once the close request
		// is over.
		SetCollider(true);
	}

	//--------------------------------------------------------
	/// <summary>
	/// オープン時のSE指定
	/// </summary>
	public void SetOpenSeType(SE_TYPE type)
	{
		seType =  type;
	}

	//--------------------------------------------------------
}
