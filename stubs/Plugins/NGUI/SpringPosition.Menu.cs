// Stand-in for NGUI's SpringPosition (Tasharen's NGUI asset, not served): moves its object to the target position with a spring, as NGUI
// does each frame, and runs its finish callback when it gets there.
using UnityEngine;

public partial class SpringPosition
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool ignoreTimeScale = true;
	public OnFinished onFinished;

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, SpringLerp(strength, delta));
		if ((target - transform.localPosition).sqrMagnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>NGUI's spring factor: how far a spring of the strength moves in the time, stepped by milliseconds.</summary>
	internal static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
		return cumulative;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
