/*
 * Keeps the shadow at a height of 0.1 every frame while leaving x and z to follow its parent.
 */
using UnityEngine;
using ARPG.Action;

public class EnemyShadow : MonoBehaviour {

	void Update () {
		Vector3 v = transform.position;
		v.y = 0.1f;
		transform.position = v;
	}
}
