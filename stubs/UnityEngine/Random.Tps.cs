// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): the members that the TPS battle calls, real pseudo-random points.
namespace UnityEngine
{
	public static partial class Random
	{
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), angle = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
	}
}
