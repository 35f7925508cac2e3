/*
 * Root for 3D objects in the UI: exposes its transform and GameObject statically, and shrinks
 * itself and its child particles on narrow screens.
 */
using UnityEngine;

public class UIRoot3D : MonoBehaviour {
	
	
	private static GameObject mGo;
	static Transform mTran = null;
	public static Transform GetTransform {
		get { return mTran; }
	}
	public static GameObject GetGameObject {
		get { return mGo; }
	}
	void Awake() {
		mTran      = transform;
        mGo        = gameObject;
		this.enabled = false;

        //アスペクト比が1000/1333のカメラ以下の場合とLobbyHomeのズレを防ぐため調整
        float magnification = 1.5f;//3DのObjの拡大率
        // Example: 4:3 gives 1.333/1.5 ≈ 0.89, so scale and particle sizes shrink; 16:9 gives
        // 1.185 and nothing changes.
        float AntiDisplace = ((float)Screen.width/(float)Screen.height)/magnification;

        //PCのテストが3Ds風になったらエフェクトの粒子が大きくなるので対策
        if(AntiDisplace < 1f){
            transform.localScale = Vector3.one*AntiDisplace;
            childParticleSysResizer(transform, AntiDisplace);
        }
    }

    private void childParticleSysResizer(Transform tran, float scaler)
    {
        // Each object is activated while visited, and its own active flag is restored afterwards.
        bool original = tran.gameObject.activeSelf;
        tran.gameObject.SetActive(true);
        if (tran.particleSystem != null)
        {
            tran.particleSystem.startSize *= scaler;
        }
        for (int i = 0, imax = tran.childCount; i < imax; ++i)
        {
            childParticleSysResizer(tran.GetChild(i), scaler);
        }
        tran.gameObject.SetActive(original);
    }
}
