/*
 * Effect browser: Start clears the cache, points the HTTP base URL at the host of Boot.ip_addr and
 * fetches both managers. Update waits until DataManager reports loaded, then reads
 * EffectParam.size. OnGUI shows "Loading ..." until then. After that it shows the current id and
 * name, with "-", "+" and a blank replay button that each call Play.
 */
using UnityEngine;
using ARPG.Action;

public class EffectViewer : MonoBehaviour {
	private DataManager dm;
	private ResourceManager rm;
	private int size;
	private int id;
	private bool loading;

	void Start() {
		Caching.CleanCache();

		// Only the authority (host and port) of Boot.ip_addr is kept; the scheme and path are
		// rebuilt here.
		var host = new System.Uri(Boot.ip_addr).Authority;
		Dorbetor.Http.base_url = "http://" + host + "/symfony/web/app_dev.php/";
		Dorbetor.Http.Init(new Dorbetor.HttpConnector.Creater(Dorbetor.UniWebConnector.Factory));

		this.rm = ResourceManager.get();
		this.dm = DataManager.get();
		loading = true;
	}

	void Update() {
		if (loading && dm.isLoaded()) {
			loading = false;
			size = EffectParam.size;
		}
	}

	private void Play(int i) {
		rm.Clear(false);
		// Adding size keeps the left side non-negative, because C# % keeps the sign. With size 10
		// and id 0, a step of -1 gives 9; a step of 0 replays the same id.
		id = (id + i + size) % size;
		dm.PlayEffect(id, null, true, cb);
	}

	private void cb(GameObject obj, GameObject pre) {
		var anims = obj.GetComponentsInChildren<ParticleSystem>();
	}

	void OnGUI() {
		if (loading || dm == null) {
			GUILayout.BeginArea(new Rect(10, 10, 400, 400));
			GUILayout.Label("Loading ...");
			GUILayout.EndArea();
			return;
		}
		GUILayout.BeginArea (new Rect (10, 10, 400, 400));
		GUILayout.Label (string.Format("Element {0} {1}", id, dm.Effect(id).name));
		GUILayout.EndArea ();
		
		float x = 400;
		float y = 10;

		GUILayout.BeginArea (new Rect (x, y, 20, 20));
		if (GUILayout.Button ("-")) {
			Play(-1);
		}
		GUILayout.EndArea ();

		GUILayout.BeginArea (new Rect (x + 20, y, 20, 20));
		if (GUILayout.Button ("+")) {
			Play(1);
		}
		GUILayout.EndArea ();

		GUILayout.BeginArea (new Rect (x + 40, y, 20, 20));
		if (GUILayout.Button ("")) {
			Play(0);
		}
		GUILayout.EndArea ();
	}
}
