/*
 * Quadratic easing from `from` to `to`. The elapsed fraction is clamped to 0–1 (1 when duration ≤
 * 0); half the duration gives 25% of the way with ease-in and 75% with ease-out.
 */
using UnityEngine;

/// <summary>
/// イージング計算（経過時間, 全体時間, 開始値, 終了値）
/// </summary>
public class CVMath
{
	public static float easeInQuad(float time, float duration, float from, float to)
	{
		float t = (duration > 0f) ? Mathf.Clamp01(time / duration) : 1f;
		return from + (to - from) * t * t;
	}

	public static float easeOutQuad(float time, float duration, float from, float to)
	{
		float t = (duration > 0f) ? Mathf.Clamp01(time / duration) : 1f;
		return from + (to - from) * t * (2f - t);
	}
}
