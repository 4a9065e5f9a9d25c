// Stand-in for NGUI's UIDragScrollView (Tasharen's NGUI asset, not served): passes drags on its object to a scroll view; the host only taps.
using UnityEngine;

public partial class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
