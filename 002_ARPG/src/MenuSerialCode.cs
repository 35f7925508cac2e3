/*
 * Fades a serial-code panel in and out and opens a page made of
 * MenuInvitation.serialCodeInputUrlPrefix followed by the typed code. Init wires the send button
 * and starts hidden; Show and Hide set the ease target, and Update applies the eased alpha to the
 * root and banners.
 */
using UnityEngine;


public class MenuSerialCode : MenuBase {
	CustomEase.EaseVal rootEv;
	UIWidget rootWdg;

	UIPanel bannerPanel;
	UIScrollView bannerSrlView;

	UIInput input;
	UILabel label;

	void Awake() {
		Init();
	}

	public void Init() {
		// Repeat calls do nothing once input is set.
		if (input != null) return;

		rootEv = new CustomEase.EaseVal();

		rootWdg = transform.GetComponent<UIWidget>();

		bannerPanel = transform.BrutalFind("Banners").GetComponent<UIPanel>();
		bannerSrlView = transform.BrutalFind("Banners").GetComponent<UIScrollView>();

		bannerPanel.alpha = rootWdg.alpha = rootEv.Get();

		input = transform.BrutalFind("Input").GetComponent<UIInput>();
		label = transform.BrutalFind("Input/Lbl").GetComponent<UILabel>();
		input.value = label.text = string.Empty;
		input.defaultText = "シリアルコードを入力してください";

		EventListener.Get(transform.BrutalFind("SendBtn").gameObject).mOnClick = SendBtnCb;

		gameObject.SetActive(false);
	}

	private void SendBtnCb(GameObject go) {
		Application.OpenURL(MenuInvitation.serialCodeInputUrlPrefix + input.value);
	}

	public void Show() {
		rootEv.To(1f, 0.3f);
		gameObject.SetActive(true);

		// ASLO WIDGET IS ON CLIP PANEL
		bannerSrlView.ResetPositionHack(1f);
	}

	void Update () {
		if (rootEv.Step()) {
			bannerPanel.alpha = rootWdg.alpha = rootEv.Get();

			// The panel deactivates only once fully transparent.
			if (rootWdg.alpha == 0f) {
				gameObject.SetActive(false);
			}
		}
	}

	public void Hide(bool immediate = false) {
		rootEv.To(0f, 0.3f);
	}

	public bool IsReturnable() {
		// True only at full alpha, so not during a fade.
		return rootWdg.alpha == 1f;
	}

	public bool IsHidden() {
		return !gameObject.activeSelf;
	}
}
