using System;
using UnityEngine;

public static partial class SceneTable
{
	// The roots besides the class's own object that a debug scene holds: name, components...
	static string[][] DebugSceneRoots(string className)
	{
		switch (className)
		{
			case "cameraToLookAtTR": return new[] { new[] { "Main Camera", "Camera" } };
			case "demo_camera_lookAt_tr": return new[] { new[] { "Target" } };
			// The viewers that wait for the master data get it from the boot harness beside them.
			case "EffectViewer": case "SkipMenu": return new[] { new[] { "BootDebug", "BootDebug" } };
			default: return new string[0][];
		}
	}

	// The inspector values of the debug scenes' objects (roots: the class's object first, then "UI Root (2D)", then DebugSceneRoots).
	static void DebugScene(string className, GameObject[] roots)
	{
		GameObject root = roots[0];
		switch (className)
		{
			case "cameraToLookAtTR":
				// A billboard facing the camera.
				GameObject cam = Array.Find(roots, r => r.name == "Main Camera");
				cam.transform.position = new Vector3(0f, 1f, -10f);
				root.GetComponent<cameraToLookAtTR>().cameraToLookAt = cam.GetComponent<Camera>();
				break;
			case "demo_camera_lookAt_tr":
				// A demo camera turned toward its target.
				root.transform.position = new Vector3(0f, 2f, -5f);
				root.GetComponent<demo_camera_lookAt_tr>().target = Array.Find(roots, r => r.name == "Target").transform;
				break;
			case "TextureScroll02IW":
				// The rope between two poles: its texture repeats once per 4 units of pole distance.
				TextureScroll02IW rope = root.GetComponent<TextureScroll02IW>();
				rope.poleR = Child(root, "poleR");
				rope.poleR.transform.localPosition = new Vector3(4f, 0f, 0f);
				rope.poleL = Child(root, "poleL");
				break;
			case "LinePositionIW":
				// A line from its root to its point, 4 units apart (its texture tiles once per unit).
				LinePositionIW iw = root.GetComponent<LinePositionIW>();
				iw.m_root = LinePoint(root, "root", Vector3.zero);
				iw.m_point = LinePoint(root, "point", new Vector3(4f, 0f, 0f));
				break;
			case "LinePositionTR":
				// The same in world positions.
				LinePositionTR tr = root.GetComponent<LinePositionTR>();
				tr.m_root = LinePoint(root, "root", Vector3.zero);
				tr.m_point = LinePoint(root, "point", new Vector3(4f, 0f, 0f));
				break;
			case "LinePosition3IW":
				// Three rows (a, b, c) of four points a unit apart, on a line of 12 points.
				LinePosition3IW three = root.GetComponent<LinePosition3IW>();
				root.GetComponent<LineRenderer>().SetVertexCount(12);
				for (int i = 0; i < 12; i++)
				{
					string name = "root_" + "abc"[i / 4] + (i % 4 + 1);
					typeof(LinePosition3IW).GetField("m_" + name).SetValue(three, LinePoint(root, name, new Vector3(i % 4, i / 4, 0f)));
				}
				break;
			case "TestStage":
				// The stage scene to load, from its bundle beside the player's data (AssetBundles/TestStageAndroid2).
				root.GetComponent<TestStage>().scene = "MeadowStage";
				break;
			case "TestAnimationPlayer":
				Clips(root.GetComponent<Animation>(), "idle", "walk", "attack");
				break;
			case "AnimationTest":
				// Two models with their clips; the viewer clones them and adds a TestAnimationPlayer to each.
				string[] models = { "Model01", "Model02" };
				AnimationTest viewer = root.GetComponent<AnimationTest>();
				viewer.pref = new GameObject[models.Length];
				for (int i = 0; i < models.Length; i++)
				{
					viewer.pref[i] = Resources.Load<GameObject>("AnimationTest/" + models[i]);
					Clips(viewer.pref[i].GetComponent<Animation>(), "idle", "walk", "attack");
				}
				break;
			case "ActionViewerCamera":
				root.GetComponent<ActionViewerCamera>().dist = 5f;
				break;
		}
	}

	static GameObject LinePoint(GameObject parent, string name, Vector3 at)
	{
		GameObject p = Child(parent, name);
		p.transform.localPosition = at;
		return p;
	}

	static void Clips(Animation anim, params string[] names)
	{
		foreach (string name in names) anim.AddClip(new AnimationClip { name = name, length = 1f }, name);
	}
}
