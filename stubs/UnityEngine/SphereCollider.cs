// Stand-in for UnityEngine.SphereCollider (Unity engine, not available here): sphere centre and radius; Raycast and the Physics queries hit the sphere.
namespace UnityEngine
{
	/// <summary>
	/// Sphere used for bounds, ray hits and closest points: the centre goes through the transform,
	/// and the radius is multiplied by the largest absolute scale axis.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		float WorldRadius(Transform tr) { Vector3 s = tr.lossyScale; return radius * MaxAbs(MaxAbs(s.x, s.y), s.z); }

		public override Bounds bounds
		{
			get
			{
				Transform tr = transform;
				if (tr == null) return new Bounds(center, Vector3.one * radius * 2f);
				float r = WorldRadius(tr);
				return new Bounds(tr.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool Intersect(Ray ray, float radius, out float t, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			if (!RaySphere(ray.origin, ray.direction, c, WorldRadius(transform) + radius, out t)) return false;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius(transform);
			return (p - c).sqrMagnitude <= r * r ? p : c + (p - c).normalized * r;
		}
	}
}
