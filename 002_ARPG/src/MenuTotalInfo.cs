/*
 * Shows a web page in an overlay and lets the page drive the game through named callbacks. When
 * the object is enabled, a URL is built from a notice base plus a text-resource entry, or taken
 * from the user's own URL when that is set, and opened in a web view. Each registered callback
 * either closes the overlay, shows or hides a back button, or tears down the web view and loads
 * another scene after setting shared redirect state. Update polls the web view's status every
 * frame to show a loading or error label, and the gamepad select button is routed to the header
 * close button.
 */
using System.Collections;
using UnityEngine;

public class MenuTotalInfo : Base
{

	public GameObject m_goCurtain;
	public GameObject m_goBackButton;

//////////////////////////////////////////////////////////////////////
// Private Member.
//////////////////////////////////////////////////////////////////////
// GUI member.
//////////////////////////////////////////////////////////////////////

	public UILabel mStatusLabel;
	private Transform  mCloseBtnTran      = null;

	private void OnEnable()
	{
		// The user status URL, when non-empty, replaces the composed URL entirely rather than
		// being appended to it.
		string tempUrl = Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlTotalInfo");
		if (!string.IsNullOrEmpty(Singleton<UserStatus>.GetInstance().totalInfoUrl)) {
			tempUrl = Singleton<UserStatus>.GetInstance().totalInfoUrl;
		}

		Dorbetor.Log.i("Open WebView: " + tempUrl);
		Dorbetor.Log.screen("Open WebView: " + tempUrl);

		WebGUI.Init(tempUrl, Utility.GetWebRect(62));

		// Each addFunction call binds a name the page can invoke to a delegate; these delegates
		// ignore the argument list and return null.
		WebGUI.addFunction("WebGuiClose", delegate(ArrayList _arg) {
			this.SetCloseCode();
			return null;
		});
		
		WebGUI.addFunction("WebGuiToGacha", delegate(ArrayList _arg) {
			this.SetToGacha();
			return null;
		});
		
		WebGUI.addFunction("WebGuiToShop", delegate(ArrayList _arg) {
			this.SetToShop();
			return null;
		});

		WebGUI.addFunction("WebGuiToRareChange", delegate(ArrayList _arg) {
			this.SetToRareChange();
			return null;
		});

		WebGUI.addFunction("WebGuiToEventChange", delegate(ArrayList _arg) {
			this.SetToEventChange();
			return null;
		});

		WebGUI.addFunction("WebGuiToEventReward", delegate(ArrayList _arg) {
			this.SetToEventReward();
			return null;
		});
		
		WebGUI.addFunction("WebGuiToDungeonSp", delegate(ArrayList _arg) {
			this.SetToDungeonSp();
			return null;
		});
		
		WebGUI.addFunction("WebGuiToDungeonMulti", delegate(ArrayList _arg) {
			this.SetToDungeonMulti();
			return null;
		});
		
		WebGUI.addFunction("WebGuiToDungeonFriend", delegate(ArrayList _arg) {
			this.SetToDungeonFriend();
			return null;
		});
		
		// The ranking callback goes through SetToDungeonMulti, so it opens the map at the multi
		// world.
		WebGUI.addFunction("WebGuiToRanking", delegate(ArrayList _arg) {
			this.SetToDungeonMulti();
			return null;
		});
		
		WebGUI.addFunction("WebGuiEnableBack", delegate(ArrayList _arg) {
			Dorbetor.Log.screen("WebGuiEnableBack");
			foreach (var x in _arg) Dorbetor.Log.screen(x + "[" + x.GetType().FullName + "]");
			// The page passes numbers as doubles, so the first argument is cast through double
			// before int; for example 1.0 becomes 1, and this callback needs at least one
			// argument.
			int flag = (int)(double)_arg[0];
			if (flag != 0) {
				Dorbetor.Log.i("Back button ON");
				Dorbetor.Log.screen("Back button ON");
			} else {
				Dorbetor.Log.i("Back button OFF");
				Dorbetor.Log.screen("Back button OFF");
			}
			if (m_goBackButton != null) {
				// Only a positive flag shows the button; zero hides it.
				m_goBackButton.SetActive(flag > 0 );
			}
			return null;
		});

		if (m_goCurtain != null) {
			m_goCurtain.SetActive(false);
		}

		// Cached so that SetCloseCode can forward gamepad presses to this button later.
		mCloseBtnTran = this.transform.BrutalFind("Header/BtnClose", true);

		// The pushed event is removed in SetClose by matching its callback.
		KeyboardGamepad.push(new KeyboardGamepad.Event() {
			mSelectBtnCb = this.SetCloseCode,
		});
	}

