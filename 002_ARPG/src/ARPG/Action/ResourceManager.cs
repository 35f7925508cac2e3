/*
 * Loads effect prefabs from asset bundles by name and hands out instances, reusing stopped ones
 * from a per-name pool before creating new ones. Play and PlayLoaded first take an instance from
 * cached, then instantiate the loaded prefab, and otherwise (Play only) request the bundle and
 * instantiate when the CallBack fires. The private play places the instance and hands its
 * ActionResource the stop method. When the resource finishes, stop moves the instance from effects
 * back to cached or destroys it. Pooled and unparented instances live under one Root object that
 * survives scene loads, and Destroy removes it together with the singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dorbetor;

namespace ARPG.Action
{
	/// <summary>
	/// リソース読み込み・管理クラス
	/// </summary>
	public class ResourceManager
	{
		private DataManager dm;
		private Dictionary<string, GameObject> prefabs;
		/// <summary>
		/// Instances currently playing, per name. A name always gets an effects list and a cached
		/// list together, so a key in one is a key in the other.
		/// </summary>
		private Dictionary<string, List<GameObject>> effects;
		/// <summary>
		/// Stopped instances kept for reuse under root; Play and PlayLoaded take index 0 first.
		/// </summary>
		private Dictionary<string, List<GameObject>> cached;
		private Transform root;
		private Shader shader;
		
		public ResourceManager ()
		{
			dm = DataManager.get ();
			prefabs = new Dictionary<string, GameObject> ();
			effects = new Dictionary<string, List<GameObject>> ();
			cached = new Dictionary<string, List<GameObject>> ();
			// Parent for pooled instances and for instances played without a parent; it is kept
			// across scene loads, so pooled objects outlive a level change.
			GameObject r = new GameObject ("Root");
			Scene.DontDestroyOnLoad (r);
			root = r.transform;
			shader = Shader.Find ("Unlit/Texture");
		}

		private static ResourceManager instance = null;

		/// <summary>
		/// インスタンス取得
		/// </summary>
		public static ResourceManager get ()
		{
			if (instance == null) {
				instance = new ResourceManager ();
			}
			return instance;
		}

		/// <summary>
		/// Destroying root also destroys every pooled and unparented instance; the next get builds
		/// a fresh manager with empty tables and a new Root.
		/// </summary>
		public static void Destroy ()
		{
			if (instance != null) {
				if(instance.root!=null){
					GameObject.Destroy(instance.root.gameObject);
				}
				instance = null;
			}
		}

		/// <summary>
		/// ロード完了コールバック
		/// </summary>
		/// <param name="name">資源名</param>
		/// <param name="obj">GameObject</param>
		private void loaded (string name, GameObject obj)
		{
			if (!prefabs.ContainsKey (name)) {
				prefabs.Add (name, obj);
			}
		}
		
		//GameObjectの実体化
		private GameObject instantiate (string name, GameObject obj, Transform parent, Vector3 pos, Quaternion rot, float timer, bool active)
		{
			GameObject entity = (GameObject)GameObject.Instantiate (obj);
			entity.name = name;
			ActionResource ar = entity.AddComponent<ActionResource> ();
			if (ar != null){
				ar.setData (name, timer);
			}
			play (name, entity, parent, pos, rot, active, timer);

			return entity;
		}
		
		/// <summary>
		/// ロード完了チェック
		/// </summary>
		/// <param name="name">資源名</param>
		public bool isLoaded (string name)
		{
			return prefabs.ContainsKey (name);
		}
		
		/// <summary>
		/// GameObject取得(チェック用)
		/// </summary>
		/// <param name="name">資源名</param>
		/// <returns>GameObject</returns>
		public GameObject getPrefab (string name)
		{
			return prefabs.ContainsKey (name) ? prefabs [name] : null;
		}
		
		/// <summary>
		/// Registers name and, if its prefab is not loaded, starts a bundle load that stores the
		/// prefab and calls c with a null instance. A repeat call for a registered name with no
		/// callback returns at once, so it never requests the bundle twice. With a callback, it
		/// reports the stored prefab right away or requests the bundle again. Errors are logged,
		/// not rethrown.
		/// </summary>
		public void Load (string name, LoadCallback c = null)
		{
			try {
				if (!effects.ContainsKey (name)) {
					effects.Add (name, new List<GameObject> ());
					cached.Add (name, new List<GameObject> ());
				}else{
					if(c == null){
						return;
					}
				}
				
				//リソース
				if (!prefabs.ContainsKey (name)) {
					AssetbundleLoader2.getInstance().Load(name,new AssetbundleLoader.CallBack(new CallBack (name, this, c).load));
				} else if (c != null) {
					c.Invoke (null, prefabs [name]);
				}
			} catch (System.Exception e) {
				Log.e (e.ToString ());
			}
		}

		//ボス出現・エリア変更専用GameObject即時呼出
		public void Play (string name, LoadCallback cb)
		{
			Play (name, null, Vector3.zero, Quaternion.identity, cb, true, -1);
		}
		
		public void Play (string name, Transform parent, bool active, LoadCallback cb = null)
		{
			Play (name, parent, Vector3.zero, Quaternion.identity, cb, active, -1);
		}


		/// <summary>
		/// GameObject即時呼出
		/// </summary>
		/// <param name="name">資源名</param>
		/// <param name="parent">親</param>
		/// <param name="pos">ポジション</param>
		/// <param name="rot">ローテーション</param>
		/// <param name="cb">コールバック</param>
		/// <param name="active">無効=false</param>
		public void Play (string name, Transform parent = null, Vector3 pos = new Vector3 (), Quaternion rot = new Quaternion (), LoadCallback cb = null, bool active = true, float timer = -1)
		{
			if (!effects.ContainsKey (name)) {
				effects.Add (name, new List<GameObject> ());
				cached.Add (name, new List<GameObject> ());
			}
			
			List<GameObject> list = cached [name];
			if (list.Count > 0) {
				//キャッシュ
				GameObject obj = list [0];
				list.Remove (obj);
				play(name, obj, parent, pos, rot, active, timer);
				if(cb != null){
					GameObject prefab = prefabs[name];
					cb.Invoke(obj, prefab);
				}
			}else{
				if (prefabs.ContainsKey (name)) {
					//ロード済み
					GameObject prefab = prefabs [name];
					GameObject obj = instantiate (name, prefab, parent, pos, rot, timer, active);
					
					if(cb != null){
						cb.Invoke(obj, prefab);
					}
				}else{
					// The prefab is not loaded, so the placement is saved on the CallBack and the
					// instance is built with it when the bundle arrives; it reaches the caller
					// only through cb.
					CallBack cbk = new CallBack(name, this, cb);
					cbk.pos = pos;
					cbk.rot = rot;
					cbk.parent = parent;
					cbk.timer = timer;
					cbk.active = active;
					AssetbundleLoader2.getInstance().Load(name,new AssetbundleLoader.CallBack(cbk.instantiate));
				}
			}
		}

		/// <summary>
		/// GameObject即時呼出（ロード済み判定）
		/// </summary>
		/// <returns>The loaded.</returns>
		/// <param name="name">Name.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="pos">Position.</param>
		/// <param name="rot">Rot.</param>
		/// <param name="active">If set to <c>true</c> active.</param>
		public GameObject PlayLoaded (string name, Transform parent = null, Vector3 pos = new Vector3 (), Quaternion rot = new Quaternion (), bool active = true, float timer = -1)
		{
			// This synchronous variant returns an instance only if one is pooled or the prefab is
			// already loaded, and null otherwise; it never starts a load. The name must already be
			// registered by Load or Play, otherwise the error is logged.
			GameObject obj = null;

			if (cached.ContainsKey (name)) {
				List<GameObject> list = cached [name];
				if (list.Count > 0) {
					//キャッシュ
					obj = list [0];
					list.Remove (obj);
					play (name, obj, parent, pos, rot, active, timer);
				} else if (prefabs.ContainsKey (name)) {
					//ロード済み
					GameObject prefab = prefabs [name];
					obj = instantiate (name, prefab, parent, pos, rot, timer, active);
				}
			} else {
				Log.e ("Don't set effects in Ladybird. :"+name);
			}

			return obj;
		}
		
		private void play (string name, GameObject obj, Transform parent, Vector3 pos, Quaternion rot, bool active, float time)
		{
			if (!effects.ContainsKey (name)) {
				return;
			}
			
			Transform t = obj.transform;
			// With a parent, the instance snaps to the parent's origin and pos and rot are
			// ignored; without one it goes under root at the given world pose.
			if (parent != null) {
				t.parent = parent;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
			} else {
				t.parent = root;
				t.position = pos;
				t.rotation = rot;
			}
			obj.GetComponent<ActionResource>().Play(stop,active,time);
			effects [name].Add (obj);
		}

		/// <summary>
		/// ActionResource calls this when it finishes. With cache true, a tracked instance goes
		/// back under root into the pool. With cache false, the object is destroyed whether or not
		/// it was tracked.
		/// </summary>
		private void stop (string name, GameObject obj,bool cache)
		{
			if (effects.ContainsKey (name)) {
				List<GameObject> list = effects [name];
				if (list.Contains (obj)) {
					list.Remove (obj);
					if (cache) {
						//キャッシュ
						obj.transform.parent = root;
						cached [name].Add (obj);
					}
				}
			}
			if (!cache) {
				GameObject.Destroy (obj);
			}
		}
		
		/// <summary>
		/// エフェクト削除
		/// </summary>
		/// <param name="clear_cache">キャッシュも削除</param>
		public void Clear (bool clear_cache = false)
		{
			if( root == null ){
				return;
			}
			// Clear(true) destroys every child of root and forgets all prefabs, so later plays
			// load from the bundle again. Clear(false) destroys only root's children that are not
			// in the pool. Instances played under their own parent are not root's children and are
			// left alone.
			int n = root.childCount;
			GameObject[] g = new GameObject[n];
			for (int i = 0; i < n; ++i) {
				g [i] = root.GetChild (i).gameObject;
			}
			if (clear_cache) {
				for (int i = 0; i < n; ++i) {
					GameObject.Destroy (g [i]);
				}
				prefabs.Clear ();
				effects.Clear ();
				cached.Clear ();
			} else {
				for (int i = 0; i < n; ++i) {
					GameObject obj = g [i];
					List<GameObject> ch = cached [obj.name];
					if (!ch.Contains (obj)) {
						GameObject.Destroy (obj);
					}
				}
			}
		}

		/// <summary>
		/// GameObjectのロードコールバック
		/// </summary>
		private class CallBack
		{
			string name;
			ResourceManager manager;
			public Transform parent;
			public Vector3 pos;
			public Quaternion rot;
			public float timer;
			public bool active;
			LoadCallback callback;
			public CallBack (string n, ResourceManager m, LoadCallback c)
			{
				manager = m;
				name = n;
				callback = c;
			}
			
			/// <summary>
			/// Completion for Load: stores the prefab, then reports it with a null instance. Each
			/// step has its own try, so a failure in the first still lets the callback run.
			/// </summary>
			public void load (Object obj)
			{
				try{
					manager.loaded (name, (GameObject)obj);
				}catch(System.Exception e){
					Log.d(string.Format("ResourceManager1 {0} [{1}]",e.Message,obj.name));
				}
				try{
					if (callback != null) {
						callback.Invoke (null, (GameObject)obj);
					}
				}catch(System.Exception e){
					Log.d(string.Format("ResourceManager2 {0} [{1}]",e.Message,obj.name));
				}
			}

			public void instantiate (Object obj)
			{
				manager.loaded (name, (GameObject)obj);
				GameObject o = manager.instantiate (name, (GameObject)obj, parent, pos, rot, timer, active);
				o.name = name;
				if(callback != null){
					callback.Invoke(o, (GameObject)obj);
				}
			}
		}

		public delegate void LoadCallback (GameObject obj, GameObject prefab);
		public delegate void StopCallback (string name, GameObject obj,bool cache);
	}
	
	class ActionResource : MonoBehaviour
	{
		private float timer;
		private ParticleSystem particle;
		private bool playing;
		private ResourceManager.StopCallback callback;

		void Awake ()
		{
			particle = gameObject.GetComponentInChildren<ParticleSystem> ();
			gameObject.SetActive (false);
		}

		internal void setData (string i, float t)
		{
			this.name = i;
			this.timer = t;
		}

		//再生
		internal void Play (ResourceManager.StopCallback cb, bool active, float t)
		{
			// Play only arms the callback and timer. SetActive(true) fires OnEnable, which starts
			// the particles; with active false the object stays hidden and does not play.
			if (playing) {
				return;
			}
			callback = cb;
			timer = t;
			gameObject.SetActive (active);

		}

		private void play ()
		{
			if (playing) {
				return;
			}
			playing = true;
			
			//パーティクル再生
			if (particle != null) {
				particle.Play ();
			}

			//残り時間セット
			if(timer > 0){
				StartCoroutine(func());
			}
		}

		
		private void Stop(bool cache)
		{
			if (!playing) {
				return;
			}
			// playing is cleared before SetActive(false), so the OnDisable that the call triggers
			// finds Stop already done and returns.
			playing = false;

			gameObject.SetActive (false);
			if (particle != null) {
				particle.Stop ();
				particle.Clear ();
			}

			callback.Invoke (name, gameObject, cache);

			callback = null;

		}

		IEnumerator func()
		{
			yield return new WaitForSeconds(timer);
			Stop(true);
		}
		
		void OnEnable ()
		{
			play ();
		}
		
		void OnDisable ()
		{
			// A timed instance disabled from outside before its timer ends is reported with cache
			// false, so stop destroys it instead of pooling it.
			if(timer > 0){
				Stop(false);
			}
		}

		void OnDestroy()
		{
			// An instance destroyed while it still holds a callback, for example by Clear, tells
			// the manager to drop it from effects.
			if(callback != null){
				callback.Invoke (name, gameObject, false);
				callback = null;
			}
			StopAllCoroutines ();
		}

	}
}
