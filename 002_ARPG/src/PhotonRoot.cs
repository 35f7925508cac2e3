/*
 * Finds a root GameObject that an additively loaded RootPhotonView level supplies, attaches
 * components to it and records them. A later teardown destroys those components, the root and the
 * Photon connection together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PhotonRoot
{
	private static List<Component> mComp = new List<Component>();
	private static bool doneInit = false;
	private static GameObject mRoot = null;
	
	public static Component AddComponent(string className)
	{
		// If the level that Init loads does not yet contain the object, mRoot stays null and the
		// next line throws.
		init();
		Component c = mRoot.AddComponent(className);
		mComp.Add(c);
		return c;
	}
	
	public static Component AddComponent(Type compType)
	{
		init();
		Component c = mRoot.AddComponent(compType);
		mComp.Add(c);
		return c;
	}

	public static T AddComponent<T>() where T : Component
	{
		init();
		T c = mRoot.AddComponent<T>();
		mComp.Add(c);
		return c;
	}

	public static void DestroyComponent()
	{
		foreach(Component c in mComp)
		{
			GameObject.Destroy(c);
		}
		mComp.Clear();
		GameObject.Destroy(mRoot);
		// Clearing doneInit lets a later Init load the level again. Photon is left disconnected
		// and in offline mode.
		doneInit = false;
		PhotonNetwork.Disconnect();
		PhotonNetwork.offlineMode = true;
	}

	public static void Init()
	{
		if(doneInit)
			return;
		
		Dorbetor.Scene.LoadLevelAdditive("RootPhotonView", false);
		doneInit = true;
	}

	public static bool isReady()
	{
		// Returns false until an object named RootPhotonView exists in the scene.
		init();
		return mRoot != null;
	}

	private static void init()
	{
		if(mRoot == null)
		{
			mRoot = GameObject.Find("RootPhotonView");
		}
	}
}
