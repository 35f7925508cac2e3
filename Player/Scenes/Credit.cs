using UnityEngine;

// The Credit scene (MenuHomeMain.PressOpenSubMenuCredit, MenuUserInfo), whose script is not in the tree: a tap on its screen
// (a tap area under the UI camera) ends the credits and goes back home, as the other scenes go back (Menu).
public static partial class SceneTable
{
	static partial void Credit(GameObject[] roots)
	{
		GameObject tap = Child(System.Array.Find(roots, r => r.name == "UI Root (2D)"), "Camera/TapArea");
		tap.GetComponent<BoxCollider>();
		tap.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => Dorbetor.Scene.LoadLevel("Menu", false)));
	}
}
