// Stand-in for Unity's Application: data folders set by the host, LoadLevel through the host's scene builder, Quit ends the loop.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string sPersistentDataPath = "", sTemporaryCachePath = "";
		internal static string sLoadedLevelName = "";
		internal static string sPendingLevel;
		internal static bool sQuit;
		internal static Action<string> sSceneBuilder;

		public static string persistentDataPath { get { return sPersistentDataPath; } }
		public static string temporaryCachePath { get { return sTemporaryCachePath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static bool isLoadingLevel { get { return sPendingLevel != null; } }
		/// Loopback server: reachable unless the host says otherwise.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// At the end of this frame: destroys every object not kept by DontDestroyOnLoad, then the host's scene builder builds the level.
		public static void LoadLevel(string name) { sPendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name) { sPendingLevel = name; return new AsyncOperation(); }
		public static void Quit() { Engine.Quit(); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
