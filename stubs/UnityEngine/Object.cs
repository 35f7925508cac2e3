// Stand-in for UnityEngine.Object (Unity engine, not available here): name, Unity's "fake null" for destroyed objects, Destroy (deferred to the frame end), Instantiate (deep clone), DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal bool destroyed;
		internal int instanceId = nextId++;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value ?? ""; } }

		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored and anything is destroyed, unlike Unity, which
		/// refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		// Really destroys: overridden by GameObject and Component (OnDisable/OnDestroy, detaching).
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c) go = c.gameObject;
			// Marks the root of whatever object is passed, even a child, with no message, unlike
			// Unity, which warns that DontDestroyOnLoad only works for root GameObjects or
			// components on them.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return GameObject.Clone(go, null, null);
			if (original is Component c) return CloneComponent(c, null, null);
			Object copy = (Object)original.MemberwiseClone();
			copy.instanceId = nextId++;
			copy.name = original.name + "(Clone)";
			return copy;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return GameObject.Clone(go, position, rotation);
			if (original is Component c) return CloneComponent(c, position, rotation);
			return Instantiate(original);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Component CloneComponent(Component c, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map;
			GameObject.Clone(c.gameObject, position, rotation, out map);
			return (Component)map[c];
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				// When GameObject is assignable to the searched type (as for Object itself), only
				// GameObjects are collected and their components are skipped, unlike Unity, where
				// a search for Object also returns components.
				if (type.IsAssignableFrom(typeof(GameObject))) { list.Add(go); continue; }
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
			return result;
		}
	}
}
