// Stand-in for UnityEngine.WaitForSeconds (Unity engine, not available here): a coroutine waits this many seconds of game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
