/*
 * Lazily created singleton that gates AppButton clicks with a single lock flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppButtonManager {
	private bool	mLock;
	private static AppButtonManager instance = null;
	public static AppButtonManager getInstance(){
		if( instance == null) instance = new AppButtonManager();
		return instance;
	}

	public void addButton( AppButton btn ){
		mButtons.Add(btn);
	}

	public void setLock(){
		mLock = true;
	}
	public void unlock(){
		mLock = false;
	}
	public bool isLock(){
		return mLock;
	}
	/// <summary>
	/// The first click sets the lock before running the button, so every later click is dropped
	/// until unlock is called.
	/// </summary>
	public void click( AppButton btn ){
		if( mLock ){
			Dorbetor.Log.d("AppButtonManager.OnClick Locked!");
			return;
		}
		mLock = true;
		
		btn.click();
	}
	
	private List<AppButton>	mButtons		= new List<AppButton>();
}
