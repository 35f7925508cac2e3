using UnityEngine;

/// <summary>
/// Base of the recycled row views of an InfiniteScrollView: one cloned row object, placed at x/y in
/// the list, that SetData fills with whichever data row it currently shows.
/// </summary>
public class IsvViewObj {
	protected Transform mTran;

	public IsvViewObj(Transform tran, float x, float y) {
		mTran = tran;
		mTran.localPosition = new Vector3(x, y, mTran.localPosition.z);
	}

	public Transform tran {
		get { return mTran; }
	}

	public GameObject go {
		get { return mTran.gameObject; }
	}

	/// <summary>
	/// A copy of the row object beside it (same parent, position, rotation and scale), left showing
	/// what the row shows now; the list animates it away when a row is removed.
	/// </summary>
	public Transform clone {
		get {
			GameObject copy = (GameObject)Object.Instantiate(mTran.gameObject);
			Transform t = copy.transform;
			t.parent = mTran.parent;
			t.localPosition = mTran.localPosition;
			t.localRotation = mTran.localRotation;
			t.localScale = mTran.localScale;
			return t;
		}
	}

	public float x {
		get { return mTran.localPosition.x; }
		set { Vector3 p = mTran.localPosition; p.x = value; mTran.localPosition = p; }
	}

	public float y {
		get { return mTran.localPosition.y; }
		set { Vector3 p = mTran.localPosition; p.y = value; mTran.localPosition = p; }
	}

	public void SetActive(bool active) {
		mTran.gameObject.SetActive(active);
	}

	public virtual void SetData(IsvDataObj dObj, bool selectedObjOnly = false) {
	}

	public virtual void Uninit() {
	}
}
