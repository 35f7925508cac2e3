/*
 * Runs IEnumerator coroutines on one persistent manager object, stepping them in FixedUpdate. Init
 * creates the object and Awake makes it the static instance, so Init must precede Start. Start,
 * Stop and StopAll add or flag waiters grouped by string tag, and untagged coroutines share a
 * reserved global tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dorbetor {
	/*!
	@brief
	Example:
	IEnumerator func(){
		yield return new WaitForSeconds(1.0f);
		Log.d("Hello World1");
	}
	Coroutine.Init();
	Coroutine.Start(func());
	Coroutine.Start(func());
	*/
	public class Coroutine : MonoBehaviour {
		private class Waiter {
			public IEnumerator ienum;
			public float wait;
			public bool alive = true;
			public Waiter(IEnumerator ie) {
				this.ienum = ie;
			}
			/// <summary>
			/// A yielded number becomes a delay in seconds. Null or any other type gives no delay,
			/// so the coroutine resumes on the next FixedUpdate.
			/// </summary>
			public void setWait(object w) {
				System.Type t = (w != null) ? w.GetType() : null;
				float f = 0;
				if(t == typeof(int)) {
					f = (int)w;
				} else if(t == typeof(short)) {
					f = (short)w;
				} else if(t == typeof(int)) {
					f = (int)w;
				} else if(t == typeof(long)) {
					f = (long)w;
				} else if(t == typeof(float)) {
					f = (float)w;
				} else if(t == typeof(double)) {
					f = (float)(double)w;	
				} else if(t == typeof(decimal)) {
					f = (float)(decimal)w;	
				}
				// realtimeSinceStartup ignores Time.timeScale, so a yield of 2 waits two real
				// seconds even at timeScale 0.
				wait = Time.realtimeSinceStartup + f;
			}
			public bool isWait() {
				return Time.realtimeSinceStartup < wait;
			}
		}

		private static Coroutine instance = null;
		private Dictionary<string, List<Waiter>> mLDic = new Dictionary<string, List<Waiter>>();
		private object lockKey = new object();

		private Coroutine() {
		}
		
		private static string global_tag = "DORBETOR DCS Coroutine Global Key";

		public static void Init() {
			GameObject o = new GameObject("CoroutineManager");
			o.AddComponent<Coroutine>();
		}
		public static void Destroy() {
			if (instance == null) {
				return;
			}
			Destroy(instance.gameObject);
			instance = null;
		}
		
		public static void Start(IEnumerator ienum) {
			instance.add(global_tag, ienum);
		}
		public static void Start(string tag, IEnumerator ienum) {
			if(tag == global_tag) {
				Log.e("dont use coroutine tag : " + tag);
				return;
			}
			instance.add(tag, ienum);
		}
		
		public static void StopAll() {
			instance.del();
		}
		public static void Stop(string tag) {
			instance.del(tag);
		}
		
		
		private void Awake() {
			if(instance == null) {
				instance = this;
				Scene.DontDestroyOnLoad(this.gameObject);
			}else{
				Destroy(this.gameObject);
			}
		}
		
		private void FixedUpdate () {
			lock(lockKey) {
				// Iterates a copy because a stepped coroutine may call Start with a new tag, and
				// the lock is re-entrant on this thread.
				foreach(List<Waiter> lst in new List<List<Waiter>>(mLDic.Values)) {
					// Walking backwards lets Remove drop the current waiter without skipping one.
					for(int i = lst.Count - 1; i >= 0; i--) {
						Waiter wt = lst[i];
						if(wt == null) {
							continue;
						}
						//wait
						if(wt.isWait()) {
							continue;
						}
						// A stopped waiter is removed only after its pending wait ends, and is
						// never stepped again.
						if(wt.alive == false) {
							lst.Remove(wt);
							continue;
						}
						IEnumerator enumerator = wt.ienum;
						if(enumerator == null) {
							continue;
						}
						bool b = enumerator.MoveNext();
						if(b == false) {
							lst.Remove(wt);
							continue;
						}
						wt.setWait(enumerator.Current);
					}
				}
			}
		}
		
		private void add(string tag, IEnumerator ienum) {
			lock(lockKey) {
				if(mLDic.ContainsKey (tag) == false) {
					mLDic[tag] = new List<Waiter>();
				}
				mLDic[tag].Add(new Waiter(ienum));
			}
		}
		
		/// <summary>
		/// Stopping only clears alive, and FixedUpdate does the removal. Tag lists stay in the
		/// dictionary even when empty.
		/// </summary>
		private void del() {
			lock(lockKey) {
				foreach(List<Waiter> li in mLDic.Values ) {
					foreach(Waiter wt in li) {
						wt.alive = false;
					}
				}
			}
		}
		private void del(string tag) {
			lock(lockKey) {
				if(mLDic.ContainsKey (tag) == false) {
					return;
				}
				List<Waiter> li = mLDic[tag];
				foreach(Waiter wt in li ) {
					wt.alive = false;
				}
			}
		}
	}
}
