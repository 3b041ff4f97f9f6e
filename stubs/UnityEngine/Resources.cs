// Stand-in for Unity's Resources: loads text files, ScriptableObject tables (JSON) and prefabs (JSON views)
// from a folder (EngineHost.SetResourcesPath; by default "Resources" beside the program, where src/Game.csproj
// copies src/Resources/**).
//
// A path is given without extension, as in Unity; the file is path + ".json", ".txt", ".bytes", ... (the first found).
// What a file is loaded as:
//   - Load<TextAsset> (or Load(path, typeof(TextAsset))): any file, as a TextAsset (text, bytes).
//   - Load<T> of a ScriptableObject class: path.json is a JSON object of the class's fields, read as JsonUtility would
//     (public and [SerializeField] fields; arrays, List<T>, nested [Serializable] classes, enums by name or number,
//     vectors/colours as [x,y,z(,w)]; an object reference is a Resources path string).
//   - Load<GameObject> (or of a component class: that component of the root) reads a VIEW (below).
//   - Load(path) without a type: a .json file whose root has "components" or "children" is a view; one whose root has
//     "$type": "ClassName" is that ScriptableObject (the other members are its fields); any other file is a TextAsset.
//   - Anything else (textures, sounds, materials: no art here) and missing files: null.
// Loaded assets are cached (the same object on each Load) until UnloadAsset or EngineHost.Reset.
//
// VIEW format (a prefab: a small JSON object tree):
//   {
//     "name": "DialogX",                 object name (default: the file name)
//     "active": true,                    activeSelf (default true)
//     "tag": "UIObject",                 default "Untagged"
//     "layer": 5 or "Nyanko UI",         number or layer name (LayerMask.NameToLayer)
//     "position": [x, y, z],             local position (default 0,0,0)
//     "rotation": [x, y, z],             local Euler angles (default 0,0,0)
//     "scale": [x, y, z],                local scale (default 1,1,1)
//     "components": [
//       { "type": "ClassName",           class by short or full name, in any loaded assembly
//         "enabled": true,               for Behaviours (default true)
//         "fields": { "m_Field": value } serialized fields (public or [SerializeField]); on the stand-in's own
//       }                                components also public properties (e.g. TextMesh "text")
//     ],
//     "children": [ { same shape }, ... ]
//   }
//   Field values: numbers, strings, bools, arrays, objects (serializable classes), [x,y,z] for vectors; enum by name
//   or number. A reference to an object of the same view is a string starting with '#': "#" is the root,
//   "#Panel/Button" the object at that path under the root, "#Panel/Button:ButtonManager" that component of it;
//   without ":Type" a component-typed field takes the component of its type on that object. Any other string in an
//   object-typed field is a Resources path, loaded as the field's type.
// The loaded prefab stays an asset: not in the scene, inactive, no Awake; Instantiate(prefab) makes the live copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static string sRoot;
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		static readonly string[] sExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };

		internal static string Root { get { return sRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var type = systemTypeInstance ?? typeof(Object);
			// one asset per path (a TextAsset of the same file apart), as Unity returns the same object each time
			string key = type == typeof(TextAsset) ? path + "|text" : path;
			Object cached;
			if (sCache.TryGetValue(key, out cached) && cached)
			{
				if (type.IsInstanceOfType(cached)) return cached;
				if (cached is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)cached).GetComponent(type);
			}
			Object r = null;
			try { r = LoadFile(path, type); }
			catch (Exception e) { Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message); }
			if (r is Component) r = ((Component)r).gameObject;
			if (r != null) sCache[key] = r;
			if (r is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)r).GetComponent(type);
			return r;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(sCache))
				if (ReferenceEquals(kv.Value, assetToUnload)) sCache.Remove(kv.Key);
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void ClearCache() { sCache.Clear(); }

		static string FindFile(string path, Type type)
		{
			string basePath = Path.Combine(Root, path.Replace('\\', '/'));
			foreach (var ext in sExtensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			if (type == typeof(TextAsset))
			{
				var dir = Path.GetDirectoryName(basePath);
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir, Path.GetFileName(basePath) + ".*")) return f;
			}
			return null;
		}

		static Object LoadFile(string path, Type type)
		{
			string file = FindFile(path, type);
			if (file == null) return null;
			string shortName = Path.GetFileName(path);
			if (type == typeof(TextAsset)) return Text(file, shortName);
			bool json = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return json ? ReadScriptable(file, type, shortName) : null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (!json) return null;
				return ReadView(file, shortName);
			}
			if (type != typeof(Object)) return null;
			if (!json) return Text(file, shortName);
			using (var doc = JsonDocument.Parse(File.ReadAllText(file), Options))
			{
				var root = doc.RootElement;
				if (root.ValueKind == JsonValueKind.Object)
				{
					if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _)) return ReadView(file, shortName);
					JsonElement typeName;
					if (root.TryGetProperty("$type", out typeName))
					{
						var t = TypeFinder.Find(typeName.GetString(), typeof(ScriptableObject));
						if (t == null) throw new Exception("no ScriptableObject class '" + typeName.GetString() + "'");
						return ReadScriptable(file, t, shortName);
					}
				}
			}
			return Text(file, shortName);
		}

		static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		static TextAsset Text(string file, string name)
		{
			var t = new TextAsset();
			t.m_Bytes = File.ReadAllBytes(file);
			t.name = name;
			return t;
		}

		static Object ReadScriptable(string file, Type type, string name)
		{
			using (var doc = JsonDocument.Parse(File.ReadAllText(file), Options))
			{
				var root = doc.RootElement;
				JsonElement typeName;
				if (root.TryGetProperty("$type", out typeName))
				{
					var t = TypeFinder.Find(typeName.GetString(), type);
					if (t != null) type = t;
				}
				var so = (ScriptableObject)Cloner.NewInstance(type);
				so.name = name;
				Cloner.FillNulls(so, type);
				JsonFields.Fill(so, root, null, Path.GetFileName(file));
				Engine.CallMethod(so, "OnEnable", null, false);
				return so;
			}
		}

		// ---- views ----
		static GameObject ReadView(string file, string name)
		{
			using (var doc = JsonDocument.Parse(File.ReadAllText(file), Options))
			{
				var pending = new List<KeyValuePair<Component, JsonElement>>();
				var root = BuildNode(doc.RootElement, null, name, pending);
				JsonFields.RefResolver refs = (s, wanted) => Resolve(root, s, wanted);
				foreach (var p in pending)
					JsonFields.Fill(p.Key, p.Value, refs, Path.GetFileName(file) + ":" + p.Key.GetType().Name);
				return root;
			}
		}

		static GameObject BuildNode(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending)
		{
			JsonElement v;
			var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
			if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
			var t = go.transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)JsonFields.Read(v, typeof(Vector3), null, "position");
			if (e.TryGetProperty("rotation", out v)) t.localRotation = Quaternion.Euler((Vector3)JsonFields.Read(v, typeof(Vector3), null, "rotation"));
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)JsonFields.Read(v, typeof(Vector3), null, "scale");
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			if (e.TryGetProperty("components", out v))
				foreach (var c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					var type = TypeFinder.Find(typeName, typeof(Component));
					if (type == null) throw new Exception("no component class '" + typeName + "'");
					var comp = go.AddComponent(type);
					JsonElement x;
					if (comp is Behaviour && c.TryGetProperty("enabled", out x)) ((Behaviour)comp).m_Enabled = x.GetBoolean();
					if (c.TryGetProperty("fields", out x)) pending.Add(new KeyValuePair<Component, JsonElement>(comp, x.Clone()));
				}
			if (e.TryGetProperty("children", out v))
				foreach (var c in v.EnumerateArray()) BuildNode(c, t, "GameObject", pending);
			return go;
		}

		static Object Resolve(GameObject root, string s, Type wanted)
		{
			if (!s.StartsWith("#")) return null;
			string path = s.Substring(1), typeName = null;
			int colon = path.LastIndexOf(':');
			if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
			var t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null) throw new Exception("view reference '" + s + "': no object at that path");
			if (typeName != null)
			{
				var ct = TypeFinder.Find(typeName, typeof(Component));
				var c = ct == null ? null : t.gameObject.GetComponent(ct);
				if (c == null) throw new Exception("view reference '" + s + "': no component " + typeName);
				return c;
			}
			if (wanted.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
			if (typeof(Component).IsAssignableFrom(wanted))
			{
				var c = t.gameObject.GetComponent(wanted);
				if (c == null) throw new Exception("view reference '" + s + "': no " + wanted.Name + " on that object");
				return c;
			}
			return t.gameObject;
		}
	}
}
