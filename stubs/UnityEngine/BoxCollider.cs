// Stand-in for UnityEngine.BoxCollider (Unity engine, not available here): box centre and size in local space; Raycast and the Physics queries hit the box.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		public override Bounds bounds
		{
			get
			{
				Transform tr = transform;
				if (tr == null) return new Bounds(center, size);
				Matrix4x4 m = tr.localToWorldMatrix;
				Vector3 e = extents;
				Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}

		// Slab test in the box's local space; the local direction keeps the world length scale, so t stays a world distance.
		// A sphere's sweep hits the box grown by the radius with rounded edges: the six faces pushed out by the radius, and
		// the twelve edges as capsules of the radius.
		internal override bool Intersect(Ray ray, float radius, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			Transform tr = transform;
			Matrix4x4 w2l = tr.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Vector3 min = center - extents, max = center + extents;
			if (radius > 0f)
			{
				Vector3 s = tr.lossyScale;
				float best = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (System.Math.Abs(d[i]) < 1e-12f) continue;
					float e = s[i] != 0f ? radius / System.Math.Abs(s[i]) : 0f;
					float ti = ((d[i] < 0f ? max[i] + e : min[i] - e) - o[i]) / d[i];
					Vector3 p = o + d * ti;
					int j = (i + 1) % 3, k = (i + 2) % 3;
					if (ti >= 0f && ti < best && p[j] >= min[j] && p[j] <= max[j] && p[k] >= min[k] && p[k] <= max[k]) best = ti;
				}
				Matrix4x4 l2w = tr.localToWorldMatrix;
				for (int i = 0; i < 3; i++)
					for (int c = 0; c < 4; c++)
					{
						Vector3 a = min, b;
						int j = (i + 1) % 3, k = (i + 2) % 3;
						a[j] = (c & 1) != 0 ? max[j] : min[j];
						a[k] = (c & 2) != 0 ? max[k] : min[k];
						b = a; b[i] = max[i];
						float te;
						if (RayCapsule(ray.origin, ray.direction, l2w.MultiplyPoint3x4(a), l2w.MultiplyPoint3x4(b), radius, out te) && te < best) best = te;
					}
				if (float.IsPositiveInfinity(best)) return false;
				t = best;
				Vector3 at = ray.GetPoint(t);
				normal = (at - ClosestPoint(at)).normalized;
				return true;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			t = tmin < 0f ? 0f : tmin;
			Vector3 ln = Vector3.zero;
			if (axis >= 0) ln[axis] = sign;
			// normals go through the inverse transpose: (worldToLocal)^T * n
			normal = new Vector3(w2l.m00 * ln.x + w2l.m10 * ln.y + w2l.m20 * ln.z, w2l.m01 * ln.x + w2l.m11 * ln.y + w2l.m21 * ln.z, w2l.m02 * ln.x + w2l.m12 * ln.y + w2l.m22 * ln.z).normalized;
			if (tmin < 0f) normal = -ray.direction;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Transform tr = transform;
			Vector3 l = tr.worldToLocalMatrix.MultiplyPoint3x4(p), min = center - extents, max = center + extents;
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], min[i], max[i]);
			return tr.localToWorldMatrix.MultiplyPoint3x4(l);
		}
	}
}
