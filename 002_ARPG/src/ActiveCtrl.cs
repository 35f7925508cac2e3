/*
 * Switches this GameObject, or its direct parent, active or inactive; the parent methods assume a
 * parent exists.
 */
using UnityEngine;

public class ActiveCtrl : Base {
	public void SetEnable() {
		gameObject.SetActive(true);
	}
	public void SetDisable() {
		gameObject.SetActive(false);
	}
	
	public void SetParentEnable() {
		transform.parent.gameObject.SetActive(true);
	}
	public void SetParentDisable() {
		transform.parent.gameObject.SetActive(false);
	}
}
