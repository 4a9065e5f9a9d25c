// Stand-in for UnityEngine.Color (Unity engine, not rebuilt): the members that the TPS battle calls.
namespace UnityEngine
{
	public partial struct Color
	{
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }

		public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
	}
}
