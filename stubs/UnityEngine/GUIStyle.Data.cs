// Stand-in for UnityEngine.GUIStyle (Unity engine, not rebuilt): a style keeps its state; nothing is drawn here.
namespace UnityEngine
{
	public partial class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
