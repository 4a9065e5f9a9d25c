/*
 * Tunes the relative offset of the UIAnchor on this object for the current screen shape, in edit
 * mode too. On screens narrower than the 640x1136 base, the serialized offset is scaled down. On
 * other screens it is used as set, with top-side anchors pushed down by the status-bar ratio.
 */
using UnityEngine;

/**
 * 縦比較の画面サイズ対応のためのAnchor微調整機能.
 */
[AddComponentMenu("BCR/UI/AnchorAdjust")]
[ExecuteInEditMode]
public class BCR_UIAnchorAdjust : BCR_UIAdjustBase
{
///////////////////////////////////////////
// member

	[SerializeField] Vector2			m_RelativeOffset = new Vector2(0,0);
	
	private UIAnchor					mAnchor;

///////////////////////////////////////////
// function

	// Use this for initialization
	protected override void Initialize()
	{
		mAnchor = GetComponent<UIAnchor>();
		
		AdjustAnchor();
	}
	
	protected override void Adjust()
	{
		float screen = BCR_Screen.currentAspect;
		float fix = BCR_Screen.fixAspect;

		if(screen < fix)
		{
			// Example: 1080x2340 gives an aspect of about 0.462 against 0.563, so the offset is
			// scaled by about 0.82.
			float rate = screen/fix;
			mAnchor.relativeOffset = m_RelativeOffset *rate;
		}
		else
		{
			AdjustAnchor();
		}
	}
	
	private void AdjustAnchor()
	{
		if(mAnchor == null)		return;
	
		if( mAnchor.side == UIAnchor.Side.Top ||
			mAnchor.side == UIAnchor.Side.TopLeft ||
			mAnchor.side == UIAnchor.Side.TopRight
		  )
		{
			// 0.03521 is 40 / 1136, the status-bar height over the base height. Anchors on other
			// sides keep their current offset.
			mAnchor.relativeOffset = new Vector2(m_RelativeOffset.x,m_RelativeOffset.y + BCR_Screen.relativeOffsetHeight);
		}
	}
	
	private void AdjustContents()
	{
		//スケールと同比を確認
		Vector3 scaleVec = new Vector3(Screen.width / BCR_Screen.fixWidth, Screen.height / BCR_Screen.fixHeight, Screen.width / BCR_Screen.fixWidth);

		if(scaleVec.x > scaleVec.y)
		{
			scaleVec.x = scaleVec.y;
			scaleVec.z = scaleVec.y;
		}
		else if(scaleVec.y > scaleVec.x)
		{
			scaleVec.y = scaleVec.x;
			scaleVec.z = scaleVec.x;
		}
	
		transform.localScale = scaleVec;
	}
}
