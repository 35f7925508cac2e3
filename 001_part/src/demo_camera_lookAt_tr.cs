/*
 * Turns this object every frame so its forward axis points at target.
 */
using System;
using UnityEngine;

[Serializable]
public class demo_camera_lookAt_tr : MonoBehaviour
{
	public Transform target;

	public virtual void  Update()
	{
		transform.LookAt(target);
	}

	public virtual void  Main()
	{
	}
    public demo_camera_lookAt_tr() {}
}
