using System;
using UnityEngine;

// The scenes that the game loads by name: each scene's root objects and their root components
// (the scene files themselves are not written; the roots are placeholders whose missing children
// and components are made blank on demand).
public static class SceneTable
{
	static readonly string[][] table = {
		// scene, root object, root components...
		new[] { "Boot", "Boot", "Boot" },
		new[] { "Title", "Root", "TitleController", "TitleAct", "TitleWeb", "BootProgress", "TitleAccountTransfer2" },
		new[] { "Menu", "MenuController", "MenuController" },
		new[] { "Menu", "MenuPanel" },
		new[] { "Map", "MapController", "MapController" },
		new[] { "Map", "MapPanel" },
		new[] { "Map", "MapBg", "MapBg" },
		new[] { "Friend", "FriendController", "FriendController" },
		new[] { "Friend", "FriendPanel" },
		new[] { "Gacha", "GachaController", "GachaController" },
		new[] { "Gacha", "MenuPanel" },
		new[] { "CharaSelection", "CharaSelectionController", "CharaSelectionController" },
		new[] { "CharaSelection", "MenuPanel" },
		new[] { "CharaCreation", "CharaCreationMain", "CharaCreationMain", "CharaCreationController" },
		new[] { "StorySel", "StorySelController", "StorySelController" },
		new[] { "StorySel", "MenuPanel" },
		new[] { "Adventure", "AdvController", "AdvController" },
		new[] { "ActionMain", "ActionMain", "ActionMain" },
		new[] { "Result", "ResultController", "ResultController" },
		new[] { "Result", "ResultPanel" },
		new[] { "MeetingRoom", "MeetingRoom", "MeetingRoom" },
		new[] { "RootPhotonView", "RootPhotonView" },
		new[] { "SoundDebug", "DebugSoundPlayerController", "DebugSoundPlayerController" },
		new[] { "Credit", "Credit" },
		new[] { "Mini", "MiniBg", "MiniBg" },
	};

	public static void Register()
	{
		foreach (string[] row in table) Register(row[0], row[1], row, 2);
		// Every UI scene has the NGUI root that the controllers look their panels up under.
		foreach (string scene in new[] { "Boot", "Title", "Menu", "Map", "Friend", "Gacha", "CharaSelection", "CharaCreation", "StorySel", "Adventure", "ActionMain", "Result", "MeetingRoom", "SoundDebug", "Credit" })
			EngineHost.RegisterScene(scene, "UI Root (2D)");
	}

	// A debug scene that the code never loads: one root object carrying the named class.
	public static void RegisterDebugScene(string className)
	{
		Register(className, className, new[] { className }, 0);
		EngineHost.RegisterScene(className, "UI Root (2D)");
	}

	static void Register(string scene, string root, string[] names, int first)
	{
		Type[] types = new Type[names.Length - first];
		int n = 0;
		for (int i = first; i < names.Length; i++)
		{
			Type t = EngineHost.FindType(names[i]);
			if (t == null) Console.Error.WriteLine("scene " + scene + ": class " + names[i] + " is not in this build");
			else types[n++] = t;
		}
		Array.Resize(ref types, n);
		EngineHost.RegisterScene(scene, root, types);
	}
}
