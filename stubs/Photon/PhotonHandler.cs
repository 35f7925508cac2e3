// Stand-in for PUN's PhotonHandler (Photon PUN classic): the hidden "PhotonMono" object whose Update runs PUN's pending work each frame
// (here: the result of a connection attempt, on the frame after it starts).
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PhotonHandler : UnityEngine.MonoBehaviour
{
	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	internal void Schedule(Action work) { pending.Add(new KeyValuePair<int, Action>(Time.frameCount, work)); }

	void Update()
	{
		List<Action> due = new List<Action>();
		for (int i = 0; i < pending.Count; i++)
			if (pending[i].Key < Time.frameCount) { due.Add(pending[i].Value); pending.RemoveAt(i--); }
		foreach (Action work in due) work();
	}
}
