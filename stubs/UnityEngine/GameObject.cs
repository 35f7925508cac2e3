// Stand-in for UnityEngine.GameObject (Unity engine, not available here): active state, tag, layer, components, Find by name/path/tag, SendMessage by reflection, Instantiate's deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool dontDestroyOnLoad;
		internal bool placeholder;   // stands for missing scene/prefab data (see EngineHost)
		internal bool isAsset;       // a Resources/AssetBundle template: never active, not part of the scene
		Transform tr;
		string objTag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			tr.awoken = true;
			this.components.Add(tr);
			all.Add(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		/// <summary>
		/// Any string is accepted as a tag here, even one missing from the project's tag list, and
		/// null becomes Untagged; Unity rejects a tag that is not defined and reports an error.
		/// </summary>
		public string tag { get { return objTag; } set { objTag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return objTag == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parent)
					if (!t.go.activeSelfFlag || t.go.isAsset || t.go.destroyed) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in tr.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(state);
		}
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			if (value)
			{
				activeSelfFlag = true;
				if (activeInHierarchy) EngineHost.Activate(this);
			}
			else
			{
				if (activeInHierarchy) EngineHost.DeactivateTree(this);
				activeSelfFlag = false;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		// --- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			c.go = this;
			components.Add(c);
			EngineHost.Register(c);
			if (activeInHierarchy) EngineHost.AwakeAndEnable(c);
			return c;
		}

		Component FindComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		bool AutoAdds(Type type)
		{
			return placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
				&& !EngineHost.notOnPlaceholders.Contains(type);
		}
		public T GetComponent<T>()
		{
			Component c = FindComponent(typeof(T));
			// On a placeholder object, a missing component is created and returned here; Unity's
			// GetComponent never adds a component and gives null.
			if (c == null && AutoAdds(typeof(T))) c = AddComponent(typeof(T));
			return c is T found ? found : default(T);
		}
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && AutoAdds(type)) c = AddComponent(type);
			return c;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			Component c = GetComponentInChildren(typeof(T));
			return c is T found ? found : default(T);
		}
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = FindComponent(type);
			if (c != null) return c;
			foreach (Transform child in tr.children.ToArray())
			{
				c = child.go.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), includeInactive, list);
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}
		void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in tr.children.ToArray()) child.go.CollectInChildren(type, includeInactive, list);
		}

		// --- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in tr.GetComponentsInChildren<Transform>(false)) any |= t.go.Deliver(methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Deliver(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				object result;
				if (EngineHost.CallMethod(mb, methodName, value, true, out result))
				{
					any = true;
					if (result is IEnumerator routine) EngineHost.StartCoroutine(mb, routine, methodName);
				}
			}
			return any;
		}

		// --- finding
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in all.ToArray())
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.tr;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i]) break;
				}
				if (i < 0 && (!rooted || t.parent == null)) return go;
			}
			// A path under a placeholder root (scene or prefab data that is not written) makes its blank children.
			if (parts.Length > 1)
				foreach (GameObject go in all.ToArray())
					if (!go.destroyed && go.placeholder && go.tr.parent == null && go.name == parts[0] && go.activeInHierarchy)
						return go.tr.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined gives an empty array here; Unity throws a
			// UnityException for a tag that is not defined.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in all.ToArray()) if (!go.destroyed && go.objTag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// --- destroy
		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) EngineHost.DeactivateTree(this);
			DestroyTree();
			if (tr.parent != null) tr.parent.children.Remove(tr);
			tr.parentTr = null;
		}
		void DestroyTree()
		{
			foreach (Transform child in tr.children.ToArray()) child.go.DestroyTree();
			foreach (Component c in components.ToArray())
			{
				if (c.awoken && !(c is Transform)) EngineHost.SendLifecycle(c, "OnDestroy");
				EngineHost.Forget(c);
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
		}

		// --- Instantiate
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map;
			return Clone(original, position, rotation, out map);
		}
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			root.tr.localPosition = position ?? original.tr.position;
			root.tr.localRotation = rotation ?? original.tr.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) InstanceCopier.CopyFields(src, (Component)pair.Value, map);
			if (root.activeInHierarchy) EngineHost.Activate(root);
			return root;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(src.name);
			copy.objTag = src.objTag;
			copy.layer = src.layer;
			copy.activeSelfFlag = src.activeSelfFlag;
			copy.placeholder = src.placeholder;
			map[src] = copy;
			map[src.tr] = copy.tr;
			copy.tr.localScale = src.tr.localScale;
			if (parent != null)
			{
				copy.tr.parentTr = parent;
				parent.children.Add(copy.tr);
				copy.tr.localPosition = src.tr.localPosition;
				copy.tr.localRotation = src.tr.localRotation;
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = InstanceCopier.NewInstance(c.GetType());
				cc.go = copy;
				copy.components.Add(cc);
				EngineHost.Register(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.tr.children) CloneTree(child.go, copy.tr, map);
			return copy;
		}
	}
}
