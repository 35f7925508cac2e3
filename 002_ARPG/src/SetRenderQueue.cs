/*
 * Sets a render queue of the inspector value plus 4000 on this renderer's material, the particle
 * system's material, or every material of each direct child.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	public int renderQueue;
	static public int baseRenderQueueNum = 3020;
	
	void Awake()
	{
		// For example, a renderQueue of 10 gives 4010.
		int queue = renderQueue + 4000;
		if (renderer == null)
		{
			if (particleSystem != null)
			{
				particleSystem.renderer.material.renderQueue = queue;
			}
			else
			{
				int childCount = transform.childCount;
				for (int i = 0 ; i < childCount ; ++i)
				{
					if (transform.GetChild(i).renderer == null) continue;
					Material[] materials = transform.GetChild(i).renderer.materials;
					int materialCount = materials.Length;
					for (int j = 0 ; j < materialCount ; ++j)
					{
						materials[j].renderQueue = queue;
					}
					// The materials property returns a copy of the array, so the edited array has
					// to be assigned back.
					transform.GetChild(i).renderer.materials = materials;
				}
			}
		}
		else
		{
			renderer.material.renderQueue = queue;
		}
	}
	
	Material mMat;
}
