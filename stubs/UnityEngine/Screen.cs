// Stand-in for UnityEngine.Screen (Unity engine, not available here): screen size and orientation settings (the host may set the size).
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 1136, s_Height = 640;

		// Settable here so the host can choose the screen size (Unity's are read-only).
		public static int width { get { return s_Width; } set { s_Width = value; } }
		public static int height { get { return s_Height; } set { s_Height = value; } }
		public static float dpi { get; set; } = 326f;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}
}
