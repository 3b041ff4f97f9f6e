// Stand-in for Unity's ScriptableObject: a data asset (read from JSON by Resources.Load).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMethod(so, "Awake", null, false);
			Engine.CallMethod(so, "OnEnable", null, false);
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			var t = TypeFinder.Find(className);
			return t == null ? null : CreateInstance(t);
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
