// Stand-in for UnityEngine.Shader (Unity engine, not available here): a named shader; Find returns one shader object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s) || s == null) s_Shaders[name] = s = new Shader(name);
			return s;
		}

		public int renderQueue { get { return 2000; } }
	}
}
