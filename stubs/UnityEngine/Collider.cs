// Stand-in for UnityEngine.Collider (Unity engine, not available here): collider settings; Raycast tests the ray against this
// collider's own shape (there is no physics scene, so nothing collides).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World-space box around the shape.
		public virtual Bounds bounds { get { Transform t = transform; return t != null ? new Bounds(t.position, Vector3.zero) : new Bounds(); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
			float t; Vector3 n;
			if (!Intersect(ray, out t, out n) || t < 0f || t > distance) return false;
			hitInfo.point = ray.GetPoint(t);
			hitInfo.normal = n;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		// Distance along the (normalized) world ray to the shape's surface and the world normal there.
		internal virtual bool Intersect(Ray ray, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }

		internal static float MaxAbs(float a, float b) { return System.Math.Max(System.Math.Abs(a), System.Math.Abs(b)); }

		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			t = 0f;
			if (cc > 0f && b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			if (t < 0f) t = 0f;
			return true;
		}
	}
}
