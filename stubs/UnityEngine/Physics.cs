// Stand-in for UnityEngine.Physics (Unity engine, not available here): scene queries. A ray or a sphere is swept against the
// enabled colliders (triggers too, as Unity 4's raycastsHitTriggers has it) of the active objects on the mask's layers, and the
// nearest hit is reported; a collider that the ray's origin or the sphere is already in at the start is not hit, as in Unity.
// The layer collision matrix (the project's physics settings, which the host sets): pairs of layers whose colliders do not touch,
// which the trigger events skip and the queries do not heed, as in Unity.
namespace UnityEngine
{
	public class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static readonly System.Collections.Generic.HashSet<int> ignoredPairs = new System.Collections.Generic.HashSet<int>();
		static int Pair(int layer1, int layer2) { return System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2); }
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { if (ignore) ignoredPairs.Add(Pair(layer1, layer2)); else ignoredPairs.Remove(Pair(layer1, layer2)); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredPairs.Contains(Pair(layer1, layer2)); }

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, 0f, out hitInfo, distance, layerMask); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, radius, out hitInfo, distance, layerMask); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray.origin, ray.direction, radius, out hitInfo, distance, layerMask); }

		static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude < 1e-12f || distance < 0f) return false;
			Ray ray = new Ray(origin, direction);
			bool found = false;
			foreach (GameObject go in GameObject.all)
			{
				if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					RaycastHit h;
					if (c is Collider col && !col.destroyed && col.enabled && col.Cast(ray, radius, distance, out h) && (!found || h.distance < hitInfo.distance))
					{
						hitInfo = h;
						found = true;
					}
				}
			}
			return found;
		}
	}
}
