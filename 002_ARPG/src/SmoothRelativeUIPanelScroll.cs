/*
 * Eases a vertical scroll-view offset from 0 to relativeVal, moves the view each LateUpdate by the
 * change since the last frame, and removes itself when the ease completes.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
public class SmoothRelativeUIPanelScroll : MonoBehaviour 
{
	CustomEase.EaseVal mEv;
	float mPrvVal;
	UIScrollView mSv;

	void LateUpdate()
	{
		if(mEv.Step()) {
			float val = mEv.Get();
			// Only the difference is applied. Ease values 0, 40 and 70 move the view by 40 and
			// then 30.
			mSv.MoveRelative(new Vector3(0.0f, val - mPrvVal, 0.0f));
			mPrvVal = val;

			if(Mathf.Approximately(mEv.GetProgress(), 1.0f)) {
				Destroy(this);
			}
		}
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	/// <param name="sv">ScrollView</param>
	/// <param name="relativeVal">移動量 Relativeなのでデフォルトから変せしない</param>
	/// <param name="frameTake">かかるフレーム数</param>
	public void Init(UIScrollView sv, float relativeVal, float frameTake = 0.3f)
	{
		mSv = sv;
		mSv.currentMomentum = Vector3.zero;	//たまってる慣性も消しとく
		mPrvVal = 0.0f;

		// The first call creates the ease, and later calls restart it from 0.
		if(mEv == null) {
			mEv = new CustomEase.EaseVal(0.0f);
			mEv.To(relativeVal, frameTake);
		}
		else {
			mEv.FromTo(0.0f, relativeVal, frameTake);
		}
	}

	/// <summary>
	/// 開始する
	/// </summary>
	/// <param name="sv">ScrollView</param>
	/// <param name="relativeVal">移動量</param>
	/// <param name="frameTake">かかるフレーム数</param>
	public static void Begin(UIScrollView sv, float relativeVal, float frameTake = 0.3f)
	{
		// Reusing an existing component means a new Begin replaces the remaining motion of one
		// that is still running.
		SmoothRelativeUIPanelScroll srps = sv.GetComponent<SmoothRelativeUIPanelScroll>();
		if(srps == null) {
			srps = sv.gameObject.AddComponent<SmoothRelativeUIPanelScroll>();
		}
		srps.Init(sv, relativeVal, frameTake);
	}
}
