// Stand-in for NGUI's UIDragScrollView (Tasharen's NGUI asset, not served): the scroll view that drags on its object would move, kept as set; a drag here moves no scroll view.
using UnityEngine;

public partial class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
