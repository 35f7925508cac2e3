/*
 * Each frame puts mytexture on this renderer's material and scrolls it by elapsed game time times
 * the per-axis speeds, at fixed half-scale tiling.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureScroll : MonoBehaviour
{
	public Texture mytexture;
	public float Urefreshtime;
	public float Vrefreshtime;

	public virtual void  Update()
	{
		renderer.material.mainTexture = mytexture;
		float u = Time.time * Urefreshtime;
		float v = Time.time * Vrefreshtime;
		renderer.material.mainTextureOffset = new Vector2(u, v);
        renderer.material.mainTextureScale = new Vector2(0.5f, 0.5f);
	}

	public virtual void  Main()
	{
	}
    public TextureScroll() { Vrefreshtime=0.1f; }
}
