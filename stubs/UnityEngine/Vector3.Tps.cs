// Stand-in for UnityEngine.Vector3 (Unity engine, not rebuilt): the members that the TPS battle calls, with real math.
namespace UnityEngine
{
	public partial struct Vector3
	{
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Normalize(Vector3 value) { return value.normalized; }

		public void Normalize() { this = normalized; }
	}
}
