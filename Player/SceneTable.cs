using System;
using UnityEngine;

// The scenes that the game loads by name: each scene's root objects and their root components
// (the scene files themselves are not written; the roots are placeholders whose missing children
// and components are made blank on demand).
public static partial class SceneTable
{
	static readonly string[][] table = {
		// scene, root object, root components...
		new[] { "Boot", "Boot", "Boot" },
		new[] { "Title", "Root", "TitleController" },
		new[] { "Menu", "UI Root (3D)", "UIRoot3D" },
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
		new[] { "CharaCreation", "CharaCreationController", "CharaCreationController" },
		new[] { "StorySel", "StorySelController", "StorySelController" },
		new[] { "StorySel", "MenuPanel" },
		new[] { "Adventure", "AdvController", "AdvController" },
		new[] { "ActionMain", "ActionMain", "ActionMain" },
		new[] { "Result", "ResultController", "ResultController" },
		new[] { "Result", "ResultPanel" },
		new[] { "MeetingRoom", "MeetingRoom", "MeetingRoom" },
		new[] { "RootPhotonView", "RootPhotonView", "PhotonView" },
		// the stage model scenes (GetBaseData stage_model_list) that ActionMain opens by name after their bundle: a plain ground
		new[] { "MeadowStage", "MeadowStage" },
		new[] { "ForestStage", "ForestStage" },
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
		EngineHost.RegisterSceneSetup("Boot", BootScene);
		EngineHost.RegisterSceneSetup("Title", Title);
		// The other scenes' data, each in its own file under Player/Scenes/.
		EngineHost.RegisterSceneSetup("CharaCreation", r => CharaCreation(r));
		EngineHost.RegisterSceneSetup("CharaSelection", r => CharaSelection(r));
		EngineHost.RegisterSceneSetup("Adventure", r => Adventure(r));
		EngineHost.RegisterSceneSetup("Menu", r => Menu(r));
		EngineHost.RegisterSceneSetup("Gacha", r => Gacha(r));
		EngineHost.RegisterSceneSetup("Friend", r => Friend(r));
		EngineHost.RegisterSceneSetup("StorySel", r => StorySel(r));
		EngineHost.RegisterSceneSetup("Map", r => Map(r));
		EngineHost.RegisterSceneSetup("ActionMain", r => ActionMain(r));
		EngineHost.RegisterSceneSetup("Result", r => Result(r));
		EngineHost.RegisterSceneSetup("MeetingRoom", r => MeetingRoom(r));
		EngineHost.RegisterSceneSetup("RootPhotonView", r => RootPhotonView(r));
		EngineHost.RegisterSceneSetup("SoundDebug", r => SoundDebug(r));
		EngineHost.RegisterSceneSetup("Credit", r => Credit(r));
		// FittingRoom's costume models (Equip/clt*) carry the character's skeleton, which the merged model keeps: the hand bones
		// the weapons hang from (in every scene that shows the character: creation, home, profile, battle).
		EngineHost.RegisterAssetSetup("clt", costume =>
		{
			Transform root = new GameObject("dj_root").transform;
			root.parent = costume.transform;
			foreach (string hand in new[] { "dj_bu_r_dy", "dj_bu_l_dy" }) new GameObject(hand).transform.parent = root;
		});
		// The stage model scenes' ground (Player/Scenes/Stages.cs).
		foreach (string[] row in table) if (row[0].EndsWith("Stage")) EngineHost.RegisterSceneSetup(row[0], Stage);
	}

	static partial void CharaCreation(GameObject[] roots);
	static partial void CharaSelection(GameObject[] roots);
	static partial void Adventure(GameObject[] roots);
	static partial void Menu(GameObject[] roots);
	static partial void Gacha(GameObject[] roots);
	static partial void Friend(GameObject[] roots);
	static partial void StorySel(GameObject[] roots);
	static partial void Map(GameObject[] roots);
	static partial void ActionMain(GameObject[] roots);
	static partial void Result(GameObject[] roots);
	static partial void MeetingRoom(GameObject[] roots);
	static partial void RootPhotonView(GameObject[] roots);
	static partial void SoundDebug(GameObject[] roots);
	static partial void Credit(GameObject[] roots);

	// The Boot scene's common window (the retry window of a failed connection).
	static void BootScene(GameObject[] roots)
	{
		AddCommonWindowUnder(Array.Find(roots, r => r.name == "UI Root (2D)").transform.Find("Camera").gameObject);
	}

