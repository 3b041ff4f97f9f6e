// Stand-in for Unity's Coroutine: a running coroutine (yield it to wait for it); run by the frame loop (Engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		// what it waits for
		internal int m_ResumeFrame;            // yield null: the frame from which it goes on
		internal float m_ResumeTime = -1f;     // WaitForSeconds: the game time from which it goes on
		internal bool m_EndOfFrame;            // WaitForEndOfFrame
		internal Coroutine m_WaitFor;          // yielded Coroutine
		internal CustomYieldInstruction m_Custom;
		internal AsyncOperation m_Async;

		internal Coroutine() { }
	}
}
