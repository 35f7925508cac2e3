using UnityEngine;
using System.Collections;

/// <summary>
/// LineInvitation data.
/// </summary>
public class LineFriendListDataObj : IsvDataObj
{
	public string		mName		= null;
	public string		mID			= null;
	public string		mUrl		= null;
	public MenuLineInvitation mParent		= null;
	public bool			mIsInvited	= false;
}

/// <summary>
/// URL texture loader.
/// </summary>
public class URLTextureLoader : MonoBehaviour
{
	private IEnumerator routine = null;
	
	public void SetTexture(UITexture texture, Texture blankTex)
	{
		mTarget = texture;
		mBlankTexture = blankTex;
	}

	
	/// <summary>
	/// The blank is shared by all rows and is never destroyed. Any other texture held by the target
	/// is destroyed here.
	/// </summary>
	public void ResetTexture()
	{
		Texture texture = mTarget.mainTexture;
		mTarget.mainTexture = mBlankTexture;

		if (texture != mBlankTexture) {
			DestroyImmediate(texture, true);
		}
	}
	
	public void SetURL(string url)
	{
		// The enumerator is kept because a coroutine cannot start on an inactive object. OnEnable
		// starts it once the row becomes active.
		StopAllCoroutines();
		routine = Load();
		mUrl = url;
		
		if (mUrl != null && GameObjectExtensions.GetActive(gameObject))
		{
			StartCoroutine("Load");
		}
	}

	
	private IEnumerator Load()
	{
		using (WWW www = new WWW(mUrl))
		{
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				// Destroy previous texture to avoid leak memory.
				Texture old = mTarget.mainTexture;
				mTarget.mainTexture = www.texture;
				if (old != mBlankTexture) {
					DestroyImmediate(old, true);
				}
			}
			else
			{
				mTarget.mainTexture = mBlankTexture;
			}
		}
	}
	
	
	void OnEnable()
	{
		if (routine != null && mUrl != null)
		{
			StartCoroutine(routine);
		}
	}
	
	
	private UITexture mTarget;
	private string mUrl;
	private Texture mBlankTexture;
}


/// <summary>
/// LINE invitation list view object.
/// </summary>
public class LineFriendListViewObj : IsvViewObj
{
	// Components - Name
	private UILabel mNameLabel;
	
	// Local data with updatable
	private LineFriendListDataObj mCurrentData		= null;
	public EventListener          mInviteButtonListener	= null;


	/// <summary>
	/// Profile.
	/// </summary>
	private UITexture mIcon = null;
	/// <summary>
	/// Static, so every row shares the blank captured from the first constructed row's icon. Uninit
	/// clears it so the next constructed row captures it again.
	/// </summary>
	private static Texture mBlankTex = null;
	private URLTextureLoader mURLTextureLoader = null;
	
	/// <summary>
	/// The invite button.
	/// </summary>
	private UISprite mInviteButton = null;
	private UITexture mItemIcon = null;

	/// <summary>
	/// Initializes a new instance of the <see cref="LineFriendListViewObj"/> class.
	/// </summary>
	/// <param name='tran'>
	/// Tran.
	/// </param>
	/// <param name='x'>
	/// X.
	/// </param>
	/// <param name='y'>
	/// Y.
	/// </param>
	public LineFriendListViewObj(Transform tran, float x, float y) : base(tran,x,y)
	{
		// Components - Name
		mNameLabel     = tran.BrutalFind("NameBase/Name").GetComponent<UILabel>();
		
		
		// Components - Button
		mInviteButtonListener = EventListener.Get(tran.BrutalFind("InviteBtn").gameObject);

		mIcon = tran.BrutalFind("ProfileIcon").GetComponent<UITexture>();
		if (mBlankTex == null) {
			mBlankTex = mIcon.mainTexture;
		}

		mTran.gameObject.AddComponent<URLTextureLoader>();
		mURLTextureLoader = mTran.gameObject.GetComponent<URLTextureLoader>();
		mURLTextureLoader.SetTexture(mIcon, mBlankTex);
		
		mInviteButton = tran.BrutalFind("InviteBtn").GetComponent<UISprite>();
		mItemIcon = tran.BrutalFind("RareStoneIcon").GetComponent<UITexture>();
	}
	
	public override void Uninit()
	{
		if (mBlankTex != null) {
			mBlankTex = null;
		}

		mIcon = null;
	}

	/// <summary>
	/// Replaces the dame.
	/// </summary>
	/// <returns>
	/// The dame.
	/// </returns>
	/// <param name='org'>
	/// Org.
	/// </param>
	/// <param name='bmfont'>
	/// Bmfont.
	/// </param>
	private string ReplaceDame(string org, BMFont bmfont)
	{
		string work = string.Empty;
		string cache = string.Empty;

		// Translate complex char to simple char.
		System.Globalization.StringInfo stringInfo = new System.Globalization.StringInfo (org);
		for (int ix = 0; ix < stringInfo.LengthInTextElements; ix++)
		{
			string textTarget = stringInfo.SubstringByTextElements( ix, 1 );
			if (textTarget.Length != 1) {
				work += '□';
				continue;
			}
			
			work += textTarget;
		}

		// Check char and replace dame char
		for (int ix = 0; ix < work.Length; ix++)
		{
			if (bmfont.GetGlyph(work[ix]) != null) {
				cache += work[ix];
				continue;
			}
			
			cache += '□';
		}

		return cache;
	}


