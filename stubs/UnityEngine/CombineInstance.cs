// Stand-in for UnityEngine.CombineInstance (Unity engine, not available here): one mesh part handed to Mesh.CombineMeshes.
namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}
}
