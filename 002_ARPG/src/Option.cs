using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of choices on a character-creation page (face type, skin colour, hair style, ...). The
/// choices are the children of the row named "Op0", "Op1", ... in that order; clicking one selects
/// it and calls the update delegate. The selected choice shows its "Selected" child and pops from a
/// larger scale back to its own, which Step eases.
/// </summary>
public class Option {
	private const float POP_SCALE = 1.2f;

	private List<Transform> mOps = new List<Transform>();
	private List<Vector3> mOpScales = new List<Vector3>();
	private UpdateDelegate mUpdate;
	private int mSelection;
	private CustomEase.EaseVal mPopEv;

	public Option(Transform root, UpdateDelegate update, int selection) {
		mUpdate = update;
		for (int i = 0; i < root.childCount; ++i) {
			Transform op = root.GetChild(i);
			int idx;
			if (!op.name.StartsWith("Op") || !int.TryParse(op.name.Substring(2), out idx)) continue;
			while (mOps.Count <= idx) { mOps.Add(null); mOpScales.Add(Vector3.one); }
			mOps[idx] = op;
			mOpScales[idx] = op.localScale;
			EventListener el = EventListener.Get(op.gameObject);
			el.mObj = idx;
			el.mOnClickObj = OpClicked;
		}
		mPopEv = new CustomEase.EaseVal(1f);
		SetSelection(selection);
	}

	private void OpClicked(GameObject go, object obj) {
		int idx = (int)obj;
		if (idx == mSelection) return;
		SetSelection(idx);
		mPopEv.FromTo(POP_SCALE, 1f, 0.2f);
		if (mUpdate != null) mUpdate();
	}

	public void Uninit() {
		for (int i = 0; i < mOps.Count; ++i) {
			if (mOps[i] != null) EventListener.Get(mOps[i].gameObject).mOnClickObj = null;
		}
		mOps.Clear();
		mOpScales.Clear();
		mUpdate = null;
	}

	public int GetSelection() {
		return mSelection;
	}

	/// <summary>Selects a choice without calling the update delegate.</summary>
	public void SetSelection(int selection) {
		mSelection = selection;
		for (int i = 0; i < mOps.Count; ++i) {
			if (mOps[i] == null) continue;
			Transform sel = mOps[i].Find("Selected");
			if (sel != null) sel.gameObject.SetActive(i == mSelection);
			mOps[i].localScale = mOpScales[i];
		}
	}

	/// <summary>Index of the last choice.</summary>
	public int GetMaxSelection() {
		return mOps.Count > 0 ? mOps.Count - 1 : 0;
	}

	public void Step() {
		if (mPopEv.Step() && mSelection >= 0 && mSelection < mOps.Count && mOps[mSelection] != null) {
			mOps[mSelection].localScale = mOpScales[mSelection] * mPopEv.Get();
		}
	}
}
