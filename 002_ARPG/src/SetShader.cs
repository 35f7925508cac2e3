/*
 * Replaces the shared material's shader by name; calls to Set compile only when SHADER_SCRIPT is
 * defined.
 */
using UnityEngine;
using System.Diagnostics;

public class SetShader : MonoBehaviour
{
	public string m_shaderName = "Unlit/Texture";

	void Awake ()
	{
	}
	
	[Conditional("SHADER_SCRIPT")]	
	void Set()
	{
		renderer.sharedMaterial.shader = Shader.Find(m_shaderName);
	}
}
