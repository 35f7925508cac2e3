// Stand-in for UnityEngine.GUILayout (Unity immediate-mode GUI, not available here): nothing is laid out or drawn and no button is ever
// pressed; text fields return the text they are given.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
	}
}
