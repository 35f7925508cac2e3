// Stand-in for UnityEngine.ScreenOrientation (Unity engine, not available here): device screen orientation.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}
}
