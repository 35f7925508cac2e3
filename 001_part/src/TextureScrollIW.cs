/*
 * Scrolls mytexture at the per-axis speeds using its own clock, which wraps every 100 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureScrollIW : MonoBehaviour
{
	public Texture mytexture;
	public float Urefreshtime;
	public float Vrefreshtime;
	public float m_time;

	public virtual void  Start()
	{
	}

	public virtual void  Update()
	{
		renderer.material.mainTexture = mytexture;
		// The offset uses the clock value read before this frame's increment.
		float u = m_time * Urefreshtime;
		float v = m_time * Vrefreshtime;
		m_time += Time.deltaTime;
		if (m_time > 100f)
			m_time -= 100f;
		renderer.material.mainTextureOffset = new Vector2(u, v);
	}

	public virtual void  Main()
	{
	}
    public TextureScrollIW() { Vrefreshtime=0.1f; }
}
