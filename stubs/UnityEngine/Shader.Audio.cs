// Part of the stand-in for UnityEngine.Shader (Unity engine, not rebuilt): no GPU here, so there are no shaders to warm up.
namespace UnityEngine
{
	public partial class Shader
	{
		public static void WarmupAllShaders() { }
	}
}
