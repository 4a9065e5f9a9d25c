// Stand-in for UnityEngine.Mathf (Unity engine, not rebuilt): the members that the TPS battle calls, with real math.
using System;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public static float Acos(float f) { return (float)Math.Acos(f); }

		public static float Atan(float f) { return (float)Math.Atan(f); }

		// As Unity: equal within a small tolerance scaled by the larger value.
		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), 1.17549435E-38f * 8f);
		}
	}
}
