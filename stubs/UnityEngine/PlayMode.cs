// Stand-in for UnityEngine.PlayMode and QueueMode (Unity engine, not available here): how Animation.Play/PlayQueued treat other states.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}
}
