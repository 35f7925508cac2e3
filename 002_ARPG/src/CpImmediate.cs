/*
 * Keeps a static table from type to CP immediate recovery value. init builds it from server data,
 * and get reads it, so init must run first.
 */
using UnityEngine;

internal class CpImmediate {
	private static System.Collections.Generic.Dictionary<int,int> data_list; 
	
	public CpImmediate() {
	}
	
	//--------------------------------------------------
	//! CP即時回収率マスタ初期化
	/*!
		コネクト時に使うマスタを初期化
	*/
	public static void init( SSvCpImmediate[] _data ) {
		// Each init replaces the whole table, and a repeated type throws from Dictionary.Add.
		data_list = new System.Collections.Generic.Dictionary<int, int>();
		foreach( SSvCpImmediate _p in _data ) {
			data_list.Add( _p.type, _p.value);
		}
	}
	
	//--------------------------------------------------
	//! CP即時回収率取得
	//@ret 取得できた値を返します
	public static int get(int type) {
		if(data_list.ContainsKey(type) == true) {
			return data_list[type];
		}
		// An unknown type is logged and gives 0 instead of an error.
		Dorbetor.Log.e("Dont Find cp immediate type[" + type + "]");
		return 0;
	}
}
