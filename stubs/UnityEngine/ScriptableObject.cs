// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available here): a data object outside the scene; CreateInstance calls Awake/OnEnable.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className) { return CreateInstance(EngineHost.FindType(className)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.SendLifecycle(so, "Awake");
			EngineHost.SendLifecycle(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
