/*
 * Keeps one frame object per TYPE across scene loads, using the static frameUD and frameLR. After
 * a short delay, each frame compares the screen aspect with the drawSize of viewPortScript to
 * decide whether it stays or is destroyed. Every frame, it turns its camera off while loading.
 * After SetFlashColor, it fades the frame sprites from a colour to transparent.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 上記フレーム処理クラス
/// </summary>
public class OutFrame : MonoBehaviour
{

	public enum TYPE
	{
		STRAIGHT,
		TABLET,
	}
	public TYPE type;

	/// <summary>
	/// ViewPortAspectコンポーネント
	/// </summary>
	public ViewPortAspect viewPortScript;

	/// <summary>
	/// スプライトパネルの発色用GameObject
	/// </summary>
	public GameObject panelAdditive;

	/// <summary>
	/// 上フレーム用のUISprite
	/// </summary>
	public UISprite[] frames;

	/// <summary>
	/// オブジェクトのカメラを保持
	/// </summary>
	public Camera myCamera;

	UnityEngine.Color startColor = UnityEngine.Color.white;		// 加算開始色
	UnityEngine.Color endColor = UnityEngine.Color.white;		// 加算終了色
	float colorTime = 0.0f;									// 発色用タイム
	float colorTimeMax = 0.5f;											// 発色用タイムMAX

	static GameObject frameUD = null;
	static GameObject frameLR = null;

	int delayFrame = 0;

	/// <summary>
	/// Awake
	/// </summary>
	public void Awake ()
	{
		switch (type)
		{
		case TYPE.STRAIGHT:
			delayFrame = 1;
			// A later instance of the same type destroys itself so the static slot keeps the first
			// one. STRAIGHT waits one frame before checking the aspect, TABLET none.
			if (frameUD != null) DestroyImmediate(this.gameObject);
			else frameUD = this.gameObject;
			break;
		case TYPE.TABLET:
			delayFrame = 0;
			if (frameLR != null) DestroyImmediate(this.gameObject);
			else frameLR = this.gameObject;
			break;
		}
	}

	IEnumerator DelaySettings()
	{
		while (delayFrame > 0)
		{
			delayFrame--;
			yield return null;
		}
		
		// タイプによって出すか消すか判定
		float nowAspect = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
		float frameAspcet = viewPortScript.drawSize.x/viewPortScript.drawSize.y;
		switch (type)
		{
		case TYPE.STRAIGHT:
			// With a drawSize of 640x960 (0.667), a 1080x1920 screen (0.5625) keeps STRAIGHT and
			// destroys TABLET. Clearing the static slot lets a later instance register.
			if (nowAspect <= frameAspcet)
			{
				UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
			}
			else 
			{
				frameUD = null;
				UnityEngine.Object.Destroy(this.gameObject);
			}
			break;
		case TYPE.TABLET:
			if (nowAspect >= frameAspcet)
			{
				UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
			}
			else
			{
				frameLR = null;
				UnityEngine.Object.Destroy(this.gameObject);
			}
			break;
			
		}

		// The aspect component is only needed for this single decision, so it is removed in every
		// branch.
		UnityEngine.Object.Destroy(viewPortScript);
		viewPortScript = null;
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start ()
	{
		StartCoroutine(DelaySettings());
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update ()
	{
		if(Singleton<GlobalDataManager>.Instance.isLoading)
		{
			myCamera.enabled = false;
		}
		else
		{
			myCamera.enabled = true;
		}

		// The fade runs only while panelAdditive is active. When it reaches colorTimeMax, the
		// panel is turned off, which ends the fade from the next frame.
		if(!panelAdditive.activeSelf)
			return;

		colorTime += UnityEngine.Time.deltaTime;
		if(colorTime >= colorTimeMax)
		{
			colorTime = colorTimeMax;
			panelAdditive.SetActive(false);
		}

		// For example, 0.25 s of 0.5 gives 0.5, so the sprites sit halfway between startColor and
		// transparent. At the end, progress is clamped to 1.
		float time = colorTime/colorTimeMax;
		UnityEngine.Color endCol = UnityEngine.Color.Lerp(startColor, endColor, time);
		
		foreach(UISprite frame in frames)
		{
			frame.color = endCol;
		}
	}

	/// <summary>
	/// 上フレーム発色処理
	/// </summary>
	/// <param name="col">発色色</param>
	/// <param name="time">発色時間</param>
	public void SetFlashColor(UnityEngine.Color col, float time = 0.5f)
	{
		startColor = col;
		// The fade keeps the RGB and drops alpha to 0 over time seconds. The sprites are set to
		// the full colour at once, so the flash shows before the next Update.
		endColor = new UnityEngine.Color(col.r, col.g, col.b, 0.0f);
		colorTime = 0.0f;
		colorTimeMax = time;
		panelAdditive.SetActive(true);
		foreach(UISprite frame in frames)
		{
			frame.color = startColor;
		}
	}
}
