using UnityEngine;
using ARPG.Action;

public class TestStage : MonoBehaviour {
	public string scene;

	// Use this for initialization
	void Start () {
		// An empty scene name skips loading entirely.
		if (!string.IsNullOrEmpty (this.scene)) {
			var file = this.scene;
			var alw = TestAssetbundleLoader.getInstance ();
			alw.Load (
				file,
				(Object obj) => {
					// The bundle file and the scene to load share the same name.
					Application.LoadLevel (this.scene);
				}
			);
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
