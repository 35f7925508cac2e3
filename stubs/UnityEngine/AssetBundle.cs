// Stand-in for UnityEngine.AssetBundle (Unity engine, not available here): bundle contents are not here, so its assets are blank placeholders named as asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		Object main;

		internal AssetBundle(string name) { this.name = name; }

		public Object mainAsset { get { if (main == null) main = Resources.MakeAsset(name, typeof(GameObject)); return main; } }
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			string key = type.FullName + "|" + name;
			Object found;
			if (loaded.TryGetValue(key, out found) && found != null) return found;
			found = Resources.MakeAsset(name, type);
			if (found != null) loaded[key] = found;
			return found;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values) DestroyImmediate(o);
				if (main != null) DestroyImmediate(main);
			}
			loaded.Clear();
			main = null;
			destroyed = true;
		}
	}
}
