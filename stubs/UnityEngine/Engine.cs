// Part of the engine stand-in (Unity's player loop): the scene's objects, the life cycle messages, coroutines,
// Invoke, end-of-frame Destroy and LoadLevel, run one frame at a time by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();      // objects of the scene (not assets)
		internal static readonly List<Object> sPendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> sDelayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		internal static readonly List<Exception> sExceptions = new List<Exception>();
		internal static bool sQuitRequested, sQuitDone;

		class InvokeEntry { public MonoBehaviour target; public string method; public float due; public float repeat; }

		// ================= frame =================
		internal static void Step()
		{
			Time.Advance();
			for (int i = sDelayedDestroy.Count - 1; i >= 0; i--)
				if (Time.time >= sDelayedDestroy[i].Value) { Object.Destroy(sDelayedDestroy[i].Key); sDelayedDestroy.RemoveAt(i); }

			var all = Behaviours();
			foreach (var mb in all)
				if (Runs(mb) && !mb.m_Started)
				{
					mb.m_Started = true;
					var r = Call(mb, "Start");
					if (r is IEnumerator && Runs(mb)) StartCoroutine(mb, (IEnumerator)r, "Start");
				}
			// Called exactly once per frame here, unlike Unity, which calls FixedUpdate zero or
			// more times per frame to keep a fixed time step.
			Each(all, "FixedUpdate");
			Each(all, "Update");
			RunInvokes();
			RunCoroutines(false);
			Each(all, "LateUpdate");
			// Called once per frame here, unlike Unity, which calls OnGUI once for each GUI event,
			// usually several times a frame.
			Each(all, "OnGUI");
			RunCoroutines(true);
			Input.EndFrame();
			FlushDestroy();
			if (Application.sPendingLevel != null)
			{
				string level = Application.sPendingLevel;
				Application.sPendingLevel = null;
				LoadLevelNow(level);
			}
			if (sQuitRequested && !sQuitDone) QuitNow();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in sObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
				{
					var mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed) list.Add(mb);
				}
			}
			return list;
		}
		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy; }
		static void Each(List<MonoBehaviour> all, string message)
		{
			foreach (var mb in all)
				if (mb.m_Started && Runs(mb)) Call(mb, message);
		}

		internal static void FlushDestroy()
		{
			while (sPendingDestroy.Count > 0)
			{
				var list = sPendingDestroy.ToArray();
				sPendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		internal static void LoadLevelNow(string level)
		{
			foreach (var go in sObjects.ToArray())
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && !go.m_DontDestroyOnLoad) DestroyNow(go);
			Application.sLoadedLevelName = level;
			Time.sLevelLoadTime = Time.time;
			// The scene comes from the registered builder callback here, unlike Unity, which loads
			// the level's saved objects; with no builder the old roots are still destroyed, and
			// only objects kept by DontDestroyOnLoad remain.
			if (Application.sSceneBuilder != null) Application.sSceneBuilder(level);
			else Debug.LogError("LoadLevel: no scene builder registered for '" + level + "'");
		}

		internal static void Quit() { sQuitRequested = true; }
		static void QuitNow()
		{
			sQuitDone = true;
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		internal static void SendToAll(string message, object value)
		{
			foreach (var mb in Behaviours()) CallMethod(mb, message, value, value != null);
		}

		// ================= life cycle =================
		/// A component's object became active in the hierarchy (or the component was added to an active object).
		internal static void Activate(Component c)
		{
			var anim = c as Animation;
			if (anim != null) { anim.AutoPlay(); return; }
			var mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnabled = true;
				Call(mb, "OnEnable");
			}
		}
		static void Deactivate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb, co => true);
			if (mb.m_OnEnabled)
			{
				mb.m_OnEnabled = false;
				Call(mb, "OnDisable");
			}
		}

		/// activeInHierarchy of go may have changed (SetActive, SetParent): Awake/OnEnable or OnDisable down its tree.
		internal static void ActivationChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after) return;
			ActivateTree(go, after, true);
		}
		internal static void ActivateTree(GameObject go, bool on, bool isRoot)
		{
			if (!isRoot && !go.m_ActiveSelf) return;
			foreach (var c in go.m_Components.ToArray())
			{
				if (on && !go.activeInHierarchy) return;
				if (on) Activate(c); else Deactivate(c);
			}
			foreach (var child in go.transform.m_Children.ToArray())
				ActivateTree(child.gameObject, on, false);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b is Animation && b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) ((Animation)b).AutoPlay();
			var mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
			else if (!mb.m_Enabled && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static void DestroyLater(Object o, float time) { sDelayedDestroy.Add(new KeyValuePair<Object, float>(o, time)); }

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) ActivateTree(go, false, true);
				var t = go.transform;
				foreach (var child in t.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
				t.m_Destroyed = true;
				sObjects.Remove(go);
				return;
			}
			var comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { if (!comp.m_GameObject.m_Destroyed) Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				DestroyComponent(comp);
				comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			o.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is Transform || c.m_Destroyed) return;
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_GameObject.activeInHierarchy) Deactivate(mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}
		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var c in go.transform.m_Children) AddSubtree(c.gameObject, list);
		}

		// ================= messages by reflection =================
		static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> sNoArg = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// Methods named `name` of the class and its bases (private ones too, as Unity finds them), most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] r;
			if (sMethods.TryGetValue(key, out r)) return r;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			r = list.ToArray();
			sMethods[key] = r;
			return r;
		}

		/// The method to call for a message with (or without) a value; null when the object has none.
		static MethodInfo Pick(Type type, string name, object value, bool withValue)
		{
			MethodInfo noArg = null, withArg = null;
			if (!withValue)
			{
				if (sNoArg.TryGetValue((type, name), out noArg)) return noArg;
				foreach (var m in Methods(type, name))
					if (m.GetParameters().Length == 0) { noArg = m; break; }
				sNoArg[(type, name)] = noArg;
				return noArg;
			}
			foreach (var m in Methods(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { if (noArg == null) noArg = m; }
				else if (withArg == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
					withArg = m;
			}
			if (value != null) return withArg ?? noArg;
			return noArg ?? withArg;
		}

		/// A life cycle message without argument; returns what the method returned.
		internal static object Call(object target, string name) { return CallMethod(target, name, null, false); }

		/// Calls target.name(value) or target.name(); exceptions are logged (as Unity does) and kept for the host.
		internal static object CallMethod(object target, string name, object value, bool withValue)
		{
			var m = Pick(target.GetType(), name, value, withValue);
			if (m == null) return null;
			return Invoke(m, target, m.GetParameters().Length == 0 ? null : new[] { value });
		}
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			return null;
		}
		internal static void Report(Exception e)
		{
			sExceptions.Add(e);
			Debug.LogException(e);
		}

		/// SendMessage to every MonoBehaviour of an active object (disabled ones too); false when none has the method.
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (var c in go.m_Components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				var m = Pick(mb.GetType(), name, value, true);
				if (m == null) continue;
				received = true;
				Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return received;
		}

		// ================= Invoke =================
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			sInvokes.Add(new InvokeEntry { target = mb, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			sInvokes.RemoveAll(e => e.target == mb && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return sInvokes.Exists(e => ReferenceEquals(e.target, mb) && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (var e in sInvokes.ToArray())
			{
				if (e.target.m_Destroyed) { sInvokes.Remove(e); continue; }
				if (Time.time < e.due || !sInvokes.Contains(e)) continue;
				if (e.repeat < 0f) sInvokes.Remove(e);
				else e.due += Math.Max(e.repeat, Time.deltaTime > 0f ? Time.deltaTime : Time.FrameSeconds);
				if (e.target.m_GameObject.activeInHierarchy) CallMethod(e.target, e.method, null, false);
			}
		}

		// ================= coroutines =================
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var co in sCoroutines.ToArray())
				if (ReferenceEquals(co.m_Owner, owner) && !co.m_Done && which(co)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			co.m_Stack.Clear();
			sCoroutines.Remove(co);
			// Unity resumes a coroutine that waits for this one at once
			foreach (var w in sCoroutines.ToArray())
				if (ReferenceEquals(w.m_WaitFor, co) && !w.m_Done) { w.m_WaitFor = null; Advance(w); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in sCoroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { Finish(co); continue; }
				if (co.m_EndOfFrame != endOfFrame) continue;
				if (endOfFrame) { co.m_EndOfFrame = false; Advance(co); continue; }
				if (co.m_WaitFor != null) { if (co.m_WaitFor.m_Done) { co.m_WaitFor = null; Advance(co); } continue; }
				if (Time.frameCount < co.m_ResumeFrame) continue;
				if (co.m_ResumeTime >= 0f && Time.time < co.m_ResumeTime) continue;
				if (co.m_Custom != null && co.m_Custom.keepWaiting) continue;
				Advance(co);
			}
		}

		/// Runs the coroutine to its next wait.
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				var top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (co.m_Done) return;   // stopped from inside
				if (!moved) { co.m_Stack.Pop(); continue; }
				// Unity resumes waiting coroutines in the order they yielded
				if (Wait(co, top.Current)) { sCoroutines.Remove(co); sCoroutines.Add(co); return; }
			}
		}

		/// Sets what the coroutine waits for; false when it goes on at once.
		static bool Wait(Coroutine co, object y)
		{
			co.m_ResumeFrame = Time.frameCount + 1;
			co.m_ResumeTime = -1f;
			co.m_EndOfFrame = false;
			co.m_WaitFor = null;
			co.m_Custom = null;
			if (y == null) return true;
			var ws = y as WaitForSeconds;
			if (ws != null) { co.m_ResumeTime = Time.time + ws.m_Seconds; return true; }
			if (y is WaitForEndOfFrame) { co.m_EndOfFrame = true; return true; }
			var other = y as Coroutine;
			if (other != null) { if (!other.m_Done) co.m_WaitFor = other; return true; }
			var custom = y as CustomYieldInstruction;
			if (custom != null) { co.m_Custom = custom; return custom.keepWaiting; }
			var e = y as IEnumerator;
			if (e != null) { co.m_Stack.Push(e); return false; }
			return true;   // anything else (AsyncOperation, ...): the next frame
		}

		// ================= reset =================
		internal static void Reset()
		{
			foreach (var go in sObjects.ToArray())
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
			foreach (var go in sObjects.ToArray()) DestroyNow(go);
			sObjects.Clear();
			sPendingDestroy.Clear();
			sDelayedDestroy.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sExceptions.Clear();
			sQuitRequested = sQuitDone = false;
		}
	}
}
