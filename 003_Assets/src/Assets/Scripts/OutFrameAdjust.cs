/*
 * Lays out bars that cover the screen outside a 640-wide reference layout, and can flash copies of
 * those bars in a color that fades out. Start removes a duplicate, switches the reference height
 * to 1136 when GlobalDataManager reports a tall aspect, and then lets ViewportChange compare the
 * reference and screen aspects. ViewportChange records which dimension overflows in
 * GlobalDataManager.aspectOverType, keeps and sizes only the bars on the overflowing sides, and
 * destroys the rest. Each additive array mirrors a frame array and gets the same layout.
 * SetFlashColor tints those additive bars and shows panelAdditive, and Update fades them to
 * transparent and hides the panel again.
 */
using System;
using UnityEngine;

public class OutFrameAdjust : MonoBehaviour
{
	private void Start()
	{
		// The count includes this instance, so a copy that starts while another exists destroys
		// itself. DestroyImmediate removes it at once, so a copy starting later in the same frame
		// no longer counts it.
		OutFrameAdjust[] instances = (OutFrameAdjust[])UnityEngine.Object.FindObjectsOfType(typeof(OutFrameAdjust));
		if (instances != null && instances.Length > 1)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		// This must run before ViewportChange, because it changes the reference aspect from
		// 640/960 to 640/1136.
		if (GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL)
		{
			this.defaultHeight = 1136f;
			this.drawSize.y = 1136f;
		}
		if (this.dontDestroy)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		// This is the only call to ViewportChange, so the bars are laid out once, for the screen
		// size at start.
		this.ViewportChange();
		if (this.panelAdditive != null)
		{
			// The additive panel stays hidden until SetFlashColor shows it.
			this.panelAdditive.SetActive(false);
		}
	}

	/// <summary>
	/// Unity's null check is also true for components whose GameObject has been destroyed, so the
	/// additive bars removed by ViewportChange are skipped here.
	/// </summary>
	private void SetColor(Color col)
	{
		foreach (UISprite sprite in this.frameUpAdditive)
		{
			if (sprite != null)
			{
				sprite.color = col;
			}
		}
		foreach (UISprite sprite in this.frameDownAdditive)
		{
			if (sprite != null)
			{
				sprite.color = col;
			}
		}
		foreach (UISprite sprite in this.frameLeftAdditive)
		{
			if (sprite != null)
			{
				sprite.color = col;
			}
		}
		foreach (UISprite sprite in this.frameRightAdditive)
		{
			if (sprite != null)
			{
				sprite.color = col;
			}
		}
	}

	private void Update()
	{
		if (this.panelAdditive != null)
		{
			if (!this.panelAdditive.activeSelf)
			{
				return;
			}
			this.colorTime += Time.deltaTime;
			// colorTime is clamped, so the last frame uses t = 1 and draws endColor (alpha 0)
			// before the panel hides. For example, with a 0.5 s fade and 0.2 s frames, t goes 0.4,
			// then 0.8, then 1.
			if (this.colorTime >= this.colorTimeMax)
			{
				this.colorTime = this.colorTimeMax;
				this.panelAdditive.SetActive(false);
			}
			float t = this.colorTime / this.colorTimeMax;
			Color col = Color.Lerp(this.startColor, this.endColor, t);
			this.SetColor(col);
		}
	}

	/// <summary>
	/// This restarts any running fade. The color goes from col to the same RGB at alpha 0 over time
	/// seconds, and the start color is applied at once so it is visible before the next Update.
	/// Nothing happens when panelAdditive is unset.
	/// </summary>
	public void SetFlashColor(Color col, float time = 0.5f)
	{
		if (this.panelAdditive != null)
		{
			this.startColor = col;
			this.endColor = new Color(col.r, col.g, col.b, 0f);
			this.colorTime = 0f;
			this.colorTimeMax = time;
			this.panelAdditive.SetActive(true);
			this.SetColor(this.startColor);
		}
	}

