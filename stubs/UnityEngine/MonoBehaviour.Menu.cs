// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not rebuilt): print, which logs as Debug.Log does.
namespace UnityEngine
{
	public partial class MonoBehaviour
	{
		public static void print(object message) { Debug.Log(message); }
	}
}
