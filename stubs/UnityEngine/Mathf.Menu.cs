// Stand-in for UnityEngine.Mathf (Unity engine, not rebuilt): the infinity constant that the touch limiter casts its rays with.
namespace UnityEngine
{
	public static partial class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}
}
