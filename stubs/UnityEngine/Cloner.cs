// Part of the engine stand-in (Unity's serialization as Instantiate uses it): deep copy of an object tree and its
// components' fields, references to objects inside the tree remapped to the copies; also which fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly sEngine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcGo == null)
			{
				var copy = (Object)NewInstance(original.GetType());
				CopyFields(original, copy, original.GetType(), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneNode(srcGo, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			root.name = srcGo.name + "(Clone)";
			var st = srcGo.transform;
			root.transform.localPosition = position ?? st.position;
			root.transform.localRotation = rotation ?? st.rotation;
			if (root.activeInHierarchy) Engine.ActivateTree(root, true, true);
			return (Object)map[original];
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			var st = src.transform; var dt = dst.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
			map[src] = dst; map[st] = dt;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var dc = (Component)NewInstance(c.GetType());
				dc.m_GameObject = dst;
				var b = c as Behaviour;
				if (b != null) ((Behaviour)dc).m_Enabled = b.m_Enabled;
				dst.m_Components.Add(dc);
				map[c] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(c, dc));
			}
			foreach (var child in st.m_Children.ToArray())
				if (!child.m_Destroyed) CloneNode(child.gameObject, dt, map, pairs);
			return dst;
		}

		internal static object NewInstance(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// The classes whose own fields the stand-in handles itself.
		static bool IsBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(ValueType);
		}

		/// Unity's rule: public (or [SerializeField]) instance fields that are not [NonSerialized], readonly or const,
		/// of a type Unity serializes.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}
		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == sEngine && t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.GetName().Name.StartsWith("System");
		}
		static bool IsElementType(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
		}

		/// Copies the fields of src into dst: all fields for the stand-in's own classes, the serialized ones for others.
		internal static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (var t = type; t != null && !IsBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == sEngine;
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (!engine && !IsSerialized(f)) continue;
					f.SetValue(dst, engine ? CopyEngineValue(f.GetValue(src), map) : CopyValue(f.GetValue(src), f.FieldType, map, 0));
				}
			}
		}

		/// A serialized value copied as Unity's serializer would: objects of the tree remapped, others kept;
		/// arrays, lists and serializable classes copied (a null one becomes an empty/new one).
		static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(declared))
			{
				object m;
				if (v != null && map.TryGetValue(v, out m)) return m;
				return v;
			}
			if (v == null) return depth < 7 ? DefaultFor(declared, depth) : null;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
			if (t.IsArray)
			{
				var a = (Array)v;
				var et = declared.GetElementType();
				var r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
				return r;
			}
			if (v is IList && t.IsGenericType)
			{
				var et = t.GetGenericArguments()[0];
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) r.Add(CopyValue(e, et, map, depth + 1));
				return r;
			}
			if (t.IsValueType && t.Assembly == sEngine) return v;
			object done;
			// A plain serializable object met twice, in two fields or through a cycle, is copied
			// once here and every place that held it gets that same copy through map. Unity's
			// serializer writes such a class inline in each field, so after Unity's Instantiate
			// those fields no longer share one instance.
			if (!t.IsValueType && map.TryGetValue(v, out done)) return done;
			var copy = NewInstance(t);
			if (!t.IsValueType) map[v] = copy;
			for (var bt = t; bt != null && !IsBase(bt); bt = bt.BaseType)
				foreach (var f in bt.GetFields(Declared))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
			return copy;
		}

		/// What Unity's serializer leaves in a null serialized field: "" for a string, an empty array or list,
		/// a new instance of a serializable class; null for an object reference.
		internal static object DefaultFor(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(t) || !IsSerializableType(t) || t.IsValueType) return null;
			if (t.IsGenericType) return Activator.CreateInstance(t);
			if (depth >= 7) return null;
			var o = NewInstance(t);
			FillNulls(o, t, depth + 1);
			return o;
		}

		/// Fills the null serialized fields of a new object as Unity's serializer does.
		internal static void FillNulls(object o, Type type, int depth = 0)
		{
			for (var t = type; t != null && !IsBase(t); t = t.BaseType)
			{
				if (t.Assembly == sEngine) continue;
				foreach (var f in t.GetFields(Declared))
					if (IsSerialized(f) && f.GetValue(o) == null)
					{
						var d = DefaultFor(f.FieldType, depth);
						if (d != null) f.SetValue(o, d);
					}
			}
		}

		/// A field of the stand-in's own classes: object references remapped, arrays, lists, dictionaries and
		/// the stand-in's plain classes copied deep; anything else shared.
		static object CopyEngineValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || v is Delegate || v is Type) return v;
			if (t.IsValueType)
			{
				if (t.Assembly != sEngine) return v;
				var boxed = NewInstance(t);
				foreach (var f in t.GetFields(Declared)) f.SetValue(boxed, CopyEngineValue(f.GetValue(v), map));
				return boxed;
			}
			if (map.TryGetValue(v, out m)) return m;
			if (t.IsArray)
			{
				var a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = r;
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyEngineValue(a.GetValue(i), map), i);
				return r;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				if (v is IDictionary)
				{
					var d = (IDictionary)Activator.CreateInstance(t);
					map[v] = d;
					foreach (DictionaryEntry e in (IDictionary)v) d[CopyEngineValue(e.Key, map)] = CopyEngineValue(e.Value, map);
					return d;
				}
				var l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (var e in (IList)v) l.Add(CopyEngineValue(e, map));
				return l;
			}
			if (t.Assembly != sEngine) return v;
			var copy = NewInstance(t);
			map[v] = copy;
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(Declared))
					if (!f.IsStatic && !f.IsLiteral) f.SetValue(copy, CopyEngineValue(f.GetValue(v), map));
			return copy;
		}
	}
}
