// Stand-in for Unity's WaitForSeconds: a coroutine waits this many seconds of game time (scaled).
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
