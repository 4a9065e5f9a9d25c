// Stand-in for UnityEngine.Rect (Unity engine, not rebuilt): the size and the comparison that the menus use.
namespace UnityEngine
{
	public partial struct Rect
	{
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
	}
}
