using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class MenuUserInfo : MonoBhvEx
{
	/// <summary>
	/// Set by the credit button. When the fade-out reaches zero, Update loads the Credit scene
	/// while this is true. It is also exposed as isSwitchingScene.
	/// </summary>
	private bool			HeadToCredit;
	/// <summary>
	/// Root fade value, where 0 is hidden and 1 is fully shown. It is null before LateInit and
	/// after UnLateInit, and Update branches on that.
	/// </summary>
	private CustomEase.EaseVal		mRootEv;
	private UIWidget		mRootWdg;
	/// <summary>
	/// Whenever both components exist they receive the same alpha.
	/// </summary>
	private UIPanel			mRootPanel;		// ロック時には UIWidget の alpha 設定を無視する
	private Top				mTop;
	private EmailRegister	mEmailRegister;
	private TransactionHistory	mTransactionHistory;
	private Copyright		mCopyright;
	private AgeVerification	mAgeVerification;
	/// <summary>
	/// May be assigned in the inspector; when it is empty, LateInit looks up the "AgeVerification"
	/// child instead.
	/// </summary>
	public	Transform		m_trAgeVerification;
	/// <summary>
	/// Item prefabs and scroll containers for the month and year dials, handed unchanged to the
	/// AgeVerification constructor.
	/// </summary>
	public UnityEngine.GameObject m_MonthNumObj;
	public UnityEngine.GameObject m_YearNumObj;
	public Transform m_trMonthBg;
	public Transform m_trYearBgObj;
	private MenuBg	mMenuBg;
	private MenuController	mMenuCtrl;
	private bool isMenuUserInfo;

	public GameObject mTopObj;
	public GameObject mContactUsObj;
	public UILabel mContactUsIdLbl;
	/// <summary>
	/// Optional blocker, enabled only while age verification is opened through showAgeVerification.
	/// </summary>
	public Transform m_trTouchGuard;

	public MenuBg			menuBg	{ set { mMenuBg = value; } }
	public MenuController	menuController { set { mMenuCtrl = value; } }

	/// <summary>
	/// Opens age verification in its purchase-flow mode (Show(true)), which appears at full alpha
	/// without fading. Then OnFindAgeLimitRequest places the dials from the given status, year and
	/// month. The root fades in only when this object is not the full user-info screen.
	/// </summary>
	public void showAgeVerification (Purchase.AGE_LIMIT_REQUEST status , int year , int month , int neterr_code)
	{
		SecureInit();
		Debug.Log("--- 年齢認証を開く　MenuUserInfo");
		if (m_trTouchGuard != null)
		{
			m_trTouchGuard.gameObject.SetActive(true);
		}
		gameObject.SetActive(true);

		if (isMenuUserInfo == false)
		{
			mRootEv.To(1, 0.3f);
		}

		mAgeVerification.Show(true);

		mAgeVerification.OnFindAgeLimitRequest(status, year, month, neterr_code);
	}

	/// <summary>
	/// Reverses showAgeVerification. The bool returned by the sub-view's Hide is not needed here,
	/// because in purchase-flow mode that Hide deactivates everything at once and returns true.
	/// </summary>
	public void HideAgeVerification()
	{
		SecureInit();
		mAgeVerification.Hide();
		if (!isMenuUserInfo)
		{
			mRootEv.To(0, 0.3f);
		}

		if (m_trTouchGuard != null)
		{
			m_trTouchGuard.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each sub-view button follows the same pattern: Top.Hide(true) fades the whole top list along
	/// with the fairy, and the sub-view's Show fades itself in and switches the shared title.
	/// </summary>
	public void AgeVerificationBtnCb( GameObject go )
	{
		mTop.Hide(true);
		mAgeVerification.Show();
	}

	/// <summary>
	/// The flag must be set before the fade starts, because Update checks it at the moment alpha
	/// reaches zero to decide whether to load the Credit scene.
	/// </summary>
	void CreditBtnCb(GameObject go)
	{
		HeadToCredit = true;
		mMenuBg.CloseBtnReturn();
		Hide(false);
	}

	void EmailRegisterBtnCb(GameObject go)
	{
		mTop.Hide(true);
		mEmailRegister.Show();
	}

	public void TransactionHistoryBtnCb( GameObject go )
	{
		mTop.Hide(true);
		mTransactionHistory.Show();
	}
	public void CopyrightBtnCb( GameObject go )
	{
		mTop.Hide(true);
		mCopyright.Show(IsReturnable);
	}

	/// <summary>
	/// Opens the FAQ page in the external browser and then releases the button lock so the menu
	/// keeps responding.
	/// </summary>
	public void OnClickFAQBtn()
	{
		Application.OpenURL("http://faq.example/?site_domain=fortisia");
		AppButtonManager.getInstance().unlock();
	}
	/// <summary>
	/// Swaps the top list for the contact panel without a root fade; Top.Hide(false) only dismisses
	/// the fairy.
	/// </summary>
	public void OnClickContactUsBtn()
	{
		mTopObj.SetActive(false);
		mTop.Hide(false);
		mContactUsObj.SetActive(true);
		AppButtonManager.getInstance().unlock();
	}
	/// <summary>
	/// Opens a notice window first, then copies whatever account ID the label currently shows.
	/// </summary>
	public void OnClickContactUsCopy()
	{
		var CommonWindow = MonoSingleton<CommonWindow>.GetInstance();
		CommonWindow.Open("CopyAccountID",null,null);

		var acctID = mContactUsIdLbl.text;
		Utility.copyToClipboard(acctID);
	}
	/// <summary>
	/// Leaves the contact panel, restores the top list, then opens the support site.
	/// </summary>
	public void OnClickContactUsGoWeb()
	{
		mContactUsObj.SetActive(false);
		mTopObj.SetActive(true);
		mTop.Show(false);
		Application.OpenURL("https://support.example/fortisiasupport");
		AppButtonManager.getInstance().unlock();
	}

	/// <summary>
	/// The object starts inactive. The account ID is read only once Boot reports that
	/// initialization is done; otherwise the label is emptied.
	/// </summary>
	protected override void OnInit()
	{
		gameObject.SetActive(false);
		if (mContactUsIdLbl != null)
		{
			if (Boot.isDoneInit())
			{
				mContactUsIdLbl.text = Boot.GetAccountID(false);
			}
			else
			{
				mContactUsIdLbl.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Builds all runtime state. The root ease starts at 0 and is written to the widget and panel
	/// immediately, so the screen is invisible until Show raises it.
	/// </summary>
	protected override void LateInit()
	{
		Transform trTitle = transform.BrutalFind("Title", false);

		isMenuUserInfo = trTitle != null;
		if (m_trAgeVerification == null)
		{
			m_trAgeVerification = transform.BrutalFind("AgeVerification", true);
		}

		mRootEv = new CustomEase.EaseVal(0.0f);

		mRootPanel = transform.GetComponent<UIPanel>();
		mRootWdg = transform.GetComponent<UIWidget>();
		if (mRootWdg != null) { mRootWdg.alpha = mRootEv.Get(); }
		if (mRootPanel != null) { mRootPanel.alpha = mRootEv.Get(); }

		Title title = null;

		// In the full screen, every view receives the same Title instance, so each view's SetTitle
		// cross-fades the one shared heading.
		if (isMenuUserInfo)
		{
			title = new Title(trTitle, Title.TitleEnum.UserInfo);
			mTop = new Top(transform.BrutalFind("Top", true), title
							, new VoidDelegate(AgeVerificationBtnCb)
							, new VoidDelegate(CreditBtnCb)
							, new VoidDelegate(EmailRegisterBtnCb)
							, new VoidDelegate(TransactionHistoryBtnCb)
							, new VoidDelegate(CopyrightBtnCb)
							);
			mEmailRegister = new EmailRegister(transform.BrutalFind("EmailRegister", true), title);
			mTransactionHistory = new TransactionHistory(transform.BrutalFind("TransactionHistory", true), title);
			mCopyright = new Copyright(transform.BrutalFind("Copyright", true), title);
		}

		// Always built, even without a title. With a null title, AgeVerification forces its own
		// alpha to 1 and skips every title change.
		mAgeVerification = new AgeVerification(m_trAgeVerification, title , m_MonthNumObj , m_trMonthBg , m_YearNumObj , m_trYearBgObj);
	}

	/// <summary>
	/// Drops references at teardown. With mRootEv null, Update falls through to the last branch and
	/// only drives the dial snapping.
	/// </summary>
	protected override void UnLateInit ()
	{
		mMenuBg = null;
		mMenuCtrl = null;

		mRootEv = null;

		m_trAgeVerification = null;
	}

	/// <summary>
	/// Fades the root in over 0.3 s and shows the top list without its own root fade. It then
	/// registers the keyboard/gamepad view, using the menu's return-button collider, or restarts
	/// the view if it already exists.
	/// </summary>
	public void Show ()
	{
		SecureInit();
		mRootEv.To(1, 0.3f);
		gameObject.SetActive(true);
		if(isMenuUserInfo)
		{
			mTop.Show(false);
		}
		// 直接ビューを開く場合は、必ずKeyboardGamepad.StartAViewする前にボタン類のlockをAppButtonManager.lockButtonで行う
		var ids = KeyboardGamepad.ViewIds.MENU_USER_INFO;
		if (!KeyboardGamepad.ViewExist(ids))
		{
			KeyboardGamepad.StartAView(ids,
				new Collider[] { GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider },
				true, false);
		}
		else
		{
			// 参照元はParent扱い
			KeyboardGamepad.RestartExistView(ids);
		}
	}
	/// <summary>
	/// While mRootEv.Step() reports progress, the root alpha is applied. Once the fade settles, the
	/// sub-views step instead, or in age-only mode just the two dial controllers.
	/// </summary>
	void Update ()
	{
		if (mRootEv != null)
		{
			if (mRootEv.Step())
			{
				float alpha = mRootEv.Get();
				if (mRootWdg != null) { mRootWdg.alpha = alpha; }
				if (mRootPanel != null) { mRootPanel.alpha = alpha; }
				// Exact-zero check. Deactivating the GameObject also stops Unity from calling
				// Update until it is activated again, so the Credit load runs once per fade-out.
				if (alpha == 0.0f)
				{
					gameObject.SetActive(false);
					if(HeadToCredit)
						Dorbetor.Scene.LoadLevel("Credit", false);
				}

				// ユーザ情報ではない場面では、後始末を行わない
				if (mRootEv.GetTo() == 0.0f && isMenuUserInfo)
				{
					// ここで後始末を行うと、
					// 呼び出し部分で、フラグを更新しているのにここで後始末しているからフラグがFALSEに戻って、更新できない
					mTop.Step();
				}
			}
			else
			{
				// Reached only when the root fade is idle, whether fully shown or fully hidden.
				// During a fade-out, only Top is stepped, via the branch above.
				if (isMenuUserInfo)
				{
					mTop.Step();
					mEmailRegister.Step();
					mTransactionHistory.Step();
					mCopyright.Step();
					mAgeVerification.Step();
				}
				else
				{
					// Age-only host: there are no sub-views, so only the scroll clamping and
					// snapping run.
					if (mAgeVerification != null)
					{
						mAgeVerification.MonthNumController();
						mAgeVerification.YearNumController();
					}
				}
			}
		}
		else
		{
			// mRootEv is null before LateInit and after UnLateInit, but the dials keep snapping
			// while an AgeVerification exists.
			if (mAgeVerification != null)
			{
				mAgeVerification.MonthNumController();
				mAgeVerification.YearNumController();
			}
		}
	}

	/// <summary>
	/// Blocks keyboard/gamepad input until the next view and fades the root out over 0.4 s. In the
	/// full screen the fairy leaves and the contact panel closes at once.
	/// </summary>
	public void Hide ( bool immediate = false )
	{
		KeyboardGamepad.DisableTillNextView();
		mRootEv.To(0, 0.4f);
		if (isMenuUserInfo)
		{
			mTop.Hide();
			mContactUsObj.SetActive(false);
		}
	}

	public bool IsReturnable()
	{
		if (isMenuUserInfo)
		{
			if (mCopyright.IsShown())
			{
				mCopyright.Hide();
				mTop.Show(true);
			}
			else if (mTransactionHistory.IsShown())
			{
				mTransactionHistory.Hide();
				mTop.Show(true);
			}
			else if (mEmailRegister.IsShown())
			{
				mEmailRegister.Hide();
				mTop.Show(true);
			}
			else if (mAgeVerification.IsShown())
			{
				if (mAgeVerification.Hide())
				{
					mTop.Show(true);
				}
			}
			else if (mContactUsObj.activeSelf)
			{
				mContactUsObj.SetActive(false);
				mTop.Show(true);
			}
			else
			{
				// The widget takes precedence over the panel; when neither exists, the method
				// falls through to false.
				if (mRootWdg != null) { return mRootWdg.alpha == 1.0f; }
				if (mRootPanel != null) { return mRootPanel.alpha == 1.0f; }
			}
		}
		else
		{
			if (mRootWdg != null) { return mRootWdg.alpha == 1.0f; }
			if (mRootPanel != null) { return mRootPanel.alpha == 1.0f; }
		}

		return false;
	}

	/// <summary>
	/// Becomes true only once Update has deactivated the object at zero alpha, not while it is
	/// still fading.
	/// </summary>
	public bool IsHidden ()
	{
		return !gameObject.activeSelf;
	}

	public bool isSwitchingScene { get { return HeadToCredit; }}

	/// <summary>
	/// Animates the menu fairy: its horizontal scale is negative and grows in magnitude from 0.3 to
	/// 1.0 as the vertical scale rises from 0 to 1, and its alpha follows the ease. A queued voice
	/// line is handed to the balloon on the next animated step.
	/// </summary>
	public class FairySummoner
	{
		private MenuFairy mFairy;
		private Transform mFairyTran;
		private CustomEase.EaseVal mFairyEv;
		private UIWidget mFairyWgt;
		private MenuCharaBalloon m_balloon;
		/// <summary>
		/// With y at 0 the fairy starts collapsed, so it is invisible until Show eases it up.
		/// </summary>
		private Vector3 mFairyScale = new Vector3(-0.3f, 0.0f, 1.0f);
		private string mVoice;

		public FairySummoner( Transform root )
		{
			mFairy = root.GetSafeComponent<MenuFairy>();

			mFairyEv = new CustomEase.EaseVal(0.0f);
			mFairyWgt = root.GetComponent<UIWidget>();
			mFairyWgt.alpha = 0.0f;
			mFairyTran = root.BrutalFind("MenuFairyAnim", true);
			mFairyTran.localScale = mFairyScale;
			
			Transform trBalloon = root.BrutalFind("MenuCharaBalloon", true);
			m_balloon = trBalloon.GetSafeComponent<MenuCharaBalloon>();
		}

		/// <summary>
		/// True only while the ease value is strictly between 0 and 1. Top.Show and Top.Hide ignore
		/// requests during that time so the animations do not overlap.
		/// </summary>
		public bool isAnimating
		{
			get
			{
				float progress = mFairyEv.Get();
				return progress != 0.0f && progress != 1.0f;
			}
		}

		public void Show ()
		{
			mFairy.PlayApperVoice();
			mFairyEv.To(1, 0.3f, CustomEase.EaseFunc.BackOutBounce);
		}

		public void SetVoice ( string voice )
		{
			mVoice = voice;
		}

		public void SetType(GameData.NAVI_CHARA_TYPE _type )
		{
			mFairy.type = _type;
		}

		/// <summary>
		/// Worked example: at an ease value of 0.5, y = 0.5 and x = -(0.3 + 0.5 × 0.7) = -0.65. The
		/// voice is delivered once and then cleared, so it is sent only on the first animated step
		/// after SetVoice.
		/// </summary>
		public void Step ()
		{
			if (mFairyEv.Step())
			{
				mFairyScale.y = mFairyEv.Get();
				mFairyScale.x = -(0.3f + mFairyScale.y * 0.7f);
				mFairyTran.localScale = mFairyScale;
				mFairyWgt.alpha = mFairyEv.GetDirectionalProgress();

				if (mVoice != null)
				{
					m_balloon.SetVoice(mVoice);
					mVoice = null;
				}
			}
		}

		/// <summary>
		/// Shrinks the fairy back to zero height over 0.3 s with a quadratic ease-in.
		/// </summary>
		public void Hide ()
		{
			mFairyEv.To(0, 0.3f, CustomEase.EaseFunc.QuadIn);
		}
	}
	/// <summary>
	/// Top list of the user-info screen. Its root ease starts at 1, so the root stays opaque across
	/// fairy-only hides and fades only when a sub-view replaces it.
	/// </summary>
	private class Top
	{
		private GameObject				mRootGo;
		private FairySummoner			mFairySummoner;
		private UIWidget				mRootWgt;
		private CustomEase.EaseVal				mRootEv;
		private Title					mTitle;

		public Top(
			Transform	root,
			Title		title,
			VoidDelegate ageVerificationBtnCb,
			VoidDelegate creditBtnCb,
			VoidDelegate emailRegisterBtnCb,
			VoidDelegate transactionHistoryBtnCb,
			VoidDelegate copyrightBtnCb )
		{
			mRootGo		= root.gameObject;
			mTitle		= title;

			mFairySummoner	= new FairySummoner(root.BrutalFind("MenuFairy", true));

			mRootEv = new CustomEase.EaseVal(1.0f);
			mRootWgt = root.GetComponent<UIWidget>();

			// Stays inactive until the first Show.
			mRootGo.SetActive(false);
		}

		/// <summary>
		/// Ignored while the fairy is mid-animation. rootAlpha is true when returning from a
		/// sub-view: the title resets to the user-info heading and the root fades back in.
		/// </summary>
		public void Show ( bool rootAlpha = false )
		{
			if(mFairySummoner.isAnimating)
				return;

			mFairySummoner.Show();
			mFairySummoner.SetVoice(Singleton<TextResourceManager>.GetInstance().GetText("UserInfoTop", false));
			mRootGo.SetActive(true);
			if (rootAlpha)
			{
				mTitle.SetTitle(Title.TitleEnum.UserInfo);
				mRootEv.To(1, 0.3f);   
			}

			// メインメニュー、ユーザ情報それぞれのボタン被りを防ぐ
			AppButtonManager.getInstance().unlock();
		}
		/// <summary>
		/// The title and fairy are stepped on every call. When the root reaches zero alpha, the
		/// list deactivates and the button lock is released.
		/// </summary>
		public void Step ()
		{
			mTitle.Step();
			mFairySummoner.Step();

			if (mRootEv.Step())
			{
				mRootWgt.alpha = mRootEv.Get();
				if (mRootWgt.alpha == 0.0f)
				{
					mRootGo.SetActive(false);
					// メインメニュー、ユーザ情報それぞれのボタン被りを防ぐ
					AppButtonManager.getInstance().unlock();
				}
			}
		}
		/// <summary>
		/// Ignored while the fairy is mid-animation. With rootAlpha false only the fairy leaves and
		/// the list stays visible.
		/// </summary>
		public void Hide ( bool rootAlpha = false)
		{
			if (mFairySummoner.isAnimating)
				return;

			mFairySummoner.Hide();
			if (rootAlpha)
			{
				mRootEv.To(0, 0.3f);   
			}
		}
	}


	/// <summary>
	/// Shows the stored e-mail address and submits a new one through RequestManager. On success it
	/// reloads the address from UserStatus and shows a confirmation window.
	/// </summary>
	private class EmailRegister
	{
		private GameObject			mRootGo;
		private UIWidget			mRootWgt;
		private CustomEase.EaseVal			mRootEv;
		private Title				mTitle;

		private UILabel				mCurrAddLbl;
		private UIInput				mCurrAddWrapper;

		public EmailRegister(Transform root, Title title)
		{
			mRootGo = root.gameObject;
			mTitle = title;

			mRootEv = new CustomEase.EaseVal(0.0f);
			mRootWgt = root.GetComponent<UIWidget>();
			mRootWgt.alpha = mRootEv.Get();
			mRootGo.SetActive(false);

			mCurrAddLbl = root.BrutalFind("Upper/CurrAddWrapper/CurrAddLbl", true).GetComponent<UILabel>();
			mCurrAddWrapper = root.BrutalFind("Lower/CurrAddWrapper", true).GetComponent<UIInput>();

			EventListener.Get(root.BrutalFind("SubmitBtn", true).gameObject).mOnClick = new VoidDelegate(SubmitBtnClickCb);
		}

		/// <summary>
		/// Sends the input field's current text; UpdateMailSuccess runs only through the success
		/// callback.
		/// </summary>
		private void SubmitBtnClickCb ( GameObject go )
		{
			MonoSingleton<RequestManager>.GetInstance().RequestOrderSetMail(
				new RequestManager.RequestCb(UpdateMailSuccess), mCurrAddWrapper.value, true);
		}

		private void UpdateMailSuccess ()
		{
			UpdateMail();
			MonoSingleton<CommonWindow>.GetInstance().Open("UserInfoAddrUpdateSuccess", null, null);
		}

		/// <summary>
		/// Fills the placeholder text only if none is set, then overwrites the input with the
		/// stored address through UpdateMail.
		/// </summary>
		public void Show( )
		{
			mTitle.SetTitle(Title.TitleEnum.EmailRegister);
			mRootGo.SetActive(true);
			mRootEv.To(1, 0.3f);   

			if (string.IsNullOrEmpty(mCurrAddWrapper.defaultText))
			{
				mCurrAddWrapper.defaultText = Singleton<TextResourceManager>.GetInstance().GetText("UserInfoAddrInputDefault", false);
			}
			UpdateMail();
		}

		/// <summary>
		/// The input receives the raw address, and the label receives a template text with "[addr]"
		/// replaced by the same value.
		/// </summary>
		private void UpdateMail ()
		{
			mCurrAddWrapper.value = Singleton<UserStatus>.GetInstance().playerBasic.mail;
			mCurrAddLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("UserInfoAddrCurrAddr", false).Replace("[addr]", mCurrAddWrapper.value);
		}

		/// <summary>
		/// On reaching zero alpha, the position resets to y = 67.1 before deactivating. Each step
		/// that ends at full alpha lowers it by 0.1; for example, 67.1 becomes 67.0 after a
		/// fade-in, and the next hide restores it.
		/// </summary>
		public void Step ()
		{
			if (mRootEv.Step())
			{
				mRootWgt.alpha = mRootEv.Get();
				if (mRootWgt.alpha == 0.0f)
				{
					mRootGo.transform.localPosition = new Vector3(0.0f, 67.1f, 0.0f);
					mRootGo.SetActive(false);
				}
				else if( mRootWgt.alpha == 1.0f )
				{
					// 子のパネルサイズが超えられないために苦肉の策で位置をずらす
					// BoxColliderを作るのを諦めた  親のView内でのスクロールが機能できない
					// 上の数値は親の調整ではなく、このクラスのみの貼付面の調整
					var pos = mRootGo.transform.localPosition;
					pos.y -= 0.1f;
					mRootGo.transform.localPosition = pos;
				}
			}
		}

		/// <summary>
		/// No-op if a fade-out is already under way, so repeated back presses do not restart the
		/// fade.
		/// </summary>
		public void Hide()
		{
			if (mRootEv.GetTo() == (float)0.0)
			{
				return;
			}
			mRootEv.To(0, 0.3f);   
		}

		/// <summary>
		/// Stays true for the whole fade-out, so IsReturnable keeps treating this view as open
		/// until alpha is exactly zero.
		/// </summary>
		public bool IsShown()
		{
			return mRootWgt.alpha != 0.0f;
		}
	}

	/// <summary>
	/// Shows a pending message, requests the history text from the server, and displays the reply
	/// with each "[br]" turned into a newline.
	/// </summary>
	private class TransactionHistory
	{
		private GameObject			mRootGo;
		private UIWidget			mRootWgt;
		private CustomEase.EaseVal			mRootEv;
		private Title				mTitle;

		private UILabel				mInfoLbl;

		public TransactionHistory(Transform root, Title title)
		{
			mRootGo = root.gameObject;
			mTitle = title;

			mRootEv = new CustomEase.EaseVal(0.0f);
			mRootWgt = root.GetComponent<UIWidget>();
			mRootWgt.alpha = mRootEv.Get();
			mRootGo.SetActive(false);

			mInfoLbl = root.BrutalFind("Info", true).GetComponent<UILabel>();
		}

		/// <summary>
		/// The pending text is set before the request, so a slow or missing reply leaves it
		/// visible.
		/// </summary>
		public void Show()
		{
			mTitle.SetTitle(Title.TitleEnum.TransactionHistory);
			mRootGo.SetActive(true);
			mRootEv.To(1, 0.3f);   

			mInfoLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("UserInfoGetCpPendingText", true);

			MonoSingleton<RequestManager>.GetInstance().RequestGetCp(new RequestManager.RequestDlg(GetSuccess), true);
		}

		private void GetSuccess ( string cpInfo )
		{
			mInfoLbl.text = cpInfo.Replace("[br]", "\n");
		}

		public void Step()
		{
			if (mRootEv.Step())
			{
				mRootWgt.alpha = mRootEv.Get();
				if (mRootWgt.alpha == 0.0f)
				{
					mRootGo.SetActive(false);
				}
			}
		}


		/// <summary>
		/// Same guard as the other views: no-op when already fading out.
		/// </summary>
		public void Hide()
		{
			if (mRootEv.GetTo() == (float)0.0)
			{
				return;
			}
			mRootEv.To(0, 0.3f);   
		}

		public bool IsShown()
		{
			return mRootWgt.alpha != 0.0f;
		}
	}

	/// <summary>
	/// Splits a text resource into pages sized to the content label. Tapping the label shows the
	/// next page, and tapping past the last page invokes the back callback.
	/// </summary>
	private class Copyright
	{
		public delegate bool IsReturnableDlg ();

		private IsReturnableDlg		mIsReturnableCb;

		private GameObject			mRootGo;
		private UIWidget			mRootWgt;
		private CustomEase.EaseVal			mRootEv;
		private Title				mTitle;

		private UILabel				mContentLbl;
		private UILabel				mPgNoLbl;
		private int nofLinesPerPage;
		private int mMaxPgNo;
		private int mCurrPgNo = 1;
		private List<string> mDocs;

		public Copyright(Transform root, Title title)
		{
			mRootGo = root.gameObject;
			mTitle = title;

			mRootEv = new CustomEase.EaseVal(0.0f);
			mRootWgt = root.GetComponent<UIWidget>();
			mRootWgt.alpha = mRootEv.Get();
			mRootGo.SetActive(false);

			mContentLbl = root.BrutalFind("Content", true).GetComponent<UILabel>();
			EventListener.Get(mContentLbl.gameObject).mOnClick = new VoidDelegate(FlipNext);

			// Integer division. For example, a label 400 high with a 24-point font gives 16 lines
			// per page.
			nofLinesPerPage = (int) mContentLbl.height / mContentLbl.fontSize;
			mPgNoLbl = root.BrutalFind("PageNo", true).GetComponent<UILabel>();
		}

		/// <summary>
		/// Rebuilds the page list on every Show. mDocs holds only the pages not yet displayed, so
		/// the first page is removed as soon as it is shown.
		/// </summary>
		public void Show(IsReturnableDlg isReturnableCb)
		{
			mIsReturnableCb = isReturnableCb;

			mTitle.SetTitle(Title.TitleEnum.Copyright);
			mRootGo.SetActive(true);
			mRootEv.To(1, 0.3f);   

			mDocs = new List<string>();
			StringBuilder sb = new StringBuilder();

			int currInsertLines = 0;

			TextAsset entryTA = Resources.Load("Menu/Copyright") as TextAsset;
			string [] lines = entryTA.text.Split('\n');

			// Worked example with 3 lines per page and lines a, b, c, d: a and b get newlines, c
			// closes page "a\nb\nc" with no trailing newline, and d becomes the leftover page
			// "d\n", for 2 pages in total.
			foreach (var line in lines)
			{
				sb.Append(line);
				++currInsertLines;

				// 現在埋め込んだ行数がページに収まるかどうか
				// 収まらない場合
				if (nofLinesPerPage - 1 < currInsertLines)
				{
					// 一時保存しておく
					mDocs.Add(sb.ToString());
					// メモリファットに備えてクリア
					sb.Length = 0;
					sb.Capacity = 0;
					// 1ページに入る行数を満たしているのでリセットする
					currInsertLines = 0;
				}
				else
				{
					// 収まる場合
					sb.Append("\n");
				}
			}

			// 仕切りに合わせて保存できなかったために、余りを保存しておく
			if( 0 < sb.Length )
			{
				mDocs.Add(sb.ToString());
			}

			// The total is captured before the first page is removed, so the label reads 1/total.
			mMaxPgNo = mDocs.Count;

			mContentLbl.text = mDocs[0];
			mDocs.RemoveAt(0);
			mCurrPgNo = 1;
			mPgNoLbl.text = "頁面" + mCurrPgNo + "/" + mMaxPgNo;
		}

		/// <summary>
		/// A null mDocs, after Hide, is ignored. Past the last page the callback runs once and is
		/// then cleared.
		/// </summary>
		public void FlipNext( GameObject go )
		{
			if( mDocs == null )
			{
				return;
			}
			if( 0 < mDocs.Count )
			{
				mContentLbl.text = mDocs[0];
				mDocs.RemoveAt(0);
				mCurrPgNo += 1;
				mPgNoLbl.text = "頁面" + mCurrPgNo + "/" + mMaxPgNo;
			}
			else
			{
				mIsReturnableCb.Invoke();
				mIsReturnableCb = null;
			}
		}


		///////////////////////////////////////////////////////////////////////////////////////////

		public void Step()
		{
			if (mRootEv.Step())
			{
				mRootWgt.alpha = mRootEv.Get();
				if (mRootWgt.alpha == 0.0f)
				{
					mRootGo.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Discards unread pages so a later FlipNext does nothing until the next Show.
		/// </summary>
		public void Hide()
		{
			if (mRootEv.GetTo() == (float)0.0)
			{
				return;
			}
			mDocs.Clear();
			mDocs = null;
			mRootEv.To(0, 0.3f);   
		}

		public bool IsShown()
		{
			return mRootWgt.alpha != 0.0f;
		}
	}

	/// <summary>
	/// Birth-date picker with month and year scroll dials. An info view and an update view
	/// cross-fade under mViewEv, and the service handle is CpPurchaseService's. In the normal mode
	/// it fades with the screen and obtains a service handle. In the purchase-flow mode
	/// (mFromCpPurchase) it appears and hides instantly and opens the date picker directly.
	/// </summary>
	private class AgeVerification : DEVPurchaseInterface
	{
		private GameObject 			mRootGo;
		private UIWidget			mRootWgt;
		private CustomEase.EaseVal			mRootEv;
		private Title				mTitle;

		private MultiNumScroller	mYearScroller;

		private MultiNumScroller	mMonthScroller;

		private UIWidget			mInfoViewWgt;		// 生年月日と連絡ボタン 

		private UIWidget			mUpdateViewWgt;		// 年月選択ビュー
		private CustomEase.EaseVal			mViewEv;

		///////////////////////////
		// 新型年齢認証ダイヤルピッカー最適化ここから

		// 数字を保管する場所
		private List<GameObject>	m_NumObjList;			// 数字を保管する場所
		private GameObject m_MonthNum;			// 月アイテムのプレハブ
		private GameObject m_YearNum;			// 年アイテムのプレハブ
		private Transform m_trMonthBg;			// 月階層
		private Transform m_trYearBg;			// 年階層
		private UIScrollView m_MonthScroll;		// スクロールビュー
		private UIScrollView m_YearScroll;			// スクロールビュー
		/// <summary>
		/// Number of year items created, used as the scroll upper limit.
		/// </summary>
		int m_YearCount;
		/// <summary>
		/// The drag flags record that a drag was in progress, so the dial snaps exactly once after
		/// release.
		/// </summary>
		bool m_isMonthDrag;
		bool m_isYearDrag;
		private readonly Vector3 NUM_BASE_POS = new Vector3(0.0f,0.0f,0.0f);
		/// <summary>
		/// Each item sits 60 units below the previous one. Scrolling the container up by 60 × n
		/// brings item n to the base position.
		/// </summary>
		private readonly float NUM_SPAN = -60.0f;
		private Transform mTouchGuard;
		private bool mFromCpPurchase;
		/// <summary>
		/// -1 means no service handle is held.
		/// </summary>
		private int mPurchaseID = -1;
		
		/// <summary>
		/// Wrapped in try. nTabCount is logged with any exception: 0 means the failure came before
		/// the view setup finished, 1 during item creation, and 2 means construction completed.
		/// </summary>
		public AgeVerification(Transform root, Title title, GameObject monthNum, Transform monthBg , GameObject yearNum, Transform yearBg)
		{
			int nTabCount = 0;
			try
			{
				// メンバー変数に登録しておく
				m_MonthNum = monthNum;
				m_YearNum = yearNum;
				m_trMonthBg = monthBg;
				m_trYearBg = yearBg;
				m_MonthScroll = m_trMonthBg.GetSafeComponent<UIScrollView>();
				m_YearScroll = m_trYearBg.GetSafeComponent<UIScrollView>();
				// Awakeを実行する
				m_MonthScroll.ForceInvokeAwake();
				m_YearScroll.ForceInvokeAwake();

				mRootGo = root.gameObject;
				mTitle = title;

				mRootEv = new CustomEase.EaseVal(0.0f);
				mRootWgt = root.GetComponent<UIWidget>();
				mRootWgt.alpha = mRootEv.Get();
				mRootGo.SetActive(false);

				// Age-only host with no title: the host's root fade controls visibility, so this
				// widget stays opaque.
				if (title == null)
				{
					mRootWgt.alpha = 1.0f;
				}

				mTouchGuard = root.BrutalFind("TouchGuard", true);
				Transform trInfoView = root.BrutalFind("InfoView", true);
				Transform trUpdateView = root.BrutalFind("UpdateView", true);

				// 1 means the info view is shown and 0 the update view; the update alpha is always
				// 1 minus the info alpha.
				mViewEv = new CustomEase.EaseVal(1.0f);

				mInfoViewWgt = trInfoView.GetComponent<UIWidget>();
				mInfoViewWgt.alpha = mViewEv.Get();
				mInfoViewWgt.gameObject.SetActive(true);

				EventListener.Get(trInfoView.BrutalFind("UpdateBtn", true).gameObject).mOnClick = new VoidDelegate(GoToUpdateView);

				mUpdateViewWgt = trUpdateView.GetComponent<UIWidget>();
				mUpdateViewWgt.alpha = 1.0f - mInfoViewWgt.alpha;
				mUpdateViewWgt.gameObject.SetActive(false);



				EventListener.Get(trUpdateView.BrutalFind("OkBtn", true).gameObject).mOnClick = new VoidDelegate(GoToInfoView);

				nTabCount++;
				// 初期化
				m_NumObjList = new List<GameObject>();
				monthNumInit();
				yearNumInit();
				nTabCount++;
			}
			catch (System.Exception e)
			{
				Debug.Log("err " + nTabCount + "  " + e);
			}
		}

		///////////////////////////////////////////////////////////////////////
		// 月を初期化する
		private void monthNumInit()
		{
			// Month i is placed at y = (i - 1) × -60, so January is at 0 and December at -660.
			for (int i = 1; i <= 12; i++)
			{
				var monthObj = UnityEngine.Object.Instantiate(m_MonthNum) as GameObject;
				UserInfoNum monthNum = monthObj.GetSafeComponent<UserInfoNum>();
				monthObj.transform.parent = m_trMonthBg;
			
				Vector3 monthNumPos = NUM_BASE_POS;
				monthNumPos.y += ((i-1)*NUM_SPAN);
				monthObj.transform.localPosition = monthNumPos;
				monthObj.transform.localScale = Vector3.one;

				monthNum.trRoot = m_trMonthBg;
				monthNum.trObj = monthObj.transform;

				monthNum.setInfoNum(i);

				m_NumObjList.Add(monthObj);
			}
		}

		///////////////////////////////////////////////////////////////////////
		// 年を初期化する
		private void yearNumInit()
		{
			// Years run from the current year down to 1900, each 60 below the previous. The
			// current year is at 0, and the count is the current year minus 1899.
			int now = System.DateTime.Now.Year;
			int end = 1900;
			int num = 0;
			m_YearCount = 0;
			for (int i = now; i >= end; i--)
			{
				m_YearCount += 1;
				GameObject yearObj = UnityEngine.Object.Instantiate(m_YearNum) as GameObject;
				UserInfoNum yearNum = yearObj.GetSafeComponent<UserInfoNum>();
				yearObj.transform.parent = m_trYearBg;

				Vector3 yearNumPos = NUM_BASE_POS;
				yearNumPos.y += (num * NUM_SPAN);
				yearObj.transform.localPosition = yearNumPos;
				yearObj.transform.localScale = Vector3.one;

				yearNum.trRoot = m_trYearBg;
				yearNum.trObj = yearObj.transform;

				yearNum.setInfoNum(i);

				m_NumObjList.Add(yearObj);
				num++;
			}
		}
		///////////////////////////////////////////////////////////////////////
		// 年数字のスクロール制御
		public void YearNumController()
		{
			float yearY = m_trYearBg.transform.localPosition.y;
			if (yearY < 0f)
			{
				m_YearScroll.MoveRelative(new Vector3(0f, -yearY, 0f));
			}
			else if (NUM_BASE_POS.y - (NUM_SPAN * (m_YearCount - 1)) < yearY)
			{
				float yearScrT = NUM_SPAN * (-(m_YearCount - 1)) - yearY;
				m_YearScroll.MoveRelative(new Vector3(0f, yearScrT, 0f));
			}
			else if (m_YearScroll.isDragging == true)
			{
				if (m_isYearDrag == false)
				{
					m_isYearDrag = true;
				}
			}
			else if (m_isYearDrag == true)
			{
				m_isYearDrag = false;
				float yearScr = 0f;
				float numFugou = yearY % NUM_SPAN;
				if (System.Math.Abs((NUM_SPAN / 2))> System.Math.Abs(numFugou))
				{
					yearScr = numFugou * -1;
				}
				else
				{
					yearScr = (NUM_SPAN + numFugou) * -1;
				}
				m_YearScroll.MoveRelative(new Vector3(0f, yearScr, 0f));
			}


		}
		///////////////////////////////////////////////////////////////////////
		// 月数字のスクロール制御
		public void MonthNumController()
		{
			// Same rules as the year dial, with the limit fixed at 11 steps (660) for twelve
			// months.
			float monthY = m_trMonthBg.transform.localPosition.y;
			if (monthY < 0f)
			{
				m_MonthScroll.MoveRelative(new Vector3(0f, -monthY, 0f));
			}
			else if ((NUM_BASE_POS.y - (NUM_SPAN * 11)) < monthY)
			{
				float monthScrT = NUM_SPAN * -11 - monthY;
				m_MonthScroll.MoveRelative(new Vector3(0f, monthScrT, 0f));
			}
			else if (m_MonthScroll.isDragging == true)
			{
				if (m_isMonthDrag == false)
				{
					m_isMonthDrag = true;
				}
			}
			else if (m_isMonthDrag == true)
			{
				m_isMonthDrag = false;
				float monthScr = 0f;
				float numFugou = monthY % NUM_SPAN;
				if (System.Math.Abs((NUM_SPAN / 2)) > System.Math.Abs(numFugou))
				{
					monthScr = numFugou * -1;
				}
				else
				{
					monthScr = (NUM_SPAN + numFugou) * -1;
				}
				m_MonthScroll.MoveRelative(new Vector3(0f, monthScr, 0f));
			}
		}
		///////////////////////////////////////////////////////////////////////
		// 数字の値を見る
		private int getYearNum()
		{
			float yearY = m_trYearBg.transform.localPosition.y;
			int addNum = (int)(yearY / (NUM_SPAN*-1));
			float numFugou = yearY % NUM_SPAN;

			if ((yearY % (NUM_SPAN * -1)) >= (NUM_SPAN * -1) / 2)
			{
				addNum += 1;
				float numAdd = Mathf.Abs(numFugou) + NUM_SPAN;
				m_YearScroll.MoveRelative(new Vector3(0f, numAdd*-1, 0f));
			}
			else
			{
				m_YearScroll.MoveRelative(new Vector3(0f, numFugou*-1, 0f));
			}
			
			return (System.DateTime.Now.Year - addNum);
		}
		///////////////////////////////////////////////////////////////////////
		// 数字の値を見る
		private int getMonthNum()
		{
			float monthY = m_trMonthBg.transform.localPosition.y;
			int addNum = (int)(monthY / (NUM_SPAN * -1));
			float numFugou = monthY % NUM_SPAN;

			if ((monthY % (NUM_SPAN * -1)) >= (NUM_SPAN * -1) / 2)
			{
				addNum += 1;
				float numAdd = Mathf.Abs(numFugou) + NUM_SPAN;
				m_MonthScroll.MoveRelative(new Vector3(0f, numAdd*-1, 0f));
			}
			else
			{
				m_MonthScroll.MoveRelative(new Vector3(0f, numFugou*-1, 0f));
			}

			return (addNum + 1);
		}
		///////////////////////////////////////////////////////////////////////

		private void GoToUpdateView( GameObject go )
		{
			if (mFromCpPurchase == true)
			{
				mUpdateViewWgt.gameObject.SetActive(true);
				mUpdateViewWgt.alpha = 1.0f;
				mInfoViewWgt.gameObject.SetActive(false);
			}
			else
			{
				CpPurchaseService.dispAge();
			}
		}

		private void GoToInfoView ( GameObject go )
		{
			// The arguments are evaluated left to right, so the year dial snaps before the month
			// dial; both are sent to the service.
			CpPurchaseService.setAge(getYearNum(),getMonthNum());
		}

		/// <summary>
		/// A single digit sprite paired with a duplicate so changes can cross-fade. Accumulated
		/// drag steps the digit once per scroll distance and wraps within 0 to 9.
		/// </summary>
		private class NumScroller
		{
			private int mNum;
			private float mScrolled;
			/// <summary>
			/// Init sets this to 600, so GetScrollDistance returns 600 after construction.
			/// </summary>
			private float mScrollDist = 140.0f;

			private UISprite[] mNumSprt		= new UISprite[2];
			private CustomEase.EaseVal[] mLblEv	= new CustomEase.EaseVal[2];

			public NumScroller(Transform root, int iniNum, VectorDelegate customDragCb = null)
			{
				Init(root, iniNum.ToString(), customDragCb);
			}
			public NumScroller(Transform root, string iniNum, VectorDelegate customDragCb = null)
			{
				Init(root, iniNum, customDragCb);
			}
			public void UpdateNum(string iniNum)
			{
				mNumSprt[0].spriteName = "BgHeadingNum" + iniNum;
				mNum = int.Parse(iniNum);
			}
			/// <summary>
			/// Clones the root sprite as a sibling at the same position and scale. Both copies
			/// receive the drag handler, so dragging either one counts.
			/// </summary>
			private void Init(Transform root, string iniNum, VectorDelegate customDragCb = null)
			{
				GameObject baseObj = root.gameObject;
				GameObject topObj = (GameObject)UnityEngine.Object.Instantiate(baseObj);

				topObj.transform.parent = root.parent;
				topObj.transform.localPosition = root.localPosition;
				topObj.transform.localScale = root.localScale;

				if (customDragCb != null)
				{
					EventListener.Get(baseObj).mOnDrag = customDragCb;
					EventListener.Get(topObj).mOnDrag = customDragCb;
				}
				else
				{
					EventListener.Get(baseObj).mOnDrag = new VectorDelegate(OnDrag);
					EventListener.Get(topObj).mOnDrag = new VectorDelegate(OnDrag);
				}

				mLblEv[0] = new CustomEase.EaseVal(1.0f);
				mLblEv[1] = new CustomEase.EaseVal(0.0f);

				mNumSprt[0] = baseObj.GetComponent<UISprite>();
				mNumSprt[1] = topObj.GetComponent<UISprite>();

				mNumSprt[0].alpha = mLblEv[0].Get();
				mNumSprt[1].alpha = mLblEv[1].Get();

				mNumSprt[0].spriteName = "BgHeadingNum" + iniNum;
				mNum = int.Parse(iniNum);
				mScrollDist = 600.0f;
			}

			public float GetScrollDistance()
			{
				return mScrollDist;
			}

			private void OnDrag ( GameObject go, Vector2 delta )
			{
				mScrolled += delta.y;
				if (mScrollDist < mScrolled || mScrolled < -mScrollDist)
				{
					// For example, with mScrolled = 650 the digit rises by 1 and 50 carries over.
					// A drop below 0 becomes 9 and a rise above 9 becomes 0, whatever the size of
					// the step.
					mNum += (int)(mScrolled / mScrollDist);

					if (mNum < 0)
					{
						mNum = 9;
					}
					else if (9 < mNum)
					{
						mNum = 0;
					}
					SetTitle("BgHeadingNum" + mNum);
					mScrolled = mScrolled % mScrollDist;
				}
			}

			public int GetNum()
			{
				return mNum;
			}

			public void SetTitle(string spriteName)
			{
				// Skips the change only when both sprites already show the name.
				if (mNumSprt[1].spriteName == spriteName && mNumSprt[0].spriteName == spriteName)
				{
					return;
				}

				// Alternates sprites according to the ease target: the one not currently shown
				// takes the new name and rises from 0.3 after a 0.1 s pause, while the other fades
				// out.
				if (mLblEv[0].GetTo() == 1.0f)
				{
					mNumSprt[1].spriteName = spriteName;

					mLblEv[0].To(0, 0.3f);
					mLblEv[1].FromTo(0.3f, 1, 0.2f);

					mLblEv[0].pause = 0.0f;
					mLblEv[1].pause = 0.1f;
				}
				else
				{
					mNumSprt[0].spriteName = spriteName;

					mLblEv[0].FromTo(0.3f, 1, 0.2f);
					mLblEv[1].To(0, 0.3f);

					mLblEv[0].pause = 0.1f;
					mLblEv[1].pause = 0.0f;
				}
			}

			public void Step()
			{
				if (mLblEv[0].Step())
				{
					mNumSprt[0].alpha = mLblEv[0].Get();
				}
				if (mLblEv[1].Step())
				{
					mNumSprt[1].alpha = mLblEv[1].Get();
				}
			}
		}

		/// <summary>
		/// Groups one NumScroller per digit around a shared value. Drag builds velocity that Step
		/// integrates and eases toward zero, and the value wraps within 1 to mNumMax.
		/// </summary>
		private class MultiNumScroller
		{
			private int					mNofDigits;
			private NumScroller[]		mNumScrollers;
			private int					mNum;
			private int					mNumMax;
			private float				mScrolled;
			private float				mAcceleration;
			private float				mScrollDist		= 120.0f;

			public MultiNumScroller (Transform[] roots, int currentNum, int maxNum )
			{
				mNofDigits = roots.Length;
				mNum = currentNum;
				// Caps the maximum at the largest value the digits can show; for example, 3 digits
				// and maxNum 1200 give 999. Digit i of the padded string goes to roots[i].
				mNumMax = Mathf.Min( maxNum, int.Parse("9".PadLeft(mNofDigits, '9')) ); // 999
				string strRepNum = mNum.ToString().PadLeft(mNofDigits, '0');             // 007

				mNumScrollers = new NumScroller[mNofDigits];

				for( int i = 0, nLen = mNofDigits; i < nLen; ++i )
				{
					mNumScrollers[i] = new NumScroller( roots[i], strRepNum[i].ToString(), new VectorDelegate(OnDrag) );
				}
				// The per-step distance comes from the first digit's scroller, so every digit
				// steps together.
				mScrollDist = mNumScrollers[0].GetScrollDistance();
			}

			public void SetVal( int currentNum, int maxNum )
			{
				mNum = currentNum;
				mNumMax = Mathf.Min( maxNum, int.Parse("9".PadLeft(mNofDigits, '9')) ); // 999
				string strRepNum = mNum.ToString().PadLeft(mNofDigits, '0');             // 007
				for( int i = 0, nLen = mNofDigits; i < nLen; ++i )
				{
					mNumScrollers[i].UpdateNum( strRepNum[i].ToString() );
				}
			}

			public int GetVal()
			{
				return mNum;
			}

			/// <summary>
			/// Once the accumulated distance passes one step, the value moves by whole steps and
			/// wraps. For example, with a maximum of 12 and the value at 12, mScrolled = 610 gives
			/// 13, which wraps to 1 and carries over 10. Every digit sprite is then retitled.
			/// </summary>
			public void Step()
			{
				for( int i = 0, nLen = mNofDigits; i < nLen; ++i )
				{
					mNumScrollers[i].Step();
				}

				if( 0 != mAcceleration )
				{
					mScrolled += mAcceleration;
					CustomEase.EaseFunc.SimpleEase( ref mAcceleration, 0.0f, 0.1f );

					if (mScrollDist < mScrolled || mScrolled < -mScrollDist)
					{
						mNum += (int)(mScrolled / mScrollDist);

						if (mNum < 1)
						{
							mNum = mNumMax;
						}
						else if (mNumMax < mNum)
						{
							mNum = 1;
						}

						string strRepNum = mNum.ToString().PadLeft(mNofDigits, '0');             // 007

						for( int i = 0, nLen = mNofDigits; i < nLen; ++i )
						{
							mNumScrollers[i].SetTitle( "BgHeadingNum" + strRepNum[i] );
						}
						mScrolled = mScrolled % mScrollDist;
					}

				}

			}

			/// <summary>
			/// Drag only adds velocity; movement happens in Step.
			/// </summary>
			private void OnDrag ( GameObject go, Vector2 delta )
			{
				mAcceleration += delta.y;
			}
		}

		///////////////////////////////////////////////////////////////////////
		public void Step()
		{
			// mRootEv is null only if the constructor stopped early. In that case the dials still
			// run in purchase-flow mode.
			if (mRootEv != null)
			{
				if (mRootEv.Step())
				{
					mRootWgt.alpha = mRootEv.Get();
					if (mRootWgt.alpha == 0.0f)
					{
						mRootGo.SetActive(false);
					}
				}
				else
				{
					// Dial snapping and the view cross-fade run only once the root fade is idle. A
					// fully faded view is deactivated so it stops taking input.
					MonthNumController();
					YearNumController();
					if (mViewEv.Step())
					{
						mInfoViewWgt.alpha = mViewEv.Get();
						mUpdateViewWgt.alpha = 1.0f - mInfoViewWgt.alpha;

						if (mInfoViewWgt.alpha == 0.0f)
						{
							mInfoViewWgt.gameObject.SetActive(false);
						}
						if (mUpdateViewWgt.alpha == 0.0f)
						{
							mUpdateViewWgt.gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				if (mFromCpPurchase == true)
				{
					MonthNumController();
					YearNumController();
				}
			}
		}

		/// <summary>
		/// Purchase-flow mode resets to the info view and hides at once. Normal mode first steps
		/// back from the update view and returns false. Otherwise it releases the service handle,
		/// fades out, and returns true.
		/// </summary>
		public bool Hide()
		{
			if (mFromCpPurchase == true)
			{
				mUpdateViewWgt.alpha = 0.0f;
				mUpdateViewWgt.gameObject.SetActive(false);
				mInfoViewWgt.gameObject.SetActive(true);
				mRootGo.SetActive(false);
				if (mTouchGuard != null)
				{
					mTouchGuard.gameObject.SetActive(false);
				}
			}
			else
			{
				if (mUpdateViewWgt.alpha != 0.0f)
				{
					BackToInfoCb();
					return false;
				}
				else
				{
					if (mPurchaseID != -1)
					{
						CpPurchaseService.dest(mPurchaseID);
						mPurchaseID = -1;
					}
				}

				// Prevents restarting a fade-out that is already heading to zero.
				if (mRootEv.GetTo() != 0.0f)
				{
					mRootEv.To(0, 0.3f);
				}
			}

			return true;
		}

		public bool IsShown()
		{
			return mRootWgt.alpha != 0.0f;
		}

		/// <summary>
		/// In normal mode the service handle is obtained only once and kept until Hide releases it.
		/// </summary>
		public void Show(bool fromCpPurchase = false)
		{
			mFromCpPurchase = fromCpPurchase;

			if (fromCpPurchase == false)
			{
				if (mPurchaseID == -1)
				{
					mPurchaseID = CpPurchaseService.init(this);
				}
			}

			if (mTitle != null)
			{
				mTitle.SetTitle(Title.TitleEnum.AgeVerification);
			}

			if (mFromCpPurchase == true)
			{
				mRootGo.SetActive(true);
				mRootWgt.alpha = 1.0f;
			}
			else if(mRootGo != null)
			{
				mRootGo.SetActive(true);
				mRootEv.To(1.0f, 0.3f);
			}
		}
		#region -年齢認証レスポンス-
		/// <summary>
		/// 年齢認証リクエスト
		/// </summary>
		public void OnFindAgeLimitRequest ( Purchase.AGE_LIMIT_REQUEST status, int year, int month, int neterr_code )
		{
			// FIRST moves the year dial to 60 × 20 = 1200, which is 20 years before the current
			// year, and the month dial to 0 (January). Each move subtracts the current offset so
			// the result is absolute.
			if (status == Purchase.AGE_LIMIT_REQUEST.FIRST)
			{
				if (mTitle != null)
				{
					mTitle.SetTitle(Title.TitleEnum.DateInput);
				}
				mViewEv.To(0.0f, 0.3f);
				mUpdateViewWgt.gameObject.SetActive(true);
				// 20歳以上の処理　デフォルト初期設定に置き換える

				// 年初期値
				int defaultYear = 20;
				m_YearScroll.MoveRelative(new Vector3(0f, -m_YearScroll.transform.localPosition.y + (NUM_SPAN * (-defaultYear)), 0f));
				// 月初期値
				int defaultMonth = 0;
				m_MonthScroll.MoveRelative(new Vector3(0f, -m_MonthScroll.transform.localPosition.y + (NUM_SPAN * (-defaultMonth)), 0f));
				
			}
			else if (status == Purchase.AGE_LIMIT_REQUEST.ALREADY)
			{
				if (mTitle != null)
				{
					mTitle.SetTitle(Title.TitleEnum.DateInput);
				}
				mViewEv.To(0.0f, 0.3f);
				mUpdateViewWgt.gameObject.SetActive(true);

				// ALREADY places the stored date. For example, a year 25 before the current one
				// lands at 1500, and month 4 lands at index 3, which is 180.
				int nYearDiff = DateTime.Now.Year - year;
				m_YearScroll.MoveRelative(new Vector3(0f, -m_YearScroll.transform.localPosition.y + (NUM_SPAN * -nYearDiff) , 0f));

				int nMonthDiff = month - 1;
				m_MonthScroll.MoveRelative(new Vector3(0f, -m_MonthScroll.transform.localPosition.y + (NUM_SPAN * -nMonthDiff), 0f));
			}
			else
			{
				CommonWindow CommonWindow = MonoSingleton<CommonWindow>.GetInstance();

				// Errors with a code of 0 or less show nothing. A 503 triggers a maintenance
				// reboot, and the failure window still opens afterward with "[status]" replaced by
				// the code.
				if (0 < neterr_code)
				{
					if (neterr_code == 503)
					{
						Boot.reboot(Boot.Reboot.Maintenance);
					}

					CommonWindow.Open("UserInfoAgeRetrievalFailed", null, null);
					String strDialogBody = Singleton<TextResourceManager>.GetInstance().GetText("Server.Purchase.NetworkError", false);
					strDialogBody = strDialogBody.Replace("<br>", "\n");
					strDialogBody = strDialogBody.Replace("[status]", neterr_code.ToString());
					CommonWindow.SetBodyStr(strDialogBody);
				}
			}
		}
		/// <summary>
		/// 年齢認証更新
		/// </summary>
		public void OnUpdateAgeLimitRequest ( Purchase.AGE_LIMIT_UPDATE status, int neterr_code )
		{
			// Ignored while any common window is open, so a second response cannot stack another
			// dialog.
			if (MonoSingleton<CommonWindow>.GetInstance().GetActive())
			{
				return;
			}
			
			if (status == Purchase.AGE_LIMIT_UPDATE.COMPLETED)
			{
				// On success, closing the window returns to the info view. In purchase-flow mode
				// the picker also hides at once.
				MonoSingleton<CommonWindow>.GetInstance().Open("UserInfoAgeUpdateSuccess", new CommonWindow.CallBack(BackToInfoCb), null);
				if (mFromCpPurchase == true)
				{
					Hide();
				}
			}
			else if (status == Purchase.AGE_LIMIT_UPDATE.NETERROR)
			{
				CommonWindow CommonWindow = MonoSingleton<CommonWindow>.GetInstance();
				CommonWindow.Open("UserInfoAgeUpdateFailed", new CommonWindow.CallBack(BackToInfoCb), null);
			}
			else if (status == Purchase.AGE_LIMIT_UPDATE.SVERROR)
			{
				CommonWindow CommonWindow = MonoSingleton<CommonWindow>.GetInstance();
				CommonWindow.Open("UserInfoAgeUpdateFailed", new CommonWindow.CallBack(BackToInfoCb), null);
			}
		}


		/// <summary>
		/// Does nothing if the view ease already targets the info view. Otherwise it clears the
		/// touch guard, restores the heading, and fades back to the info view.
		/// </summary>
		private void BackToInfoCb ()
		{
			if (mViewEv.GetTo() == 1.0f)
			{
				return;
			}
			if (mTouchGuard != null)
			{
				mTouchGuard.gameObject.SetActive(false);
			}
			if (mTitle != null)
			{
				mTitle.SetTitle(Title.TitleEnum.AgeVerification);
			}
			mViewEv.To(1.0f, 0.3f);
			if (mInfoViewWgt != null)
			{
				mInfoViewWgt.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 請求先事前確認
		/// </summary>
		public void OnCouldBuyPaymentFailed(Purchase.COULD_BUY_PAYMENT_FAILED status , int neterr_code)
		{ 
		}

		/// <summary>
		/// SCTL情報取得
		/// </summary>
		public void OnGetSCTL(Purchase.SCTL_REQUEST status, string url, int neterr_code)
		{
		}
		#endregion
	}

	private class Title
	{
		public enum TitleEnum
		{
			UserInfo,
			EmailRegister,
			TransactionHistory,
			AgeVerification,
			DateInput,
			Copyright,
			Max,
		}

		private CustomEase.EaseVal	mLblEv;
		private UILabel[]	mLbls = new UILabel[2];
		private string[]	TitleId = new string[]
		{
			"UserInfoTitle",
			"UserInfoTitleMail",
			"UserInfoTitleHistory",
			"UserInfoTitleChangeAge",
			"UserInfoTitleBirth",
			"UserInfoTitleLicense",
		};

		/// <summary>
		/// Label 0 starts opaque with the initial heading, and label 1 starts transparent.
		/// </summary>
		public Title(Transform root, TitleEnum titleEnum)
		{
			mLblEv = new CustomEase.EaseVal(1.0f);
			mLbls[0] = root.BrutalFind("Lbl1", true).GetComponent<UILabel>();
			mLbls[1] = root.BrutalFind("Lbl2", true).GetComponent<UILabel>();
			mLbls[0].alpha = mLblEv.Get();
			mLbls[1].alpha = 1.0f - mLbls[0].alpha;
			mLbls[0].text = Singleton<TextResourceManager>.GetInstance().GetText(TitleId[(int)titleEnum], true);

			mLbls[0].gameObject.SetActive(true);
			mLbls[1].gameObject.SetActive(true);
		}
		/// <summary>
		/// The new text goes to whichever label is fading in. If the ease targets 1, label 1 gets
		/// the text and the ease heads to 0, and vice versa. Each switch waits 0.1 s before fading.
		/// </summary>
		public void SetTitle(TitleEnum titleEnum)
		{
			string title = Singleton<TextResourceManager>.GetInstance().GetText(TitleId[(int)titleEnum], true);

			if (mLblEv.GetTo() == 1.0f)
			{
				mLbls[1].text = title;

				mLblEv.To(0, 0.3f);
				mLblEv.pause = 0.1f;
			}
			else
			{
				mLbls[0].text = title;

				mLblEv.To(1, 0.3f);
				mLblEv.pause = 0.1f;
			}
		}

		public void Step ()
		{
			// The two labels' alphas always sum to 1.
			if (mLblEv.Step())
			{
				mLbls[0].alpha = mLblEv.Get();
				mLbls[1].alpha = 1.0f - mLbls[0].alpha;
			}
		}
	}
}