	/// <summary>
	/// Convert the dataObj to view for the Set event
	/// </summary>
	/// <param name='dObj'>
	/// If set to <c>true</c> dObj.
	/// </param>
	/// <param name='selectedObjOnly'>
	/// If set to <c>true</c> this Dataobj is for update affected speccifide object.
	/// </param>
	public override void SetData( IsvDataObj dObj, bool selectedObjOnly=false )
	{
		LineFriendListDataObj data = (LineFriendListDataObj)dObj;

		string word = ReplaceDame(data.mName, mNameLabel.font.bmFont);
		// Names longer than 8 characters are cut to 8 plus an ellipsis. For example, "ABCDEFGHIJ"
		// becomes "ABCDEFGH…".
		if (word.Length > 8) {
			string str = word.Substring(0, 8) + "…";
			mNameLabel.text = str;
		} else {
			mNameLabel.text = word;
		}

		// The same row object is given different friends, so the button's data and handler are set
		// again every time.
		mInviteButtonListener.gameObject.SetActive(true);
		mInviteButtonListener.mObj = data;
		mInviteButtonListener.mOnClickObj = InviteButtonClick;
		
		// Resetting first destroys the previous friend's download and shows the blank while the
		// new picture loads.
		mURLTextureLoader.ResetTexture();
		mURLTextureLoader.SetURL(data.mUrl);

		if(data.mIsInvited) {
			MarkInvited();
		} else {
			SetItemIcon(data.mParent.GetEveryItemId());
		}
	}
	
	
	
	private void ExternalSetup( Transform root, IsvViewObj vObj, UIScrollView scrollView )
	{
		LineFriendListViewObj lvObj = (LineFriendListViewObj) vObj;

		lvObj.mInviteButtonListener.mOnClickObj = InviteButtonClick;
	}
	
	
	/// <summary>
	/// Checks run in order. An already-handled invite only shows a message. A count above the
	/// maximum updates the tiers but does not mark the row. A reward defers UpdateDone until the
	/// completion window opens.
	/// </summary>
	private void ResultCallback(LineLineInviteResponse data)
	{
		if(data.is_already != 0) {
			// Error Message, Already Gotten.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultProcessed");
		}
		else if(data.invitation_number > mCurrentData.mParent.GetMaxInvitationNumber()) {
			// Error Message, Already GameOver.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultSendOk");
			mCurrentData.mParent.UpdateDone(data.invitation_number);
		}
		else if (data.is_reward != 0) {
			// Sucess Message, Normal.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultNormal", delegate() {
				MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultComplete");

				string body = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
				// Puts the real count into the window text. For example, 10 turns "XX人" into
				// "10人".
				body = body.Replace("XX人", data.invitation_number + "人");
				MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(body);
				mCurrentData.mParent.UpdateDone(data.invitation_number);
			});
			mCurrentData.mIsInvited = true;
			MarkInvited();
		}
		else {
			// Sucess Message, Normal.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultNormal");
			mCurrentData.mParent.UpdateDone(data.invitation_number);
			mCurrentData.mIsInvited = true;
			MarkInvited();
		}
	}
	
	private void RewardCallback(bool success)
	{
		// The connecting flag is cleared before the result is checked, so the buttons respond
		// again after a failure too.
		mCurrentData.mParent.SetLineConnecting(false);
		if(success == false) {  MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteResultSendErr", DummyCallback); return; }
		RequestManager requestManager = MonoSingleton<RequestManager>.GetInstance();
		LineManagerApp manager = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
	}
	private void DummyCallback() { RewardCallback(true); }

	private void InviteButtonClick( GameObject go, object obj )
	{
		// mCurrentData is kept because the later result callbacks act on it. Clicks are ignored
		// while a send is in progress.
		mCurrentData = (LineFriendListDataObj) obj;
		if(mCurrentData.mParent.IsLineConnecting() == true) { return; }
		if(mCurrentData.mParent.GetCurrentInvitationNumber() >= mCurrentData.mParent.GetMaxInvitationNumber()) {
			// Error message, Already GameOver.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteConfOver", DummyCallback);
			string body = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
			body = mCurrentData.mName + body;
			// The maximum replaces the "30人" placeholder. For example, a maximum of 20 gives
			// "20人".
			body = body.Replace("30人", mCurrentData.mParent.GetMaxInvitationNumber() + "人");
			MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(body);
		}
		else {
			// Conform message.
			MonoSingleton<CommonWindow>.GetInstance().Open("LineInviteConfNormal", InviteCallback);
			string body = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
			body = mCurrentData.mName + body;
			MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(body);
		}
	}

	private void InviteCallback()
	{
		mCurrentData.mParent.SetLineConnecting(true);

		// Send to Line.
		LineManagerApp manager = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		manager.SendMessage("Fortisia_Invite_Sample_001", "message", mCurrentData.mID, RewardCallback);
	}
	
	/// <summary>
	/// Constructor the instance of NotificationViewObj
	/// </summary>
	/// <param name='tran'>
	/// Tran.
	/// </param>
	/// <param name='x'>
	/// X.
	/// </param>
	/// <param name='y'>
	/// Y.
	/// </param>
	public static IsvViewObj Constructor( Transform tran, float x, float y )
	{
		return new LineFriendListViewObj( tran, x, y );
	}
	
	private void MarkInvited() {
		mItemIcon.enabled = false;
	}

	public void SetItemIcon(int id)
	{
		mItemIcon.enabled = true;
		// An id of 0 or less leaves the icon enabled without loading a picture.
		if (id > 0) {
			TextureAssetCallBack itemIcon = new TextureAssetCallBack(ref mItemIcon, "", "Card/card_s_" + id + ".png", null, false);
		}
	}
}
