// Part of the stand-in for UnityEngine.Component (Unity engine, not rebuilt): Unity 4's shortcuts to a sibling AudioSource and GUIText.
namespace UnityEngine
{
	public partial class Component
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
