/*
 * Runs the nested story menu. It fetches the story tree, shows one level at a time in two
 * alternating StorySelFrame panels and tracks the path taken. mMenuLvs holds the chosen index at
 * each depth and mTitles the titles to restore. Both are static, as is mCurrMenuItems, so they
 * outlive this component, and RequestStoryCb reopens the last level when mCurrMenuItems is set.
 * Picking a leaf stores the dungeon in AdvController and asks for the scene switch; backing out of
 * the top level asks for Home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorySelMain : MenuBase {
	#region - Variables -
	private UILabel					mTitleLbl;
	private List<PlayerData.StoryView>	mMenuItems;
	private static List<PlayerData.StoryView>	mCurrMenuItems			= null;
	private static List<int>		mMenuLvs				= new List<int>();
	private static List<string>		mTitles					= new List<string>();
	private CustomEase.EaseVal		mSceneEv;
	private UIWidget				mSceneWdg;

	//delegate
	public delegate void			SetModeDlg( StorySelController.Mode mode );
	private SetModeDlg				mSetModeCb;

	private StorySelFrame[]			mStorySelFrames			= new StorySelFrame[2];
	#endregion

	#region - Event Method -
	void Awake(){
		StorySelFrame.SelMainRef	= this;

		//フレーム②を複製
		GameObject	frame0	= transform.BrutalFind( "StorySelFrame", true ).gameObject;
		GameObject	frame1	= (GameObject)Instantiate( frame0 );
		frame1.name			= "StorySelFrameDup";
		frame1.transform.parent		= frame0.transform.parent;
		frame1.transform.localScale	= Vector3.one;

		mStorySelFrames[0]		= frame0.GetComponent<StorySelFrame>();
		mStorySelFrames[1]		= frame1.GetComponent<StorySelFrame>();

		//シーンのフェード
		mTitleLbl				= transform.BrutalFind( "StorySelTitle/Lbl", true ).GetComponent<UILabel>();
		mTitleLbl.enabled		= false;

		mSceneWdg				= transform.GetComponent<UIWidget>();
		mSceneWdg.alpha			= 0f;
		mSceneEv				= new CustomEase.EaseVal( 0f );

		SoundManager.GetInstance().PlayAb( SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true, SoundManager.PlayMode.Normal );
	}
	/// <summary>
	/// Stays hidden until the controller calls Show.
	/// </summary>
	void Start(){
		gameObject.SetActive(false);
	}
	public void Show( SetModeDlg setModeCb ){
		mSetModeCb	= setModeCb;
		gameObject.SetActive(true);
		mSceneEv.To( 1f, 0.3f );
		LoadMenuData();
	}
	public void BackBtnClick(){
		if( mMenuItems==null )return;
		// For example, path [2,0] pops to [2], and the loop then walks from the root through index
		// 2 to reach that level's entries.
		int lvCount = mMenuLvs.Count;
		if( 0<lvCount ){
			List<PlayerData.StoryView>	itm = mMenuItems;
			mMenuLvs.RemoveAt(lvCount-1);	lvCount-=1;
			for( int i=0; i<lvCount; i++ ){
				itm = itm[mMenuLvs[i]].views;
			}
			SetOptions( itm, true );
			// Restores the title that was pushed when the level being left was entered.
			mTitleLbl.text			= mTitles[mTitles.Count-1];
			mTitles.RemoveAt(mTitles.Count-1);
		}else{
			// At the top level, clearing the stored level makes the next Show start from the root.
			mCurrMenuItems = null;
			mSetModeCb( StorySelController.Mode.Home );
			mSceneEv.To( 0f, 0.3f );
		}
	}
	public void OptionClicked( int idx ){
		// The current title is pushed on every click, leaf picks included, so RequestStoryCb can
		// pop it back after returning.
		mTitles.Add( mTitleLbl.text );
		if( mCurrMenuItems[idx].hasSubOptions ){
			mMenuLvs.Add(idx);
			mTitleLbl.text			= mCurrMenuItems[idx].name;
			SetOptions( mCurrMenuItems[idx].SubOptions );
		}else{
			AdvController.m_dungeonId		= mCurrMenuItems[idx].stdId;
			AdvController.m_advType			= (AdvData.TYPE)mCurrMenuItems[idx].type;
			AdvController.m_backToStorySel	= true;
			mSetModeCb( StorySelController.Mode.ToStoryScene );
		}
	}
	private void SetOptions( List<PlayerData.StoryView> menuItems, bool isBackBtn=false ){
		mCurrMenuItems	= menuItems;
		int show		= -1;
		int hide		= -1;
		// Whichever frame is not in place becomes the incoming one, so the two frames alternate.
		if( !mStorySelFrames[0].isUp ){
			show		= 0;
			hide		= 1;
		}else{
			show		= 1;
			hide		= 0;
		}
		// Going deeper slides the new frame up from below and sends the old one out to the right.
		// Going back slides the new frame in from the right and drops the old one down.
		if( !isBackBtn ){
			mStorySelFrames[show].SetOptions( menuItems );
			mStorySelFrames[show].BringUp();
			mStorySelFrames[hide].SendOut();
		}else{
			mStorySelFrames[show].SetOptions( menuItems );
			mStorySelFrames[show].SendIn();
			mStorySelFrames[hide].BringDown();
		}
		mTitleLbl.enabled		= true;
	}
	void Update(){
		if( mSceneEv.Step() ){
			mSceneWdg.alpha			= mSceneEv.Get();
		}
	}
	#endregion

	public bool isHidden {
		get{ return mSceneEv.Get()==0f; }
	}

	#region - Reaquest -
	private void LoadMenuData(){
		//メニューデータのリクエスト
		MonoSingleton<RequestManager>.GetInstance().RequestStoryView( RequestStoryCb, true );
	}
	private void RequestStoryCb(){
		mMenuItems		= Singleton<UserStatus>.GetInstance().playerStoryViews;
		if( mCurrMenuItems==null ){
			SetOptions( mMenuItems );
		}else{
			SetOptions( mCurrMenuItems );
			if( 0<mTitles.Count ){
				mTitleLbl.text			= mTitles[mTitles.Count-1];
				mTitles.RemoveAt(mTitles.Count-1);
			}
		}
	}
	#endregion

	#region - Debug -
	private void ViewStoryInfo( List<PlayerData.StoryView> svs, int pid ) {
		if( svs==null )return;
		for( int i=0,iL=svs.Count; i<iL; ++i ) {
			string hasSub = svs[i].views==null? "null": svs[i].views.Count.ToString();
			ViewStoryInfo(svs[i].views, svs[i].stdId);
		}
	}
	#endregion
}
