using UnityEngine;

public static partial class SceneTable
{
	// The sound test's three scrolling columns (each root a vertical scroll view that a drag on
	// one of its rows moves: the controller reads the root's y as the column's scroll), the
	// play-button prefab they are cloned from (sprite + name label) and the Stop and Back
	// buttons, which call a DebugSoundPlayButton kept on the controller for them.
	static partial void SoundDebug(GameObject[] roots)
	{
		GameObject root = roots[0];
		DebugSoundPlayerController ctrl = root.GetComponent<DebugSoundPlayerController>();
		ctrl.m_trRoot = Child(root, "Panel/BgmRoot").transform;
		ctrl.m_trBgmRoot = Child(root, "Panel/SeRoot").transform;
		ctrl.m_trSeRoot = Child(root, "Panel/SeActionRoot").transform;
		foreach (Transform column in new[] { ctrl.m_trRoot, ctrl.m_trBgmRoot, ctrl.m_trSeRoot })
		{
			UIScrollView view = column.gameObject.GetComponent<UIScrollView>();
			view.movement = UIScrollView.Movement.Vertical;
			view.dragEffect = UIScrollView.DragEffect.Momentum;
			view.restrictWithinPanel = false;
		}
		// (GetComponent on the placeholder prefab adds what it lacks, and finds it again when the scene is loaded again.)
		GameObject prefab = Resources.Load<GameObject>("SoundDebug/PlayButton");
		DebugSoundPlayButton template = prefab.GetComponent<DebugSoundPlayButton>();
		template.m_uiSprite = prefab.GetComponent<UISprite>();
		template.m_uiLabel = prefab.transform.Find("Label").GetComponent<UILabel>();
		prefab.GetComponent<UIButton>();
		prefab.GetComponent<BoxCollider>();
		prefab.GetComponent<UIDragScrollView>();
		ctrl.m_playButtonPrefab = prefab;
		DebugSoundPlayButton common = root.AddComponent<DebugSoundPlayButton>();
		Child(root, "Panel/Stop").GetComponent<UIButton>().onClick.Add(new EventDelegate(common, "StopAllSounds"));
		Child(root, "Panel/Back").GetComponent<UIButton>().onClick.Add(new EventDelegate(common, "SceneEnd"));
		// NGUI's event camera (the columns' drags), and the common dialog (shown when a sound's asset bundle fails to load).
		GameObject camera = Child(System.Array.Find(roots, r => r.name == "UI Root (2D)"), "Camera");
		camera.GetComponent<UICamera>();
		AddCommonWindowUnder(camera);
	}
}
