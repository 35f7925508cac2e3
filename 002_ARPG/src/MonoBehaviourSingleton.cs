/*
 * Gives one shared component per type T. GetInstance creates a GameObject carrying T on first use,
 * and Awake destroys any later copy and keeps the first one across scene loads.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance = null;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject ins = new GameObject(typeof(T).Name);
            
            _instance = ins.AddComponent<T>();
        }
        return _instance;
    }

    // Awake
    void Awake() {
        // すでに生成されていたら削除します
        if (_instance != null) {
            GameObject.Destroy(gameObject);
            return;
        }

        // シーンが切り替わっても破棄しない
        _instance = this as T;
        if (_instance == null) {
            GameObject.Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // Awake直後に呼ぶ
        if (!IsInvoking("PostAwake")) Invoke("PostAwake", 0);
    }

    void OnDestroy() {
        // インスタンスがあったら削除
        if (_instance == this) {
            // OnDestroyでインスタンスを破棄すると例外が発生する為
            // Invokeを使って次のフレームになった時に破棄します
            if (!IsInvoking("PreDestroy")) Invoke("PreDestroy", 0);
            // Clearing the field lets the next GetInstance call build a fresh instance.
            _instance = null;
        }
    }
}
