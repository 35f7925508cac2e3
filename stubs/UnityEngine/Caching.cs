// Stand-in for UnityEngine.Caching (Unity engine, not available here): the asset-bundle cache; nothing is kept between downloads here.
namespace UnityEngine
{
	public sealed class Caching
	{
		public static bool enabled { get { return true; } set { } }
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}
}
