/*
 * Requests the CubeTest bundle at start. The callback only stores the result, and Update
 * instantiates it once, guarded by m_isEnd.
 */
using UnityEngine;

public class AssetBundleTester : MonoBehaviour {
	Object m_obj;
	bool m_isEnd = false;

	private void Start() {
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);
		AssetbundleLoader2.getInstance().Load("CubeTest", CallBack);
	}
	private void Update() {
		if (m_obj && !m_isEnd) {
			m_isEnd = true;
			Dorbetor.Log.d(m_obj.name + ": Asset bundle is loaded.");
			Instantiate(m_obj);
		}
	}

	public void CallBack(Object _obj) {
		m_obj = _obj;
	}
}
