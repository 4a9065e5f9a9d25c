// Stand-in for NGUI's UIScrollView (Tasharen's NGUI asset, not served): its panel and vertical scroll bar, whether its content is taller
// than the panel's clip region, and scrolling, which moves the scroll bar's value. No drag reaches a scroll view here (see UIDragScrollView).
using UnityEngine;

public partial class UIScrollView
{
	public UIProgressBar verticalScrollBar;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public bool isDragging { get { return false; } }

	/// <summary>Whether the widgets under the view reach higher than the panel's clip region.</summary>
	public bool shouldMoveVertically
	{
		get
		{
			UIPanel p = panel;
			if (p == null || p.baseClipRegion.w <= 0f) return false;
			bool any = false;
			float top = 0f, bottom = 0f;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				Vector3 pos = transform.InverseTransformPoint(w.cachedTransform.position);
				float t = pos.y + w.height * 0.5f, b = pos.y - w.height * 0.5f;
				if (!any || t > top) top = t;
				if (!any || b < bottom) bottom = b;
				any = true;
			}
			return any && top - bottom > p.baseClipRegion.w;
		}
	}

	public void Scroll(float delta)
	{
		if (verticalScrollBar != null) verticalScrollBar.value += delta;
	}
}
