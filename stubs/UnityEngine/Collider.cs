// Stand-in for UnityEngine.Collider (Unity engine, not available here): collider settings; Raycast tests the ray against this
// collider's own shape, and the Physics queries sweep a ray or a sphere against the shapes of the scene's colliders.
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
			if (!Intersect(ray, 0f, out t, out n) || t < 0f || t > distance) return false;
			hitInfo.point = ray.GetPoint(t);
			hitInfo.normal = n;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		// A Physics query's sweep of a sphere of the radius (0: a ray) along the ray up to the distance. As in Unity, a shape that
		// the sphere (or the ray's origin) already touches at the start is not reported. The point is where the sphere touches
		// the shape, the normal points from there to the sphere's centre.
		internal bool Cast(Ray ray, float radius, float distance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			if (transform == null || (ClosestPoint(ray.origin) - ray.origin).sqrMagnitude <= radius * radius) return false;
			float t; Vector3 n;
			if (!Intersect(ray, radius, out t, out n) || t > distance) return false;
			Vector3 c = ray.GetPoint(t);
			hitInfo.point = radius > 0f ? ClosestPoint(c) : c;
			hitInfo.normal = radius > 0f && (c - hitInfo.point).sqrMagnitude > 1e-12f ? (c - hitInfo.point).normalized : n;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		// Distance along the (normalized) world ray at which a sphere of the radius (0: the ray itself) first touches the shape,
		// and the world normal there.
		internal virtual bool Intersect(Ray ray, float radius, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }

		// The point of the shape (surface or inside) nearest to a world point.
		internal virtual Vector3 ClosestPoint(Vector3 p) { return transform.position; }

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

		// The (normalized) ray against the capsule round the segment a-b: its side, then its two end spheres.
		internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t)
		{
			float best = float.PositiveInfinity;
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			// side of the cylinder
			if (len2 > 1e-12f)
			{
				Vector3 ao = o - a;
				float abd = Vector3.Dot(ab, d), abao = Vector3.Dot(ab, ao);
				Vector3 dp = d - ab * (abd / len2), op = ao - ab * (abao / len2);
				float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
				if (qa > 1e-12f)
				{
					float disc = qb * qb - 4f * qa * qc;
					if (disc >= 0f)
					{
						float tc = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
						if (tc < 0f && qc <= 0f) tc = 0f;
						float k = (abao + tc * abd) / len2;
						if (tc >= 0f && k >= 0f && k <= 1f) best = tc;
					}
				}
			}
			float ts;
			if (RaySphere(o, d, a, r, out ts) && ts < best) best = ts;
			if (RaySphere(o, d, b, r, out ts) && ts < best) best = ts;
			t = best;
			return !float.IsPositiveInfinity(best);
		}

		internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			return len2 > 1e-12f ? a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : a;
		}
	}
}
