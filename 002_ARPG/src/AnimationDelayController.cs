/*
 * After each enable, stops any autoplay on the legacy Animation and holds it for delayTime
 * seconds. Update then adds frame time until the deadline passes and starts playback once.
 */
using UnityEngine;

public class AnimationDelayController : Base
{
	public float delayTime;
	
	private float m_beginTime;
	private float m_playTime;
	
	private bool m_isBegin;
	
	private void Awake()
	{
		if (animation.isPlaying == true)
			animation.Stop();
	}
	
	private void OnEnable()
	{
		if (animation.isPlaying == true)
			animation.Stop();
		
		m_beginTime = Time.realtimeSinceStartup + this.delayTime;
		m_playTime = Time.realtimeSinceStartup;
		m_isBegin = false;
	}
	
	private void Update()
	{
		if (m_isBegin == false)
		{
			m_playTime += UnityEngine.Time.deltaTime;
			
			if (m_beginTime < m_playTime)
			{
				this.animation.Play();
				m_isBegin = true;
			}
		}

	}
}
