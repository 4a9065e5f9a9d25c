// Stand-in for UnityEngine.Vector2 (Unity engine, not rebuilt): the members that the TPS battle calls, with real math.
namespace UnityEngine
{
	public partial struct Vector2
	{
		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
	}
}
