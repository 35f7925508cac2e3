// Stand-in for UnityEngine.Light (Unity engine, not available here): light settings; lights nothing.
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
	}
}
