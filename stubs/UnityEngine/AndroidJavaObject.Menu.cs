// Stand-in for UnityEngine.AndroidJavaObject (Unity engine, not rebuilt): calls without a result; no Java VM runs here, so nothing is called.
namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
	}
}
