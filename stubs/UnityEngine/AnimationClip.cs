// Stand-in for UnityEngine.AnimationClip (Unity engine, not available here): a clip's name, length and settings, and the curves set
// on it (SetCurve: a Transform's localScale, or a component's float property such as a widget's alpha), which its Animation samples
// while it plays.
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

		internal readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();

		// A curve of a Transform's "localScale.x", ".y" or ".z", or of a float property of another component type, on the object at
		// relativePath under the animated one ("" itself).
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, type, propertyName, curve));
		}

		// Poses the objects under go as the clip stands at time.
		internal void Sample(GameObject go, float time)
		{
			foreach (var c in curves)
			{
				Transform t = c.path.Length == 0 ? go.transform : go.transform.Find(c.path);
				if (t == null) continue;
				if (c.type != typeof(Transform))
				{
					Component target = t.GetComponent(c.type);
					if (target != null) c.type.GetProperty(c.property).SetValue(target, c.curve.Evaluate(time));
					continue;
				}
				Vector3 scale = t.localScale;
				scale["xyz".IndexOf(c.property[c.property.Length - 1])] = c.curve.Evaluate(time);
				t.localScale = scale;
			}
		}
	}
}