	private void ViewportChange()
	{
		float defaultAspect = this.defaultWidth / this.defaultHeight;
		float screenAspect = (float)Screen.width / (float)Screen.height;
		// A wider screen overflows horizontally, so only side bars are kept. A narrower screen
		// overflows vertically, so only top and bottom bars are kept. An exact match keeps none.
		if (defaultAspect < screenAspect)
		{
			GlobalDataManager.aspectOverType = GlobalDataManager.ASPECT_OVER_TYPE.WIDTH;
			// Scaling is by screen height, for example 1280x720: scale = 720/960 = 0.75 and
			// scaledWidth = 480.
			float scale = (float)Screen.height / this.defaultHeight;
			float scaledWidth = this.defaultWidth * scale;
			foreach (UISprite sprite in this.frameUp)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameDown)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameUpAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameDownAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			// With the numbers above, FloorToInt(320 * -0.75) + 1 = -239 for the left bars and 240
			// - 1 = 239 for the right bars.
			int posX = Mathf.FloorToInt(Mathf.Floor(this.defaultWidth / 2f) * -scale) + 1;
			// The width is half the horizontal gap plus 5: for the example, 800 / 2 + 5 = 405. The
			// height is half the screen height, 360.
			int width = Mathf.FloorToInt(Mathf.Abs((float)Screen.width - scaledWidth)) / 2 + 5;
			int height = Mathf.FloorToInt((float)Screen.height / 2f);
			foreach (UISprite sprite in this.frameLeft)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3((float)posX, 0f, sprite.transform.localPosition.z);
					sprite.width = width;
					sprite.height = height;
				}
			}
			foreach (UISprite sprite in this.frameLeftAdditive)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3((float)posX, 0f, sprite.transform.localPosition.z);
					sprite.width = width;
					sprite.height = height;
				}
			}
			posX = Mathf.FloorToInt(Mathf.Floor(this.defaultWidth / 2f) * scale) - 1;
			foreach (UISprite sprite in this.frameRight)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3((float)posX, 0f, sprite.transform.localPosition.z);
					sprite.width = width;
					sprite.height = height;
				}
			}
			foreach (UISprite sprite in this.frameRightAdditive)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3((float)posX, 0f, sprite.transform.localPosition.z);
					sprite.width = width;
					sprite.height = height;
				}
			}
		}
		else if (defaultAspect > screenAspect)
		{
			GlobalDataManager.aspectOverType = GlobalDataManager.ASPECT_OVER_TYPE.HEIGHT;
			// Scaling is by screen width, for example 640x1136 with the 960 reference: scale = 1
			// and scaledHeight = 960.
			float scale = (float)Screen.width / this.defaultWidth;
			float scaledHeight = this.defaultHeight * scale;
			foreach (UISprite sprite in this.frameLeft)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameRight)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameLeftAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameRightAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			int width2 = Mathf.FloorToInt((float)Screen.width / 2f);
			// The height is half the vertical gap, with no extra margin: (1136 - 960) / 2 = 88.
			// The width is 320.
			int height2 = Mathf.FloorToInt(Mathf.Abs((float)Screen.height - scaledHeight)) / 2;
			foreach (UISprite sprite in this.frameUp)
			{
				if (sprite != null)
				{
					// Top bars sit at +floor(defaultHeight/2)*scale, 480 in the example. Bottom
					// bars use the negative value.
					sprite.transform.localPosition = new Vector3(0f, Mathf.Floor(this.defaultHeight / 2f) * scale, sprite.transform.localPosition.z);
					sprite.width = width2;
					sprite.height = height2;
				}
			}
			foreach (UISprite sprite in this.frameUpAdditive)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3(0f, Mathf.Floor(this.defaultHeight / 2f) * scale, sprite.transform.localPosition.z);
					sprite.width = width2;
					sprite.height = height2;
				}
			}
			foreach (UISprite sprite in this.frameDown)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3(0f, Mathf.Floor(this.defaultHeight / 2f) * -scale, sprite.transform.localPosition.z);
					sprite.width = width2;
					sprite.height = height2;
				}
			}
			foreach (UISprite sprite in this.frameDownAdditive)
			{
				if (sprite != null)
				{
					sprite.transform.localPosition = new Vector3(0f, Mathf.Floor(this.defaultHeight / 2f) * -scale, sprite.transform.localPosition.z);
					sprite.width = width2;
					sprite.height = height2;
				}
			}
		}
		else
		{
			// The aspects are equal, so there are no gaps and every bar is destroyed.
			// aspectOverType is left unchanged here.
			foreach (UISprite sprite in this.frameUp)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameDown)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameUpAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameDownAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameLeft)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameRight)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameLeftAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
			foreach (UISprite sprite in this.frameRightAdditive)
			{
				if (sprite != null)
				{
					UnityEngine.Object.Destroy(sprite.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// The arrays are filled in the inspector. Null entries are skipped by every loop.
	/// </summary>
	public UISprite[] frameUp;

	public UISprite[] frameDown;

	public UISprite[] frameLeft;

	public UISprite[] frameRight;

	public UISprite[] frameUpAdditive;

	public UISprite[] frameDownAdditive;

	public UISprite[] frameLeftAdditive;

	public UISprite[] frameRightAdditive;

	public GameObject panel;

	/// <summary>
	/// panelAdditive's active state drives the fade: Update only runs the fade while it is active.
	/// </summary>
	public GameObject panelAdditive;

	public bool dontDestroy = true;

	private float defaultWidth = 640f;

	private float defaultHeight = 960f;

	private Vector2 drawSize = new Vector2(640f, 960f);

	private Color startColor = Color.white;

	private Color endColor = Color.white;

	private float colorTime;

	/// <summary>
	/// This default matches SetFlashColor's default duration.
	/// </summary>
	private float colorTimeMax = 0.5f;
}
