using UnityEngine;

public static partial class SceneTable
{
	// The battle's prefabs under Resources/Action (not in this tree): the scripts each one carries, which the code reaches through
	// static instances set in their Awake (ActionCamera.getInstance, Action2D.get, ActionPhotonHost.getInstance) rather than
	// through GetComponent.
	static partial void ActionMain(GameObject[] roots)
	{
		Prefab<Camera>("Action/Main Camera");
		Prefab<ActionCamera>("Action/Main Camera");
		Prefab<Action2D>("Action/Action2D");
		Prefab<ActionPhotonHost>("Action/PhotonHost");
		Prefab<ActionPlayer>("Action/Player");
		Prefab<ActionEnemy>("Action/EnemyBase");
	}

	static void Prefab<T>(string path) where T : Component
	{
		GameObject go = (GameObject)Resources.Load(path, typeof(GameObject));
		if (go.GetComponent<T>() == null) go.AddComponent<T>();
	}
}
