// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): key/value settings kept in a file under EngineHost.DataPath,
// written on every change and read on first use, so a new process sees them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				if (values != null && loadedFrom == file) return values;
				values = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else values[key] = v;
					}
				return values;
			}
		}
		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}
		internal static void Unload() { values = null; }
		static void Set(string key, object value) { Values[key] = value; Write(); }
		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		public static void DeleteAll() { Values.Clear(); Write(); }
		/// <summary>
		/// Each setter already rewrites the file, so this only writes the same contents again,
		/// unlike Unity, where changes stay in memory until Save or quit writes them to disk.
		/// </summary>
		public static void Save() { Write(); }
	}
}
