using UnityEngine;

public static partial class SceneTable
{
	// The additive scene that PhotonRoot loads: its one object carries the room's Matching and ActionRPC through the scene
	// changes of a run (ActionMain, its stage scenes, Result, MeetingRoom) until PhotonRoot.DestroyComponent removes it.
	static partial void RootPhotonView(GameObject[] roots)
	{
		Object.DontDestroyOnLoad(roots[0]);
	}
}
