// Stand-in for UnityEngine.AudioClip (Unity engine, not available here): a sound's name and length (no samples).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }

		// Settable: there is no sound data to measure.
		public float length { get; set; }
	}
}
