/*
 * Draws a full-screen color overlay in OnGUI through a 1x1 texture and moves it toward a target
 * color at a per-second rate that StartFade sets. FadeOut and FadeIn choose the target and raise
 * their flags. OnGUI then steps the color on each repaint. Once the target is reached it clears
 * the flags and sets fadeNone when the overlay is fully transparent. A box collider is on while a
 * fade runs.
 */
using UnityEngine;

public class ScreenFader : Singleton<ScreenFader> {

	private bool fadeActive = false;
	private bool fadeNone = false;
	private bool fadeInNow = false;
	private bool fadeOutNow = false;
	private Color cd = Color.black;
	
	public bool IsActive()
	{
		return fadeActive;
	}

	public bool IsFadeNone()
	{
		return fadeNone;
	}

	public bool IsFadeIn()
	{
		return fadeInNow;
	}
	public bool IsFadeOut()
	{
		return fadeOutNow;
	}
	
	/// <summary>
	/// Snaps to the color at zero alpha first, so a fade out always starts from transparent, then
	/// fades to full alpha over time seconds.
	/// </summary>
	public void FadeOut( Color col, float time = 2.0f ) {
		cd = col;
		cd.a = 0f;
		StartFade (cd, -1.0f);
		cd.a = 1f;
		fadeOutNow = true;
		StartFade (cd, time);
	}
	
	public void FadeIn( Color col, float time = 2.0f ) {
		cd = col;
		cd.a = 0f;
		fadeInNow = true;
		StartFade (cd, time);
	}

	/// <summary>
	/// Reuses the color left in cd, snaps it opaque, then fades it out; with time 2 the alpha delta
	/// is -0.5 per second.
	/// </summary>
	public void FadeIn(float time = 2.0f)
	{
		cd.a = 1f;
		StartFade (cd, -1.0f);
		cd.a = 0f;
		fadeInNow = true;
		StartFade (cd, time);
	}

	private Texture2D m_FadeTexture;
	private BoxCollider colider;
	
	private GUIStyle m_BackgroundStyle = new GUIStyle();
	
	private Color m_CurrentScreenOverlayColor = Color.black;
	private Color m_TargetScreenOverlayColor = Color.black;
	private Color m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	
	private int m_FadeGUIDepth = -1000;
	
	void Awake() {
		m_FadeTexture = new Texture2D(1, 1);
		m_BackgroundStyle.normal.background = m_FadeTexture;
		SetScreenOverlayColor(m_CurrentScreenOverlayColor);	
		colider = gameObject.AddComponent<BoxCollider>();
		colider.size = new Vector3(4.0f/3,2.0f,0.002f);
		colider.center = new Vector3(0.0f,0.0f,-1.0f);
		colider.enabled = false;
	}
	
	void OnGUI() {
		if (fadeNone)
		{
			return;
		}
		// Only Repaint events advance the fade, since OnGUI can run several times per frame.
		float fadeSpeed = (Event.current.type == EventType.Repaint) ? Time.deltaTime : 0.0f;
		
		if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor) {
			// Snaps to the target when the remaining alpha gap fits in this frame's step, so alpha
			// never overshoots.
			if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a)
			    <= Mathf.Abs(m_DeltaColor.a) * fadeSpeed) {
				m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
				SetScreenOverlayColor(m_CurrentScreenOverlayColor);
				m_DeltaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			}
			else {
				SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * fadeSpeed);
			}
		}
		else
		{
			fadeActive = false;
			colider.enabled = false;
			fadeOutNow = false;
			fadeInNow = false;
			if( m_CurrentScreenOverlayColor.a > 0f)
			{
				fadeNone = false;
			}
			else
			{
				fadeNone = true;
			}
		}
		
		if(m_CurrentScreenOverlayColor.a > 0f)
		{
			GUI.depth = m_FadeGUIDepth;
			GUI.Label(new Rect(-10,-10,Screen.width + 10,Screen.height + 10 ), m_FadeTexture, m_BackgroundStyle); 
		}
		
	}
	
	public void SetScreenOverlayColor(Color newScreenOverlayColor) {
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply(); // テクスチャのSetPixel関数で描画したデータを反映させるのにこれが必要
	}
	public void StartFade(Color newScreenOverlayColor, float fadeDuration) {
		m_TargetScreenOverlayColor = newScreenOverlayColor;
		fadeActive = true;
		fadeNone = false;
		colider.enabled = true;
		// A zero or negative duration applies the color at once and leaves the old delta
		// unchanged.
		if (fadeDuration <= 0.0f) {
			SetScreenOverlayColor(newScreenOverlayColor);
		}
		else {
			m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
		}
	}
}
