/*
 * Shows an invitation panel holding the player's invitation code, copy and share buttons, and a
 * banner that opens a code-entry page. Show activates the object and starts a small static state
 * machine, and Update steps it until the current state reports isEnd; only then do the fades run.
 * AtomEnd's Start calls StartViewAnim, which fades the panel in and fills the SocialSupport share
 * fields with texts and a link carrying the code. Share buttons hand off to SocialSupport, and the
 * code-entry button points MenuTotalInfo at a URL and shows it.
 */
using UnityEngine;

public class MenuInvitation : MonoBhvEx
{
	/// <summary>
	/// Inner Scroller panel found under "Top"; it owns its own alpha ease and deactivates its root
	/// once faded to 0.
	/// </summary>
	private class Invitation
	{
		private GameObject mRootGo;

		private UIWidget mRootWgt;

		private CustomEase.EaseVal mRootEv;

		private UILabel mInviCodeLbl;

		public Invitation(Transform root, VoidDelegate copyCodeBtnClicked, VoidDelegate facebookBtnClicked, VoidDelegate twitterBtnClicked, VoidDelegate lineBtnClicked, VoidDelegate toCodeInputBtnClicked)
		{
			Transform transform = root.BrutalFind("Scroller");
			mRootGo = root.gameObject;
			mRootEv = new CustomEase.EaseVal(1f);
			mRootWgt = root.GetComponent<UIWidget>();
			mRootWgt.alpha = mRootEv.Get();
			mInviCodeLbl = transform.BrutalFind("MyInviCodeWrapper/Bg/InviCode").GetComponent<UILabel>();
			EventListener.Get(transform.BrutalFind("CopyCodeBtn").gameObject).mOnClick = copyCodeBtnClicked;
			EventListener.Get(transform.BrutalFind("FacebookBtn").gameObject).mOnClick = facebookBtnClicked;
			EventListener.Get(transform.BrutalFind("TwitterBtn").gameObject).mOnClick = twitterBtnClicked;
			EventListener.Get(transform.BrutalFind("LineBtn").gameObject).mOnClick = lineBtnClicked;
			Transform transform2 = transform.BrutalFind("ToCodeInputBtn");
			EventListener.Get(transform2.gameObject).mOnClick = toCodeInputBtnClicked;
			UITexture component = transform2.GetComponent<UITexture>();
			// Loads the banner texture into the code-entry button's UITexture, using a path built
			// from a swapped message key.
			TextureAssetCallBack textureAssetCallBack = new TextureAssetCallBack(ref component, string.Empty, "Menu/" + TextResSwapper.GetMsgOrg("MenuInviBannerAbName") + ".png");
		}

		public void Show()
		{
			mRootGo.SetActive(true);
			mRootEv.To(1f, 0.3f);
			// Reads the static code at the moment of showing, so the label reflects whatever
			// mInviCode holds then.
			mInviCodeLbl.text = global::MenuInvitation.inviCode;
		}

		public void Step()
		{
			if (mRootEv.Step())
			{
				mRootWgt.alpha = mRootEv.Get();
				if (mRootWgt.alpha == 0f)
				{
					mRootGo.SetActive(false);
				}
			}
		}

		public void Hide()
		{
			mRootEv.To(0f, 0.3f);
		}

		public bool IsShown()
		{
			// Exact comparisons: they hold only once the ease has landed on its end value.
			return mRootWgt.alpha == 1f;
		}

		public bool IsHidden()
		{
			return mRootWgt.alpha == 0f;
		}
	}

	/// <summary>
	/// One step of the request sequence. SwitchState calls End on the old state and then Start on
	/// the new one, and Update calls Step each frame until isEnd is true.
	/// </summary>
	private abstract class MiniState
	{
		public virtual bool isEnd
		{
			get
			{
				return false;
			}
		}

		public abstract void Start();

		public abstract void Step();

		public abstract void End();
	}

	private class AtomInit : MiniState
	{
		public override void Start()
		{
		}

		public override void Step()
		{
			// AtomGetSerialCode is index 1 in State, which maps to the AtomGetInviCode instance in
			// mMiniState.
			global::MenuInvitation.SwitchState(State.AtomGetSerialCode);
		}

		public override void End()
		{
		}
	}

	private class AtomGetInviCode : MiniState
	{
		private bool mObtainedCode;

		public override void Start()
		{
			// Marks the code as obtained at once, so the first Step moves on to AtomEnd.
			mObtainedCode = true;
		}

		public override void Step()
		{
			if (mObtainedCode)
			{
				global::MenuInvitation.SwitchState(State.AtomEnd);
			}
		}

		public override void End()
		{
		}
	}

	private class AtomEnd : MiniState
	{
		private RequestManager.RequestCb mStartViewCb;

		public override bool isEnd
		{
			get
			{
				return true;
			}
		}

		public AtomEnd(RequestManager.RequestCb startViewCb)
		{
			mStartViewCb = startViewCb;
		}

		public override void Start()
		{
			mStartViewCb();
		}

		public override void Step()
		{
		}

		public override void End()
		{
		}
	}

	private enum State
	{
		AtomInit,
		AtomGetSerialCode,
		AtomEnd
	}

	private CustomEase.EaseVal mRootEv;

	private UIWidget mRootWdg;

	private Invitation mInvitation;

	public MenuTotalInfo mMenuTotalInfo;

