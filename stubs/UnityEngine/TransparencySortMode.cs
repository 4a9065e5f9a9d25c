// Stand-in for UnityEngine.TransparencySortMode (Unity engine, not rebuilt): how a camera sorts transparent objects; nothing is drawn here.
namespace UnityEngine
{
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }
}
