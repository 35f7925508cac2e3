/*
 * One sliding panel of story menu entries; StorySelMain keeps two of them and alternates. Two
 * eased values move the frame. Y runs between -600 below and -60 in place, and X runs between 0
 * and an off-screen right position. SetOptions fills the scroll view with one item per entry,
 * named by its index so a click can be mapped back. Update applies the eases, sets alpha from
 * their progress and clears the items once the frame has sunk out of view.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorySelFrame : MenuBase {
	#region - Variables -
	//	固定
	private UIWidget				mFrameWidget;

	//	アニメ
	private Vector3					mFramePos				= Vector3.zero;
	private static readonly float	mInitY = -600f;
	private static readonly float	mTagY = -60f;
	private CustomEase.EaseVal		mFrameEaseY		= new CustomEase.EaseVal( mInitY, mEq );
	private static float			mInitX;
	private static readonly float	mTagX = 0f;
	private CustomEase.EaseVal		mFrameEaseX		= new CustomEase.EaseVal( mTagX, mEq );

	public static StorySelMain		SelMainRef;
	public GameObject				SelItemPrefab;
	private Transform				mWarpperTran;
	private UIScrollView			mWarpperScrollView;
	#endregion

	#region - Event Method -
	void Awake(){
		// Half of the screen width plus 812. For example, a width of 1024 gives 918, which is used
		// as the off-screen X target.
		mInitX					= ((float)Screen.width+812f)*0.5f;
		mWarpperTran			= transform.Find("ItemWrapper");
		mWarpperScrollView		= mWarpperTran.GetComponent<UIScrollView>();
		//テンプレートを削除していく
		Destroy( mWarpperTran.Find("StorySelItem").gameObject );

		//フレーム①
		mFramePos				= transform.localPosition;
		mFramePos.y				= mInitY;
		transform.localPosition	= mFramePos;
		mFrameWidget			= gameObject.GetComponent<UIWidget>();
		mFrameWidget.alpha		= 0f;
		mFrameEaseY.pause		= 0.5f;
	}
	public static CustomEase.EaseVal.EaseEq	mEq	= new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOut );
	#endregion


	#region - Public Method -
	public void SetOptions( List<PlayerData.StoryView> mMenuItems ){
		RemoveOptions();

		for( int i=0,iL=mMenuItems.Count; i<iL; ++i ){
			GameObject go = (GameObject)Instantiate( SelItemPrefab );
			Transform itemTran	= go.transform;
			itemTran.name			= i.ToString();
			itemTran.parent			= mWarpperTran;
			itemTran.localScale		= Vector3.one;
			// Items stack 94 units apart starting at +94: index 0 sits at 94, index 1 at 0 and
			// index 2 at -94.
			itemTran.localPosition	= new Vector3( 0, 94-( 94*i ), 0 );
			itemTran.Find("Text").GetComponent<UILabel>().text = mMenuItems[i].name;
			EventListener.Get(go).mOnClick = ItemClicked;
		}
		mWarpperScrollView.ResetPositionHack( 1.0f );
	}

	public void ItemClicked( GameObject obj ){
		// Relies on each item name being the index string set in SetOptions.
		int idx		= int.Parse(obj.name);
		SelMainRef.OptionClicked( idx );
	}

	//メニュー要素をすべて削除
	public void RemoveOptions(){
		for(int i = mWarpperTran.childCount - 1; i >= 0; i--){
			Destroy(mWarpperTran.GetChild(i).gameObject);	
		}
	}

	public bool isUp {
		get{
			// True when both eases target the in-place position, even while the frame is still
			// moving there.
			return mFrameEaseY.GetTo() == mTagY
			&&	 mFrameEaseX.GetTo() == mTagX;
		}
	}
	/*-----< →フレーム編集グループ >-----*/

	public void BringUp()		//下から現れる
	{
		// When the shared equation equals BackOut the ease runs 0.4 s, otherwise 0.3 s.
		if( mEq == new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOut ) ){
			mFrameEaseY.FromTo( mInitY,mTagY, 0.4f );
		}else{
			mFrameEaseY.FromTo( mInitY,mTagY, 0.3f );
		}
		mFrameEaseX.Set( mTagX );
	}
	public void BringDown()		//下に隠れる
	{
		mFrameEaseY.To( mInitY, 0.3f );
	}

	public void SendOut()		//右に出て行く
	{
		mFrameEaseX.To( mInitX, 0.3f );
	}
	public void SendIn()		//右から来る
	{
		if( mEq == new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOut ) ){
			mFrameEaseX.FromTo( mInitX, mTagX, 0.4f );
		}else{
			mFrameEaseX.FromTo( mInitX, mTagX, 0.3f );
		}
		mFrameEaseY.Set( mTagY );
	}

	void Update (){
		if( mFrameEaseX.Step() ){
			mFramePos.x				= mFrameEaseX.Get();
			transform.localPosition	= mFramePos;
			mFrameWidget.alpha		= 1f - mFrameEaseX.GetDirectionalProgress();
		}
		if( mFrameEaseY.Step() ){
			mFramePos.y				= mFrameEaseY.Get();
			transform.localPosition	= mFramePos;
			mFrameWidget.alpha		= mFrameEaseY.GetDirectionalProgress();
			// Items are destroyed only when the frame is not targeting the in-place position and
			// has fully faded.
			if( !isUp ){
				if( mFrameWidget.alpha == 0f ){
					RemoveOptions();
				}
			}
		}
	}
	#endregion
}
