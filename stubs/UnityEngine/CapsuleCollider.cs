// Stand-in for UnityEngine.CapsuleCollider (Unity engine, not available here): capsule centre, radius, height and axis; Raycast and the Physics queries hit the capsule.
namespace UnityEngine
{
	/// <summary>
	/// Sets the capsule's world cap centres and radius from the transform's lossy scale.
	/// ClosestPoint here is internal and reached only through this stub's Collider, while in Unity
	/// ClosestPoint is a public Collider method.
	/// </summary>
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

		internal override bool Intersect(Ray ray, float radius, out float t, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 a, b; float r;
			Segment(transform, out a, out b, out r);
			if (!RayCapsule(ray.origin, ray.direction, a, b, r + radius, out t)) return false;
			Vector3 p = ray.GetPoint(t);
			normal = (p - ClosestOnSegment(p, a, b)).normalized;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 a, b; float r;
			Segment(transform, out a, out b, out r);
			Vector3 s = ClosestOnSegment(p, a, b);
			return (p - s).sqrMagnitude <= r * r ? p : s + (p - s).normalized * r;
		}
	}
}
