// Stand-in for PreviewLabs.PlayerPrefs (free Unity script: PlayerPrefs kept in a file): typed key/values held in memory, read from
// a file under Application.persistentDataPath on first use and written back by Flush.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "PreviewLabsPlayerPrefs.txt"); } }

		// Each value is kept as "<type letter>:<invariant text>".
		static Dictionary<string, string> Values
		{
			get
			{
				string file = FilePath;
				if (values == null || loadedFrom != file)
				{
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					loadedFrom = file;
				}
				return values;
			}
		}

		static void Set(string key, char type, string text) { Values[key] = type + ":" + text; }
		static string Get(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { string v = Get(key, 'i'); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : 0; }
		public static void SetLong(string key, long value) { Set(key, 'l', value.ToString(CultureInfo.InvariantCulture)); }
		public static long GetLong(string key) { string v = Get(key, 'l'); return v != null ? long.Parse(v, CultureInfo.InvariantCulture) : 0L; }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetBool(string key, bool value) { Set(key, 'b', value ? "1" : "0"); }
		public static bool GetBool(string key) { return GetBool(key, false); }
		public static bool GetBool(string key, bool defaultValue) { string v = Get(key, 'b'); return v != null ? v == "1" : defaultValue; }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static string GetString(string key) { return Get(key, 's') ?? ""; }

		// Writes every value to the file.
		public static void Flush()
		{
			string file = FilePath;
			File.WriteAllText(file, JsonSerializer.Serialize(Values));
		}
	}
}
