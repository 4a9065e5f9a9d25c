// Stand-in for NGUI's UICamera (Tasharen's NGUI asset, not served): the event camera's settings; a host delivers taps with Notify.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
	public bool allowMultiTouch = true;

	/// <summary>Sends an NGUI event (OnPress, OnClick...) to the object, as NGUI does when it is touched.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
