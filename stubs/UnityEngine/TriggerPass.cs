// Part of the stand-in for Unity's physics step (Unity engine, not available here): trigger events between colliders whose world
// bounds overlap. A pair counts when one of them is a trigger, one of them has a Rigidbody (on its object or a parent) and the layer
// collision matrix (Physics.IgnoreLayerCollision) lets their layers touch, as in Unity; OnTriggerEnter/Stay/Exit(Collider other) go
// by name to the scripts of each collider's object (and of its Rigidbody's object when that is another one). A pair whose collider
// is disabled, inactive or destroyed is dropped without a message.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class TriggerPass
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		internal static void Run()
		{
			List<Collider> live = new List<Collider>();
			List<Bounds> box = new List<Bounds>();
			List<Rigidbody> body = new List<Rigidbody>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && !col.destroyed && col.enabled) { live.Add(col); box.Add(col.bounds); body.Add(Body(go)); }
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					if (!live[i].isTrigger && !live[j].isTrigger) continue;
					if ((body[i] == null && body[j] == null) || (body[i] != null && body[i] == body[j])) continue;
					if (live[i].gameObject == live[j].gameObject || !Intersects(box[i], box[j])) continue;
					if (Physics.GetIgnoreLayerCollision(live[i].gameObject.layer, live[j].gameObject.layer)) continue;
					(Collider, Collider) pair = (live[i], live[j]);
					if (!touching.Contains(pair)) pair = (live[j], live[i]);
					if (!touching.Contains(pair)) pair = (live[i], live[j]);
					now.Add(pair);
				}
			HashSet<Collider> present = new HashSet<Collider>(live);
			List<(Collider, Collider, string)> sends = new List<(Collider, Collider, string)>();
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && present.Contains(p.Item1) && present.Contains(p.Item2)) sends.Add((p.Item1, p.Item2, "OnTriggerExit"));
			foreach ((Collider, Collider) p in now) sends.Add((p.Item1, p.Item2, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter"));
			touching = now;
			foreach ((Collider a, Collider b, string msg) in sends)
			{
				Send(a, b, msg);
				Send(b, a, msg);
			}
		}

		static bool Intersects(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		// The Rigidbody the collider belongs to (read from the component lists: GetComponent would add one to a placeholder).
		static Rigidbody Body(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is Rigidbody rb && !rb.destroyed) return rb;
			return null;
		}

		static void Send(Collider to, Collider other, string msg)
		{
			if (to.destroyed || other.destroyed) return;
			GameObject go = to.gameObject;
			Rigidbody rb = Body(go);
			SendTo(go, other, msg);
			if (rb != null && rb.gameObject != go) SendTo(rb.gameObject, other, msg);
		}

		static void SendTo(GameObject go, Collider other, string msg)
		{
			foreach (Component c in go.components.ToArray())
			{
				object result;
				if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.CallMethod(mb, msg, other, true, out result);
			}
		}
	}
}
