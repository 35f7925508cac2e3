using UnityEngine;

public static partial class SceneTable
{
	// The sound test's three scrolling columns, the play-button prefab they are cloned from
	// (sprite + name label) and the Stop and Back buttons, which call a DebugSoundPlayButton
	// kept on the controller for them.
	static partial void SoundDebug(GameObject[] roots)
	{
		GameObject root = roots[0];
		DebugSoundPlayerController ctrl = root.GetComponent<DebugSoundPlayerController>();
		ctrl.m_trRoot = Child(root, "Panel/BgmRoot").transform;
		ctrl.m_trBgmRoot = Child(root, "Panel/SeRoot").transform;
		ctrl.m_trSeRoot = Child(root, "Panel/SeActionRoot").transform;
		// (GetComponent on the placeholder prefab adds what it lacks, and finds it again when the scene is loaded again.)
		GameObject prefab = Resources.Load<GameObject>("SoundDebug/PlayButton");
		DebugSoundPlayButton template = prefab.GetComponent<DebugSoundPlayButton>();
		template.m_uiSprite = prefab.GetComponent<UISprite>();
		template.m_uiLabel = prefab.transform.Find("Label").GetComponent<UILabel>();
		prefab.GetComponent<UIButton>();
		ctrl.m_playButtonPrefab = prefab;
		DebugSoundPlayButton common = root.AddComponent<DebugSoundPlayButton>();
		Child(root, "Panel/Stop").GetComponent<UIButton>().onClick.Add(new EventDelegate(common, "StopAllSounds"));
		Child(root, "Panel/Back").GetComponent<UIButton>().onClick.Add(new EventDelegate(common, "SceneEnd"));
		// The common dialog (shown when a sound's asset bundle fails to load).
		AddCommonWindowUnder(Child(System.Array.Find(roots, r => r.name == "UI Root (2D)"), "Camera"));
	}
}
