// Stand-in for UnityEngine.Renderer (Unity engine, not rebuilt): the sorting layer and order that the menus' effects set, kept as set; nothing is drawn.
namespace UnityEngine
{
	public partial class Renderer
	{
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}
}
