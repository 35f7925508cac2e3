using UnityEngine;

public static partial class SceneTable
{
	// The character-creation screen under the UI root: the connect indicator, and the pages object (inactive until
	// CharaCreationController has the face and hair lists) with its tabs, model view, blackout and the five pages'
	// option rows (choices Op0..), name input and buttons; the menu frame's return button (shown by the controller in an edit).
	static partial void CharaCreation(GameObject[] roots)
	{
		GameObject ui = System.Array.Find(roots, r => r.name == "UI Root (2D)");
		ui.GetComponent<UIRoot>();
		GameObject cam = Child(ui, "Camera");
		Child(cam, "SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(cam);
		GameObject main = Child(cam, "MenuPanel/CharaCreationMain", false);
		main.AddComponent<CharaCreationMain>();
		foreach (string tab in new[] { "Gender", "Face", "HairStyle", "Name" })
			Child(main, "CommonStuff/Tabs/" + tab + "/On", false);
		GameObject viewGo = Child(main, "CommonStuff/CharaView");
		EquipModelView view = viewGo.AddComponent<EquipModelView>();
		view.Cam2D = cam.GetComponent<Camera>();
		view.Cam3D = Child(viewGo, "Camera3D").GetComponent<Camera>();
		view.DragBoxCollider = viewGo.AddComponent<BoxCollider>();
		view.TargetModel = Child(viewGo, "Camera3D/CharaModelHub").transform;
		Child(viewGo, "Camera3D/CharaModelHub/CharaModelBase");
		Child(main, "CommonStuff/BlackOut").GetComponent<UIWidget>();
		Options(main, "02Gender/Wrapper/Gender", 2);
		Options(main, "03Face/Wrapper/FaceType", 5);
		Options(main, "03Face/Wrapper/BodyColor", 3);
		Options(main, "03Face/Wrapper/EyeColor", 5);
		Options(main, "04HairStyle/Wrapper/HairStyle", 6);
		Options(main, "04HairStyle/Wrapper/HairColor", 5);
		GameObject input = Child(main, "05Name/Wrapper/Name/InputWrapper");
		input.AddComponent<BoxCollider>();
		input.AddComponent<UIInputLostFocusSubmit>().label = Child(input, "TextField").GetComponent<UILabel>();
		foreach (string button in new[] { "01Intro/ConfirmBtn", "02Gender/ConfirmBtn", "03Face/ConfirmBtn", "04HairStyle/ConfirmBtn", "05Name/ConfirmBtn", "05Name/FinalConfirmBtn", "05Name/FinalCancelBtn", "05Name/Wrapper/BtnRefresh" })
			Child(main, button).GetComponent<UIButton>();
		CharaCreationController controller = System.Array.Find(roots, r => r.name == "CharaCreationController").GetComponent<CharaCreationController>();
		Child(cam, "MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(controller, "BtnReturnClicked"));
	}

	// The common window (CommonWindow finds it by name under the UI root): head, body, and the centre (one-button), right
	// (first) and left (second) buttons with their labels; hidden until opened.
	static void AddCommonWindowUnder(GameObject camera)
	{
		GameObject win = Child(camera, "SystemPanel/MenuCommonWindow", false);
		MenuCommonWindow cw = win.AddComponent<MenuCommonWindow>();
		Child(win, "HeadStr").GetComponent<UILabel>();
		Child(win, "BodyStr").GetComponent<UILabel>();
		string[] buttons = { "BtnCenter", "BtnRight", "BtnLeft" };
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Child(win, buttons[i]);
			Child(b, buttons[i] + "Str").GetComponent<UILabel>();
			b.GetComponent<UIButton>().onClick.Add(new EventDelegate(cw, i < 2 ? "OnClickBtn1" : "OnClickBtn2"));
		}
	}

	// A row of n choices Op0.. each with its "Selected" mark.
	static void Options(GameObject parent, string path, int n)
	{
		for (int i = 0; i < n; i++) Child(parent, path + "/Op" + i + "/Selected", false);
	}
}
