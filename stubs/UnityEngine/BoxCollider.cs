// Stand-in for UnityEngine.BoxCollider (Unity engine, not available here): box centre and size in local space; Raycast hits the box.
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
		internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			Transform tr = transform;
			if (tr == null) return false;
			Matrix4x4 w2l = tr.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Vector3 min = center - extents, max = center + extents;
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
	}
}
