using System;
using System.Text;
using UnityEngine;

// The host: sets the server address, registers the scene table, loads Boot (or a debug scene) and runs
// frames, reading commands on standard input: a key name, `click PATH`, `mouse X Y`, `frames N`, `screen`.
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

	static void Run(string line)
	{
		if (line.Length == 0) return;
		string[] words = line.Split(new[] { ' ' }, 2);
		switch (words[0])
		{
			case "frames":
				for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0; n--) Frame();
				break;
			case "click":
				// PATH#N: the N-th shown object at PATH (list rows cloned from one prefab share their path), in screen order.
				int hash = words.Length > 1 ? words[1].LastIndexOf('#') : -1, nth;
				GameObject go = hash > 0 && int.TryParse(words[1].Substring(hash + 1), out nth) ? Nth(words[1].Substring(0, hash), nth)
					: words.Length > 1 ? GameObject.Find(words[1]) : null;
				if (go == null) Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
				else { UICamera.Click(go); Frame(); }
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "mouse":
				// The left button pressed at a screen point (Input.mousePosition: y up from the bottom) for one frame, released the next.
				string[] xy = words.Length > 1 ? words[1].Split(' ') : new string[0];
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(xy[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)) { Console.WriteLine("usage: mouse X Y"); break; }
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

	// One frame, paced to real time so that the server's answers arrive in as many frames as on a device.
	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
	static void Frame()
	{
		EngineHost.RunFrame();
		int wait = (int)(EngineHost.FrameStep * 1000 - clock.ElapsedMilliseconds);
		if (wait > 0) System.Threading.Thread.Sleep(wait);
		clock.Restart();
	}

	// The active objects under the UI roots with their label texts, sprite names, button states and the sounds playing.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null && go.activeInHierarchy) Print(go.transform, 0, sb);
		return sb.ToString();
	}

	static GameObject Nth(string path, int nth)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null && go.activeInHierarchy)
			{
				GameObject found = Nth(go.transform, go.name, path, ref nth);
				if (found != null) return found;
			}
		return null;
	}

	static GameObject Nth(Transform t, string at, string path, ref int nth)
	{
		if (at == path && --nth == 0) return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
			{
				GameObject found = Nth(t.GetChild(i), at + "/" + t.GetChild(i).name, path, ref nth);
				if (found != null) return found;
			}
		return null;
	}

	// GetComponent would add a missing component on a placeholder; the screen only looks.
	static T Get<T>(Transform t) where T : Component
	{
		T[] all = t.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = Get<UILabel>(t);
		if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append("  \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = Get<UISprite>(t);
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  [").Append(sprite.spriteName).Append(']');
		UIButton button = Get<UIButton>(t);
		if (button != null) sb.Append(button.isEnabled ? "  (button)" : "  (button, disabled)");
		AudioSource audio = Get<AudioSource>(t);
		if (audio != null && audio.isPlaying && audio.clip != null) sb.Append("  (playing ").Append(audio.clip.name).Append(')');
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1, sb);
	}
}
