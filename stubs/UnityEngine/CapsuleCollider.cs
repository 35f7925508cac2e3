// Stand-in for UnityEngine.CapsuleCollider (Unity engine, not available here): capsule centre, radius, height and axis; Raycast hits the capsule.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;	// 0 = x, 1 = y, 2 = z

		// World segment (the two cap centres) and world radius.
		void Segment(Transform tr, out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = tr.lossyScale;
			int ax = Mathf.Clamp(direction, 0, 2);
			float ra = 0f;
			for (int i = 0; i < 3; i++) if (i != ax) ra = MaxAbs(ra, s[i]);
			r = radius * ra;
			float half = System.Math.Max(System.Math.Abs(height * s[ax]) * 0.5f, r);
			Vector3 axis = Vector3.zero; axis[ax] = 1f;
			Vector3 c = tr.TransformPoint(center), dir = tr.TransformDirection(axis).normalized;
			a = c - dir * (half - r);
			b = c + dir * (half - r);
		}

		public override Bounds bounds
		{
			get
			{
				Transform tr = transform;
				if (tr == null) return new Bounds(center, Vector3.one * radius * 2f);
				Vector3 a, b; float r;
				Segment(tr, out a, out b, out r);
				Bounds bb = new Bounds(a, Vector3.one * r * 2f);
				bb.Encapsulate(new Bounds(b, Vector3.one * r * 2f));
				return bb;
			}
		}

		internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			Transform tr = transform;
			if (tr == null) return false;
			Vector3 a, b; float r;
			Segment(tr, out a, out b, out r);
			Vector3 o = ray.origin, d = ray.direction;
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
			if (float.IsPositiveInfinity(best)) return false;
			t = best;
			Vector3 p = ray.GetPoint(t);
			float u = len2 > 1e-12f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : 0f;
			normal = (p - (a + ab * u)).normalized;
			return true;
		}
	}
}
