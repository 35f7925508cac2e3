/*
 * Gives this object's Camera to the SoundManager on Awake and detaches it on destroy if the
 * manager was obtained.
 */
using UnityEngine;
// カメラにアタッチするだけのコンポーネント

public class SoundAttachCamera : MonoBehaviour {
	
	private SoundManager manager;

	//--------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake () {
		Camera cameraobj = gameObject.GetComponent<Camera> ();
		
		//マネージャからカメラオブジェクトの情報を渡して更新してもらう
		manager = SoundManager.GetInstance ();
		manager.AttachCamera (cameraobj);
	}
	
	void OnDestroy( )
	{
		if (manager != null) {
			manager.DetachCamera();
		}
	}
}
