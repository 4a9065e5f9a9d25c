// Stand-in for NGUI's UIWidget and UISprite (Tasharen's NGUI asset, not served): widgets keep their state; nothing is drawn.
using UnityEngine;

public partial class UIWidget : MonoBehaviour
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	public int depth;
	[SerializeField] protected int mHeight = 100;

	/// <summary>Called after the widget's geometry is filled; nothing is drawn here, so nothing fills it.</summary>
	public OnPostFillCallback onPostFill;
	public bool fillGeometry = true;

	public Transform cachedTransform { get { return transform; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public void MarkAsChanged() { }

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public partial class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public bool invert
	{
		get { return mInvert; }
		set { mInvert = value; }
	}
}

public partial class UISprite : UIBasicSprite
{
	[SerializeField] private string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>Sizes the widget to its sprite's pixels; no atlas art is loaded here, so the size stays.</summary>
	public void MakePixelPerfect() { }
}

public partial class UILabel : UIWidget
{
	[SerializeField] private string mText = string.Empty;
	[SerializeField] private int mFontSize = 16;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	/// <summary>The printed size: no font is rasterized here, so each character takes the font size in width.</summary>
	public Vector2 printedSize { get { return new Vector2(mText.Length * mFontSize, mFontSize); } }

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}

public static partial class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
