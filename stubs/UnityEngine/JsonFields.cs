// Part of the engine stand-in (Unity's serialized data, as JsonUtility reads it): fills an object's fields from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class JsonFields
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// Resolves a string given for an object reference ("#path" in a view); null when not a reference of the tree.
		internal delegate Object RefResolver(string text, Type wanted);

		/// Sets the members of `target` named in `obj`: serialized fields (public or [SerializeField]), else a public
		/// settable field or property (the stand-in's own components, e.g. TextMesh.text). Unknown names are reported.
		internal static void Fill(object target, JsonElement obj, RefResolver refs, string where)
		{
			var type = target.GetType();
			foreach (var p in obj.EnumerateObject())
			{
				if (p.Name.StartsWith("$")) continue;
				var f = FindField(type, p.Name);
				if (f != null) { f.SetValue(target, Read(p.Value, f.FieldType, refs, where + "." + p.Name)); continue; }
				var prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
				{
					prop.SetValue(target, Read(p.Value, prop.PropertyType, refs, where + "." + p.Name));
					continue;
				}
				Debug.LogWarning("JSON: " + type.Name + " has no field '" + p.Name + "' (" + where + ")");
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsStatic && !f.IsLiteral && (Cloner.IsSerialized(f) || f.IsPublic || t.Assembly == typeof(Object).Assembly)) return f;
			}
			return null;
		}

		/// A JSON value as the given type: numbers, strings, bools; enums by name or number; arrays and List<T>;
		/// objects for serializable classes and structs; [x,y,z(,w)] for vectors, colours and other plain structs;
		/// a string for an object reference ("#..." inside a view, else a Resources path loaded as that type).
		internal static object Read(JsonElement v, Type t, RefResolver refs, string where)
		{
			var nt = Nullable.GetUnderlyingType(t);
			if (nt != null) return v.ValueKind == JsonValueKind.Null ? null : Read(v, nt, refs, where);
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
			if (t.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, v.GetInt64());
				return Enum.Parse(t, v.GetString(), true);
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
				if (t == typeof(char)) return (char)v.GetInt32();
				return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.ValueKind == JsonValueKind.Object && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
				{
					// an asset written inline (an AnimationClip, a Material, a ScriptableObject ...); "$type" names a subclass
					JsonElement tn;
					var at = v.TryGetProperty("$type", out tn) ? TypeFinder.Find(tn.GetString(), t) ?? t : t;
					var asset = Cloner.NewInstance(at);
					Cloner.FillNulls(asset, at);
					Fill(asset, v, refs, where);
					return asset;
				}
				if (v.ValueKind != JsonValueKind.String) throw new FormatException("JSON: object reference must be a string (" + where + ")");
				var s = v.GetString();
				var r = refs == null ? null : refs(s, t);
				if (r != null || s.StartsWith("#")) return r;
				return Resources.Load(s, t);
			}
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (var e in v.EnumerateArray()) a.SetValue(Read(e, et, refs, where + "[" + i + "]"), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (var e in v.EnumerateArray()) l.Add(Read(e, et, refs, where + "[" + i++ + "]"));
				return l;
			}
			var o = Cloner.NewInstance(t);
			if (v.ValueKind == JsonValueKind.Array)
			{
				// plain struct as a list of its public fields in order (Vector3 [x,y,z], Color [r,g,b,a], ...)
				var fs = new List<FieldInfo>();
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) fs.Add(f);
				fs.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
				int i = 0;
				foreach (var e in v.EnumerateArray())
				{
					if (i >= fs.Count) break;
					fs[i].SetValue(o, Read(e, fs[i].FieldType, refs, where));
					i++;
				}
				if (t == typeof(Color) && i == 3) { var c = (Color)o; c.a = 1f; return c; }
				if (t == typeof(Quaternion) && i == 3) { var q = (Quaternion)o; return Quaternion.Euler(q.x, q.y, q.z); }
				return o;
			}
			if (v.ValueKind != JsonValueKind.Object) throw new FormatException("JSON: expected an object for " + t.Name + " (" + where + ")");
			Cloner.FillNulls(o, t);
			Fill(o, v, refs, where);
			return o;
		}
	}
}
