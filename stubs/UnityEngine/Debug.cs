// Stand-in for UnityEngine.Debug (Unity engine, not available here): log lines go to the console (and to Application's log callback).
using System;

namespace UnityEngine
{
	public class Debug
	{
		/// <summary>
		/// Always true in this stub; in Unity it is false in a player built without the development
		/// option.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Only logs a line here; Unity pauses the Editor.
		/// </summary>
		public static void Break() { Write(LogType.Log, "Debug.Break", null); }
		/// <summary>
		/// Draws nothing in this stub; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
			Console.WriteLine(prefix + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
			Application.LogCallback cb = Application.logCallback;
			if (cb != null) cb(text, stackTrace ?? "", type);
		}
	}
}
