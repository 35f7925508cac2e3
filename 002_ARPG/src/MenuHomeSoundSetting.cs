/*
 * Binds the BGM, SE and voice sliders to the saved volumes in LocalSaveData and to the
 * SoundManager channels. OnEnable seeds each slider from the save and wraps it in a SmoothSlider
 * whose callback stores the rounded value and pushes it to the matching channels. Update steps all
 * three sliders each frame, and OnDisable releases them and writes the save. While the voice
 * slider is held or dragged, a sample voice plays so the level can be heard.
 */
using UnityEngine;

public class MenuHomeSoundSetting : Base
{
	public UISlider SliderBGM;

	public UISlider SliderSE;

	public UISlider SliderVOICE;

	private SmoothSlider mBmgSlider;

	private SmoothSlider mSeSlider;

	private SmoothSlider mVoiceSlider;

	private AudioSource mVoiceTest;

	private SoundManager sm;

	public MenuHomeSoundSetting()
	{
	}

	private void OnEnable()
	{
		UIRoot component = base.transform.root.GetComponent<UIRoot>();
		SliderBGM.value = Singleton<LocalSaveData>.GetInstance().m_soundVolBgm;
		mBmgSlider = new SmoothSlider(SliderBGM, component.pixelSizeAdjustment, 0f, 100f, SetVolumeUISliderBGM);
		SliderSE.value = Singleton<LocalSaveData>.GetInstance().m_soundVolSe;
		mSeSlider = new SmoothSlider(SliderSE, component.pixelSizeAdjustment, 0f, 100f, SetVolumeUISliderSE);
		SliderVOICE.value = Singleton<LocalSaveData>.GetInstance().m_soundVolVoice;
		mVoiceSlider = new SmoothSlider(SliderVOICE, component.pixelSizeAdjustment, 0f, 100f, SetVolumeUISliderVOICE);
	}

	private void OnDisable()
	{
		mBmgSlider.UnInit();
		mBmgSlider = null;
		mSeSlider.UnInit();
		mSeSlider = null;
		mVoiceSlider.UnInit();
		mVoiceSlider = null;
		Singleton<LocalSaveData>.GetInstance().Save();
	}

	private void Update()
	{
		// The voice slider's state drives a preview clip: Hold starts it once, and Draging keeps
		// its volume in line with the saved voice volume and restarts it if it has finished.
		mBmgSlider.Step();
		mSeSlider.Step();
		mVoiceSlider.Step();
		switch (mVoiceSlider.mState)
		{
		case SmoothSlider.State.Hold:
			if (mVoiceTest == null)
			{
				sm = SoundManager.GetInstance();
				CardData mainEquipedCard = Singleton<UserStatus>.GetInstance().GetMainEquipedCard(CardData.TYPE.WEAPON);
				// The clip name comes from the main equipped weapon card; for example, stdId 1203
				// gives "voice_home_1203".
				string text = "voice_home_" + mainEquipedCard.stdId;
				mVoiceTest = sm.Play("voiceTest", SoundManager.VOL_VOICE, text);
			}
			break;
		case SmoothSlider.State.Draging:
			if (!(mVoiceTest == null))
			{
				mVoiceTest.volume = Singleton<LocalSaveData>.GetInstance().m_soundVolVoice;
				if (!mVoiceTest.isPlaying)
				{
					mVoiceTest.Play();
				}
			}
			break;
		// When the slider returns to Released, the reference is dropped so the next hold requests a
		// fresh sample.
		case SmoothSlider.State.Released:
			if (!(mVoiceTest == null))
			{
				mVoiceTest = null;
				sm = null;
			}
			break;
		}
	}

	private void SetVolumeUISliderBGM(float value)
	{
		// Rounds to two decimals before storing; for example, 0.456 becomes 45.6, rounds to 46,
		// and is stored as 0.46.
		float num = Mathf.Round(value * 100f) / 100f;
		Singleton<LocalSaveData>.GetInstance().m_soundVolBgm = num;
		SoundManager instance = SoundManager.GetInstance();
		instance.SetVolume(SoundManager.VOL_BGM, num);
		instance.ResetSoundSourceVolume(SoundManager.VOL_BGM);
	}

	private void SetVolumeUISliderSE(float value)
	{
		float num = Mathf.Round(value * 100f) / 100f;
		Singleton<LocalSaveData>.GetInstance().m_soundVolSe = num;
		SoundManager instance = SoundManager.GetInstance();
		instance.SetVolume(SoundManager.VOL_SE, num);
		// Besides the SE channel, the same value goes to the default volume and to the mogumogu
		// channel, whose sources are then refreshed.
		instance.SetVolume(num);
		instance.SetVolume("mogumogu", num);
		instance.ResetSoundSourceVolume("mogumogu");
	}

	private void SetVolumeUISliderVOICE(float value)
	{
		float num = Mathf.Round(value * 100f) / 100f;
		Singleton<LocalSaveData>.GetInstance().m_soundVolVoice = num;
		SoundManager instance = SoundManager.GetInstance();
		instance.SetVolume(SoundManager.VOL_VOICE, num);
		// The preview clip plays on the voiceTest channel, so it follows the new level.
		instance.SetVolume("voiceTest", num);
		instance.ResetSoundSourceVolume("voiceTest");
	}
}
