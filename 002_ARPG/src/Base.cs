using UnityEngine;

/// <summary>
/// Common MonoBehaviour base of the screen controllers: removal of a tween component held in a field,
/// and a checked assertion that logs when its condition fails.
/// </summary>
public class Base : MonoBehaviour {
	public static void SafeDestroy<T>(ref T comp) where T : Component {
		if (comp != null) {
			Object.Destroy(comp);
		}
		comp = null;
	}

	public static void ASSERT(bool condition, string message) {
		if (!condition) {
			Dorbetor.Log.e("ASSERT: " + message);
		}
	}
}
