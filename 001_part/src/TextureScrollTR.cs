/*
 * Scrolls mytexture at the per-axis speeds on a clock that wraps every 100 seconds, and resets
 * tiling to one repeat each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureScrollTR : MonoBehaviour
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
		float u = m_time * Urefreshtime;
		float v = m_time * Vrefreshtime;
		// On wrap, the V offset at speed 0.1 falls from about 10 to 0.
		m_time += Time.deltaTime;
		if (m_time > 100f)
			m_time -= 100f;
		renderer.material.mainTextureOffset = new Vector2(u, v);
		renderer.material.mainTextureScale = new Vector2(1f, 1f);
	}

	public virtual void  Main()
	{
	}
    public TextureScrollTR() { Vrefreshtime=0.1f; }
}
