// Stand-in for Unity's Canvas (Unity engine, not rebuilt): the camera that a world or camera-space canvas is drawn by, kept as set; nothing is drawn.
namespace UnityEngine
{
	public partial class Canvas
	{
		public Camera worldCamera { get; set; }
	}
}
