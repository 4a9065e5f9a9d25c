// Stand-in for NGUI's UIWidget and UISprite (Tasharen's NGUI asset, not served): widgets keep their state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;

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

public class UISprite : UIWidget
{
}
