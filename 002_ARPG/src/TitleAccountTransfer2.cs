using UnityEngine;

/// <summary>
/// Redeem view of the account transfer on the title screen: the player types the transfer id and
/// the password that were issued in the menu (MenuModelTransfer2) and the account is taken over
/// (RequestOrderTakeoverAccept, which reboots on success). The password rule is the one the issuing
/// screen enforces (6 to 12 characters). Every exit unlocks the app buttons.
/// </summary>
public class TitleAccountTransfer2 : MonoBehaviour {
	private TitleController mTitleController;
	private UIInput mIdInput;
	private UIInput mPasswordInput;

	void Awake() {
		mIdInput = transform.Find("Transfer/AcountID/bar_ID").GetComponent<UIInput>();
		mPasswordInput = transform.Find("Transfer/PaaaSetting/bar_Pass").GetComponent<UIInput>();
		EventListener.Get(transform.Find("Transfer/DecideBtn").gameObject).mOnClick = OnDecideBtnClick;
		EventListener.Get(transform.Find("Transfer/CloseBtn").gameObject).mOnClick = OnCloseBtnClick;
		gameObject.SetActive(false);
	}

	public void Show(TitleController title) {
		mTitleController = title;
		mIdInput.value = string.Empty;
		mPasswordInput.value = string.Empty;
		gameObject.SetActive(true);
		AppButtonManager.getInstance().unlock();
	}

	public void OnDecideBtnClick(GameObject go) {
		CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
		if (mPasswordInput.value.Length < 6 || mPasswordInput.value.Length > 12) {
			win.Open("TransferPasswordLengthError", () => { AppButtonManager.getInstance().unlock(); }, null);
			return;
		}
		MonoSingleton<RequestManager>.GetInstance().RequestOrderTakeoverAccept(mIdInput.value, mPasswordInput.value);
	}

	public void OnCloseBtnClick(GameObject go) {
		gameObject.SetActive(false);
		mTitleController = null;
		AppButtonManager.getInstance().unlock();
	}
}
