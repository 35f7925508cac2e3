/*
 * Restarts every UITweener under this object when it is enabled or Play is called, and plays a
 * level-up jingle. It rewinds the tweeners on disable or Stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuTweenRestarter : Base
{
	private List<UITweener> m_twList;

	/// <summary>
	/// The early return lets Play build the list before Awake has run without building it twice.
	/// </summary>
	private void Awake()
	{
		if (this.m_twList != null)
		{
			return;
		}
		this.m_twList = new List<UITweener>();
		UITweener[] componentsInChildren = base.gameObject.GetComponentsInChildren<UITweener>();
		foreach (UITweener item in componentsInChildren)
		{
			this.m_twList.Add(item);
		}
	}

	private void OnEnable()
	{
		this.Play();
	}

	private void OnDisable()
	{
		for (int i = 0; i < this.m_twList.Count; i++)
		{
			this.m_twList[i].ResetToBeginning();
		}
	}

	public void Play()
	{
		base.gameObject.SetActive(true);
		if (this.m_twList == null)
		{
			this.Awake();
		}
		for (int i = 0; i < this.m_twList.Count; i++)
		{
			this.m_twList[i].ResetToBeginning();
			this.m_twList[i].Play(true);
		}
		SoundManager.GetInstance().PlayOneShot("Sound/SeAction/act_jingle_lvup01", 1f, 1f);
	}

	public void Stop()
	{
		if (this.m_twList != null)
		{
			for (int i = 0; i < this.m_twList.Count; i++)
			{
				this.m_twList[i].ResetToBeginning();
			}
		}
		// Rewinds first, then deactivates, so the next enable starts from the beginning.
		base.gameObject.SetActive(false);
	}
}
