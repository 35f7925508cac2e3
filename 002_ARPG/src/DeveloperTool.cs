/*
 * Caches developer parameters by integer key. getDevParam returns the cached value at once, or 0
 * if it has none. Given a callback, it also creates a Worker that reports the value once the cache
 * exists.
 */
using System.Collections.Generic;
using Dorbetor;
public class DeveloperTool {
	public DeveloperTool() { }
	
	public class Param {
		public int key;
		public float val;
		public Param() { }
	}
	
	private static Dictionary<int, float> sLocalCache = null;

	public static void initData(List<Param> _data) {
		// Only the first call fills the cache and later calls are ignored. A repeated key throws
		// from Dictionary.Add.
		if(DeveloperTool.sLocalCache != null) {return;}
		Dictionary<int, float> dic = new Dictionary<int, float>();
		foreach(Param param in _data) {
			dic.Add(param.key, param.val);
		}
		DeveloperTool.sLocalCache = dic;
	}

	public delegate void DevParamCB(bool success, float val);
	
	public static float getDevParam(int id, DevParamCB cb = null) {
		if(DeveloperTool.sLocalCache != null && sLocalCache.ContainsKey(id)==true) {
			if(cb != null) {
				new Worker(id, cb);
			}
			return sLocalCache[id];
		}
		
		if(cb != null) {
			new Worker(id, cb);
		}
		return 0.0f;
	}
	
	private class Worker : AutoWork.Worker {
		private int mId;
		private DevParamCB mCb;
		public Worker(int id, DevParamCB cb) {
			mId = id;
			mCb = cb;
		}
		/// <summary>
		/// Returns false while the cache is unloaded. Once it is loaded, calls the callback with
		/// true and the value, or with false and 0, then returns true.
		/// </summary>
		public override bool run() {
			if(DeveloperTool.sLocalCache == null) {
				return false;
			}
			if(DeveloperTool.sLocalCache.ContainsKey(mId) == true) {
				mCb(true, DeveloperTool.sLocalCache[mId]);
			} else {
				mCb(false, 0.0f);
			}
			return true;
		}
	}

}
