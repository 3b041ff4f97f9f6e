// Stand-in for Unity's Time: a fixed 1/30 s a frame times timeScale, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameSeconds = 1f / 30f;
		internal static float sTime, sDeltaTime, sUnscaledTime, sUnscaledDeltaTime;
		internal static int sFrameCount;
		static float sTimeScale = 1f;

		public static float time { get { return sTime; } }
		public static float deltaTime { get { return sDeltaTime; } }
		public static float unscaledTime { get { return sUnscaledTime; } }
		public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return sUnscaledTime; } }
		public static float timeSinceLevelLoad { get { return sTime - sLevelLoadTime; } }
		internal static float sLevelLoadTime;
		/// <summary>
		/// Setting fixedDeltaTime has no effect here, and it always reads 1/30 s. In Unity it can
		/// be set and defaults to 0.02 s.
		/// </summary>
		public static float fixedDeltaTime { get { return FrameSeconds; } set { } }
		public static int frameCount { get { return sFrameCount; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value < 0f ? 0f : value; } }

		internal static void Advance()
		{
			sFrameCount++;
			sUnscaledDeltaTime = FrameSeconds;
			sUnscaledTime += FrameSeconds;
			sDeltaTime = FrameSeconds * sTimeScale;
			sTime += sDeltaTime;
		}
		internal static void Reset()
		{
			sTime = sDeltaTime = sUnscaledTime = sUnscaledDeltaTime = sLevelLoadTime = 0f;
			sFrameCount = 0;
			sTimeScale = 1f;
		}
	}
}
