// Stand-in for UnityEngine.Mesh (Unity engine, not available here): vertex, triangle and skinning arrays; CombineMeshes really concatenates them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public int vertexCount { get { return m_Vertices.Length; } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_BoneWeights.Clone(); } set { m_BoneWeights = value != null ? (BoneWeight[])value.Clone() : new BoneWeight[0]; } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_Bindposes.Clone(); } set { m_Bindposes = value != null ? (Matrix4x4[])value.Clone() : new Matrix4x4[0]; } }
		/// <summary>
		/// Takes any array as the single submesh without checking it, unlike Unity, which rejects
		/// with an error an index count that is not a multiple of three or an index past the vertex
		/// count.
		/// </summary>
		public int[] triangles { get { return GetAllTriangles(); } set { m_SubMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] }; } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
				if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
		/// <summary>
		/// A submesh index out of range throws here, from the list indexer, unlike Unity, which
		/// logs an error and leaves the mesh unchanged.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = (int[])triangles.Clone(); }

		int[] GetAllTriangles()
		{
			List<int> all = new List<int>();
			foreach (int[] t in m_SubMeshes) all.AddRange(t);
			return all.ToArray();
		}

		public void Clear() { m_Vertices = new Vector3[0]; m_BoneWeights = new BoneWeight[0]; m_SubMeshes = new List<int[]> { new int[0] }; }

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		// Each part adds its mesh's vertices (moved by its matrix when useMatrices), its skin weights (bone indices shifted
		// past the bones of the parts before it) and the triangles of its submesh (one submesh per part unless merged).
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<BoneWeight> weights = new List<BoneWeight>();
			List<Matrix4x4> poses = new List<Matrix4x4>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				Mesh m = ci.mesh;
				int vbase = verts.Count, bbase = poses.Count;
				foreach (Vector3 v in m.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint(v) : v);
				foreach (BoneWeight w in m.m_BoneWeights)
				{
					BoneWeight s = w;
					s.boneIndex0 += bbase; s.boneIndex1 += bbase; s.boneIndex2 += bbase; s.boneIndex3 += bbase;
					weights.Add(s);
				}
				poses.AddRange(m.m_Bindposes);
				int[] tris = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.m_SubMeshes.Count ? m.m_SubMeshes[ci.subMeshIndex] : new int[0];
				int[] shifted = new int[tris.Length];
				for (int i = 0; i < tris.Length; i++) shifted[i] = tris[i] + vbase;
				if (mergeSubMeshes) merged.AddRange(shifted); else subs.Add(shifted);
			}
			m_Vertices = verts.ToArray();
			m_BoneWeights = weights.ToArray();
			m_Bindposes = poses.ToArray();
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
		}
	}
}