	private void Update()
	{
		bool   vis    = false;
		string vLabel = string.Empty;

		// A negative status shows the error text, zero shows the loading text, and any positive
		// status hides the label.
		int st = WebGUI.getStatus();
		if (st < 0)
		{
			vis    = true;
			vLabel = "NETWORK ERROR";
		}
		else if (st == 0)
		{
			vis = true;
			vLabel = "NOW LOADING";
		}

		mStatusLabel.gameObject.SetActive(vis);
		mStatusLabel.text = vLabel;
	}

	private void SetCloseCode()
	{
		// Forwarding OnClick makes a gamepad select press act exactly like tapping the close
		// button, including whatever that button is wired to.
		this.mCloseBtnTran.SendMessage("OnClick");
	}

	public void SetClose()
	{
		if (m_goCurtain != null) {
			// The curtain hidden in OnEnable is shown again as the overlay closes.
			m_goCurtain.SetActive(true);
		}
		WebGUI.Destroy();
		this.gameObject.SetActive(false);

		KeyboardGamepad.removeEventContainsCb(this.SetCloseCode);


		Dorbetor.Log.i("Close TotalInfo.");
	}

	public void SetReturn()
	{
		// Runs in the page itself, so it steps back through the page's browsing history rather
		// than closing the overlay.
		var script = @"history.back();";
		WebGUI.eval(script);
	}

	// ガチャ画面へ.
	public void SetToGacha()
	{
		// Each navigation method destroys the web view and hides this object before loading the
		// target scene.
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		Dorbetor.Scene.LoadLevel("Gacha", false);
	}

	public void SetToShop()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		// The static redirect mode is set before the Menu scene load is requested.
		MenuController.mInitModeRedirect = MenuController.MODE.ITEM_SHOP;
		Dorbetor.Scene.LoadLevel("Menu", false);
	}

	public void SetToRareChange()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		MenuController.mInitModeRedirect = MenuController.MODE.RARE_CHANGE;
		Dorbetor.Scene.LoadLevel("Menu", false);
	}

	public void SetToEventChange()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		MenuController.mInitModeRedirect = MenuController.MODE.EVENT_CHANGE;
		Dorbetor.Scene.LoadLevel("Menu", false);
	}

	public void SetToEventReward()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		MenuController.mInitModeRedirect = MenuController.MODE.EVENT_REWARD;
		Dorbetor.Scene.LoadLevel("Menu", false);
	}
	
	public void SetToDungeonSp()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		// Map-bound methods set the start world and a tutorial flag before loading the Map scene;
		// this method and the two after it differ only in those two values.
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.SPECIAL;
		Dorbetor.Log.e("event hp に行きたいなら、mMapStartWorldId ではなく、area Id を mMapStartFromEventHpAreaId にセットしてください。実装方法は佐藤さんに聞いてください");
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SPECIAL);
		Dorbetor.Scene.LoadLevel("Map", false);
	}
	
	public void SetToDungeonMulti()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.MULTI;
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_MULTI);
		Dorbetor.Scene.LoadLevel("Map", false);
	}
	
	public void SetToDungeonFriend()
	{
		WebGUI.Destroy();
		this.gameObject.SetActive(false);
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.FRIEND;
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_JOIN);
		Dorbetor.Scene.LoadLevel("Map", false);
	}

}
