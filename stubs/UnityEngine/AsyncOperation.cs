// Stand-in for UnityEngine.AsyncOperation (Unity engine, not available here): a background operation; the ones made here are finished at once.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
