// Stand-in for UnityEngine.GUILayout (Unity immediate-mode GUI, not available here): nothing is drawn; the controls of an area are
// stacked from its top in rows of 20 pixels and kept like GUI's (a button clicked, a text field focused and typed into over its row).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUILayout
	{
		const float RowHeight = 20f;
		static Rect area = new Rect(0f, 0f, Screen.width, Screen.height);
		static float next;

		public static void BeginArea(Rect screenRect) { area = screenRect; next = screenRect.y; }
		public static void EndArea() { area = new Rect(0f, 0f, Screen.width, Screen.height); next = 0f; }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text, Row(), false); }
		public static bool Button(string text, params GUILayoutOption[] options) { Rect r = Row(); GUI.Draw("button", text, r, true); return GUI.Clicked(r); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Edit(Row(), text, 0, false); }

		static Rect Row()
		{
			Rect r = new Rect(area.x, next, area.width, RowHeight);
			next += RowHeight;
			return r;
		}
	}
}
