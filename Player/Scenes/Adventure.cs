using UnityEngine;

public static partial class SceneTable
{
	// The story player's own parts are found (made blank) by AdvController under its root; the UI root holds the common window.
	static partial void Adventure(GameObject[] roots)
	{
		GameObject ui = System.Array.Find(roots, r => r.name == "UI Root (2D)");
		AddCommonWindowUnder(Child(ui, "Camera"));
	}
}
