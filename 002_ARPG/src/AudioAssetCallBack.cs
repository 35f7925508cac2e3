/*
 * Loads a sound clip by name from "Sound/" through AssetbundleLoader2. It stores the clip in a
 * Data object shared with the caller, and can play the clip as soon as it arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// 音声ファイル読み込み用Callback
/// </summary>
public class AudioAssetCallBack : AssetCallBackBase
{
	private string m_cbPlayKey = string.Empty;
	private string m_cbPlayVKey = string.Empty;
	private bool m_isCbPlayLoop;
	private Data m_data;

	public class Data
	{
		public AudioClip clip;
		public Data() { }
	};

	/// <summary>
	/// When _data is null, a new Data is created and written back through ref, so the caller and
	/// this callback share one object.
	/// </summary>
	public AudioAssetCallBack( ref Data _data, string _name, string _cbPlayKey = "", string _cbPlayVKey = "", bool _isCbPlayLoop = false )
	{
		if (_data == null) _data = new Data();

		m_data = _data;
		m_assetName = _name;

		m_cbPlayKey = _cbPlayKey;
		m_cbPlayVKey = _cbPlayVKey;
		m_isCbPlayLoop = _isCbPlayLoop;

		AssetbundleLoader2.getInstance().Load( "Sound/" + _name, BaseCallBack );
	}

	public void BaseCallBack( UnityEngine.Object _obj )
	{
		// A null result is only logged; the clip is then set to null and the callback is still
		// marked ready.
		if( _obj == null )
		{
			Dorbetor.Log.e("AudioClip call back : null.");
		}

		//プレハブの構造になっているので言語を付けない。

		m_data.clip	= (AudioClip)_obj;
		m_isReady = true;

		// Plays only when a play key was given. Looping sounds use PlayMode.Change and others use
		// PlayMode.Normal.
		if( string.IsNullOrEmpty( m_cbPlayKey ) == false )
		{
			if( m_isCbPlayLoop == true )
			{
				SoundManager.GetInstance().Play (m_cbPlayKey, m_cbPlayVKey, m_data.clip, 1.0f, 1.0f, m_isCbPlayLoop, SoundManager.PlayMode.Change);
			}
			else
			{
				SoundManager.GetInstance().Play (m_cbPlayKey, m_cbPlayVKey, m_data.clip, 1.0f, 1.0f, m_isCbPlayLoop, SoundManager.PlayMode.Normal);
			}
		}
	}
}
