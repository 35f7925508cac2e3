// Stand-in for UnityEngine.Space (Unity engine, not available here): world or local coordinate space.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
