/*
 * Keeps an NGUI root and its GUI camera matched to the screen values from Utility.GetScreenParam,
 * once in Awake or every frame when executeInUpdate is set.
 */
using UnityEngine;

public class ScreenFitter : MonoBehaviour
{
	public bool executeInUpdate;
	public UIRoot uiRoot;
	public Camera guiCamera;

	void Awake()
	{
		if (uiRoot == null) {
			uiRoot = GetComponent<UIRoot>();
		}
		if (guiCamera == null) {
			guiCamera = GetComponentInChildren<Camera>();
		}

		// Min, max and manual height are set equal so the root scales to one fixed height.
		uiRoot.manualHeight = Utility.manualHeight;
		uiRoot.maximumHeight = Utility.manualHeight;
		uiRoot.minimumHeight = Utility.manualHeight;
		SetScreenParam();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (executeInUpdate) {
			SetScreenParam();
		}
	}

	private void SetScreenParam()
	{
		int newManualHeight;
		var newRect = Utility.GetScreenParam(out newManualHeight);

		// Each value is written only when it differs from the current one.
		if (uiRoot.manualHeight != newManualHeight) {
			uiRoot.manualHeight = newManualHeight;
			uiRoot.maximumHeight = newManualHeight;
			uiRoot.minimumHeight = newManualHeight;
		}
		if (newRect != guiCamera.rect) {
			guiCamera.rect = newRect;
		}
		// The orthographic size follows the height of the viewport rect.
		if (guiCamera.orthographicSize != newRect.height) {
			guiCamera.orthographicSize = newRect.height;
		}
	}
}
