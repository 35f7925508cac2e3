using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chat phrase settings: edits the preset chat messages (PresetList / PresetEdit) and the auto-words
/// (AutowordsList / AutowordsEdit). Hide sends the edited lists first and reports through the
/// callback whether the screen could close.
/// </summary>
public class MenuMsgSetting : MonoBhvEx
{
	public delegate void MsgSettingTryHideCb(bool success);

	public UIInput[] m_presetInputs;
	public UIInput[] m_autoWordInputs;
	public UiToggleBtn[] m_autoWordToggles;
	public UILabel[] m_autoWordTitles;

	private MsgSettingTryHideCb mHideCb;
	private bool mIsLoaded;

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		mMachineState = MachineState.Activating;
		mIsLoaded = false;
		MonoSingleton<RequestManager>.GetInstance().RequestAutoWords(SetData, true);
	}

	private void SetData()
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		string[][] presets = us.mPresetMsgs;
		// Preset id i is stored at [i / 6][i % 6] (RequestManager.UpdateMsgSettingMsgs).
		for (int i = 0; presets != null && i < m_presetInputs.Length; i++)
		{
			m_presetInputs[i].value = presets[i / 6][i % 6];
		}
		for (int i = 0; us.mAutoWords != null && i < m_autoWordInputs.Length && i < us.mAutoWords.Count; i++)
		{
			m_autoWordTitles[i].text = us.mAutoWords[i].title;
			m_autoWordInputs[i].value = us.mAutoWords[i].msg;
			m_autoWordToggles[i].SetState(us.mAutoWords[i].toggle, true, true);	// Init runs once (at Awake): it would keep the switch's first state
		}
		mIsLoaded = true;
		mMachineState = MachineState.Activated;
		ViewStart();
	}

	/// <summary>
	/// The screen's gamepad view once its lists are shown, built once and restarted later (as the other menu screens'): the
	/// phrase and auto-word fields, the switches and the return button.
	/// </summary>
	private void ViewStart()
	{
		KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MENU_MSG_SETTING;
		if (KeyboardGamepad.ViewExist(vid))
		{
			KeyboardGamepad.RestartExistView(vid);
			return;
		}
		List<Collider> cols = new List<Collider>();
		foreach (UIInput input in m_presetInputs) cols.Add(input.collider);
		for (int i = 0; i < m_autoWordInputs.Length; i++)
		{
			cols.Add(m_autoWordInputs[i].collider);
			cols.Add(m_autoWordToggles[i].collider);
		}
		cols.Add(GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider);
		KeyboardGamepad.StartAView(vid, cols.ToArray(), true, false);
	}

	public bool IsReturnable()
	{
		return mIsLoaded && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting();
	}

	/// <summary>Saves the phrases, then hides; immediate skips the save.</summary>
	public void Hide(bool immediate, MsgSettingTryHideCb cb)
	{
		mHideCb = cb;
		if (immediate)
		{
			HideDone(true);
			return;
		}
		List<GameData.PresetMsg> msgs = new List<GameData.PresetMsg>();
		for (int i = 0; i < m_presetInputs.Length; i++)
		{
			msgs.Add(new GameData.PresetMsg() { id = i, msg = m_presetInputs[i].value });
		}
		MonoSingleton<RequestManager>.GetInstance().UpdateMsgSettingMsgs(msgs, PresetsSaved, true);
	}

	private void PresetsSaved(bool success)
	{
		if (!success)
		{
			HideDone(false);
			return;
		}
		List<GameData.AutoWord> words = Singleton<UserStatus>.GetInstance().mAutoWords;
		for (int i = 0; words != null && i < m_autoWordInputs.Length && i < words.Count; i++)
		{
			words[i].msg = m_autoWordInputs[i].value;
			words[i].toggle = m_autoWordToggles[i].GetState();
		}
		MonoSingleton<RequestManager>.GetInstance().UpdateAutoWords(HideDone, words, true);
	}

	private void HideDone(bool success)
	{
		if (success)
		{
			mMachineState = MachineState.Deactivated;
			gameObject.SetActive(false);
		}
		if (mHideCb != null) mHideCb(success);
	}
}
