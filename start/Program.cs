// The start: boots the game without Unity and prints its log.
//   dotnet run --project start -- [data folder] [frames] [server URL]
// data folder: where the game keeps its prefs, save and cache (default ./data). frames: how many frames to run,
// one each 1/30 s as on the phone (default 900: 30 s), unless Application.Quit ends it first. server URL: the
// game's server (default: the GAME_SERVER_URL setting, else the stand-in hosted here). The start taps Start on the
// title once it takes taps, as the player would; at the end the player quits the app. The exceptions the engine
// caught in the game's messages are summed up. Exit code 0 unless an exception escaped.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		int frames = args.Length > 1 ? int.Parse(args[1]) : 900;
		string server = args.Length > 2 ? args[2] : null;
		try
		{
			GameHost.Begin(dataPath, server);
			Console.WriteLine("start: data folder " + dataPath + ", server " + GameHost.ServerUrl);
			EngineHost.LoadLevel("Boot");
			// The player: taps Start on the title once it takes taps.
			if (GameHost.RunUntilTitleOpen(frames))
			{
				Console.WriteLine("start: tapping Start on the title");
				GameHost.Tap(GameObject.Find("Title/Start"));
			}
			GameHost.RunFrames(frames - Time.frameCount);
			if (!EngineHost.IsQuit)
			{
				Application.Quit();
				GameHost.Step();
			}
			Console.WriteLine("start: ended after " + Time.frameCount + " frames (" + Time.time.ToString("0.0") + " s)");
			PrintExceptions();
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("start: " + e);
			return 1;
		}
		finally
		{
			GameHost.End();
		}
	}

	/// The exceptions caught in the game's messages and coroutines, counted by type and throwing method.
	static void PrintExceptions()
	{
		var counts = new SortedDictionary<string, int>();
		foreach (Exception e in EngineHost.Exceptions)
		{
			string where = e.TargetSite == null ? "?" : e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name;
			string key = e.GetType().Name + " in " + where;
			int n;
			counts.TryGetValue(key, out n);
			counts[key] = n + 1;
		}
		Console.WriteLine("start: " + EngineHost.Exceptions.Count + " exceptions caught in game code" + (counts.Count > 0 ? ":" : ""));
		foreach (var kv in counts) Console.WriteLine("  " + kv.Value + " x " + kv.Key);
	}
}
