// Stand-in for UnityEngine.Color (Unity engine, not rebuilt): the named colors that the menus use.
namespace UnityEngine
{
	public partial struct Color
	{
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
	}
}
