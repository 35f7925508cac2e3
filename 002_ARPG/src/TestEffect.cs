/*
 * Clears the cache, loads the bundle "Demo_Cam_mon012_a00" through AssetbundleLoader2, and
 * instantiates the result when it arrives.
 */
using UnityEngine;
using ARPG.Action;

public class TestEffect : MonoBehaviour {
	static AssetbundleLoader.CallBack alw;

	void Start () {
		Caching.CleanCache();

		string dataName = "Demo_Cam_mon012_a00";
		AssetbundleLoader2 alw = AssetbundleLoader2.getInstance();
		alw.Load(dataName, (UnityEngine.Object o) => {
			Instantiate(o);
		});
	}

	void Update () {
	}
}
