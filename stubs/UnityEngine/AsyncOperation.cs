// Stand-in for Unity's AsyncOperation: finished at once (isDone), yieldable.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority;
		public bool allowSceneActivation = true;
	}
}
