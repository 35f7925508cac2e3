/*
 * Sample that loads and releases three textures one at a time. Awake and Start set up Manager and
 * the Initializer as in the other samples. For each texture, OnGUI shows a Load button while its
 * field is null. Pressing it queues that single entry with its own callback and runs the static
 * Loader, and the callback takes the object from Manager. Once the field is set, the texture is
 * drawn and a Release button unloads that path from Manager.
 */
using UnityEngine;


public class Sample2 : MonoBehaviour {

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

        // Nothing below is drawn until initialization completes; only the error label can appear
        // before that.
        if (!isEnable) { return; }

        if (textureA == null) {

            // The three buttons share the bottom row at x = 0, 256 and 512, each 256 by 128.
            if (GUI.Button(new Rect(0, Screen.height - 128, 256, 128), "LoadA")) {

                // The callback receives the entry's Data when its load ends; Run is called with no
                // handlers here.
                EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetData("Assets/EzfulAssetBundle/Samples/Textures/a.png"), OnLoadedA);
                EzfulAssetBundle.Loader.Run();
            }

        } else { 
        
            // A is drawn in the top-left corner at 256 by 256.
            GUI.DrawTexture(new Rect(0, 0, 256, 256), textureA);

            if (GUI.Button(new Rect(0, Screen.height - 128, 256, 128), "ReleaseA")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/a.png", true);
            }
        }

        if (textureB == null) {
        
            if (GUI.Button(new Rect(256, Screen.height - 128, 256, 128), "LoadB")) {

                EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetData("Assets/EzfulAssetBundle/Samples/Textures/b.png"), OnLoadedB);
                EzfulAssetBundle.Loader.Run();
            }

        } else {

            // Offsetting by half the 256 size centres B: on a 1280 by 720 screen it lands at (512,
            // 232).
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - 128, Screen.height * 0.5f - 128, 256, 256), textureB);

            if (GUI.Button(new Rect(256, Screen.height - 128, 256, 128), "ReleaseB")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/b.png", true);
            }
        }

        if (textureC == null) {
        
            if (GUI.Button(new Rect(512, Screen.height - 128, 256, 128), "LoadC")) {

                EzfulAssetBundle.Loader.Add(EzfulAssetBundle.Manager.GetData("Assets/EzfulAssetBundle/Samples/Textures/c.png"), OnLoadedC);
                EzfulAssetBundle.Loader.Run();
            }

        } else {
        
            // C sits in the bottom-right corner, flush with both edges.
            GUI.DrawTexture(new Rect(Screen.width - 256, Screen.height - 256, 256, 256), textureC);

            if (GUI.Button(new Rect(512, Screen.height - 128, 256, 128), "ReleaseC")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/c.png", true);
            }
        }
    }

    /// <summary>
    /// The Data overload of Manager.Load is used, so the object comes straight from the entry that
    /// just finished.
    /// </summary>
    void OnLoadedA(EzfulAssetBundle.Data data) {

        textureA = EzfulAssetBundle.Manager.Load(data) as Texture2D;
    }

    void OnLoadedB(EzfulAssetBundle.Data data) {

        textureB = EzfulAssetBundle.Manager.Load(data) as Texture2D;
    }

    void OnLoadedC(EzfulAssetBundle.Data data) {

        textureC = EzfulAssetBundle.Manager.Load(data) as Texture2D;
    }
}
