// Stand-in for NGUI's UIRoot and UIAnchor (Tasharen's NGUI asset, not served): the UI root's scaling settings and an anchor's side and offsets.
using UnityEngine;

public partial class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
}

public partial class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;
}
