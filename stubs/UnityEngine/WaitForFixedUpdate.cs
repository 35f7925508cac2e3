// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine, not available here): a coroutine resumes the next frame.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
