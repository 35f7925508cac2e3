/*
 * Steers the object named agent toward this object's position every frame.
 */
using UnityEngine;

public class AgentTarget : MonoBehaviour {
	void Update() {
		GameObject.Find("agent").GetComponent<NavMeshAgent>().SetDestination(transform.position);
	}
}
