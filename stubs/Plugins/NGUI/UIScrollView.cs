// Stand-in for NGUI's UIScrollView (Tasharen's NGUI asset, not served): a scrolled panel that can go back to where it started.
using UnityEngine;

public partial class UIScrollView : MonoBehaviour
{
	private Vector3 mStart;
	private bool mStarted;

	private void Awake()
	{
		mStart = transform.localPosition;
		mStarted = true;
	}

	public void ResetPosition()
	{
		if (mStarted) transform.localPosition = mStart;
	}
}
