/*
 * Turns press, drag, drop and click events on a GameObject into assigned callbacks, and adds a
 * long press that Update detects by timing. OnPress starts the timer through PressFlag, Update
 * fires the long-press callbacks after half a second, and OnDrag cancels it. DownFlag decides
 * whether a release also fires mOnTouchEnd.
 */
using UnityEngine;

public class EventListener : MonoBehaviour
{
	private float PressTimer;
	private bool PressFlag;
	private bool DownFlag;

	public int				mStdId	   = 0;

	public CardData			mCardData  = null;
	public ItemData			mItemData  = null;
	public VoidDelegate		mOnClick	= null;
	public VoidObjDelegate	mOnClickObj = null;
	public VoidDelegate		mOnLongPress = null;
	public VoidObjDelegate	mOnLongPressObj = null;
	public VoidDelegate		mOnTouchStart = null;
	public VoidDelegate		mOnTouchEnd   = null;
	public BoolDelegate		mOnPress	  = null;
	public VectorDelegate	mOnDrag = null;
	public ObjectDelegate   mOnDrop	= null;

	public object mObj	= null;

	void OnClick()
	{
		if( null != mOnClick ) 
		{ 
			mOnClick( gameObject );	
		}
		if( null != mOnClickObj ) 
		{ 
			mOnClickObj( gameObject, mObj );	
		}
	}

	void OnPress(bool isDown) { 

		if( null != mOnPress ) 
		{ 
			mOnPress( gameObject, isDown );	
		}

		if (isDown) { 
			if( null != mOnTouchStart ) 
			{ 
				mOnTouchStart( gameObject) ;	
			}
			PressFlag = true;
			DownFlag = true;
			PressTimer = 0f;
		} else if ( DownFlag ) {
			if ( null != mOnTouchEnd ) { 
				mOnTouchEnd( gameObject ); 
			}
			PressFlag = false;
			DownFlag = false;
			PressTimer = 0f;			
		} 
	}

	void OnDrag(Vector2 delta) { 
		if ( null != mOnDrag ) { 
			// Only a drag that has a handler suppresses the later touch end. PressFlag is cleared
			// either way, so any drag cancels the long press.
			DownFlag = false;
			mOnDrag( gameObject, delta );
		}
		PressFlag = false;
		PressTimer = 0f;			
	}

	void OnDrop( GameObject go ) {
		if(null != mOnDrop) {
			mOnDrop( gameObject, go );	
		}
	}

	void Update() { 
		if( PressFlag ) { 
			PressTimer += Time.deltaTime;
			if( 0.5f < PressTimer ) {  
				if( null != mOnLongPress ) { 
					DownFlag = false;
					mOnLongPress( gameObject );
				}
				if( null != mOnLongPressObj ) { 
					DownFlag = false;
					mOnLongPressObj( gameObject, mObj );
				}
				// Only one payload goes to CommonMiscStatus, checked in the order card, item, then
				// nonzero mStdId. If both card and item are set, only the card is passed.
				if( null != mCardData ) {
					DownFlag = false;
					MonoSingleton<CommonMiscStatus>.GetInstance().SetData( mCardData );
				} else if( null != mItemData ) {
					DownFlag = false;
					MonoSingleton<CommonMiscStatus>.GetInstance().SetData( mItemData );
				} else if( 0 != mStdId ) {
					DownFlag = false;
					MonoSingleton<CommonMiscStatus>.GetInstance().SetData( mStdId );
				}
				PressFlag = false;
				PressTimer = 0f;			
			}
		}
	}

	/// <summary>
	/// Returns the existing component or adds one. The data fields are reset on every call, but
	/// delegates and mObj are kept.
	/// </summary>
	public static EventListener Get( GameObject go ) {
		EventListener el = go.GetComponent<EventListener>();
		if( null == el ) { 
			el = go.AddComponent<EventListener>();
		}
		el.mCardData = null; 
		el.mItemData = null; 
		el.mStdId = 0;
		return el;
	}

	void OnDestroy() {
		mCardData = null;
		mItemData = null;
		mObj  = null;

		mOnClick = null;
		mOnClickObj = null;
		mOnLongPress = null;
		mOnTouchStart = null;
		mOnTouchEnd   = null;
		mOnPress	  = null;
		mOnDrag = null;
		mOnDrop	= null;
	}
}
