// Stand-in for UnityEngine.Rect (Unity engine, not rebuilt): the edges that the TPS battle reads.
namespace UnityEngine
{
	public partial struct Rect
	{
		public float xMin { get { return x; } set { float max = xMax; x = value; width = max - x; } }
		public float yMin { get { return y; } set { float max = yMax; y = value; height = max - y; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
	}
}
