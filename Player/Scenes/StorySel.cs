using System;
using UnityEngine;

// The StorySel scene's data: the story list (StorySelMain with its list frame and row prefab) and the return button
// under the UI camera, where StorySelController.Awake looks them up.
public static partial class SceneTable
{
	static partial void StorySel(GameObject[] roots)
	{
		GameObject camera = Child(Array.Find(roots, r => r.name == "UI Root (2D)"), "Camera");
		Child(camera, "SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(camera);
		GameObject panel = Array.Find(roots, r => r.name == "MenuPanel");
		panel.transform.parent = camera.transform;
		StorySelMain main = Child(panel, "StorySelMain").AddComponent<StorySelMain>();
		// The list frame (StorySelMain clones it for the second one) and its row prefab: a tappable label.
		StorySelFrame frame = Child(main.gameObject, "StorySelFrame").AddComponent<StorySelFrame>();
		frame.SelItemPrefab = (GameObject)Resources.Load("Menu/StorySelItem");
		frame.SelItemPrefab.transform.Find("Text").GetComponent<UILabel>();
		frame.SelItemPrefab.GetComponent<BoxCollider>();
		// The return button: steps back a level of the list, from the top back home; it fades out (then hides itself) on leaving.
		GameObject back = Child(panel, "StoryBg/BtnReturnWrapper");
		back.GetComponent<UIButton>().onClick.Add(new EventDelegate(main, "BackBtnClick"));
		TweenAlpha fade = back.AddComponent<TweenAlpha>();
		fade.duration = 0.2f;
		fade.enabled = false;
		back.AddComponent<TweenerEvent>();
	}
}
