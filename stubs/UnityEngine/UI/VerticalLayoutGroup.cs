// Stand-in for Unity's UI VerticalLayoutGroup (uGUI, part of the Unity engine, not rebuilt): the spacing between children, kept as set;
// no layout pass runs here, so calculating the layout input changes nothing.
namespace UnityEngine.UI
{
	public partial class VerticalLayoutGroup : Behaviour
	{
		public float spacing { get; set; }

		public void CalculateLayoutInputVertical() { }
	}
}
