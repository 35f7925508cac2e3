/*
 * Animates an experience gauge from a before value to an after value, where every 100 units make
 * one level and the bar shows the remainder. MenuTrainMain sets the two values, calls SetBegin,
 * and polls isEnd. After a short real-time delay, Update fills the bar at 100 units per second and
 * loops a counter sound. At each level boundary it plays a level-up tween and sound, then pauses.
 * A click or gamepad press jumps straight to the end value, and Reset hides the gauge again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuTrainMainExpGage : Base {

	public Transform m_trExpGage;
	public MenuTweenRestarter m_lvUp;

//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////

	private readonly float EXP_GAGE_SP    = 100f;
	private readonly float LVUP_WAIT_TIME = 0.3f;
	private readonly string GAGE_SE = "Sound/SeSystem/sys_counter_loop02";

//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////

	private float m_expGageValue;
	private float m_expGageBefore;
	private float m_expGageAfter;
	private float m_stopTime;

	private bool m_isBegin;
	private bool m_isEnd;
	private bool m_isPlayGageSe;
	private List<UITweener> m_lvUpTweenList;
    

	public float expGageBefore
	{
		// Setting the before value also moves the current value and redraws, so the animation
		// restarts from it.
		set {
			m_expGageValue  = value;
			m_expGageBefore = value;
			SetGageSize(value);
		}
	}

	public float expGageAfter
	{
		set {m_expGageAfter = value;}
	}

	public bool isEnd
	{
		get {return m_isEnd;}
	}

	private void Update()
	{
		if (!m_isBegin) return;
		// The pause is measured in real time, while the fill below advances with the scaled frame
		// delta.
		if (m_stopTime > Time.realtimeSinceStartup) return;

		if (m_expGageAfter > m_expGageValue) {
			// The level is the whole number of hundreds; for example a value of 95 that steps to
			// 105 goes from level 0 to level 1 and triggers a level-up.
			int lvBefore = (int)(m_expGageValue / EXP_GAGE_SP);
			m_expGageValue += EXP_GAGE_SP * Time.deltaTime;
			if (m_expGageAfter < m_expGageValue) {
				m_expGageValue = m_expGageAfter;
			}

			int lvAfter = (int)(m_expGageValue / EXP_GAGE_SP);

			if(!m_isPlayGageSe)
			{
				SoundManager.GetInstance().Play(GAGE_SE,SoundManager.KEY_SE,GAGE_SE,0.7f,1f,true,SoundManager.PlayMode.Normal,0f);
				m_isPlayGageSe = true;
			}

			if (lvAfter > lvBefore) {
				m_lvUp.Play();
				SoundManager.GetInstance().SimplePlaySE("Sound/SeMenu/menu_equip_level_up", 0f);
				// At a level-up the bar is drawn full for the pause, and the next step after the
				// pause draws the wrapped remainder.
				m_trExpGage.localScale= new Vector3(1f, 1f, 1f);
				m_stopTime = Time.realtimeSinceStartup + LVUP_WAIT_TIME;

				SoundManager.GetInstance().Stop(GAGE_SE);
				m_isPlayGageSe = false;
			} else {
				SetGageSize(m_expGageValue);
			}

			// The isEnd check keeps the end handling from running twice once the target is
			// reached.
			if (m_expGageValue >= m_expGageAfter && !m_isEnd) {
				m_expGageValue = m_expGageAfter;
				SoundManager.GetInstance().Stop(GAGE_SE);
				m_isPlayGageSe = false;
				SetEnd();
			}
		}
	}

	public void SetBegin()
	{
		m_isBegin   = true;
		m_isEnd     = false;
		// The same delay used after level-ups also holds back the first fill step.
		m_stopTime  = Time.realtimeSinceStartup + LVUP_WAIT_TIME;
		this.gameObject.SetActive(true);
		SetGageSize(m_expGageValue);
		KeyboardGamepad.push(new KeyboardGamepad.Event() {
			mSelectBtnCb = this.OnClickCode,
		});
	}

	private void SetEnd()
	{
		m_isEnd = true;
		KeyboardGamepad.removeEventContainsCb(this.OnClickCode);
	}

	public void Reset()
	{
		m_isBegin = false;
		m_isEnd = false;
		m_lvUp.Stop();
		SetGageSize(m_expGageBefore);
		this.gameObject.SetActive(false);
	}

	private void SetGageSize(float _size)
	{
		// レベルチェック
		for (; _size >= EXP_GAGE_SP; _size -= EXP_GAGE_SP) {
		}
		m_trExpGage.localScale= new Vector3(_size/EXP_GAGE_SP, 1f, 1f);
	}

	public void OnClickCode()
	{
		// Sends OnClick through the object's components so that a gamepad press behaves like a
		// tap.
		this.SendMessage("OnClick");
	}

	public void OnClick()
	{
		// Skipping plays at most one level-up effect, however many levels are crossed; for example
		// going from 50 to 350 plays it once for level 3.
		int lvBefore = (int)(m_expGageValue / EXP_GAGE_SP);
		m_expGageValue = m_expGageAfter;
		int lvAfter  = (int)(m_expGageValue / EXP_GAGE_SP);

		if (lvAfter > lvBefore) {
			m_lvUp.Play();
			SoundManager.GetInstance().Play(SoundManager.VOL_SE + lvAfter.ToString(), 
			                                SoundManager.VOL_SE, "Sound/SeMenu/menu_equip_level_up",
			                                1f, 1f, false, SoundManager.PlayMode.Normal, 0f);
		}

		SetGageSize(m_expGageValue);
		SoundManager.GetInstance().Stop(GAGE_SE);
		SetEnd();
	}

}
