/*
 * Shows errors that Manager reports and offers a button that calls Manager.RemoveCaches. It
 * subscribes to the static Manager.onError in Awake and unsubscribes in OnDestroy, so the static
 * event does not keep calling a destroyed component.
 */
using UnityEngine;


public class Sample4 : MonoBehaviour {

    System.Exception exception;


	protected void Awake() {

        EzfulAssetBundle.Manager.onError += OnError;
	}

	protected void Start () {
	}

    protected void OnDestroy() {
    
        EzfulAssetBundle.Manager.onError -= OnError;
    }

    protected void OnGUI() {

        if (exception != null) {

            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), exception.ToString());
        }

        if (GUI.Button(new Rect(Screen.width - 256, 0, 256, 128), "RemoveCaches")) {

            EzfulAssetBundle.Manager.RemoveCaches();
        }
    }
    
	void OnError(string str, System.Exception e) {

		exception = e;
	}
}
