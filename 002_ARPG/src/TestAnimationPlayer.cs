/*
 * Cycles through the states of the attached legacy Animation, showing the current name with
 * previous, next and replay buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestAnimationPlayer : MonoBehaviour {
	private int size;
	private int id;
	private List<string> list = new List<string>();

	void Awake() {
		// Collects state names once in Awake; the index order follows the component's enumeration.
		foreach (AnimationState animState in animation) {
			list.Add(animState.name);
		}
		this.size = list.Count;
		id = 0;
	}

	private void changeAnimation(int i) {
		// Wraps the index like the effect viewer: with 4 states, id 0 and step -1 gives 3. With no
		// states, size is 0 and the modulo throws.
		id = (id + i + size) % size;
		animation.Play(list[id]);
	}

	void OnGUI() {
		GUILayout.BeginArea (new Rect(10, 10, 400, 400));
		GUILayout.Label (string.Format("Element {0} {1}", id, list[id]));
		GUILayout.EndArea ();
		
		GUILayout.BeginArea (new Rect (200, 10, 20, 20));
		if (GUILayout.Button ("-")) {
			changeAnimation(-1);
		}
		GUILayout.EndArea ();

		GUILayout.BeginArea (new Rect (220, 10, 20, 20));
		if (GUILayout.Button ("+")) {
			changeAnimation(1);
		}
		GUILayout.EndArea ();

		GUILayout.BeginArea (new Rect (240, 10, 20, 20));
		if (GUILayout.Button ("")) {
			changeAnimation(0);
		}
		GUILayout.EndArea ();
	}
}
