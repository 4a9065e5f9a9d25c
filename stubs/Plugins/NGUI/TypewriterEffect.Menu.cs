// Stand-in for NGUI's TypewriterEffect (Tasharen's NGUI asset, not served): shows its label's text a few characters a second, then runs
// its finish delegates; Finish shows the rest at once.
using System.Collections.Generic;
using UnityEngine;

public partial class TypewriterEffect
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private UILabel mLabel;
	private string mFullText = string.Empty;
	private float mOffset;
	private bool mActive;

	public bool isActive { get { return mActive; } }

	public void ResetToBeginning()
	{
		mLabel = GetComponent<UILabel>();
		mFullText = mLabel != null ? mLabel.text : string.Empty;
		mOffset = 0f;
		mActive = true;
		enabled = true;
		if (mLabel != null) mLabel.text = string.Empty;
	}

	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (mLabel != null) mLabel.text = mFullText;
		EventDelegate.Execute(onFinished);
	}

	private void Update()
	{
		if (!mActive) return;
		mOffset += charsPerSecond * Time.deltaTime;
		int length = Mathf.Min(mFullText.Length, (int)mOffset);
		if (mLabel != null) mLabel.text = mFullText.Substring(0, length);
		if (length >= mFullText.Length) Finish();
	}
}
