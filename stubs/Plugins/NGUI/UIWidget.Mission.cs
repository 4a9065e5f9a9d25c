// Stand-in for NGUI's UIWidget (Tasharen's NGUI asset, not served): the widget's size in its own space, and Update, which NGUI uses to rebuild the geometry (nothing is drawn here).
using UnityEngine;

public partial class UIWidget
{
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void Update() { }
}
