using UnityEngine;

/// <summary>
/// HUD element made by AddUnitHUD under the UI camera; it follows its target's position each frame.
/// </summary>
public class UnitHUD : MonoBehaviour {
	public Transform target;

	void LateUpdate() {
		if (target != null) {
			transform.position = target.position;
		}
	}
}
