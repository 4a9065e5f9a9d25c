// Stand-in for NGUI's UIWrapContent (Tasharen's NGUI asset, not served): the item size, and sorting, which lays the children side by side in
// the order of their position; the panel is not dragged here, so no child leaves it to be wrapped around.
using System.Collections.Generic;
using UnityEngine;

public partial class UIWrapContent
{
	public int itemSize = 100;

	public void SortBasedOnScrollMovement()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) children.Add(child);
		// A vertical view goes by x here too; NGUI uses y.
		children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		for (int i = 0; i < children.Count; ++i) children[i].localPosition = new Vector3(itemSize * i, 0f, 0f);
	}

	public void WrapContent() { }
}
