// Stand-in for UnityEngine.Physics (Unity engine, not available here): scene queries; there is no physics scene here, so nothing is hit.
namespace UnityEngine
{
	public class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray) { return false; }
		public static bool Raycast(Ray ray, float distance) { return false; }
		public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }

	}
}
