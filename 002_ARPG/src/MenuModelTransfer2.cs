/*
 * Lets the player view the takeover account ID, copy it and set a transfer password. Show uses the
 * cached takeover info or requests it, sets up the MENU_ACC_TRANSFER navigation view and unlocks
 * the app buttons. AccountReceived fills in the ID and marks the password as set while limitTime
 * is still in the future. OnSetBtnClick checks the two inputs before sending the password. Each
 * rejected click and the success window unlock AppButtonManager, directly or from a window's close
 * callback.
 */
using UnityEngine;
using DeviceKit;

public class MenuModelTransfer2 : MonoBehaviour
{
	private UILabel mIDLbl;
	private UIInput mPasswordInput;
	private UIInput mRePasswordInput;
	private GameObject mSetBtn;
	private GameObject mConfigured;

	/// <summary>
	/// Static, so it is shared by every instance. Once it is true, the set button only unlocks and
	/// Configured is shown on Show.
	/// </summary>
	static private bool mSet = false;

	void Awake()
	{
		// The child objects are looked up by fixed paths once, in Awake.
		mIDLbl = transform.Find("Transfer/AcountID/IDLbl").GetComponent<UILabel>();
		mPasswordInput = transform.Find("Transfer/PaaaSetting/bar_Pass").GetComponent<UIInput>();
		mRePasswordInput = transform.Find("Transfer/PaaaSetting/bar_Repass").GetComponent<UIInput>();
		mSetBtn = transform.Find("Transfer/SetBtn").gameObject;
		mConfigured = transform.Find("Transfer/Configured").gameObject;
	}

	void Start()
	{

	}

	public void Show()
	{
		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		if (userStatus.takeOverInfo == null || string.IsNullOrEmpty(userStatus.takeOverInfo.id))
		{
			MonoSingleton<RequestManager>.GetInstance().RequestTakeoverInfo(AccountReceived);
		}
		else
		{
			AccountReceived(userStatus.takeOverInfo);
		}

		// Configured is shown for a password already set, even before the requested info arrives.
		if (mSet)
		{
			mConfigured.SetActive(true);
		}

		KeyboardGamepad.ViewIds viewids = KeyboardGamepad.ViewIds.MENU_ACC_TRANSFER;
		if (!KeyboardGamepad.ViewExist(viewids))
		{
			KeyboardGamepad.StartAView(viewids
				, new Collider[] { GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider }
				, true, false
			);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewids);
		}

		AppButtonManager.getInstance().unlock();
	}

	private void AccountReceived(PlayerData.TakeOverInfo info)
	{
		if (info != null)
		{
			gameObject.SetActive(true);

			// A null id is shown as an empty label.
			mIDLbl.text = (info.id == null) ? string.Empty : info.id;

			// A limitTime still in the future marks the password as already configured.
			if (info.limitTime > Utility.GetTimeNow())
			{
				mSet = true;
				mConfigured.SetActive(true);
			}
		}
	}

	void Update()
	{

	}

	public void OnCopyBtnClick(GameObject go)
	{
		CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
		win.Open("CopyTakeOver", null, null);

		Utility.copyToClipboard(mIDLbl.text);

		AppButtonManager.getInstance().unlock();
	}

	public void OnSetBtnClick(GameObject go)
	{
		// A password that is already set is never sent again; the click only releases the button
		// lock.
		if (mSet)
		{
			AppButtonManager.getInstance().unlock();
			return;
		}

		// Checks run in order: mismatch first, then length 6 to 12 inclusive. "abc123" (6) passes,
		// while 5 or 13 characters open the length error window.
		if (mPasswordInput.value != mRePasswordInput.value)
		{
			Dorbetor.Log.e("MenuModelTransfer2.OnSetBtnClick password invalid!");

			CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
			win.Open("TransferPasswordDiffer", () =>
			{
				AppButtonManager.getInstance().unlock();
			}, null);
			return;
		}

		if (mPasswordInput.value.Length < 6 || mPasswordInput.value.Length > 12)
		{
			Dorbetor.Log.e("MenuModelTransfer2.OnSetBtnClick password length invalid! " + mPasswordInput.value.Length);

			CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
			win.Open("TransferPasswordLengthError", () =>
			{
				AppButtonManager.getInstance().unlock();
			}, null);
			return;
		}

		// The success callback ignores the returned info; it marks the password set and shows the
		// success window, whose close unlocks the buttons.
		RequestManager.TakeoverInfoDlg requester = (PlayerData.TakeOverInfo info) =>
		{
			mSet = true;
			mConfigured.SetActive(true);

			CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
			win.Open("TransferPasswordSuccess", () =>
			{
				AppButtonManager.getInstance().unlock();
			}, null);
		};
		MonoSingleton<RequestManager>.GetInstance().RequestOrderTakeoverOffer(mPasswordInput.value, requester);
	}

	public bool IsReturnable()
	{
		return true;
	}

	/// <summary>
	/// Disables navigation until the next view, hides the panel and releases the button lock.
	/// </summary>
	public void Hide()
	{
		KeyboardGamepad.DisableTillNextView();
		gameObject.SetActive(false);
		AppButtonManager.getInstance().unlock();
	}

	public bool IsHidden()
	{
		return !gameObject.activeSelf;
	}
}
