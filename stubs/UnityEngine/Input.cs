// Stand-in for Unity's Input: touches, mouse, keys and buttons as the host part sets them; nothing pressed otherwise.
// As the phone's screen, it takes no press or move outside the screen (0..Screen.width, 0..Screen.height).
// Host: SetTouches / TouchBegin / TouchMove / TouchEnd, SetMousePosition / SetMouseButton / Click, SetKey, SetButton.
// The engine's frame loop calls EndFrame after each frame: Down/Up flags last one frame, touch phases move on
// (Began and Moved become Stationary, Ended and Canceled touches are gone).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly List<Touch> sTouches = new List<Touch>();
		static Vector3 sMouse;
		static readonly bool[] sMouseHeld = new bool[3], sMouseDown = new bool[3], sMouseUp = new bool[3];
		static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sKeysDown = new HashSet<KeyCode>();
		static readonly HashSet<string> sButtons = new HashSet<string>(), sButtonsUp = new HashSet<string>();

		// ---- what the game reads ----
		public static int touchCount { get { return sTouches.Count; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		public static Touch[] touches { get { return sTouches.ToArray(); } }

		public static Vector3 mousePosition { get { return sMouse; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && sMouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && sMouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && sMouseUp[button]; }

		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }

		/// A virtual button: set by name, and "Fire1".."Fire3" also follow mouse buttons 0..2 (as Unity's default input set).
		public static bool GetButton(string name) { return sButtons.Contains(name) || GetMouseButton(FireButton(name)); }
		public static bool GetButtonUp(string name) { return sButtonsUp.Contains(name) || GetMouseButtonUp(FireButton(name)); }

		static int FireButton(string name) { return name == "Fire1" ? 0 : name == "Fire2" ? 1 : name == "Fire3" ? 2 : -1; }
		/// Unity's key names: "space", "escape", "a", ... (the KeyCode name in lower case).
		static KeyCode Key(string name)
		{
			foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode)))
				if (k.ToString().ToLowerInvariant() == name) return k;
			throw new System.ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- the host's side ----
		/// The touches of the coming frame, as given.
		public static void SetTouches(params Touch[] touches) { sTouches.Clear(); sTouches.AddRange(touches); }
		/// A finger goes down (phase Began).
		public static void TouchBegin(int fingerId, Vector2 position) { if (OnScreen(position)) Put(new Touch(fingerId, position, TouchPhase.Began)); }
		/// A finger that is down moves (phase Moved, deltaPosition from where it was).
		public static void TouchMove(int fingerId, Vector2 position) { if (OnScreen(position)) Put(new Touch(fingerId, position, TouchPhase.Moved)); }
		/// A finger lifts (phase Ended, at its last position unless given).
		public static void TouchEnd(int fingerId) { int i = Find(fingerId); if (i >= 0) Put(new Touch(fingerId, sTouches[i].position, TouchPhase.Ended)); }
		public static void TouchEnd(int fingerId, Vector2 position) { Put(new Touch(fingerId, position, TouchPhase.Ended)); }

		/// The phone's screen reports no touch outside itself.
		static bool OnScreen(Vector2 p) { return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height; }

		static int Find(int fingerId) { return sTouches.FindIndex(t => t.fingerId == fingerId); }
		static void Put(Touch t)
		{
			int i = Find(t.fingerId);
			if (i < 0) { sTouches.Add(t); return; }
			t.deltaPosition = t.position - sTouches[i].position;
			t.tapCount = sTouches[i].tapCount;
			sTouches[i] = t;
		}

		public static void SetMousePosition(Vector3 position) { if (OnScreen(position)) sMouse = position; }
		/// Presses or releases a mouse button (0 left, 1 right, 2 middle); a change sets Down or Up for one frame.
		public static void SetMouseButton(int button, bool held)
		{
			if (sMouseHeld[button] == held) return;
			sMouseHeld[button] = held;
			if (held) sMouseDown[button] = true; else sMouseUp[button] = true;
		}
		/// A press outside the screen is not taken; a finger that is down stays where it left the screen.
		public static void SetMouse(Vector3 position, bool leftHeld)
		{
			if (leftHeld && !sMouseHeld[0] && !OnScreen(position)) return;
			SetMousePosition(position);
			SetMouseButton(0, leftHeld);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) { if (sKeys.Add(key)) sKeysDown.Add(key); }
			else sKeys.Remove(key);
		}
		public static void SetButton(string name, bool held)
		{
			if (held) sButtons.Add(name);
			else if (sButtons.Remove(name)) sButtonsUp.Add(name);
		}

		/// Nothing pressed, no touches.
		public static void Clear()
		{
			sTouches.Clear(); sMouse = Vector3.zero;
			for (int i = 0; i < 3; i++) sMouseHeld[i] = sMouseDown[i] = sMouseUp[i] = false;
			sKeys.Clear(); sKeysDown.Clear(); sButtons.Clear(); sButtonsUp.Clear();
		}

		/// Called by the frame loop at the end of each frame.
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) sMouseDown[i] = sMouseUp[i] = false;
			sKeysDown.Clear(); sButtonsUp.Clear();
			for (int i = sTouches.Count - 1; i >= 0; i--)
			{
				var t = sTouches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { sTouches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				sTouches[i] = t;
			}
		}
	}
}
