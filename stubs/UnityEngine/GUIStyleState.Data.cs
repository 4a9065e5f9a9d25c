// Stand-in for UnityEngine.GUIStyleState (Unity engine, not rebuilt): keeps the background that a style is given.
namespace UnityEngine
{
	public partial class GUIStyleState
	{
		public Texture2D background { get; set; }
	}
}
