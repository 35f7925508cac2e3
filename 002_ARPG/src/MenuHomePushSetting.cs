/*
 * Drives a push-notification settings panel backed by the six-entry pushList in LocalSaveData,
 * with a master switch in slot 0 and five per-kind switches. Awake runs Init once to find the
 * toggles, wire their callbacks and hide the panel. Activate shows the panel and mirrors the saved
 * flags. Each click goes through ToggleSetting, which flips a flag and redraws the switches.
 * Deactivate hides the panel and writes the save, while Update fades a black mask that covers the
 * switches whenever the master flag is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuHomePushSetting : Base
{
	/// <summary>
	/// Never assigned, so it holds 0; the master switch therefore shares slot 0 with the literal 0
	/// used in Activate and ToggleSetting.
	/// </summary>
	private readonly int mAllIdx;

	private UiToggleBtn[] mToggleBtns;

	private UIWidget mBlackMaskWgt;

	private CustomEase.EaseVal mMaskEv;

	public MenuHomePushSetting()
	{
	}

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Guard so repeated calls leave the existing toggles and callbacks alone; only the first
		// call does the lookups.
		if (mToggleBtns != null)
		{
			return;
		}
		mToggleBtns = new UiToggleBtn[6];
		mToggleBtns[mAllIdx] = global::ArpgExtensions.BrutalFind(base.transform, "BtnAll/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[1] = global::ArpgExtensions.BrutalFind(base.transform, "BtnCompFactory/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[2] = global::ArpgExtensions.BrutalFind(base.transform, "BtnBeginDungeon/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[3] = global::ArpgExtensions.BrutalFind(base.transform, "BtnInvitation/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[4] = global::ArpgExtensions.BrutalFind(base.transform, "BtnStaminaFull/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[5] = global::ArpgExtensions.BrutalFind(base.transform, "BtnInfomation/Toggle", true).GetComponent<UiToggleBtn>();
		mToggleBtns[mAllIdx].mUiToggleCb = ToggleAllCb;
		mToggleBtns[1].mUiToggleCb = ToggleCompFactory;
		mToggleBtns[2].mUiToggleCb = ToggleBeginDungeon;
		mToggleBtns[3].mUiToggleCb = ToggleInvitation;
		mToggleBtns[4].mUiToggleCb = ToggleStaminaFull;
		mToggleBtns[5].mUiToggleCb = ToggleInformation;
		List<bool> pushList = Singleton<LocalSaveData>.GetInstance().pushList;
		for (int numi = 0; numi < mToggleBtns.Length; numi++)
		{
			mToggleBtns[numi].Init(false, false);
		}
		global::ArpgExtensions.BrutalFind(base.transform, "BtnBeginDungeon", true).gameObject.SetActive(false);
		global::ArpgExtensions.BrutalFind(base.transform, "BtnInvitation", true).gameObject.SetActive(false);
		global::ArpgExtensions.BrutalFind(base.transform, "BtnInfomation", true).gameObject.SetActive(false);
		// Starting hidden also keeps Update from running before Activate has set mMaskEv and
		// mBlackMaskWgt.
		base.gameObject.SetActive(false);
	}

	public void Activate()
	{
		base.gameObject.SetActive(true);
		List<bool> pushList = Singleton<LocalSaveData>.GetInstance().pushList;
		mToggleBtns[0].SetState(pushList[0], true, true);
		for (int numi = 1; numi < mToggleBtns.Length; numi++)
		{
			// A per-kind switch is enabled only while the master flag is on, yet it still shows
			// its own saved value.
			mToggleBtns[numi].SetState(pushList[numi], pushList[0], true);
		}
		mBlackMaskWgt = global::ArpgExtensions.BrutalFind(base.transform, "BlackMask", true).GetComponent<UIWidget>();
		// The mask starts fully on or fully off with no fade, matching the master flag.
		if (!pushList[0])
		{
			mMaskEv = new CustomEase.EaseVal(1f);
			mBlackMaskWgt.gameObject.SetActive(true);
		}
		else
		{
			mMaskEv = new CustomEase.EaseVal(0f);
			mBlackMaskWgt.gameObject.SetActive(false);
		}
		mBlackMaskWgt.alpha = mMaskEv.Get();
		UITweener[] componentsInChildren = GetComponentsInChildren<UITweener>();
		foreach (UITweener tweener in componentsInChildren)
		{
			tweener.ResetToBeginning();
			tweener.Play(true);
		}
	}

	public void Deactivate()
	{
		base.gameObject.SetActive(false);
		Singleton<LocalSaveData>.GetInstance().Save();
	}

	private void Update()
	{
		if (mMaskEv.Step())
		{
			mBlackMaskWgt.alpha = mMaskEv.Get();
			if (mBlackMaskWgt.alpha == 0f)
			{
				mBlackMaskWgt.gameObject.SetActive(false);
			}
		}
	}

	private void ToggleAllCb()
	{
		ToggleSetting(mAllIdx);
	}

	private void ToggleCompFactory()
	{
		ToggleSetting(1);
	}

	private void ToggleBeginDungeon()
	{
		ToggleSetting(2);
	}

	private void ToggleInvitation()
	{
		ToggleSetting(3);
	}

	private void ToggleStaminaFull()
	{
		ToggleSetting(4);
	}

	private void ToggleInformation()
	{
		ToggleSetting(5);
	}

	private void ToggleSetting(int idx)
	{
		List<bool> pushList = Singleton<LocalSaveData>.GetInstance().pushList;
		pushList[idx] = !pushList[idx];
		// Branches on the master flag after the flip. For example, with the master on and slot 4
		// clicked from true to false, pushList[0] stays true, so the mask fades out over 0.3 and
		// all six switches are redrawn enabled, with slot 4 now off.
		if (pushList[mAllIdx])
		{
			mMaskEv.To(0f, 0.3f);
			for (int numi = 0; numi < 6; numi++)
			{
				SetBtn(pushList[numi], true, numi);
			}
			return;
		}
		// Master now off: the mask is shown and fades in, slot 0 stays enabled, and slots 1 to 5
		// keep their stored flags but are drawn disabled.
		mMaskEv.To(1f, 0.3f);
		mBlackMaskWgt.gameObject.SetActive(true);
		SetBtn(pushList[0], true, 0);
		for (int numi2 = 1; numi2 < 6; numi2++)
		{
			SetBtn(pushList[numi2], false, numi2);
		}
	}

	private void SetBtn(bool onoff, bool activate, int idx)
	{
		mToggleBtns[idx].SetState(onoff, activate, false);
	}
}
