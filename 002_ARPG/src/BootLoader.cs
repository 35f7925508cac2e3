using UnityEngine;

public class BootLoader : MonoBehaviour {
	ARPG.Action.DataManager dm;
	int status = 0;
	
	// Use this for initialization
	void Awake () {
		Application.targetFrameRate = 60;
		Dorbetor.Scene.DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if( status == 0 ){
			if( Boot.isDoneInit() ){
				dm = ARPG.Action.DataManager.get();
				status ++;
			}
		}else if( status == 1 && dm.isLoaded() ){
			// Waits for both the boot init and the data load before removing itself; status 1 is
			// only reached after dm is fetched, so dm is never null here.
			Destroy(gameObject);
		}
	}
}
