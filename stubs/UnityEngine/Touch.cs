// Stand-in for Unity's Touch and TouchPhase: one finger on the screen, as the host sets it through Input.
namespace UnityEngine
{
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase;
			deltaPosition = Vector2.zero; tapCount = 1;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
