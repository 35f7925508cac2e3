/*
 * Keeps server-sent numeric parameters in a static map from int keys to float values. Init must
 * run before any lookup. Both getters log an error and return zero when the map is unset or lacks
 * the key.
 */
using System.Collections.Generic;

public class GameParam
{
	// 名前で引くキー (番号はコードに無いので、番号で引くキーと重ならない空き番号)
	public static class ID {
		public const int ActionWarpTime = 40, ActionTreasureScale = 41, NewUserSpawnTime = 42, ActionGimmickLightprobe = 43;
		public const int ObjEnemyForceDead = 49, ObjEnemyForceBoss = 50, ObjEnemySynchTime = 51;
	}
	static private Dictionary<int, float> _store = null;
	static public void init( SSvGameParam[] list ) {
		var dict = new Dictionary<int, float>();
		foreach( var param in list )
		{
			// Add throws on a duplicate key. Because _store is assigned only after the loop, it
			// then keeps its earlier value.
			dict.Add( param.key, param.value );
		}
		_store = dict;
	}

	static public bool isReady() {
		return null != _store;
	}
	
	static public int getInt( int param ) {
		if( null != _store && _store.ContainsKey( param ) ) {
			// The cast truncates toward zero, so a stored 2.9 yields 2.
			return (int)_store[ param ];
		}
		Dorbetor.Log.e( "GameParam.getInt : " + ( ( null == _store ) ? "base data is null" : "index is invalid value" ) );
		return 0;
	}

	static public float getFloat( int param ) {
		if( null != _store && _store.ContainsKey( param ) ) {
			return _store[ param ];
		}
		Dorbetor.Log.e( "GameParam.getFloat : " + ( ( null == _store ) ? "base data is null" : "index is invalid value" ) );
		return 0f;
	}
}
