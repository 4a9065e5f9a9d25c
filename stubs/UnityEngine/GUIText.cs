// Stand-in for UnityEngine.GUIText (Unity engine, not rebuilt): keeps its text; nothing is drawn.
namespace UnityEngine
{
	public partial class GUIText : Behaviour
	{
		public string text { get; set; } = string.Empty;
	}
}
