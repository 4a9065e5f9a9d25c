// Stand-in for UnityEngine.Vector4 (Unity engine, not rebuilt): the short constructors and the conversions to and from Vector3 that the TPS battle uses.
namespace UnityEngine
{
	public partial struct Vector4
	{
		public Vector4(float x, float y, float z) : this(x, y, z, 0f) { }

		public Vector4(float x, float y) : this(x, y, 0f, 0f) { }

		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }

		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
	}
}
