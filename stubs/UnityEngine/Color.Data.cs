// Stand-in for UnityEngine.Color (Unity engine, not rebuilt): the arithmetic that the screen fader calls.
namespace UnityEngine
{
	public partial struct Color
	{
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }
	}
}
