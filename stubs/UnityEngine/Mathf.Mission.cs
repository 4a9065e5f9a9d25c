// Stand-in for UnityEngine.Mathf (Unity engine, not rebuilt): the rounding helpers that the mission's screens call, as Unity computes them.
using System;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		// As in Unity: a half rounds to the even integer.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