	/// <summary>
	/// Static, so that the static SwitchState can reach it from the state classes; LateInit fills
	/// it and UnLateInit clears it.
	/// </summary>
	private static MiniState[] mMiniState;

	private static MiniState mCurrState;

	private static string mInviCode = null;

	private static string inviCode
	{
		get
		{
			return global::MenuInvitation.mInviCode;
		}
	}

	private static string inviCid
	{
		get
		{
			return "fortisia_invite_test";
		}
	}

	public static string preRegCid
	{
		get
		{
			return "fortisia_pre_test";
		}
	}

	public static string campaignCid
	{
		get
		{
			return "fortisia_pre_test";
		}
	}

	public static string serialCodeInputUrlPrefix
	{
		get
		{
			// Notice base URL plus the SocialMediaInviUrl text with [inviId] replaced by inviCid;
			// socialInviUrl is the same string with the code appended.
			return Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("SocialMediaInviUrl").Replace("[inviId]", global::MenuInvitation.inviCid);
		}
	}

	private static string socialInviUrl
	{
		get
		{
			return Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("SocialMediaInviUrl").Replace("[inviId]", global::MenuInvitation.inviCid) + global::MenuInvitation.inviCode;
		}
	}

	protected override void OnInit()
	{
		base.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		mRootEv = new CustomEase.EaseVal(0f);
		mRootWdg = base.transform.GetComponent<UIWidget>();
		mRootWdg.alpha = mRootEv.Get();
		mInvitation = new Invitation(base.transform.BrutalFind("Top"), CopyCodeBtnClicked, FacebookBtnClicked, TwitterBtnClicked, LineBtnClicked, ToCodeInputBtnClicked);
		// SwitchState indexes the array by State, so it is filled in State order.
		mMiniState = new MiniState[3]
		{
			new AtomInit(),
			new AtomGetInviCode(),
			new AtomEnd(StartViewAnim)
		};
	}

	protected override void UnLateInit()
	{
		mMenuTotalInfo = null;
		mRootWdg = null;
		mInvitation = null;
		for (int numi = 0; numi < mMiniState.Length; numi++)
		{
			mMiniState[numi] = null;
		}
		mMiniState = null;
	}

	public void Show()
	{
		SecureInit();
		base.gameObject.SetActive(true);
		// Trace: Show sets AtomInit, and the first Update steps it into AtomGetInviCode. The
		// second Update moves to AtomEnd, whose Start triggers StartViewAnim, and from then on
		// Update runs the fades.
		SwitchState(State.AtomInit);
	}

	private static void SwitchState(State state)
	{
		if (mCurrState != null)
		{
			mCurrState.End();
		}
		mCurrState = mMiniState[(int)state];
		mCurrState.Start();
	}

	private void StartViewAnim()
	{
		mRootEv.To(1f, 0.3f);
		mInvitation.Show();
		global::App.SocialSupport instance = global::App.SocialSupport.instance;
		TextResourceManager instance2 = Singleton<TextResourceManager>.GetInstance();
		instance.mFbImgUrl = instance2.GetTextOrg("SocialMediaIcon");
		instance.mFbTitle = instance2.GetTextOrg("SocialMediaTitle");
		instance.mFbAppName = instance2.GetTextOrg("AppName");
		// The share message has its [code] placeholder replaced with the current code.
		instance.mMesseage = instance2.GetTextOrg("SocialMediaContent").Replace("[code]", inviCode);
		instance.mLink = global::MenuInvitation.socialInviUrl;
	}

	private void CopyCodeBtnClicked(GameObject go)
	{
		CommonWindow instance = MonoSingleton<CommonWindow>.GetInstance();
		instance.Open("CopyAtomCode", null, null);
		string text = mInviCode;
		CopyClipBoardPlugin.SetClipBoard(text);
	}

	private void FacebookBtnClicked(GameObject go)
	{
		global::App.SocialSupport.instance.SendFacebookMessage();
	}

	private void TwitterBtnClicked(GameObject go)
	{
		global::App.SocialSupport.instance.SendTweetMessage();
	}

	private void LineBtnClicked(GameObject go)
	{
		global::App.SocialSupport.instance.SendLineMessage();
	}

	private void ToCodeInputBtnClicked(GameObject go)
	{
		Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlInvitation");
		mMenuTotalInfo.gameObject.SetActive(true);
	}

	private void Update()
	{
		// flag ends true only when no state is set or the current state has ended, so the fades
		// wait for the sequence to finish.
		bool flag = true;
		if (mCurrState != null)
		{
			mCurrState.Step();
			if (!mCurrState.isEnd)
			{
				flag = false;
			}
		}
		if (!flag)
		{
			return;
		}
		if (mRootEv.Step())
		{
			mRootWdg.alpha = mRootEv.Get();
		}
		else
		{
			// The inner panel is stepped only on frames where mRootEv.Step() returns false.
			mInvitation.Step();
		}
	}

	public void Hide(bool immediate = false)
	{
		mRootEv.To(0f, 0.4f);
	}

	public bool IsReturnable()
	{
		// Not returnable while the code-entry page is open, or before the root fade has reached
		// full opacity.
		if (mMenuTotalInfo != null && mMenuTotalInfo.gameObject.activeSelf)
		{
			return false;
		}
		return mRootWdg.alpha == 1f;
	}

	public bool IsHidden()
	{
		return !base.gameObject.activeSelf;
	}

	public bool IsRequestingInviCode()
	{
		if (mCurrState == null)
		{
			return false;
		}
		return !mCurrState.isEnd;
	}
}
