// Stand-in for UnityEngine.LogType (Unity engine, not available here): kinds of log lines.
namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}
}
