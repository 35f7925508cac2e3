// Stand-in for UnityEngine.LineRenderer (Unity engine, not available here): holds the line's points, widths and colours; draws nothing.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Both starting points are zero here; a new Unity LineRenderer starts with points at
		/// (0,0,0) and (0,0,1).
		/// </summary>
		Vector3[] m_Positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; private set; } = 1f;
		public float endWidth { get; private set; } = 1f;
		public Color startColor { get; private set; } = Color.white;
		public Color endColor { get; private set; } = Color.white;

		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[System.Math.Max(0, count)];
			System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
			m_Positions = p;
		}
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
