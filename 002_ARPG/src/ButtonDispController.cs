using UnityEngine;

public class ButtonDispController : Base {
	
	// Use this for initialization
	void Start() {

	}
	
	// Update is called once per frame
	void Update() {
	
	}

	void OnTriggerEnter(Collider other) {
	}

	void OnTriggerExit(Collider other) {
	}
}
