/*
 * Sets the asset bundle loader's host and version, then clears its cache.
 */
using UnityEngine;

public class AssetBundleTest : MonoBehaviour {
	void Start() {
		AssetbundleLoader2.setUrl(new System.Uri(Boot.ip_addr).Authority);
		AssetbundleLoader2.setVersion("23142");
		AssetbundleLoader2.getInstance().clearCache();
	}
	
	void Update() {
	}
}
