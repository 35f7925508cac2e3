using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Info strip of the home / map / friend headers: shows the current home banner and passes a tap on
/// it to clickBannerCb (the owner's ClickBanner). While postponedPopup is set (map steps from the
/// equipment-set switch on) Show is held back and done once the flag clears.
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
			new TextureAssetCallBack(ref mBannerTex, mBanner.file, string.Empty, null, false);
		}
		mInfoGo.SetActive(mBanner != null);
	}

	private void Update()
	{
		if (mShowPending && !postponedPopup) Show();
	}

	/// <summary>Banner tap.</summary>
	public void OnClickBanner()
	{
		if (mBanner != null && clickBannerCb != null) clickBannerCb(mBanner.action, mBanner.actionValue);
	}
}
