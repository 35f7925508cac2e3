using UnityEngine;

/// <summary>
/// One shared component of type T. GetInstance returns the live one, adopting a T already in the
/// scene or else creating a GameObject named after T that survives scene loads. Subclasses keep
/// their own Awake; Destroy removes the instance's GameObject so the next GetInstance builds anew.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance = null;

	public static T Instance {
		get { return GetInstance(); }
	}

	public static T GetInstance() {
		if (_instance == null) {
			_instance = (T)Object.FindObjectOfType(typeof(T));
			if (_instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
		}
		return _instance;
	}

	public static bool Exists() {
		if (_instance == null) {
			_instance = (T)Object.FindObjectOfType(typeof(T));
		}
		return _instance != null;
	}

	public static void Destroy() {
		if (_instance != null) {
			Object.Destroy(_instance.gameObject);
		}
		_instance = null;
	}
}
