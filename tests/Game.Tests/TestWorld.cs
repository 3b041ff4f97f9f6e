using System;
using System.IO;
using UnityEngine;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for a test: a fresh engine and a new, empty data folder.
/// </summary>
public static class TestWorld
{
	public static string Begin()
	{
		EngineHost.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.SetDataPath(dir);
		return dir;
	}
}
