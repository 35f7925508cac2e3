// Stand-in for UnityEngine.AnimationClip (Unity engine, not available here): a clip's name, length and settings, and the localScale
// curves set on it (SetCurve), which its Animation samples while it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public AnimationClip() { }
		internal AnimationClip(string name) { this.name = name; }

		// Settable: there is no clip data to read the length from.
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }

		internal readonly List<(string path, int axis, AnimationCurve curve)> curves = new List<(string, int, AnimationCurve)>();

		// A curve of a Transform's "localScale.x", ".y" or ".z" on the object at relativePath under the animated one ("" itself).
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, "xyz".IndexOf(propertyName[propertyName.Length - 1]), curve));
		}

		// Poses the objects under go as the clip stands at time.
		internal void Sample(GameObject go, float time)
		{
			foreach (var c in curves)
			{
				Transform t = c.path.Length == 0 ? go.transform : go.transform.Find(c.path);
				if (t == null) continue;
				Vector3 scale = t.localScale;
				scale[c.axis] = c.curve.Evaluate(time);
				t.localScale = scale;
			}
		}
	}
}
