using UnityEngine;

/// <summary>
/// Control-setting overlay of the home screen: one button per control type of LocalSaveData.m_controlType as ActionMain
/// reads it (0 "VirtualKeyAuto": virtual key, 1 "Swipe": flick), each with a "Check" mark on the chosen one; a click stores
/// the type and sets ActionSettings.InputMode as ActionMain does; the save file is written when the overlay closes.
/// The close button ("BtnClose") is handled by MenuHomeMain.
/// </summary>
public class MenuHomeControlSetting : MonoBhvEx {
	private static readonly ActionSettings.Input[] Types = { ActionSettings.Input.VirtualKeyAuto, ActionSettings.Input.Swipe };
	private GameObject[] mChecks;

	protected override void OnInit() {
		mChecks = new GameObject[Types.Length];
		for (int i = 0; i < Types.Length; ++i) {
			Transform btn = transform.BrutalFind(Types[i].ToString());
			mChecks[i] = btn.BrutalFind("Check").gameObject;
			EventListener el = EventListener.Get(btn.gameObject);
			el.mObj = i;
			el.mOnClickObj = ModeClicked;
		}
		gameObject.SetActive(false);
	}

	protected override void OnActivate(bool immediate = false) {
		UpdateChecks();
		base.OnActivate(immediate);
	}

	protected override void OnDeactivate(bool immediate = false) {
		Singleton<LocalSaveData>.GetInstance().Save();
		base.OnDeactivate(immediate);
	}

	private void ModeClicked(GameObject go, object obj) {
		Singleton<LocalSaveData>.GetInstance().m_controlType = (int)obj;
		ActionSettings.InputMode = Types[(int)obj];
		UpdateChecks();
	}

	private void UpdateChecks() {
		for (int i = 0; i < mChecks.Length; ++i) {
			mChecks[i].SetActive(i == Singleton<LocalSaveData>.GetInstance().m_controlType);
		}
	}
}
