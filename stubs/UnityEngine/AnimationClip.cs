// Stand-in for Unity's AnimationClip (and WrapMode): a name and a length in seconds; no curves.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationClip() { }
		/// For views and the host.
		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			this.name = name; this.length = length; this.wrapMode = wrapMode;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
