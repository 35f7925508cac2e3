// Stand-in for UnityEngine.Transform (Unity engine, not available here): the hierarchy (parent, children, Find by path) and local/world position, rotation and scale with real parent-child math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each node in the scene hierarchy keeps its local position, rotation and scale. World values
	/// and conversions are built by walking up parentTr. SetParent keeps the world pose by default,
	/// and it calls EngineHost to deactivate or activate the subtree when its effective activity
	/// changes.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		// --- hierarchy
		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentTr) return;
			for (Transform t = parent; t != null; t = t.parentTr) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = go.activeInHierarchy;
			bool willBeActive = go.activeSelfFlag && !go.isAsset && (parent == null || parent.go.activeInHierarchy);
			if (wasActive && !willBeActive) EngineHost.DeactivateTree(go);
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (!wasActive && go.activeInHierarchy) EngineHost.Activate(go);
		}
		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// For a root transform Unity returns its order among the scene's root objects; this stub
		/// always returns 0.
		/// </summary>
		public int GetSiblingIndex() { return parentTr != null ? parentTr.children.IndexOf(this) : 0; }
		/// <summary>
		/// On a root transform Unity reorders the scene's root objects; this call and
		/// SetAsFirstSibling do nothing here.
		/// </summary>
		public void SetAsLastSibling() { if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Add(this); } }
		public void SetAsFirstSibling() { if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Insert(0, this); } }
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.parentTr) if (t == parent) return true; return false; }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null)
				{
					// Unity's Find returns null when a path part is missing. Here, when this
					// transform's object is a placeholder, each missing part is created as a new
					// placeholder child on the parent's layer.
					if (!go.placeholder) return null;
					GameObject blank = new GameObject(part);
					blank.placeholder = true;
					blank.layer = t.go.layer;
					blank.transform.SetParent(t, false);
					next = blank.transform;
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		// --- local values
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		// --- world values
		public Vector3 position
		{
			get { return parentTr != null ? parentTr.TransformPoint(localPos) : localPos; }
			set { localPos = parentTr != null ? parentTr.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentTr != null ? parentTr.rotation * localRot : localRot; }
			set { localRot = parentTr != null ? Quaternion.Inverse(parentTr.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform t = parentTr; t != null; t = t.parentTr) s = Vector3.Scale(s, t.localScl);
				return s;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTr != null ? parentTr.localToWorldMatrix * m : m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		// --- conversions
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localRot * Vector3.Scale(localScl, position) + localPos;
			return parentTr != null ? parentTr.TransformPoint(p) : p;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentTr != null ? parentTr.InverseTransformPoint(position) : position;
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// --- movement
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
