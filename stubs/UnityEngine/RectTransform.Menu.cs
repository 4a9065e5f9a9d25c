// Stand-in for Unity's RectTransform (Unity engine, not rebuilt): the rectangle of the element in its own space, from its size around its centre.
namespace UnityEngine
{
	public partial class RectTransform
	{
		public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
	}
}
