// Stand-in for UnityEngine.Renderer (Unity engine, not available here): holds the materials (with Unity's per-renderer
// copy on first `.material`/`.materials` access) and the render switches; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool[] m_Instanced = new bool[0];

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public bool useLightProbes { get; set; }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// World-space box: the object's position with its lossy scale as size (there is no mesh to measure).
		public virtual Bounds bounds
		{
			get { Transform t = transform; return t != null ? new Bounds(t.position, t.lossyScale) : new Bounds(); }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) { m_Materials = new Material[] { value }; m_Instanced = new bool[1]; return; }
				Material[] m = (Material[])m_Materials.Clone(); m[0] = value; m_Materials = m;
				bool[] f = (bool[])m_Instanced.Clone(); f[0] = false; m_Instanced = f;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = new bool[m_Materials.Length]; }
		}

		// Unity copies the material for this renderer on first access; a renderer without one gets a fresh default material.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) { m_Materials = new Material[] { DefaultMaterial() }; m_Instanced = new bool[] { true }; return m_Materials[0]; }
				if (!m_Instanced[0] || m_Materials[0] == null) Instance(0);
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++) if (!m_Instanced[i] || m_Materials[i] == null) Instance(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		void Instance(int i)
		{
			Material[] m = (Material[])m_Materials.Clone();
			bool[] f = (bool[])m_Instanced.Clone();
			if (m[i] == null) m[i] = DefaultMaterial();
			else { Material copy = new Material(m[i]); copy.name = m[i].name + " (Instance)"; m[i] = copy; }
			f[i] = true;
			m_Materials = m; m_Instanced = f;
		}

		static Material DefaultMaterial()
		{
			Material m = new Material(Shader.Find("Diffuse"));
			m.name = "Default-Material (Instance)";
			return m;
		}
	}
}
