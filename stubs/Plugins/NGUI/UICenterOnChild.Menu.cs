// Stand-in for NGUI's UICenterOnChild (Tasharen's NGUI asset, not served): Recenter, which centres on the active child nearest to the centre.
using UnityEngine;

public partial class UICenterOnChild
{
	public void Recenter()
	{
		Transform nearest = null;
		float best = 0f;
		Vector3 centre = -transform.localPosition;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float d = (child.localPosition - centre).sqrMagnitude;
			if (nearest == null || d < best) { nearest = child; best = d; }
		}
		if (nearest != null) CenterOn(nearest);
	}
}
