// Stand-in for UnityEngine.Material (Unity engine, not available here): a shader and the property values set on it (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		sealed class Props
		{
			public Material owner;
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, Color> colors = new Dictionary<string, Color>();
			public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
			public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
			public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
			public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
			public Props CopyFor(Material m)
			{
				Props p = new Props { owner = m };
				p.floats = new Dictionary<string, float>(floats); p.colors = new Dictionary<string, Color>(colors);
				p.vectors = new Dictionary<string, Vector4>(vectors); p.textures = new Dictionary<string, Texture>(textures);
				p.offsets = new Dictionary<string, Vector2>(offsets); p.scales = new Dictionary<string, Vector2>(scales);
				return p;
			}
		}

		Props m_Props;
		int m_RenderQueue = -1;

		public Material(Shader shader) { this.shader = shader; m_Props = new Props { owner = this }; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_RenderQueue = source.m_RenderQueue;
			m_Props = source.P.CopyFor(this);
		}

		// A copy made by Instantiate shares the source's values: give it its own.
		Props P { get { if (m_Props.owner != this) m_Props = m_Props.CopyFor(this); return m_Props; } }

		public Shader shader { get; set; }
		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
			set { m_RenderQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// Answers only from floats, colours, vectors and textures set on this material; Unity
		/// answers from the properties the shader declares, so a declared property that was never
		/// set reads false here and true in Unity.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			Props p = P;
			return p.floats.ContainsKey(propertyName) || p.colors.ContainsKey(propertyName) || p.vectors.ContainsKey(propertyName) || p.textures.ContainsKey(propertyName);
		}

		public void SetFloat(string propertyName, float value) { P.floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return P.floats.TryGetValue(propertyName, out v) ? v : 0f; }
		// A colour never set reads as white, the default most shaders declare for their colours.
		public void SetColor(string propertyName, Color color) { P.colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return P.colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetVector(string propertyName, Vector4 vector) { P.vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return P.vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public void SetTexture(string propertyName, Texture texture) { P.textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return P.textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { P.offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return P.offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { P.scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return P.scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }

	}
}
