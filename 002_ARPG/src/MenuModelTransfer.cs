/*
 * Shows the account-transfer panel with the takeover ID and its remaining period, fading the whole
 * panel and the submit button with two ease values. Show takes the takeover info from UserStatus
 * or requests it. PasswordReceived then fades the root in and shows either the declaration with
 * its submit button, when the ID is empty, or the ID and period. Update advances the root fade
 * before the button fade and deactivates the object once Hide has faded the root to alpha 0.
 * LateInit resolves the child widgets and wires the copy and submit clicks.
 */
using System;
using UnityEngine;
using DeviceKit;
using System.Linq;
using UniEvent;

public class MenuModelTransfer : MonoBhvEx
{
	/// <summary>
	/// Alpha of the whole panel; it starts at 0, so the panel is invisible until PasswordReceived
	/// fades it in.
	/// </summary>
	private CustomEase.EaseVal mRootEv;
	private UIWidget mRootWdg;

	private UIWidget mSubmitBtnWdg;
	private UIButtonColor mSubmitBtnBc;
	private GameObject mPwWrapperWdg;
	private GameObject mDeclaration;

	/// <summary>
	/// Alpha of the submit button: 1 while the declaration shows, 0 once the ID view replaces it.
	/// </summary>
	private CustomEase.EaseVal mViewEv;

	private UILabel mPasswordLbl;
	private UILabel mPeriodLbl;

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		mRootEv = new CustomEase.EaseVal(0f, null);
		mRootWdg = transform.GetComponent<UIWidget>();
		mRootWdg.alpha = mRootEv.Get();

		Transform emTr = transform.BrutalFind("EmailRegister2", true);
		Transform submitBtnTr = emTr.BrutalFind("Declaration/SubmitBtn", true);
		mSubmitBtnWdg = submitBtnTr.GetComponent<UIWidget>();
		mSubmitBtnBc = submitBtnTr.GetComponent<UIButtonColor>();

		Transform pwWrapperTr = emTr.BrutalFind("PasswordWrapper", true);
		mPwWrapperWdg = pwWrapperTr.gameObject;
		mDeclaration = emTr.BrutalFind("Declaration", true).gameObject;

		mViewEv = new CustomEase.EaseVal(1f, null);

		mPasswordLbl = pwWrapperTr.BrutalFind("Bg/PasswordLbl", true).GetComponent<UILabel>();
		mPeriodLbl = pwWrapperTr.BrutalFind("LblPrefixPeriod", true).GetComponent<UILabel>();

