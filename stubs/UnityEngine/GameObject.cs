// Stand-in for Unity's GameObject: components, activation (with the life cycle), Find, tag, layer, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;            // a prefab loaded as an asset: not in the scene, no life cycle
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			m_IsAsset = asAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asAsset) Engine.sObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is accepted and compared here; Unity rejects a tag not defined in the
		/// project's tag list when it is assigned, compared or searched for.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer;
		public bool CompareTag(string t) { return tag == t; }

		/// Obsolete shortcut of Unity 4: GetComponent<Animation>().
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ---- activation ----
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
				var p = m_Transform.parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.ActivationChanged(this, before);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// RequireComponent attributes on the type are not honoured here, unlike Unity, which also
		/// adds the components they name.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			Cloner.FillNulls(c, type);
			m_Components.Add(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components)
				if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}
		/// By class name (short or full).
		public Component GetComponent(string type)
		{
			foreach (var c in m_Components)
				if (!IsNull(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return ToArray<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			var r = new List<Component>();
			foreach (var c in m_Components)
				if (!IsNull(c) && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var all = new List<Component>();
			if (includeInactive || RootActive()) Collect(this, type, includeInactive, all, true);
			return all.Count > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var all = new List<Component>();
			if (includeInactive || RootActive()) Collect(this, type, includeInactive, all, false);
			return all.ToArray();
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; !ReferenceEquals(t, null); t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent(type);
				if (!IsNull(c)) return c;
			}
			return null;
		}

		bool RootActive() { return m_IsAsset ? m_ActiveSelf : activeInHierarchy; }

		// Unity's rule: the object itself and children, depth first; inactive ones only when asked
		// (an asset's tree counts as active for this search).
		static bool Collect(GameObject go, Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !go.m_ActiveSelf) return false;
			foreach (var c in go.m_Components)
				if (!IsNull(c) && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return true; }
			foreach (var child in go.m_Transform.m_Children.ToArray())
				if (Collect(child.gameObject, type, includeInactive, into, firstOnly) && firstOnly) return true;
			return false;
		}

		static T[] ToArray<T>(Component[] cs)
		{
			var r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		// ---- Find ----
		/// An active object by name, or by path "a/b" ("/a/b" starts at a root object).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool fromRoot = name[0] == '/';
				string path = fromRoot ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (var go in Engine.sObjects.ToArray())
				{
					if (IsNull(go) || go.name != first || !go.activeInHierarchy) continue;
					if (fromRoot && !ReferenceEquals(go.m_Transform.parent, null)) continue;
					var t = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
					if (!IsNull(t) && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (var go in Engine.sObjects.ToArray())
				if (!IsNull(go) && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (var go in Engine.sObjects.ToArray())
				if (!IsNull(go) && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var r = new List<GameObject>();
			foreach (var go in Engine.sObjects.ToArray())
				if (!IsNull(go) && go.tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (var go in Engine.Subtree(this))
				if (Engine.Send(go, methodName, parameter)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}
}
