// Part of the engine stand-in (no Unity counterpart): the host's side, for the start program and the tests.
// Plain use:
//   EngineHost.Reset();                             destroy every object, time to 0, forget caches (prefs, resources), no input, Random from its start seed
//   EngineHost.SetDataPath(dir);                    Application.persistentDataPath = dir, temporaryCachePath = dir/cache
//   EngineHost.SetResourcesPath(dir);               where Resources.Load reads (default: "Resources" beside the program)
//   EngineHost.RegisterSceneBuilder(name => ...);   builds a level's root objects (Application.LoadLevel and LoadLevel)
//   EngineHost.LoadLevel("Boot");                   now: destroys what is not DontDestroyOnLoad, then builds the level
//   EngineHost.Step(); RunFrames(n); RunUntilQuit(max); RunUntil(cond, max)
//   EngineHost.SendApplicationPause(true)           OnApplicationPause(bool) to every active script (the phone's pause)
//   EngineHost.IsQuit                               Application.Quit was called
//   EngineHost.Exceptions                           exceptions thrown by the game's messages and coroutines (logged
//                                                   and swallowed, as Unity does), kept for tests to check
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Application.sLoadedLevelName = "";
			Application.sPendingLevel = null;
			Application.sSceneBuilder = null;
			PlayerPrefs.ClearCache();
			Resources.ClearCache();
			Input.Clear();
			GUI.Clear();
			Random.seed = 0;
		}

		public static void SetDataPath(string path)
		{
			Directory.CreateDirectory(path);
			Application.sPersistentDataPath = path;
			Application.sTemporaryCachePath = Path.Combine(path, "cache");
			Directory.CreateDirectory(Application.sTemporaryCachePath);
			PlayerPrefs.ClearCache();
		}

		public static void SetResourcesPath(string path) { Resources.sRoot = path; Resources.ClearCache(); }

		public static void RegisterSceneBuilder(Action<string> builder) { Application.sSceneBuilder = builder; }

		/// Loads a level at once (Application.LoadLevel waits for the end of the frame).
		public static void LoadLevel(string name) { Application.sPendingLevel = null; Engine.LoadLevelNow(name); }

		/// One frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, Destroy, LoadLevel.
		public static void Step() { Engine.Step(); }
		public static void RunFrames(int n) { for (int i = 0; i < n && !IsQuit; i++) Engine.Step(); }
		/// Runs until Application.Quit or maxFrames; true when it quit.
		public static bool RunUntilQuit(int maxFrames) { return RunUntil(() => false, maxFrames); }
		/// Runs frames until cond() holds (checked before each frame), Quit or maxFrames; true when cond held or it quit.
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (IsQuit || cond()) return true;
				Engine.Step();
			}
			return IsQuit || cond();
		}
		public static void SendApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

		public static bool IsQuit { get { return Engine.sQuitRequested; } }

		public static IList<Exception> Exceptions { get { return Engine.sExceptions; } }
	}
}
