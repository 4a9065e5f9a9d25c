// Stand-in for UnityEngine.Component (Unity engine, not rebuilt): Unity 4's sibling shortcuts that the TPS battle reads.
namespace UnityEngine
{
	public partial class Component
	{
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
	}
}
