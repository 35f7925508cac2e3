// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine, not available here): a coroutine resumes at the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
