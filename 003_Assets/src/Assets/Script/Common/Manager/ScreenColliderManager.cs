/*
 * Keeps one persistent screen object that owns a dimming indicator, full-screen tap colliders and
 * a back/front camera pair. The static setters create it on demand from a Resources prefab.
 * Callers switch the indicator and the tap blocking on or off per tag, and each kind stays shown
 * while any of its tags is true, so independent callers can overlap without clearing each other.
 * Colliders are never disabled; only their centers move between Vector3.zero and colliderPos. The
 * active camera depends on mode, which SetCameraFront sets, together with the isForceFront flag,
 * and SetCameraBackOneTime overrides it for a time without changing mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenColliderManager : Singleton<ScreenColliderManager>
{
	public enum MODE
	{
		BACK = 0,
		FRONT,

		MAX,
	}
	
	public const float kDefaultIndicatorBgAlpha = 0.4f;
	public GameObject cameraBack;
	public GameObject cameraFront;

	private bool isForceFront = false;

	/// <summary>
	/// Center used to park the indicator and tap colliders while they are off; Vector3.zero puts
	/// them back.
	/// </summary>
	private Vector3 colliderPos = new Vector3(2000,0,0);

	/// <summary>
	/// Indicator requests keyed by tag; reset sets entries to false rather than removing them, so
	/// the key set only grows.
	/// </summary>
	private Dictionary<string, bool> enableIndicatorTag = new Dictionary<string, bool>();
	public BoxCollider[] indicatorCollider;
	public GameObject[] indicatorObj;
	public UISprite[] indicatorAlphaBg;

	private Dictionary<string, bool> enableColliderTag = new Dictionary<string, bool>();
	public BoxCollider[] tapCollider;

	/// <summary>
	/// This field is private with no initializer and is not serialized, so it starts as BACK; only
	/// SetCameraFront changes it.
	/// </summary>
	private MODE mode;

	// -------------------------------- public static Method --------------------------------
	public static bool IsActive()
	{
		// Returns false rather than creating the object, unlike the setters, which call
		// CheckInstance.
		if (Instance == null)
		{
			// なければ非アクティブと判断してリターン
			return false;
		}
		return Instance.IsIndicatorAndColliderActive();
	}

	/// <summary>
	/// 画面暗幕の制御.全ての暗幕制御はここを介して行う。
	/// </summary>
	/// <param name="enable"></param>
	/// <param name="tag"></param>
	/// <param name="alpha"></param>
	public static void SetIndicator(bool enable, string tag = null, float alpha = kDefaultIndicatorBgAlpha)
	{
		CheckInstance();
		Instance.SetIndicatorWithTag(tag, enable, alpha);
	}

	/// <summary>
	/// コライダーの制御.全てのタップ判定制御はこちらを介す事。
	/// </summary>
	/// <param name="enable"></param>
	/// <param name="tag"></param>
	public static void SetCollider(bool enable, string tag = null)
	{
		CheckInstance();
		Instance.SetColliderWithTag(tag, enable);
	}

	/// <summary>
	/// 明示的なdestroyを防ぐ為のメソッド。enableSceneFree用。
	/// </summary>
	public static void ReleaseObject()
	{
		if (Instance != null)
		{
			// The GameObject is captured first because Release sets the static instance reference
			// to null.
			GameObject go = Instance.gameObject;
			Instance.Release();
			GameObject.Destroy(go);
	}
	}

	public static void SetForceFrontCollider(bool isFront)
	{
		CheckInstance();
		ScreenColliderManager instance = Instance;
		instance.isForceFront = isFront;

		// In FRONT mode the front camera is already on, and the flag is read later, when
		// SetCameraFront(false) returns to BACK.
		if (instance.mode == MODE.BACK)
		{
			if (isFront)
			{
				instance.cameraBack.SetActive(false);
				instance.cameraFront.SetActive(true);
			}
			else
			{
				instance.cameraBack.SetActive(true);
				instance.cameraFront.SetActive(false);
			}
		}
	}

	// ------------------ private static Method ------------------
	private static void CheckInstance()
	{
		if (Instance == null)
		{
			// Instance is not assigned here; the Singleton getter finds the new object through
			// FindObjectOfType on its next access.
			UnityEngine.Object prefab = Resources.Load("Common/Prefabs/ScreenCollider");
			GameObject obj = Instantiate(prefab) as GameObject;

			if (obj != null)
			{
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}
		}
	}

	// -------------------------------- Unity Event Method --------------------------------
	void Awake()
	{
		// The object, its colliders and its cameras survive scene loads, so ReleaseObject is the
		// way to remove it.
		DontDestroyOnLoad(this.gameObject);

		if (mode == MODE.BACK)
		{
			cameraBack.SetActive(true);
			cameraFront.SetActive(false);
		}
		else
		{
			cameraBack.SetActive(false);
			cameraFront.SetActive(true);
		}
	}

	// -------------------------------- Public Method --------------------------------

	public void SetIndicatorWithTag(string tag, bool enable, float alpha = kDefaultIndicatorBgAlpha)
	{
		SetIndicatorCommon(tag, enable, alpha);
	}

	public void ResetAllIndicator()
	{
		// Keys are copied before Clear so each known tag can be re-added as false; the loops then
		// touch only indexes 0 and 1, so each array needs at least two entries.
		var keys = new List<string>(enableIndicatorTag.Keys);
		enableIndicatorTag.Clear();
		foreach (string key in keys)
		{
			enableIndicatorTag.Add(key, false);
		}

		for (int i = 0; i < 2; ++i)
		{
			indicatorCollider[i].center = colliderPos;
			indicatorObj[i].SetActive(false);
		}
	}

	public bool IsIndicatorActive()
	{
		bool isActive = false;
		foreach (bool tagEnable in enableIndicatorTag.Values)
		{
			if (tagEnable)
			{
				isActive = true;
				break;
			}
		}
		return isActive;
	}

	public void SetColliderWithTag(string tag, bool enable)
	{
		SetColliderCommon(tag, enable);
	}

	public void ResetAllCollider()
	{
		var keys = new List<string>(enableColliderTag.Keys);
		enableColliderTag.Clear();
		foreach (string key in keys)
		{
			enableColliderTag.Add(key, false);
		}

		for (int i = 0; i < 2; ++i)
		{
			tapCollider[i].center = colliderPos;
		}
	}

	public bool IsColliderActive()
	{
		bool isActive = false;
		foreach (bool tagEnable in enableColliderTag.Values)
		{
			if (tagEnable)
			{
				isActive = true;
				break;
			}
		}
		return isActive;
	}

	public bool IsIndicatorAndColliderActive()
	{
		return (IsIndicatorActive() || IsColliderActive());
	}

	public void ResetAllIndicatorAndCollider()
	{
		ResetAllIndicator();
		ResetAllCollider();
	}

	// -------------------------------- Private Method --------------------------------
	private void SetIndicatorCommon(string tag, bool enable, float alpha = kDefaultIndicatorBgAlpha)
	{
		if (string.IsNullOrEmpty(tag))
		{
			tag = "default";
		}
		// Repeating a tag overwrites its single entry, so one false call undoes any number of true
		// calls for it; for example, tags a and b on and then a off leaves b keeping the indicator
		// shown.
		enableIndicatorTag[tag] = enable;

		bool isActive = IsIndicatorActive();
		if (isActive)
		{
			// The alpha of the latest call is applied whenever any tag remains on, including a
			// call that turns its own tag off.
			for (int i = 0; i < 2; ++i)
			{
				indicatorCollider[i].center = Vector3.zero;
				indicatorAlphaBg[i].alpha = alpha;
				indicatorObj[i].SetActive(true);
			}
		}
		else
		{
			for (int i = 0; i < 2; ++i)
			{
				indicatorCollider[i].center = colliderPos;
				indicatorObj[i].SetActive(false);
			}
		}
	}

	private void SetColliderCommon(string tag, bool enable)
	{
		if (string.IsNullOrEmpty(tag))
		{
			tag = "default";
		}
		// The indicator's per-tag rule applies here too: tap colliders block only while at least
		// one tag is true.
		enableColliderTag[tag] = enable;

		bool isActive = IsColliderActive();
		if (isActive)
		{
			for (int i = 0; i < 2; ++i)
			{
				tapCollider[i].center = Vector3.zero;
			}
		}
		else
		{
			for (int i = 0; i < 2; ++i)
			{
				tapCollider[i].center = colliderPos;
			}
		}
	}

	// -------------------------------- カメラ対象切り替え --------------------------------
	/// <summary>
	/// 前面+ライフゲージ対象カメラに切り替え
	/// </summary>
	public static void SetCameraFront(bool enable)
	{
		CheckInstance();
		ScreenColliderManager instance = Instance;
		if (enable)
		{
			instance.cameraBack.SetActive(false);
			instance.cameraFront.SetActive(true);

			instance.mode = MODE.FRONT;
		}
		else
		{
			// Leaving FRONT still shows the front camera while SetForceFrontCollider(true) is in
			// effect, but mode becomes BACK either way.
			if (instance.isForceFront)
			{
				instance.cameraBack.SetActive(false);
				instance.cameraFront.SetActive(true);
			}
			else
			{
				instance.cameraBack.SetActive(true);
				instance.cameraFront.SetActive(false);
			}

			instance.mode = MODE.BACK;
		}
	}

	public static void SetCameraBackOneTime(bool enable)
	{
		CheckInstance();
		ScreenColliderManager instance = Instance;

		// FRONTモードなら切り替え. 
		if (instance.mode == MODE.FRONT)
		{
			if (enable)
			{
				instance.cameraBack.SetActive(true);
				instance.cameraFront.SetActive(false);
			}
			else
			{
				instance.cameraBack.SetActive(false);
				instance.cameraFront.SetActive(true);
			}
		}
	}
}
