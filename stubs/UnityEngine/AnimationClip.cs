// Stand-in for UnityEngine.AnimationClip (Unity engine, not available here): a clip's name, length and settings (no curves are sampled).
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
	}
}
