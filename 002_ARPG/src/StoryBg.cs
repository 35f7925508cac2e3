/*
 * Background piece of the story screen that shows and hides the return button wrapper through its
 * UITweener. Awake builds the helper from the BtnReturnWrapper child, and Start checks that player
 * data has arrived. OpenBtnReturn and CloseBtnReturn forward to the helper.
 */
using UnityEngine;

public class StoryBg : MenuBase {

	private ReturnBtn mReturnBtn;

	#region - Class -
	private class TitlePrefabName{
		public string	mBg;
		public string	mReturnBtnTitle;
		public TitlePrefabName( string bg, string returnBtnTitle ){
			mBg = bg;
			mReturnBtnTitle = returnBtnTitle;
		}
	}

	private class ReturnBtn{
		private GameObject		mReturnBtnObj;
		private UISprite		mReturnBtnTitle;
		public ReturnBtn( Transform root ){
			mReturnBtnObj = root.gameObject;
			mReturnBtnTitle		= root.BrutalFind( "BtnReturnTitle", true ).GetSafeComponent<UISprite>();
		}
		public void Show(){
			// Replays the tween forward from its first frame. Clearing onFinished first drops any
			// deactivate callback left behind by an earlier Hide.
			if( !mReturnBtnObj.activeSelf ){
				UITweener	tweener		= mReturnBtnObj.GetSafeComponent<UITweener>();
				tweener.onFinished.Clear();
				tweener.Play( true );
				tweener.ResetToBeginning();
				tweener.Play( true );
				mReturnBtnObj.SetActive(true);
			}
		}
		public void Hide(){
			if( mReturnBtnObj.activeSelf ){
				UITweener	tweener		= mReturnBtnObj.GetSafeComponent<UITweener>();
				tweener.Play( false );
				tweener.ResetToBeginning();
				tweener.Play( false );
				// The object stays active while the tween plays in reverse, and a one-shot
				// callback deactivates it when the tween finishes.
				EventDelegate.Add(tweener.onFinished, new EventDelegate(mReturnBtnObj.GetSafeComponent<TweenerEvent>(), "SetActiveFalse"), true);
			}
		}
		public void MakeAFlash(){
		}
	}
	#endregion

	#region - Event Method -
	void Awake(){
		mReturnBtn = new ReturnBtn( transform.Find( "BtnReturnWrapper" ) );
	}
	void Start(){
		SetData();
	}
	void Update () {
	}
	#endregion

	private void SetStp(){
	}

	public void SetData(){
		if( Singleton<UserStatus>.GetInstance().playerState==null ){
			Dorbetor.Log.e( "Data is not received. at "+name );
			return;
		}
	}
	public void OpenBtnReturn(){
		mReturnBtn.Show();
	}
	public void CloseBtnReturn(){
		mReturnBtn.Hide();
	}

	public void SetEnableReturnEff(){
		mReturnBtn.MakeAFlash();
	}
}
