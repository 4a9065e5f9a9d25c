// Stand-in for NGUI's UIWidget (Tasharen's NGUI asset, not served): the pivot, the left/right anchors and the collider option that the menus set, kept as set; nothing is laid out by anchors here.
using UnityEngine;

public partial class UIWidget
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	/// <summary>An anchor of one side: the object it follows, and the relative and absolute offsets.</summary>
	public partial class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	[SerializeField] protected Pivot mPivot = Pivot.Center;

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();

	public bool autoResizeBoxCollider;

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public GameObject cachedGameObject { get { return gameObject; } }
}
