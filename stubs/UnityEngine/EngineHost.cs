// Not part of Unity's API: the host side of the engine stand-in (the frame loop, scenes, input feed), used by the Player program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		public static string DataPath = Environment.GetEnvironmentVariable("ARPG_DATA_DIR") is string d && d.Length > 0 ? d : Path.GetFullPath("playerdata");
		public static bool QuitRequested;
		public static readonly List<string> OpenedUrls = new List<string>();
		// host:port of servers that speak plain HTTP where the game asks for https (the game server stand-in has no TLS); used by HTTP.Request.
		public static readonly List<string> PlainHttpServers = new List<string>();

		class Timer { public MonoBehaviour owner; public string method; public double due; public float repeat; }
		class PendingDestroy { public Object obj; public double due; }
		internal class SceneRoot { public string name; public Type[] components; }

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, List<SceneRoot>> scenes = new Dictionary<string, List<SceneRoot>>();
		internal static readonly Dictionary<string, Action<GameObject[]>> sceneSetups = new Dictionary<string, Action<GameObject[]>>();
		internal static readonly Dictionary<string, Action<GameObject>> assetSetups = new Dictionary<string, Action<GameObject>>();
		internal static readonly HashSet<Type> notOnPlaceholders = new HashSet<Type>();
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static bool pendingAdditive;
		const double Eps = 1e-5;

		// --- host API
		public static void RunFrame()
		{
			inFrame = true;
			try
			{
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; SendLifecycle(mb, "Start"); }
				CallAll("FixedUpdate");
				TriggerPass.Run();
				CallAll("Update");
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && !co.owner.destroyed && Ready(co, false)) Step(co);
				coroutines.RemoveAll(c => c.done || c.owner.destroyed);
				foreach (Timer t in timers.ToArray())
				{
					if (t.due > Time.gameTime + Eps || !timers.Contains(t)) continue;
					if (t.owner.destroyed) { timers.Remove(t); continue; }
					if (t.repeat > 0f) t.due += t.repeat; else timers.Remove(t);
					object result;
					if (!CallMethod(t.owner, t.method, null, false, out result))
						Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
				}
				foreach (Animation a in Animation.posing.ToArray()) if (a.destroyed) Animation.posing.Remove(a); else a.Pose();
				CallAll("LateUpdate");
				GUI.BeginFrame();
				CallAll("OnGUI");
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && !co.owner.destroyed && Ready(co, true)) Step(co);
				coroutines.RemoveAll(c => c.done || c.owner.destroyed);
				foreach (PendingDestroy p in destroys.ToArray())
				{
					if (p.due > Time.gameTime + Eps) continue;
					destroys.Remove(p);
					if (!p.obj.destroyed) p.obj.DestroyNow();
				}
				if (pendingLevel != null)
				{
					string level = pendingLevel;
					pendingLevel = null;
					Application.DoLoad(level, pendingAdditive);
				}
			}
			finally { inFrame = false; }
			Time.Advance();
			Input.EndFrame();
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

		// Ends the game (a test's end): every object destroyed, its OnDestroy run, the newest roots first, so that what a script made
		// at boot (ServerCommObject and the other managers) is still there for the OnDestroy of what came later (Matching sends its
		// leaving through ServerComm).
		public static void Reset()
		{
			GameObject[] made = GameObject.all.ToArray();
			System.Array.Reverse(made);
			foreach (GameObject go in made)
				if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
			foreach (GameObject go in GameObject.all.ToArray()) go.DestroyNow();
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			timers.Clear();
			destroys.Clear();
			TriggerPass.Reset();
			pendingLevel = null;
			QuitRequested = false;
			OpenedUrls.Clear();
			Application.loadedLevelNameValue = "";
			Application.loadedLevelValue = 0;
			Resources.ClearCache();
			PlayerPrefs.Unload();
			Time.ResetClock();
			Input.ResetAll();
		}

		public static void RegisterScene(string scene, string rootObjectName, params Type[] rootComponents)
		{
			List<SceneRoot> roots;
			if (!scenes.TryGetValue(scene, out roots)) { scenes[scene] = roots = new List<SceneRoot>(); sceneOrder.Add(scene); }
			roots.RemoveAll(r => r.name == rootObjectName);
			roots.Add(new SceneRoot { name = rootObjectName, components = rootComponents ?? new Type[0] });
		}

		// The rest of a scene's data (child objects, references between objects, button targets): run on the scene's new root objects,
		// which are still inactive, before any of them wakes.
		public static void RegisterSceneSetup(string scene, Action<GameObject[]> setup) { sceneSetups[scene] = setup; }
		// The missing content of prefabs (child objects, components) from Resources or asset bundles: run on each new blank GameObject
		// asset whose name starts with namePrefix (the longest registered prefix wins), before the code gets it.
		public static void RegisterAssetSetup(string namePrefix, Action<GameObject> setup) { assetSetups[namePrefix] = setup; }
		// Scripts that the missing prefab data carries only on some parts, which the code tells apart by asking for them
		// (GetComponent<T>() != null): GetComponent does not make these on a blank placeholder.
		public static void RegisterNotOnPlaceholders(params Type[] types) { notOnPlaceholders.UnionWith(types); }

		public static void PressKey(KeyCode key) { Input.Press(key); }
		// Held down from the next frame until let go (Ctrl or Shift held during a drag).
		public static void HoldKey(KeyCode key, bool hold) { Input.Hold(key, hold); }
		// Text typed in the next frame (Input.inputString), as a keyboard gives it.
		public static void TypeText(string text) { Input.Type(text); }
		public static void SetMouse(Vector3 pos, bool button0) { Input.SetMouse(pos, button0); }
		// What OnGUI drew in the last frame: labels, buttons and text fields (with the point to give the mouse), textures.
		public static IList<string> GuiDrawn { get { return GUI.drawn.AsReadOnly(); } }

		// The app sent to the background (false) or brought back (true), as the Unity player tells every script of the active
		// objects: leaving, OnApplicationFocus(false) then OnApplicationPause(true); coming back, OnApplicationPause(false) then
		// OnApplicationFocus(true).
		public static void SetAppForeground(bool foreground)
		{
			foreach (string message in foreground ? new[] { "OnApplicationPause", "OnApplicationFocus" } : new[] { "OnApplicationFocus", "OnApplicationPause" })
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.destroyed || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
					object result;
					CallMethod(mb, message, message == "OnApplicationPause" ? !foreground : foreground, true, out result);
				}
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		public static Type FindType(string className)
		{
			Type found;
			if (className == null) return null;
			if (typeCache.TryGetValue(className, out found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || (t.FullName != className && t.Name != className)) continue;
					if (found == null || (!typeof(Object).IsAssignableFrom(found) && typeof(Object).IsAssignableFrom(t))) found = t;
				}
			}
			if (found != null) typeCache[className] = found;
			return found;
		}

		// --- object life cycle (used by GameObject/Component/Behaviour)
		internal static void Register(Component c) { if (c is MonoBehaviour mb) behaviours.Add(mb); }
		internal static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			StopCoroutines(mb, null, null, null);
			timers.RemoveAll(t => t.owner == (object)mb);
		}
		internal static void AwakeAndEnable(Component c)
		{
			if (!c.awoken) { c.awoken = true; SendLifecycle(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) SendEnable(b);
		}
		internal static void SendEnable(Behaviour b)
		{
			if (b.enableSent) return;
			b.enableSent = true;
			SendLifecycle(b, "OnEnable");
		}
		internal static void SendDisable(Behaviour b)
		{
			if (!b.enableSent) return;
			b.enableSent = false;
			SendLifecycle(b, "OnDisable");
		}
		// The object just became active in the hierarchy: Awake (first time) and OnEnable down the tree.
		internal static void Activate(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && !(c is Transform) && go.activeInHierarchy) AwakeAndEnable(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Activate(child.gameObject);
		}
		// The object is about to stop being active in the hierarchy: OnDisable and coroutines stop, down the tree.
		internal static void DeactivateTree(GameObject go)
		{
			if (!go.activeSelfFlag) return;
			foreach (Component c in go.components.ToArray()) Deactivate(c);
			foreach (Transform child in go.transform.children.ToArray()) DeactivateTree(child.gameObject);
		}
		internal static void Deactivate(Component c)
		{
			if (c is Behaviour b && !c.destroyed) SendDisable(b);
			if (c is MonoBehaviour mb) StopCoroutines(mb, null, null, null);
		}
		internal static void ScheduleDestroy(Object obj, float t)
		{
			foreach (PendingDestroy p in destroys) if (p.obj == (object)obj && t <= 0f) { p.due = Math.Min(p.due, Time.gameTime); return; }
			destroys.Add(new PendingDestroy { obj = obj, due = Time.gameTime + Math.Max(0f, t) });
		}

		// --- messages by reflection (any access level, cached per type)
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && list.TrueForAll(o => o.GetBaseDefinition() != m.GetBaseDefinition())) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}
		internal static void SendLifecycle(Object target, string name)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				object result = Invoke(m, target, null);
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
				return;
			}
		}
		// Calls target.name(value) or target.name(); false when there is no such method.
		internal static bool CallMethod(Object target, string name, object value, bool allowArg, out object result)
		{
			result = null;
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; }
				else if (allowArg && one == null && (value == null ? true : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			if (one != null && (value != null || zero == null))
			{
				Type pt = one.GetParameters()[0].ParameterType;
				result = Invoke(one, target, new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
				return true;
			}
			if (zero != null) { result = Invoke(zero, target, null); return true; }
			return false;
		}
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.started || !mb.isActiveAndEnabled) continue;
				MethodInfo[] ms = Methods(mb.GetType(), message);
				foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { Invoke(m, mb, null); break; }
			}
		}

		// --- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine which)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner != (object)owner) continue;
				if (methodName != null && co.methodName != methodName) continue;
				if (routine != null && co.routine != routine) continue;
				if (which != null && co != which) continue;
				co.done = true;
			}
		}
		static readonly Dictionary<Type, PropertyInfo> isDoneCache = new Dictionary<Type, PropertyInfo>();
		static PropertyInfo IsDoneProperty(Type t)
		{
			PropertyInfo p;
			if (!isDoneCache.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				isDoneCache[t] = p;
			}
			return p;
		}
		static bool Ready(Coroutine co, bool endOfFramePass)
		{
			if (co.endOfFrame) return endOfFramePass;
			if (endOfFramePass || Time.frames < co.resumeFrame || co.resumeTime > Time.gameTime + Eps) return false;
			if (co.waitObject is Coroutine other) return other.done;
			if (co.waitObject != null) return (bool)IsDoneProperty(co.waitObject.GetType()).GetValue(co.waitObject);
			return true;
		}
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.waitObject = null;
				co.endOfFrame = false;
				co.resumeTime = 0;
				co.resumeFrame = Time.frames + 1;
				if (y is WaitForSeconds ws) co.resumeTime = Time.gameTime + ws.seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine) co.waitObject = y;
				else if (y != null && IsDoneProperty(y.GetType()) != null) co.waitObject = y;
				return;
			}
		}

		// --- Invoke timers
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, due = Time.gameTime + Math.Max(0f, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return timers.Exists(t => t.owner == (object)owner && (method == null || t.method == method));
		}

		// --- scenes (Application.LoadLevel)
		internal static List<MonoBehaviour> LiveBehaviours() { return new List<MonoBehaviour>(behaviours); }
	}
}
