/*
 * Switches the UIRoot on this object to flexible scaling at start and sets its manual height so
 * the 640-unit base width still fits screens that are narrower than the base aspect.
 */
using UnityEngine;

public class Camera2d : MonoBehaviour {

	public static int m_BaseWidth = 640; 
	public static int m_BaseHeight = Screen.height; 
	public static float m_BaseAspect = (float)m_BaseWidth / (float)m_BaseHeight; 
	UIRoot m_Root;
	
	// Use this for initialization
	void Start () {
		m_Root = this.GetComponent<UIRoot>();
		AdjustCamera();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void AdjustCamera()
	{ 
		if (!m_Root || m_BaseWidth <= 0 || m_BaseHeight <= 0) return; 
		
		int aheight = m_BaseHeight; 
		// diff is the screen's height/width over the base height/width. For example, a base of
		// 640x960 on a 640x1136 screen gives 1136*640/(640*960) ≈ 1.18, so aheight becomes 1136.
		float diff = ((float)Screen.height * m_BaseWidth) / ((float)Screen.width * m_BaseHeight); 
		if (diff > 1f) 
		{ 
			aheight = (int)(aheight * diff); 
		} 
		
		if (m_Root.scalingStyle != UIRoot.Scaling.Flexible) 
		{ 
			m_Root.scalingStyle = UIRoot.Scaling.Flexible; 
		} 
		
		if (m_Root.manualHeight != aheight) 
		{ 
			m_Root.manualHeight = aheight; 
		} 
	}
}
