/*
 * Sample that separates download from load for a texture directory, with the same Manager setup
 * and Initializer as the other samples. The Download button queues the directory with null as the
 * callback and true as Loader.Add's third argument. The Load button queues it with neither. Both
 * runs end in OnFinished, which takes the three textures from Manager. Release unloads the
 * directory.
 */
using UnityEngine;


public class Sample5 : MonoBehaviour {

    Texture2D textureA;
    Texture2D textureB;
    Texture2D textureC;
    System.Exception exception;
    bool isEnable;


	protected void Awake() {

        EzfulAssetBundle.Manager.hostUrl = "http://" + new System.Uri(Boot.ip_addr).Authority + "/contents/dev/tester/";
        EzfulAssetBundle.Manager.dataVersion = "2.2.7";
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

        if (exception != null) {

            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), exception.ToString());
        }

        // Everything below waits for the Initializer's onCompleted.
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

        // The three buttons stack down the right edge at y = 0, 128 and 256.
        if (GUI.Button(new Rect(Screen.width - 256, 0, 256, 128), "Download")) {

            // The null callback means no per-entry handler; only the run's OnFinished reacts.
            EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetDirectoryData("Assets/EzfulAssetBundle/Samples/Textures/"), null, true);
            EzfulAssetBundle.Loader.Run(OnFinished);
        }

        if (GUI.Button(new Rect(Screen.width - 256, 128, 256, 128), "Load")) {

            EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetDirectoryData("Assets/EzfulAssetBundle/Samples/Textures/"));
            EzfulAssetBundle.Loader.Run(OnFinished);
        }

        // Release unloads the directory from Manager; the texture fields are not touched here.
        if (GUI.Button(new Rect(Screen.width - 256, 256, 256, 128), "Release")) {

            EzfulAssetBundle.Manager.UnloadDirectory("Assets/EzfulAssetBundle/Samples/Textures/", true);
        }
    }

    protected void OnFinished() {

        // OnFinished runs after both kinds of run, so after Download it also pulls the textures
        // from Manager.
        textureA = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/a.png") as Texture2D;

        textureB = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/b.png") as Texture2D;

        textureC = EzfulAssetBundle.Manager.Load("Assets/EzfulAssetBundle/Samples/Textures/c.png") as Texture2D;
    }
}
