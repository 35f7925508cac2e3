/*
 * Keeps a shadow object under a character's bones. Each frame it moves to the centre of the
 * tracked bones, turns toward the bone farthest from that centre in the horizontal plane, and
 * stretches along X by that distance. init chooses the tracked bones from the target's hierarchy
 * by name, using one filter when fittingRoomAllowRot is false and another when it is true; that
 * flag also switches the turning off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowResizer : MonoBehaviour {
	public GameObject init_target = null;

	private bool mFittingRoomAllowRot = false;
	public bool fittingRoomAllowRot
	{ set { mFittingRoomAllowRot = value; } }

	public float shadow_scale = 1f;
	public float scale_rate = 5f;
	public float leap_rate = 0.5f;
	private bool mUIShadow = false;
	public bool uiShadow
	{ set { mUIShadow = value; } }

	////---- mono methods -----------------------------
	
	// Use this for initialization
	void Start () {
		if(init_target != null)
			init(init_target.transform);
	}
	
	// ターゲット設定
	public void init(Transform target){
		mTargets = null;
		if(target == null)
			return;

		// This includes inactive children and the target itself.
		mTargets = target.GetComponentsInChildren<Transform>(true);
		if(mTargets == null || mTargets.Length < 1) {
			mTargets = null;
		}
		else if(!mFittingRoomAllowRot) {
			List<Transform> t = new List<Transform>();
			foreach(Transform tr in mTargets){
				// Without rotation allowed, only transforms whose names contain one of these
				// substrings are tracked.
				if( tr.name.Contains("j_te_r") || tr.name.Contains("j_te_l") || tr.name.Contains("j_kao") ||
				    tr.name.Contains("j_kosi") || tr.name.Contains("j_body") || tr.name.Contains("j_cau_d") ||
				    tr.name.Contains("j_asi_r") || tr.name.Contains("j_asi_l")){

					t.Add(tr);
				}
			}
			mTargets = t.ToArray();
		}
		else {
			List<Transform> t = new List<Transform>();
			foreach(Transform tr in mTargets){
				// With rotation allowed, every transform is tracked except names that contain one
				// of these markers or begin with "ac".
				if(	tr.name.LastIndexOf("_bpX") > -1 ||
					tr.name.LastIndexOf("_bcX") > -1 ||
					tr.name.LastIndexOf("_bsX") > -1
					)
					continue;
				if( tr.name.IndexOf("ac") != 0 ) {
					t.Add(tr);
				}
			}
			mTargets = t.ToArray();
		}
		mTarget = target;
	}
	
	// Update is called once per frame
	void Update () {
		if(mTargets == null)
			return;
		// Squared distances are later divided by this scale squared, so a uniformly scaled
		// character gets the same shadow proportions.
		float scale = mTarget.lossyScale.x;

		// 重心を求める
		int posCnt = 0;
		Vector3 centerV = new Vector3( 0.0f, 0.0f );
		// Bones below the shadow's own height are left out of the centre. If all of them are, the
		// shadow is scaled to zero and not moved.
		foreach(Transform tr in mTargets){
			// 足より下のボーンは無視
			if( tr.position.y < this.transform.position.y )
				continue;
			centerV += tr.position;
			++posCnt;
		}
		if(posCnt < 1){
			transform.localScale = new Vector3( 0f, 0f, 0f );
			return;
		}
		centerV /= (float)posCnt;

		// 重心axzから遠方のボーンを求める
		float distant = -1f;
		Vector2 dirV = new Vector2( 0.0f, 0.0f );
		// The farthest-bone search uses squared XZ distance over every tracked bone, including
		// those left out of the centre.
		foreach(Transform tr in mTargets){
			Vector3 calV = tr.position - centerV;
			float lenSq = calV.x*calV.x + calV.z*calV.z;
			if(lenSq > distant){
				distant = lenSq;
				dirV = new Vector2( calV.x, calV.z );
			}
		}

		if(!mFittingRoomAllowRot) {
			// Degrees from radians (57.29578 is 180 over pi). Negating z gives the Y rotation that
			// points the shadow's local X axis at that bone under Unity's clockwise Y rotation.
			float angleF = Mathf.Atan2( -dirV.y, dirV.x ) * 57.29578f;

			// ユーザが回転している場合を考慮して、整数に近づく補正をかける
			float adjustF = transform.eulerAngles.y;
			adjustF -= angleF;
			// The gap between the current heading and the target is wrapped into -90..90 by steps
			// of 180, because a shadow stretched along a line looks the same turned half way.
			// leap_rate then blends: current 100 and target 10 give 90, so with 0.5 the heading
			// becomes 55; current 200 gives 190, wrapped to 10, so 15.
			if(adjustF > 90.0f) {
				for(;adjustF > 90.0f;) {
					adjustF -= 180.0f;
				}
			}
			else if(adjustF < -90.0f) {
				for(;adjustF < -90.0f;) {
					adjustF += 180.0f;
				}
			}

			transform.eulerAngles = new Vector3( 0.0f, angleF + adjustF * leap_rate, 0.0f );
			if (mUIShadow) {
				// The UI shadow gets an extra -15 degree tilt about world X.
				transform.Rotate(-15f, 0f, 0f, Space.World);
			}
		}
		transform.position = centerV;

		if( scale > float.Epsilon ) {
			// X grows with the squared distance over squared scale. For example, distant 0.7,
			// scale 1, shadow_scale 1 and scale_rate 5 give ((0.7-0.2)*0.1+0.2)*5 = 1.25. Y stays
			// 1 and Z is shadow_scale.
			transform.localScale = new Vector3( ((distant/(scale*scale) - 0.2f) * 0.1f/shadow_scale + 0.2f) * scale_rate * shadow_scale, 1f, 1f * shadow_scale );
		}
		else {
			transform.localScale = new Vector3( 0f, 1f, 1f * shadow_scale );

		}
		Vector3 pos = transform.localPosition;
		// Height is fixed at 0.05 in the parent's space after placing the shadow at the centre.
		transform.localPosition = new Vector3( pos.x, 0.05f, pos.z );
	}
	#region 実装

	private Transform		mTarget;
	private Transform[]		mTargets;

    #endregion //実装

}
