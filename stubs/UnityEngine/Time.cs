// Stand-in for UnityEngine.Time (Unity engine, not available here): game time advanced by EngineHost by a fixed step each frame.
namespace UnityEngine
{
	public class Time
	{
		internal static double gameTime, realTime, levelLoadTime;
		internal static int frames;
		static float scale = 1f;

		public static float time { get { return (float)gameTime; } }
		public static float deltaTime { get { return EngineHost.FrameStep * scale; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameStep; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		// Real time is counted in frame steps (unscaled), so runs are repeatable.
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static float unscaledTime { get { return (float)realTime; } }
		public static float timeSinceLevelLoad { get { return (float)(gameTime - levelLoadTime); } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static int frameCount { get { return frames; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)gameTime; } }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		internal static void Advance()
		{
			gameTime += EngineHost.FrameStep * scale;
			realTime += EngineHost.FrameStep;
			frames++;
		}
		internal static void ResetClock()
		{
			gameTime = realTime = levelLoadTime = 0;
			frames = 0;
			scale = 1f;
		}
	}
}
