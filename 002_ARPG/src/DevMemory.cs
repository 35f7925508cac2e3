using UnityEngine;

/// <summary>
/// Developer memory monitor, added at boot. In LOG mode it writes the managed heap size to the log
/// every LOG_INTERVAL seconds; other code asks isMode to decide whether to show its own debug output.
/// </summary>
public class DevMemory : MonoBehaviour {
	public enum Mode {
		NONE,
		LOG,
	}

	private const float LOG_INTERVAL = 5f;

	public static Mode mode = Mode.NONE;

	private float mNextLog = 0f;

	public static bool isMode(Mode m) {
		return mode == m;
	}

	private void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	private void Update() {
		if (mode != Mode.LOG || Time.time < mNextLog) return;
		mNextLog = Time.time + LOG_INTERVAL;
		Dorbetor.Log.d("DevMemory: managed heap " + (System.GC.GetTotalMemory(false) / 1024) + " KB");
	}
}
