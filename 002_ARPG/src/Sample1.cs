/*
 * Sample that loads a texture directory as one batch. Awake sets Manager's host URL, data version
 * and language before Start runs the Initializer. Its onCompleted unlocks the GUI, and onError
 * keeps the exception for a full-screen label. The Load button queues every entry under the
 * directory and runs Loader; when the run finishes, OnFinished takes the three textures from
 * Manager. Release unloads the directory from Manager.
 */
using UnityEngine;


public class Sample1 : MonoBehaviour {

    Texture2D textureA;
    Texture2D textureB;
    Texture2D textureC;
    System.Exception exception;
    bool isEnable;


	protected void Awake() {

        // Uri.Authority keeps only the host and, when it is not the default, the port of
        // Boot.ip_addr, so any path or query in it is dropped before the fixed content path is
        // appended.
        EzfulAssetBundle.Manager.hostUrl = "http://" + new System.Uri(Boot.ip_addr).Authority + "/contents/dev/tester/";
        EzfulAssetBundle.Manager.dataVersion = "2.2.8";
        EzfulAssetBundle.Manager.language = EzfulAssetBundle.Define.Language.jp;
	}

	protected void Start () {

        new EzfulAssetBundle.Initializer()
        {
            onCompleted = () => {
                isEnable = true;
            },
            onError = (string path, System.Exception e) => {
                exception = e;
            }
        }.Load(false);
	}

    protected void OnGUI() {

        // The error label is drawn before the isEnable check, so it also shows when initialization
        // failed.
        if (exception != null) {

            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), exception.ToString());
        }

        // Textures and buttons stay hidden until the Initializer reports completion.
        if (!isEnable) { return; }

        if (textureA != null) {

            GUI.DrawTexture(new Rect(0, 0, 256, 256), textureA);
        }

        if (textureB != null) {

            GUI.DrawTexture(new Rect(Screen.width * 0.5f - 128, Screen.height * 0.5f - 128, 256, 256), textureB);
        }

        if (textureC != null) {

            GUI.DrawTexture(new Rect(Screen.width - 256, Screen.height - 256, 256, 256), textureC);
        }

        // Each press queues the directory again and starts another run.
        if (GUI.Button(new Rect(Screen.width - 256, 0, 256, 128), "Load")) {

            EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetDirectoryData("Assets/EzfulAssetBundle/Samples/Textures/"));
            EzfulAssetBundle.Loader.Run(OnFinished);
        }

        if (GUI.Button(new Rect(Screen.width - 256, 128, 256, 128), "Release")) {

            EzfulAssetBundle.Manager.UnloadDirectory("Assets/EzfulAssetBundle/Samples/Textures/", true);
        }
    }

    protected void OnFinished() {

        // The as cast yields null for anything that is not a Texture2D, and OnGUI then skips
        // drawing that slot.
        textureA = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/a.png") as Texture2D;

        textureB = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/b.png") as Texture2D;

        textureC = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/c.png") as Texture2D;
    }
}
