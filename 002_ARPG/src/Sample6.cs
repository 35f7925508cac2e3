/*
 * Sample that loads textures one at a time through a SimplexLoader component instead of the static
 * Loader, with the library's verbose output switched on. Each Load call adds a new SimplexLoader
 * to this game object and queues one entry. The entry's callback picks the texture field by the
 * entry's file name, and the run gets finish, error and warning handlers. OnFinished destroys the
 * loader afterwards. Warnings and errors are both kept in exception for the full-screen label, and
 * Release buttons unload single paths from Manager.
 */
using UnityEngine;


public class Sample6 : MonoBehaviour {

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

        // Turned on before the Initializer runs, so initialization output is included too.
        EzfulAssetBundle.Verbose.IsEnabled = true;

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

        // Each slot shows Load while its field is null and Release once it is set.
        if (textureA == null) {

            if (GUI.Button(new Rect(0, Screen.height - 128, 256, 128), "LoadA")) {

                Load("Assets/EzfulAssetBundle/Samples/Textures/a.png");
            }

        } else {

            GUI.DrawTexture(new Rect(0, 0, 256, 256), textureA);

            if (GUI.Button(new Rect(0, Screen.height - 128, 256, 128), "ReleaseA")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/a.png", true);
            }
        }

        if (textureB == null) {

            if (GUI.Button(new Rect(256, Screen.height - 128, 256, 128), "LoadB")) {

                Load("Assets/EzfulAssetBundle/Samples/Textures/b.png");
            }

        } else {

            GUI.DrawTexture(new Rect(Screen.width * 0.5f - 128, Screen.height * 0.5f - 128, 256, 256), textureB);

            if (GUI.Button(new Rect(256, Screen.height - 128, 256, 128), "ReleaseB")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/b.png", true);
            }
        }

        if (textureC == null) {

            if (GUI.Button(new Rect(512, Screen.height - 128, 256, 128), "LoadC")) {

                Load("Assets/EzfulAssetBundle/Samples/Textures/c.png");
            }

        } else {

            GUI.DrawTexture(new Rect(Screen.width - 256, Screen.height - 256, 256, 256), textureC);

            if (GUI.Button(new Rect(512, Screen.height - 128, 256, 128), "ReleaseC")) {

                EzfulAssetBundle.Manager.Unload("Assets/EzfulAssetBundle/Samples/Textures/c.png", true);
            }
        }
    }

    /// <summary>
    /// filePath must be one of the three texture paths, or the callback below matches no field.
    /// </summary>
    protected void Load(string filePath) {

        var onLoaded = new System.Action<EzfulAssetBundle.Data>(
            (EzfulAssetBundle.Data _data) => {

                // fileName is file + "." + ext, so only entries named exactly a.png, b.png or
                // c.png set a field; any other entry is ignored.
                if (_data.fileName == "a.png") {

                    textureA = EzfulAssetBundle.Manager.Load(_data) as Texture2D;

                } else if (_data.fileName == "b.png") {

                    textureB = EzfulAssetBundle.Manager.Load(_data) as Texture2D;

                } else if (_data.fileName == "c.png") {

                    textureC = EzfulAssetBundle.Manager.Load(_data) as Texture2D;
                }
            }
        );

        // Each request gets its own component, so one request's loader is not shared with
        // another's.
        var loader = gameObject.AddComponent<EzfulAssetBundle.SimplexLoader>();
        loader.Add(EzfulAssetBundle.Manager.GetData(filePath), onLoaded);
        // OnFinished is handed the loader that finished, which lets the same handler clean up any
        // of them.
        loader.Run(OnFinished, OnError, OnWarning);
    }

    protected void OnError(string url, System.Exception ex) {

        exception = ex;
    }

    /// <summary>
    /// Warnings are shown exactly like errors.
    /// </summary>
    protected void OnWarning(string url, System.Exception ex) {

        exception = ex;
    }

    protected void OnFinished(EzfulAssetBundle.SimplexLoader simplexLoader) {

        // ダウンロードに使用したSimplexLoaderは要らないのでDestroy.
        if (simplexLoader != null) {

            // Only the loader component is destroyed; the game object and this sample stay in
            // place.
            Destroy(simplexLoader);
        }
    }
}
