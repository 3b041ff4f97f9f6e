// Stand-in for Unity's (old, UnityEngine namespace) Profiler: the managed heap in use.
namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.Math.Min(uint.MaxValue, System.GC.GetTotalMemory(false)); } }
	}
}
