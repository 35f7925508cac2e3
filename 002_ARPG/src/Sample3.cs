/*
 * Stress sample for AssetManager. After the Initializer completes, it spawns 20 by 30 = 600 copies
 * of the "Prefabs/texture" prefab. Each copy gets an AssetProxy that requests one of three
 * textures at random, so many proxies share each bank entry and each path's single load. A shared
 * onLoaded handler writes the delivered texture into the object's SampleTexture, which draws it in
 * its own 32-pixel cell. Errors are kept and shown full-screen.
 */
using UnityEngine;


public class Sample3 : MonoBehaviour {

    System.Exception exception;


	protected void Awake() {

        EzfulAssetBundle.Manager.hostUrl = "http://" + new System.Uri(Boot.ip_addr).Authority + "/contents/dev/tester/";
        EzfulAssetBundle.Manager.dataVersion = "2.2.7";
        EzfulAssetBundle.Manager.language = EzfulAssetBundle.Define.Language.jp;
	}

	protected void Start () {

        new EzfulAssetBundle.Initializer()
        {
            onCompleted = () => {

                var onLoaded = new System.Action<Object, EzfulAssetBundle.AssetProxy>(
                    (Object obj, EzfulAssetBundle.AssetProxy proxy) => {
                        // One delegate serves every object because it reaches the target through
                        // the proxy passed in; the prefab must carry a SampleTexture component.
                        proxy.GetComponent<SampleTexture>().texture = obj as Texture2D;
                    }
                );

                var pathList = new System.Collections.Generic.List<string>();
                pathList.Add("Assets/EzfulAssetBundle/Samples/Textures/a.png");
                pathList.Add("Assets/EzfulAssetBundle/Samples/Textures/b.png");
                pathList.Add("Assets/EzfulAssetBundle/Samples/Textures/c.png");

                for (var y = 0; y < 20; y++) {

                    for (var x = 0; x < 30; x++) {

                        var go = Instantiate(Resources.Load("Prefabs/texture")) as GameObject;

                        // A failed cast leaves go null and that cell is skipped.
                        if (go == null) { continue; }

                        // D2 pads to two digits: y = 3, x = 12 gives "texture_03_12".
                        go.name = string.Format("texture_{0:D2}_{1:D2}", y, x);
                        go.transform.parent = transform;

                        var proxy = go.AddComponent<EzfulAssetBundle.AssetProxy>();
                        var texture = go.GetComponent<SampleTexture>();
                        // Cells tile a 960 by 640 area; the last one, x = 29 and y = 19, starts at
                        // (928, 608).
                        texture.rect = new Rect(x * 32, y * 32, 32.0f, 32.0f);
                        // The handler is attached before Load because Load invokes onLoaded
                        // immediately when the texture is already cached.
                        proxy.onLoaded += onLoaded;

                        // Random.Range with int bounds excludes the maximum, so the index is 0, 1
                        // or 2.
                        EzfulAssetBundle.AssetManager.Load(pathList[Random.Range(0, 3)], proxy);
                    }
                }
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
    }
}
