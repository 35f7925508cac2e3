// Stand-in for UnityEngine.Coroutine (Unity engine, not available here): a running coroutine, stepped by EngineHost's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		// what it waits for: next frame (resumeFrame), game time (resumeTime), frame end, an isDone object or another coroutine
		internal int resumeFrame;
		internal double resumeTime;
		internal bool endOfFrame;
		internal object waitObject;

		internal Coroutine() { }
	}
}
