/*
 * Keeps the player's local settings and progress in one singleton and persists them through ES2 to
 * a single save file, with a second, key-per-value PlayerPrefs scheme alongside it. Load reads the
 * file once per instance. If the file is missing or its stored version differs from
 * SAVEDATA_VERSION, Load resets every field to its default and writes the defaults straight back.
 * Many mutators change in-memory state and then call Save, which rewrites every tag in full.
 * Tutorial flag and end lists are merged from server data, queried by the sequence-tutorial
 * helpers, and posted back to the server when a new entry is added; the post-tutorial lists live
 * only in memory.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Ionic.Zlib;
using System.IO;
using PreviewLabs;
using UnityEngine;

public class LocalSaveData : Singleton<LocalSaveData>
{
	/// <summary>
	/// Written under its tag on every Save. Load compares against it, and any mismatch discards the
	/// whole file in favour of defaults, so changing this value resets local data on every device.
	/// </summary>
	static readonly string SAVEDATA_VERSION = "0.23";
	static readonly string FILE_NAME = "fortisia.sav";
	/// <summary>
	/// ES2 tags take the form file?tag=name to address one value inside FILE_NAME, so every ES2_
	/// key below shares the one file.
	/// </summary>
	static readonly string ES2_SAVEDATA_VERSION_TAG = FILE_NAME + "?tag=SaveDataVersion";
	static readonly string ES2_PUSH_TAG = FILE_NAME + "?tag=push";
	static readonly string ES2_MISSION_NORM_TAG = FILE_NAME + "?tag=mission_norm";
	static readonly string ES2_MISSION_SLOT_TAG = FILE_NAME + "?tag=mission_slot";
	static readonly string ES2_ALLOW_HOMECALL_TAG = FILE_NAME + "?tag=allow_homecall";
	static readonly string ES2_CHAT_TIME_TAG = FILE_NAME + "?tag=chat_time";
	static readonly string ES2_CONTROL_TYPE = FILE_NAME + "?tag=control_type";
	static readonly string ES2_NEWEST_AREA_ID = FILE_NAME + "?tag=newest_area_id";
	static readonly string ES2_TIPS_CT_TAG = FILE_NAME + "?tag=tips_ct";
	static readonly string ES2_CAM_CONTROL = FILE_NAME + "?tag=cam_control";
	static readonly string ES2_CAM_CTRL_DIR = FILE_NAME + "?tag=cam_ctrl_dir";
	static readonly string ES2_CAM_CTRL_SPD = FILE_NAME + "?tag=cam_ctrl_spd";

	/// <summary>
	/// Plain keys for the PlayerPrefs path. Indexed entries append a number to the key, e.g.
	/// PUSH_TAG + 3 gives push3.
	/// </summary>
	static readonly string SAVEDATA_VERSION_TAG = "SaveDataVersion";
	static readonly string PUSH_TAG = "push";
	static readonly string MISSION_NORM_COUNT_TAG = "mission_norm_count";
	static readonly string MISSION_NORM_KEY_TAG = "mission_norm_key";
	static readonly string MISSION_NORM_VALUE_TAG = "mission_norm_value";
	static readonly string MISSION_SLOT_COUNT_TAG = "mission_slot_count";
	static readonly string MISSION_SLOT_KEY_TAG = "mission_slot_key";
	static readonly string MISSION_SLOT_VALUE_TAG = "mission_slot_value";
	static readonly string CHAT_TIME_TAG = "chat_time";

	static readonly string CONTROL_TYPE_TAG		= "control_type";
	static readonly string NEWEST_AREA_ID		= "newest_area_id";
	static readonly string TIPS_CT_TAG			= "tips_ct";

	static readonly string CAM_CONTROL		= "cam_control";
	static readonly string CAM_CTRL_DIR		= "cam_ctrl_dir";
	static readonly string CAM_CTRL_SPD		= "cam_ctrl_spd";

	static readonly string ES2_MAP_CURRENT_WORLD		= FILE_NAME + "?tag=curr_wid";

	static readonly string MAP_CURRENT_WORLD = "curr_wid";

	static readonly string ES2_SOUND_VOL_BGM_TAG		= FILE_NAME + "?tag=sound_vol_bgm";
	static readonly string ES2_SOUND_VOL_SE_TAG			= FILE_NAME + "?tag=sound_vol_se";
	static readonly string ES2_SOUND_VOL_VOICE_TAG		= FILE_NAME + "?tag=sound_vol_voice";

	static readonly string SOUND_VOL_BGM_TAG = "sound_vol_bgm_value";
	static readonly string SOUND_VOL_SE_TAG = "sound_vol_se_value";
	static readonly string SOUND_VOL_VOICE_TAG = "sound_vol_voice_value";

	static readonly string ES2_ACT_BEGIN_TIME_TAG = FILE_NAME + "?tag=act_begin_time";
	static readonly string ES2_ACT_STAMINA_TAG = FILE_NAME + "?tag=act_stamina";
	static readonly string ES2_ACT_CONT_COUNT_TAG = FILE_NAME + "?tag=act_cont_count";
	static readonly string ES2_ACT_USE_ITEM_TAG = FILE_NAME + "?tag=act_use_item";
	static readonly string ES2_ACT_EXIT_TIME_TAG = FILE_NAME + "?tag=act_exit_time";

	static readonly string ACT_BEGIN_TIME_TAG = "act_begin_time";
	static readonly string ACT_STAMINA_TAG = "act_stamina";
	static readonly string ACT_CONT_COUNT_TAG = "act_cont_count";
	static readonly string ACT_USE_ITEM_COUNT_TAG = "act_use_item_count";
	static readonly string ACT_USE_ITEM_ID_TAG = "act_use_item_id";
	static readonly string ACT_EXIT_TIME_TAG = "act_exit_time";

	static readonly string ES2_SORT_SETTINGS		= FILE_NAME + "?tag=sort_settings";

	static readonly string ES2_TUT_FLAG_LIST_TAG = FILE_NAME + "?tag=tut_flag_list";
	static readonly string ES2_TUT_END_LIST_TAG = FILE_NAME + "?tag=tut_end_list";

	static readonly string ES2_SYS_ACCOUNT_ID = FILE_NAME + "?tag=sys_account_id";
	static readonly string ES2_SYS_UU_ID = FILE_NAME + "?tag=sys_uu_id";
	static readonly string ES2_SYS_LINE_ID = FILE_NAME + "?tag=sys_line_id";

	/// <summary>
	/// Set by both load paths. Load returns early once it is true, so the file is read only once
	/// per instance.
	/// </summary>
	public bool m_isLoaded = false;
	/// <summary>
	/// Indexed by PUSH_TYPE. It holds PUSH_TYPE.MAX (6) entries after InitData or LoadPlayerPrefs;
	/// after Load it holds whatever list was last saved.
	/// </summary>
	public List<bool> pushList;
	public Dictionary<int, bool> m_missionNormDict;
	public Dictionary<long, int> m_missionSlotDict;

	private long m_chatTime;

	public int m_controlType = 0;

	/// <summary>
	/// Persisted as a bool, with true meaning Normal and false meaning Reverse.
	/// </summary>
	public CamCtrlDir m_CamCtrlDir = CamCtrlDir.Normal;
	public int m_newestAreaId = 0;		// 最新の解放マップID.
	private bool mAllowHomeCall = true; // リターンリクエストを許可するかどうか.
	public int m_tipsCt = 0;			// TIPSの表示済みフラグ.
	/// <summary>
	/// One entry per sort table; InitData creates 14 entries, all zero.
	/// </summary>
	public int[] mSortSettings;         // ソート状況.

	public bool m_CamControl = true;	// カメラ操作.
	public float m_CamCtrlSpd = 1.0f;	// カメラ操作速度.

	/// <summary>
	/// Kept as 0–1 floats in memory but stored as whole percentages, so 0.755 saves as 75 and
	/// reloads as 0.75.
	/// </summary>
	public float m_soundVolBgm = 1.0f;	// BGM音量.
	public float m_soundVolSe = 1.0f;	// SE音量.
	public float m_soundVolVoice = 1.0f;	// VOICE音量.

	/// <summary>
	/// Snapshot of the current run, persisted field by field under the ACT tags. A beginTime of 0
	/// means LoadAct treats no run as stored.
	/// </summary>
	public Action action = new Action();	// 探索情報.

	public string m_sysLineId = string.Empty;	// LINE-ID.

	/// <summary>
	/// Created lazily by InitEs2Setting and shared by every ES2 call in this class.
	/// </summary>
	private ES2Settings m_setting;

	/// <summary>
	/// Index into pushList. MAX is the entry count, not a slot.
	/// </summary>
	public enum PUSH_TYPE
	{
		ALL             = 0,
		COMP_FACTORY	= 1,
		BEGIN_DUNGEON	= 2,
		INVITATION		= 3,
		STAMINA_FULL	= 4,
		INFOMATION		= 5,
		MAX				= 6,
	}

	public enum CamCtrlDir{
		Normal = 0,
		Reverse,
	}

	/// <summary>
	/// exitTime starts at 10, and Save clamps it into 3–10 before writing it.
	/// </summary>
	public class Action
	{
		public long beginTime;
		public int stamina;
		public int contCt;
		public List<int> useItemList = new List<int>();
		public float exitTime = 10.0f;
	}

	List<int> m_tutorialFlagList;
	List<int> m_tutorialEndList;
	List<int> m_tutorialEndDairyList;	// ザックリチュートリアルは履歴をつける必要がないので一時保持用.

	/// <summary>
	/// Keys of the dictionary that decodeServerData takes, and the kind passed to
	/// RequestPostFlagData. FLAG pairs with the flag list and END with the end list.
	/// </summary>
	public enum SERVER_TAG {
		FLAG = 1,
		END,
	}

	/// <summary>
	/// Held only in memory and never saved or loaded. Each list is created on its first add.
	/// </summary>
	List<int> m_postTutorialFlagList;
	List<int> m_postTutorialEndList;

	/// <summary>
	/// Replaces the local tutorial lists with the server's lists. Each key is taken only if
	/// present, so a missing key leaves that local list unchanged. The flag list becomes the
	/// dictionary's own list object, and 0 and 240 are appended to it when absent, matching the
	/// seeds InitData adds. Nothing is saved here; the next Save writes the merged lists to the
	/// file.
	/// </summary>
	public void decodeServerData(Dictionary<LocalSaveData.SERVER_TAG, List<int>> _dat)
	{
		if( _dat == null )
		{
			return;
		}

		if(_dat.ContainsKey(LocalSaveData.SERVER_TAG.FLAG)){
			m_tutorialFlagList = _dat[LocalSaveData.SERVER_TAG.FLAG];
			if( !m_tutorialFlagList.Contains( 0 ) )
			{
				m_tutorialFlagList.Add(0);
			}
			if( !m_tutorialFlagList.Contains( 240 ) )
			{
				m_tutorialFlagList.Add(240);
			}
			Dorbetor.Log.w( "TutorialFlag List at Server." );
			for( int i=0; i<m_tutorialFlagList.Count; i++ )
			{
				Dorbetor.Log.w( "Flag"+i+":"+ m_tutorialFlagList[i].ToString() );
			}
		}
		if(_dat.ContainsKey(LocalSaveData.SERVER_TAG.END)){
			m_tutorialEndList = _dat[LocalSaveData.SERVER_TAG.END];
			Dorbetor.Log.w( "TutorialEnd List at Server." );
			for( int i=0; i<m_tutorialEndList.Count; i++ )
			{
				Dorbetor.Log.w( "End"+i+":"+ m_tutorialEndList[i].ToString() );
			}
		}
	}

	/// <summary>
	/// Setting this writes the whole save file immediately through Save.
	/// </summary>
	public long chatTime
	{
		get
		{
			return m_chatTime;
		}
		set
		{
			m_chatTime = value;
			Save();
		}
	}

	/// <summary>
	/// True only when slot 0 (ALL) is on and at least one of slots 2, 3 or 5 is on; slots 1 and 4
	/// are not consulted. Needs pushList to hold at least six entries.
	/// </summary>
	public bool isUsePush
	{
		get{
			return pushList[0] && (pushList[2] || pushList[3] || pushList[5]);
		}
	}

	/// <summary>
	/// Unlike chatTime, setting this does not save; the value is persisted by the next Save.
	/// </summary>
	public bool allowHomeCall
	{
		get
		{
			return mAllowHomeCall;
		}
		set
		{
		    mAllowHomeCall = value;
		}
	}

	public List<int> tutorialEndList
	{
		set
		{
			m_tutorialEndList = value;
		}

		get
		{
			return m_tutorialEndList;
		}
	}

	/// <summary>
	/// Drops all in-memory data to defaults and overwrites the file, including the version tag.
	/// </summary>
	public void Reset()
	{
		InitData();
		Save();
	}

	/// <summary>
	/// Every field except the stored id at the end is read without an existence check. Those reads
	/// rely on Save writing all tags together, and a version mismatch runs InitData and Save before
	/// any field is read. InitEs2Setting must run first so that m_setting exists.
	/// </summary>
	public void Load()
	{
		if( m_isLoaded )
		{
			return;
		}

		InitEs2Setting();

		// The short-circuit skips the version read when the file is absent. Example: a file saved
		// as 0.22 fails the compare against 0.23 and is replaced by defaults.
		if (ES2.Exists(FILE_NAME) == false ||
			SAVEDATA_VERSION.CompareTo(ES2.Load<string>(ES2_SAVEDATA_VERSION_TAG, m_setting)) != 0)
		{
			InitData();
			Save();
			m_isLoaded = true;
			return;
		}

		mAllowHomeCall = ES2.Load<bool>( ES2_ALLOW_HOMECALL_TAG, m_setting );

		pushList = ES2.LoadList<bool>( ES2_PUSH_TAG, m_setting );
		m_missionNormDict = ES2.LoadDictionary<int, bool>( ES2_MISSION_NORM_TAG, m_setting );
		m_missionSlotDict = ES2.LoadDictionary<long, int>( ES2_MISSION_SLOT_TAG, m_setting );
		m_chatTime = ES2.Load<long>( ES2_CHAT_TIME_TAG, m_setting );
		m_controlType = ES2.Load<int>(ES2_CONTROL_TYPE,m_setting);
		m_newestAreaId = ES2.Load<int>(ES2_NEWEST_AREA_ID, m_setting);
		m_tipsCt = ES2.Load<int>(ES2_TIPS_CT_TAG, m_setting);
		
		m_CamControl = ES2.Load<bool> (ES2_CAM_CONTROL,m_setting);
		// A stored true maps to Normal and false to Reverse, mirroring the bool Save writes.
		m_CamCtrlDir = (ES2.Load<bool> (ES2_CAM_CTRL_DIR, m_setting)) ? CamCtrlDir.Normal : CamCtrlDir.Reverse;
		m_CamCtrlSpd = ES2.Load<float> (ES2_CAM_CTRL_SPD, m_setting);
		
		// Converts the stored percentages back to 0–1, e.g. 80 becomes 0.8.
		m_soundVolBgm = ES2.Load<int>(ES2_SOUND_VOL_BGM_TAG,m_setting) / 100.0f;
		m_soundVolSe = ES2.Load<int>(ES2_SOUND_VOL_SE_TAG,m_setting) / 100.0f;
		m_soundVolVoice = ES2.Load<int>(ES2_SOUND_VOL_VOICE_TAG,m_setting) / 100.0f;

		// Pushes the loaded volumes to the sound manager immediately.
		SetSoundVolume();

		LoadAct();

		mSortSettings = ES2.LoadArray<int>(ES2_SORT_SETTINGS, m_setting);

		m_tutorialFlagList = ES2.LoadList<int>( ES2_TUT_FLAG_LIST_TAG, m_setting );
		m_tutorialEndList = ES2.LoadList<int>( ES2_TUT_END_LIST_TAG, m_setting );
		// The dairy list is never stored, so it starts empty each session.
		m_tutorialEndDairyList = new List<int>();

		if( ES2.Exists( ES2_SYS_LINE_ID, m_setting ) )
		{
			m_sysLineId = ES2.Load<string>( ES2_SYS_LINE_ID, m_setting );
		}

		Dorbetor.Log.w( "Tutorial Log." );
		for( int i=0; i<m_tutorialFlagList.Count; i++ )
		{
			Dorbetor.Log.w( "Flag"+i+":"+ m_tutorialFlagList[i] );
		}
		for( int i=0; i<m_tutorialEndList.Count; i++ )
		{
			Dorbetor.Log.w( "End"+i+":"+ m_tutorialEndList[i] );
		}
		Dorbetor.Log.w( "Tutorial Log End." );

		m_isLoaded = true;
		Dorbetor.Log.i("LocalData Loaded.");
	}

	/// <summary>
	/// Rewrites every tag on each call, so callers never save individual fields. InitEs2Setting
	/// runs first, which lets Save work even before Load.
	/// </summary>
	public void Save()
	{
		InitEs2Setting();

		ES2.Save( SAVEDATA_VERSION, ES2_SAVEDATA_VERSION_TAG, m_setting);

		ES2.Save( pushList, ES2_PUSH_TAG, m_setting );
		ES2.Save( mAllowHomeCall, ES2_ALLOW_HOMECALL_TAG, m_setting );
		ES2.Save( m_missionNormDict, ES2_MISSION_NORM_TAG, m_setting );
		ES2.Save( m_missionSlotDict, ES2_MISSION_SLOT_TAG, m_setting );
		ES2.Save( m_chatTime, ES2_CHAT_TIME_TAG, m_setting );
		ES2.Save( m_controlType, ES2_CONTROL_TYPE, m_setting );
		ES2.Save( m_newestAreaId, ES2_NEWEST_AREA_ID, m_setting );
		ES2.Save( m_tipsCt, ES2_TIPS_CT_TAG, m_setting );
		
		ES2.Save( m_CamControl, ES2_CAM_CONTROL, m_setting );
		ES2.Save( m_CamCtrlDir == CamCtrlDir.Normal, ES2_CAM_CTRL_DIR, m_setting );
		ES2.Save( m_CamCtrlSpd, ES2_CAM_CTRL_SPD, m_setting );
		
		// FloorToInt truncates, e.g. 0.999 saves as 99 and reloads as 0.99.
		ES2.Save( Mathf.FloorToInt(m_soundVolBgm * 100.0f), ES2_SOUND_VOL_BGM_TAG, m_setting );
		ES2.Save( Mathf.FloorToInt(m_soundVolSe * 100.0f), ES2_SOUND_VOL_SE_TAG, m_setting );
		ES2.Save( Mathf.FloorToInt(m_soundVolVoice * 100.0f), ES2_SOUND_VOL_VOICE_TAG, m_setting );

		ES2.Save( action.beginTime, ES2_ACT_BEGIN_TIME_TAG, m_setting );
		ES2.Save( action.stamina, ES2_ACT_STAMINA_TAG, m_setting );
		ES2.Save( action.contCt, ES2_ACT_CONT_COUNT_TAG, m_setting );
		ES2.Save( action.useItemList, ES2_ACT_USE_ITEM_TAG, m_setting );
		// Clamps exitTime into 3–10 in memory as well as on disk, e.g. 12 becomes 10 and 1 becomes
		// 3.
		action.exitTime = Mathf.Min( 10.0f, action.exitTime );
		action.exitTime = Mathf.Max( 3.0f, action.exitTime );
		ES2.Save( action.exitTime, ES2_ACT_EXIT_TIME_TAG, m_setting );
		
		ES2.Save( mSortSettings, ES2_SORT_SETTINGS, m_setting );
		
		ES2.Save( m_tutorialFlagList, ES2_TUT_FLAG_LIST_TAG, m_setting );
		ES2.Save( m_tutorialEndList, ES2_TUT_END_LIST_TAG, m_setting );
		ES2.Save( m_sysLineId, ES2_SYS_LINE_ID, m_setting );

		Dorbetor.Log.i("LocalData Saved.");
	}

	/// <summary>
	/// Builds the settings once, using file storage without encryption. Later calls return early,
	/// so Load and Save reuse the same object.
	/// </summary>
	private void InitEs2Setting()
	{
		if(m_setting != null)
		{
			return;
		}
		m_setting = new ES2Settings();
		m_setting.saveLocation = ES2Settings.SaveLocation.File;
		m_setting.encrypt = false;
	}

	/// <summary>
	/// Loader for the PlayerPrefs key scheme. Unlike Load, it does not check m_isLoaded, and on a
	/// version mismatch it resets memory without writing anything back.
	/// </summary>
	public void LoadPlayerPrefs()
	{
		if(SAVEDATA_VERSION.CompareTo( PreviewLabs.PlayerPrefs.GetString(SAVEDATA_VERSION_TAG)) != 0)
		{
			InitData();
			m_isLoaded = true;
			return;
		}

		int PUSH_MAX = (int)PUSH_TYPE.MAX;
		pushList = new List<bool>();
		for( int i=0; i<PUSH_MAX; i++ )
		{
			// A missing key defaults to false for ALL and to true for every other slot.
			pushList.Add( PreviewLabs.PlayerPrefs.GetBool( PUSH_TAG + i, (i == (int)PUSH_TYPE.ALL) ? false : true ) );
		}

		m_missionNormDict = new Dictionary<int, bool>();
		// Each dictionary is stored as a count plus indexed key/value pairs, in the layout
		// SavePlayerPrefs writes.
		int missionNormCount = PreviewLabs.PlayerPrefs.GetInt(MISSION_NORM_COUNT_TAG);
		for( int i=0; i<missionNormCount; i++ )
		{
			m_missionNormDict.Add( PreviewLabs.PlayerPrefs.GetInt(MISSION_NORM_KEY_TAG+i), PreviewLabs.PlayerPrefs.GetBool(MISSION_NORM_VALUE_TAG+i) );
		}
		m_missionSlotDict = new Dictionary<long, int>();
		missionNormCount = PreviewLabs.PlayerPrefs.GetInt(MISSION_SLOT_COUNT_TAG);
		for( int i=0; i<missionNormCount; i++ )
		{
			m_missionSlotDict.Add( PreviewLabs.PlayerPrefs.GetLong(MISSION_SLOT_KEY_TAG+i), PreviewLabs.PlayerPrefs.GetInt(MISSION_SLOT_VALUE_TAG+i) );
		}
		m_chatTime = PreviewLabs.PlayerPrefs.GetLong( CHAT_TIME_TAG );
		m_controlType = PreviewLabs.PlayerPrefs.GetInt( CONTROL_TYPE_TAG );
		m_newestAreaId = PreviewLabs.PlayerPrefs.GetInt( NEWEST_AREA_ID );
		
		m_CamControl = PreviewLabs.PlayerPrefs.GetBool( CAM_CONTROL, true );
		m_CamCtrlDir = (PreviewLabs.PlayerPrefs.GetBool( CAM_CTRL_DIR, true)) ? CamCtrlDir.Normal : CamCtrlDir.Reverse;
		m_CamCtrlSpd = PreviewLabs.PlayerPrefs.GetFloat( CAM_CTRL_SPD, 1.0f );

		m_soundVolBgm = PreviewLabs.PlayerPrefs.GetInt(SOUND_VOL_BGM_TAG) / 100.0f;
		m_soundVolSe = PreviewLabs.PlayerPrefs.GetInt(SOUND_VOL_SE_TAG) / 100.0f;
		m_soundVolVoice = PreviewLabs.PlayerPrefs.GetInt(SOUND_VOL_VOICE_TAG) / 100.0f;

		SetSoundVolume();

		LoadActPlayerPrefs ();
		m_tipsCt = PreviewLabs.PlayerPrefs.GetInt( TIPS_CT_TAG );

		m_isLoaded = true;
		Dorbetor.Log.i("Load Local Data.");
	}

	/// <summary>
	/// Writes the PlayerPrefs mirror and flushes once at the end. Mission dictionary entries are
	/// numbered in enumeration order, so an index only pairs a key with its value. Sort settings,
	/// tutorial lists, the home-call flag and the stored id are not part of this scheme.
	/// </summary>
	public void SavePlayerPrefs()
	{
		PreviewLabs.PlayerPrefs.SetString( SAVEDATA_VERSION_TAG, SAVEDATA_VERSION );

		for(int i=0;i<pushList.Count;i++ )
		{
			PreviewLabs.PlayerPrefs.SetBool( PUSH_TAG + i, pushList[i] );
		}
		
		int count = 0;
		PreviewLabs.PlayerPrefs.SetInt( MISSION_NORM_COUNT_TAG, m_missionNormDict.Count );
		foreach( var data in m_missionNormDict.Keys )
		{
			PreviewLabs.PlayerPrefs.SetInt( MISSION_NORM_KEY_TAG + count, data );
			PreviewLabs.PlayerPrefs.SetBool( MISSION_NORM_VALUE_TAG + count, m_missionNormDict[data]);
			count++;
		}

		count = 0;
		PreviewLabs.PlayerPrefs.SetInt( MISSION_SLOT_COUNT_TAG, m_missionSlotDict.Count );
		foreach( var data in m_missionSlotDict.Keys )
		{
			PreviewLabs.PlayerPrefs.SetLong( MISSION_SLOT_KEY_TAG + count, data );
			PreviewLabs.PlayerPrefs.SetInt( MISSION_SLOT_VALUE_TAG + count, m_missionSlotDict[data]);
			count++;
		}
		
		PreviewLabs.PlayerPrefs.SetLong( CHAT_TIME_TAG, m_chatTime );
		PreviewLabs.PlayerPrefs.SetInt( CONTROL_TYPE_TAG, m_controlType );
		PreviewLabs.PlayerPrefs.SetInt( NEWEST_AREA_ID, m_newestAreaId );
		PreviewLabs.PlayerPrefs.SetInt( TIPS_CT_TAG, m_tipsCt );
		
		PreviewLabs.PlayerPrefs.SetBool( CAM_CONTROL, m_CamControl );
		PreviewLabs.PlayerPrefs.SetBool( CAM_CTRL_DIR, m_CamCtrlDir == CamCtrlDir.Normal );
		PreviewLabs.PlayerPrefs.SetFloat( CAM_CTRL_SPD, m_CamCtrlSpd );
		
		PreviewLabs.PlayerPrefs.SetInt( SOUND_VOL_BGM_TAG, Mathf.FloorToInt(m_soundVolBgm * 100.0f) );
		PreviewLabs.PlayerPrefs.SetInt( SOUND_VOL_SE_TAG, Mathf.FloorToInt(m_soundVolSe * 100.0f) );
		PreviewLabs.PlayerPrefs.SetInt( SOUND_VOL_VOICE_TAG, Mathf.FloorToInt(m_soundVolVoice * 100.0f) );

		PreviewLabs.PlayerPrefs.SetLong( ACT_BEGIN_TIME_TAG, action.beginTime );
		PreviewLabs.PlayerPrefs.SetInt( ACT_STAMINA_TAG, action.stamina );
		PreviewLabs.PlayerPrefs.SetInt( ACT_CONT_COUNT_TAG, action.contCt );
		PreviewLabs.PlayerPrefs.SetInt( ACT_USE_ITEM_COUNT_TAG, action.useItemList.Count );
		for( var i=0; i<action.useItemList.Count; i++ )
		{
			PreviewLabs.PlayerPrefs.SetInt( ACT_USE_ITEM_ID_TAG + i, action.useItemList[i] );
		}
		PreviewLabs.PlayerPrefs.SetFloat( ACT_EXIT_TIME_TAG, action.exitTime );
		
		PreviewLabs.PlayerPrefs.Flush();
		Dorbetor.Log.i("Save local data.");
	}

	/// <summary>
	/// Sets every persisted field to its default without saving; callers decide whether to Save.
	/// Tutorial flags are seeded with 0 and 240, which decodeServerData also guarantees.
	/// </summary>
	void InitData()
	{
		int PUSH_MAX = (int)PUSH_TYPE.MAX;
		pushList = new List<bool>();
		for( int i=0; i<PUSH_MAX; i++ )
		{
			pushList.Add( (i == (int)PUSH_TYPE.ALL) ? true : true );
		}

		m_missionNormDict = new Dictionary<int, bool>();
		m_missionSlotDict = new Dictionary<long, int>();
		m_chatTime = 0;
		m_controlType = 0;
		m_newestAreaId = 0;
		m_tipsCt = 0;
		
		m_CamControl = true;
		m_CamCtrlDir = CamCtrlDir.Normal;
		m_CamCtrlSpd = 1.0f;
		m_soundVolBgm = 1.0f;
		m_soundVolSe = 1.0f;
		m_soundVolVoice = 1.0f;


		int sortSettingTables = 14;
		mSortSettings = new int[sortSettingTables];
		for (int i = 0;i < sortSettingTables;i++) {
			mSortSettings [i] = 0;
		}

		// Passes false so the run is cleared without triggering Save from inside InitData.
		ResetAct (false);
		m_tutorialFlagList = new List<int>();
		m_tutorialFlagList.Add( 0 );
		m_tutorialFlagList.Add( 240 );
		m_tutorialEndList = new List<int>();
		m_tutorialEndDairyList = new List<int>();

		m_sysLineId = string.Empty;

		Dorbetor.Log.i("LocalData Init.");
	}

	/// <summary>
	/// Returns true only when a run with a positive begin time is restored. exitTime is read first,
	/// so it survives even when no run is stored. A zero begin time clears the run fields in memory
	/// without saving.
	/// </summary>
	public bool LoadAct()
	{
		action.exitTime = ES2.Load<float>( ES2_ACT_EXIT_TIME_TAG, m_setting );
		if( ES2.Load<long>( ES2_ACT_BEGIN_TIME_TAG, m_setting ) == 0 )
		{
			ResetAct(false);
			return false;
		}
		action.beginTime	= ES2.Load<long>( ES2_ACT_BEGIN_TIME_TAG, m_setting );
		action.stamina		= ES2.Load<int>( ES2_ACT_STAMINA_TAG, m_setting );
		action.contCt		= ES2.Load<int>( ES2_ACT_CONT_COUNT_TAG, m_setting );
		action.useItemList	= ES2.LoadList<int>( ES2_ACT_USE_ITEM_TAG, m_setting );

		return action.beginTime > 0;
	}

	/// <summary>
	/// PlayerPrefs counterpart of LoadAct. It reads item ids by count and index and appends them to
	/// action.useItemList. Its zero case uses ResetAct(true), which also calls the ES2 Save.
	/// </summary>
	public bool LoadActPlayerPrefs()
	{
		action.exitTime = PreviewLabs.PlayerPrefs.GetFloat( ACT_EXIT_TIME_TAG );
		if( PreviewLabs.PlayerPrefs.GetLong(ACT_BEGIN_TIME_TAG) == 0 )
		{
			ResetAct(true);
			return false;
		}
		action.beginTime	= PreviewLabs.PlayerPrefs.GetLong( ACT_BEGIN_TIME_TAG );
		action.stamina		= PreviewLabs.PlayerPrefs.GetInt( ACT_STAMINA_TAG );
		action.contCt		= PreviewLabs.PlayerPrefs.GetInt( ACT_CONT_COUNT_TAG );

		var itemListCount = PreviewLabs.PlayerPrefs.GetInt( ACT_USE_ITEM_COUNT_TAG );
		for( var i=0; i<itemListCount; i++ )
		{
			action.useItemList.Add( PreviewLabs.PlayerPrefs.GetInt( ACT_USE_ITEM_ID_TAG + i ) );
		}
		return action.beginTime > 0;
	}

	/// <summary>
	/// Clears the run but leaves exitTime untouched; saves by default.
	/// </summary>
	public void ResetAct(bool _isSave = true)
	{
		action.beginTime	= 0;
		action.stamina		= 0;
		action.contCt		= 0;
		action.useItemList.Clear();
		if( _isSave )
		{
			Save();
		}
	}

	/// <summary>
	/// Starts a fresh run. It clears the previous run and records the stamina left after spending
	/// _use, e.g. stpNow 50 and _use 10 stores 40. It stamps beginTime with playerBasic.now() and
	/// then saves.
	/// </summary>
	public void SetActUseStamina(int _use)
	{
		ResetAct( false );
		action.stamina	= Singleton<UserStatus>.GetInstance().playerState.stpNow - _use;
		action.beginTime = Singleton<UserStatus>.GetInstance().playerBasic.now();
		Save();
	}

	/// <summary>
	/// Appends without removing duplicates, so using the same item twice records its id twice.
	/// Saves at once.
	/// </summary>
	public void SetActUseItem(int _stdId)
	{
		action.useItemList.Add(_stdId);
		Save();
	}

	/// <summary>
	/// Pays for a continue with one elixir item when any is held, otherwise with elixirCp of CP
	/// when the balance covers it. Example: 0 elixirs, 300 CP and a cost of 200 leaves 100 CP. The
	/// continue count is then increased and saved.
	/// </summary>
	public void SetActContinue()
	{
		var user = Singleton<UserStatus>.GetInstance();
		
		if( user.StdIdNum( StdId.ITEM_ELIXIR ) > 0 )
		{
			user.AddStdIdData( StdId.ITEM_ELIXIR, -1 );
		}
		else if( user.StdIdNum( StdId.CP ) >= user.playerHomePub.elixirCp )
		{
			user.AddStdIdData( StdId.CP, -user.playerHomePub.elixirCp );
		} else {
			Dorbetor.Log.e("Can't continue.");
		}
		action.contCt++;
		Save();
	}

	/// <summary>
	/// Applies the stored volumes to SoundManager, then has it reset all sound source volumes so
	/// the new levels take effect.
	/// </summary>
	void SetSoundVolume()
	{
		var soundManager = SoundManager.GetInstance();
		soundManager.SetVolume( SoundManager.VOL_BGM, m_soundVolBgm );
		soundManager.SetVolume( SoundManager.VOL_SE, m_soundVolSe );
		soundManager.SetVolume( m_soundVolSe );
		soundManager.SetVolume( SoundManager.VOL_VOICE, m_soundVolVoice );
		soundManager.ResetSoundSourceVolumeAll();
	}

	/// <summary>
	/// Flags below 10000, or from 500000 up to but not including 1000000, are answered from the
	/// local flag list. Any other flag is compared with clearSingleDungeon and is true when the
	/// flag is at most that value, e.g. flag 20000 against 30000 returns true. When playerBasic is
	/// missing, the answer is false.
	/// </summary>
	public bool GetIsSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG _flag )
	{
		if( (int)_flag < 10000 ||
			(int)_flag >= 500000 && (int)_flag < 1000000 )
		{
			return m_tutorialFlagList.Contains( (int)_flag ); 
		}
		UserStatus uStatus = Singleton<UserStatus>.GetInstance();
		if( uStatus.playerBasic == null)
		{
			return false;
		}
		int clearDung = uStatus.playerBasic.clearSingleDungeon;
		if ((int)_flag <= clearDung)
		{
			return true;	// DBで管理中.
		}
		return false;
	}

	/// <summary>
	/// Ignored while tutorialStep is 2 or less. A new flag other than KEY_MISSION is added, saved
	/// locally and then posted to the server under FLAG. A flag already present does nothing, so
	/// repeated calls send only one request.
	/// </summary>
	public void SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG _flag )
	{
		if( Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep <= 2 )
		{
			return;
		}
		if( !m_tutorialFlagList.Contains( (int)_flag ) &&
		    _flag != GameData.SEQ_TUTORIAL_FLAG.KEY_MISSION )
		{
			m_tutorialFlagList.Add( (int)_flag );
			Dorbetor.Log.i("SeqTutorial Clear: "+_flag);
			Save();
			MonoSingleton<RequestManager>.GetInstance().RequestPostFlagData( SERVER_TAG.FLAG, (int)_flag, true );
		}
	}

	/// <summary>
	/// A tutorial counts as ended when its id is in either the saved end list or the session-only
	/// dairy list.
	/// </summary>
	public bool GetIsSeqTutEnd( GameData.SeqTutorial _tut )
	{
		int tutId = GetSeqTutId( _tut );	// 保存用ID取得.
		if( m_tutorialEndList.Contains( tutId ) )
		{
			return true;
		}
		if( m_tutorialEndDairyList.Contains( tutId ) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same tutorialStep guard as SetSeqTutFlag. DAIRY tutorials are recorded in memory
	/// only, with no save and no server post. Other tutorials are added once, saved, and posted
	/// under END.
	/// </summary>
	public void SetSeqTutEnd( GameData.SeqTutorial _tut )
	{
		if( Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep <= 2 )
		{
			return;
		}
		int tutId = GetSeqTutId( _tut );	// 保存用ID取得.
		if( _tut.flag == GameData.SEQ_TUTORIAL_FLAG.DAIRY )
		{
			// ザックリチュートリアル.
			if( !m_tutorialEndDairyList.Contains(tutId) )
			{
				m_tutorialEndDairyList.Add( tutId );
			}
		} else {
			if( !m_tutorialEndList.Contains( tutId ) )
			{
				m_tutorialEndList.Add( tutId );
				Dorbetor.Log.i("SeqTutorial End: "+tutId);
				Save();
				MonoSingleton<RequestManager>.GetInstance().RequestPostFlagData( SERVER_TAG.END, tutId, true );
			}
		}
	}

	/// <summary>
	/// Packs type and priority into one id, e.g. type 3 with priority 12 gives 300012. Ids stay
	/// distinct only while priority is below 100000.
	/// </summary>
	public static int GetSeqTutId(GameData.SeqTutorial _tut)
	{
		int tutId = (int)_tut.type * 100000 + _tut.priority;
		return tutId;
	}


	/*
	 * 派生チュートリアル関連.
	 */
	public void AddPostTutorialFlag(int _value)
	{
		// The post-tutorial flags act as a queue without duplicates: adding appends a value once,
		// GetPostTutorialFlag peeks at the oldest entry, and removal deletes by value.
		if( m_postTutorialFlagList == null )
		{
			m_postTutorialFlagList = new List<int>();
		}
		if( m_postTutorialFlagList.Contains( _value ) )
		{
			return;
		}
		m_postTutorialFlagList.Add( _value );
	}

	/// <summary>
	/// Returns 0 when nothing is queued, so 0 also means none.
	/// </summary>
	public int GetPostTutorialFlag()
	{
		if( m_postTutorialFlagList == null )
		{
			return 0;
		}
		if( m_postTutorialFlagList.Count == 0 )
		{
			return 0;
		}
		return m_postTutorialFlagList[0];
	}

	public void RemovePostTutorialFlag(int _value)
	{
		// An uncreated list or an absent value is ignored.
		if( m_postTutorialFlagList == null )
		{
			return;
		}
		if( !m_postTutorialFlagList.Contains( _value ) )
		{
			return;
		}
		m_postTutorialFlagList.Remove( _value );
	}

	public void AddPostTutorialEnd(int _value)
	{
		// Same duplicate-free queue behaviour as the flag list, applied to ended post-tutorials.
		if( m_postTutorialEndList == null )
		{
			m_postTutorialEndList = new List<int>();
		}
		if( m_postTutorialEndList.Contains( _value ) )
		{
			return;
		}
		m_postTutorialEndList.Add( _value );
	}

	public int GetPostTutorialEnd()
	{
		// Returns the oldest entry, or 0 when the list is missing or empty.
		if( m_postTutorialEndList == null )
		{
			return 0;
		}
		if( m_postTutorialEndList.Count == 0 )
		{
			return 0;
		}
		return m_postTutorialEndList[0];
	}

	public void RemovePostTutorialEnd(int _value)
	{
		if( m_postTutorialEndList == null )
		{
			return;
		}
		if( !m_postTutorialEndList.Contains( _value ) )
		{
			return;
		}
		m_postTutorialEndList.Remove( _value );
	}
}
