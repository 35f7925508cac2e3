// Stand-in for UnityEngine.Resources (Unity engine, not available here): the project's Resources folder is not here, so Load hands out
// blank placeholder assets named after the path's last segment (a GameObject template, or an empty instance of the asked-for asset type);
// a text resource that the host gives as a file (Resources/<path>.txt beside the program) loads as its TextAsset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			// Load(path) and Load(path, typeof(GameObject)) hand out the same prefab
			string key = (type == typeof(Object) ? typeof(GameObject) : type).FullName + "|" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null) return found;
			// A text resource that is there (Resources/<path>.txt beside the program) loads as a TextAsset.
			string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if ((type == typeof(Object) || type == typeof(TextAsset)) && System.IO.File.Exists(file))
				found = new TextAsset(System.IO.File.ReadAllText(file)) { name = path.Substring(path.LastIndexOf('/') + 1) };
			else found = MakeAsset(path.Substring(path.LastIndexOf('/') + 1), type);
			if (found != null) cache[key] = found;
			return found;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }

		// A blank asset of the asked-for kind: a placeholder GameObject template (inactive, outside the scene) for GameObjects and components.
		internal static Object MakeAsset(string name, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject template = new GameObject(name);
				template.placeholder = true;
				template.isAsset = true;
				string best = null;
				foreach (string prefix in EngineHost.assetSetups.Keys)
					if (name.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length)) best = prefix;
				if (best != null) EngineHost.assetSetups[best](template);
				return type.IsAssignableFrom(typeof(GameObject)) ? (Object)template : template.GetComponent(type);
			}
			if (type.IsAbstract) type = type.IsAssignableFrom(typeof(Texture2D)) ? typeof(Texture2D) : null;
			if (type == null || !typeof(Object).IsAssignableFrom(type)) return null;
			Object asset = Blank(type);
			if (asset != null) asset.name = name;
			return asset;
		}
		// An empty instance through the type's smallest constructor, with default arguments.
		static Object Blank(Type type)
		{
			ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Array.Sort(ctors, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
			foreach (ConstructorInfo ctor in ctors)
			{
				ParameterInfo[] ps = ctor.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
				try { return (Object)ctor.Invoke(args); }
				catch (TargetInvocationException) { }
			}
			return null;
		}
		internal static void ClearCache() { cache.Clear(); }
	}
}
