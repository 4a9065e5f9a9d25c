// Stand-in for NGUI's UICamera (Tasharen's NGUI asset, not served): the camera it sends events from.
using UnityEngine;

public partial class UICamera
{
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }
}
