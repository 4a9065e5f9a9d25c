// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): DestroyObject, Unity's older name for Destroy.
namespace UnityEngine
{
	public partial class Object
	{
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
	}
}
