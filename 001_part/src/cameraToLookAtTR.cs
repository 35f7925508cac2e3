/*
 * Turns this object each frame to face cameraToLookAt's position shifted by minus v.
 */
using System;
using UnityEngine;

[Serializable]
public class cameraToLookAtTR : MonoBehaviour
{
	public Camera cameraToLookAt;
	public Vector3 v;

	public virtual void  Update()
	{
		transform.LookAt(cameraToLookAt.transform.position - v);
	}

	public virtual void  Main()
	{
	}
}
