using UnityEngine;

public static partial class SceneTable
{
	// The character list under the UI root: the connect indicator, the common window, the list screen (its nine slots,
	// detail view and delete-mode button are made blank on demand) and the menu frame with its return button.
	static partial void CharaSelection(GameObject[] roots)
	{
		GameObject ui = System.Array.Find(roots, r => r.name == "UI Root (2D)");
		GameObject cam = Child(ui, "Camera");
		Child(cam, "SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(cam);
		Child(cam, "MenuPanel/CharaSelectionMain").AddComponent<CharaSelectionMain>();
		CharaSelectionController controller = System.Array.Find(roots, r => r.name == "CharaSelectionController").GetComponent<CharaSelectionController>();
		Child(cam, "MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(controller, "BtnReturnClicked"));
		Child(cam, "MenuPanel/MenuBg/Bg").GetComponent<UITexture>();
	}
}
