// Stand-in for NGUI's SpringPanel (Tasharen's NGUI asset, not served): moves a panel to the target position with a spring, keeping what it
// shows in place by moving the panel's clip offset back by as much.
using UnityEngine;

public partial class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	private void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, SpringPosition.SpringLerp(strength, Time.unscaledDeltaTime));
		bool done = (target - after).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}
		if (done) enabled = false;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
