/*
 * Lets a renderer-based object, such as a particle effect, take part in UIPanel draw order. It
 * registers as a widget with a degenerate off-screen quad, while its renderer draws with copies of
 * its materials. OnUpdate copies the draw call's finalRenderQueue into those copies and into the
 * copies given to child particle systems, so they sort with the panel's other widgets. The
 * material getter creates the copies on first use while playing, and OnDestroy destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// UIWidget継承。UIPanelからUIDrawCallにマージして描画する用。
// Materialはコピーを保持し、Unity管理用Materialの変更が描画に影響しないようにする。
// RenderQueueはDrawCallのfinalRenderQueueを反映する。

[ExecuteInEditMode]
public class UIUnity : UIWidget {

	public override Material material {
		get {
			if (!Application.isPlaying) {
				return null;
			}
			if (!HasSharedMaterial()) {
				Debug.LogError("Renderer or Material is not found.\n"+ ArpgExtensions.GetFullPath(this.gameObject));
				return null;
			}
			// Own clones go first in mats and become mOwnMats. Child particle renderers without
			// their own UIUnity get clones as their shared materials, appended after, so
			// mCachedMats holds both sets.
			if(!MatAvailable(mCachedMats)) {
				int cnt = cachedRndr.sharedMaterials.Length;
				List<Material> mats = new List<Material>();
				for(int i = 0; i < cnt; ++i) {
					Material mat = new Material(cachedRndr.sharedMaterials[i]);
					mat.name = cachedRndr.sharedMaterials[i].name + " (" + this.gameObject.name + ")";
					mats.Add(mat);
				}
				mOwnMats = mats.ToArray();
				
				ParticleSystem[] pss = this.transform.GetComponentsInChildren<ParticleSystem>();
                for (int j = 0, jmax = pss.Length; j < jmax; ++j)
                {
					if (pss[j].transform != this.transform && pss[j].transform.GetComponent<UIUnity>() == null) {
						Debug.Log("pss[" + j + "] " + pss[j].name);
						Renderer rndr = pss[j].renderer;
						if (rndr != null) {
							Material[] pmats = new Material[rndr.sharedMaterials.Length];
							for(int i = 0, icnt = rndr.sharedMaterials.Length; i < icnt; ++i) {
								Material mat = new Material(rndr.sharedMaterials[i]);
								mat.name = rndr.sharedMaterials[i].name + " (" + pss[j].name + ")";
								mats.Add(mat);
								pmats[i] = mat;
							}
							rndr.sharedMaterials = pmats;
						}
					}
				}

				
				mCachedMats = mats.ToArray();
			}
			if (MatAvailable (mCachedMats) && Application.isPlaying && cachedRndr.materials != mOwnMats) {
				cachedRndr.materials = mOwnMats;
			}
			// The first own clone is what the panel sees as this widget's material.
			return mCachedMats[0];
		}
		set {
			throw new System.NotImplementedException(this.GetType() + " has no material setter");
		}
	}
	public override Shader shader {
		
		get {
			if (!Application.isPlaying) {
				return null;
			}
			if (MatAvailable(mCachedMats)) {
				return mCachedMats[0].shader;
			}
			return null;
		}
		set {
			throw new System.NotImplementedException(this.GetType() + " has no shader setter");
		}
	}
	// RenderQueue値を外部から参照できるように
	public int renderQDisp {
		get { return mRenderQDisp; }
	}
	public int depth {
		get {
			return mDepth;
		}
		
		set {
			// Removing and re-adding moves the widget to its new depth in the panel; in edit mode
			// the panel is also sorted and rebuilt at once.
			if(mDepth != value) {
				if(panel != null) {
					panel.RemoveWidget(this);
				}
				
				mDepth = value;

				if (panel != null)
				{
					panel.AddWidget(this);
				
					if(!Application.isPlaying) {
                        panel.SortWidgets();
                        panel.RebuildAllDrawCalls(); 
					}
				}
			}
		}
	}
	// ParticleSystemも一緒にRenderQの反映をするため
	int sysRenderQ {
		get { return drawCall.finalRenderQueue; }
		set {
			// Writes only on change; starts at -1 so the first queue from OnUpdate gets applied.
			if (MatAvailable (mCachedMats) && mRenderQDisp != value) {
				mRenderQDisp = value;
				
				for(int i = 0, imax = mCachedMats.Length; i < imax; ++i) {
					if(mCachedMats[i].renderQueue != mRenderQDisp) {
						mCachedMats[i].renderQueue = mRenderQDisp;
					}
				}
			}
		}
	}
	int mRenderQDisp = -1;
	
	/// <summary>
	/// False for null, for an empty array, or for any null element.
	/// </summary>
	bool MatAvailable(Material [] mats) {
		if(mats != null) {
			int cnt = mats.Length;
			if(cnt == 0) {
				return false;
			}
			for(int i = 0; i < cnt; ++i) {
				if(mats[i] == null) {
					return false;
				}
			}
			return true;
		}
		return false;
	}
	
	Renderer mCachedRndr = null;
	Renderer cachedRndr {
		get {
			if (mCachedRndr == null) {
				mCachedRndr = renderer;
			}
			return mCachedRndr;
		}
	}
	bool HasSharedMaterial() {

		if (cachedRndr != null && MatAvailable(cachedRndr.sharedMaterials)){
			return true;
		}
		else {
			return false;
		}
	}
	Material[] mCachedMats = null;
	Material[] mOwnMats = null;

	protected virtual void Awake() {
		base.Awake();
			depth = mDepth;
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		if (Application.isPlaying && drawCall != null) {
			sysRenderQ = drawCall.finalRenderQueue;
		}
	}

	/*
        以下、「UIWidget」のメッシュ設定に関わる処理のためそのままでOK
    */

	#region (drawCallに頂点データを渡すための) UIWidget のメソッドのオーバーライド

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
		// All four vertices sit on one far point, so the quad has no area and draws nothing while
		// still giving the widget a place in the draw call.
		verts.Add(new Vector3(10000f , 10000f));	// 適当
		verts.Add(new Vector3(10000f , 10000f));	// 適当
		verts.Add(new Vector3(10000f , 10000f));	// 適当
		verts.Add(new Vector3(10000f , 10000f));	// 適当
		uvs.Add(new Vector2(0, 0));
		uvs.Add(new Vector2(0, 1));
		uvs.Add(new Vector2(1, 1));
		uvs.Add(new Vector2(1, 0));
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
	}

    #endregion

	void OnDestroy() {
		// Clones exist only if the renderer was fetched; mOwnMats holds the same objects as the
		// front of mCachedMats, so this loop frees them too.
		if (mCachedRndr != null) {
			mCachedRndr = null;
			if(mCachedMats != null) {
				int cnt = mCachedMats.Length;
				for(int i = 0; i < cnt; ++i) {
					Object.DestroyImmediate(mCachedMats[i]);
					mCachedMats[i] = null;
				}
				mCachedMats = null;
			}
		}
	}
}
