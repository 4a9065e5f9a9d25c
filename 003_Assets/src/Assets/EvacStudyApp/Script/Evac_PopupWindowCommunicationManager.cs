/*
 * Manages a stack of popup windows that are instantiated from prefabs, parented under this object,
 * moved to a named layer and given rising panel depths. Each window's open, close and button
 * events are wired back to this manager. The manager uses them to play an opening sound, switch
 * screen colliders, and remove and destroy windows once they finish closing. The closeMode field
 * lets only one close request (one, all, or all but one) run at a time. Collider changes after a
 * window finishes opening or closing are applied after a short real-time delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Evac_PopupWindowCommunicationManager : Singleton<Evac_PopupWindowCommunicationManager>
{
	/// <summary>
	/// Depth starts at the minimum, goes back to it when the last window closes, and is capped at
	/// the maximum after each open.
	/// </summary>
	private const int kDepthMin = 300;
	private const int kDepthMax = 9999;


	public GameObject defaultPrefabSubmit;
	public GameObject defaultPrefabSelect;

	/// <summary>
	/// Which close request is in progress; Close, CloseAll and CloseOtherAll are ignored unless
	/// this is NONE.
	/// </summary>
	private enum CLOSE_MODE
	{
		NONE,
		ONE,
		ALL,
		OTHER_ALL
	}

	private CLOSE_MODE closeMode = CLOSE_MODE.NONE;
	/// <summary>
	/// Newest window first, because opened windows are added with AddFirst.
	/// </summary>
	private LinkedList<Evac_PopupWindow> windowList = new LinkedList<Evac_PopupWindow> ();

	private int nowDepth = kDepthMin;

	public string layerName = string.Empty;

	/// <summary>
	/// One-shot sound choice: StartOpen uses it and then resets it to NONE.
	/// </summary>
	private Evac_PopupWindowManager.SE_TYPE seType;

	private bool isFoundScreenCollider = true;

	public static bool isActive { get; private set; }
	public bool isOpen
	{
		get{ return windowList.Count > 0; }
	}

	void Awake()
	{
		Evac_PopupWindowCommunicationManager.isActive = true;

		if( Singleton<ScreenColliderManager>.Instance != null )
		{
			this.isFoundScreenCollider = true;
		}
	}

	void OnDesrtoy()
	{
		Evac_PopupWindowCommunicationManager.isActive = false;
	}

	public void PushButton( Evac_PopupWindow window, string buttonName )
	{

	}

	public void OnFinishedOpen( Evac_PopupWindow window )
	{
		base.StartCoroutine( SetColliderDelay( true, false, 0.1f) );
	}

	/// <summary>
	/// A close request ends when its goal is met. ONE ends after any window finishes; ALL ends when
	/// the list is empty; OTHER_ALL ends when one window, the kept one, remains. For example, with
	/// A, B and C open and CloseOtherAll(A), closing B leaves two and the mode stays, while closing
	/// C leaves one and resets it. Only then are the colliders switched off after 0.1 seconds.
	/// </summary>
	public void OnFinishedClose( Evac_PopupWindow window )
	{
		this.windowList.Remove( window );

		Destroy( window.cachedGameObject );

		switch( this.closeMode )
		{
			case CLOSE_MODE.ONE:
				this.closeMode = CLOSE_MODE.NONE;
				break;
			case CLOSE_MODE.ALL:
				if( this.windowList.Count == 0 )
				{
					this.closeMode = CLOSE_MODE.NONE;
				}
				break;
			case CLOSE_MODE.OTHER_ALL:
				if( this.windowList.Count == 1 )
				{
					this.closeMode = CLOSE_MODE.NONE;
				}
				break;
		}

		if( this.closeMode == CLOSE_MODE.NONE )
		{
			base.StartCoroutine( SetColliderDelay( false, false, 0.1f) );
		}

		if( this.windowList.Count == 0 )
		{
			this.nowDepth = kDepthMin;
		}
	}

	public Evac_PopupWindow OpenFromPrefab(string prefabName, Evac_PopupWindowManager.InputCallback inputCallback, Evac_PopupWindowManager.CloseCallback closeCallback)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;

		return OpenFromPrefab( prefab, inputCallback, closeCallback );
	}

	public Evac_PopupWindow OpenFromPrefab(GameObject prefab, Evac_PopupWindowManager.InputCallback inputCallback, Evac_PopupWindowManager.CloseCallback closeCallback)
	{
		GameObject instance = Instantiate( prefab ) as GameObject;
		if( instance == null ){ return null; }

		var popupWindow = instance.GetComponent<Evac_PopupWindow>();
		if( popupWindow == null )
		{
			GameObject.Destroy( instance );
			return null;
		}

		instance.transform.parent = this.transform;

		instance.transform.localScale = Vector3.one;

		GlobalDataManager.ChangeLayersRecursively( instance.transform, LayerMask.NameToLayer( layerName ) );

		popupWindow.SetEvent
		(
			StartOpen,
			StartClose,
			OnFinishedOpen,
			OnFinishedClose,
			PushButton
		);
		popupWindow.Initialize( inputCallback, closeCallback );

		// SetPanelDepth returns the depth that the next window should start from.
		this.nowDepth = popupWindow.SetPanelDepth(this.nowDepth);
		if( this.nowDepth > kDepthMax ){ this.nowDepth = kDepthMax; }

		popupWindow.Open();

		this.windowList.AddFirst(popupWindow);

		this.SetCollider( true, true );

		return popupWindow;
	}

	/// <summary>
	/// 1 opens the submit prefab, 2 the select prefab; any other value returns null and
	/// instantiates nothing.
	/// </summary>
	public Evac_PopupWindow Open(int buttonNum, Evac_PopupWindowManager.InputCallback inputCallback, Evac_PopupWindowManager.CloseCallback closeCallback)
	{
		Evac_PopupWindow window = null;

		if( buttonNum == 1 )
		{
			window = OpenFromPrefab( this.defaultPrefabSubmit, inputCallback, closeCallback );
		}
		else if( buttonNum == 2 )
		{
			window = OpenFromPrefab( this.defaultPrefabSelect, inputCallback, closeCallback );
		}
		else
		{
		}

		return window;
	}

	/// <summary>
	/// ONE is cleared by the next OnFinishedClose, whichever window it comes from.
	/// </summary>
	public void Close(Evac_PopupWindow window)
	{
		if( this.closeMode != CLOSE_MODE.NONE ){ return; }

		this.closeMode = CLOSE_MODE.ONE;

		window.Close();
	}

	public void CloseAll(float delay = 0.1f)
	{
		if( this.closeMode != CLOSE_MODE.NONE ){ return; }

		this.closeMode = CLOSE_MODE.ALL;

		base.StartCoroutine( CloseOtherAllCoroutine( null, delay ) );
	}

	public void CloseOtherAll(Evac_PopupWindow window, float delay = 0.1f)
	{
		if( this.closeMode != CLOSE_MODE.NONE ){ return; }

		this.closeMode = CLOSE_MODE.OTHER_ALL;

		base.StartCoroutine( CloseOtherAllCoroutine( window, delay ) );
	}

	/// <summary>
	/// Iterates over a copy because OnFinishedClose removes windows from windowList during the
	/// loop. time starts equal to delay, so the first window closes at once and each later one
	/// waits delay seconds of real time, which is unaffected by timeScale.
	/// </summary>
	private IEnumerator CloseOtherAllCoroutine(Evac_PopupWindow window, float delay)
	{
		float beforeTime = Time.realtimeSinceStartup;
		float time = delay;

		LinkedList<Evac_PopupWindow> tempList = new LinkedList<Evac_PopupWindow>( this.windowList );
		bool isClosed = false;
		foreach( Evac_PopupWindow tmpWindow in tempList )
		{
			if( tmpWindow == window ){ continue; }

			while( time < delay )
			{
				time += Time.realtimeSinceStartup - beforeTime;
				beforeTime = Time.realtimeSinceStartup;

				yield return null;
			}

			tmpWindow.Close();
			isClosed = true;
			time = 0;
		}

		// If nothing was closed (an empty list, or only the kept window), no OnFinishedClose call
		// will reset the mode, so it is reset here.
		if( !isClosed )
		{
			this.closeMode = CLOSE_MODE.NONE;
		}
	}

	/// <summary>
	/// Returns the newest window with a matching tag, or null if none matches.
	/// </summary>
	public Evac_PopupWindow GetWindowFromTagName(string tagName)
	{
		//指定したウィンドウを探す
		Evac_PopupWindow foundWindow = null;

		foreach( Evac_PopupWindow tmpWindow in this.windowList )
		{
			if( tmpWindow.tagName == tagName )
			{
				foundWindow = tmpWindow;
				break;
			}
		}

		return foundWindow;
	}

	/// <summary>
	/// isOpenMode picks which tagged collider group to switch, open or close.
	/// </summary>
	private void SetCollider( bool isOpenMode, bool enable )
	{
		if( this.isFoundScreenCollider )
		{
			ScreenColliderManager.SetForceFrontCollider( enable );

			if( isOpenMode )
			{
				Singleton<ScreenColliderManager>.Instance.SetColliderWithTag( "Evac_PopupWindowManagerCommunicationManager_Open", enable );
			}
			else
			{
				Singleton<ScreenColliderManager>.Instance.SetColliderWithTag( "Evac_PopupWindowManagerCommunicationManager_Close", enable );
			}
		}
	}

	/// <summary>
	/// Checks once per frame and adds up real elapsed time until it exceeds delay, so at least one
	/// frame passes; a delay of zero or less applies at once.
	/// </summary>
	private IEnumerator SetColliderDelay( bool isOpenMode, bool enable, float delay = 0 )
	{
		if( delay <= 0f )
		{
			this.SetCollider( isOpenMode, enable );
			yield break;
		}

		float beforeTime = Time.realtimeSinceStartup;
		float deltaTime = 0f;
		float realTime = 0f;
		while( deltaTime <= delay )
		{
			yield return null;

			realTime = Time.realtimeSinceStartup;

			deltaTime += realTime - beforeTime;
			beforeTime = realTime;
		}

		this.SetCollider( isOpenMode, enable );
	}



	/// <summary>
	/// The sound chosen with SetOpenSeType plays for this one opening only, because seType is then
	/// reset and later windows open silently.
	/// </summary>
	public void StartOpen()
	{
		if( Singleton<SoundManager>.Instance != null )
		{
			if( this.seType == Evac_PopupWindowManager.SE_TYPE.NORMAL )
			{
				Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[5] );
			}
			else if( this.seType == Evac_PopupWindowManager.SE_TYPE.WARNING )
			{
				Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[4] );
			}
		}

		this.seType = Evac_PopupWindowManager.SE_TYPE.NONE;

        SetCollider( true, true );
	}

	public void StartClose()
	{
        SetCollider( false, true );
	}

	public void SetOpenSeType(Evac_PopupWindowManager.SE_TYPE type)
	{
		this.seType = type;
	}
}
