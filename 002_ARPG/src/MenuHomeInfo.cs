using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Info strip of the home / map / friend headers: shows the current home banner and passes a tap on
/// it to clickBannerCb (the owner's ClickBanner). While postponedPopup is set (map steps from the
/// equipment-set switch on) Show is held back and done once the flag clears, and so is the home call:
/// otherwise, while its call is not open, the strip polls for one (RequestPlayerHomePopup keeps its own pace) and opens the HomeCall
/// popup of its screen for a call that has not been answered or refused (action NO).
/// </summary>
public class MenuHomeInfo : MonoBhvEx
{
	public delegate void ClickBanner(GameData.BANNER_ACTION act, string value);

	public ClickBanner clickBannerCb;
	public bool postponedPopup = false;

	private GameObject mInfoGo;
	private UITexture mBannerTex;
	private GameData.HomeBanner mBanner;
	private bool mShowPending;
	private MenuHomeCall mHomeCall;

	protected override void OnInit()
	{
		mInfoGo = transform.BrutalFind("Info", true).gameObject;
		mBannerTex = mInfoGo.transform.BrutalFind("Banner", true).GetSafeComponent<UITexture>();
		mInfoGo.SetActive(false);
	}

	public void Show()
	{
		if (postponedPopup)
		{
			mShowPending = true;
			return;
		}
		mShowPending = false;
		mBanner = null;
		PlayerData.HomePub pub = Singleton<UserStatus>.GetInstance().playerHomePub;
		List<GameData.HomeBanner> banners = pub == null ? null : pub.banner;
		if (banners != null && banners.Count > 0)
		{
			mBanner = banners[0];
			new TextureAssetCallBack(ref mBannerTex, mBanner.file);
		}
		mInfoGo.SetActive(mBanner != null);
	}

	private void Update()
	{
		if (postponedPopup) return;
		if (mShowPending) Show();
		// the open call reads its popup until answered (a poll would bring back the same ticket, which the manager stores as null)
		if (mHomeCall != null && mHomeCall.isOpen) return;
		MonoSingleton<RequestManager>.GetInstance().RequestPlayerHomePopup();
		PlayerData.HomePopup popup = Singleton<UserStatus>.GetInstance().playerHomePopup;
		if (popup == null || popup.action == PlayerData.HomePopup.ACT.NO) return;
		if (mHomeCall == null)
		{
			MenuHomeCall[] calls = transform.root.GetComponentsInChildren<MenuHomeCall>(true);
			if (calls.Length == 0) return;
			mHomeCall = calls[0];
		}
		if (!mHomeCall.isOpen) mHomeCall.SetOpen(popup);
	}

	/// <summary>Banner tap.</summary>
	public void OnClickBanner()
	{
		if (mBanner != null && clickBannerCb != null) clickBannerCb(mBanner.action, mBanner.actionValue);
	}
}
