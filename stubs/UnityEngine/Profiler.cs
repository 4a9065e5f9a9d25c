// Stand-in for UnityEngine.Profiler (Unity engine, not rebuilt): the managed heap in use is this process's.
namespace UnityEngine
{
	public static partial class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.Math.Min(System.GC.GetTotalMemory(false), uint.MaxValue); } }
	}
}
