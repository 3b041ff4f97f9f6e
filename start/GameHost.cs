// The host's part of the game, as Unity's player did it: a fresh engine on a data folder, the server the game
// talks to, and the scenes. A scene's root objects are views in src/Resources/Scene/ built with the real
// classes; the few links between roots are set here, then the roots wake (Awake) in the listed order.
// Used by the start program and by the tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public static class GameHost
{
	/// The root views (under src/Resources/Scene/) of each level that Application.LoadLevel is called with, in the
	/// order they wake. "Island" is the field and HUD without the opening (moving between islands).
	static readonly Dictionary<string, string[]> sScenes = new Dictionary<string, string[]>
	{
		{ "Boot", new[] { "Boot/Boot", "Boot/Controllers", "Boot/GameCamera", "Boot/UI", "Boot/BackGround", "Boot/Game" } },
		{ "Island", new[] { "Boot/Controllers", "Boot/GameCamera", "Boot/UI", "Boot/BackGround", "Boot/Game" } },
		{ "CacheClear", new[] { "CacheClear/CacheClear" } },
	};

	/// The server the game talks to, and the stand-in when it is hosted here.
	public static string ServerUrl { get; private set; }
	public static GameServer.GameServerHost Server { get; private set; }

	/// The setting that makes this a debug build ("1": Property.debugMenu, the debug menu and its clock); off otherwise.
	public const string DEBUG_MENU_VARIABLE = "GAME_DEBUG_MENU";

	const double FrameSeconds = 1.0 / 30;
	static readonly Stopwatch sClock = Stopwatch.StartNew();
	static double sNextFrame;

	/// A fresh engine on the data folder, with the scenes registered, and the game pointed at its server: the
	/// given URL, else the GAME_SERVER_URL setting, else the server stand-in hosted here on a free loopback port;
	/// a debug build when GAME_DEBUG_MENU is "1". Load "Boot" to start the game.
	public static void Begin(string dataPath, string serverUrl = null)
	{
		End();
		EngineHost.Reset();
		EngineHost.SetDataPath(dataPath);
		EngineHost.RegisterSceneBuilder(BuildScene);
		Property.debugMenu = Environment.GetEnvironmentVariable(DEBUG_MENU_VARIABLE) == "1";
		ServerUrl = serverUrl ?? Environment.GetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE);
		if (string.IsNullOrEmpty(ServerUrl))
		{
			Server = new GameServer.GameServerHost();
			Server.Start();
			ServerUrl = Server.Url;
		}
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, ServerUrl);
	}

	/// Stops the server stand-in hosted by Begin, if any (and drops its address from the setting).
	public static void End()
	{
		if (Server == null) return;
		Server.Dispose();
		Server = null;
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, null);
	}

	public static void BuildScene(string level)
	{
		string[] views;
		if (!sScenes.TryGetValue(level, out views))
		{
			Debug.LogError("LoadLevel: no scene '" + level + "'");
			return;
		}
		var roots = new List<GameObject>();
		foreach (string view in views) roots.Add(Root("Scene/" + view));
		var byName = new Dictionary<string, GameObject>();
		foreach (GameObject root in roots) byName[root.name] = root;
		if (byName.ContainsKey("Game")) LinkIsland(byName);
		foreach (GameObject root in roots) root.SetActive(true);
	}

	/// A root object from its view, asleep until the whole scene is there.
	static GameObject Root(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null) throw new InvalidOperationException("no view " + path + " in the Resources folder");
		prefab.SetActive(false);
		GameObject root = Object.Instantiate(prefab);
		root.name = prefab.name;
		return root;
	}

	/// Frames as the phone runs them: one each 1/30 s of real time (the engine's frame time), so the server's
	/// answers take the game time they take on a phone.
	public static void Step()
	{
		double now = sClock.Elapsed.TotalSeconds;
		if (sNextFrame > now) Thread.Sleep(TimeSpan.FromSeconds(sNextFrame - now));
		sNextFrame = Math.Max(sNextFrame, now) + FrameSeconds;
		EngineHost.Step();
	}
	/// Frames until Application.Quit or n frames.
	public static void RunFrames(int n)
	{
		for (int i = 0; i < n && !EngineHost.IsQuit; i++) Step();
	}

	/// Frames until cond() holds (checked before each frame), Quit or maxFrames; true when cond held or it quit.
	public static bool RunUntil(Func<bool> cond, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !EngineHost.IsQuit && !cond(); i++) Step();
		return EngineHost.IsQuit || cond();
	}

	/// A finger tap on an object, as the phone delivers it: down one frame, up the next, inside the screen where the
	/// UI camera (the title's camera while there is none) shows the object; off the screen, the press takes nothing.
	public static void Tap(GameObject target)
	{
		Camera camera = UICamera.Get() != null ? UICamera.Get() : TitleCamera.Get();
		Vector3 point = camera.WorldToScreenPoint(target.transform.position);
		Input.SetMouse(point, true);
		Step();
		Input.SetMouse(point, false);
		Step();
	}

	/// Runs until the title has played its opening animation (its buttons take taps from then on); false when
	/// that does not happen within maxFrames.
	public static bool RunUntilTitleOpen(int maxFrames)
	{
		GameObject start = GameObject.Find("Title/Start");
		if (start == null) return false;
		Animation opening = start.GetComponent<Animation>();
		int end = Time.frameCount + maxFrames;
		if (!RunUntil(() => opening.IsPlaying("OpenUI"), maxFrames) || EngineHost.IsQuit) return false;
		if (!RunUntil(() => !opening.IsPlaying("OpenUI"), end - Time.frameCount)) return false;
		Step();
		return !EngineHost.IsQuit;
	}

	/// What the island's roots link between them: the cameras, the UI root, the bridge and staircase.
	static void LinkIsland(Dictionary<string, GameObject> roots)
	{
		Camera gameCamera = roots["GameCamera"].GetComponent<Camera>();
		GameController game = roots["Game"].GetComponent<GameController>();
		TouchController touch = roots["Game"].GetComponent<TouchController>();
		game.m_MainCamera = gameCamera;
		game.m_UI = roots["UI"];
		touch.m_GameCamera = gameCamera;
		touch.m_TouchAssistCamera = roots["GameCamera"].transform.Find("TouchAssistCamera").GetComponent<Camera>();
		touch.m_UICamera = roots["UI"].GetComponent<UIController>().m_UICamera;
		MapController map = roots["Game"].GetComponent<MapController>();
		Transform background = roots["BackGround"].transform;
		map.m_BrokenBridge = background.Find("BrokenBridgeBase").GetComponent<ExtendFieldManager>();
		map.m_CompleteBridge = background.Find("CompleteBridge").gameObject;
		map.m_BrokenStaircase = background.Find("BrokenStaircaseBase").GetComponent<ExtendFieldManager>();
		map.m_CompleteStaircase = background.Find("CompleteStaircase").gameObject;
	}
}
