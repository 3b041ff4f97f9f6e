// Stand-in for Unity's PlayerPrefs: kept in PlayerPrefs.json in Application.persistentDataPath (written on Save and at Quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store sStore;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store S
		{
			get
			{
				if (sStore != null) return sStore;
				sStore = new Store();
				// An empty data path or a missing file leaves the prefs empty, and a file that
				// cannot be read or parsed logs an error and also starts them empty.
				try
				{
					if (Application.persistentDataPath.Length > 0 && File.Exists(FilePath))
						sStore = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
				}
				catch (Exception e) { Debug.LogError("PlayerPrefs: " + e.Message); }
				return sStore;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return S.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; }

		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); }
		public static void DeleteAll() { sStore = new Store(); }
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

		public static void Save()
		{
			// Nothing is written until a call has created the store, such as a read, a set or
			// DeleteAll.
			if (sStore == null) return;
			if (Application.persistentDataPath.Length == 0) { Debug.LogWarning("PlayerPrefs.Save: no data folder set"); return; }
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(sStore, new JsonSerializerOptions { WriteIndented = true }));
		}

		/// Forgets what is not saved (the next call reads the file again).
		internal static void ClearCache() { sStore = null; }
	}
}
