using UnityEngine;

/// <summary>
/// GameObject helpers.
/// </summary>
public static class GameObjectExtensions {
	/// <summary>True when the object is active in the hierarchy (itself and all its parents).</summary>
	public static bool GetActive(this GameObject go) {
		return go != null && go.activeInHierarchy;
	}
}
