using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// The host: sets the server address, registers the scene table, loads Boot (or a debug scene) and runs
// frames, reading commands on standard input: a key name, `click PATH`, `mouse X Y`, `drag X1 Y1 X2 Y2 [FRAMES] [PATH]`,
// `hold KEY`, `release KEY`, `type TEXT`, `background [SECONDS]`, `frames N`, `screen` (see the README).
public static class Program
{
	public static int Main(string[] args)
	{
		string url = null, scene = "Boot";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else url = args[i];
		}
		if (url != null) { Boot.ip_addr = url; EngineHost.PlainHttpServers.Add(new Uri(url).Authority); }
		PlatformLogin.Install();
		SceneTable.Register();
		if (scene != "Boot") SceneTable.RegisterDebugScene(scene);
		Application.LoadLevel(scene);
		EngineHost.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null && !EngineHost.QuitRequested)
			Run(line.Trim());
		return 0;
	}

	public static void Run(string line)
	{
		if (line.Length == 0) return;
		string[] words = line.Split(new[] { ' ' }, 2);
		switch (words[0])
		{
			case "frames":
				for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0; n--) Frame();
				break;
			case "click":
				GameObject go = words.Length > 1 ? Find(words[1]) : null;
				if (go == null) Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
				else { UICamera.Click(go); Frame(); }
				break;
			case "drag":
				Drag(words.Length > 1 ? words[1] : "");
				break;
			case "hold":
			case "release":
				KeyCode held;
				if (words.Length > 1 && Enum.TryParse(words[1], true, out held)) EngineHost.HoldKey(held, words[0] == "hold");
				else Console.WriteLine("usage: " + words[0] + " KEY");
				break;
			case "type":
				EngineHost.TypeText(words.Length > 1 ? words[1] : "");
				Frame();
				break;
			case "background":
				// The app in the background for SECONDS of real time (no frames run), then back.
				double seconds = 1;
				if (words.Length > 1 && !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Console.WriteLine("usage: background [SECONDS]"); break; }
				EngineHost.SetAppForeground(false);
				System.Threading.Thread.Sleep(TimeSpan.FromSeconds(seconds));
				EngineHost.SetAppForeground(true);
				Frame();
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "mouse":
				// The left button pressed at a screen point (Input.mousePosition: y up from the bottom) for one frame, released the next.
				string[] xy = words.Length > 1 ? words[1].Split(' ') : new string[0];
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) { Console.WriteLine("usage: mouse X Y"); break; }
				EngineHost.SetMouse(new Vector3(x, y, 0f), true);
				Frame();
				EngineHost.SetMouse(new Vector3(x, y, 0f), false);
				Frame();
				break;
			default:
				KeyCode key;
				if (Enum.TryParse(line, true, out key)) { EngineHost.PressKey(key); Frame(); }
				else Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	// drag X1 Y1 X2 Y2 [FRAMES] [PATH]: the left button (the finger) pressed at X1 Y1, moved in a straight line to X2 Y2 over FRAMES
	// frames (10 if not given) and released there the frame after; over the object at PATH when given (NGUI's press, drag and
	// release go to it), else over no widget (they go to NGUI's fall-through object).
	static void Drag(string args)
	{
		string[] a = args.Split(new[] { ' ' }, 6);
		float[] p = new float[4];
		for (int i = 0; i < 4; i++)
			if (a.Length < 4 || !float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out p[i])) { Console.WriteLine("usage: drag X1 Y1 X2 Y2 [FRAMES] [PATH]"); return; }
		int frames = 10;
		string path = a.Length > 4 ? string.Join(" ", a, 4, a.Length - 4) : null;
		if (a.Length > 4 && int.TryParse(a[4], out frames)) path = a.Length > 5 ? a[5] : null;
		else frames = 10;
		GameObject target = path != null ? Find(path) : null;
		if (path != null && target == null) { Console.WriteLine("no object " + path); return; }
		Vector3 from = new Vector3(p[0], p[1], 0f), to = new Vector3(p[2], p[3], 0f);
		UICamera.hoveredObject = target;
		EngineHost.SetMouse(from, true);
		Frame();
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.SetMouse(Vector3.Lerp(from, to, (float)i / Math.Max(frames, 1)), true);
			Frame();
		}
		EngineHost.SetMouse(to, false);
		Frame();
		UICamera.hoveredObject = null;
	}

	// The active object at PATH (names split by '/'; a leading '/' for a root object), as GameObject.Find finds it, but never
	// a blank child made up under a placeholder. NAME#N is the N-th active object of that name at that step of the path
	// (counted from 1, in the order `screen` lists them): `Grid/Tab(Clone)#2` is the second tab.
	public static GameObject Find(string path)
	{
		List<Transform> at = null;
		bool rooted = path.StartsWith("/");
		foreach (string part in path.Trim('/').Split('/'))
		{
			int hash = part.LastIndexOf('#'), n;
			string name = part;
			if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n) && n > 0) name = part.Substring(0, hash);
			else n = 0;
			List<Transform> found = new List<Transform>();
			if (at == null)
			{
				foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>())
					if (root.transform.parent == null) Collect(root.transform, name, rooted, found);
			}
			else
				foreach (Transform t in at)
					for (int i = 0; i < t.childCount; i++)
						if (t.GetChild(i).name == name && t.GetChild(i).gameObject.activeInHierarchy) found.Add(t.GetChild(i));
			at = n == 0 ? found : found.Count >= n ? new List<Transform> { found[n - 1] } : new List<Transform>();
		}
		return at.Count > 0 ? at[0].gameObject : null;
	}

	static void Collect(Transform t, string name, bool rootOnly, List<Transform> found)
	{
		if (!t.gameObject.activeInHierarchy) return;
		if (t.name == name) found.Add(t);
		if (!rootOnly)
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), name, false, found);
	}

	// One frame, paced to real time so that the server's answers arrive in as many frames as on a device.
	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
	static void Frame()
	{
		EngineHost.RunFrame();
		int wait = (int)(EngineHost.FrameStep * 1000 - clock.ElapsedMilliseconds);
		if (wait > 0) System.Threading.Thread.Sleep(wait);
		clock.Restart();
	}

	// The active objects under the UI roots that a user can see with their label texts, sprite and picture names, button states,
	// the sounds playing and where the cameras are (a view that turns or follows the player moves its camera), then what OnGUI
	// drew in the last frame.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null && go.activeInHierarchy) Print(go.transform, 0, sb, 1f);
		if (EngineHost.GuiDrawn.Count > 0) sb.Append("OnGUI:\n");
		foreach (string drawn in EngineHost.GuiDrawn) sb.Append("  ").Append(drawn).Append('\n');
		return sb.ToString();
	}

	// GetComponent would add a missing component on a placeholder; the screen only looks.
	static T Get<T>(Transform t) where T : Component
	{
		T[] all = t.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	// A widget or panel that NGUI draws fully transparent (its alpha times that of the widgets and panels above it), or a widget that
	// an opaque sprite or picture beside it (the same parent) of a higher depth wholly covers, is left out with what is under it.
	static void Print(Transform t, int depth, StringBuilder sb, float alpha)
	{
		if (Covered(t, alpha)) return;
		UIRect rect = Get<UIRect>(t);
		if (rect != null) alpha *= rect.alpha;
		if (alpha == 0f) return;
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = Get<UILabel>(t);
		if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append("  \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = Get<UISprite>(t);
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  [").Append(sprite.spriteName).Append(']');
		UITexture picture = Get<UITexture>(t);
		if (picture != null && picture.mainTexture != null) sb.Append("  {").Append(picture.mainTexture.name).Append('}');
		UIButton button = Get<UIButton>(t);
		if (button != null) sb.Append(button.isEnabled ? "  (button)" : "  (button, disabled)");
		AudioSource audio = Get<AudioSource>(t);
		if (audio != null && audio.isPlaying && audio.clip != null) sb.Append("  (playing ").Append(audio.clip.name).Append(')');
		Camera cam = Get<Camera>(t);
		if (cam != null && cam.enabled) sb.Append("  (camera at ").Append(t.position).Append(')');
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1, sb, alpha);
	}

	// Whether a sibling sprite or picture that draws (it has a sprite name or a texture) of a higher depth, at full alpha (the parent's
	// alpha is the siblings' shared one), holds the widget's whole world rectangle.
	static bool Covered(Transform t, float alpha)
	{
		UIWidget w = Get<UIWidget>(t);
		if (w == null || t.parent == null) return false;
		Vector3[] c = w.worldCorners;
		for (int i = 0; i < t.parent.childCount; i++)
		{
			Transform s = t.parent.GetChild(i);
			UIWidget o = (UIWidget)Get<UISprite>(s) ?? Get<UITexture>(s);
			if (o == null || !o.isActiveAndEnabled || o.depth <= w.depth || alpha * o.alpha < 1f || (o is UISprite ? string.IsNullOrEmpty(((UISprite)o).spriteName) : o.mainTexture == null)) continue;
			Vector3[] d = o.worldCorners;
			if (d[0].x <= c[0].x && d[0].y <= c[0].y && d[2].x >= c[2].x && d[2].y >= c[2].y) return true;
		}
		return false;
	}
}
