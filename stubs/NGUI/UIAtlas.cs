// Stand-in for NGUI's UIAtlas (NGUI, not available here): a texture holding many sprites, looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}
