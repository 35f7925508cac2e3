// Stand-in for UnityEngine.Input (Unity engine, not available here): keys, typed text and mouse as fed by EngineHost.PressKey/HoldKey/TypeText/SetMouse;
// the held left button is also the one finger on the screen (Input.touches), as on a phone; no joysticks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();   // pressed for this frame
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();     // released this frame
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();   // held down until the host lets go
		static string typed = "";
		static Vector3 mousePos, mouseDelta;
		static bool mouseHeld, mouseDown, mouseUp;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return mousePos; } }
		public static Touch[] touches { get { return mouseHeld || mouseUp ? new[] { GetTouch(0) } : new Touch[0]; } }
		public static int touchCount { get { return mouseHeld || mouseUp ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			TouchPhase phase = mouseDown ? TouchPhase.Began : mouseUp ? TouchPhase.Ended : mouseDelta != Vector3.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = mousePos, deltaPosition = mouseDelta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}
		public static string[] GetJoystickNames() { return new string[0]; }

		// The characters typed this frame (letters, digits, space, "\n" for Return, "\b" for Backspace; and the host's typed text).
		public static string inputString
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(typed);
				foreach (KeyCode k in down)
				{
					if (k >= KeyCode.A && k <= KeyCode.Z) sb.Append((char)('a' + (k - KeyCode.A)));
					else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) sb.Append((char)('0' + (k - KeyCode.Alpha0)));
					else if (k == KeyCode.Space) sb.Append(' ');
					else if (k == KeyCode.Return || k == KeyCode.KeypadEnter) sb.Append('\n');
					else if (k == KeyCode.Backspace) sb.Append('\b');
				}
				return sb.ToString();
			}
		}

		public static bool GetKey(KeyCode key) { return down.Contains(key) || held.Contains(key) || (key == KeyCode.Mouse0 && mouseHeld); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key) || (key == KeyCode.Mouse0 && mouseDown); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key) || (key == KeyCode.Mouse0 && mouseUp); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool anyKey { get { return down.Count > 0 || held.Count > 0 || mouseHeld; } }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

		// Unity's default input manager: the two movement axes from arrows/WASD and a few buttons; other names are not set up here.
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
				default: return 0f;
			}
		}
		static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
		public static bool GetButton(string buttonName) { return Button(buttonName, GetKey); }
		public static bool GetButtonDown(string buttonName) { return Button(buttonName, GetKeyDown); }
		public static bool GetButtonUp(string buttonName) { return Button(buttonName, GetKeyUp); }
		static bool Button(string name, Func<KeyCode, bool> test)
		{
			switch (name)
			{
				case "Fire1": return test(KeyCode.LeftControl) || test(KeyCode.Mouse0);
				case "Fire2": return test(KeyCode.LeftAlt) || test(KeyCode.Mouse1);
				case "Fire3": return test(KeyCode.LeftShift) || test(KeyCode.Mouse2);
				case "Jump": return test(KeyCode.Space);
				case "Submit": return test(KeyCode.Return) || test(KeyCode.KeypadEnter);
				case "Cancel": return test(KeyCode.Escape);
				default: return false;
			}
		}

		// Unity key names: "a", "1", "up", "left shift", "return", "[1]", "f1", ...
		static KeyCode KeyFromName(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') n = "alpha" + n;
			else if (n.StartsWith("[") && n.EndsWith("]")) n = "keypad" + n.Trim('[', ']');
			else if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			else if (n == "enter") n = "keypadenter";
			KeyCode key;
			if (Enum.TryParse(n.Replace(" ", ""), true, out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void Press(KeyCode key) { down.Add(key); }
		// Held from the next frame (pressed in it) until let go (released in the frame after).
		internal static void Hold(KeyCode key, bool hold)
		{
			if (hold && held.Add(key)) down.Add(key);
			else if (!hold && held.Remove(key)) up.Add(key);
		}
		internal static void Type(string text) { typed += text; }
		internal static void SetMouse(Vector3 pos, bool button0)
		{
			mouseDelta = button0 && !mouseHeld ? Vector3.zero : pos - mousePos;
			mousePos = pos;
			if (button0 && !mouseHeld) mouseDown = true;
			if (!button0 && mouseHeld) mouseUp = true;
			mouseHeld = button0;
		}
		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(down);
			up.ExceptWith(held);
			down.Clear();
			typed = "";
			mouseDelta = Vector3.zero;
			mouseDown = mouseUp = false;
		}
		internal static void ResetAll()
		{
			down.Clear();
			up.Clear();
			held.Clear();
			typed = "";
			mousePos = mouseDelta = Vector3.zero;
			mouseHeld = mouseDown = mouseUp = false;
		}
	}
}
