// Stand-in for Unity's UI Image (uGUI, part of the Unity engine, not rebuilt): keeps its color and fill; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Image : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float fillAmount { get; set; } = 1f;
		public bool fillClockwise { get; set; } = true;
	}
}
