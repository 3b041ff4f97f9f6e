// Part of the engine stand-in (no Unity counterpart): finds a class by short or full name in the loaded assemblies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> sCache = new Dictionary<string, Type>();

		/// The class named `name` (short or full) that derives from baseType (or any type when baseType is null);
		/// a class of the game wins over one of the stand-in or the framework with the same short name.
		public static Type Find(string name, Type baseType = null)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string key = name + "|" + (baseType == null ? "" : baseType.FullName);
			Type found;
			lock (sCache) if (sCache.TryGetValue(key, out found)) return found;
			LoadReferences();
			Type best = null; int bestRank = int.MaxValue;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = asm.GetName().Name;
				bool framework = an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib";
				if (framework && baseType != null && baseType.Assembly == typeof(Object).Assembly) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types)
				{
					if (t == null || (t.Name != name && t.FullName != name && t.FullName.Replace('+', '.') != name)) continue;
					if (baseType != null && !baseType.IsAssignableFrom(t)) continue;
					int rank = asm == typeof(Object).Assembly ? 1 : framework ? 2 : 0;
					if (rank < bestRank) { best = t; bestRank = rank; }
				}
			}
			if (best != null) lock (sCache) sCache[key] = best;
			return best;
		}

		static bool sReferencesLoaded;
		/// The program's referenced assemblies (the game's) may not be loaded yet when a view names its classes.
		static void LoadReferences()
		{
			if (sReferencesLoaded) return;
			sReferencesLoaded = true;
			var entry = System.Reflection.Assembly.GetEntryAssembly();
			if (entry == null) return;
			foreach (var name in entry.GetReferencedAssemblies())
				try { System.Reflection.Assembly.Load(name); } catch (Exception) { }
		}
	}
}
