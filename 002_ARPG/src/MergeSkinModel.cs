/*
 * Builds one skinned mesh from all SkinnedMeshRenderers under a master object, including inactive
 * ones, and puts it on a new child of slaveRoot. Merge first clears slaveRoot and rebuilds the
 * master's bone hierarchy by name under the new object through CopyBones. It then combines all
 * submeshes and rewrites each vertex bone index so it points into the rebuilt hierarchy.
 * AttachBondPose makes bind poses from that hierarchy's current pose. The static mWork holds the
 * state these steps share; Merge creates it at the start and clears it at the end, so
 * AttachBondPose only works inside a Merge call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// influenceを持つtransformからボーンを作り、スキンメッシュを作成します。
/// </summary>
public static class MergeSkinModel
{
	public static GameObject Merge(GameObject master, GameObject slaveRoot )
	{
		// slaveRootに関係ないデータがあったら削除
		Transform slaveRootTr = slaveRoot.transform;
		// Unity defers Destroy to the end of the frame, so the old children stay in the hierarchy
		// for the rest of this call. New bones are searched only under the new object, never under
		// slaveRoot directly.
		for( int i=slaveRootTr.childCount-1; 0 <= i; --i )
		{
			Object.DestroyObject( slaveRootTr.GetChild(i).gameObject );
		}

		GameObject slave = new GameObject( master.name + "(Merged)" );

		slave.layer = slaveRoot.layer;
		slave.transform.parent = slaveRoot.transform;

		mWork = new Work();
		int masterChildCount = master.transform.childCount;
		// Each direct child of master is passed as the source, so that child's own children are
		// matched or created directly under the new object, and the child itself is not copied.
		for( int i=0; i<masterChildCount; ++i )
		{
			Transform m = master.transform.GetChild( i );
			
			// m と SlaveRootの子を比較して、無ければ作る
			CopyBones( m, slave.transform );
		}

		// The new object itself comes first, then its descendants. This array order defines every
		// merged bone index, the bind pose order and the renderer's bones, so the three stay
		// aligned.
		mWork.mSlaveTransforms = slave.GetComponentsInChildren<Transform>(true);

		// ボーンのインデックスをリストにキャッシュしておく
		int slaveBoneIndex = 0;
		foreach( Transform boneTr in mWork.mSlaveTransforms )
		{
			// Each bone name maps to its first position in that order; a later transform with a
			// duplicate name keeps the earlier index.
			if( !mWork.mTargetBoneIndeces.ContainsKey( boneTr.name ) )
			{
				mWork.mTargetBoneIndeces.Add( boneTr.name, slaveBoneIndex );
			}
			++slaveBoneIndex;
		}

		// Remap table from combined-mesh bone index to merged bone index; it starts with 1024
		// entries and grows when bone count times submesh count over all renderers needs more.
		int[] boneIndexTmp = new int[1024];	// 裏地とか考慮して余裕を持つ

		// メッシュをコンバインする
		int allBoneIndex = 0;

		// Renderers are processed in this order, which fixes the order of materials, combine
		// entries and remap blocks; all three must stay in step.
		mWork.mSkinMeshRenderes = master.GetComponentsInChildren<SkinnedMeshRenderer>(true);

		foreach( SkinnedMeshRenderer m in mWork.mSkinMeshRenderes )
		{
			mWork.mMaterials.AddRange( m.sharedMaterials );

			Mesh mesh = m.sharedMesh;
			int subMeshCount = mesh.subMeshCount;

			List<CombineInstance> combineInstance = new List<CombineInstance>();

			// ここは、maxsubmeshcount分作って、あとで、そのサブメッシュを消すみたいなことになるので、ここでaddしたcombinInstanceがすべてのサブメッシュ用として使われるわけでは無い
			for( int i=0; i<subMeshCount; ++i )
			{
				// There is one combine entry per submesh, and the identity matrix leaves vertices
				// in each mesh's own space.
				CombineInstance ci = new CombineInstance();
				ci.mesh				= mesh;
				ci.subMeshIndex		= i;
				ci.transform		= Matrix4x4.identity;
				mWork.mCombineInstance.Add( ci );
			}

			Transform[] targetTransforms = m.bones;
			int targetTransformsCount = targetTransforms.Length;
			// This renderer owns a block of bone count times submesh count remap entries starting
			// at allBoneIndex, one slice per submesh. Example: 30 bones and 2 submeshes after an
			// earlier total of 40 need entries up to 100.
			int neededBoneIndexCount = allBoneIndex + targetTransformsCount * subMeshCount;
			if( boneIndexTmp.Length < neededBoneIndexCount )
			{
				System.Array.Resize( ref boneIndexTmp, neededBoneIndexCount );
			}

			// bone indexが指しているボーン名を先に取りだしておく
			string[] boneNames = new string[ targetTransformsCount ];
			for( int i=0; i<targetTransformsCount; ++i )
			{
				boneNames[i] = targetTransforms[ i ].name;
			}

			BoneWeight[] boneWeights = mesh.boneWeights;
			int boneWeightCount = boneWeights.Length;
			// Only bones that some vertex weight references get an entry in the first slice; the
			// others keep the 0 that array creation or Resize gives them. The dictionary lookup
			// throws if a bone's name has no match in the rebuilt hierarchy.
			for( int wIndex=0; wIndex<boneWeightCount; ++wIndex )
			{
				BoneWeight w = boneWeights[wIndex];
				int boneIndex;

				boneIndex = w.boneIndex0;
				if( 0 <= boneIndex && boneIndex < targetTransformsCount )
				{
					int targetIndex = mWork.mTargetBoneIndeces[ boneNames[ boneIndex ] ];
					boneIndexTmp[ boneIndex + allBoneIndex ] = targetIndex;
				}

				boneIndex = w.boneIndex1;
				if( 0 <= boneIndex && boneIndex < targetTransformsCount )
				{
					int targetIndex = mWork.mTargetBoneIndeces[ boneNames[ boneIndex ] ];
					boneIndexTmp[ boneIndex + allBoneIndex ] = targetIndex;
				}

				boneIndex = w.boneIndex2;
				if( 0 <= boneIndex && boneIndex < targetTransformsCount )
				{
					int targetIndex = mWork.mTargetBoneIndeces[ boneNames[ boneIndex ] ];
					boneIndexTmp[ boneIndex + allBoneIndex ] = targetIndex;
				}

				boneIndex = w.boneIndex3;
				if( 0 <= boneIndex && boneIndex < targetTransformsCount )
				{
					int targetIndex = mWork.mTargetBoneIndeces[ boneNames[ boneIndex ] ];
					boneIndexTmp[ boneIndex + allBoneIndex ] = targetIndex;
				}
			}
			// The first slice is copied into the slice of each further submesh, so every combine
			// entry from this mesh maps bone indices the same way. With 30 bones, 2 submeshes and
			// a start of 40, entries 40..69 are copied to 70..99.
			for( int i=1; i<subMeshCount; ++i )
			{
				System.Array.Copy( boneIndexTmp, allBoneIndex, boneIndexTmp, allBoneIndex + i * targetTransformsCount, targetTransformsCount );
			}

			allBoneIndex += (targetTransformsCount * subMeshCount);
		}

		Mesh resultMesh = new Mesh();
		resultMesh.name = "MergedMesh";
		// mergeSubMeshes false keeps one submesh per combine entry, matching the appended material
		// list; useMatrices false ignores the per-entry transforms.
		resultMesh.CombineMeshes( mWork.mCombineInstance.ToArray(), false, false );

		// This reads mWork.mSlaveTransforms, so it must run before mWork is cleared.
		AttachBondPose( resultMesh, slave );

		int boneWeightCountInMesh	= resultMesh.bindposes.Length;

		BoneWeight[] boneWeights2 = resultMesh.boneWeights;	// c#ではこれget one one access に入って処理がビミョーに遅くなるんだよな
		int i2 = 0;
		int index = 0;
		// Each combined vertex weight is rewritten through the remap table. w is a copy, so
		// results are written back into the array through the running index i2; negative indices
		// are left as they are.
		foreach( BoneWeight w in boneWeights2 )
		{
			if( (index = w.boneIndex0) >= 0 )
			{
				boneWeights2[i2].boneIndex0 = boneIndexTmp[ index ];
			}
			
			if( (index = w.boneIndex1) >= 0 )
			{
				boneWeights2[i2].boneIndex1 = boneIndexTmp[ index ];
			}
			
			if( (index = w.boneIndex2) >= 0 )
			{
				boneWeights2[i2].boneIndex2 = boneIndexTmp[ index ];
			}
			
			if( (index = w.boneIndex3) >= 0 )
			{
				boneWeights2[i2].boneIndex3 = boneIndexTmp[ index ];
			}
			++i2;
		}
		resultMesh.boneWeights = boneWeights2;

		SkinnedMeshRenderer r = slave.AddComponent<SkinnedMeshRenderer>();
		r.sharedMesh = resultMesh;
		r.sharedMaterials = mWork.mMaterials.ToArray();	// させないとmeshと整合性が取れない(マテリアル数とサブメッシュ数が一致しないとだめぽ)
		// This uses the same transform order as the bind poses and the remapped indices.
		r.bones = mWork.mSlaveTransforms;

		mWork = null;

		return slave;
	}

	/// <summary>
	/// master同等の位置にslave(子供)ボーンが無かったら追加していく
	/// </summary>
	static private void CopyBones( Transform master, Transform slave )
	{
		// Each child of master is matched by name among the direct children of slave. A missing
		// child is created with the source's local position, rotation and scale, while an existing
		// match keeps its own values. A ClothBone on the source is added to the target,
		// initialised with the source's init_type, only if the target has none. The call then
		// recurses one level down.
		int childCount = master.childCount;
		for( int i=0; i<childCount; ++i )
		{
			Transform me = master.GetChild( i );


			Transform s = slave.Find( me.name );

			if( s == null )
			{
				GameObject go = new GameObject( me.name );
				go.layer		= slave.gameObject.layer;

				s				= go.transform;
				s.parent		= slave;

				s.localPosition	= me.localPosition;
				s.localRotation	= me.localRotation;
				s.localScale	= me.localScale;
			}

			ClothBone clothBone = me.gameObject.GetComponent<ClothBone>();
			if( clothBone != null ) {
				ClothBone clothWork = s.gameObject.GetComponent<ClothBone>();
				if( clothWork == null ) {
					clothWork = s.gameObject.AddComponent<ClothBone>();
					clothWork.init( clothBone.init_type );
				}
			}

			CopyBones( me, s );	// さらに子供を処理。
		}
	}

	/// <summary>
	/// ルートからボーン位置をたたくようなbonePoseを作る。
	/// </summary>
	static private void AttachBondPose( Mesh mesh, GameObject slave )
	{
		Transform[] slaveTr = mWork.mSlaveTransforms;
		int slaveTrCount = slaveTr.Length;

		Matrix4x4[] bindPose = new Matrix4x4[ slaveTrCount ];

		for( int i=0; i<slaveTrCount; ++i )
		{
			// Each bind pose is the inverse of the bone's world matrix at merge time, so the mesh
			// binds to the rebuilt hierarchy's current pose. Index i matches bone i of the
			// renderer.
			bindPose[i] = slaveTr[i].worldToLocalMatrix;
		}
		
		mesh.bindposes = bindPose;
	}

	static private void DebugDrawBoneWeights( Mesh mesh )
	{
		BoneWeight[] boneWeights = mesh.boneWeights;

		int maxIndex = 0;
		foreach( BoneWeight w in boneWeights )
		{
			if( maxIndex < w.boneIndex0 ) maxIndex = w.boneIndex0;
			if( maxIndex < w.boneIndex1 ) maxIndex = w.boneIndex1;
			if( maxIndex < w.boneIndex2 ) maxIndex = w.boneIndex2;
			if( maxIndex < w.boneIndex3 ) maxIndex = w.boneIndex3;
		}
	}

    #region データ

    /// <summary>
    /// メッシュ作成用のワーク
    /// 使いまわしは一切していない
    /// </summary>
    class Work
    {
		public SkinnedMeshRenderer[]		mSkinMeshRenderes;
		public Transform[]					mSlaveTransforms;		// スレイブに作成したボーン
		public List<Material>				mMaterials				= new List<Material>();
        public List<CombineInstance>		mCombineInstance		= new List<CombineInstance>();
		/// <summary>
		/// Maps a bone name to its index in mSlaveTransforms; it is filled once per Merge before
		/// any weight is remapped.
		/// </summary>
		public Dictionary<string, int>		mTargetBoneIndeces		= new Dictionary<string, int>();

		public void Destroy()
		{
			// 自分で作成したやつはもちろんDestroyする
			foreach( Material m in mMaterials )
			{
				Object.DestroyObject( m );
			}
		}
    }
	#endregion //データ

    #region インスタンス

    /// <summary>
    /// Shared by Merge and AttachBondPose, and non-null only while Merge runs.
    /// </summary>
    static private Work mWork = null;

    #endregion // インスタンス

}
