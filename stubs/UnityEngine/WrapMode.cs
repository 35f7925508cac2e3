// Stand-in for UnityEngine.WrapMode (Unity engine, not available here): how animations and curves behave past their ends.
namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}
}
