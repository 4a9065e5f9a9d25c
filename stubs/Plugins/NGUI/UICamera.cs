// Stand-in for NGUI's UICamera (Tasharen's NGUI asset, not served): the event camera's settings; a host delivers taps with Notify.
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	/// <summary>The input that the current event came from; a host's taps are touches.</summary>
	public static ControlScheme currentScheme = ControlScheme.Touch;

	public partial class MouseOrTouch
	{
		public Vector2 pos;
	}

	public LayerMask eventReceiverMask = -1;
	public bool allowMultiTouch = true;

	/// <summary>The touch that the current event came from (-1 is the left mouse button).</summary>
	public static int currentTouchID = -1;

	private static readonly System.Collections.Generic.Dictionary<int, MouseOrTouch> mTouches = new System.Collections.Generic.Dictionary<int, MouseOrTouch>();
	private static GameObject mHover;

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch)) mTouches[id] = touch = new MouseOrTouch();
		return touch;
	}

	/// <summary>Whether the object is the one under the pointer; a host's taps leave nothing hovered.</summary>
	public static bool IsHighlighted(GameObject go) { return mHover != null && mHover == go; }

	/// <summary>Sends an NGUI event (OnPress, OnClick...) to the object, as NGUI does when it is touched: only through an event camera whose
	/// eventReceiverMask holds the object's layer (a scene built here that holds no event camera lets each touch through).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		UICamera[] cameras = FindObjectsOfType<UICamera>();
		// NGUI's Notify checks no layer mask; the mask check here stands in for its raycast.
		if (cameras.Length > 0 && !System.Array.Exists(cameras, c => (c.eventReceiverMask & (1 << go.layer)) != 0)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
