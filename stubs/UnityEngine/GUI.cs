// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutOption), which only the debug menu uses: nothing is
// drawn; a button reports a press only when the host queued one for its label (GUI.PressNext), a text field returns its
// text unless the host typed one (GUI.TypeNext), a selection grid its selection unless the host chose one (GUI.SelectNext).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<string> sPresses = new List<string>();
		static readonly Queue<string> sTexts = new Queue<string>();
		static readonly Queue<int> sSelections = new Queue<int>();

		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// Host: the next Button with this label (drawn by GUI or GUILayout) reports a press.
		public static void PressNext(string label) { sPresses.Add(label ?? ""); }
		/// Host: the next TextField returns this text.
		public static void TypeNext(string text) { sTexts.Enqueue(text); }
		/// Host: the next SelectionGrid returns this index.
		public static void SelectNext(int index) { sSelections.Enqueue(index); }

		internal static void Clear() { sPresses.Clear(); sTexts.Clear(); sSelections.Clear(); }
		internal static bool Pressed(string label)
		{
			int i = sPresses.IndexOf(label ?? "");
			if (i < 0) return false;
			sPresses.RemoveAt(i);
			return true;
		}
		internal static string Typed(string text) { return sTexts.Count > 0 ? sTexts.Dequeue() : text; }
		internal static int Selected(int selected) { return sSelections.Count > 0 ? sSelections.Dequeue() : selected; }

		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return Pressed(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Selected(selected); }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
	}

	public sealed class GUILayoutOption { }
}