		EventListener.Get(pwWrapperTr.BrutalFind("CopyBtn", true).gameObject).mOnClick = OnCopyBtnClick;
		EventListener.Get(mSubmitBtnWdg.gameObject).mOnClick = GeneratePassword;
	}

	protected override void UnLateInit()
	{
		mRootEv = null;
		mRootWdg = null;
		mViewEv = null;
		mPasswordLbl = null;
		mPeriodLbl = null;
	}

	/// <summary>
	/// Takes the OS string up to its first '.' and parses the last space-separated word, e.g. "Name
	/// OS 12.4" gives "Name OS 12" and then 12. int.Parse throws FormatException when that word is
	/// not a number.
	/// </summary>
	private int GetVersion()
	{
		string op = SystemInfo.operatingSystem;
		op = op.Split('.')[0];
		var ops = op.Split(' ');
		op = ops[ops.Length - 1];
		int major = int.Parse(op);
		return major;
	}

	private void OnCopyBtnClick(GameObject go)
	{
		CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
		win.Open("CopyTakeOver", null, null);

		string str = mPasswordLbl.text;
		CopyClipBoardPlugin.SetClipBoard(str);
	}

	/// <summary>
	/// Sets the button alpha at once without easing. With an ID it uses 0, hides the declaration
	/// and shows the ID. Without one it uses 1, shows the declaration and re-enables the button
	/// colouring.
	/// </summary>
	private void InitView(bool pwGenerated)
	{
		if (pwGenerated)
		{
			mViewEv.Init(0f);
			mDeclaration.SetActive(false);
			mPwWrapperWdg.gameObject.SetActive(true);
		}
		else
		{
			mViewEv.Init(1f);
			mDeclaration.SetActive(true);
			mPwWrapperWdg.gameObject.SetActive(false);
			mSubmitBtnBc.enabled = true;
		}
		var val = mViewEv.Get();
		mSubmitBtnWdg.alpha = val;
	}

	/// <summary>
	/// Bound to the submit button; it opens a common window with an empty head, fixed body text and
	/// an OK button, and sends no request.
	/// </summary>
	private void GeneratePassword(GameObject go)
	{
		CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
		win.Open(string.Empty, () =>
		{
		}, null);
		win.SetHeadStr(string.Empty);
		win.SetBodyStr("帳號繼承的伺服器的部分已形成了\n請對應客戶的部分\n實行時如關於司服器的規格上有不懂得點請到lanvimex");
		win.SetBtn1Str("OK");
	}

	/// <summary>
	/// Fills in the ID and period, swaps to the ID view and eases the button alpha to 0 over 0.3 s.
	/// It sets the ease's pause to the button colour duration and turns that colouring off.
	/// </summary>
	private void PasswordRequested(PlayerData.TakeOverInfo info)
	{
		if (info != null)
		{
			SetPwNPeriod(info);

			mPwWrapperWdg.gameObject.SetActive(true);
			mDeclaration.SetActive(false);

			mViewEv.To(0f, 0.3f, null);
			mViewEv.pause = mSubmitBtnBc.duration;
			mSubmitBtnBc.enabled = false;
		}
	}

	public void Show()
	{
		SecureInit();

		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		// A cached info with a non-empty id is used directly; otherwise the request calls
		// PasswordReceived, and a null info there leaves the panel hidden.
		if(userStatus.takeOverInfo == null || string.IsNullOrEmpty(userStatus.takeOverInfo.id))
		{
			MonoSingleton<RequestManager>.GetInstance().RequestTakeoverInfo(PasswordReceived);
		}
		else
		{
			PasswordReceived(userStatus.takeOverInfo);
		}

		transform.Find("Title/Lbl").GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetText("AccTransferLbl", true);
		transform.Find("EmailRegister2/Declaration/Lbl").GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetText("MenuAccTransferDeclaration", true);
	}

	private void PasswordReceived(PlayerData.TakeOverInfo info)
	{
		if (info != null)
		{
			mRootEv.To(1f, 0.3f, null);
			gameObject.SetActive(true);
			if (string.IsNullOrEmpty(info.id))
			{
				InitView(false);
			}
			else
			{
				SetPwNPeriod(info);
				InitView(true);
			}
		}
	}

	private void SetPwNPeriod(PlayerData.TakeOverInfo info)
	{
		mPasswordLbl.text = info.id;
		string period = string.Empty;
		period = Utility.GetRemainModelTransfer(info.limitTime, false);
		mPeriodLbl.text = "剩" + period;
	}

	private void Update()
	{
		// The button fade only advances in frames where mRootEv.Step() returns false.
		if (mRootEv.Step())
		{
			mRootWdg.alpha = mRootEv.Get();
			if (mRootWdg.alpha == 0f)
			{
				// avoid "Back" Key from detecting this page
				gameObject.SetActive(false);
			}
		}
		else if (mViewEv.Step())
		{
			var val = mViewEv.Get();
			mSubmitBtnWdg.alpha = val;
			// When the button alpha reaches 0, the declaration is hidden as well.
			if (val == 0f)
			{
				mDeclaration.SetActive(false);
			}
		}
	}

	public void Hide(bool immediate = false)
	{
		// The object is not deactivated here; Update does it when the root alpha reaches 0.
		mRootEv.To(0f, 0.4f, null);
	}

	public bool IsReturnable()
	{
		// Return is allowed only while the panel is fully faded in.
		return (mRootWdg.alpha == 1f);
	}

	public bool IsHidden()
	{
		return !gameObject.activeSelf;
	}

}
