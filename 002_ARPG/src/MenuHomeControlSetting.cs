using UnityEngine;

/// <summary>
/// Control-setting overlay of the home screen: one button per input mode of ActionSettings.Input
/// ("Swipe", "VirtualKeyAuto", "VirtualKeyManual"), each with a "Check" mark on the chosen one;
/// a click sets ActionSettings.InputMode. The close button ("BtnClose") is handled by MenuHomeMain.
/// </summary>
public class MenuHomeControlSetting : MonoBhvEx {
	private GameObject[] mChecks;

	protected override void OnInit() {
		int num = (int)ActionSettings.Input.Num;
		mChecks = new GameObject[num];
		for (int i = 0; i < num; ++i) {
			Transform btn = transform.BrutalFind(((ActionSettings.Input)i).ToString());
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

	private void ModeClicked(GameObject go, object obj) {
		ActionSettings.InputMode = (ActionSettings.Input)(int)obj;
		UpdateChecks();
	}

	private void UpdateChecks() {
		for (int i = 0; i < mChecks.Length; ++i) {
			mChecks[i].SetActive(i == (int)ActionSettings.InputMode);
		}
	}
}