	// The Title scene's objects that its scripts reach through their inspector fields, and the start buttons' target.
	static void Title(GameObject[] roots)
	{
		GameObject root = roots[0];
		AddCommonWindowUnder(Array.Find(roots, r => r.name == "UI Root (2D)").transform.Find("Camera").gameObject);
		TitleController title = root.GetComponent<TitleController>();
		title.m_titleAct = Child(root, "TitleAct").AddComponent<TitleAct>();
		title.m_titleWeb = Child(root, "TitleWeb", false).AddComponent<TitleWeb>();
		title.m_BootProgressBar = Child(root, "BootProgress", false);
		title.m_goCurtain = Child(root, "Curtain");
		title.m_goConnect = Child(root, "Connect");
		title.m_trCopylight = Child(root, "Copylight").transform;
		title.m_trSoundDebug = Child(root, "SoundDebug").transform;
		Child(root, "SoundDebug").GetComponent<UIButton>().onClick.Add(new EventDelegate(title.m_titleAct, "SetSoundDebug"));
		Child(root, "AccountTransfer2").AddComponent<TitleAccountTransfer2>();
		TitleWeb web = title.m_titleWeb;
		web.m_goWebFrame = Child(web.gameObject, "WebFrame");
		web.mStatusLabel = Child(web.gameObject, "WebFrame/Status").GetComponent<UILabel>();
		BootProgress progress = title.m_BootProgressBar.AddComponent<BootProgress>();
		progress.m_ProgressBer = Child(progress.gameObject, "Bar").transform;
		progress.m_DownloadNum = Child(progress.gameObject, "Num").GetComponent<UILabel>();

		GameObject act = title.m_titleAct.gameObject;
		TitleAct a = title.m_titleAct;
		Child(act, "Title", false);
		Child(act, "Title/TitlePanel/LineLogin", false);
		a.m_goBtnInitial = Child(act, "Title/TitlePanel/BtnInitial");
		a.m_goBtnContinue = Child(act, "Title/TitlePanel/BtnContinue");
		a.m_goTouchScreen = Child(act, "Touch Screen");
		a.m_goChangePlatform = Child(act, "Title/TitlePanel/ChangePlatform");
		a.m_appModule = Child(act, "AppModule");
		a.mMaintenance = Child(act, "Maintenance", false);
		a.mAccountIdLbl = Child(act, "Title/BottomRight/AcountID").GetComponent<UILabel>();
		a.mAccountIdLbl.text = "ID:{0}";
		a.mLogoAct = Child(act, "Logo").GetComponent<Animation>();
		a.mPretitle = Child(act, "Pretitle", false);
		string[] skip = { "TitleBG01", "TitleLogo01", "TitleAnim01" };
		for (int i = 0; i < skip.Length; i++)
		{
			Animation anim = Child(act, "Pretitle/" + skip[i]).GetComponent<Animation>();
			anim.clip = new AnimationClip { name = skip[i], length = 1f };
			a.mSkipAnims[i] = anim;
		}
		// The first-start button is hidden until TitleAct shows it for a player without an account.
		foreach (string button in new[] { "Title/TitlePanel/Btn_FirstStart", "Touch Screen" })
			Child(act, button, button == "Touch Screen").GetComponent<UIButton>().onClick.Add(new EventDelegate(title, "SetSkipMain"));
		// The utility buttons: cache, terms, account take-over, and the maintenance screen's page and retry buttons.
		Child(act, "Title/BottomLeft/BtnClearCache").GetComponent<UIButton>().onClick.Add(new EventDelegate(a, "OnClickClearCache"));
		Child(act, "Title/BottomRight/BtnAgreement").GetComponent<UIButton>().onClick.Add(new EventDelegate(title, "SetDispUserAgreement"));
		Child(act, "Title/BottomRight/BtnTakeOver").GetComponent<UIButton>().onClick.Add(new EventDelegate(title, "ShowAccTransferView"));
		Child(act, "Maintenance/BtnDetail").GetComponent<UIButton>().onClick.Add(new EventDelegate(a, "OnClickMaintenanceDetail"));
		Child(act, "Maintenance/BtnUpdate").GetComponent<UIButton>().onClick.Add(new EventDelegate(a, "OnClickMaintenanceUpdate"));
		Child(web.gameObject, "WebFrame/Header/BtnClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(web, "SetClose"));
	}

	// A child path of a scene object (made blank where missing), set active or not as the scene has it.
	static GameObject Child(GameObject parent, string path, bool active = true)
	{
		GameObject go = parent.transform.Find(path).gameObject;
		go.SetActive(active);
		return go;
	}

	// A debug scene that the code never loads: one root object carrying the named class.
	public static void RegisterDebugScene(string className)
	{
		foreach (string[] row in table) if (row[0] == className) return;
		Register(className, className, new[] { className }, 0);
		EngineHost.RegisterScene(className, "UI Root (2D)");
		// Boot's handshake names the asset-bundle server; the debug scenes start without it, so they get the Player's server.
		AssetbundleLoader2.setUrl(new Uri(Boot.ip_addr).Authority);
		// The other objects and inspector values of the viewer scenes (Player/Scenes/DebugScenes.cs).
		foreach (string[] root in DebugSceneRoots(className)) Register(className, root[0], root, 1);
		EngineHost.RegisterSceneSetup(className, r => DebugScene(className, r));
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
