using UnityEngine;
using ARPG.Action;

public class SkipMenu : MonoBehaviour {
	DataManager dm;

	// Use this for initialization
	void Start () {
		dm = DataManager.get ();
	}
	
	// Update is called once per frame
	void Update () {
		// Polls every frame and switches scene on the first frame the data reports as loaded.
		if (dm.isLoaded ()) {
			Application.LoadLevel ("ActionMain");
		}
	}
}
