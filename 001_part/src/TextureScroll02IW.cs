/*
 * Scrolls mytexture using a local clock that wraps every 100 seconds, and sets horizontal tiling
 * from the distance between poleR and poleL.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureScroll02IW : MonoBehaviour
{
	public GameObject poleR;
	public GameObject poleL;
	public Texture mytexture;
	public float Urefreshtime;
	public float Vrefreshtime;
	public float m_time;

	public virtual void  Start()
	{
	}

	public virtual void  Update()
	{
		// Four units of pole spacing give one repeat, so poles 8 apart give a U scale of 2.
		float f = (poleR.transform.localPosition - poleL.transform.localPosition).magnitude / 4.0f;
		renderer.material.mainTexture = mytexture;
		float u = m_time * Urefreshtime;
		float v = m_time * Vrefreshtime;
		m_time += Time.deltaTime;
		if (m_time > 100f)
			m_time -= 100f;
		renderer.material.mainTextureOffset = new Vector2(u, v);
		renderer.material.mainTextureScale = new Vector2(f, 1f);
	}

	public virtual void  Main()
	{
	}
    public TextureScroll02IW() { Urefreshtime=0.1f; }
}
