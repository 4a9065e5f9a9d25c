// Stand-in for NGUI's UIPanel (Tasharen's NGUI asset, not served): the clip offset and the clip region it gives, with its corners in the
// world; nothing is drawn, so there are no draw calls to rebuild.
using UnityEngine;

public partial class UIPanel
{
	[SerializeField] private Vector2 mClipOffset = Vector2.zero;

	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The clip region (centre x, y, width, height) moved by the clip offset.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}

	/// <summary>The corners of the clip region in the world: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(x0, y0, 0f)),
				transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	public void RebuildAllDrawCalls() { }
}
