// Stand-in for ES2 (Easy Save 2, asset-store library): values saved under tags with ES2's "file?tag=name" paths, many tags per file.
// A relative file name is under Application.persistentDataPath. The file is JSON (tag -> value), not ES2's binary format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Each save reads the whole file, replaces one tag's value and rewrites it, and a load throws if
/// the file or tag is missing.
/// </summary>
public static class ES2
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static void Save<T>(T param, string identifier) { Save(param, identifier, null); }
	/// <summary>
	/// The settings are ignored in this stub, so encrypt has no effect, unlike Easy Save 2, which
	/// encrypts saved data when it is set.
	/// </summary>
	public static void Save<T>(T param, string identifier, ES2Settings settings)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		JsonObject all = Read(file) ?? new JsonObject();
		all[tag] = JsonSerializer.SerializeToNode(param, options);
		string dir = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		File.WriteAllText(file, all.ToJsonString());
	}

	public static T Load<T>(string identifier) { return Load<T>(identifier, null); }
	public static T Load<T>(string identifier, ES2Settings settings)
	{
		string file, tag;
		Split(identifier, out file, out tag);
		JsonObject all = Read(file);
		if (all == null) throw new FileNotFoundException("Easy Save 2: file does not exist: " + file, file);
		JsonNode node;
		if (!all.TryGetPropertyValue(tag, out node)) throw new Exception("Easy Save 2: tag \"" + tag + "\" does not exist in " + file);
		return node == null ? default(T) : node.Deserialize<T>(options);
	}

	public static List<T> LoadList<T>(string identifier, ES2Settings settings) { return Load<List<T>>(identifier, settings); }
	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier, ES2Settings settings) { return Load<Dictionary<TKey, TValue>>(identifier, settings); }
	public static T[] LoadArray<T>(string identifier, ES2Settings settings) { return Load<T[]>(identifier, settings); }

	// A path without a tag asks for the file; with a tag, for that tag in the file.
	public static bool Exists(string identifier) { return Exists(identifier, null); }
	public static bool Exists(string identifier, ES2Settings settings)
	{
		string file, tag;
		bool tagged = Split(identifier, out file, out tag);
		if (!tagged) return File.Exists(file);
		JsonObject all = Read(file);
		return all != null && all.ContainsKey(tag);
	}

	static bool Split(string identifier, out string file, out string tag)
	{
		tag = "";
		string path = identifier;
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			path = identifier.Substring(0, q);
			foreach (string part in identifier.Substring(q + 1).Split('&'))
				if (part.StartsWith("tag=", StringComparison.Ordinal)) tag = Uri.UnescapeDataString(part.Substring(4));
		}
		file = Path.IsPathRooted(path) ? path : Path.Combine(UnityEngine.Application.persistentDataPath, path);
		return q >= 0;
	}

	static JsonObject Read(string file)
	{
		return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null;
	}
}
