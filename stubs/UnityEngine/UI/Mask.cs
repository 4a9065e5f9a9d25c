// Stand-in for Unity's UI Mask (uGUI, part of the Unity engine, not rebuilt): a component that clips its children when enabled; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class Mask : Behaviour
	{
	}
}
