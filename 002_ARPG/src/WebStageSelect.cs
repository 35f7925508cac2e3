/*
 * Registers setStage with WebGUI while this component lives; the handler reads its first argument
 * and returns null.
 */
using UnityEngine;
using System.Collections;

using Dorbetor.Geometry;

public class WebStageSelect : MonoBehaviour {

	void Start () {
		WebGUI.addFunction("setStage", setStage);
	}
	void OnDestroy () {
		WebGUI.delFunction("setStage");
	}


	Hashtable setStage(ArrayList args) {
        int episode_id = (int)(double)args[0];
        
		return null;
	}
}
