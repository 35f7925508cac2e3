// Stand-in for UnityEngine.AssetBundle (Unity engine, not available here): bundle contents are not here, so its assets are blank placeholders named as asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		Object main;

		readonly string file;

		internal AssetBundle(string file) { this.file = file; name = System.IO.Path.GetFileNameWithoutExtension(file); }

		// The asset's kind follows its file extension, also when it sits before the bundle's own (a.wav.unity3d).
		static Type Kind(string file)
		{
			string f = file.ToLowerInvariant() + ".";
			Func<string, bool> has = exts => Array.Exists(exts.Split(' '), e => f.Contains(e + "."));
			return has(".wav .mp3 .ogg .aif") ? typeof(AudioClip) : has(".png .jpg .tga") ? typeof(Texture2D) : has(".txt .bytes") ? typeof(TextAsset) : typeof(GameObject);
		}

		public Object mainAsset { get { if (main == null) main = Resources.MakeAsset(name, Kind(file)); return main; } }
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return Load(name, Kind(name)); }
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
