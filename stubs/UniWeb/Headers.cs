// Stand-in for HTTP.Headers (UniWeb HTTP client, asset-store library): HTTP header names (case-insensitive) with their values.
using System;
using System.Collections.Generic;

namespace HTTP
{
	public class Headers
	{
		readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		readonly List<string> names = new List<string>();

		public List<string> Keys { get { return new List<string>(names); } }

		public void Add(string name, string value)
		{
			List<string> list;
			if (!values.TryGetValue(name, out list)) { values[name] = list = new List<string>(); names.Add(name); }
			list.Add(value);
		}

		// Replaces every value of the header.
		public void Set(string name, string value)
		{
			List<string> list;
			if (values.TryGetValue(name, out list)) list.Clear();
			Add(name, value);
		}

		// The first value of the header, or null.
		public string Get(string name)
		{
			List<string> list;
			return values.TryGetValue(name, out list) && list.Count > 0 ? list[0] : null;
		}

		internal IEnumerable<KeyValuePair<string, List<string>>> All()
		{
			foreach (string name in names) yield return new KeyValuePair<string, List<string>>(name, values[name]);
		}
	}
}
