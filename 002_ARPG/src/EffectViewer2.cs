/*
 * Plays any resource by typed name: the PLAY button destroys the previous instance and asks
 * ResourceManager to play the text-field name. The GUI shows "Loading ..." until the callback
 * stores the new object.
 */
using UnityEngine;
using ARPG.Action;

public class EffectViewer2 : MonoBehaviour {
	private ResourceManager rm;
	private bool loading;
	private string file = string.Empty;
	GameObject obj;

	void Start() {
		Caching.CleanCache();

		var host = new System.Uri(Boot.ip_addr).Authority;
		Dorbetor.Http.base_url = "http://" + host + "/symfony/web/app_dev.php/";
		Dorbetor.Http.Init(new Dorbetor.HttpConnector.Creater(Dorbetor.UniWebConnector.Factory));

		this.rm = ResourceManager.get();
	}

	void Update() {
	}

	private void Play() {
		if (obj != null) {
			GameObject.Destroy(obj);
		}
		// Hides the text field and button until the callback clears the flag, so another Play
		// cannot start meanwhile.
		loading = true;
		rm.Play(this.file, (GameObject o, GameObject p) => {
			obj = o;
			loading = false;
		});
	}

	void OnGUI() {
		if (loading) {
			GUILayout.BeginArea(new Rect(500, 300, 400, 400));
			GUILayout.Label("Loading ...");
			GUILayout.EndArea();
			return;
		}
		float x = 880;
		float y = 30;
		GUILayout.BeginArea (new Rect (x, y, 200, 60));
		this.file = GUILayout.TextField (this.file);
		if (GUILayout.Button ("PLAY")) {
			Play ();
		}
		GUILayout.EndArea ();
	}
}
