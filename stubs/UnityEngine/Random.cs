// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): real pseudo-random numbers.
namespace UnityEngine
{
	public static partial class Random
	{
		private static System.Random s_Random = new System.Random();

		public static float value { get { return (float)s_Random.NextDouble(); } }

		/// <summary>
		/// NextDouble stays below 1, so max is never returned here, unlike Unity, where it can be.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}
	}
}
