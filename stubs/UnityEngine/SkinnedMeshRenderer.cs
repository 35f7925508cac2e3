// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine, not available here): holds the skinned mesh and its bones; skins nothing.
namespace UnityEngine
{

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}
}
