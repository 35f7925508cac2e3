using UnityEngine;

public class AssetBundleTest : MonoBehaviour {
	void Start() {
		// Set before the loader instance is fetched and its cache cleared.
		AssetbundleLoader2.setUrl("10.25.144.1");
		AssetbundleLoader2.setVersion("23142");
		AssetbundleLoader2.getInstance().clearCache();
	}
	
	void Update() {
	}
}
