// Stand-in for UnityEngine.MeshRenderer (Unity engine, not available here): a Renderer for a MeshFilter's mesh; draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
