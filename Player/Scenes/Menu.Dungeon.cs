using UnityEngine;

public static partial class SceneTable
{
	// The home screen's dungeon buttons (the content buttons of GameData.SEQ_TUTORIAL_CONTENT DUN_SINGLE/MULTI/JOIN), each
	// opening the Map scene on its world.
	static partial void MenuDungeon(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		string[][] buttons = {
			new[] { ((int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE).ToString(), "SetChangeMapSingle" },
			new[] { ((int)GameData.SEQ_TUTORIAL_CONTENT.DUN_MULTI).ToString(), "SetChangeMapMulti" },
			new[] { ((int)GameData.SEQ_TUTORIAL_CONTENT.DUN_JOIN).ToString(), "SetChangeMapJoin" },
		};
		foreach (string[] b in buttons)
			Child(home.gameObject, "Contents/Content" + b[0] + "/Open/Btn").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, b[1]));
	}
}
